using System;
using Plugin.App.Enums;

namespace Plugin.App.Models
{
    public class EntityOrderStatus
    {
        /// <summary>
        /// Идентификатор заказа 
        /// </summary>
        public Guid OrderId { get; set; }

        /// <summary>
        /// Статус доставки
        /// </summary>
        public DeliveryOrderStatus? Status { get; set; }
    }
}
