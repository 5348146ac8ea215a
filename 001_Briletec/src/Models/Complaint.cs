/*
 * Carries one complaint as plain settable properties: integer ids for the complaint, user and
 * category, a text description and images, an integer status, and creator and updater audit
 * fields.
 */
using System;

namespace Briletec.Models
{
    public class Complaint
    {
        public int ComplaintId { get; set; }
        public int ITSId     { get; set; }
        public int ComplaintCategoryId { get; set; }
        public string ComplaintDescription { get; set; }
        public string ComplaintImages{ get; set; }
        public int Status{ get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public int UpdatedBy { get; set; }
        public DateTime UpdatedDate { get; set; }
    }
}
