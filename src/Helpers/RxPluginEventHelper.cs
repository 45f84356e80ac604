/*
 * A set of static Rx subjects serves as a shared event bus between order views and widget code.
 * Callers push values through the helper methods or OnNext, and every subscriber to the same
 * static field receives them. The helpers only build the payload and forward it.
 */
using System;
using System.Reactive.Subjects;
using Plugin.App.Enums;
using Plugin.App.Extensions;
using Plugin.App.Models;
using ReactiveUI;
using Resto.Front.Api.Data.Orders;

namespace Plugin.App.Helpers
{
    public static class RxPluginEventHelper
    {
        public static readonly ISubject<EntityPluginViewEvent<IDeliveryOrder>> ChangeOrderView =
            new Subject<EntityPluginViewEvent<IDeliveryOrder>>();

        public static readonly ISubject<EntityOrderListEvent> ChangeOrderStatusEvent =
            new Subject<EntityOrderListEvent>();

        /// <summary>
        /// Unlike the other subjects, a BehaviorSubject replays its latest value to each new
        /// subscriber, so a late subscriber sees false until the first push.
        /// </summary>
        public static readonly ISubject<bool> ViewIsOrderChanged =
            new BehaviorSubject<bool>(false);

        public static readonly ISubject<DeliveryOrderStatus> StatusToWidgetButton
            = new Subject<DeliveryOrderStatus>();

        public static void StatusButton(DeliveryOrderStatus deliveryOrderStatus)
        {
            StatusToWidgetButton.OnNext(deliveryOrderStatus);
        }

        /// <summary>
        /// Status defaults to New when omitted, but passing null explicitly sends a null status
        /// instead.
        /// </summary>
        public static void ChangeOrderStatus(this Guid orderId, OrderListEventType eventType, DeliveryOrderStatus? status = DeliveryOrderStatus.New)
        {
            ChangeOrderStatusEvent.OnNext(
                new EntityOrderListEvent
                {
                    OrderStatusInfo = new EntityOrderStatus {OrderId = orderId, Status = status },
                    EventType = eventType
                });
        }

        /// <summary>
        /// Wraps the order in an EntityPluginViewEvent, with no cancel cause, zero height and no
        /// comment unless these are given.
        /// </summary>
        public static void NavigateOrderView(
            this IDeliveryOrder order,
            OrderViewState state,
            DeliveryCancelCauseDto cancelCause = null, 
            double height = 0d, 
            string comment = null)
        {
            ChangeOrderView.OnNext(new EntityPluginViewEvent<IDeliveryOrder>(order, state, cancelCause, height, comment));
        }
    }
}
