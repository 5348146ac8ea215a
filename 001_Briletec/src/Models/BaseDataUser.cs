/*
 * Holds a user's menu list, profile and complaint list as settable properties in one object.
 */
using System.Collections.Generic;

namespace Briletec.Models
{
    public class BaseDataUser
    {

     public   List<tblmobilemenu> Menu { get; set; }

        public ITSProfile Profile { get; set; }

        public List<ComplaintModel> complaints { get; set; }
        public BaseDataUser()
        {
        }
    }
}
