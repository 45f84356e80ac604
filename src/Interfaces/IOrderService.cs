/*
 * Contract between the widget and the order source: a live stream of orders keyed by Guid, a
 * snapshot list, confirming and cancelling by id, adding dishes to the stop list, building a card
 * model, and Start and Stop.
 */
using System;
using System.Collections.Generic;
using DynamicData;
using Plugin.App.Models;
using Resto.Front.Api.Data.Orders;

namespace Plugin.App.Interfaces
{
    /// <summary>
    /// Delivery orders shown in the widget and the operations on them.
    /// </summary>
    public interface IOrderService
    {
        IObservable<IChangeSet<IDeliveryOrder, Guid>> OrderListConnect();

        List<IDeliveryOrder> GetDeliveryOrders();

        void ConfirmOrder(Guid orderId);

        void CancelOrder(Guid cancelCauseId, Guid orderId, string comment);

        void AddStopList(List<OrderDishDto> positionToStopList);

        OrderModel GetOrderModel(Guid orderId);

        void Start();

        void Stop();
    }
}
