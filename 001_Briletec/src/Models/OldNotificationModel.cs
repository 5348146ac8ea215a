/*
 * A notification row of a different shape, keyed by NotificationId, with isSent and isActive flags
 * and creator and updater ids with their times. DbRepository creates no table for it.
 */
using SQLite;
using System;

namespace Briletec.Models
{
    public class OldNotificationModel
    {
        [PrimaryKey]
        public long NotificationId { get; set; }
        public string Message { get; set; }
        public string Description { get; set; }
        public bool isSent { get; set; }
        public string ImageUrl { get; set; }
        public string Tags { get; set; }
        public bool isActive { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreateDateTime { get; set; }
        public int UpdatedBy { get; set; }
        public DateTime UpdatedDateTime { get; set; }
    }
}
