/*
 * Holds the comment typed for the chosen cancel cause. Accept moves on to the cancel card with
 * that cause, the card's height and the comment, and Back returns to the cause list with no cause.
 */
using System.Reactive;
using Plugin.App.Enums;
using Plugin.App.Helpers;
using Plugin.App.Interfaces;
using Plugin.App.Models;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Resto.Front.Api.Data.Orders;

namespace Plugin.App.Wpf.ViewModel.Order
{
    /// <summary>
    /// A comment for the chosen cause, then the cancel card.
    /// </summary>
    public class CauseCommentViewModel : BaseCardViewModel
    {
        [Reactive]
        public string Comment { get; set; }

        public ReactiveCommand<Unit, Unit> AcceptCommand { get; }

        public ReactiveCommand<Unit, Unit> BackCommand { get; }

        public CauseCommentViewModel(IOrderService orderService, EntityPluginViewEvent<IDeliveryOrder> viewEvent)
            : base(orderService, viewEvent)
        {
            // Comment is read when the command runs, not when it is created, so it carries
            // whatever was typed by then.
            AcceptCommand = ReactiveCommand.Create(() =>
                DeliveryOrder.NavigateOrderView(OrderViewState.CancelCard, ViewEvent.CancelCause, Height, Comment));
            BackCommand = ReactiveCommand.Create(() => DeliveryOrder.NavigateOrderView(OrderViewState.CauseList, null, Height));
        }
    }
}
