using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Plugin.App.Interfaces;
using Plugin.App.Models;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Resto.Front.Api.Data.Orders;
using Serilog;
using Splat;

namespace Plugin.App.Wpf.ViewModel.Order
{
    /// <summary>
    /// One card of the widget's order list: the order it shows, its model and the card's height.
    /// </summary>
    public abstract class BaseCardViewModel : ReactiveObject, IDisposable
    {
        protected readonly IOrderService OrderService;
        protected readonly EntityPluginViewEvent<IDeliveryOrder> ViewEvent;
        protected readonly CompositeDisposable Disposable = new CompositeDisposable();

        public IDeliveryOrder DeliveryOrder { get; }

        public OrderModel OrderModel { get; }

        /// <summary>
        /// Kept from card to card so the list does not jump when a card changes.
        /// </summary>
        [Reactive]
        public double Height { get; set; }

        protected BaseCardViewModel(IOrderService orderService, EntityPluginViewEvent<IDeliveryOrder> viewEvent)
        {
            OrderService = orderService;
            ViewEvent = viewEvent;
            DeliveryOrder = viewEvent.Entity;
            Height = viewEvent.Height;
            OrderModel = orderService.GetOrderModel(DeliveryOrder.Id);
        }

        /// <summary>
        /// Runs the card's operation once its animation has played; a failure is logged.
        /// </summary>
        protected void AfterAnimation(Action operation)
        {
            Observable.Timer(TimeSpan.FromSeconds(2))
                .Subscribe(_ =>
                {
                    try
                    {
                        operation();
                    }
                    catch (Exception ex)
                    {
                        Locator.Current.GetService<ILogger>()?.Error(ex, "Order {Number}: {ExMessage}", DeliveryOrder.Number, ex.Message);
                    }
                })
                .DisposeWith(Disposable);
        }

        public void Dispose()
        {
            Disposable.Dispose();
        }
    }
}
