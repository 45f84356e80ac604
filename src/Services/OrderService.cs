/*
 * Keeps a live list of delivery orders whose status is New or Bill and which have at least one
 * item that is Added or CookingStarted, and lets the widget confirm, cancel or stop-list dishes
 * from those orders. Start loads the current orders, and while the order-changed view flag is on
 * it also subscribes to DeliveryOrderChanged. Created events add or refresh an order and play a
 * sound, and the other matching events remove it. Stop disposes both subscriptions and clears the
 * list. A configuration change calls Restart, and the view flag toggles Start or Stop. Confirm and
 * cancel act only while that flag is on; otherwise they open the order's information view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Plugin.App.Enums;
using Plugin.App.Helpers;
using Plugin.App.Interfaces;
using Plugin.App.Models;
using Plugin.App.Wpf.Extension;
using Plugin.App.Wpf.Resources.Localization;
using Plugin.Sdk.Services;
using Resto.Front.Api;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Editors;
using Resto.Front.Api.Exceptions;
using Serilog;
using DynamicData;
using LazyCache;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Security;

namespace Plugin.App.Services
{
    public class OrderService : IOrderService, IDisposable
    {
        private readonly ILogger _logger;
        private readonly CompositeDisposable _disposable = new CompositeDisposable();
        private readonly SourceCache<IDeliveryOrder, Guid> _orderList = new SourceCache<IDeliveryOrder, Guid>(order => order.Id);
        private readonly SourceCache<OrderDto, Guid> _orderDtoList = new SourceCache<OrderDto, Guid>(order => order.OrderId);
        /// <summary>
        /// Order statuses that let an order into the list; used both by the initial load and by the
        /// created and removal filters.
        /// </summary>
        private readonly List<OrderStatus> _orderStatus = new List<OrderStatus> {OrderStatus.New, OrderStatus.Bill};
        /// <summary>
        /// Item statuses that count as still waiting for the kitchen.
        /// </summary>
        private readonly List<OrderItemStatus> _itemStatus = new List<OrderItemStatus> {OrderItemStatus.Added, OrderItemStatus.CookingStarted};
        private readonly IOperationService _operationService;
        private readonly Resto.Front.Api.INotificationService _notificationService;
        private readonly Plugin.App.Interfaces.INotificationService _notificationPluginService;
        private readonly ICredentials _credentials;
        private readonly IAppCache _cache;
        private PluginConfiguration _configuration;
        /// <summary>
        /// Last value seen from ViewIsOrderChanged. Start subscribes to live events only while it
        /// is true, and ConfirmOrder, CancelOrder and GetOrderModel check it too.
        /// </summary>
        private bool _navigateToOrderChanged;
        private bool ServiceIsStarted { get; set; }
        private IDisposable _subscribeNewOrder;
        private IDisposable _subscribeDeleteOrder;

        public OrderService(ILogger logger, IAppCache cache,
            ICredentials credentials,
            IOperationService operationService,
            Resto.Front.Api.INotificationService notificationService,
            Plugin.App.Interfaces.INotificationService notificationPluginService,
            BaseConfigurationService<PluginConfiguration> configurationService)
        {
            _logger = logger;
            _operationService = operationService;
            _notificationPluginService = notificationPluginService;
            _notificationService = notificationService;
            _credentials = credentials;
            _configuration = configurationService.Get();
            _cache = cache;

            // The configuration is read once here, and each later non-null configuration replaces
            // it and restarts the service, so the order list is rebuilt from scratch.
            configurationService.Changed
                .Where(q => q != null)
                .Subscribe(conf =>
                {
                    _configuration = conf;
                    Restart();
                })
                .DisposeWith(_disposable);

            RxPluginEventHelper.ViewIsOrderChanged
                .Subscribe(x =>
                {
                    // Repeated values are ignored, so a second true does not call Start again and
                    // a second false does not clear the list again.
                    if (x == _navigateToOrderChanged) return;
                    _navigateToOrderChanged = x;

                    if (x)
                    {
                        Start();
                        return;
                    }

                    Stop();
                })
                .DisposeWith(_disposable);
        }


        public IObservable<IChangeSet<IDeliveryOrder, Guid>> OrderListConnect() => _orderList.Connect();
        public IObservable<IChangeSet<OrderDto, Guid>> OrderDtoListConnect() => _orderDtoList.Connect();
        public List<IDeliveryOrder> GetDeliveryOrders() => _orderList.Items.ToList();

        private void Restart()
        {
            Stop();
            Start();
        }

        /// <summary>
        /// Returns the flag rather than whether loading worked, and Start uses that value to decide
        /// whether to subscribe. The load runs only when value is null, which is the case for every
        /// call shown.
        /// </summary>
        private bool Initialize(int? value = null)
        {
            var orders = _operationService.GetDeliveryOrders(false)
                .Where(q => _orderStatus.Contains(q.Status) && q.Items.Any(i => _itemStatus.Contains(i.Status)));

            if (value == null)
            {
                // With the flag off, only the first two matching orders are loaded, and Start then
                // returns without subscribing, so the list stays static.
                orders = _navigateToOrderChanged ? orders : orders.Take(2);
                _orderList.AddOrUpdate(orders);
                _logger?.Information("Initialize {0} delivery orders", _orderList.Count);
            }

            _logger?.Information($"[D] Navigate to OrderChangedView. Order number - {_orderList.Count}");

            return _navigateToOrderChanged;
        }

        public void Start()
        {
            // Initialize runs before the ServiceIsStarted check, so calling Start again while it
            // is running still re-adds the current orders through AddOrUpdate, which is keyed by
            // Id.
            if (!Initialize() || ServiceIsStarted) return;
            if (_subscribeNewOrder == null)
            {
                // The null check keeps this Start from adding a second subscription on top of an
                // existing one.
                _subscribeNewOrder = _notificationService.DeliveryOrderChanged
                    .Where(eventArgs =>
                    {
                        return eventArgs.EventType == EntityEventType.Created &&
                               _orderStatus.Contains(eventArgs.Entity.Status);
                    })
                    .GroupBy(eventArgs => eventArgs.Entity.Id)
                    .SelectMany(orderEvents => orderEvents.Throttle(TimeSpan.FromMilliseconds(500)))
                    .Subscribe((eventArgs) =>
                    {
                        // The order is reloaded by id rather than taken from the event, so the
                        // list holds the state current at the end of the throttle window.
                        _orderList.AddOrUpdate(_operationService.GetDeliveryOrderById(eventArgs.Entity.Id));
                        _notificationPluginService.SoundNotification(SoundType.New);
                    });
            }

            _logger?.Information("Subscribe {0}", nameof(_subscribeNewOrder));
            if (_subscribeDeleteOrder == null)
            {
                // An event removes the order if its status has left New/Bill or if any one of its
                // items has a status outside Added/CookingStarted. This is stricter than the
                // Initialize filter, which keeps an order while at least one item qualifies.
                _subscribeDeleteOrder = _notificationService.DeliveryOrderChanged
                    .Where(eventArgs => !_orderStatus.Contains(eventArgs.Entity.Status) ||
                                        eventArgs.Entity.Items.Any(i => !_itemStatus.Contains(i.Status)))
                    .GroupBy(eventArgs => eventArgs.Entity.Id)
                    .SelectMany(orderEvents => orderEvents.Throttle(TimeSpan.FromMilliseconds(500)))
                    .Subscribe((eventArgs) => { _orderList.RemoveKey(eventArgs.Entity.Id); });
            }

            _logger?.Information("Subscribe {0}", nameof(_subscribeDeleteOrder));
            ServiceIsStarted = true;
        }

        /// <summary>
        /// Subscriptions are disposed and nulled so that the next Start creates fresh ones.
        /// Clearing the list publishes removals to every Connect subscriber.
        /// </summary>
        public void Stop()
        {
            _subscribeDeleteOrder?.Dispose();
            _subscribeDeleteOrder = null;
            _subscribeNewOrder?.Dispose();
            _subscribeNewOrder = null;
            _orderList.Clear();
            ServiceIsStarted = false;
        }

        public void ConfirmOrder(Guid orderId)
        {
            // The order has to be in the widget list; an id outside it throws before any
            // navigation or edit takes place.
            var toConfirmOrder = _orderList.Items.FirstOrDefault(q => q.Id.Equals(orderId)) ??
                                 throw new ArgumentNullException(nameof(orderId),
                                     $"Could not find order [id: {orderId}] from widget list");
            if (!_navigateToOrderChanged)
            {
                RxPluginEventHelper.NavigateOrderView(toConfirmOrder, OrderViewState.Information);
                _logger.Information("[D] Not loading dish list");
                return;
            }

            try
            {
                var order = PluginContext.Operations.GetDeliveryOrderById(orderId) ??
                            throw new ArgumentNullException($"Could not find order #{orderId}");
                // The confirmation time is set and submitted before printing, so if printing
                // throws, the order is already confirmed but stays in the list. The exception is
                // then logged and rethrown.
                var editSession = PluginContext.Operations.CreateEditSession();

                editSession.ChangeDeliveryConfirmTime(DateTime.Now, order);
                PluginContext.Operations.SubmitChanges(editSession, _credentials);

                PluginContext.Operations
                    .PrintOrderItems(order, order.GetOrderCookingItems(), _credentials);
                // The order is removed locally and announced to the order list only after both the
                // submit and the print have succeeded.
                _orderList.Remove(toConfirmOrder);
                RxPluginEventHelper.ChangeOrderStatus(toConfirmOrder.Id, OrderListEventType.Remove, DeliveryOrderStatus.New);
            }
            catch (Exception ex)
            {
                _logger?.Warning(ex, "Failed while sending order to kitchen : {ExMessage}", ex.Message);
                throw;
            }
        }

        public void CancelOrder(Guid cancelCauseId, Guid orderId, string comment)
        {
            // An id missing from the widget list throws at once, on the caller's thread.
            var order = _orderList.Items.FirstOrDefault(q => q.Id.Equals(orderId)) ??
                        throw new ArgumentNullException(nameof(orderId),
                            $"Could not find order [id: {orderId}] from widget list");

            if (!_navigateToOrderChanged)
            {
                RxPluginEventHelper.NavigateOrderView(order, OrderViewState.Information);
                _logger.Information("[D] Not loading dish list");
                return;
            }

            // With every cash session closed, an error message is shown for two minutes and
            // nothing is cancelled.
            if (PluginContext.Operations.IsAllCafeSessionsClosed())
            {
                PluginContext.Operations.AddErrorMessage("Не удалось отменить заказ. Необходимо открыть кассовую смену",
                    "MiniCallCenter", TimeSpan.FromMinutes(2));
                return;
            }

            // The cancellation runs on a background scheduler, and the caller returns right away.
            // Every failure is handled inside the lambda, so none of it reaches the caller.
            Observable.Start(() =>
            {
                try
                {
                    var toCancelOrder = PluginContext.Operations.GetDeliveryOrderById(orderId) ??
                                        throw new ArgumentNullException("toCancelOrder", $"Failed to get order #{order.Number}");
                    var cause = PluginContext.Operations.GetDeliveryCancelCauseById(cancelCauseId) ??
                                throw new ArgumentException(
                                    $"Failed to get cancellation reason for order #{order.Number}", "cause");
                    if (string.IsNullOrEmpty(comment))
                        comment = "unknown cause comment";

                    // Only items that were printed and are not yet deleted need removing before
                    // the order can be cancelled.
                    var printedItems = toCancelOrder.Items.Where(q => q.PrintTime.HasValue && !q.Deleted).ToList();
                    if (printedItems.Count > 0)
                    {
                        var editSession = PluginContext.Operations.CreateEditSession();
                        // Takes the last active removal type whose WriteoffType is None. If none
                        // exists, Last throws, and the general catch reports it.
                        var writeOffType = PluginContext.Operations.GetActiveRemovalTypes()
                            .Last(rt => rt.WriteoffType.Equals(global::Resto.Front.Api.Data.Orders.WriteoffType.None));
                        editSession.DeletePrintedOrderItems(comment, WriteoffOptions.WithoutWriteoff(writeOffType),
                            toCancelOrder, printedItems);
                        PluginContext.Operations.SubmitChanges(editSession, _credentials);
                        // The order is fetched again so that the payment loops and
                        // CancelNewDelivery work on its state after the item deletion was
                        // submitted.
                        toCancelOrder = PluginContext.Operations.GetDeliveryOrderById(orderId);
                    }

                    // Отменяем холд
                    foreach (var payment in toCancelOrder.Payments.Where(payment =>
                                 payment.Status.Equals(PaymentStatus.Holded)))
                    {
                        _operationService.UnprocessPayment(toCancelOrder, payment, _credentials);
                    }

                    // Отменяем нефискальный чек
                    foreach (var payment in toCancelOrder.Payments.Where(payment =>
                                 payment.IsProcessedExternally && payment.Status.Equals(PaymentStatus.New)))
                    {
                        _operationService.DeleteExternalPaymentItem(payment, toCancelOrder, _credentials);
                    }

                    // This runs after held payments are unprocessed and new external payments are
                    // deleted, so the order carries no open payments when it is cancelled.
                    _operationService.CancelNewDelivery(toCancelOrder, cause, comment, _credentials);
                    _logger?.Information(
                        "order {OrderNumber} is cancel, cause: {Name}, detail: {CancelCauseComment}",
                        order.Number, cause.Name, comment);
                    // Removes the snapshot taken from the widget list, not the reloaded order; the
                    // list is keyed by Id, so the same entry is removed.
                    _orderList.Remove(order);
                    RxPluginEventHelper.ChangeOrderStatus(order.Id, OrderListEventType.Remove, DeliveryOrderStatus.New);
                }
                catch (ConstraintViolationException ex)
                {
                    _notificationPluginService.SendNotification("Failed",
                        $"Error canceling order: {order.Number}, see plugin logs", null, NotificationLevel.Warning);
                    _logger?.Error(ex, "Error canceling order {Order}", order.Number);
                }
                catch (CannotCancelNotNewDeliveryException ex)
                {
                    _notificationPluginService.SendNotification("Failed",
                        $"Error canceling order: {order.Number}, see plugin logs", null, NotificationLevel.Warning);
                    _logger?.Error(ex, "Error canceling order {Order}", order.Number);
                }
                catch (CannotUseInactiveEntityException)
                {
                    // An inactive entity only opens the order's information view, without a
                    // notification or a log entry.
                    RxPluginEventHelper.NavigateOrderView(order, OrderViewState.Information);
                }
                catch (ArgumentNullException ex)
                {
                    _logger?.Error(ex.Message);
                }
                catch (Exception ex)
                {
                    _notificationPluginService.SendNotification("Failed",
                        $"Error canceling order: {order.Number}, see plugin logs", null, NotificationLevel.Warning);
                    _logger?.Error(ex, "Error canceling order: {ExMessage}", ex.Message);
                }
            });
        }

        /// <summary>
        /// Each position is handled on its own: a failure is logged and reported for that dish, and
        /// the loop goes on with the next one.
        /// </summary>
        public void AddStopList(List<OrderDishDto> positionToStopList)
        {
            foreach (var position in positionToStopList)
            {
                try
                {
                    var product = _operationService.GetProductById(position.ProductId);
                    // A null second argument is passed for every product.
                    _operationService.AddProductToStopList(product,null, _credentials);
                    _notificationPluginService.SendNotification(Notification.SuccessTitleAddedProductToStopList,
                        string.Format(Notification.SuccessMessageAddedProductToStopList, position.NameDish), null,
                        NotificationLevel.Information);
                }
                catch (Exception ex)
                {
                    _logger?.Error(ex, ExceptionMessage.AddProductToStopList, ex.Message);
                    _notificationPluginService.SendNotification(Notification.FailTitleAddedProductToStopList,
                        string.Format(Notification.FailMessageAddedProductToStopList, position.NameDish), null,
                        NotificationLevel.Warning);
                }
            }
        }

        public OrderModel GetOrderModel(Guid orderId)
        {
            // Returns null while the flag is off and when the id is not in the list; otherwise it
            // maps the order using the current configuration.
            if (!_navigateToOrderChanged) return null;
            var orders = _orderList.Items;
            if (orders == null) return null;
            var order = orders.FirstOrDefault(q => q.Id.Equals(orderId));
            return order?.CastToOrderWidget(_configuration);
        }

        public void Dispose()
        {
            // Stop runs first to drop the order subscriptions and clear the list, and then the
            // configuration and view-flag subscriptions are disposed.
            Stop();
            _disposable?.Dispose();
        }
    }
}
