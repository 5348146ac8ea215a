/*
 * Static helpers for a connectivity check, for saving an exception as a local ErrorLog row, and
 * for short-date text. ErrorLog is the row shape that ExceptionRepository stores.
 */
using Briletec.Local_Data;
using Briletec.Models;
using Briletec.WebLayer;
using HijriDate;
using Xamarin.Essentials;

namespace Briletec.Helper
{
    public static class PredefinedFunctions
    {
        public static bool isConnectionAvailable()
        {
            // Only full Internet access counts, so constrained or local-only access returns false.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Being async void, callers cannot await it, and the row is saved only after the IP lookup
        /// completes.
        /// </summary>
        public static async void convertErrorLog(System.Exception ex)
        {
            Webservice webservice = new Webservice();
            ExceptionRepository exceptionRepository = new ExceptionRepository();
            ErrorLog log = new ErrorLog();
            log.Message = ex.Message;
            log.ErrorDetail = ex.ToString();

            log.ipAddress = await webservice.getip();
            // Leaving IsSynced false is what lets GetAllExceptions return this row later.
            log.IsSynced = false;
            exceptionRepository.AddDBexception(log);


        }

        public static string ConvertDatetimeToString(System.DateTime dt)
        {
            // Uses the current culture's short-date pattern, for example 3/5/2021 under en-US.
            return dt.ToString("d");
        }
    }

    /// <summary>
    /// Row type of the ErrorLog table that ExceptionRepository creates and fills.
    /// </summary>
    public class ErrorLog
    {
        public string Message { get; set; }
        public string ErrorDetail { get; set; }
        public string ErrorLine { get; set; }
        public string ipAddress { get; set; }
        public bool IsSynced { get; set; }
    }

}
