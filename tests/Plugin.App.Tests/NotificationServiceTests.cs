/*
 * Checks the notification service on a live plug-in built by PluginHarness, covering bus messages,
 * direct sends, timed removal and the panel view model. Each test builds its own harness and views
 * the service's list through AsObservableCache, which keeps a live copy of the list's current
 * items. Assertions follow the publish or send calls with no wait, so they expect the list to be
 * filled when the call returns. Only the removal test waits, polling until the list is empty.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Autofac;
using DynamicData;
using MessageBusClient;
using MessageBusClient.Enums;
using MessageBusClient.Models;
using Plugin.App.Enums;
using Plugin.App.Interfaces;
using Plugin.App.Models.Notification;
using Plugin.App.Wpf.ViewModel.Notification;
using Splat;
using Xunit;

namespace Plugin.App.Tests
{
    public class NotificationServiceTests
    {
        /// <summary>
        /// Publishes a Warning-level notification through the container's IPubSub to the named
        /// exchange of the given type with the given route key; only the title varies, so the tests
        /// tell messages apart by it.
        /// </summary>
        private static void Publish(PluginHarness harness, string exchange, ExchangeType type, string routeKey, string title)
        {
            harness.Container.Resolve<IPubSub>().Publish(p =>
            {
                p.Exchange = new ExchangeDeclareConfig(exchange, type, true, false);
                p.RouteKey = routeKey;
            }, new NotificationMessage { Title = title, Message = "text", Level = NotificationLevel.Warning });
        }

        [Fact]
        public void BusMessagesForTheTerminalAndItsOrganizationReachTheListOnce()
        {
            using (var harness = new PluginHarness())
            {
                var list = harness.Container.Resolve<INotificationService>().NotificationListConnect().AsObservableCache();

                Publish(harness, "Notifications", ExchangeType.Direct, $"terminal.{harness.Host.Terminal.Id}", "terminal");
                // A route key for a random terminal id must not reach the list.
                Publish(harness, "Notifications", ExchangeType.Direct, $"terminal.{Guid.NewGuid()}", "other terminal");
                // Organization messages go to a fanout exchange named after the restaurant id, so
                // the route key is left empty.
                Publish(harness, $"Notifications.{harness.Host.Restaurant.Id}", ExchangeType.Fanout, "", "organization");

                // Sorting makes the check independent of arrival order; a duplicate delivery or
                // the other terminal's message would change the sequence and fail the equality.
                Assert.Equal(new[] { "organization", "terminal" }, list.Items.Select(n => n.Title).OrderBy(t => t));
                Assert.All(list.Items, n => Assert.Equal(NotificationLevel.Warning, n.Level));
            }
        }

        [Fact]
        public void NotificationLeavesTheListAfterItsLevelsTime()
        {
            using (var harness = new PluginHarness())
            {
                var service = harness.Container.Resolve<INotificationService>();
                var list = service.NotificationListConnect().AsObservableCache();
                var watch = Stopwatch.StartNew();

                // Information is the level whose lifetime the timing bounds below expect to be
                // between 10 and 20 seconds.
                service.SendNotification("title", "message", null, NotificationLevel.Information);
                Assert.Equal(1, list.Count);
                // Polls every 100 ms until the list empties or 20 seconds pass; leaving the loop
                // fails nothing by itself, the asserts after it do.
                while (list.Count > 0 && watch.Elapsed < TimeSpan.FromSeconds(20))
                    Thread.Sleep(100);

                Assert.Equal(0, list.Count);
                // Removal before 10 seconds fails this check as surely as removal after 20.
                Assert.InRange(watch.Elapsed, TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(20));
            }
        }

        [Fact]
        public void NotificationPanelShowsSentNotifications()
        {
            using (var harness = new PluginHarness())
            {
                // The harness points Splat's Locator at the container, so this view model comes
                // from the same container as the service.
                var panel = Locator.Current.GetService<NotificationManagerViewModel>();

                harness.Container.Resolve<INotificationService>().SendNotification("title", "message", null);

                // Assert.Single fails unless the panel holds exactly one notification.
                Assert.Equal("title", Assert.Single(panel.NotificationList).Title);
            }
        }
    }
}
