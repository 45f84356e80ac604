/*
 * Backs the card that lists cancellation causes: it binds the cause service's live list, filtered
 * to visible causes, on the UI thread, and its commands move the order's card either to the state
 * a chosen cause names, passing that cause, or back to the order card.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData;
using Plugin.App.Enums;
using Plugin.App.Helpers;
using Plugin.App.Interfaces;
using Plugin.App.Models;
using ReactiveUI;
using Resto.Front.Api.Data.Orders;

namespace Plugin.App.Wpf.ViewModel.Order
{
    /// <summary>
    /// The visible cancellation causes; a chosen cause leads to its own card.
    /// </summary>
    public class CauseCancelViewModel : BaseCardViewModel
    {
        private readonly ReadOnlyObservableCollection<DeliveryCancelCauseDto> _causes;

        public ReadOnlyObservableCollection<DeliveryCancelCauseDto> Causes => _causes;

        public ReactiveCommand<DeliveryCancelCauseDto, Unit> SelectCauseCommand { get; }

        public ReactiveCommand<Unit, Unit> BackCommand { get; }

        public CauseCancelViewModel(IOrderService orderService, ICauseService causeService, EntityPluginViewEvent<IDeliveryOrder> viewEvent)
            : base(orderService, viewEvent)
        {
            // Bind assigns _causes during the call; updates then reach it on the UI thread until
            // the card is disposed.
            causeService.CauseListConnect()
                .Filter(cause => cause.IsVisible)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out _causes)
                .Subscribe()
                .DisposeWith(Disposable);

            // Height is read when the command runs, so the latest measured height is passed on.
            SelectCauseCommand = ReactiveCommand.Create<DeliveryCancelCauseDto>(cause =>
                DeliveryOrder.NavigateOrderView(cause.NavigateTo, cause, Height));
            BackCommand = ReactiveCommand.Create(() => DeliveryOrder.NavigateOrderView(OrderViewState.Order, null, Height));
        }
    }
}
