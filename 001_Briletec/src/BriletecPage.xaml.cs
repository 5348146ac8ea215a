/*
 * Code-behind for a content page that only loads its XAML layout.
 */
using Briletec.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briletec
{
    public partial class BriletecPage : ContentPage
    {
        public BriletecPage()
        {
            InitializeComponent();
        }


    }
}
