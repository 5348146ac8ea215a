/*
 * Keeps document metadata (DocumentModel) and document content (DocumentsLocal) in two tables of
 * the database at Constants.DatabasePath, through this class's own SQLiteAsyncConnection.
 * AddorUpdateDocuments replaces the metadata as a whole, while content rows are added, read and
 * deleted one at a time by DocName. The two tables are linked by DocName matching
 * DocumentDisplayName. The expiry methods read the DocumentExpiry preference and delete metadata
 * that has not been visited recently, together with its content. Every method except the
 * constructor catches errors and passes them to ExceptionRepository.AddException with a label.
 */
using Briletec.Helper;
using Briletec.Models;
using SQLite;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using System.Threading.Tasks;
using System.Linq;

namespace Briletec.Local_Data
{
    public class DocumentRepository
    {
        private SQLiteAsyncConnection _connection;

        public DocumentRepository()
        {

            var databasePath = Constants.DatabasePath;

            // Storing times as ticks, as DbRepository does, makes the LastVisitedDatetime
            // comparison in the expiry queries a numeric one. There is no try here, so a failed
            // table creation is thrown out of the constructor, wrapped in an AggregateException by
            // Wait.
            _connection = new SQLiteAsyncConnection(databasePath, true); //  Assignment
            _connection.CreateTableAsync<DocumentModel>().Wait();
            _connection.CreateTableAsync<DocumentsLocal>().Wait();
        }

        

        /// <summary>
        /// Gets all documents asynchronous.
        /// </summary>
        /// <returns>Task<List<DocumentModel>>.</returns>
        public Task<List<DocumentModel>> GetAllDocumentsAsync()
        {
            // The task is returned unawaited, so the catch sees only errors raised while building
            // the query, and null is returned only in that case.
            try
            {
                ////Getting all contents from Table

                return _connection.Table<DocumentModel>().ToListAsync();
             

            }
            catch (Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "Loading dashboard data outer loop");
                return null;
            }

        }

        /// <summary>
        /// Adds the or update documents.
        /// </summary>
        /// <param name="docs">The docs.</param>
        /// <returns>Task<System.Int32>.</returns>
        public async Task<int> AddorUpdateDocuments(List<DocumentModel> docs)
        {
            
            // The table is emptied with one SQL DELETE, and then docs are inserted in a single
            // transaction, returning the inserted count. The DELETE runs outside that transaction.
            // If the insert fails, for example because two docs share a DocumentDisplayName, which
            // is the key, the table stays empty and 0 is returned.
            try
            {
                ////To delete all before inserting

                await _connection.ExecuteAsync("DELETE FROM DocumentModel");

                ////To insert all
                return await _connection.InsertAllAsync(docs, true);
                
            }
            catch (Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "Saving documents");
                return 0;
            }
            
        }

        /// <summary>
        /// delete all unused documents
        /// </summary>
        public async Task DeleteAllUnusedDocuments()
        {
            try
            {

                // The value is a number of days read from Xamarin.Essentials Preferences,
                // defaulting to 10 when never set. With 10, a document last visited 11 days ago is
                // selected, and one visited 9 days ago is kept.
                var docexpiry = Preferences.Get("DocumentExpiry", 10);
                // Selects documents not visited within the expiry window. The cut-off is worked out
                // here, as SQLite has no AddDays.
                var expiredBefore = DateTime.Now.AddDays(-docexpiry);
                var pendingdocstodelete = await _connection.Table<DocumentModel>().Where(a => a.LastVisitedDatetime < expiredBefore).ToListAsync();
                List< DocumentsLocal> PendingDocumentDetailsTodelete = new List<DocumentsLocal>();
                foreach (var item in pendingdocstodelete)
                {
                    // FirstOrDefaultAsync returns null when no content row exists; only stored
                    // content is deleted.
                    var content = await _connection.Table<DocumentsLocal>().Where(a => a.DocName == item.DocumentDisplayName).FirstOrDefaultAsync();
                    if (content != null)
                        PendingDocumentDetailsTodelete.Add(content); 
                }
                // Content rows were all gathered before this point, so every lookup has finished
                // before any delete starts. Metadata and content deletes are then started together
                // and awaited as one group.
                var deleteTasks = new List<Task>();
                foreach (var item in pendingdocstodelete)
                {
                    deleteTasks.Add(_connection.DeleteAsync(item));

                }
                foreach (var item in PendingDocumentDetailsTodelete)
                {
                    deleteTasks.Add(_connection.DeleteAsync(item));

                }
                // If any delete fails, WhenAll still waits for the rest, and the error is then
                // logged. Rows already deleted stay deleted.
                await Task.WhenAll(deleteTasks);
            }
            catch (Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "Deleting unused documents");
            }
        }

        /// <summary>
        /// delete all unused documents
        /// </summary>
        public async Task DeleteOldDocs_notOpened()
        {
            // This performs the same selection and the same deletions as DeleteAllUnusedDocuments,
            // with the same DocumentExpiry window. Only the logged label differs.
            try
            {
                                
                var docexpiry = Preferences.Get("DocumentExpiry", 10);
                var expiredBefore = DateTime.Now.AddDays(-docexpiry);
                var pendingdocstodelete = await _connection.Table<DocumentModel>().Where(a => a.LastVisitedDatetime < expiredBefore).ToListAsync();
                List<DocumentsLocal> PendingDocumentDetailsTodelete = new List<DocumentsLocal>();
                foreach (var item in pendingdocstodelete)
                {
                    var content = await _connection.Table<DocumentsLocal>().Where(a => a.DocName == item.DocumentDisplayName).FirstOrDefaultAsync();
                    if (content != null)
                        PendingDocumentDetailsTodelete.Add(content);
                }
                var deleteTasks = new List<Task>();
                foreach (var item in pendingdocstodelete)
                {
                    deleteTasks.Add(_connection.DeleteAsync(item));

                }
                foreach (var item in PendingDocumentDetailsTodelete)
                {
                    deleteTasks.Add(_connection.DeleteAsync(item));

                }
                await Task.WhenAll(deleteTasks);
            }
            catch (Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "Deleting expired documents");
            }
        }

        /// <summary>
        /// Stores a document's content; a failed insert is logged.
        /// </summary>
        public async Task AddDocData(DocumentsLocal doc)
        {
            try
            {
                // DocName is the primary key, so inserting a name that is already stored fails.
                // The error is only logged, and the earlier content stays.
                await _connection.InsertAsync(doc);
            }
            catch (Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "Add Document PDF to sqlite Method");
            }

        }


        public async Task DeleteDocData(DocumentsLocal Doc)
        {
            try
            {
                // The delete goes by Doc's DocName primary key, so only that field needs to match
                // a stored row. Errors are logged, not thrown.
                await _connection.DeleteAsync(Doc);
            }
            catch (Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "Document Delete pdf method");
            }
        }

        public async Task<DocumentsLocal> GetDocData(String docName)
        {
            try
            {
                ////Getting all contents from Table
               return await _connection.Table<DocumentsLocal>().Where(a => a.DocName == docName).FirstOrDefaultAsync();
            }
            catch (Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "Loading dashboard data outer loop");
                return new DocumentsLocal();
            }
        }

      




    }
}
