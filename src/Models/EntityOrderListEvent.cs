/*
 * Payload of ChangeOrderStatusEvent, pairing an event type with an order id and status.
 */
using Plugin.App.Enums;

namespace Plugin.App.Models
{
    public class EntityOrderListEvent
    {
        public OrderListEventType EventType { get; set; }

        public EntityOrderStatus OrderStatusInfo { get; set; }
    }
}
