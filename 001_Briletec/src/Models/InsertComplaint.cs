/*
 * Plain data for a new complaint: ITSId, category and venue ids, a description, images held in one
 * string, a status, the creator and the creation time.
 */
using System;

namespace Briletec.Models
{
    public class InsertComplaint
    {
        public int ITSId { get; set; }
        public int ComplaintCategoryId { get; set; }
        public string ComplaintDescription { get; set; }
        public int ComplaintVenueId { get; set; }
        public string ComplaintImages { get; set; }
        public int Status { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedDateTime { get; set; }
    }
}
