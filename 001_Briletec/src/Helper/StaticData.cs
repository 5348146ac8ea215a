/*
 * Static state and helpers shared by the whole app: current selections, cached lists, the user
 * profile and the master-detail page. Two switch methods map menu page names to page types, and
 * any unknown name falls back to Login. SaveAllSettings copies server key/value settings into
 * Preferences and sets islogout. Encrypt returns Base64 TripleDES output. RegisterDeviceAsync and
 * LoadProfile call the web service only when a connection is available. Static properties keep
 * their values only while the process runs; anything that must survive a restart is written to
 * Preferences.
 */
using Briletec.Local_Data;
using Briletec.Models;
using Briletec.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Briletec.Helper
{
    public static class StaticData
    {
        public static int ComplaintId { get; set; }
        public static int complaintStatus { get; set; }

        /// <summary>
        /// Static, so there is one value for the whole app and setting a new one replaces the old
        /// one.
        /// </summary>
        public static NotificationModel currentNotification { get; set; }

        public static DocumentModel CurrentSelectedDocument { get; set; }

        public static Pass CurrentPass { get; set; }
        public static bool isFromAddPage { get; set; }

        public static MasterDetailsMasterViewModel MSViewModel { get; set; }
        public static string DeviceToken
        {
            get; set;
        }
        public static List<NotificationModel> allnotifications { get; set; }
        /// <summary>
        /// Matching is exact and case-sensitive. "Broadcasts" and "Feedback/Error" both go to
        /// Dashboard, "SRAddPage" goes to ServiceRequestDashboard, and any unmatched name,
        /// including null, returns Login.
        /// </summary>
        public static Type GetCurrentType(string PageName)
        {
            switch (PageName)
            {
                case "PassManagement":
                    return typeof(PassManagement);                    
                case "Dashboard":
                    return typeof(Dashboard);                    
                case "SRAddPage":
                    return typeof(ServiceRequestDashboard);                    
                case "Broadcasts":
                    return typeof(Dashboard);
                case "Feedback/Error":
                    return typeof(Dashboard);                    
                case "Documents":
                    return typeof(DocumentLanding);                    
                case "ITSWebsitePage":
                    return typeof(ITSWebsitePage);                    
                case "BriletecWebsite":
                    return typeof(CommonWebPage);                    
                case "MiqaatContacts":
                    return typeof(MiqaatContact);                    
                case "SelfAllocation":
                    return typeof(SelfAllocation);                    
                case "Notifications":
                    return typeof(NotificationMaster);                    
                case "IdCard":
                    return typeof(IdCardView);                    
                case "Logout":
                default:
                    return typeof(Login);                    
            }
        }

        /// <summary>
        /// This is the lowercase counterpart of GetCurrentType, so callers must lowercase the name
        /// first. For example, "Documents" returns Login here, but "documents" returns
        /// DocumentLanding. There is no "idcard" case, so that name also ends up at Login.
        /// </summary>
        public static Type GetCurrentTypeNavigation(string PageName)
        {
            switch (PageName)
            {
                case "passmanagement":
                    return typeof(PassManagement);
                case "dashboard":
                    return typeof(Dashboard);
                case "sraddpage":
                    return typeof(ServiceRequestDashboard);
                case "broadcasts":
                    return typeof(Dashboard);
                case "feedback/error":
                    return typeof(Dashboard);
                case "documents":
                    return typeof(DocumentLanding);
                case "itswebsitepage":
                    return typeof(ITSWebsitePage);
                case "briletecwebsite":
                    return typeof(CommonWebPage);
                case "miqaatcontacts":
                    return typeof(MiqaatContact);
                case "selfallocation":
                    return typeof(SelfAllocation);
                case "notifications":
                    return typeof(NotificationMaster);
                case "logout":
                default:
                    return typeof(Login);
            }
        }
        /// <summary>
        /// Table creation for the given types is delegated to DataManager&lt;bool&gt;.Instance.
        /// DataBaseTypes below holds a list of types that can be passed in.
        /// </summary>
        public static void InitDatabaseTables(Type[] dbTables)
        {
            DataManager<bool>.Instance.CreateDB(dbTables);
        }

        public static MasterDetailPage page { get; set; }
        public static List<tblmobilemenu> AllMenuItems { get; set; }
        public static ITSProfile UserProfile { get; set; }

        public static List<Pass> AllPassesForCurrentUser { get; set; }

        public static ComplaintModel currentComplaint { get; set; }
        public static List<NotificationModel> notification { get; set; }

        public static List<string> tags { get; set; }

        public static List<ServiceRequestCategory> SRCategories { get; set; }
        public static List<Venues> SRVenues { get; set; }

        public static DeviceRegistration DeviceDetails { get; set; }

        public static string dbPath { get; set; }

        public static List<ComplaintModel> AllComplaints { get; set; }

        public static string DocURL { get; set; }

        public static string DocName { get; set; }

        /// <summary>
        /// Each setting is looked up by KeyName. Most lookups read FirstOrDefault().KeyValue
        /// directly, so a missing key throws NullReferenceException, and bad text makes bool.Parse
        /// or int.Parse throw. The catch logs the error. Every Preferences.Set made before the
        /// failure stays written, and all later ones are skipped. Only TasabeehBtn, CommonBtnTitle
        /// and CommonPageNavigation have fallbacks when their key is missing.
        /// </summary>
        public static void SaveAllSettings(List<MobileSettings> settings, bool islogin)
        {
            try
            {
                Preferences.Set("ITSWebsite", settings.Where(a => a.KeyName == "itsweburl").FirstOrDefault().KeyValue);
                Preferences.Set("GreetingMsg", settings.Where(a => a.KeyName == "Welcome_Greeting").FirstOrDefault().KeyValue);
                Preferences.Set("BriletecUrl", settings.Where(a => a.KeyName == "BriletecWebUrl").FirstOrDefault().KeyValue);
                Preferences.Set("IVRNo", settings.Where(a => a.KeyName == "IVRNo").FirstOrDefault().KeyValue);
                // Only a login call resets isgreetingshown to false; other calls leave the stored
                // flag unchanged.
                if (islogin)
                {
                    Preferences.Set("isgreetingshown", false);
                }
                Preferences.Set("AppVersion", settings.Where(a => a.KeyName == "AppVersion").FirstOrDefault().KeyValue);
                Preferences.Set("isCallHelpLine", bool.Parse(settings.Where(a => a.KeyName == "isCallHelpLine").FirstOrDefault().KeyValue));
                Preferences.Set("FeedbackMessage", settings.Where(a => a.KeyName == "FeedbackMessage").FirstOrDefault().KeyValue);
                Preferences.Set("isMiqaatButton", bool.Parse(settings.Where(a => a.KeyName == "isMiqaatButton").FirstOrDefault().KeyValue));
                Preferences.Set("isAttendance", bool.Parse(settings.Where(a => a.KeyName == "isAttendance").FirstOrDefault().KeyValue));
                Preferences.Set("isManagePass", bool.Parse(settings.Where(a => a.KeyName == "isManagePass").FirstOrDefault().KeyValue));
                Preferences.Set("ManagePassURL", settings.Where(a => a.KeyName == "ManagePassURL").FirstOrDefault().KeyValue);
                Preferences.Set("GateMapPassURL", settings.Where(a => a.KeyName == "GateMapPassURL").FirstOrDefault().KeyValue);
                Preferences.Set("SelfAllocationURL", settings.Where(a => a.KeyName == "SelfAllocationURL").FirstOrDefault().KeyValue);
                Preferences.Set("AppleAppVersion", settings.Where(a => a.KeyName == "AppleAppVersion").FirstOrDefault().KeyValue);
                Preferences.Set("AppVersion", settings.Where(a => a.KeyName == "AppVersion").FirstOrDefault().KeyValue);
                Preferences.Set("DocumentExpiry", settings.Where(a => a.KeyName == "DocumentExpiry").FirstOrDefault().KeyValue);
                // The server key isAppUpdatePopup is stored under a different preference name,
                // isAppUpdated.
                Preferences.Set("isAppUpdated", bool.Parse(settings.Where(a => a.KeyName == "isAppUpdatePopup").FirstOrDefault().KeyValue));

                // A missing TasabeehBtn key stores false instead of throwing. Text that is present
                // but not a bool still throws in bool.Parse.
                var tasabeeh = settings.Where(a => a.KeyName == "TasabeehBtn").FirstOrDefault();
                if (tasabeeh != null)
                {
                    Preferences.Set("isTasabeehButton", bool.Parse(tasabeeh.KeyValue));
                }
                else
                {
                    Preferences.Set("isTasabeehButton", false);
                }

                var btntitle = settings.Where(a => a.KeyName == "CommonBtnTitle").FirstOrDefault();
                if (btntitle != null)
                {
                    Preferences.Set("CommonBtnTitle", btntitle.KeyValue);
                }
                else
                {
                    Preferences.Set("CommonBtnTitle", "Briletec Website");
                }
                // A missing CommonPageNavigation key stores "BSWebsite", which is not a name
                // either GetCurrentType method matches.
                var navpage = settings.Where(a => a.KeyName == "CommonPageNavigation").FirstOrDefault();
                if (navpage != null)
                {
                    Preferences.Set("CommonPageNavigation", navpage.KeyValue);
                }
                else
                {
                    Preferences.Set("CommonPageNavigation", "BSWebsite");
                }

                // This flag is parsed here but only stored after the page loop, so a missing Page
                // key stops the method before isPassGateMap is written.
                var passgatemap = bool.Parse(settings.Where(a => a.KeyName == "isPassGateMap").FirstOrDefault().KeyValue);
                // BSNewPagesCount says how many numbered page keys to copy. For example, a count
                // of 3 copies Page0, Page1 and Page2 under the same names. A count of 0 or less
                // copies nothing.
                var count = int.Parse(settings.Where(a => a.KeyName == "BSNewPagesCount").FirstOrDefault().KeyValue);
                for (int i = 0; i < count; i++)
                {
                    var pagename = "Page" + i;
                    Preferences.Set(pagename, settings.Where(a => a.KeyName == pagename).FirstOrDefault().KeyValue);
                }
                if (passgatemap)
                {
                    Preferences.Set("isPassGateMap", true);
                }
                else
                {
                    Preferences.Set("isPassGateMap", false);
                }
                // islogout is a static property, not a preference, so it is false again after a
                // restart until settings are saved once more.
                var islogoutcheck = bool.Parse(settings.Where(a => a.KeyName == "isLogout").FirstOrDefault().KeyValue);
                if (islogoutcheck)
                {
                    islogout = true;
                }
                else
                {
                    islogout = false;
                }
            }
            catch (Exception ex)
            {
                new ExceptionRepository().AddException(ex, "Saving settings");
            }
        }
        public static bool islogout { get; set; }
        /// <summary>
        /// Encrypts the UTF-8 bytes of ITS with TripleDES in ECB mode with PKCS7 padding, using the
        /// UTF-8 bytes of key as the key. The key must encode to 16 or 24 bytes, or setting Key
        /// throws. PKCS7 always adds padding, so an 8-byte ITS becomes 16 cipher bytes and 24
        /// Base64 characters.
        /// </summary>
        public static string Encrypt(string ITS, string key)
        {
            var date = Encoding.UTF8.GetBytes(ITS);

            var cryptoService = new System.Security.Cryptography.TripleDESCryptoServiceProvider
            {
                Key = Encoding.UTF8.GetBytes(key),
                Mode = System.Security.Cryptography.CipherMode.ECB,
                Padding = System.Security.Cryptography.PaddingMode.PKCS7
            };

            var cryptoTransform = cryptoService.CreateEncryptor();
            var encryptedData = cryptoTransform.TransformFinalBlock(date, 0, date.Length);

            // Clear the TripleDESCryptoServiceProvider object.
            cryptoService.Clear();

            // Return a base-64 encoded string.
            return Convert.ToBase64String(encryptedData, 0, encryptedData.Length);
        }


        /// <summary>
        /// Runs only when a connection is available and IsUserLoggedIn is true. Any exception is
        /// dropped without being logged.
        /// </summary>
        public static async void RegisterDeviceAsync()
        {
            try
            {
                if (PredefinedFunctions.isConnectionAvailable() && Preferences.Get("IsUserLoggedIn", false))
                {
                    var service = new WebLayer.Webservice();
                    // Subscribes to a fixed push topic before the token is registered with the
                    // server.
                    Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.Subscribe("briletec");
                    // The value sent as the app version comes from the "my_id" preference.
                    var appversion = Preferences.Get("my_id", string.Empty);
                    // An empty or missing FirebaseToken preference is replaced by the literal
                    // "test" before registration.
                    var token = string.IsNullOrEmpty(Preferences.Get("FirebaseToken", "")) ? "test" : Preferences.Get("FirebaseToken", "");
                    await service.RegisterFirebaseKey(Preferences.Get("ITSNo", 0), token, appversion);
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// When online, fetches the profile for the stored ITS number and stores it with
        /// InsertOrReplace. If the fetch fails, the exception is dropped and the stored profile is
        /// left as it was.
        /// </summary>
        public static async void LoadProfile()
        {
            try
            {
                if (PredefinedFunctions.isConnectionAvailable())
                {
                    var service = new WebLayer.Webservice();
                    var ITSNo = Preferences.Get("ITSNo", 0).ToString();
                    var result = await service.GetProfile(ITSNo);
                    DataManager<ITSProfile>.Instance.InsertOrReplace(result);
                }
            }
            catch (Exception ex)
            {

            }
        }

        public static List<DocumentModel> SelectedCategoryDocuments { get; set; }

        public static List<DocumentModel> AllDocumentsDownloaded { get; set; }

        /// <summary>
        /// Model types that can be passed to InitDatabaseTables.
        /// </summary>
        public static Type[] DataBaseTypes = new Type[] { typeof(OldNotificationModel), typeof(DocumentFavouriteModel), typeof(DocumentModel), typeof(ITSProfile), typeof(IdCardModel) };
    }
}
