/*
 * Runs the plug-in inside the test process. Each harness uses a fresh InMemoryHost with its own
 * temporary configs directory and an Autofac container built through the SDK builder chain over
 * the FrontPlugin assembly. A bus subscription records every terminal registration the plug-in
 * publishes. The constructor fills the host, installs it, builds the container, subscribes and
 * only then runs the plug-in, so the start registration is captured. With parallel runs disabled,
 * harnesses never overlap, so process-wide state such as Splat's Locator belongs to one harness at
 * a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Disposables;
using Autofac;
using MessageBusClient;
using MessageBusClient.Enums;
using MessageBusClient.Models;
using Plugin;
using Terminal = Plugin.App.Models.MQModel.Terminal;
using Plugin.App.Services;
using Plugin.Sdk.Extensions.Builder;
using Plugin.Sdk.Extensions.Container;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Host;
using Serilog;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Plugin.App.Tests
{
    /// <summary>
    /// Plays the host: fills the in-memory host, then builds and runs the plug-in through the SDK chain as
    /// EntryPoint does (without its one WPF line), and stops it in EntryPoint.Dispose's order.
    /// </summary>
    public sealed class PluginHarness : IDisposable
    {
        /// <summary>
        /// A single plug-in instance per harness supplies the logger tags and configurations, and
        /// is both run and stopped against this container.
        /// </summary>
        private readonly FrontPlugin _plugin = new FrontPlugin();
        /// <summary>
        /// Collects the subscriptions made by workers, handlers, payment processors and RunPlugin;
        /// Dispose releases it last.
        /// </summary>
        private readonly CompositeDisposable _subscription = new CompositeDisposable();

        public InMemoryHost Host { get; } = new InMemoryHost();

        public IContainer Container { get; }

        /// <summary>The terminal as published on "Terminals" with route "registrations".</summary>
        public List<Terminal> Registrations { get; } = new List<Terminal>();

        public PluginHarness(Action<InMemoryHost> fill = null)
        {
            // A new directory per harness keeps one test's saved configuration files out of
            // another's.
            Host.ConfigsDirectory = Path.Combine(Path.GetTempPath(), "plugin-tests", Guid.NewGuid().ToString());
            // The fill step runs before Install, so its products, orders and causes exist when the
            // host is installed.
            fill?.Invoke(Host);
            Host.Install();

            var assembly = typeof(FrontPlugin).Assembly;
            Container = new ContainerBuilder()
                .AddIiko()
                .AddLogger(() => new LoggerConfiguration(), _plugin.GetTags)
                .AddAndRegisterWorkers(assembly, _subscription)
                .AddAndRegisterHandlers(assembly, _subscription)
                .AddGeneralConstantsService<GeneralConstantsService>()
                .RegisterScreens(assembly)
                .RegisterServices(assembly)
                .AddAndRegisterPaymentProcessors(assembly, _subscription)
                .AddPluginConfigurations(_plugin)
                .Build()
                .SetContainerToLocator(Plugin.Sdk.Wpf.PluginContext.SetContainer)
                .SetReactiveLifetimeScope()
                .CreateAllWithPrecreationAttribute();

            // Subscribed before RunPlugin so the start registration is recorded; tests read the
            // list after Stop and after Dispose.
            Container.Resolve<IPubSub>().Subscribe<Terminal>(c =>
            {
                c.Exchange = new ExchangeDeclareConfig("Terminals", ExchangeType.Topic, true, false);
                c.Queue = "registrations";
            }, message => Registrations.Add(message.Body));

            Container.RunPlugin(_plugin, _subscription);
        }

        /// <summary>
        /// Builds a new delivery order due in one hour with one Added item of amount 1 of the given
        /// product.
        /// </summary>
        public static DeliveryOrder NewOrder(int number, Product product) => new DeliveryOrder
        {
            Number = number,
            Status = OrderStatus.New,
            ExpectedDeliverTime = DateTime.Now.AddHours(1),
            Items = { new OrderProductItem { Product = product, Amount = 1, Status = OrderItemStatus.Added } }
        };

        /// <summary>
        /// Public so a test can stop the plug-in and still inspect the harness; Dispose calls it as
        /// well.
        /// </summary>
        public void Stop() => _plugin.Stop(Container);

        /// <summary>
        /// The plug-in is stopped while its container is still alive, then the container goes, then
        /// the subscriptions.
        /// </summary>
        public void Dispose()
        {
            Stop();
            Container.Dispose();
            _subscription.Dispose();
        }
    }
}
