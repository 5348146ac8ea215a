/*
 * A user row keyed by ITSId, held as a string, together with a password and a name.
 */
using SQLite;

namespace Briletec.Models
{
    public class UserDetail
    {
        [PrimaryKey]
        public string ITSId { get; set; }
        public string Password { get; set; }
        public string Name { get; set; }
    }
}
