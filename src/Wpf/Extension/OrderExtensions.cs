/*
 * Turns host delivery orders into widget card models. CastToOrderWidget maps an order, picks a
 * source icon by matching its marketing source against configured names, works out the remaining
 * time and ends in ChangeOrderStatus, which can also run alone with a later clock. The other
 * helpers clamp manual time shifts, pick the items still to cook and log orders in debug mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Plugin.App.Enums;
using Plugin.App.Models;
using Resto.Front.Api.Data.Orders;
using Serilog;

namespace Plugin.App.Wpf.Extension
{
    public static class OrderExtensions
    {
        /// <summary>
        /// Pack URI base into this assembly's images; the file name chosen below is appended to it.
        /// </summary>
        private const string SourceImages = "pack://application:,,,/Plugin.App;component/Wpf/Resources/Images/";

        /// <summary>
        /// The order card's model: dishes, sums, payment, source, times and status.
        /// </summary>
        public static OrderModel CastToOrderWidget(this IDeliveryOrder order, PluginConfiguration configuration)
        {
            var now = DateTime.Now;
            var source = order.MarketingSource;
            var isOwnDelivery = IsSource(source, configuration.OwnDeliverySource);
            // Checked in this order, so when two configured names are equal the earlier icon wins;
            // no match gives Other.png.
            var image = IsSource(source, configuration.YandexEatSource) ? "Yandex.png"
                : IsSource(source, configuration.DeliveryClubSource) ? "DeliveryClub.png"
                : isOwnDelivery ? "OwnDelivery.png"
                : "Other.png";
            // Negative once the expected time has passed; it is stored as zero below, which
            // ChangeOrderStatus reads as overdue. E.g. expected 10:00, now 10:05: minus 5 minutes,
            // stored as zero.
            var duration = order.ExpectedDeliverTime - now;

            return new OrderModel
            {
                OrderId = order.Id,
                OrderNumber = order.Number,
                OrderSum = order.ResultSum,
                IsPaymentOrder = order.Payments.Any(p => p.IsProcessedExternally || p.Status != PaymentStatus.New),
                DeliveryType = order.OrderServiceType,
                DeliverySource = new Uri(SourceImages + image),
                IsOwnDelivery = isOwnDelivery,
                CreateTimeOrder = order.OpenTime,
                ExpectedDeliverTime = order.ExpectedDeliverTime,
                Duration = duration.Ticks > 0 ? duration : TimeSpan.Zero,
                DeliveryZone = order.DeliveryZone,
                Comment = order.Comment,
                StepTimeTransfer = order.IsPreorder ? configuration.StepTimeTransferPreorder : configuration.StepTimeTransferDelivery,
                TimeTransfer = TimeSpan.Zero,
                DishList = new ObservableCollection<OrderDishDto>(order.Items.Where(i => !i.Deleted).Select(i => new OrderDishDto
                {
                    PositionId = i.Id,
                    ProductId = i.Product.Id,
                    NameDish = i.Product.Name,
                    Modifications = string.Join(", ", i.Modifiers.Select(m => m.Product.Name)),
                    Count = i.Amount,
                    MeasuringUnitName = i.Product.MeasuringUnitName,
                    Price = i.ResultSum
                }))
            }.ChangeOrderStatus(configuration.MinutesToChangeStatus, now);
        }

        /// <summary>
        /// A blank configured name never matches, so an unset setting claims no order; both sides
        /// are trimmed, case is ignored and a null source never matches.
        /// </summary>
        private static bool IsSource(string source, string configured) =>
            !string.IsNullOrWhiteSpace(configured) && string.Equals(source?.Trim(), configured.Trim(), StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Overdue once no time is left, Pending once the order has waited the given minutes, else New.
        /// </summary>
        public static OrderModel ChangeOrderStatus(this OrderModel model, int minutes, DateTime now)
        {
            // Overdue is checked first. Duration is not recomputed from now, so a later now can
            // only move New to Pending. E.g. minutes 10, opened 12 minutes ago, 20 left: Pending;
            // opened 5 minutes ago: New.
            model.Status = model.Duration == TimeSpan.Zero ? DeliveryOrderStatus.Overdue
                : now - model.CreateTimeOrder >= TimeSpan.FromMinutes(minutes) ? DeliveryOrderStatus.Pending
                : DeliveryOrderStatus.New;
            return model;
        }

        /// <summary>
        /// Moves the transfer time by the given minutes, never below zero.
        /// </summary>
        public static TimeSpan ChangeTimeTransfer(this TimeSpan timeTransfer, int minutes)
        {
            // E.g. 15 minutes with -20 gives -5, returned as zero; with +10 gives 25.
            var result = timeTransfer.Add(TimeSpan.FromMinutes(minutes));
            return result.Ticks > 0 ? result : TimeSpan.Zero;
        }

        /// <summary>
        /// The items still to be sent to the kitchen.
        /// </summary>
        public static IEnumerable<IOrderProductItem> GetOrderCookingItems(this IDeliveryOrder order)
        {
            return order.Items.Where(i => !i.Deleted && i.Status == OrderItemStatus.Added).ToList();
        }

        /// <summary>
        /// Writes the order's content to the log in debug mode.
        /// </summary>
        public static void PrintDetailOrder(this IDeliveryOrder order, bool isDebug, ILogger logger)
        {
            if (!isDebug) return;

            // With a null logger the null-conditional skips the whole call, building the item list
            // included.
            logger?.Information("[D] Order {Number} ({Id}) {Status}, sum {Sum}, expected {Expected}, items: {Items}",
                order.Number, order.Id, order.Status, order.ResultSum, order.ExpectedDeliverTime,
                string.Join("; ", order.Items.Select(i => $"{i.Product?.Name} x{i.Amount} {i.Status}")));
        }
    }
}
