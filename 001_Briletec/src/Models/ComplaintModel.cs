/*
 * Stores a complaint as a SQLite row keyed by its string ComplaintId, so there is one row per id;
 * the numeric and date fields are nullable, and category and venue are held as display text.
 */
using System;
using SQLite;

namespace Briletec.Models
{
    public class ComplaintModel
    {
        [PrimaryKey]
        public string ComplaintId { get; set; }
        public int? ITSId{ get; set; }
        public string CategoryName{ get; set; }
        public string ComplaintDescription{ get; set; }
        public string ComplaintImages{ get; set; }
        public string ComplaintStatus{ get; set; }
        public string venuetitle{ get; set; }
        public DateTime? CreatedDateTime{ get; set; }
        public int? ComplaintVenueId { get; set; }
        public int? MiqaatId { get; set; }    

    }
}
