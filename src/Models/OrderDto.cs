/*
 * Pairs an order id with its front API order, its view state and a view model held as an untyped
 * object.
 */
using Plugin.App.Enums;
using Resto.Front.Api.Data.Orders;
using System;
using Resto.Front.Api.UI;

namespace Plugin.App.Models
{
    public class OrderDto
    {
        public Guid OrderId { get; set; }

        public IDeliveryOrder Order { get; set; }

        public OrderViewState State { get; set; }

        public object OrderVM { get; set; }
    }
}
