/*
 * Tests the plug-in lifecycle through the registrations the harness records from the bus. The
 * first test expects starting to publish one started registration carrying the terminal,
 * organization and plug-in version, load cancel causes and orders, and add the plug-in's button.
 * Stop must then publish a final registration marked not started. The second expects that forcing
 * collection and finalizers after Dispose adds no further registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DynamicData;
using Plugin.App.Interfaces;
using Plugin.App.Services;
using Resto.Front.Api.Host;
using Autofac;
using Xunit;
using Terminal = Plugin.App.Models.MQModel.Terminal;

namespace Plugin.App.Tests
{
    public class StartStopTests
    {
        [Fact]
        public void RunRegistersTheTerminalAndLoadsCausesAndOrders_StopUnregistersIt()
        {
            var product = new Product { Name = "Soup" };
            using (var harness = new PluginHarness(host =>
                   {
                       host.AddCancelCause(new DeliveryCancelCause { Name = "Late courier" });
                       host.AddOrder(PluginHarness.NewOrder(1, product));
                   }))
            {
                // Exactly one registration may exist after start.
                var started = Assert.Single(harness.Registrations);
                Assert.True(started.IsStarted);
                Assert.Equal(harness.Host.Terminal.Id, started.Id);
                Assert.Equal(harness.Host.Restaurant.Id, started.Organization.Id);
                Assert.Equal(GeneralConstantsService.Version, started.Plugin.Version);

                var causes = harness.Container.Resolve<ICauseService>().CauseListConnect().AsObservableList();
                Assert.Contains(causes.Items, cause => cause.Name == "Late courier");
                Assert.Single(harness.Container.Resolve<IOrderService>().GetDeliveryOrders());
                Assert.Contains(GeneralConstantsService.PluginName, harness.Host.Buttons.Keys);

                harness.Stop();

                // Stop appends a new message, so the last registration is checked, not the first.
                Assert.Equal(false, harness.Registrations.Last().IsStarted);
            }
        }

        [Fact]
        public void DisposedPluginIsNotUnregisteredAgainByTheFinalizer()
        {
            // The harness is created and disposed in another method, so nothing here keeps it
            // reachable when collection runs.
            var registrations = RunAndDispose();
            var count = registrations.Count;

            GC.Collect();
            GC.WaitForPendingFinalizers();

            Assert.Equal(count, registrations.Count);
        }

        /// <summary>
        /// Without inlining, the harness reference stays in this method's own frame and is gone
        /// once it returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<Terminal> RunAndDispose()
        {
            var harness = new PluginHarness();
            harness.Dispose();
            // Only the list is returned, so the recorded registrations stay readable while the
            // harness itself can be collected.
            return harness.Registrations;
        }
    }
}
