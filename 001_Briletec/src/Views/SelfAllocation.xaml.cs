/*
 * Loads the self allocation address from the SelfAllocationURL preference into a web view with
 * mixed content allowed on Android, and shows a warning instead when there is no connection.
 */
using Briletec.Helper;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace Briletec.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelfAllocation : ContentPage
	{
		public SelfAllocation ()
		{
			InitializeComponent ();
            try
            {
                if (PredefinedFunctions.isConnectionAvailable())
                {
                    Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WebView.SetMixedContentMode(SelfAllocationView.On<Xamarin.Forms.PlatformConfiguration.Android>()
                    , MixedContentHandling.AlwaysAllow);
                    string url = Preferences.Get("SelfAllocationURL", "http://portal.example");
                    SelfAllocationView.Source = url;
                }
                else
                {
                    DisplayAlert("No Internet Connection available", "No internet connection present, please try again once connected", "Close");
                }
            }
            catch (Exception e) { }
        }
        protected override bool OnBackButtonPressed()
        {
            // The pop task is discarded and true is returned, so the page closes itself as a modal
            // and the default back handling does not run.
            _ = Navigation.PopModalAsync(true);
            return true;
        }
    }
}
