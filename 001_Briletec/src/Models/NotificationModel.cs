/*
 * A notification row keyed by id. DbRepository updates or inserts by that id, and
 * AddNewNotifications replaces the whole table.
 */
using System;
using SQLite;

namespace Briletec.Models
{
    public class NotificationModel
    {

        [PrimaryKey]
        public long id { get; set; }
        public long notificationtypeid { get; set; }

        /// <summary>
        /// The display data is held as text fields, with the creation time alongside.
        /// </summary>
        public string NotificationColor { get; set; }
        public string message { get; set; }
        public string description { get; set; }
        public string ImageUrl { get; set; }
        public string NotificationType { get; set; }
        public string FontAwesomeCode { get; set; }
        public DateTime CreatedDateTime { get; set; }

    }
}
