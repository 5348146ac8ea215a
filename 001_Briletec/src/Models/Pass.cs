/*
 * A pass row keyed by PassTokenNo, which AddorUpdatePasstoDb uses to choose between update and
 * insert. Sno and the miqaat and event ids are not keys. Those times are nullable.
 */
using System;
using SQLite;

namespace Briletec.Models
{
    public class Pass
    {
        public int Sno { get; set; }
        public long? MiqaatID { get; set; }
        public string MiqaatName { get; set; }
        public DateTime? MiqaatStartTime { get; set; }
        public DateTime? MiqaatEndTime { get; set; }
        public string EventDescription { get; set; }
        public DateTime? EventDate { get; set; }
        public long? EventID { get; set; }

        [PrimaryKey]
        public string PassTokenNo { get; set; }
        public string Name { get; set; }
        public string Block { get; set; }
        public string Venue { get; set; }
        public string Row { get; set; }
        public string Seat { get; set; }
        public string Type { get; set; }
        public string Gate { get; set; }
        /// <summary>
        /// The child count appears twice as strings, in CHILDCOUNT and ChildCnt, and IsHadya is a
        /// string rather than a bool.
        /// </summary>
        public string CHILDCOUNT { get; set; }
        public int ITSID { get; set; }
        public DateTime? CreatedDateTime { get; set; }
        public string TRANSFERTYPE { get; set; }
        public string TransferITSNo { get; set; }
        public DateTime? TransferDateTime { get; set; }
        public string TransferStatus { get; set; }
        public string ManagePassURL { get; set; }
        /// <summary>
        /// This field is not nullable, so a pass whose value was never set stores
        /// DateTime.MinValue.
        /// </summary>
        public DateTime LastSyncDateTime { get; set; }
        public bool? IsActive { get; set; }
        public string AttendanceStatus { get; set; }
        public string ChildCnt { get; set; }
        public string HadyaITSNo { get; set; }
        public string IsHadya { get; set; }
    }
}
