using System;

namespace Briletec.Models
{
    /// <summary>
    /// Cached image as base64 text. There is no [PrimaryKey], so UpdateAsync on it cannot match a
    /// row by key.
    /// </summary>
    public class LocalImageModel
    {
        public string ImageName { get; set; }
        public string Base64String { get; set; }
        public DateTime Updatedate { get; set; }
    }
}
