/*
 * Checks how the cause service builds its list from the host's cancel causes: virtual causes that
 * borrow the delete-data cause's id, lookup by name with a fallback, live reloading on host
 * changes, and no reloading after Stop. Each test seeds the in-memory host through PluginHarness
 * before it resolves the service.
 */
using System.Linq;
using Autofac;
using DynamicData;
using Plugin.App.Enums;
using Plugin.App.Interfaces;
using Plugin.App.Wpf.Resources.Localization;
using Resto.Front.Api.Host;
using Xunit;

namespace Plugin.App.Tests
{
    public class CauseServiceTests
    {
        /// <summary>
        /// The name only contains the DeleteData text, so the service is expected to recognise the
        /// delete-data cause by a partial match.
        /// </summary>
        private readonly DeliveryCancelCause _deleteData = new DeliveryCancelCause { Name = Widget.DeleteData + " data" };
        private readonly DeliveryCancelCause _late = new DeliveryCancelCause { Name = "Late courier" };

        [Fact]
        public void VirtualCausesBorrowTheDeleteDataCause_LookUpFallsBackToIt_HostChangesReload()
        {
            using (var harness = new PluginHarness(host =>
                   {
                       host.AddCancelCause(_deleteData);
                       host.AddCancelCause(_late);
                   }))
            {
                var service = harness.Container.Resolve<ICauseService>();
                var causes = service.CauseListConnect().AsObservableList();

                var reject = Assert.Single(causes.Items, c => c.Name == Widget.ClientReject);
                Assert.True(reject.IsVirtual);
                Assert.False(reject.IsVisible);
                Assert.Equal(_deleteData.Id, reject.Id);
                var noDish = Assert.Single(causes.Items, c => c.Name == Widget.CauseNoDish);
                Assert.True(noDish.IsVisible);
                Assert.Equal(OrderViewState.NoDishCause, noDish.NavigateTo);
                Assert.Equal(_deleteData.Id, noDish.Id);
                Assert.Equal(OrderViewState.CauseComment, causes.Items.Single(c => c.Id == _late.Id).NavigateTo);

                // "COURIER" must find "Late courier", so the lookup is expected to match part of a
                // name regardless of case. An unmatched name yields a virtual cause that never
                // joins the list.
                Assert.Equal(_late.Id, service.GetCancelCause("COURIER").Id);
                var fallback = service.GetCancelCause("Unknown cause");
                Assert.True(fallback.IsVirtual);
                Assert.Equal(_deleteData.Id, fallback.Id);
                Assert.DoesNotContain(causes.Items, c => c.Name == "Unknown cause");

                harness.Host.AddCancelCause(new DeliveryCancelCause { Name = "No courier" });
                Assert.Contains(causes.Items, c => c.Name == "No courier");
                Assert.Equal(5, causes.Count);

                // After Stop, a cause the host adds is no longer picked up, so the lookup returns
                // some other cause instead.
                harness.Stop();
                var afterStop = new DeliveryCancelCause { Name = "After stop" };
                harness.Host.AddCancelCause(afterStop);
                Assert.NotEqual(afterStop.Id, service.GetCancelCause("After stop").Id);
            }
        }

        [Fact]
        public void WithoutADeleteDataCauseNoVirtualCauseIsMade()
        {
            using (var harness = new PluginHarness(host => host.AddCancelCause(_late)))
            {
                var service = harness.Container.Resolve<ICauseService>();

                Assert.Single(service.CauseListConnect().AsObservableList().Items);
                // With no delete-data cause there is nothing for the virtual causes to borrow, so
                // the list holds only the host's cause and an unknown name gives null.
                Assert.Null(service.GetCancelCause("Unknown cause"));
            }
        }
    }
}
