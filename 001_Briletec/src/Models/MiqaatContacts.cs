/*
 * A contact person record tied to a MiqaatId. DbRepository looks stored rows up by ContactNoId. It
 * carries no key attribute, and UpdatedDateTime is a string while CreatedDateTime is a DateTime.
 */
using System;

namespace Briletec.Models
{
    public class MiqaatContacts
    {
        public int ContactNoId { get; set; }
        public int MiqaatId { get; set; }
        public string Location { get; set; }
        public string ContactPersonName { get; set; }
        public string ContactNo { get; set; }
        public string EmailId { get; set; }
        public string Profession { get; set; }
        public bool IsActive { get; set; }
        public int Createdby { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public int Updatedby { get; set; }
        public string UpdatedDateTime { get; set; }
    }
}
