// Stand-in for the host's API (Resto.Front.Api data types), written from the plug-in's callers.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Assortment;

namespace Resto.Front.Api.Data.Common
{
    /// <summary>
    /// Declares the data interfaces and enums that the in-memory host's classes implement. The only
    /// code is EntityChangedEventArgs, whose constructor stores the event type and the entity as
    /// given.
    /// </summary>
    public enum EntityEventType { Created, Updated, Removed }

    public class EntityChangedEventArgs<T>
    {
        public EntityChangedEventArgs(EntityEventType eventType, T entity)
        {
            EventType = eventType;
            Entity = entity;
        }

        public EntityEventType EventType { get; }
        public T Entity { get; }
    }
}

namespace Resto.Front.Api.Data.Security
{
    public interface ICredentials { }
}

namespace Resto.Front.Api.Data.Organization
{
    public interface ITerminal { Guid Id { get; } string Name { get; } }
    public interface IRestaurant { Guid Id { get; } string Name { get; } }
}

namespace Resto.Front.Api.Data.Assortment
{
    public interface IProduct { Guid Id { get; } string Name { get; } string MeasuringUnitName { get; } }
}

namespace Resto.Front.Api.Data.Brd
{
    public interface IDeliveryCancelCause { Guid Id { get; } string Name { get; } }
}

namespace Resto.Front.Api.Data.Orders
{
    public enum OrderStatus { New, Bill, Closed, Deleted }
    public enum OrderItemStatus { Added, CookingStarted, CookingCompleted, Served }
    public enum PaymentStatus { New, Holded, Processed }
    public enum OrderServiceTypes { Common, DeliveryByCourier, DeliveryByClient }
    public enum WriteoffType { None, Cafe, Waste }

    public interface IRemovalType { Guid Id { get; } string Name { get; } WriteoffType WriteoffType { get; } }

    public interface IOrderModifierItem { IProduct Product { get; } decimal Amount { get; } }

    public interface IOrderProductItem
    {
        Guid Id { get; }
        OrderItemStatus Status { get; }
        DateTime? PrintTime { get; }
        bool Deleted { get; }
        IProduct Product { get; }
        decimal Amount { get; }
        decimal Price { get; }
        decimal ResultSum { get; }
        IReadOnlyList<IOrderModifierItem> Modifiers { get; }
    }

    public interface IPaymentItem
    {
        Guid Id { get; }
        PaymentStatus Status { get; }
        bool IsProcessedExternally { get; }
        decimal Sum { get; }
    }

    public interface IDeliveryOrder
    {
        Guid Id { get; }
        int Number { get; }
        OrderStatus Status { get; }
        IReadOnlyList<IOrderProductItem> Items { get; }
        IReadOnlyList<IPaymentItem> Payments { get; }
        TimeSpan Duration { get; }
        decimal ResultSum { get; }
        OrderServiceTypes OrderServiceType { get; }
        string MarketingSource { get; }
        DateTime OpenTime { get; }
        DateTime ExpectedDeliverTime { get; }
        bool IsPreorder { get; }
        string Comment { get; }
        string DeliveryZone { get; }
        DateTime? ConfirmTime { get; }
    }
}
