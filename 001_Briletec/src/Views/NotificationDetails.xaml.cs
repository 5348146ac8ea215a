/*
 * Shows the notification held in StaticData.currentNotification: its message, an HTML description
 * in a web view, a coloured category badge and today's Hijri date. Tapping the category grid swaps
 * the master-detail page's Detail to a page chosen by the notification type id. Links in the
 * description are intercepted. Links with a category marker open an app page named in the link,
 * links marked outside open in the system browser, and all others load normally.
 * currentNotification must be set before this page is built; otherwise the constructor's first
 * read throws and the error is only logged.
 */
using Briletec.Helper;
using Briletec.Local_Data;
using HijriDate;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace Briletec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationDetails : ContentPage
    {
        public NotificationDetails()
        {
            InitializeComponent();
            try
            {
                MessageTxt.Text = StaticData.currentNotification.message;
                HtmlWebViewSource html = new HtmlWebViewSource();
                // A null description gives an empty page instead of an error.
                html.Html = StaticData.currentNotification.description ?? "";
                if (Device.RuntimePlatform == "Android")
                {
                    // On Android the web view may load mixed http/https content and shows zoom
                    // controls; other platforms keep their defaults.
                    DescriptionView.On<Android>().SetMixedContentMode(MixedContentHandling.AlwaysAllow);
                    DescriptionView.On<Android>().EnableZoomControls(true);
                    DescriptionView.On<Android>().DisplayZoomControls(true);
                }
                DescriptionView.Source = html;
                CategoryTxt.Text = StaticData.currentNotification.NotificationType;
                // NotificationColor holds two hex colours separated by a comma: the first is the
                // badge text colour and the second its background. For example, "#FFFFFF,#C0392B"
                // gives white text on red. With fewer than two parts, colors[1] throws, the catch
                // logs it, and the date below is never set.
                var colors = StaticData.currentNotification.NotificationColor.Split(',');
                NotificationGridCategory.BackgroundColor = Color.FromHex(colors[1]);
                HijriDateClass hijri = new HijriDateClass();
                CategoryTxt.TextColor = Color.FromHex(colors[0]);
                // The date shown is the current day converted to Hijri, not a date taken from the
                // notification; the text reads day, month, comma, year.
                var date = hijri.getHijriDate(DateTime.Now);
                DateTxt.Text = date.Day.ToString() + " " + date.Month + ", " + date.Year.ToString();
            }
            catch (Exception ex)
            {
                new ExceptionRepository().AddException(ex, "Notification details");
            }
        }

        void Grid_Tapped(object sender, EventArgs args)
        {
            navigateToCategory();
        }

        /// <summary>
        /// Only type ids 1, 2, 4 and 6 lead anywhere; any other id leaves the current Detail page
        /// unchanged. Each match builds a fresh page with a white bar and black title and replaces
        /// StaticData.page.Detail, so the navigation stack held there is discarded.
        /// </summary>
        static void navigateToCategory()
        {
            if (StaticData.currentNotification.notificationtypeid == 1)
            {
                Page page = (Page)Activator.CreateInstance(typeof(PassManagement));
                StaticData.page.Detail = new NavigationPage(page) { Title = "My Passes", BarTextColor = Color.Black, BarBackgroundColor = Color.White };
            }
            if (StaticData.currentNotification.notificationtypeid == 2)
            {
                Page page = (Page)Activator.CreateInstance(typeof(NotificationMaster));
                StaticData.page.Detail = new NavigationPage(page) { Title = "Notifications", BarTextColor = Color.Black, BarBackgroundColor = Color.White };
            }
            if (StaticData.currentNotification.notificationtypeid == 4)
            {
                Page page = (Page)Activator.CreateInstance(typeof(DocumentLanding));
                StaticData.page.Detail = new NavigationPage(page) { Title = "Kitaab / PDFs", BarTextColor = Color.Black, BarBackgroundColor = Color.White };
            }
            if (StaticData.currentNotification.notificationtypeid == 6)
            {
                Page page = (Page)Activator.CreateInstance(typeof(ServiceRequestDashboard));
                StaticData.page.Detail = new NavigationPage(page) { Title = "Feedbacks / Concerns", BarTextColor = Color.Black, BarBackgroundColor = Color.White };
            }
        }

        private async void DescriptionView_Navigating_1(object sender, WebNavigatingEventArgs e)
        {

            // The marker literal is lower-cased and Contains is case-sensitive, so only URLs
            // carrying the marker in lower case are caught here.
            if (e.Url.Contains("NavigateToCategoryBS".ToLower()))
            {
                // Cancelling before parsing keeps the web view on the description even if the
                // parsing below fails.
                e.Cancel = true;
                try
                {
                    // The decoded URL is split on commas: part 1 names the page type for
                    // GetCurrentTypeNavigation, and part 2 with slashes removed becomes the title
                    // and both stored preferences. For example,
                    // "navigatetocategorybs,Docs,Kitaab/" gives type key "Docs" and title
                    // "Kitaab".
                    var PageArgument = System.Web.HttpUtility.UrlDecode(e.Url).Split(',');
                    PageArgument[2] = PageArgument[2].Replace("/", "");
                    Xamarin.Essentials.Preferences.Set("PageURL", PageArgument[2]);
                    Xamarin.Essentials.Preferences.Set("PageTitle", PageArgument[2]);
                    Page page = (Page)Activator.CreateInstance(StaticData.GetCurrentTypeNavigation(PageArgument[1]));
                    StaticData.page.Detail = new NavigationPage(page) { Title = PageArgument[2], BarTextColor = Color.Black, BarBackgroundColor = Color.White };
                }
                catch (Exception ex)
                {

                }
            }
            else if (e.Url.Contains("outside".ToLower()))
            {
                e.Cancel = true;
                // Only the text before the first comma is opened in the browser.
                var url = e.Url.Split(',');
                await Browser.OpenAsync(url[0], new BrowserLaunchOptions
                {
                    LaunchMode = BrowserLaunchMode.SystemPreferred,
                    TitleMode = BrowserTitleMode.Show,
                    PreferredToolbarColor = System.Drawing.Color.AliceBlue,
                    PreferredControlColor = System.Drawing.Color.Violet
                });
                // The description HTML is then assigned again, reloading the web view with the
                // notification text.
                HtmlWebViewSource html = new HtmlWebViewSource();
                html.Html = StaticData.currentNotification.description ?? "";
                DescriptionView.On<Android>().SetMixedContentMode(MixedContentHandling.AlwaysAllow);
                DescriptionView.Source = html;
            }
            else
            {
                // Every other link loads inside the web view itself.
                e.Cancel = false;
            }
        }
    }
}
