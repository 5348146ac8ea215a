using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briletec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManagePass : ContentPage
    {
        /// <summary>
        /// PassManagement opens this page only when online.
        /// </summary>
        public ManagePass()
        {
            InitializeComponent();
            ManagePassView.Source = Preferences.Get("ManagePassURL", "");
        }
    }
}
