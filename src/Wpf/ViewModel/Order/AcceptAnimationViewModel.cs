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
    /// The confirm card: shows the accept animation, then confirms the order.
    /// </summary>
    public class AcceptAnimationViewModel : BaseCardViewModel
    {
        public AcceptAnimationViewModel(IOrderService orderService, EntityPluginViewEvent<IDeliveryOrder> viewEvent)
            : base(orderService, viewEvent)
        {
            Observable.Timer(TimeSpan.FromSeconds(2))
                .Subscribe(_ =>
                {
                    try
                    {
                        OrderService.ConfirmOrder(DeliveryOrder.Id);
                    }
                    catch (Exception ex)
                    {
                        Locator.Current.GetService<ILogger>()?.Error(ex, "Order {Number} is not confirmed", DeliveryOrder.Number);
                    }
                })
                .DisposeWith(Disposable);
        }
    }
}
