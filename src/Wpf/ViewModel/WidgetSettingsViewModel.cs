/*
 * Backs the plugin settings dialog: it loads the stored PluginConfiguration, exposes each value as
 * a separately bindable property, and writes them back when the accept command runs. The
 * constructor subscribes to Settings, so assigning it copies every value into the editable
 * properties and rebuilds the QR code image. Edits change only those properties and never Settings
 * itself. AcceptSettings builds a fresh PluginConfiguration from the properties, saves it, then
 * closes the host window on that window's dispatcher. Dispose releases the Settings subscription
 * and clears Settings.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Resto.Front.Api.UI;

using Plugin.App.Helpers;
using Plugin.App.Models;
using Plugin.App.Wpf.Extension;
using Plugin.App.Wpf.Resources.Localization;
using Plugin.Sdk.Services;
using Plugin.Sdk.Wpf.ViewModels;
using System.Reactive;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Input;

namespace Plugin.App.Wpf.ViewModel
{
    public class WidgetSettingsViewModel : ReactiveObject, IRoutableViewModel, IDisposable
    {
        private readonly BaseConfigurationService<PluginConfiguration> _configurationService;
        private readonly Serilog.ILogger _logger;
        /// <summary>
        /// Built in the constructor from AcceptSettings and exposed to bindings only as the
        /// ICommand AcceptSettingsCommand.
        /// </summary>
        private readonly ReactiveCommand<Unit, Unit> _acceptSettingsCommand;
        /// <summary>
        /// Owns the subscription that copies Settings into the editable properties. Once this is
        /// disposed, later Settings assignments no longer reach those properties.
        /// </summary>
        private readonly CompositeDisposable _disposable = new CompositeDisposable();

        #region Fields

        /// <summary>
        /// Set on the first Dispose call, so any later call does nothing.
        /// </summary>
        private bool _disposedValue;

        #region Свойство указывающее на сервис ViewManager

        [Reactive] public IViewManager ViewManager { get; set; }

        #endregion

        #endregion

        #region Свойства

        #region Диспетчер потока

        /// <summary>
        /// Looked up again on each access, and null whenever HostScreen is not an AppRouterScreen.
        /// </summary>
        private Dispatcher Dispatcher => (HostScreen as AppRouterScreen)?.View.Dispatcher;

        #endregion

        #region Свойство описывающее QrCode

        [Reactive] public DrawingImage QrCode { get; set; }

        #endregion

        #region Свойство описывающее настройки

        /// <summary>
        /// Serves only as the source of the initial values. Accepting the dialog saves a new object
        /// and leaves this instance unchanged.
        /// </summary>
        [Reactive] public PluginConfiguration Settings { get; set; }

        #endregion

        #region Свойство указывающее на минуты перепевода статуса заказа

        /// <summary>
        /// This property and the ones after it are edited copies of the PluginConfiguration members
        /// with the same names, and AcceptSettings saves exactly these eight values.
        /// </summary>
        [Reactive] public int MinutesToChangeStatus { get; set; }

        #endregion

        #region Свойство указывающее на время перепевода статуса заказа для заказов на доставку

        [Reactive] public int StepTimeTransferDelivery { get; set; }

        #endregion

        #region Свойство указывающее на время перепевода статуса заказа для заказов предзаказов
        
        
        [Reactive] public int StepTimeTransferPreorder { get; set; }
        
        #endregion

        #region Свойство указывающее на источник яндекс заказов

        [Reactive] public string YandexEatSource { get; set; }

        #endregion

        #region Свойство указывающее на источник заказов доставка клуб

        [Reactive] public string DeliveryClubSource { get; set; }

        #endregion

        #region Свойство указывающее на источник ручных заказов

        [Reactive] public string OwnDeliverySource { get; set; }

        #endregion

        #region Свойство указывающее на другие источники заказов

        [Reactive] public string OtherSource { get; set; }

        #endregion

        #region Свойство указывающее на включение звуковых уведомлений

        [Reactive] public bool IsEnableSoundNotification { get; set; }

        #endregion

        #endregion

        #region Команды

        public ICommand AcceptSettingsCommand => _acceptSettingsCommand;

        #endregion

        #region Методы

        #region Метод принятия настроек

        /// <summary>
        /// Each command execution reads the current property values into a new PluginConfiguration.
        /// When no configuration service was given, saving is skipped, but the window is still
        /// closed.
        /// </summary>
        private IObservable<Unit> AcceptSettings()
        {
            return Observable.StartAsync( async () => 
            {
                _configurationService?.Save(new PluginConfiguration 
                {
                    OtherSource = OtherSource,
                    DeliveryClubSource = DeliveryClubSource,
                    OwnDeliverySource = OwnDeliverySource,
                    YandexEatSource = YandexEatSource,
                    IsEnableSoundNotification = IsEnableSoundNotification,
                    MinutesToChangeStatus = MinutesToChangeStatus,
                    StepTimeTransferPreorder = StepTimeTransferPreorder,
                    StepTimeTransferDelivery =  StepTimeTransferDelivery
                });

                // The view must be closed on its own dispatcher thread, so the call is marshalled
                // through Invoke from the task body.
                Dispatcher.Invoke(() => 
                {
                    (HostScreen as AppRouterScreen)?.View.Close();
                });
            });
        }

        #endregion

        #region Методы для реализации IDisposable

        /// <summary>Освобождение ресурсов</summary>
        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls do nothing, including a finalizer run after an explicit
            // Dispose.
            if (!_disposedValue)
            {
                // Subscriptions are released only on explicit disposal. During finalization, other
                // managed objects may already have been finalized.
                if (disposing) _disposable?.Dispose();
                // Clearing Settings leaves the edited properties as they are, because the
                // constructor's subscription skips null values.
                Settings = null;

                _disposedValue = true;
            }
        }

        /// <summary>Метод семейства IDisposable</summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            // Explicit disposal has already done the work, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion

        #region Конструктор, финализатор

        /// <summary>WidgetSettingsViewModel</summary>
        public WidgetSettingsViewModel(IScreen screen, Serilog.ILogger logger,
            BaseConfigurationService<PluginConfiguration> configurationService, IViewManager viewManager)
        {
            ViewManager = viewManager;
            _logger = logger;
            _configurationService = configurationService;
            HostScreen = screen;

            // WhenAnyValue also emits the current value when subscribed. While Settings is still
            // null, the filter drops that value, and the assignment below delivers the loaded
            // configuration.
            this.WhenAnyValue( x => x.Settings).Where(x => x != null).Subscribe(model =>
            {
                MinutesToChangeStatus = model.MinutesToChangeStatus;
                YandexEatSource = model.YandexEatSource;
                DeliveryClubSource = model.DeliveryClubSource;
                OwnDeliverySource = model.OwnDeliverySource;
                OtherSource = model.OtherSource;
                IsEnableSoundNotification = model.IsEnableSoundNotification;
                StepTimeTransferDelivery = model.StepTimeTransferDelivery;
                StepTimeTransferPreorder = model.StepTimeTransferPreorder;
                // The QR code image is regenerated on every non-null Settings assignment, with 72
                // as the size argument.
                QrCode = Setting.LinkQrCode.GetQrCode(72);
            }).DisposeWith(_disposable);

            Settings = configurationService.Get();
            // Each execution subscribes to a new observable from AcceptSettings. While one
            // execution is running, ReactiveCommand reports CanExecute as false, so a second click
            // cannot start an overlapping save.
            _acceptSettingsCommand = ReactiveCommand.CreateFromObservable(AcceptSettings);
        }
        
        /// <summary>Деструктор</summary>
        ~WidgetSettingsViewModel() => Dispose(disposing: false);
        #endregion

        #region Реализация IRoutableViewModel

        /// <summary>
        /// The routing segment is the class name.
        /// </summary>
        public string UrlPathSegment => nameof(WidgetSettingsViewModel);
        public IScreen HostScreen { get; }

        #endregion
    }
}
