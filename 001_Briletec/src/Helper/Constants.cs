using SQLite;
using System;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Briletec.Helper
{
    public class Constants
    {
        public const string DatabaseFilename = "Briletec.db3";

        public const SQLiteOpenFlags Flags =
            // open the database in read/write mode
            SQLiteOpenFlags.ReadWrite |
            // create the database if it doesn't exist
            SQLiteOpenFlags.Create |
            // enable multi-threaded database access
            SQLiteOpenFlags.SharedCache;

        /// <summary>
        /// Recomputed on every read. It points to Briletec.db3 in the app's local data folder, which
        /// every repository opens.
        /// </summary>
        public static string DatabasePath
        {
            get
            {
                var basePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return Path.Combine(basePath, DatabaseFilename);
            }
        }

        public const int SyncMins = 2;

        /// <summary>
        /// TripleDES key of the pass QR (16 or 24 bytes), read once from the environment variable
        /// PASS_QR_KEY; the code keeps only a placeholder.
        /// </summary>
        public static readonly string PassQrKey = Environment.GetEnvironmentVariable("PASS_QR_KEY") ?? "ENCRYPTION_KEY_PLACEHOLDER";

        /// <summary>
        /// Ends in a slash so relative route names combined with it keep the last path segment.
        /// Read once from the environment variable BASE_APP_URL, so a run can point it elsewhere.
        /// </summary>
        public static readonly string BaseAppUrl = Environment.GetEnvironmentVariable("BASE_APP_URL") ?? "http://appservices.example/api/";

        public const string NoInternetTitle = "";
        public const string NoInternetText = "";

        public const string exceptionTitle = "";
        public const string exceptionMessage = "";


        public const string NoDataTitle = "";
        public const string NoDataMessage = "No Record Found";

        public const string searchString = "Search";

        /// <summary>
        /// Read at call time from the installed package, which is why this is a method and not a
        /// const.
        /// </summary>
        public static String AppVersion()
        {
            return AppInfo.VersionString;
        }
        public const string ConnectionString = "Endpoint=sb://Briletec.servicebus.windows.net/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<shared-access-key>";
        public const string NotificationHubPath = "BriletecHub";
    }
}
