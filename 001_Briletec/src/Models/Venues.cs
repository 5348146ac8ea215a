/*
 * A venue record with an optional MiqaatId, a title, a nullable priority and active flag, and
 * audit fields. ComplaintVenueId carries no key attribute.
 */
using System;

namespace Briletec.Models
{
    public class Venues
    {
        public int ComplaintVenueId { get; set; }
        public int? MiqaatId { get; set; }
        public string VenueTitle { get; set; }
        public int? VenuePriority { get; set; }
        public bool? IsActive { get; set; }
        public int? Createdby { get; set; }
        public DateTime? CreatedDateTime { get; set; }
        public int? Updatedby { get; set; }
        public DateTime? UpdatedDateTime { get; set; }
    }
}
