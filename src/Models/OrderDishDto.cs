/*
 * One dish line of an order, for binding in the UI; [Reactive] has Fody weave change notification
 * into each setter, raised only when the stored value actually changes.
 */
using System;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Plugin.App.Models
{
    public class OrderDishDto : ReactiveObject
    {
        [Reactive]
        public Guid PositionId { get; set; }

        [Reactive]
        public Guid ProductId { get; set; }

        [Reactive]
        public bool IsCheckedDish { get; set; }

        [Reactive]
        public string NameDish { get; set; }

        [Reactive]
        public string Modifications { get; set; }

        [Reactive]
        public decimal Count { get; set; }

        [Reactive]
        public string MeasuringUnitName { get; set; }

        [Reactive]
        public decimal Price { get; set; }
    }
}
