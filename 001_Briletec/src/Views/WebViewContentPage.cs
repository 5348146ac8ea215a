/*
 * Empty ContentPage subclass used as the base of CommonWebPage.
 */
using Xamarin.Forms;

namespace Briletec.Views
{
    public class WebViewContentPage : ContentPage
    {
        public WebViewContentPage()
        {
        }
    }
}
