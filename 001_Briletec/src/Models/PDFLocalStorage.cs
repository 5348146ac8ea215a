/*
 * An empty class: the constructor does nothing and there are no other members.
 */
namespace Briletec.Models
{
 public class PDFLocalStorage
    {
        public PDFLocalStorage()
        {

        }
    }
}
