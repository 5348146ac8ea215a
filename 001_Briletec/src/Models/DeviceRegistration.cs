/*
 * Describes a device as a SQLite row keyed by DeviceAPPUid, recording its name, model, OS, app
 * version and IP, its blocked and active flags, and a creator id.
 */
using SQLite;

namespace Briletec.Models
{
    public class DeviceRegistration
    {
        [PrimaryKey]
        public string DeviceAPPUid { get; set; }

        public string DeviceName { get; set; }

        public string DeviceModel { get; set; }

        public string DeviceOS { get; set; }

        public string AppVersion { get; set; }

        public string DeviceIP { get; set; }

        public bool isBlocked { get; set; }

        public bool isActive { get; set; }

        public int CreatedBy { get; set; }
    }
}
