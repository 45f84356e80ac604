/*
 * Keeps an observable list of delivery cancellation causes built from the host's cause catalog,
 * and rebuilds it in full whenever the host reports a cause change. Start does the first load, and
 * the subscription made in the constructor triggers every later reload. Besides the real causes,
 * the list can hold virtual entries for a client-reject cause and a no-dish cause. Each borrows
 * the Id of the real cause whose name contains the delete-data text, so choosing one cancels with
 * that real cause. Callers read a snapshot, look a cause up by name, or connect to the change
 * stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using DynamicData;
using Plugin.App.Enums;
using Plugin.App.Interfaces;
using Plugin.App.Models;
using Plugin.App.Wpf.Resources.Localization;
using Resto.Front.Api;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;

namespace Plugin.App.Services
{
    /// <inheritdoc cref="ICauseService"/>
    public class CauseService : ICauseService, IDisposable
    {
        private readonly IOperationService _operationService;
        private readonly Resto.Front.Api.INotificationService _notificationService;
        private readonly CompositeDisposable _disposable = new CompositeDisposable();
        /// <summary>
        /// Every entry has a non-null Name: real causes are filtered on it and virtual ones take
        /// resource text or the caller's name, so the ToLower calls below are safe to make.
        /// </summary>
        private readonly SourceList<DeliveryCancelCauseDto> _cancelCauses = new SourceList<DeliveryCancelCauseDto>();

        public CauseService
        (
            IOperationService operationService,
            Resto.Front.Api.INotificationService notificationService
        )
        {
            _operationService = operationService;
            _notificationService = notificationService;
            // Any add, change or remove of a cause triggers a full rebuild through Initialize, not
            // an incremental update.
            _notificationService.DeliveryCancelCauseChanged.Subscribe(CauseChange).DisposeWith(_disposable);           
        }

        private void CauseChange(EntityChangedEventArgs<IDeliveryCancelCause> eventArgs)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Clearing only a non-empty list avoids emitting an empty clear change to subscribers.
            if (_cancelCauses.Items.Any())
            {
                _cancelCauses.Clear();
            }

            // Matching is a case-insensitive substring test on localized resource text. For
            // example, a host cause whose name contains the Widget.ClientReject text is kept but
            // hidden, one containing Widget.CauseNoDish navigates to the NoDishCause view, and all
            // others go to CauseComment.
            _cancelCauses.AddRange(_operationService.GetDeliveryCancelCauses()
                .Where(q => q.Name != null)
                .Select(s => new DeliveryCancelCauseDto
                {
                    Id = s.Id,
                    Name = s.Name,
                    IsVisible = !s.Name.ToLower().Contains(Widget.ClientReject.ToLower()),
                    NavigateTo = s.Name.ToLower().Contains(Widget.CauseNoDish.ToLower()) ?
                    OrderViewState.NoDishCause :
                    OrderViewState.CauseComment
                }));

            // Если сервис перезапускается то у нас не будет добавлять к элементам списка неограниченное кол-во "Своих вариантов" и "Другое".
            if (_cancelCauses.Items.FirstOrDefault(q => q.Name.ToLower().Contains(Widget.ClientReject.ToLower())) == null)
            {
                // If no real cause matches ClientReject, a hidden virtual entry is made from the
                // first cause whose name contains DeleteData, copying its Id; if no such cause
                // exists, nothing is added. Because the list was cleared above, each rebuild adds
                // at most one such entry.
                var clientRejectCause = _cancelCauses.Items
                    .Where(q => q.Name.ToLower().Contains(Widget.DeleteData.ToLower()))
                    .Select(s => new DeliveryCancelCauseDto
                    {
                        Id = s.Id,
                        Name = Widget.ClientReject,
                        IsVisible = false,
                        IsVirtual = true,
                        NavigateTo = OrderViewState.CauseComment
                    })
                    .FirstOrDefault();

                if (clientRejectCause != null)
                {
                    _cancelCauses.Add(clientRejectCause);
                }
            }


            // Same rule for the no-dish cause, except that this virtual entry is visible and leads
            // to the NoDishCause view.
            if (_cancelCauses.Items.FirstOrDefault(q => q.Name.ToLower().Contains(Widget.CauseNoDish.ToLower())) == null)
            {
                var noDishCause = _cancelCauses.Items
                    .Where(q => q.Name.ToLower().Contains(Widget.DeleteData.ToLower()))
                    .Select(s => new DeliveryCancelCauseDto
                    {
                        Id = s.Id,
                        Name = Widget.CauseNoDish,
                        IsVisible = true,
                        IsVirtual = true,
                        NavigateTo = OrderViewState.NoDishCause
                    })
                    .FirstOrDefault();

                if (noDishCause != null)
                {
                    _cancelCauses.Add(noDishCause);
                }
            }
        }

        /// <inheritdoc/>
        public DeliveryCancelCauseDto GetCancelCause(string name)
        {
            // The first case-insensitive substring match wins, so a short name can match a longer
            // cause name. Items are searched in host order first, then the virtual entries.
            var cause = _cancelCauses.Items
                .FirstOrDefault(q => q.Name.ToLower().Contains(name.ToLower()));

            if (cause == null)
            {
                // Fallback: a visible virtual cause carrying the caller's name and the DeleteData
                // cause's Id, with NavigateTo left at its default. The result is null when no
                // DeleteData cause exists, and it is not added to the list.
                cause = _cancelCauses.Items
                    .Where(q => q.Name.ToLower().Contains(Widget.DeleteData.ToLower()))
                    .Select(s => new DeliveryCancelCauseDto
                    {
                        Id = s.Id,
                        Name = name,
                        IsVisible = true,
                        IsVirtual = true
                    })
                    .FirstOrDefault();
            }

            return cause;
        }

        /// <inheritdoc/>
        public IObservable<IChangeSet<DeliveryCancelCauseDto>> CauseListConnect()
        {
            // A new subscriber first receives the items already in the list, then every later
            // change, including the clear and re-add from each rebuild.
            return _cancelCauses.Connect();
        }

        public List<DeliveryCancelCauseDto> GetCancelCauseList()
        {
            // A copy, so later rebuilds do not change a list already returned.
            return _cancelCauses.Items.ToList();
        }

        /// <inheritdoc/>
        public void Start()
        {
            Initialize();
        }

        /// <inheritdoc/>
        public void Stop()
        {
            // Ends the host subscription and the list that CauseListConnect subscribers observe.
            _disposable.Dispose();
            _cancelCauses.Dispose();
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            _disposable.Dispose();
            _cancelCauses?.Dispose();
        }
    }
}
