/*
 * Keeps a UI-bound list of notifications in step with the notification service's live change
 * stream. The constructor subscribes once, and that subscription lives until Dispose releases it
 * along with the CompositeDisposable.
 */
namespace Plugin.App.Wpf.ViewModel.Notification
{
    using System;
    using DynamicData;
    using DynamicData.Binding;
    using Plugin.App.Interfaces;
    using Plugin.App.Models.Notification;
    using ReactiveUI;
    using ReactiveUI.Fody.Helpers;
    using Serilog;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;

    /// <summary>
    /// Представляет ViewModel для управления уведомлениями.
    /// </summary>
    public class NotificationManagerViewModel : ReactiveObject, IRoutableViewModel, IDisposable
    {
        private readonly ILogger _logger;
        private readonly INotificationService _notificationService;
        private readonly CompositeDisposable _disposable = new CompositeDisposable();

        #region Проперти и команды

        /// <summary>
        /// Коллекция, которая хранит список уведомлений.
        /// </summary>
        [Reactive]
        public ObservableCollectionExtended<NotificationDto> NotificationList { get; set; }

        #endregion

        public NotificationManagerViewModel(ILogger logger, INotificationService notificationService)
        {
            NotificationList = new ObservableCollectionExtended<NotificationDto>();
            _logger = logger;
            _notificationService = notificationService;

            // Change sets from the service are applied to NotificationList on the main thread, as
            // WPF bindings require. DisposeMany disposes each item when it leaves the source list
            // or when the subscription ends.
            _notificationService.NotificationListConnect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(NotificationList)
                .DisposeMany()
                .Subscribe()
                .DisposeWith(_disposable);
        }

        public string UrlPathSegment => nameof(NotificationManagerViewModel);
        public IScreen HostScreen { get; }

        public void Dispose()
        {
            // Ends the list subscription, after which NotificationList stops receiving changes.
            _disposable?.Dispose();
        }
    }
}
