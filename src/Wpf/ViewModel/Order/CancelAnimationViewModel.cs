using Plugin.App.Interfaces;
using Plugin.App.Models;
using Resto.Front.Api.Data.Orders;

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
            AfterAnimation(() => OrderService.CancelOrder(ViewEvent.CancelCause.Id, DeliveryOrder.Id, ViewEvent.Comment));
        }
    }
}
