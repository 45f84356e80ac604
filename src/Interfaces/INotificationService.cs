using System;
using DynamicData;
using Plugin.App.Enums;
using Plugin.App.Models.Notification;

namespace Plugin.App.Interfaces
{
    /// <summary>
    /// Staff notifications and sounds.
    /// </summary>
    public interface INotificationService
    {
        /// <summary>
        /// The notification list and its changes.
        /// </summary>
        IObservable<IChangeSet<NotificationDto, Guid>> NotificationListConnect();

        /// <summary>
        /// Adds a notification to the list.
        /// </summary>
        void SendNotification(string title, string message, DateTimeOffset? sendDate, NotificationLevel level = NotificationLevel.Information);

        /// <summary>
        /// Plays a sound when the settings allow it.
        /// </summary>
        void SoundNotification(SoundType type);

        /// <summary>
        /// Starts the expiry of notifications.
        /// </summary>
        void Start();

        void Stop();
    }
}
