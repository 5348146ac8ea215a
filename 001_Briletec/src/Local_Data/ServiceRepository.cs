/*
 * Stores complaints in the ComplaintModel table of the app's SQLite database, with one connection
 * per instance and the table created in the constructor. Reads return the whole table. Writes
 * either add in bulk with replace-on-id, update or insert each complaint, or delete every row.
 * dropAllTables removes the table itself, so later calls on the same instance have no table until
 * it is created again. Errors are logged through ExceptionRepository and not rethrown, and the
 * async void writers cannot be awaited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briletec.Models;
using Newtonsoft.Json;
using SQLite;
using Briletec.Helper;

namespace Briletec.Local_Data
{
    public class ServiceRepository
    {
        SQLiteAsyncConnection _connection;
        public ServiceRepository()
        {
            var dbPath = Constants.DatabasePath;
            _connection = new SQLiteAsyncConnection(dbPath, true);
            // Waits, as DbRepository does, so the table exists before the first query.
            _connection.CreateTableAsync<ComplaintModel>().Wait();
        }
        /// <summary>
        /// Drops only the ComplaintModel table, including its rows, not the exception tables.
        /// </summary>
        public async Task dropAllTables()
        {
            await _connection.DropTableAsync<ComplaintModel>();
        }

        /// <summary>
        /// Returns every stored complaint in one list.
        /// </summary>
        public async Task<List<ComplaintModel>> GetAllComplaints()
        {
            try
            {
                var complaints = await _connection.Table<ComplaintModel>().ToListAsync();
                return complaints;
            }
            catch (Exception er)
            {

                ExceptionRepository exceptionRepository = new ExceptionRepository();
                exceptionRepository.AddException(er, "Loading dashboard data outer loop");
                // Failure gives null rather than an empty list, so callers must check for it.
                return null;
            }

        }

        /// <summary>
        /// Removes complaints one at a time, so rows deleted before a failure stay deleted.
        /// </summary>
        public async void DeleteAllComplaints()
        {
            try
            {
                var complaints = await GetAllComplaints();
                // A null result from GetAllComplaints throws here, and the catch below logs it.
                foreach (var c in complaints)
                {
                    await _connection.DeleteAsync(c);
                }
            }
            catch (Exception er)
            {              
                ExceptionRepository exceptionRepository = new ExceptionRepository();
                exceptionRepository.AddException(er, "Deleting complaints");
            }

        }


        // to add all complaints
        // will b used to add in bulk
        public async void AddAllComplaints(List<ComplaintModel> Complaints)
        {
            // A failure stops the loop, but complaints already written stay written.
            try
            {
                // Each complaint is inserted, or replaces the row that already has its
                // ComplaintId, so a repeated id keeps the later complaint.
                foreach(var c in Complaints)
                {
                    await _connection.InsertOrReplaceAsync(c);
                }

            }
            catch (Exception er)
            {

                ExceptionRepository exceptionRepository = new ExceptionRepository();
                exceptionRepository.AddException(er, "Loading dashboard data outer loop");
                
            }

        }

        /// <summary>
        /// Upserts each complaint by ComplaintId. With ids 7 and 9 in the list and only 7 stored, 7
        /// is updated and 9 is inserted.
        /// </summary>
        public async void UpdateOrAddComplaints(List<ComplaintModel> complaints)
        {
            try
            {
                foreach (var singleComplaint in complaints)
                    {
                        // Looks for an existing row with the same ComplaintId to decide between
                        // update and insert.
                        var complainstWithSingleId = await _connection.Table<ComplaintModel>().Where(a => a.ComplaintId == singleComplaint.ComplaintId).FirstOrDefaultAsync();
                        if (complainstWithSingleId != null)
                        {
                            await _connection.UpdateAsync(singleComplaint);
                        }
                        else
                        {
                            await _connection.InsertAsync(singleComplaint);
                        }
                    }               
            }
            catch (Exception er)
            {              
                // A failure ends the loop, leaving earlier complaints already written.
                ExceptionRepository exceptionRepository = new ExceptionRepository();
                exceptionRepository.AddException(er, "Updating complaints");
            }
        }
    }
}
