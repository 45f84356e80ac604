/*
 * Drives a single delivery-order card. It copies the order model's fields into bindable properties
 * and exposes commands to shift the delivery time, open the cancel-cause list, and confirm or
 * transfer the order. It also counts the remaining duration down. Initialization runs in the
 * constructor after the base class has received the order service and view event, so OrderModel,
 * DeliveryOrder, Height and Disposable come from BaseCardViewModel. Status is reported through
 * RxPluginEventHelper as Create once and as Update on each later change, with sounds when the
 * countdown moves the order into Pending or Overdue.
 */
using Plugin.App.Wpf.Extension;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Orders;
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.App.Enums;
using Plugin.App.Helpers;
using Plugin.App.Interfaces;
using Plugin.App.Models;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using Splat;

namespace Plugin.App.Wpf.ViewModel.Order
{
    using System.Windows.Threading;

    public class OrderViewModel : BaseCardViewModel
    {
        private readonly PluginConfiguration _configuration;
        private readonly ILogger _logger;
        private readonly Dispatcher _dispatcher;
        private readonly ICauseService _causeService;
        private readonly INotificationService _notificationService;
        
        /// <summary>
        /// Gates RemoveTimeTransferCommand. As a plain Subject it holds no current value, so only
        /// values pushed after the command is created set its enabled state: true after each add,
        /// false once TimeTransfer reaches zero, and one initial push from the loaded model.
        /// </summary>
        private readonly ISubject<bool> _canExecute = new Subject<bool>();

        /// <summary>
        /// Holds the countdown subscription so the Status watcher can stop it once the order
        /// becomes overdue.
        /// </summary>
        [Reactive] 
        private IDisposable DurationTimer { get; set; }
        
        [Reactive]
        public DeliveryOrderStatus Status { get; set; }
        
        [Reactive]
        public decimal OrderSum { get; set; }
        
        [Reactive]
        public bool IsPaymentOrder { get; set; }

        [Reactive]
        public OrderServiceTypes DeliveryType { get; set; }
        
        [Reactive]
        public Uri DeliverySource { get; set; }

        [Reactive]
        public bool IsOwnDelivery { get; set; }

        [Reactive]
        public DateTime CreateTimeOrder { get; set; }

        [Reactive]
        public string DeliveryZone { get; set; }
        
        [Reactive]
        public string Comment { get; set; }
        
        [Reactive]
        public int OrderNumber { get; set; }
        
        [Reactive]
        public TimeSpan Duration { get; set; }
        
        [Reactive]
        public int StepTimeTransfer { get; set; }
        
        [Reactive]
        public Guid OrderId { get; set; }
        
        [Reactive]
        public ObservableCollection<OrderDishDto> DishList { get; set; }
        
        [Reactive]
        public TimeSpan TimeTransfer { get; set; }
        
        [Reactive]
        public DateTime ExpectedDeliverTime { get; set; }
        
        [Reactive]
        public ReactiveCommand<Unit, Unit> NavigateToCauseCancelCommand { get; set; }
        
        [Reactive]
        public ReactiveCommand<Unit, Unit> AddTimeTransferCommand { get; set; }
        
        [Reactive]
        public ReactiveCommand<Unit, Unit> RemoveTimeTransferCommand { get; set; }
        
        [Reactive]
        public ReactiveCommand<Unit, Unit> ConfirmOrderCommand { get; set; }

        public OrderViewModel(
            ILogger logger,
            IOrderService orderService,
            ICauseService causeService,
            INotificationService notificationService,
            EntityPluginViewEvent<IDeliveryOrder> viewEvent,
            PluginConfiguration configuration,
            Dispatcher dispatcher) : base(orderService, viewEvent)
        {
            _configuration = configuration;
            _notificationService = notificationService;
            _logger = logger;
            _dispatcher = dispatcher;
            _causeService = causeService;
            Initialize();
        }

