/*
 * A menu entry row keyed by MenuId, with display and mapping names, an external URL and nullable
 * audit fields.
 */
using SQLite;
using System;

namespace Briletec.Models
{
    public class tblmobilemenu
    {
        [PrimaryKey]
        public int MenuId { get; set; }
        /// <summary>
        /// AddorUpdateMenu looks stored rows up by this field, while the update itself is written
        /// by MenuId.
        /// </summary>
        public string DisplayName { get; set; }
        public string MenuName { get; set; }
        public string MobileMapName { get; set; }
        public string ExternalURL { get; set; }
        public bool? IsActive { get; set; }
        public int? Createdby { get; set; }
        public DateTime? CreatedDatetime { get; set; }
        public int? Updatedby { get; set; }
        public DateTime? UpdatedDatetime { get; set; }
    }
}
