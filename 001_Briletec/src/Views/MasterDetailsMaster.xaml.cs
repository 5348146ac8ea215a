/*
 * Builds the side menu page of a master-detail layout. The constructor shows the app version,
 * creates the shared menu view model, keeps it in StaticData so other code can reach it, binds it,
 * and then starts loading the profile header. That load is not awaited, so the page appears before
 * it finishes. It adapts the background per platform and fills in the stored profile's picture and
 * number.
 */
using System;
using Briletec.Helper;
using Briletec.Local_Data;
using Briletec.Models;
using Briletec.WebLayer;
using Newtonsoft.Json;
using Plugin.FirebasePushNotification;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briletec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetailsMaster : ContentPage
    {
        /// <summary>
        /// Gives code outside this page access to the menu list declared in XAML.
        /// </summary>
        public ListView ListView
        {
            get { return ListViewMenuItems; }
        }
        Webservice service = new Webservice();
        DbRepository dbrep = new DbRepository();

        public MasterDetailsMaster()
        {
            InitializeComponent();
            versionTxt.Text = "v" + Constants.AppVersion();
            StaticData.MSViewModel = new MasterDetailsMasterViewModel();
            BindingContext = StaticData.MSViewModel;
            LoadMenuData();
        }

        private async void LoadMenuData()
        {
            try
            {
                if (Device.RuntimePlatform == "Android")
                {
                    backgroundImage.IsVisible = false;
                }
                if (Device.RuntimePlatform == "iOS")
                {
                    backgroundImage.Source = "menubg.png";
                }
                ITSProfile currentUser = DataManager<ITSProfile>.Instance.Get();
                // A zero ITSNo leaves the header picture and text as set in XAML.
                if (currentUser.ITSNo != 0)
                {
                    try
                    {
                        // The picture is cached for 30 hours, since TimeSpan(30, 0, 0) is hours,
                        // minutes, seconds. If ProfilePicture is null or not an absolute URI, the
                        // Uri constructor throws and the local placeholder image is shown instead.
                        ProfileHeaderPic.Source = new UriImageSource
                        {
                            Uri = new Uri(currentUser.ProfilePicture),
                            CacheValidity = new TimeSpan(30, 0, 0),
                            CachingEnabled = true,
                        };
                    }
                    catch (Exception ex)
                    {
                        ProfileHeaderPic.Source = "picuser.png";
                    }

                    ITSHeadertxt.Text = currentUser.ITSNo.ToString();
                }
            }
            catch (Exception e)
            {
                // Other failures, such as a null profile from Get, are logged here because the
                // constructor does not await this method and could not catch them.
                ExceptionRepository ex = new ExceptionRepository();
                ex.AddException(e, "Loading dashboard data outer loop");
            }

        }

    }

    /// <summary>
    /// Plain property bag for one menu entry with no logic of its own; every member stays zero or
    /// null until set.
    /// </summary>
    public class MasterDetailsMenuItem
    {
        public MasterDetailsMenuItem()
        {
        }
        public int Id { get; set; }
        public string Title { get; set; }
        public string imgSource { get; set; }
        public string PageURL { get; set; }
        public Type TargetType { get; set; }
    }
}
