/*
 * Receives staff notifications from the message bus and keeps them in a keyed list that the
 * call-center view can observe. Each incoming message, and each direct SendNotification call,
 * becomes a NotificationDto with a fresh Guid. It is added to the list and pushed on
 * NotificationEvent. Start subscribes an expiry pipeline to that event, which removes each item
 * after a delay set by its level. Sounds are played separately by SoundNotification, gated by the
 * current configuration, which is replaced whenever the configuration service reports a change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Media;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using System.Windows.Threading;
using DynamicData;
using MessageBusClient;
using MessageBusClient.Models;
using Plugin.App.Enums;
using Plugin.App.Interfaces;
using Plugin.App.Models;
using Plugin.App.Models.MQModel;
using Plugin.App.Models.Notification;
using Plugin.App.Wpf.Extension;
using Plugin.App.Extensions;
using Plugin.Sdk.Services;
using ReactiveUI;
using Resto.Front.Api;
using Serilog;

namespace Plugin.App.Services
{
    public class NotificationService : Plugin.App.Interfaces.INotificationService
    {
        private readonly ILogger _logger;
        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// A single player is reused, so starting a new sound replaces one still playing.
        /// </summary>
        private readonly SoundPlayer _player;
        /// <summary>
        /// Read on every SoundNotification call, so turning sound on or off takes effect without a
        /// restart.
        /// </summary>
        private PluginConfiguration _configuration;

        private Dictionary<NotificationLevel, TimeSpan> LifeCycleTime { get; set; }
        /// <summary>
        /// Emits every notification created by SendNotification; Start's expiry pipeline listens to
        /// it.
        /// </summary>
        public ISubject<NotificationDto> NotificationEvent { get; set; } = new Subject<NotificationDto>();
        private readonly IDictionary<SoundType, string> _playSoundPaths;
        /// <summary>
        /// Keyed by Id; since every DTO gets a new Guid, AddOrUpdate always adds and never
        /// replaces.
        /// </summary>
        private readonly SourceCache<NotificationDto, Guid> _notificationList = new SourceCache<NotificationDto, Guid>(q => q.Id);
        private readonly CompositeDisposable _disposable = new CompositeDisposable();
        /// <summary>
        /// Base name for both exchanges: the direct one uses it as is, and the organization one
        /// appends the organization Id.
        /// </summary>
        private readonly string _exchangeName = "Notifications";

        public NotificationService
        (
            ILogger logger,
            IOperationService operationService,
            IPubSub pubSub,
            BaseConfigurationService<PluginConfiguration> configurationService
        )
        {

            _logger = logger;
            _player = new SoundPlayer();


            _configuration = configurationService.Get();
            // WhereNotNull stops a null change from replacing the configuration in use.
            configurationService.Changed
                .WhereNotNull()
                .Subscribe(conf => _configuration = conf);

            // Sounds are looked up beside the plugin assembly; if the directory is null, the path
            // stays relative and resolves against the current working directory.
            var soundPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty, @"App\Wpf\Resources\Sound");

            // Expiry delays per level. For example, a Warning is removed 20 seconds after it is
            // raised, and a License notice after 5 minutes.
            LifeCycleTime = new Dictionary<NotificationLevel, TimeSpan>
            {
                [NotificationLevel.Debug] = TimeSpan.FromSeconds(60),
                [NotificationLevel.Error] = TimeSpan.FromSeconds(30),
                [NotificationLevel.Warning] = TimeSpan.FromSeconds(20),
                [NotificationLevel.Information] = TimeSpan.FromSeconds(10),
                [NotificationLevel.License] = TimeSpan.FromMinutes(5)
            };

            // Files are only checked when played; a missing one fails inside Play and is logged
            // there.
            _playSoundPaths = new Dictionary<SoundType, string>
            {
                [SoundType.New] = Path.Combine(soundPath, @"New.wav"),
                [SoundType.Pending] = Path.Combine(soundPath, @"Pending.wav"),
                [SoundType.Overdue] = Path.Combine(soundPath, @"Overdue.wav"),
            };


            // One queue per terminal, named from its Id: a terminal with Id X listens on
            // "terminal.X".
            var terminal = operationService.GetMQTerminal();
            var queue = $"terminal.{terminal.Id}";

            // Подписка на получения сообщений внутри ресторана
            pubSub.Subscribe<NotificationMessage>
            (
                sp =>
                {
                    // Both subscriptions use the same queue, so messages routed to this terminal
                    // through the direct exchange and messages broadcast to the organization
                    // arrive at the same handler.
                    sp.Exchange = new ExchangeDeclareConfig(_exchangeName, MessageBusClient.Enums.ExchangeType.Direct, true, false);
                    sp.Queue = queue;
                    // Not auto-deleted, so in AMQP terms the queue outlives its last consumer and
                    // keeps messages while the terminal is offline.
                    sp.AutoDelete = false;
                },
                TerminalMessageHandler);

            // Подписка на получения сообщений на организацию
            pubSub.Subscribe<NotificationMessage>
            (
                sp =>
                {
                    // A fanout exchange per organization, such as "Notifications.{organization
                    // Id}", delivers every message to every bound terminal queue.
                    sp.Exchange = new ExchangeDeclareConfig($"{_exchangeName}.{terminal.Organization.Id}", MessageBusClient.Enums.ExchangeType.Fanout, true, false);
                    sp.Queue = queue;
                    sp.AutoDelete = false;
                },
                TerminalMessageHandler);
        }

        private void TerminalMessageHandler(IMessage<NotificationMessage> message)
        {
            // A message without a Level falls back to the enum's default value.
            SendNotification(message.Body.Title, message.Body.Message, message.Body.SendAt, message.Body.Level.GetValueOrDefault());
        }

        /// <inheritdoc/>
        public IObservable<IChangeSet<NotificationDto, Guid>> NotificationListConnect()
        {
            // Connect makes a late subscriber receive every notification already listed before it
            // gets later changes.
            return _notificationList.Connect();
        }

        /// <inheritdoc/>
        public void SendNotification(string title, string message, DateTimeOffset? sendDate, NotificationLevel level = NotificationLevel.Information)
        {
            // Создаем объект соости
            var notificationDto = new NotificationDto
            {
                Id = Guid.NewGuid(),
                Create = sendDate.ConvertDateToString(),
                Level = level,
                Message = message,
                Title = title
            };

            // Кладем оповещение в список нотификаций которые будут изображены в Call-Center
            _notificationList.AddOrUpdate(notificationDto);

            _logger?.Information("Create notification {0}", notificationDto.Id);

            // Дергаем событие на показ виджета
            NotificationEvent.OnNext(notificationDto);
        }

        /// <inheritdoc/>
        public void SoundNotification(SoundType type)
        {
            // If sound is disabled in the configuration, the call does nothing.
            if (_configuration.IsEnableSoundNotification)
            {
                try
                {
                    // Play loads the file and plays it asynchronously, so the call returns at
                    // once; load failures such as a missing file are thrown here and logged as a
                    // warning instead of propagating.
                    _player.SoundLocation = _playSoundPaths[type];
                    _player.Play();
                }
                catch (Exception ex)
                {
                    _logger.Warning(ex, "Sound {Sound} crashed while playing {ExMessage}", _playSoundPaths[type], ex.Message);
                }
            }
        }

        /// <inheritdoc/>
        public void Start()
        {
            // The Delay selector holds each notification back for its level's time and then
            // re-emits it. For example, an Error raised at time T reaches the handler at T+30s and
            // is removed then.
            NotificationEvent
            .Where(q => q != null)
                .Delay(x => Observable.Timer(LifeCycleTime[x.Level]))
                .Subscribe(e =>
                {
                    // Checked first, so an item that has already left the list is neither removed
                    // again nor logged as expired.
                    if (_notificationList.Items.Any(q => q.Id == e.Id))
                    {
                        _notificationList.Remove(e);

                        _logger?.Information("Notification {0} life cycle is die", e.Id);
                    }
                })
                .DisposeWith(_disposable);

            _logger?.Information("Notification service is started");
        }

        /// <inheritdoc/>
        public void Stop()
        {
            _disposable?.Clear();
        }
    }
}
