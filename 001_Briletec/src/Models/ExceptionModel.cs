/*
 * The shape of a logged exception row, keyed by a long Id. It holds the exception text, message,
 * stack trace, module label, creation time and an isSynced flag.
 */
using System;
using SQLite;

namespace Briletec.Models
{
    public class ExceptionModel
    {
        [PrimaryKey]
        public long Id { get; set; }
        public int ITSId { get; set; }
        public string DeviceAppId { get; set; }
        public string Exception { get; set; }
        public string ExceptionMessage { get; set; }
        public string StackTrace { get; set; }
        public string Module { get; set; }
        public bool isSynced { get; set; }
        public DateTime CreatedOn { get; set; }
    }
}
