/*
 * Loads the web address stored under the BriletecUrl preference into a web view, and turns the
 * hardware back button into a return to the dashboard.
 */
using Briletec.Helper;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briletec.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BriletecWebsite : ContentPage
	{
		/// <summary>
		/// Falls back to the default site when no BriletecUrl preference has been stored.
		/// </summary>
		public BriletecWebsite ()
		{
			InitializeComponent ();
            var ItsId = Preferences.Get("ITSNo", 0);
            var URL = Preferences.Get("BriletecUrl", "http://www.portal.example/");

            this.BriletecWebsitePage.Source = URL;
		}
        private async void BriletecWebsitePage_Navigated(object sender, WebNavigatedEventArgs e)
        {
            
        }
        protected override bool OnBackButtonPressed()
        {
            // Instead of popping, back replaces the shared flyout page's detail with a fresh
            // dashboard in a white navigation bar; returning true stops the default back handling.
            Page mainPage = new Views.Dashboard();
            MasterDetailPage master = StaticData.page;
            Page page = new NavigationPage(mainPage)
            {
                Title = "Dashboard",
                BarBackgroundColor = Color.White
            };
            (master as FlyoutPage).Detail = page;
            return true;
        }
    }
}
