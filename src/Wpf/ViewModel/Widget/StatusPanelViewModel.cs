/*
 * Keeps a live tally of delivery orders by status for a status panel, and reports the most urgent
 * status present. Order-list events from RxPluginEventHelper.ChangeOrderStatusEvent are applied on
 * the UI dispatcher to a SourceList that holds one entry per OrderId. Every change to that list
 * recomputes the four counter properties from scratch. After each event, StatusInfo passes one
 * status to RxPluginEventHelper.StatusButton.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using DynamicData;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Resto.Front.Api.UI;
using Splat;

using Plugin.App.Enums;
using Plugin.App.Helpers;
using Plugin.App.Models;
using Plugin.App.Wpf.Helpers;
using Plugin.Sdk.Wpf.Views;
using System.Windows.Threading;

namespace Plugin.App.Wpf.ViewModel.Widget
{
    public class StatusPanelViewModel : ReactiveObject, IRoutableViewModel
    {
        private readonly Serilog.ILogger _logger;
        private readonly Dispatcher _dispatcher;

        #region Свойства
        [Reactive] public int CountOrders { get; set; }
        [Reactive] public int CountNewOrders { get; set; }
        [Reactive] public int CountPendingOrders { get; set; }
        [Reactive] public int CountOverdueOrders { get; set; }
        #endregion Свойства

        private readonly CompositeDisposable _disposable = new CompositeDisposable();
        /// <summary>
        /// Holds at most one entry per OrderId, because a Create event replaces an entry that is
        /// already there instead of adding a second one.
        /// </summary>
        private readonly SourceList<EntityOrderStatus> _statusDeliveryCollection = new SourceList<EntityOrderStatus>();

        public StatusPanelViewModel(Serilog.ILogger logger)
        {
            _logger = logger;
            // Resolved once, from the AppRouter view registered in Splat. When this lookup yields
            // null, every order event is dropped, because both handlers run only through
            // _dispatcher?.Invoke.
            _dispatcher = Splat.Locator.Current.GetService<AppRouter>()?.ViewModel?.View.Dispatcher;
            // Runs on every change set of the list and recounts all items. For example, two New
            // orders and one Pending order give CountOrders 3, CountNewOrders 2,
            // CountPendingOrders 1 and CountOverdueOrders 0.
            _statusDeliveryCollection.Connect().Subscribe(_ =>
            {
                CountOrders = _statusDeliveryCollection.Count;
                CountNewOrders = _statusDeliveryCollection.Items.Count(entity => entity.Status == DeliveryOrderStatus.New);
                CountPendingOrders = _statusDeliveryCollection.Items.Count(entity => entity.Status == DeliveryOrderStatus.Pending);
                CountOverdueOrders = _statusDeliveryCollection.Items.Count(entity => entity.Status == DeliveryOrderStatus.Overdue);
            });

            // Null events are filtered out here, because the handler reads OrderStatusInfo without
            // checking the event for null.
            RxPluginEventHelper.ChangeOrderStatusEvent.Where(q => q != null).Subscribe(ChangeOrderStatusHandler).DisposeWith(_disposable);
        }
        /// <summary>
        /// Обработчик события изменения отображаемого заказа
        /// </summary>
        /// <param name="orderListEvent"></param>
        private void ChangeOrderStatusHandler(EntityOrderListEvent orderListEvent)
        {
            _dispatcher?.Invoke(() =>
                {
                    // Create acts as an upsert. An order that is already listed with the same
                    // OrderId is replaced in place, so a repeated create leaves CountOrders
                    // unchanged.
                    if (orderListEvent.EventType == OrderListEventType.Create)
                    {
                        EntityOrderStatus info = _statusDeliveryCollection.Items.FirstOrDefault(entity => entity.OrderId == orderListEvent.OrderStatusInfo.OrderId);
                        if (info == null)
                        {
                            _statusDeliveryCollection.Add(orderListEvent.OrderStatusInfo);
                        }
                        else
                        {
                            _statusDeliveryCollection.Replace(info, orderListEvent.OrderStatusInfo);
                        }
                    }
                    // Update and Remove events for an OrderId that is not in the list are ignored,
                    // so events for unknown orders leave every count as it was.
                    if (orderListEvent.EventType == OrderListEventType.Update)
                    {
                        EntityOrderStatus info = _statusDeliveryCollection.Items.FirstOrDefault(entity => entity.OrderId == orderListEvent.OrderStatusInfo.OrderId);
                        if (info != null)
                        {
                            _statusDeliveryCollection.Replace(info, orderListEvent.OrderStatusInfo);
                        }
                    }
                    if (orderListEvent.EventType == OrderListEventType.Remove)
                    {
                        EntityOrderStatus info = _statusDeliveryCollection.Items.FirstOrDefault(entity => entity.OrderId == orderListEvent.OrderStatusInfo.OrderId);
                        if (info != null)
                        {
                            _statusDeliveryCollection.Remove(info);
                        }
                    }
                    // Runs after every event, including one that changed nothing in the list.
                    StatusInfo();
                });
        }
        private void StatusInfo()
        {
            // Called from inside the handler's dispatcher delegate, so this nested Invoke is
            // already on the dispatcher thread and runs the body directly.
            _dispatcher?.Invoke(() =>
            {
                // Precedence is Overdue, then Pending, then New, and an empty list also reports
                // New. With one Overdue and five Pending orders, the button receives Overdue.
                if (_statusDeliveryCollection.Items.Any(entity => entity.Status == DeliveryOrderStatus.Overdue))
                {
                    RxPluginEventHelper.StatusButton(DeliveryOrderStatus.Overdue);
                }
                else if (_statusDeliveryCollection.Items.Any(entity => entity.Status == DeliveryOrderStatus.Pending))
                {
                    RxPluginEventHelper.StatusButton(DeliveryOrderStatus.Pending);
                }
                else
                {
                    RxPluginEventHelper.StatusButton(DeliveryOrderStatus.New);
                }
            });
        }
        #region Реализация IRoutableViewModel
        /// <summary>
        /// The routing segment is the class name.
        /// </summary>
        public string UrlPathSegment => nameof(StatusPanelViewModel);
        public IScreen HostScreen { get; }
        #endregion Реализация IRoutableViewModel
    }
}
