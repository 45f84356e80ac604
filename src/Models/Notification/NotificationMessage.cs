/*
 * Notification as carried on the bus: apart from title and message, every field is nullable, so
 * the target terminal, organization, timestamps and level may each be absent.
 */
using System;
using Plugin.App.Enums;

namespace Plugin.App.Models.Notification
{
    public class NotificationMessage
    {
        public Guid? TerminalId { get; set; }

        public Guid? OrganizationId { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public DateTimeOffset? SendAt { get; set; }
        
        public DateTimeOffset? ReceiveAt { get; set; }
        
        public NotificationLevel? Level { get; set; }
    }
}
