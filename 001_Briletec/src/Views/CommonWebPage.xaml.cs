/*
 * Opens a web page chosen earlier through the PageURL preference, either a direct address or the
 * display name of a mobile menu item whose address is kept in preferences. The constructor hooks
 * navigation, starts the load, allows mixed content on Android and sets the title from the
 * PageTitle preference. A loading overlay covers the page until a navigation finishes or 1.5
 * seconds pass. Back returns to the dashboard by replacing the flyout detail.
 */
using Briletec.Helper;
using Briletec.Local_Data;
using Briletec.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace Briletec.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CommonWebPage : WebViewContentPage
	{
        public CommonWebPage ()
		{
			InitializeComponent ();
            this.MyView.Navigating += MyView_Navigating;
            LoadProperURL();
            var config = MyView.On<Xamarin.Forms.PlatformConfiguration.Android>();
            config.SetMixedContentMode(MixedContentHandling.AlwaysAllow);
            // LoadProperURL runs synchronously up to its first await, so in the menu branch
            // PageTitle has already been updated when it is read here; in the direct-address
            // branch the earlier title stays.
            this.Title = Preferences.Get("PageTitle","");
        }

        private void MyView_Navigating(object sender, WebNavigatingEventArgs e)
        {

        }
        private async void LoadProperURL()
        {
            LoadingGrid.IsVisible = true;
            DbRepository DB = new DbRepository();
          List<tblmobilemenu> AllMenuItems =  StaticData.AllMenuItems;

            var networkAccess = Connectivity.NetworkAccess;
            string pagevalue = Preferences.Get("PageURL", "bswebsite");
            // Values containing "hayat" are used as the address itself; anything else, including
            // the default "bswebsite", is looked up as a menu display name.
            if(pagevalue.Contains("hayat"))
            {
                if (networkAccess == NetworkAccess.Internet)
                {
                    MyView.Source = pagevalue;

                    await Task.Delay(1500);
                    LoadingGrid.IsVisible = false;
                }
                else
                {
                    LoadingGrid.IsVisible = false;
                    await DisplayAlert("No Internet Connection available", "No internet connection present, please try again once connected", "Close");
                }
            }
            else 
            {
                // The comparison ignores case, so "Events" and "events" find the same item; with
                // no match the user gets a generic error.
                tblmobilemenu MenuPage = AllMenuItems.Where(a => a.DisplayName.ToLower() == pagevalue.ToLower()).FirstOrDefault();
                if (MenuPage != null)
                {
                    // Each menu's address is stored as a preference keyed by its MenuName, with a
                    // fixed fallback when none is stored.
                    string url = Preferences.Get(MenuPage.MenuName, "https://community.example");
                    Preferences.Set("PageTitle", MenuPage.DisplayName);
                    if (networkAccess == NetworkAccess.Internet)
                    {
                        MyView.Source = url;

                        await Task.Delay(1500);
                        LoadingGrid.IsVisible = false;
                    }
                    else
                    {
                        LoadingGrid.IsVisible = false;
                        await DisplayAlert("No Internet Connection available", "No internet connection present, please try again once connected", "Close");
                    }
                }
                else
                {
                    LoadingGrid.IsVisible = false;
                    await DisplayAlert("Error", "Unfortunately, an error has occurred, please try again in some time.", "Close");
                }
            }

        }
        protected override bool OnBackButtonPressed()
        {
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

        private void Handle_Navigated(object sender, WebNavigatedEventArgs e)
        {
            LoadingGrid.IsVisible = false;
        }
    }
}