        private void Initialize()
        {
            NavigateToCauseCancelCommand = ReactiveCommand
                .CreateFromObservable(NavigateToCauseCancel)
                .DisposeWith(Disposable);

            // Each press shifts TimeTransfer by one StepTimeTransfer through ChangeTimeTransfer
            // and enables the remove command.
            AddTimeTransferCommand = ReactiveCommand
                .Create(() =>
                {
                    TimeTransfer = TimeTransfer.ChangeTimeTransfer(StepTimeTransfer);
                    _canExecute.OnNext(true);
                });

            // Shifts back by one step through ChangeTimeTransfer. The command disables itself
            // through _canExecute when the result is exactly TimeSpan.Zero.
            RemoveTimeTransferCommand = ReactiveCommand
                .Create(() =>
                    {
                        TimeTransfer = TimeTransfer.ChangeTimeTransfer(-StepTimeTransfer);
                        if (TimeTransfer == TimeSpan.Zero) _canExecute.OnNext(false);
                    },
                    _canExecute);

            ConfirmOrderCommand = ReactiveCommand
                .CreateFromObservable(() =>
                    Observable.StartAsync(async () =>
                    {
                        // A non-zero offset turns confirmation into a transfer: the order goes to
                        // the cancel card with the cancel cause and a JSON payload whose Time is
                        // ExpectedDeliverTime plus TimeTransfer. For example, 12:00 plus 00:15
                        // gives Time 12:15. With no offset the order goes straight to the confirm
                        // card.
                        if (TimeTransfer != TimeSpan.Zero)
                        {
                            var cancelCause = _causeService.GetCancelCause("");
                            // For a virtual cause the view first navigates to the Information
                            // state and then to the cancel card, and the payload gets a Transfer
                            // prefix before the JSON.
                            if (cancelCause.IsVirtual)
                            {
                                RxPluginEventHelper.NavigateOrderView(DeliveryOrder, OrderViewState.Information, null, Height, null);
                            }

                            var transfer = cancelCause.IsVirtual 
                                ? $"Transfer {JsonConvert.SerializeObject(new { Time = ExpectedDeliverTime.Add(TimeTransfer) })}"
                                : JsonConvert.SerializeObject(new { Time = ExpectedDeliverTime.Add(TimeTransfer) });
                            
                            RxPluginEventHelper.NavigateOrderView(DeliveryOrder, OrderViewState.CancelCard, cancelCause, Height, transfer);
                        }
                        else
                        {
                            RxPluginEventHelper.NavigateOrderView(DeliveryOrder, OrderViewState.ConfirmCard, null, Height, null);
                        }
                    }));

            // Copies the model's values synchronously on the dispatcher thread through Invoke, so
            // the Status test below sees the loaded status. With a null dispatcher nothing is
            // copied and the properties keep their defaults.
            _dispatcher?.Invoke(() =>
            {
                Comment = OrderModel.Comment;
                CreateTimeOrder = OrderModel.CreateTimeOrder;
                DeliverySource = OrderModel.DeliverySource;
                DeliveryType = OrderModel.DeliveryType;
                DeliveryZone = OrderModel.DeliveryZone;
                DishList = OrderModel.DishList;
                Duration = OrderModel.Duration;
                ExpectedDeliverTime = OrderModel.ExpectedDeliverTime;
                OrderId = OrderModel.OrderId;
                OrderNumber = OrderModel.OrderNumber;
                OrderSum = OrderModel.OrderSum;
                IsPaymentOrder = OrderModel.IsPaymentOrder;
                StepTimeTransfer = OrderModel.StepTimeTransfer;
                Status = OrderModel.Status;
                TimeTransfer = OrderModel.TimeTransfer;
                // Seeds the remove command's enabled state: it is enabled only when the loaded
                // offset is non-zero.
                _canExecute.OnNext(TimeTransfer != TimeSpan.Zero);
                IsOwnDelivery = OrderModel.IsOwnDelivery;
                
                // Announces the card to the order list once, with a Create event carrying its
                // initial status.
                RxPluginEventHelper.ChangeOrderStatus(DeliveryOrder.Id, OrderListEventType.Create, Status);
            });

            // An order that is already overdue gets no countdown and no watcher.
            if (Status != DeliveryOrderStatus.Overdue)
            {
                // Every 10 seconds the remaining Duration drops by 10 seconds, clamped at zero,
                // and a tick with Duration already zero does nothing. For example, 00:00:25
                // becomes 00:00:15, then 00:00:05, then zero, which forces Overdue.
                DurationTimer = Observable
                    .Interval(TimeSpan.FromSeconds(10))
                    .Subscribe(_ =>
                    {
                        if (Duration != TimeSpan.Zero)
                        {
                            _dispatcher?.Invoke(() =>
                            {
                                var currentTime = DateTime.Now;
                                var duration = Duration.Add(TimeSpan.FromSeconds(-10));

                                // Распространяем время не только вверх, но и вниз
                                Duration = duration.Ticks > 0 ? duration : TimeSpan.Zero;
                                // Writes the clamped value back to the model so the model and the
                                // card hold the same remaining time.
                                OrderModel.Duration = duration.Ticks > 0 ? duration : TimeSpan.Zero;

                                // At zero the status is Overdue outright. Otherwise the model
                                // recomputes it from the configured MinutesToChangeStatus and this
                                // tick's local time.
                                var statusToUpdate = Duration == TimeSpan.Zero
                                    ? DeliveryOrderStatus.Overdue
                                    : OrderModel.ChangeOrderStatus(
                                        _configuration.MinutesToChangeStatus, currentTime).Status;

                                // Only an actual change sends an Update to the list and may play a
                                // sound, so repeated ticks with the same status stay silent.
                                if (Status != statusToUpdate)
                                {
                                    Status = statusToUpdate;

                                    RxPluginEventHelper.ChangeOrderStatus(
                                        DeliveryOrder.Id, OrderListEventType.Update, Status);
                                    
                                    if (statusToUpdate == DeliveryOrderStatus.Pending)
                                    {
                                        _notificationService.SoundNotification(SoundType.Pending);
                                    }
                                    
                                    if (statusToUpdate == DeliveryOrderStatus.Overdue)
                                    {
                                        _notificationService.SoundNotification(SoundType.Overdue);
                                    }
                                }

                            });
                        }
                    })
                    .DisposeWith(Disposable);
                
                // Once Status becomes Overdue, whether through the countdown or by being set
                // elsewhere, the timer subscription is disposed and the ticks stop.
                this
                    .WhenAnyValue(x => x.Status)
                    .Where(q => q == DeliveryOrderStatus.Overdue)
                    .Subscribe(status =>
                    {
                        DurationTimer?.Dispose();
                    }).DisposeWith(Disposable);
            }
        }
        
        
        /// <summary>
        /// Opens the cause list for this card. It runs through StartAsync so the command gets an
        /// observable that completes after the navigation call.
        /// </summary>
        private IObservable<Unit> NavigateToCauseCancel() =>
            Observable
                .StartAsync(async () =>
                {
                    RxPluginEventHelper.NavigateOrderView(DeliveryOrder, OrderViewState.CauseList, null, Height, null);
                });
    }
}
