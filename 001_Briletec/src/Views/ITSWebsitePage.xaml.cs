/*
 * When online, shows the address saved under "ITSWebsite" in preferences in a web view. The
 * hardware back button goes to a new Dashboard in the shared menu page instead of popping.
 */
using Briletec.Helper;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briletec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ITSWebsitePage : ContentPage
    {
        /// <summary>
        /// Loads the ITS website saved with the settings, when a connection is present.
        /// </summary>
        public ITSWebsitePage()
        {
            InitializeComponent();
            // The alert is not awaited, so the constructor finishes while it is open. A missing
            // preference gives an empty source.
            if (PredefinedFunctions.isConnectionAvailable())
                ITSWebsiteView.Source = Preferences.Get("ITSWebsite", "");
            else
                DisplayAlert("No Internet Connection available", "No internet connection present, please try again once connected", "Close");
        }

        protected override bool OnBackButtonPressed()
        {
            // Replacing Detail of the shared menu page discards this page's navigation stack.
            // Returning true stops the default back handling.
            StaticData.page.Detail = new NavigationPage(new Dashboard()) { Title = "Dashboard", BarBackgroundColor = Color.White };
            return true;
        }
    }
}
