using System;
using SQLite;

namespace Briletec.Models
{
    /// <summary>
    /// Cached image as base64 text, keyed by ImageName, so UpdateAsync writes the row of that name.
    /// </summary>
    public class LocalImageModel
    {
        [PrimaryKey]
        public string ImageName { get; set; }
        public string Base64String { get; set; }
        public DateTime Updatedate { get; set; }
    }
}
