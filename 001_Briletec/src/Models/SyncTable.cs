/*
 * Maps a ModuleName key to a LastUpdated time, one row per module name.
 */
using SQLite;
using System;

namespace Briletec.Models
{
    public class SyncTable
    {

        [PrimaryKey]
        public string ModuleName { get; set; }
        public DateTime LastUpdated { get; set; }

    }
}
