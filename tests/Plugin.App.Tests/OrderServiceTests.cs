/*
 * Tests the order service against an in-memory host holding three new delivery orders and one
 * closed order, each with a single Soup item. xUnit makes a new instance of the class for each
 * test, so every test gets a fresh harness from the constructor, and Dispose takes it down. The
 * tests check which order numbers are listed, what confirm and cancel do here, refusal of unknown
 * ids, stop-list updates with their notifications, and reloading after a saved configuration. In
 * this state confirm and cancel are expected to raise only an information view event and leave
 * host orders unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using DynamicData;
using Plugin.App.Enums;
using Plugin.App.Helpers;
using Plugin.App.Interfaces;
using Plugin.App.Models;
using Plugin.App.Wpf.Resources.Localization;
using Plugin.Sdk.Services;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Host;
using Xunit;

namespace Plugin.App.Tests
{
    public class OrderServiceTests : IDisposable
    {
        /// <summary>
        /// The single product shared by every order and by the stop-list test, which matches it by
        /// its Id.
        /// </summary>
        private readonly Product _soup = new Product { Name = "Soup" };
        private readonly PluginHarness _harness;
        private readonly IOrderService _orders;

        public OrderServiceTests()
        {
            // The fill action runs before the host is installed, so these orders exist when the
            // plug-in starts.
            _harness = new PluginHarness(host =>
            {
                host.Products.Add(_soup);
                for (var number = 1; number <= 3; number++)
                    host.AddOrder(PluginHarness.NewOrder(number, _soup));
                // Order 4 is closed and is expected never to appear among the listed numbers.
                var bill = PluginHarness.NewOrder(4, _soup);
                bill.Status = OrderStatus.Closed;
                host.AddOrder(bill);
            });
            _orders = _harness.Container.Resolve<IOrderService>();
        }

        public void Dispose() => _harness.Dispose();

        /// <summary>
        /// Sorted order numbers of the listed orders, so the checks don't depend on the order the
        /// service returns them in.
        /// </summary>
        private List<int> Listed() => _orders.GetDeliveryOrders().Select(order => order.Number).OrderBy(n => n).ToList();

        [Fact]
        public void UnactivatedListKeepsTwoNewOrdersAndGivesNoCardModel()
        {
            // Three new orders exist, yet only 1 and 2 are expected; a null card model for a
            // listed order belongs to the same expected state.
            Assert.Equal(new[] { 1, 2 }, Listed());
            Assert.Null(_orders.GetOrderModel(_orders.GetDeliveryOrders()[0].Id));
        }

        [Fact]
        public void UnactivatedConfirmAndCancelShowTheInformationCard()
        {
            var shown = new List<EntityPluginViewEvent<IDeliveryOrder>>();
            // Disposing the subscription at the end of the using block stops collecting view
            // events.
            using (RxPluginEventHelper.ChangeOrderView.Subscribe(shown.Add))
            {
                var first = _orders.GetDeliveryOrders()[0];
                var second = _orders.GetDeliveryOrders()[1];
                _orders.ConfirmOrder(first.Id);
                _orders.CancelOrder(Guid.NewGuid(), second.Id, "comment");

                // One event per call, in call order.
                Assert.Equal(new[] { first.Id, second.Id }, shown.Select(e => e.Entity.Id));
                Assert.All(shown, e => Assert.Equal(OrderViewState.Information, e.State));
                // Neither call may change the host: no confirm time is set and the status stays
                // New.
                Assert.Null(_harness.Host.Orders[0].ConfirmTime);
                Assert.Equal(OrderStatus.New, _harness.Host.Orders[1].Status);
            }
        }

        [Fact]
        public void UnknownOrderIsRefused()
        {
            // An unknown id gives ArgumentNullException for confirm, and for cancel even when the
            // comment is null.
            Assert.Throws<ArgumentNullException>(() => _orders.ConfirmOrder(Guid.NewGuid()));
            Assert.Throws<ArgumentNullException>(() => _orders.CancelOrder(Guid.NewGuid(), Guid.NewGuid(), null));
        }

        [Fact]
        public void StopListTakesKnownDishesAndReportsEachDish()
        {
            var notifications = _harness.Container.Resolve<INotificationService>().NotificationListConnect().AsObservableCache();

            // One dish matches a host product, the other has a random id no product carries.
            _orders.AddStopList(new List<OrderDishDto>
            {
                new OrderDishDto { ProductId = _soup.Id, NameDish = "Soup" },
                new OrderDishDto { ProductId = Guid.NewGuid(), NameDish = "Ghost" }
            });

            // Only the known product reaches the host stop list, yet each dish gets its own
            // notification with its name formatted into the localized message: Information for
            // success, Warning for failure.
            Assert.Equal(new[] { _soup }, _harness.Host.StopList);
            Assert.Contains(notifications.Items, n => n.Title == Notification.SuccessTitleAddedProductToStopList
                && n.Message == string.Format(Notification.SuccessMessageAddedProductToStopList, "Soup") && n.Level == NotificationLevel.Information);
            Assert.Contains(notifications.Items, n => n.Title == Notification.FailTitleAddedProductToStopList
                && n.Message == string.Format(Notification.FailMessageAddedProductToStopList, "Ghost") && n.Level == NotificationLevel.Warning);
        }

        [Fact]
        public void SavedConfigurationReloadsTheList()
        {
            // Closing order 1 on the host is not seen until the list reloads; saving any
            // configuration triggers that reload, after which orders 2 and 3 are expected.
            _harness.Host.Orders[0].Status = OrderStatus.Closed;

            _harness.Container.Resolve<BaseConfigurationService<PluginConfiguration>>().Save(new PluginConfiguration());

            Assert.Equal(new[] { 2, 3 }, Listed());
        }
    }
}
