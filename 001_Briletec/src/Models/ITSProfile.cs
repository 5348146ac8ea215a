/*
 * A person profile row keyed by ITSNo; MasterITSProfileId is a separate id with no key attribute.
 */
using SQLite;
using System;

namespace Briletec.Models
{
    public class ITSProfile
    {
        public int MasterITSProfileId { get; set; }
        [PrimaryKey]
        public int ITSNo { get; set; }
        /// <summary>
        /// The first and middle names are held split into prefix, name and suffix, alongside
        /// LastName and a single Name string.
        /// </summary>
        public string FNamePrefix { get; set; }
        public string FName { get; set; }
        public string FNameSuffix { get; set; }
        public string MNamePrefix { get; set; }
        public string MName { get; set; }
        public string MNameSuffix { get; set; }
        public string LastName { get; set; }
        public string Name { get; set; }
        public string ProfilePicture { get; set; }
        public string Gender { get; set; }
        /// <summary>
        /// DOB is text while Age is a nullable int, and nothing here keeps the two consistent.
        /// </summary>
        public string DOB { get; set; }
        public int? Age { get; set; }
        public string ContactNo { get; set; }
        public string EmailId { get; set; }
        /// <summary>
        /// Most of the remaining fields are nullable, so a missing value stays null rather than
        /// becoming zero or false.
        /// </summary>
        public int? JamaatId { get; set; }
        public string JamaatName { get; set; }
        public bool? IsWarkatulTarkhis { get; set; }
        public string HifzStatus { get; set; }
        public string ITSBarcodeURL { get; set; }
        public string HFID { get; set; }
        public string UHFID { get; set; }
        public int? IsAppDownload { get; set; }
        public DateTime? LastAppAccessTime { get; set; }
        public DateTime? LastSyncDateTime { get; set; }
        public bool? IsActive { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime? CreatedDateTime { get; set; }
        public int? UpdatedBy { get; set; }
        public DateTime? UpdatedDateTime { get; set; }
    }
}
