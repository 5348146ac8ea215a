/*
 * A setting row pairing KeyName with KeyValue, plus two description texts. The active flag and
 * audit fields are nullable, so any of them may be absent.
 */
using System;

namespace Briletec.Models
{
    public class MobileSettings
    {
        public int SettingId { get; set; }
        public string KeyName { get; set; }
        public string KeyValue { get; set; }
        public string Desc1 { get; set; }
        public string Desc2 { get; set; }
        public bool? IsActive { get; set; }
        public int? Createdby { get; set; }
        public DateTime? CreatedDatetime { get; set; }
        public int? Updatedby { get; set; }
        public DateTime? UpdatedDatetime { get; set; }
    }
}
