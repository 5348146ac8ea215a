/*
 * Holds one trail entry for a complaint: who commented and under which user type, the comment
 * text, a nullable status, and audit fields in which only CreatedDateTime is required.
 */
using System;

namespace Briletec.Models
{
    public class ComplaintTrailResponse
    {
        public int ComplaintTrailId { get; set; }
        public int? ComplaintId { get; set; }
        public string UserType { get; set; }
        public int? CommentbyITSId { get; set; }
        public string Comments { get; set; }
        public int? Status { get; set; }
        public int? Createdby { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public int? Updatedby { get; set; }
        public DateTime? UpdatedDatetime { get; set; }

    }
}
