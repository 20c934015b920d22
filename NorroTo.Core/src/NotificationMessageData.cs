/*
 * Carries one notification: title, body, sender, send time, read flag and a nullable recipient id.
 */
using System;

namespace NorroTo.Core
{
    public class NotificationMessageData
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public DateTimeOffset SentTime { get; set; }

        public bool IsUnread { get; set; }

        public Guid Id { get; set; }

        public Guid? UserUID { get; set; }

        public string Sender { get; set; }
    }
}
