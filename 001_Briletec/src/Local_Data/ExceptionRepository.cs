/*
 * Keeps two error tables in the app's SQLite database: ExceptionModel rows written by AddException
 * and pushed to the web service by syncExceptions, and ErrorLog rows written by AddDBexception and
 * read back by GetAllExceptions. Each instance opens its own connection and creates both tables
 * before the constructor returns. syncExceptions reads the unsynced ExceptionModel rows, posts
 * them, and on a "Success" reply deletes them through UpdateExceptions. Failures are logged
 * through a fresh ExceptionRepository rather than thrown, and the writing methods are async void,
 * so callers cannot wait for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briletec.Models;
using SQLite;
using Briletec.Helper;
using Briletec.WebLayer;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Briletec.Local_Data
{
    public class ExceptionRepository
    {
        // Ids count up from the start time's ticks, so rows of earlier runs keep theirs.
        static long lastId = DateTime.Now.Ticks;
        /// <summary>
        /// One connection per instance, opened on the shared database path.
        /// </summary>
        SQLiteAsyncConnection _connection;
        public ExceptionRepository()
        {
            _connection = new SQLiteAsyncConnection(Constants.DatabasePath, true);
            // Waits, as DbRepository does, so the tables exist before the first insert.
            _connection.CreateTableAsync<ExceptionModel>().Wait();
            // Created in the constructor, so AddDBexception and GetAllExceptions can use the
            // table.
            _connection.CreateTableAsync<ErrorLog>().Wait();
        }

        /// <summary>
        /// Deletes the listed exceptions after a successful sync. Each one is looked up by Id
        /// first, so any that are already gone are skipped.
        /// </summary>
        public async void UpdateExceptions(List<ExceptionModel> exceptions)
        {
            try
            {
                foreach (var singleexceptionModel in exceptions)
                {
                    var exceptiondatabase = await _connection.Table<ExceptionModel>().Where(a => a.Id == singleexceptionModel.Id).FirstOrDefaultAsync();
                    if (exceptiondatabase != null)
                    {

                        await _connection.DeleteAsync(singleexceptionModel);
                    }
                }
            }
            catch (Exception er)
            {

                // The failure is recorded through a separate instance, as every catch in this
                // class does.
                ExceptionRepository exceptionRepository = new ExceptionRepository();
                exceptionRepository.AddException(er, "Loading dashboard data outer loop");
            }
        }

        /// <summary>
        /// Records an exception as an unsynced ExceptionModel row for syncExceptions to send later.
        /// </summary>
        public async void AddException(Exception ex, string module)
        {
            try
            {
                ExceptionModel complaintModel = new ExceptionModel();
                // The shared counter is advanced atomically, so concurrent calls get distinct ids.
                // When the start ticks are T, the first row gets T+1 and the second T+2.
                complaintModel.Id = System.Threading.Interlocked.Increment(ref lastId);
                // The ITSNo preference, or 0 when it has never been set.
                complaintModel.ITSId = Preferences.Get("ITSNo", 0);
                complaintModel.isSynced = false;
                complaintModel.Module = module;
                complaintModel.Exception = ex.Message;
                // Prefers the inner exception's message, so a wrapped error keeps its underlying
                // cause.
                if (ex.InnerException != null)
                {
                    complaintModel.ExceptionMessage = ex.InnerException.Message;
                }
                else
                {
                    complaintModel.ExceptionMessage = ex.Message;
                }
                complaintModel.CreatedOn = DateTime.Now;
                complaintModel.StackTrace = ex.StackTrace;
                // The insert is started without awaiting, so the method returns before the row is
                // written.
                _connection.InsertAsync(complaintModel);
            }
            catch (Exception er)
            {

                ExceptionRepository exceptionRepository = new ExceptionRepository();
                exceptionRepository.AddException(ex, "Loading dashboard data outer loop");
            }
        }

        /// <summary>
        /// Sends every unsynced ExceptionModel row in one post, then removes those rows when the
        /// reply is exactly "Success".
        /// </summary>
        public async void syncExceptions()
        {
            try
            {
                Webservice service = new Webservice();
                var _exceptions = await _connection.Table<ExceptionModel>().Where(a => a.isSynced == false).ToListAsync();
                // An empty table sends nothing.
                if (_exceptions.Count > 0)
                {
                    var resp = await service.PostErrorLogs(_exceptions);
                    // Any other reply leaves the rows in place, so the next call sends them again.
                    if (resp == "Success")
                    {
                        // The rows are deleted rather than marked synced, and this call is not
                        // awaited.
                        UpdateExceptions(_exceptions);
                    }
                }
            }
            catch (Exception er)
            {

                ExceptionRepository exceptionRepository = new ExceptionRepository();
                exceptionRepository.AddException(er, "Loading dashboard data outer loop");
                // The same error is recorded twice here, under two different module names.
                AddException(er, "Error while syncing exceptions");
            }
        }

        /// <summary>
        /// Inserts a prepared ErrorLog row, such as the one PredefinedFunctions.convertErrorLog
        /// builds.
        /// </summary>
        public async void AddDBexception(ErrorLog error)
        {
            try
            {
                await _connection.InsertAsync(error);
            }
            catch (Exception e)
            {
                ExceptionRepository exceptionRepository = new ExceptionRepository();
                exceptionRepository.AddException(e, "Loading dashboard data outer loop");
            }
        }

        /// <summary>
        /// Despite its name, it returns only ErrorLog rows whose IsSynced is false.
        /// </summary>
        public Task<List<ErrorLog>> GetAllExceptions()
        {
            return _connection.Table<ErrorLog>().Where(a => a.IsSynced == false).ToListAsync();
        }


    }
}
