/*
 * A complaint category row with an id, internal and display names, a nullable priority and active
 * flag, and audit fields. It has no key attribute.
 */
using System;

namespace Briletec.Models
{
    public class ServiceRequestCategory
    {
        public int ComplaintCategoryId { get; set; }
        public string CategoryName { get; set; }
        public string CategoryDisplayName { get; set; }
        public int? Priority { get; set; }
        public bool? IsActive { get; set; }
        public int? Createdby { get; set; }
        public DateTime? CreatedDateTime { get; set; }
        public int? Updatedby { get; set; }
        public DateTime? UpdatedDatetime { get; set; }
    }
}
