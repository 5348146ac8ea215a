/*
 * A WebView subtype whose empty constructor adds no behavior to WebView.
 */
using Briletec.Views;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Briletec
{
    public class TransparentWebView : WebView
    {
        public TransparentWebView()
        {

        }
    }
}
