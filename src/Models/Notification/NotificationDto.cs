/*
 * Notification for display; its creation time is kept as a string, not parsed as a date.
 */
using System;
using Plugin.App.Enums;

namespace Plugin.App.Models.Notification
{
    public class NotificationDto
    {
        public Guid Id { get; set; }

        public string Create { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public NotificationLevel Level { get; set; }
    }
}
