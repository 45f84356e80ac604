/*
 * Hosts the plugin inside the front-office process: the host creates EntryPoint, whose constructor
 * builds an Autofac container from assembly scanning plus the registrations in
 * FrontPlugin.Configuration, then passes the built container to RunPlugin. One CompositeDisposable
 * is shared by the workers, handlers, payment processors and the run step, so everything they
 * subscribe is released together. Shutdown runs in a fixed order: FrontPlugin.Stop first, while
 * the container can still resolve services, then the container, then the shared subscriptions, and
 * finally the Serilog logger is flushed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using Autofac;
using LazyCache;
using MessageBusClient;
using MessageBusClient.DI.Autofac;
using MessageBusClient.Models;
using Plugin.App.Interfaces;
using Plugin.App.Models;
using Plugin.App.Services;
using Plugin.App.Wpf.Extension;
using Plugin.Sdk.Extensions.Builder;
using Plugin.Sdk.Extensions.Container;
using Plugin.Sdk.Interfaces;
using Plugin.Sdk.Services;
using Plugin.Sdk.Wpf.Extensions;
using Serilog;

namespace Plugin
{
    /// <summary>
    /// Attribute arguments must be compile-time constants, which is why the module id lives in a
    /// const on GeneralConstantsService.
    /// </summary>
    [Resto.Front.Api.Attributes.PluginLicenseModuleId(GeneralConstantsService.PluginLicense)]
    public class EntryPoint : Resto.Front.Api.IFrontPlugin, IDisposable
    {
        /// <summary>
        /// Assigned only from the result of the builder chain; if the constructor throws before the
        /// chain finishes it stays null, and Dispose then logs the resulting exceptions step by
        /// step.
        /// </summary>
        private readonly IContainer _container;
        private readonly IFrontPlugin _frontPlugin;
        /// <summary>
        /// Passed to several builder steps and to RunPlugin, and disposed last in Dispose, after
        /// the container.
        /// </summary>
        private readonly System.Reactive.Disposables.CompositeDisposable _subscription = new System.Reactive.Disposables.CompositeDisposable();

        public EntryPoint()
        {
            try
            {
                var assembly = Assembly.GetExecutingAssembly();

                // Runs against the host's WPF Application before the container is built.
                ViewExtensions.Initialize(Application.Current);

                // Created before the builder because AddLogger takes its GetTags method, and
                // AddPluginConfigurations and RunPlugin take the instance itself.
                _frontPlugin = new FrontPlugin();

                // The order matters: registrations come first, then Build, then the container is
                // handed to the WPF-side locator, and instances marked for pre-creation are
                // resolved before RunPlugin; RunPlugin must return the container, since its result
                // is what gets stored.
                _container = new ContainerBuilder()
                    .AddIiko()
                    .AddLogger(() => new LoggerConfiguration(), _frontPlugin.GetTags)
                    .AddAndRegisterWorkers(assembly, _subscription)
                    .AddAndRegisterHandlers(assembly, _subscription)
                    .AddGeneralConstantsService<GeneralConstantsService>()
                    .RegisterScreens(assembly)
                    .RegisterServices(assembly)
                    .AddAndRegisterPaymentProcessors(assembly, _subscription)
                    .AddPluginConfigurations(_frontPlugin)
                    .Build()
                    .SetContainerToLocator(Plugin.Sdk.Wpf.PluginContext.SetContainer)
                    .SetReactiveLifetimeScope()
                    .CreateAllWithPrecreationAttribute()
                    .RunPlugin(_frontPlugin, _subscription);
            }
            catch (Exception e)
            {
                // Startup failures are written to the host log instead of propagating, so the host
                // keeps running without this plugin's services.
                Resto.Front.Api.PluginContext.Log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Each step has its own try block, so a failure in one still lets the later steps run;
        /// InvalidComObjectException is logged only as a warning, other exceptions as errors.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Stop resolves services from the container, so it has to run before the container
                // is disposed.
                _frontPlugin.Stop(_container);
            }
            catch (InvalidComObjectException e)
            {
                Resto.Front.Api.PluginContext.Log.Warn(e.Message);
            }
            catch (Exception e)
            {
                Resto.Front.Api.PluginContext.Log.Error(e.Message, e);
            }

            try
            {
                _container.Dispose();
            }
            catch (InvalidComObjectException e)
            {
                Resto.Front.Api.PluginContext.Log.Warn(e.Message);
            }
            catch (Exception e)
            {
                Resto.Front.Api.PluginContext.Log.Error(e.Message, e);
            }

            try
            {
                _subscription.Dispose();
            }
            catch (InvalidComObjectException e)
            {
                Resto.Front.Api.PluginContext.Log.Warn(e.Message);
            }
            catch (Exception e)
            {
                Resto.Front.Api.PluginContext.Log.Error(e.Message, e);
            }

            // Flushed last, after everything that may still write through Serilog has stopped.
            Log.CloseAndFlush();
            Resto.Front.Api.PluginContext.Log.Info("Plugin stopped.");
        }
    }

    /// <summary>
    /// Supplies the plugin's own registrations and the order in which its services start and stop.
    /// </summary>
    public class FrontPlugin : IFrontPlugin
    {
        public void Configuration(ContainerBuilder builder)
        {
            // One cache instance for the whole container, available to every service that takes
            // IAppCache, such as the configuration services.
            builder.Register(_ => new CachingService()).As<IAppCache>().SingleInstance();

            // Connection settings for the message bus used by NotificationService; messages are
            // encrypted with AES-256 using the key and IV given here.
            builder.RegisterModule(new RabbitMQClientModule(conf =>
            {
                conf.Host = "messagebus.example";
                conf.Port = 15666;
                conf.VHost = "LicenseService";
                conf.UserName = "plugin";
                conf.Password = "<password>";
                conf.UseCryptoMessage = true;
                conf.CryptoProperty = new CryptoProperty(MessageBusClient.Enums.CryptoType.AES256, "<crypto-key>", "<crypto-iv>");
            }));

            // No lifetime is set, so Autofac's default applies and every resolution calls Get()
            // again, picking up the current configuration.
            builder.Register(ctx => { return ctx.Resolve<BaseConfigurationService<PluginConfiguration>>()?.Get(); }).AsSelf();
            builder.Register(ctx => { return ctx.Resolve<BaseConfigurationService<PluginExtensionConfig>>()?.Get(); }).AsSelf();

            // Инициализация сервисов
            builder.RegisterType<OrderService>().As<IOrderService>().SingleInstance();
            // Singletons, so the cause list and the notification list are shared by everyone who
            // resolves them, and the bus subscriptions made in NotificationService's constructor
            // happen only once.
            builder.RegisterType<CauseService>().As<ICauseService>().SingleInstance();
            builder.RegisterType<ViewService>().As<IViewService>().SingleInstance();
            builder.RegisterType<WidgetService>().As<IWidgetService>().SingleInstance();
            builder.RegisterType<NotificationService>().As<INotificationService>().SingleInstance();
        }

        /// <summary>
        /// Start order: widgets, then the cancellation-cause list is loaded, then orders, and
        /// finally the notification expiry pipeline; the host's settings button lives as long as
        /// the subscription.
        /// </summary>
        public void Run(IContainer container, System.Reactive.Disposables.CompositeDisposable subscription)
        {
            container.Resolve<IWidgetService>().Start();
            container.Resolve<ICauseService>().Start();
            container.Resolve<IOrderService>().Start();
            container.Resolve<INotificationService>().Start();
            subscription.Add(container.Resolve<Resto.Front.Api.IPluginIntegrationService>()
                .AddButton(GeneralConstantsService.PluginName, container.Resolve<IViewService>().ShowConfiguration));
        }

        /// <summary>
        /// Stop order differs from Run: orders stop before causes, and notifications stop last.
        /// </summary>
        public void Stop(IContainer container)
        {
            container.Resolve<IWidgetService>().Stop();

            container.Resolve<IOrderService>().Stop();

            container.Resolve<ICauseService>().Stop();

            container.Resolve<INotificationService>().Stop();
        }

        /// <summary>
        /// Adds no extra tags to log events.
        /// </summary>
        public Dictionary<string, string> GetTags(IComponentContext context)
        {
            return new Dictionary<string, string>
            {

            };
        }

        public void Dispose()
        {

        }
    }
}
