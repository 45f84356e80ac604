using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Plugin.App.Interfaces;
using Plugin.App.Models;
using Resto.Front.Api.Data.Orders;
using Serilog;
using Splat;

namespace Plugin.App.Wpf.ViewModel.Order
{
    /// <summary>
    /// The cancel card: shows the cancel animation, then cancels the order with the chosen cause and comment.
    /// </summary>
    public class CancelAnimationViewModel : BaseCardViewModel
    {
        public CancelAnimationViewModel(IOrderService orderService, EntityPluginViewEvent<IDeliveryOrder> viewEvent)
            : base(orderService, viewEvent)
        {
            Observable.Timer(TimeSpan.FromSeconds(2))
                .Subscribe(_ =>
                {
                    try
                    {
                        OrderService.CancelOrder(ViewEvent.CancelCause.Id, DeliveryOrder.Id, ViewEvent.Comment);
                    }
                    catch (Exception ex)
                    {
                        Locator.Current.GetService<ILogger>()?.Error(ex, "Order {Number} is not cancelled", DeliveryOrder.Number);
                    }
                })
                .DisposeWith(Disposable);
        }
    }
}
