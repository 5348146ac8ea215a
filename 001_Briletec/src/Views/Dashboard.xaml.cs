/*
 * Builds the home dashboard and keeps it filled from local storage, saved Preferences and the web
 * service. The constructor reads the stored profile and starts several async void loaders for
 * settings, dashboard data, notifications and the menu. They are not awaited, so their UI updates
 * may arrive in any order. Feature flags pass through Preferences: LoadSettings saves the
 * downloaded settings, and the button-visibility code reads them. Most navigation replaces the
 * Detail of the FlyoutPage held in StaticData.page instead of pushing onto this page's stack. The
 * islogout field links the no-profile path in LoadDashboardData to OnDisappearing.
 */
#pragma warning disable Xamarin0001 // Type is not valid in XAML
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Briletec.Helper;
using Briletec.Local_Data;
using Briletec.Models;
using Briletec.WebLayer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.FirebasePushNotification;
using HijriDate;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System.Net;
using System.Collections.ObjectModel;

namespace Briletec.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Dashboard : ContentPage
	{
        /// <summary>
        /// Its GetAllComplaints result feeds StaticData.AllComplaints and the pending-concerns
        /// count in LoadDashboardData.
        /// </summary>
        ServiceRepository serviceRep = new ServiceRepository();
        MasterDetailPage page = new MasterDetailPage();
        /// <summary>
        /// Shared logger for the notification refresh, LoadNotifications and its catch block;
        /// several other handlers create their own ExceptionRepository instead.
        /// </summary>
        ExceptionRepository exrep = new ExceptionRepository();
        DbRepository dbrep = new DbRepository();
        /// <summary>
        /// Web service client used for the settings, menu and notification downloads.
        /// </summary>
        Webservice service = new Webservice();
		public Dashboard()
		{
			InitializeComponent();
            // LoadSettings is async void, so the constructor continues as soon as it reaches its
            // first await and does not wait for the settings download to finish. It sets the
            // buttons' visibility, so it runs once they exist.
            LoadSettings();
            // Also async void, so it runs alongside LoadSettings. When no profile is stored, it
            // sends the user to the login screen.
            LoadDashboardData();
            #region ui
            // Keeps both buttons at 55% of the page width and recomputes this on every resize; for
            // example, a page 400 units wide gives 220.
            this.SizeChanged += (sender, args) =>
                {
                    PassManagementbtn.WidthRequest = this.Width * 0.55;
                    DocumentsBtn.WidthRequest = this.Width * 0.55;
                };
            // Tapping the call image runs tappedimage_tapped, which checks the phone permission
            // and asks for confirmation before dialling.
            var callBtntap = new TapGestureRecognizer();
            callBtntap.Tapped += tappedimage_tapped;
            CallBtnImg.GestureRecognizers.Add(callBtntap);
            #endregion
            #region hijri
            // The Hijri day, month and year are worked out once, from the local time when the page
            // is built.
            HijriDateClass hijridate = new HijriDateClass();
            HDateFormat hijriDateTime = hijridate.getHijriDate(DateTime.Now);
            DayHijritxt.Text = hijriDateTime.ArabicDay.ToString();
            MonthnYeartxtHijri.Text = hijriDateTime.ArabicMonth + " " + hijriDateTime.ArabicYear;
            #endregion
            // Pull-to-refresh always uses the profile held in StaticData, not a fresh read from
            // local storage. A failed load is logged and the refresh still ends.
            NotificationsListview.RefreshCommand = new Command(async () =>
                {
                    try
                    {
                        await LoadNotificationsFromInternet(StaticData.UserProfile);
                    }
                    catch (Exception ex)
                    {
                        exrep.AddException(ex, "Refreshing dashboard notifications");
                    }
                    this.NotificationsListview.EndRefresh();
                });
            #region Quick links
            try
            {
                // Both flags default to false, so the buttons stay hidden until a saved setting
                // turns them on. When LoadSettings is still waiting on its download here, these
                // are the values saved before this run.
                bool IsCallHelpline = Preferences.Get("isCallHelpLine", false);
                bool IsMiqaat = Preferences.Get("isMiqaatButton", false);
                EmergencyCallButtonStackLayout.IsVisible = IsCallHelpline;
                MiqaatCallButtonStacklayout.IsVisible = IsMiqaat;
            }
            catch (Exception ex)
            {

            }
            #endregion

            // Shows the stored notifications when offline and the downloaded list when online.
            LoadNotifications();
            // Replaces the shared flyout menu only when the server returns at least one item.
            LoadMenu();
            // Both calls start without being awaited, and this constructor does not use their
            // results.
            StaticData.RegisterDeviceAsync();
            StaticData.LoadProfile();
		}

        /// <summary>
        /// Shows the update prompt only when the installed version differs from the saved store
        /// version and the isAppUpdated flag is set. A five-minute gap between prompts is enforced
        /// through a saved timestamp.
        /// </summary>
        async void CheckAppVersion()
        {
            try
            {
                string sdsd = "";
                // Each platform has its own Preferences key and its own default store version.
                if (Device.RuntimePlatform == "iOS")
                {
                    sdsd = Preferences.Get("AppleAppVersion", "1.31");
                }
                else
                {
                    sdsd = Preferences.Get("AppVersion", "1.2.16");
                }
                var devver = Constants.AppVersion();
                var isUpdated = Preferences.Get("isAppUpdated", false);
                // The versions are compared as exact strings, not by numeric order, so any
                // difference triggers the prompt. Both operands are bool, so & gives the same
                // result as &&.
                if ((devver != sdsd) & isUpdated)
                {
                    // With no saved timestamp, the default of six minutes ago lets the first check
                    // pass the five-minute gate.
                    var dt = Preferences.Get("LastPopupMessageUpdate", DateTime.Now.AddMinutes(-6));
                    dt = dt.ToLocalTime();
                    // Example: if the last prompt was at 10:00, a check at 10:04 does nothing and
                    // a check at 10:06 shows the prompt.
                    if (dt.AddMinutes(5) < DateTime.Now)
                    {                    

                        // The timestamp is saved before the prompt is queued, so pages appearing
                        // again in quick succession do not stack several prompts.
                        Preferences.Set("LastPopupMessageUpdate", DateTime.Now);
                        Device.BeginInvokeOnMainThread(lo);
                    }
                }
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Rebuilds the flyout menu items in StaticData.MSViewModel from the server list for the
        /// stored ITS number. The stored number defaults to 0 when none is saved.
        /// </summary>
        private async void LoadMenu()
        {
            try
            {
                if (PredefinedFunctions.isConnectionAvailable())
                {
                    var itsNo = Preferences.Get("ITSNo", 0);
                    int count = 1;
                    ObservableCollection<MasterDetailsMenuItem> bs = new ObservableCollection<MasterDetailsMenuItem>();
                    var mobilemenulist = await service.GetFullMenu(itsNo);
                    // An empty server list leaves the current menu as it is; only a non-empty list
                    // clears it and refills it.
                    if (mobilemenulist.Count > 0)
                    {
                        StaticData.MSViewModel.MenuItems.Clear();
                        foreach (var item in mobilemenulist)
                        {
                            // An item that fails to convert is logged and skipped. Because count
                            // only rises on success, the Ids stay 1, 2, 3 and so on, with no gaps.
                            try
                            {
                                StaticData.MSViewModel.MenuItems.Add(new MasterDetailsMenuItem
                                {
                                    Id = count,
                                    Title = item.DisplayName,
                                    imgSource = item.ExternalURL,
                                    TargetType = StaticData.GetCurrentType(item.MobileMapName)
                                });
                                count++;
                            }
                            catch (Exception ex)
                            {
                                var exceptionrep = new ExceptionRepository();
                                exceptionrep.AddException(ex, "menu items population");
                            }
                        }
                       
                    }
                }
            }
            catch (Exception ss)
            {

            }
        }

        /// <summary>
        /// Downloads and saves the settings when online, sends the user to login if
        /// StaticData.islogout is set, and then applies the saved flag for the button. If no
        /// profile is stored, reading profile.ITSNo throws; the exception is swallowed and the
        /// button visibility is left unchanged.
        /// </summary>
        private async void LoadSettings()
        {
            try
            {
                ITSProfile profile = DataManager<ITSProfile>.Instance.Get();
                if (PredefinedFunctions.isConnectionAvailable())
                {
                    // When no device id is saved, the default Guid.Empty string parses to an empty
                    // Guid.
                    var settings = await service.GetSettings(profile.ITSNo, Guid.Parse(Preferences.Get("my_id", Guid.Empty.ToString())));

                    StaticData.SaveAllSettings(settings, false);
                }
                // This is StaticData's flag, not the islogout field of this page.
                if (StaticData.islogout == true)
                {
                    await Navigation.PushModalAsync(new Login());

                }
                #region Common
                // Read after the possible download, so a successful refresh takes effect here.
                bool isArazBtn = Preferences.Get("isTasabeehButton", false);
                string CommonBtnTitle = Preferences.Get("CommonBtnTitle", "Briletec Website");
                TasabeehArazBtn.IsVisible = isArazBtn;
                #endregion
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Fills the notification list. With internet access it uses the downloaded list; without
        /// it, it uses the local database or shows the no-notifications panel. The local read
        /// happens even when the online path is taken.
        /// </summary>
        private async void LoadNotifications()
        {
            try
            {
                ITSProfile profile = DataManager<ITSProfile>.Instance.Get();

                List<NotificationModel> data = await dbrep.GetAllNotifications();
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    await LoadNotificationsFromInternet(profile);
                }
                else
                {

                    if (data.Count() > 0)
                    {
                        NotificationsListview.ItemsSource = data;
                    }
                    else
                    {
                        NoNotificationsGrid.IsVisible = true;
                        NotificationStack.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure the no-notifications panel replaces the list.
                exrep.AddException(ex, "Loading dashboard notifications");
                NoNotificationsGrid.IsVisible = true;
                NotificationStack.IsVisible = false;
            }

        }

        /// <summary>
        /// Returns a Task rather than void so the pull-to-refresh command can await it. It does
        /// nothing when there is no internet access.
        /// </summary>
        private async Task LoadNotificationsFromInternet(ITSProfile profile)
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                List<NotificationModel> data = await service.GetNotifications(profile.ITSNo);
                // The list panel is shown first and switches back to the no-notifications grid
                // when the download is empty.
                NotificationsListview.ItemsSource = data;
                NoNotificationsGrid.IsVisible = false;
                NotificationStack.IsVisible = true;
                if (data.Count > 0)
                {
                    NotificationsListview.ItemsSource = data;
                }       
                else
                {
                    NoNotificationsGrid.IsVisible = true;
                    NotificationStack.IsVisible = false;
                }
            }
        }
       

        /// <summary>
        /// Runs the version check each time the page appears; the five-minute gate keeps repeated
        /// appearances from prompting again.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                CheckAppVersion();
                System.Console.WriteLine("running from on apprearing");
            }
            catch (Exception ex)
            {
                var exceptionrep = new ExceptionRepository();
                exceptionrep.AddException(ex, "Google Analytics dashboard");
            }
            base.OnAppearing();
        }

        /// <summary>
        /// Replaces the flyout Detail with the concerns dashboard. StaticData.page must be a
        /// FlyoutPage or the cast throws, and nothing here catches that.
        /// </summary>
        void ViewAllConcernClicked(object sender, EventArgs e)
        {
            var detailpage = (Page)Activator.CreateInstance(typeof(ServiceRequestDashboard));
            var master = StaticData.page;


            ((FlyoutPage)master).Detail = new NavigationPage(detailpage)
            {
                Title = "Feedback / Concerns",
                BarTextColor = Color.Black,
                BarBackgroundColor = Color.White
            };
        }

        async void AddConcernClick(object sender, EventArgs e)
        {
            try
            {
                if (PredefinedFunctions.isConnectionAvailable())
                {
                    await Navigation.PushAsync(new SRAddPage());
                }
                else
                {
                    // The offline message comes from Preferences and falls back to a built-in
                    // text.
                    string msg = Preferences.Get("FeedbackMessage", "Please connect to internet to add  a service request");
                    await DisplayAlert("No Connection", msg, "okay");
                }
            }
            catch(Exception ex)
            {

            }
        }
        /// <summary>
        /// Hides the greeting. The isgreetingshown flag was already set when it was shown, so it
        /// does not come back on the next load.
        /// </summary>
        void grettingClose_Click(object sender, System.EventArgs e)
        {
            WelcomeGrid.IsVisible = false;
        }

        /// <summary>
        /// Pushes onto this page's own navigation stack instead of replacing the flyout Detail.
        /// </summary>
        async void Handle_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushAsync(new MiqaatContact());
            }
            catch (Exception ex)
            {

            }
           
        }

        async void ViewAllNotificationClicked(object sender, EventArgs e)
        {
            var detailpage = (Page)Activator.CreateInstance(typeof(NotificationMaster));
            var master = StaticData.page;


            ((FlyoutPage)master).Detail = new NavigationPage(detailpage)
            {
                Title = "Notifications",
                BarTextColor = Color.Black,
                BarBackgroundColor = Color.White
            };
        }

        /// <summary>
        /// Reads the number to dial from Preferences. If the phone permission is not granted, it
        /// shows the rationale when the platform asks for it and then requests the permission. The
        /// status changes only when the results contain the phone key.
        /// </summary>
        async void tappedimage_tapped(object sender, System.EventArgs e)
        {
            var ivrno = Preferences.Get("IVRNo", "+910000000000");
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Phone);
            if (status != PermissionStatus.Granted)
            {
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Phone))
                {
                    await DisplayAlert("Need Permission", "We Require Permission to place this call", "OK");
                }
                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Phone });
                //Best practice to always check that the key exists
                if (results.ContainsKey(Permission.Phone))
                    status = results[Permission.Phone];

            }
            if (status == PermissionStatus.Granted)
            {
                // Dials only after the user confirms. If no IDialer is registered, nothing
                // happens.
                if (await DisplayAlert("Call", "Are you sure you want to call "+ivrno+"?", "Yes", "No"))
                {
                    var callservice = DependencyService.Get<IDialer>();

                    if (callservice != null)
                    {
                        callservice.Dial(ivrno);
                    }
                }
            }
            else if (status != PermissionStatus.Unknown)
            {
                await DisplayAlert("Permission Denied", "Can not continue, try again.", "OK");
            }
        }
        /// <summary>
        /// Routes a tapped notification by notificationtypeid: 1 opens passes, 2 opens its details,
        /// 4 opens documents, 6 opens concerns, and 7 opens the web page. Any other id does
        /// nothing. A null selection throws on the id read, and the catch swallows it.
        /// </summary>
        async void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var selectedItem = NotificationsListview.SelectedItem as NotificationModel;
                if (selectedItem.notificationtypeid == 1)
                {
                    var detailpage = (Page)Activator.CreateInstance(typeof(PassManagement));
                    var master = StaticData.page;


                    ((FlyoutPage)master).Detail = new NavigationPage(detailpage)
                    {
                        Title = "My Passes",
                        BarTextColor = Color.Black,
                        BarBackgroundColor = Color.White
                    };
                }
                else if (selectedItem.notificationtypeid == 2)
                {
                    var detailpage = (Page)Activator.CreateInstance(typeof(NotificationMaster));
                    // The selected item is stored in StaticData.currentNotification before
                    // NotificationDetails is pushed.
                    StaticData.currentNotification = selectedItem;
                    await Navigation.PushAsync(new NotificationDetails());

                }
                else if (selectedItem.notificationtypeid == 4)
                {
                    var detailpage = (Page)Activator.CreateInstance(typeof(DocumentLanding));
                    var master = StaticData.page;


                    ((FlyoutPage)master).Detail = new NavigationPage(detailpage)
                    {
                        Title = "Kitaab / PDFs",
                        BarTextColor = Color.Black,
                        BarBackgroundColor = Color.White
                    };
                }
                else if (selectedItem.notificationtypeid == 6)
                {
                    var detailpage = (Page)Activator.CreateInstance(typeof(ServiceRequestDashboard));
                    var master = StaticData.page;


                    ((FlyoutPage)master).Detail = new NavigationPage(detailpage)
                    {
                        Title = "Feedbacks / Concerns",
                        BarTextColor = Color.Black,
                        BarBackgroundColor = Color.White
                    };
                }
                else if (selectedItem.notificationtypeid == 7)
                {
                    // PageURL and PageTitle are written to Preferences before CommonWebPage is
                    // created.
                    Preferences.Set("PageURL", "Tasabeeh Araz");
                    Preferences.Set("PageTitle", "Tasabeeh Araz");
                    var detailpage = (Page)Activator.CreateInstance(typeof(CommonWebPage));
                    var master = StaticData.page;


                    ((FlyoutPage)master).Detail = new NavigationPage(detailpage)
                    {
                        BarTextColor = Color.Black,
                        BarBackgroundColor = Color.White
                    };

                }



            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// When LoadDashboardData found no stored profile, removes the top page of the navigation
        /// stack. On an empty stack the index is -1, the lookup throws, and the error is logged.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                if (islogout)
                {
                    Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 1]);
                }
            }
            catch (Exception ex)
            {
                var exceptionrep = new ExceptionRepository();
                exceptionrep.AddException(ex, "Logout on dashboard");
            }

            base.OnDisappearing();
        }

        /// <summary>
        /// Shows the loading grid, then either starts the logout path or fills the greeting,
        /// profile card and pending-concerns count. The loading grid is hidden again on every path
        /// that reaches the profile branch or the outer catch.
        /// </summary>
        private async void LoadDashboardData()
        {
            try
            {

                LoadingGrid.IsVisible = true;
                ITSProfile profile = DataManager<ITSProfile>.Instance.Get();
                if (profile == null)
                {
                    // Sets the page field that OnDisappearing reads and clears the saved logged-in
                    // flag.
                    islogout = true;
                    Preferences.Set("IsUserLoggedIn", false);
                    try
                    {
                        // PopAsync gives no page, or fails, when there is nothing to go back to.
                        // In that case the login screen is pushed as a modal page instead.
                        if (await Navigation.PopAsync() == null)
                            await Navigation.PushModalAsync(new Login());
                    }
                    catch(Exception ex)
                    {
                        await Navigation.PushModalAsync(new Login());
                    }
                   
                }
                else
                {
                    // The default is true, so the greeting appears only when a false value has
                    // been saved. The flag is then set to true so the greeting appears once.
                    bool isGreetingShown = Preferences.Get("isgreetingshown", true);
                    if (isGreetingShown == false)
                    {
                        var greetingMsg = Preferences.Get("GreetingMsg", "Welcome to portal.example");
                        Preferences.Set("isgreetingshown", true);
                        GreetingTxt.Text = greetingMsg;
                        WelcomeGrid.IsVisible = true;
                    }
                    
                    StaticData.UserProfile = profile;
                    // The name, jamaat and date card are filled only when MasterITSProfileId is
                    // not zero.
                    if (profile.MasterITSProfileId != 0)
                    {
                        try
                        {
                            // A null or malformed picture URL makes the Uri constructor throw, and
                            // the catch shows the bundled placeholder. Downloaded images are
                            // cached for 30 hours.
                            ProfileImg.Source = new UriImageSource
                            {
                                Uri = new Uri(profile.ProfilePicture),
                                CacheValidity = new TimeSpan(30, 00, 0),
                                CachingEnabled = true
                            };
                        }
                        catch (Exception ex)
                        {
                            ProfileImg.Source = "picuser.png";
                        }
                        Nametxt.Text = profile.Name;
                        JamaatName.Text = "Jamaat : " + profile.JamaatName;
                        Daytxt.Text = DateTime.Now.Date.Day.ToString();
                        // The invariant culture keeps the month name in English whatever the
                        // device language is.
                        MonthnYeartxt.Text = DateTime.Now.ToString("MMMM", CultureInfo.InvariantCulture) + ", " + DateTime.Now.Year.ToString();

                    }
                    // StaticData.AllComplaints holds an empty list while the download runs and is
                    // then replaced by the result.
                    StaticData.AllComplaints = new List<ComplaintModel>();
                    var complaints = await serviceRep.GetAllComplaints();
                    StaticData.AllComplaints = complaints;
                    try
                    {
                        // Pending means any status other than exactly "Closed". For example,
                        // statuses Open, Closed and In Progress give a count of 2. A null result
                        // throws in Where and reaches the alert below.
                        List<ComplaintModel> pendingComplaints = complaints.Where(a => a.ComplaintStatus != "Closed").OrderBy(a => a.ComplaintId).ToList();
                        ConcernsCountTxt.Text = pendingComplaints.Count.ToString();
                    }
                    catch(Exception ex)
                    {
                        await DisplayAlert("Error", "Unfortunately, an error has occurred, please try again in some time.", "Close");
                        LoadingGrid.IsVisible = false;


                        var exceptionrep = new ExceptionRepository();
                        exceptionrep.AddException(ex, "loading dashboard data");
                    }
                    
                    LoadingGrid.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "Unfortunately, an error has occurred, please try again in some time.", "Close");
                LoadingGrid.IsVisible = false;
                var exceptionrep = new ExceptionRepository();
                exceptionrep.AddException(ex, "Loading dashboard data outer loop");
            }
        }

        /// <summary>
        /// Replaces the flyout Detail with the passes page; any failure is swallowed.
        /// </summary>
        async void PassbtnClicked(object sender, EventArgs e)
        {
            try
            {
                var detailpage = (Page)Activator.CreateInstance(typeof(PassManagement));
                var master = StaticData.page;


                ((FlyoutPage)master).Detail = new NavigationPage(detailpage)
                {
                    Title = "My Passes",
                    BarTextColor = Color.Black,
                    BarBackgroundColor = Color.White
                };
            }
            catch(Exception ex)
            {

            }
        }
        /// <summary>
        /// Replaces the Detail with the add-concern page under a teal bar. Unlike AddConcernClick,
        /// it does not check the connection first.
        /// </summary>
        void CreateNewService_Clicked(object sender, EventArgs e)
        {
            var detailpage = (Page)Activator.CreateInstance(typeof(SRAddPage));
            var master = StaticData.page;


            ((FlyoutPage)master).Detail = new NavigationPage(detailpage)
            {
                Title = "Add New Concern",
                BarBackgroundColor = Color.FromHex("#008080"),
                BarTextColor = Color.White
            };
        }

        /// <summary>
        /// Opens the documents landing page in the flyout Detail under the title My Haftis.
        /// </summary>
        async void DocumentsBtnClicked(object sender, EventArgs e)
        {
            try
            {
                var detailpage = (Page)Activator.CreateInstance(typeof(DocumentLanding));
                var master = StaticData.page;


                ((FlyoutPage)master).Detail = new NavigationPage(detailpage)
                {
                    Title = "My Haftis",
                    BarTextColor = Color.Black,
                    BarBackgroundColor = Color.White
                };
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Asks the platform IAppExit service to close the app and then returns the base result.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            DependencyService.Get<IAppExit>().MakeAppExit();
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Saves a fixed page address and title to Preferences, then shows CommonWebPage in the
        /// flyout Detail.
        /// </summary>
        private void TasabeehArazBtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                Preferences.Set("PageURL", "https://portal.example/new2014/hayat.htm");
                Preferences.Set("PageTitle", "Life Glimpses");
                var detailpage = (Page)Activator.CreateInstance(typeof(CommonWebPage));
                var master = StaticData.page;

                ((FlyoutPage)master).Detail = new NavigationPage(detailpage)
                {
                    BarTextColor = Color.Black,
                    BarBackgroundColor = Color.White
                };
            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// Shows the update prompt that CheckAppVersion queues. Update opens the platform's store
        /// listing; Later does nothing, and the next chance to prompt comes after the five-minute
        /// gate on a later appearance.
        /// </summary>
        async void lo()
        {
            var sd = await DisplayAlert("Alert", "Looks like you are using an old version", "Update", "Later");
            if (sd == true)
            {
                string url = "";
                if (Device.RuntimePlatform == "Android")
                {
                    url = "https://play.google.com/store/apps/details?id=PLAY_STORE_APP_ID&hl=en";
                }
                else
                {
                    url = "https://itunes.apple.com/ae/app/APP_STORE_APP_NAME/idAPP_STORE_APP_ID?mt=8&ign-mpt=uo%3D4";
                }
                Device.OpenUri(new Uri(url));
            }
        }
        /// <summary>
        /// Set only in LoadDashboardData when no profile is stored; read by OnDisappearing.
        /// </summary>
        bool islogout;
               
    }
}
