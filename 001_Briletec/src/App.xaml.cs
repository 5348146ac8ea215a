/*
 * Bootstraps the app. The constructor registers the Syncfusion license, loads the XAML, picks the
 * first page from a stored login flag, starts the media manager and creates the database tables.
 * On start, it ensures there is a persistent device id, stores the current Firebase push token,
 * subscribes to a topic and keeps the stored token updated. These steps share state only through
 * Preferences and StaticData.
 */
using Syncfusion.Licensing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briletec.Helper;
using Briletec.Views;
using MediaManager;
using Xamarin.Essentials;
using Plugin.FirebasePushNotification;
using System;



namespace Briletec
{
    public partial class App : Application
    {
        public App()
        {
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
            InitializeComponent();
            ShowStartPage();
            CrossMediaManager.Current.Init();
            StaticData.InitDatabaseTables(StaticData.DataBaseTypes);
        }

        public static bool isUserLoggedIn { get; set; }
        public static string DeviceToken { get; set; }   

        public static void NewEventHandler(object sender, WebNavigatedEventArgs e)
        {
        }
        private void ShowStartPage()
        {
            try
            {
                // Reads the persisted login flag, which defaults to false when it was never set,
                // so a fresh install opens Login. A logged-in user gets the master-detail page,
                // which is also kept in StaticData.page.
                if (Preferences.Get("IsUserLoggedIn", false) != false)
                {
                    StaticData.page = new MasterDetails();
                    MainPage = StaticData.page;
                }
                else
                    MainPage = new Login();
            }
            catch (Exception)
            {

                // Any failure while building the master-detail page falls back to Login.
                MainPage = new Login();
            }
          
        }



        #region
        protected override void OnStart()
        {
            
            var DeviceID = Preferences.Get("my_id", string.Empty);
            // A GUID is generated only when no id is stored yet, so the same id survives across
            // launches.
            if (string.IsNullOrEmpty(DeviceID))
            {
                DeviceID = Guid.NewGuid().ToString();
                Preferences.Set("my_id", DeviceID);
            }


            Preferences.Set("FirebaseToken", CrossFirebasePushNotification.Current.Token);
            CrossFirebasePushNotification.Current.Subscribe("briletec");
            // Keeps the stored token current when Firebase issues a new one after startup.
            CrossFirebasePushNotification.Current.OnTokenRefresh += (s, p) =>
            {
                Preferences.Set("FirebaseToken",p.Token);
            };
            CrossFirebasePushNotification.Current.OnNotificationReceived += (s, p) =>
            {
               try
                {
                    p.Data.ContainsKey("body");
                }
                catch (Exception)
                {

                }

            };
            CrossFirebasePushNotification.Current.OnNotificationOpened += (s, p) =>
            {
            };
            CrossFirebasePushNotification.Current.OnNotificationError += (s, p) =>
            {
            };

        }


        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
        #endregion
    }
}
