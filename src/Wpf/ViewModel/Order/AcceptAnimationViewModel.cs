using Plugin.App.Interfaces;
using Plugin.App.Models;
using Resto.Front.Api.Data.Orders;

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
            AfterAnimation(() => OrderService.ConfirmOrder(DeliveryOrder.Id));
        }
    }
}
