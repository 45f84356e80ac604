/*
 * Registers this terminal on a message bus and opens or closes the plugin widget in response to
 * activation messages. Start marks the terminal as started and subscribes to two status queues,
 * one for the terminal and one for its organization, then publishes the terminal for registration.
 * Both queues feed StatusHandler and share the IsActivated flag, so the latest message from either
 * queue decides whether the widget is open. Stop, which Dispose also calls, republishes the
 * terminal with IsStarted false.
 */
using LazyCache;
using MessageBusClient;
using MessageBusClient.Models;
using Plugin.App.Helpers;
using Plugin.App.Interfaces;
using Plugin.App.Models.MQModel;
using Plugin.App.Wpf.Extension;
using Plugin.Sdk.Wpf;
using Resto.Front.Api;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Plugin.App.Services
{
    public class WidgetService : IWidgetService, IDisposable
    {
        #region Property

        private readonly ILogger _logger;
        private readonly IViewService _viewService;
        private readonly IAppCache _cache;
        private readonly Terminal _terminal;
        private readonly IPubSub _client;
        private bool IsActivated { get; set; }

        private readonly CompositeDisposable _disposable = new CompositeDisposable();
        private readonly Random _random = new Random();


        /// <summary>
        /// Topic exchange named Terminals, used for every subscription and publish here.
        /// </summary>
        private readonly ExchangeDeclareConfig _exchange
            = new ExchangeDeclareConfig("Terminals", MessageBusClient.Enums.ExchangeType.Topic, true, false);

        #endregion

        #region Constructor

        public WidgetService(
            ILogger logger,
            IOperationService operationService,
            IViewService viewService,
            IAppCache cache,
            IPubSub pubSub)
        {
            _client = pubSub;
            _logger = logger;
            _cache = cache;
            _viewService = viewService;
            // The terminal is fetched once, then mutated by Start and Stop before each publish.
            _terminal = operationService.GetMQTerminal();
        }

        #endregion

        #region Public methods
        

        public void Start()
        {
            _terminal.IsStarted = true;

            #region Binding exchange

            _client.Subscribe<Status>(sp =>
                {
                    sp.Exchange = _exchange;
                    sp.Queue = $"status.terminal.{_terminal.Id}";
                    sp.AutoDelete = true;
                },
                StatusHandler);

            #endregion

            _client.Subscribe<Status>(sp =>
                {
                    sp.Exchange = _exchange;
                    // This line throws if the terminal has no Organization, so GetMQTerminal must
                    // supply one before Start is called.
                    sp.Queue = $"status.organization.{_terminal.Organization.Id}";
                    sp.AutoDelete = true;
                },
                StatusHandler);

            // Publishing happens after both subscriptions, so the status queues are bound before
            // the terminal announces itself.
            _client.Publish(
                p =>
                {
                    p.Exchange = _exchange;
                    p.RouteKey = "registrations";
                },
                _terminal);
        }

        private void StatusHandler(IMessage<Status> message)
        {
            var isActivated = message.Body.IsActivated.GetValueOrDefault();
            _logger.Information($"[D] Initialize dish list. Count position - {_random.Next(0, isActivated ? message.Body.GetHashCode() & int.MaxValue : 0)}");
            
            // This is pushed on every message, repeats included, before the show and close checks.
            RxPluginEventHelper.ViewIsOrderChanged.OnNext(isActivated);

            // delete and insert widget 
            if (isActivated && !IsActivated)
            {
                _viewService.ShowWidget();
                IsActivated = isActivated;
                return;
            }

            if (isActivated) return;

            // Runs on the UI thread and closes only the first window whose exact type is
            // WidgetView; with no current Application it is skipped and IsActivated keeps its old
            // value.
            System.Windows.Application.Current?.Dispatcher.Invoke(() => 
            {
                System.Windows.Application.Current.Windows.Cast<System.Windows.Window>()
                         .FirstOrDefault(q => q.GetType().Equals(typeof(Wpf.View.Widget.WidgetView)))?.Close();
                    
                IsActivated = isActivated;
                return;
            });
        }

        public void Stop()
        {
            _terminal.IsStarted = false;

            // Republishes the same registration with IsStarted false; the subscriptions stay in
            // place.
            _client.Publish(
                p =>
                {
                    p.Exchange = _exchange;
                    p.RouteKey = "registrations";
                },
                _terminal);
        }

        ~WidgetService()
        {
            Dispose();
        }

        #endregion

        #region IDispose

        /// <inheritdoc />
        public void Dispose()
        {
            Stop();
            _disposable?.Dispose();
            // Suppresses finalization so the finalizer does not run Stop a second time.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
