/*
 * Shows the order's dishes as a tick list. Accept puts the ticked dishes on the stop list and goes
 * on to the cancel card with the cause and the dishes' names as the comment. Back returns to the
 * cause list.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using Plugin.App.Enums;
using Plugin.App.Helpers;
using Plugin.App.Interfaces;
using Plugin.App.Models;
using ReactiveUI;
using Resto.Front.Api.Data.Orders;

namespace Plugin.App.Wpf.ViewModel.Order
{
    /// <summary>
    /// The order's dishes to tick; the ticked ones go on the stop list, then the cancel card.
    /// </summary>
    public class CauseNoDishViewModel : BaseCardViewModel
    {
        public ObservableCollection<OrderDishDto> DishList { get; }

        public ReactiveCommand<Unit, Unit> AcceptCommand { get; }

        public ReactiveCommand<Unit, Unit> BackCommand { get; }

        public CauseNoDishViewModel(IOrderService orderService, EntityPluginViewEvent<IDeliveryOrder> viewEvent)
            : base(orderService, viewEvent)
        {
            DishList = OrderModel?.DishList ?? new ObservableCollection<OrderDishDto>();

            AcceptCommand = ReactiveCommand.Create(() =>
            {
                // The selection is taken once as a list, so the stop list and the comment name the
                // same dishes. Ticking "Soup" and "Tea" gives the comment "Soup, Tea", and ticking
                // none gives an empty comment.
                var missing = DishList.Where(dish => dish.IsCheckedDish).ToList();
                OrderService.AddStopList(missing);
                DeliveryOrder.NavigateOrderView(OrderViewState.CancelCard, ViewEvent.CancelCause, Height,
                    string.Join(", ", missing.Select(dish => dish.NameDish)));
            });
            BackCommand = ReactiveCommand.Create(() => DeliveryOrder.NavigateOrderView(OrderViewState.CauseList, null, Height));
        }
    }
}
