/*
 * Bindable state of one delivery order shown in the plugin's order views. ReactiveUI.Fody weaves
 * change notification into each [Reactive] property. UI bindings and WhenAnyValue observers
 * therefore update whenever a setter stores a value different from the current one.
 */
using DynamicData.Binding;
using Plugin.App.Enums;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Plugin.App.Helpers;
using Resto.Front.Api;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using System;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Timers;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.UI;

namespace Plugin.App.Models
{
    public class OrderModel : ReactiveObject
    {
        [Reactive]
        public DeliveryOrderStatus Status { get; set; }

        [Reactive]
        public decimal OrderSum { get; set; }

        [Reactive]
        public bool IsPaymentOrder { get; set; }

        [Reactive]
        public OrderServiceTypes DeliveryType { get; set; }

        [Reactive]
        public Uri DeliverySource { get; set; }

        [Reactive]
        public bool IsOwnDelivery { get; set; }

        [Reactive]
        public DateTime CreateTimeOrder { get; set; }

        [Reactive]
        public string DeliveryZone { get; set; }

        [Reactive]
        public string Comment { get; set; }

        [Reactive]
        public int OrderNumber { get; set; }

        /// <summary>
        /// Длительность прохожения заказа
        /// </summary>
        [Reactive]
        public TimeSpan Duration { get; set; }

        [Reactive]
        public int StepTimeTransfer { get; set; }

        [Reactive]
        public Guid OrderId { get; set; }

        /// <summary>
        /// Reassigning the collection raises a property change, while adding or removing dishes
        /// raises only the collection's own change events, so observers that care about both must
        /// watch both.
        /// </summary>
        [Reactive]
        public ObservableCollection<OrderDishDto> DishList { get; set; }

        [Reactive]
        public TimeSpan TimeTransfer { get; set; }

        [Reactive]
        public DateTime ExpectedDeliverTime { get; set; }

        /// <summary>
        /// DishList starts empty rather than null, so bindings and adds work on a fresh model; the
        /// public setter can still replace it.
        /// </summary>
        public OrderModel()
        {
            DishList = new ObservableCollection<OrderDishDto>();
        }
    }
}
