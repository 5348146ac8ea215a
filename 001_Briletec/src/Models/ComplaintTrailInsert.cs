/*
 * Carries a complaint id, message, user id and integer status for one trail entry.
 */
namespace Briletec.Models
{
    public class ComplaintTrailInsert
    {
        public int ComplaintId { get; set; }
        public string Message { get; set; }

        public int ITSId { get; set; }

        public int status { get; set; }
    }
}
