/*
 * A Label subtype whose empty constructor adds no behavior to Label.
 */
using Xamarin.Forms;

namespace Briletec
{
    public class AwesomeHyperLinkLabel : Label
    {
        public AwesomeHyperLinkLabel()
        {

        }
    }
}
