/*
 * Keeps the widget's live list of delivery-order cards and switches each card between its views.
 * Orders arrive as DynamicData change sets from IOrderService. An add wraps the order in an
 * OrderDto holding an OrderViewModel, and a remove disposes that card's view model and drops the
 * dto. View requests from RxPluginEventHelper.ChangeOrderView are routed by their State to one
 * Navigate method. That method, on the WPF dispatcher, swaps the order's OrderDto in OrderList for
 * a new one with a fresh view model. No Navigate method touches a card already in CancelCard or
 * ConfirmCard state.
 */
using DynamicData;
using DynamicData.Binding;
using Plugin.App.Enums;
using Plugin.App.Helpers;
using Plugin.App.Interfaces;
using Plugin.App.Models;
using Plugin.App.Wpf.Extension;
using Plugin.App.Wpf.ViewModel.Notification;
using Plugin.App.Wpf.ViewModel.Order;
using Plugin.Sdk.Services;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Resto.Front.Api;
using Resto.Front.Api.Data.Orders;
using INotificationService = Plugin.App.Interfaces.INotificationService;
using Serilog;
using Splat;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Plugin.App.Wpf.ViewModel.Widget
{
    /// <summary>
    /// Routable root view model of the widget. OrderList, the visibility flag and the order count
    /// are the state its view binds to.
    /// </summary>
    public class WidgetViewModel:ReactiveObject, IRoutableViewModel, IEnableLogger
    {
        #region service and dependency
        /// <summary>
        /// Holds the subscriptions made in the constructor that are chained with DisposeWith.
        /// </summary>
        private readonly CompositeDisposable _disposable;
        private readonly IOperationService _operationService;
        private readonly ICauseService _causeService;
        /// <summary>
        /// Not readonly because the Changed subscription replaces it. Each new OrderViewModel
        /// receives the value current at its creation, and cards already built keep the one they
        /// were given.
        /// </summary>
        private PluginConfiguration _configuration;
        private readonly IOrderService _orderService;
        private readonly INotificationService _notificationService;
        #endregion
        /// <summary>
        /// Signature shared by every Navigate method, so they can be stored in _viewHandlers.
        /// </summary>
        private delegate void ChangeViewHandler(EntityPluginViewEvent<IDeliveryOrder> viewEvent);
        private readonly ILogger _logger;
        /// <summary>
        /// Maps a requested view state to the method that builds that view. States with no entry
        /// are ignored by ChangedView.
        /// </summary>
        private readonly Dictionary<OrderViewState, ChangeViewHandler> _viewHandlers;
        /// <summary>
        /// Dispatcher of the router's view, used to run list changes on the UI thread. It is null
        /// if the router, its view model or its view cannot be resolved.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        #region life cycle
        public WidgetViewModel(ILogger logger,
            IOperationService operationService,
            IOrderService orderService,
            ICauseService causeService,
            INotificationService notificationService,
            BaseConfigurationService<PluginConfiguration> configurationService)
        {
            _disposable = new CompositeDisposable();
            OrderList = new ObservableCollectionExtended<OrderDto>();
            // Resolved through Splat's Locator rather than injected, so the router must already be
            // registered when this view model is built.
            _dispatcher = Locator.Current.GetService<Plugin.Sdk.Wpf.Views.AppRouter>()?.ViewModel?.View.Dispatcher;
            _notificationService = notificationService;
            _logger = logger;
            _orderService = orderService;
            _operationService = operationService;
            _causeService = causeService;
            _configuration = configurationService.Get();
            // Null values from Changed are filtered out, so _configuration always keeps the last
            // non-null configuration.
            configurationService.Changed.Where(q => q != null)
                .Subscribe(config => _configuration = config)
                .DisposeWith(_disposable);

            // Every OrderViewState handled here has its own Navigate method, and all of them share
            // the same lookup-and-replace pattern.
            _viewHandlers = new Dictionary<OrderViewState, ChangeViewHandler>
            {
                { OrderViewState.Information, NavigateToInformationView },
                { OrderViewState.Order, NavigateToOrderView },
                { OrderViewState.CauseComment, NavigateToCauseCommentView },
                { OrderViewState.CauseList, NavigateToCauseListView },
                { OrderViewState.NoDishCause, NavigateToCauseNoDishView },
                { OrderViewState.CancelCard, NavigateToCancelCard },
                { OrderViewState.ConfirmCard, NavigateToConfirmCard }
            };

           

        #endregion

            ViewHost = Locator.Current.GetService<StatusPanelViewModel>();
            NotificationHost = Locator.Current.GetService<NotificationManagerViewModel>();
            #region subscribe
            // Null statuses are skipped, so the widget keeps its last visibility until a real
            // value arrives.
            RxWindowHelper.WidgetOpenStatus.WhereNotNull()
                .Subscribe(value => WidgetIsVisibility = value)
                .DisposeWith(_disposable);

            // Orders are sorted ascending by Duration. ComparesImmutableValuesOnly tells
            // DynamicData that an item's Duration does not change, so it is not re-sorted on
            // refresh. The 100 is the reset threshold: a change set with more changes than that is
            // sorted again as a whole. ObserveOnDispatcher takes the dispatcher of the thread
            // running this constructor, so the view model must be created on the UI thread.
            _orderService
                 .OrderListConnect()
                 .Sort(SortExpressionComparer<IDeliveryOrder>.Ascending(t => t.Duration),
                 SortOptimisations.ComparesImmutableValuesOnly,
                 100)
                 .ObserveOnDispatcher()
                 .ForEachChange(changedValue =>
                 {
                     // Only Add and Remove are handled. Update, Refresh and Moved changes leave
                     // the existing card and its view model as they are.
                     if (changedValue.Reason == ChangeReason.Add)
                     {

                         OrderList.Add(new OrderDto
                         {
                             Order = changedValue.Current,
                             OrderId = changedValue.Current.Id,
                             State = OrderViewState.Order,
                             OrderVM = new OrderViewModel(_logger,
                                                          _orderService,
                                                          _causeService,
                                                          _notificationService,
                                                          new EntityPluginViewEvent<IDeliveryOrder>(changedValue.Current, OrderViewState.Order),
                                                          _configuration,
                                                          _dispatcher)
                         });

                         // Writes the new order's details to the log, passing the IsDebug setting
                         // of the current configuration.
                         changedValue.Current.PrintDetailOrder(_configuration.IsDebug, _logger);
                     }
                     else
                     {
                         // On removal the card is found by its order Id, which is the cache key.
                         // Its view model is disposed only when it derives from BaseCardViewModel.
                         if (changedValue.Reason == ChangeReason.Remove)
                         {

                             var orderDto = OrderList.FirstOrDefault(q => q.OrderId == changedValue.Key);
                             (orderDto.OrderVM as BaseCardViewModel)?.Dispose();

                             OrderList.Remove(orderDto);
                         }
                     }
                 })
                 .DisposeMany()
                 .Subscribe()
                 .DisposeWith(_disposable);
            #endregion
            #region Operation

            // Each execution flips WidgetIsVisibility. For example, false becomes true, and a
            // second press sets it back to false.
            PanelButtonCommand = ReactiveCommand
                 .CreateFromObservable(() => Observable.StartAsync(async () => { WidgetIsVisibility = !WidgetIsVisibility; }))
                 .DisposeWith(_disposable);

            // ObservableCollection raises PropertyChanged for Count, so CountOrder follows every
            // add and remove.
            this.WhenAnyValue(x => x.OrderList.Count)
                .BindTo(this, x => x.CountOrder)
                .DisposeWith(_disposable);

            // Status updates can come from any thread, so the assignment is marshalled onto the
            // dispatcher. If no dispatcher was found, the status is dropped.
            RxPluginEventHelper
                .StatusToWidgetButton
                .Subscribe(s => _dispatcher?.Invoke(() => OrdersStatus = s));

            // ChangedView runs on whichever thread emits the event. Each Navigate method moves its
            // own work onto the dispatcher.
            RxPluginEventHelper
                .ChangeOrderView
                .Subscribe(ChangedView);
            #endregion
        }

        /// <summary>
        /// Replaces the card with the accept animation. Like the other Navigate methods, it runs
        /// synchronously on the dispatcher through Invoke and logs any failure instead of
        /// rethrowing it.
        /// </summary>
        private void NavigateToConfirmCard(EntityPluginViewEvent<IDeliveryOrder> viewEvent)
        {
            _dispatcher.Invoke(() =>
            {
                try
                {
                    // An event for an order that is not in the list throws here, and the catch
                    // below logs it as an error.
                    var orderDto = OrderList.FirstOrDefault(q => q.OrderId == viewEvent.Entity.Id) ?? throw new NullReferenceException($"Not found order {viewEvent.Entity.Number} from orders list");

                    // CancelCard and ConfirmCard are final views. Once a card shows one of them,
                    // further requests for that order are ignored, so an animation is not replaced
                    // midway.
                    if (orderDto.State == OrderViewState.CancelCard || orderDto.State == OrderViewState.ConfirmCard)
                    {
                        return;
                    }

                    // Replace puts the new dto in the old one's place, so the card keeps its
                    // position in the list. A new OrderDto is built instead of changing State, so
                    // the collection raises a change the view can react to.
                    OrderList.Replace(orderDto, new OrderDto
                    {
                        State = OrderViewState.ConfirmCard,
                        Order = orderDto.Order,
                        OrderId = orderDto.OrderId,
                        OrderVM = new AcceptAnimationViewModel(_orderService, viewEvent)
                    });
                }
                catch (Exception ex)
                {
                    _logger?.Error(ex, ex.Message);
                }
            });
        }

        /// <summary>
        /// Replaces the card with the cancel animation, following the same guard as
        /// NavigateToConfirmCard.
        /// </summary>
        private void NavigateToCancelCard(EntityPluginViewEvent<IDeliveryOrder> viewEvent)
        {
            _dispatcher.Invoke(() =>
            {
                try
                {
                    var orderDto = OrderList.FirstOrDefault(q => q.OrderId == viewEvent.Entity.Id) ?? throw new NullReferenceException($"Not found order {viewEvent.Entity.Number} from orders list");

                    if (orderDto.State == OrderViewState.CancelCard || orderDto.State == OrderViewState.ConfirmCard)
                    {
                        return;
                    }

                    OrderList.Replace(orderDto, new OrderDto
                    {
                        State = OrderViewState.CancelCard,
                        Order = orderDto.Order,
                        OrderId = orderDto.OrderId,
                        OrderVM = new CancelAnimationViewModel(_orderService, viewEvent)
                    });
                }
                catch (Exception ex)
                {
                    _logger?.Error(ex, ex.Message);
                }
            });
        }

        private void NavigateToCauseNoDishView(EntityPluginViewEvent<IDeliveryOrder> viewEvent)
        {
            _dispatcher.Invoke(() =>
            {
                try
                {
                    var orderDto = OrderList.FirstOrDefault(q => q.OrderId == viewEvent.Entity.Id) ?? throw new NullReferenceException($"Not found order {viewEvent.Entity.Number} from orders list");

                    if (orderDto.State == OrderViewState.CancelCard || orderDto.State == OrderViewState.ConfirmCard)
                    {
                        return;
                    }

                    OrderList.Replace(orderDto, new OrderDto
                    {
                        State = OrderViewState.NoDishCause,
                        Order = orderDto.Order,
                        OrderId = orderDto.OrderId,
                        OrderVM = new CauseNoDishViewModel(_orderService, viewEvent)
                    });
                }
                catch (NullReferenceException)
                {
                    // Every NullReferenceException is logged with this fixed message and no
                    // exception detail. That includes the one thrown when the order is missing
                    // from the list.
                    _logger?.Error("[D] Changed Order is accept. order busy");
                }
                catch (Exception ex)
                {
                    _logger?.Error(ex, ex.Message);
                }
            });
        }

        /// <summary>
        /// Opens the cancel-cause list for one order and first returns every other expanded card to
        /// its plain order view.
        /// </summary>
        private void NavigateToCauseListView(EntityPluginViewEvent<IDeliveryOrder> viewEvent)
        {
            _dispatcher.Invoke(() =>
            {
                try
                {
                    // The snapshot is needed because NavigateToOrderView replaces items in
                    // OrderList while the loop runs. Enumerating the live collection would fail
                    // once it changed. Cards in the Information view are left open.
                    foreach (OrderDto expandView in OrderList.Where(q => q.State != OrderViewState.Information).ToImmutableList())
                    {
                        // The event's Height is carried into each reset card. This nested
                        // dispatcher Invoke runs inline because the code is already on the
                        // dispatcher thread. For example, if order A asks for CauseList while B
                        // shows CauseComment and C shows Information, B is reset to Order, C is
                        // untouched, and A itself gets a fresh Order view before it is replaced
                        // below.
                        NavigateToOrderView(new EntityPluginViewEvent<IDeliveryOrder>(expandView.Order, OrderViewState.Order, null, viewEvent.Height));
                    }

                    // The target is looked up again because the loop above may have replaced its
                    // dto.
                    var orderDto = OrderList.FirstOrDefault(q => q.OrderId == viewEvent.Entity.Id) ?? throw new NullReferenceException($"Not found order {viewEvent.Entity.Number} from orders list");

                    if (orderDto.State == OrderViewState.CancelCard || orderDto.State == OrderViewState.ConfirmCard)
                    {
                        return;
                    }

                    OrderList.Replace(orderDto, new OrderDto
                    {
                        State = OrderViewState.CauseList,
                        Order = orderDto.Order,
                        OrderId = orderDto.OrderId,
                        OrderVM = new CauseCancelViewModel(_orderService, _causeService, viewEvent)
                    });
                }
                catch (Exception ex)
                {
                    _logger?.Error(ex, ex.Message);
                }
            });
        }

        private void NavigateToCauseCommentView(EntityPluginViewEvent<IDeliveryOrder> viewEvent)
        {
            _dispatcher.Invoke(() =>
            {
                try
                {
                    var orderDto = OrderList.FirstOrDefault(q => q.OrderId == viewEvent.Entity.Id) ?? throw new NullReferenceException($"Not found order {viewEvent.Entity.Number} from orders list");
                    
                    if (orderDto.State == OrderViewState.CancelCard || orderDto.State == OrderViewState.ConfirmCard)
                    {
                        return;
                    }

                    OrderList.Replace(orderDto, new OrderDto
                    {
                        State = OrderViewState.CauseComment,
                        Order = orderDto.Order,
                        OrderId = orderDto.OrderId,
                        OrderVM = new CauseCommentViewModel(_orderService, viewEvent)
                    });
                }
                catch (Exception ex)
                {
                    _logger?.Error(ex, ex.Message);
                }
            });
        }

        /// <summary>
        /// Rebuilds the card's plain order view with a new OrderViewModel. This is also the reset
        /// used by NavigateToCauseListView.
        /// </summary>
        private void NavigateToOrderView(EntityPluginViewEvent<IDeliveryOrder> viewEvent)
        {
            _dispatcher.Invoke(() =>
            {
                try
                {
                    var orderDto = OrderList.FirstOrDefault(q => q.OrderId == viewEvent.Entity.Id) ?? throw new NullReferenceException($"Not found order {viewEvent.Entity.Number} from orders list");

                    if (orderDto.State == OrderViewState.CancelCard || orderDto.State == OrderViewState.ConfirmCard)
                    {
                        return;
                    }

                    OrderList.Replace(orderDto, new OrderDto
                    {
                        State = OrderViewState.Order,
                        Order = orderDto.Order,
                        OrderId = orderDto.OrderId,
                        OrderVM = new OrderViewModel(_logger, _orderService, _causeService, _notificationService, viewEvent, _configuration, _dispatcher)
                    });
                }
                catch (Exception ex)
                {
                    _logger?.Error(ex, ex.Message);
                }
            });
        }
        /// <summary>
        /// Switches the card to the Information view, which NavigateToCauseListView leaves open
        /// when it resets other cards.
        /// </summary>
        private void NavigateToInformationView(EntityPluginViewEvent<IDeliveryOrder> viewEvent)
        {
            _dispatcher.Invoke(() =>
            {
                try
                {
                    var orderDto = OrderList.FirstOrDefault(q => q.OrderId == viewEvent.Entity.Id) ?? throw new NullReferenceException($"Not found order {viewEvent.Entity.Number} from orders list");

                    if (orderDto.State == OrderViewState.CancelCard || orderDto.State == OrderViewState.ConfirmCard)
                    {
                        return;
                    }

                    OrderList.Replace(orderDto, new OrderDto
                    {
                        State = OrderViewState.Information,
                        Order = orderDto.Order,
                        OrderId = orderDto.OrderId,
                        OrderVM = new DocumentationLinkViewModel(_orderService, viewEvent)
                    });
                }
                catch (Exception ex)
                {
                    _logger?.Error(ex, ex.Message);
                }
            });
        } 

        /// <summary>
        /// Central entry for view requests. It picks a handler by the event's State, so each
        /// request changes at most one card directly, apart from the resets done for CauseList.
        /// </summary>
        private void ChangedView(EntityPluginViewEvent<IDeliveryOrder> viewEvent)
        {
            // Unknown states are ignored silently, not logged.
            if (_viewHandlers.ContainsKey(viewEvent.State))
            {
                _viewHandlers[viewEvent.State].Invoke(viewEvent);
            }
        }
        #region property region
        /// <summary>
        /// Filled and emptied only by the order-list subscription. The Navigate methods only
        /// replace items, which keeps the count equal to the number of orders in the cache.
        /// </summary>
        [Reactive]
        public ObservableCollectionExtended<OrderDto> OrderList { get; set; }

        [Reactive] 
        public object ViewHost { get; set; }
        [Reactive]
        public object NotificationHost { get; set; }

        /// <summary>
        /// Set both by WidgetOpenStatus and by PanelButtonCommand, so the last writer wins.
        /// </summary>
        [Reactive]
        public bool WidgetIsVisibility { get; set; }

        /// <summary>
        /// Kept equal to OrderList.Count by the WhenAnyValue binding in the constructor.
        /// </summary>
        [Reactive]
        public int CountOrder { get; set; }

        [Reactive]
        public ReactiveCommand<Unit, Unit> PanelButtonCommand { get; set; }
        /// <summary>
        /// Written only on the dispatcher by the StatusToWidgetButton subscription.
        /// </summary>
        [Reactive]
        public DeliveryOrderStatus OrdersStatus { get; set; }

        public string UrlPathSegment => "WidgetViewModel";

        public IScreen HostScreen { get; }
        #endregion
    }
}
