/*
 * Local SQLite store for menus, device registration, cached images, passes, contacts and
 * notifications, all reached through one SQLiteAsyncConnection opened on Constants.DatabasePath.
 * The add-or-update methods first query by a matching field, then call UpdateAsync, which writes
 * by primary key, or InsertAsync. The replace methods delete the stored rows one at a time before
 * inserting. Most methods catch failures, pass them to ExceptionRepository.AddException with a
 * label, and then return null, 0 or an empty object instead of throwing.
 */
using Briletec.Models;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System.Linq;


namespace Briletec.Local_Data
{
    using Briletec.Helper;
    using System.Threading.Tasks;

    public class DbRepository
    {
        /// <summary>
        /// This single connection is shared by every method. DocumentRepository opens its own
        /// connection on the same path, so both classes work on one database file.
        /// </summary>
        private SQLiteAsyncConnection _connection;

        public DbRepository()
        {

            var databasePath = Constants.DatabasePath;

            // The second argument stores DateTime values as ticks, so times such as Updatedate
            // round-trip exactly and compare as numbers in queries.
            _connection = new SQLiteAsyncConnection(databasePath, true); //  Assignment
            // A failed creation surfaces from Wait as an AggregateException and is logged here.
            // The object is still built, but the tables after the failing one are never created,
            // and later queries on them fail.
            try
            {
                // Waits, as DocumentRepository does, so the tables exist before the first query.
                _connection.CreateTableAsync<tblmobilemenu>().Wait();
                _connection.CreateTableAsync<DeviceRegistration>().Wait();
                _connection.CreateTableAsync<LocalImageModel>().Wait();
                _connection.CreateTableAsync<Pass>().Wait();
                _connection.CreateTableAsync<MiqaatContacts>().Wait();
                _connection.CreateTableAsync<NotificationModel>().Wait();
            }
            catch(Exception Ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(Ex, "Creating local tables");
            }

        }
        

        /// <summary>
        /// Drops every table this repository creates, one after the other.
        /// </summary>
        public async Task dropAllTables()
        {
            // Each drop is awaited before the next one starts. There is no catch, so a failure
            // stops the sequence and reaches the caller with the later tables still present. In
            // this class only the constructor creates these tables, so they stay gone until a new
            // instance is built.
            await _connection.DropTableAsync<tblmobilemenu>();
            await _connection.DropTableAsync<DeviceRegistration>();
            await _connection.DropTableAsync<LocalImageModel>();
           await _connection.DropTableAsync<Pass>();
            await _connection.DropTableAsync<MiqaatContacts>();
            await _connection.DropTableAsync<NotificationModel>();
        }

        /// <summary>
        /// The read task is returned without being awaited, so the catch covers only building the
        /// query. A failure during the read surfaces when the caller awaits the task. When an error
        /// is caught, the result is null, not an empty list.
        /// </summary>
        public Task<List<Pass>> GetAllPasses()
        {
            try
            {
                return _connection.Table<Pass>().ToListAsync();
            }
            catch (Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "GetAllPasses");
                return null;
            }
            
        }

        public Task<List<NotificationModel>> GetAllNotifications()
        {
            // This follows the same pattern as GetAllPasses: the task comes back unawaited, and
            // null is returned only if setting up the query throws.
            try
            {
                return _connection.Table<NotificationModel>().ToListAsync();
            }
            catch (Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "GetAllNotifications");
                return null;
            }

        }

        /// <summary>
        /// Gets all contacts.
        /// </summary>
        /// <returns>Task<List<MiqaatContacts>>.</returns>
        public Task<List<MiqaatContacts>> GetAllContacts()
        {
            // The task is returned unawaited, so only errors raised while building the query reach
            // this catch.
            try
            {
              return _connection.Table<MiqaatContacts>().ToListAsync();
            }
            catch(Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "getallmiqaats");
                return null;
            }
        }
      

        /// <summary>
        /// Adds the or update passto database.
        /// </summary>
        /// <param name="CurrentPass">The current pass.</param>
        /// <returns>Task<System.Int32>.</returns>
        public async Task<int> AddorUpdatePasstoDb(Pass CurrentPass)
        {
            try
            {
                // PassTokenNo is the primary key, so UpdateAsync rewrites the very row found here,
                // using every column of CurrentPass. If the token is stored, the update returns 1;
                // if not, the insert returns 1.
                var pass = await _connection.Table<Pass>().Where(a => a.PassTokenNo == CurrentPass.PassTokenNo).FirstOrDefaultAsync();
                if (pass != null)
                {
                    return await _connection.UpdateAsync(CurrentPass);
                }
                return await _connection.InsertAsync(CurrentPass);
            }
            catch (Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "catname converter");
                // Zero tells the caller the write failed. It is also the count an update matching
                // no row would give.
                return 0;
            }
        }

        /// <summary>
        /// Deletes all notifications.
        /// </summary>
        public async Task DeleteAllNotifications()
        {
            // A delete is started for every row without awaiting each one, and then all are
            // awaited together. There is no catch, so a failure reaches the caller once every task
            // has finished.
            var AllNotifications = await GetAllNotifications();
            var deleteTasks = new List<Task>();
            foreach (var item in AllNotifications)
            {
                deleteTasks.Add(_connection.DeleteAsync(item));
                
            }
            await Task.WhenAll(deleteTasks);
        }


        /// <summary>
        /// Adds the or update notification.
        /// </summary>
        /// <param name="model">The notification.</param>
        /// <returns>Task<System.Int32>.</returns>
        public async Task<int> AddorUpdateNotification(NotificationModel model)
        {
            try
            {
                // Because id is the primary key, the row found here is the same row that
                // UpdateAsync overwrites.
                var book = await _connection.Table<NotificationModel>().Where(a => a.id == model.id).FirstOrDefaultAsync();
                if (book != null)
                {
                    //// If exists then update else insert
                    return await _connection.UpdateAsync(model);
                }
                //// Insert query
                return await _connection.InsertAsync(model);
                
            }
            catch (Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "Add or Update Notification");
                return 0;
            }
        }

        /// <summary>
        /// Replaces the stored notifications with the list passed in.
        /// </summary>
        public async Task AddNewNotifications(List<NotificationModel> model)
        {
            try
            {
                // Stored rows are deleted one at a time, and then the new list is added with
                // InsertAllAsync, which runs as one transaction by default. If that insert fails,
                // for example because two items share an id, the deletes have already happened, so
                // the table is left empty and the error is only logged.
                var notificationlist = await _connection.Table<NotificationModel>().ToListAsync();
                if (notificationlist.Count > 0)
                {
                    foreach (var item in notificationlist)
                    {
                        await _connection.DeleteAsync(item);
                    }
                }
                await _connection.InsertAllAsync(model);
            }
            catch (Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "Add new notifications");
            }
        }

        /// <summary>
        /// Adds the or update miqaat contact.
        /// </summary>
        /// <param name="contact">The contact.</param>
        /// <returns>Task<System.Int32>.</returns>
        public async Task<int> AddorUpdateMiqaatContact(MiqaatContacts contact)
        {
            try
            {
                // Whether the contact exists is decided by ContactNoId. The result is the row
                // count from the write, or 0 after a logged error.
                var book = await _connection.Table<MiqaatContacts>().Where(a => a.ContactNoId == contact.ContactNoId).FirstOrDefaultAsync();
                if (book != null)
                {
                    return await _connection.UpdateAsync(contact);
                }
                //// Insert query
                return await _connection.InsertAsync(contact);
            }
            catch (Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "add or update miqaat");
                return 0;
            }

        }

        /// <summary>
        /// Deletes all passes.
        /// </summary>
        public async Task<int> DeleteAllPasses()
        {
            try
            {
                // Each delete is awaited before the next. The method returns 1 once the loop ends,
                // including when the table was already empty. It returns 0 if the read or any
                // delete throws, and rows deleted before the failure stay deleted.
                var passes = await GetAllPasses();
                foreach (var pass in passes)
                {
                    await _connection.DeleteAsync(pass);
                }
                return 1;
            }
            catch (Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "Loading dashboard data outer loop");
                return 0;
            }
        }
      
        /// <summary>
        /// As with the other getters, the task is returned unawaited, and null comes back only when
        /// building the query throws.
        /// </summary>
        public Task<List<tblmobilemenu>> GetAllMenu()
        {
            ///Getting all contents from Table
            try
            {
                ///Getting all contents from Table
                return _connection.Table<tblmobilemenu>().ToListAsync();
            }
            catch (Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "Loading dashboard data outer loop");
                return null;
            }

        }

        public async Task<List<tblmobilemenu>> GetAllMenuAsync()
        {
            // Awaiting here means a failure during the read, which GetAllMenu's catch never sees,
            // is thrown to this method's caller.
            return await GetAllMenu();
        }

        public Task<int> AddAllMenutoDb(tblmobilemenu Menu)
        {
            // This is a plain insert with no existence check. A row whose MenuId is already stored
            // makes the task fail, and nothing here catches it.
            return _connection.InsertAsync(Menu);
        }

        /// <summary>
        /// Adds the or update menu.
        /// </summary>
        /// <param name="menu">The menu.</param>
        public async Task AddorUpdateMenu(tblmobilemenu menu)
        {
            // Existence is checked by DisplayName, but UpdateAsync writes the row whose MenuId
            // matches menu.MenuId. There is no catch, so errors reach the caller.
            var book = await _connection.Table<tblmobilemenu>().Where(a => a.DisplayName == menu.DisplayName).FirstOrDefaultAsync();
            
            if (book != null)
            {
                //// If exists then update else insert
                await _connection.UpdateAsync(menu);
            }
            else
            {

                //// Insert query
                await _connection.InsertAsync(menu);
            }
        }


        /// <summary>
        /// Deletes all menus from the database.
        /// </summary>
        public async void DeleteAllMenu()
        {
            // Because the method is async void, the caller cannot await it. Control returns at the
            // first await and the deletes finish later, so errors must be caught and logged here,
            // as they cannot reach the caller.
            try
            {
                var menus = await GetAllMenu();
                foreach(var menu in menus)
                {
                    await _connection.DeleteAsync(menu);
                }
            }
            catch (Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "Loading dashboard data outer loop");

            }

        }

        /// <summary>
        /// Adds the device information.
        /// </summary>
        /// <param name="_device">The device.</param>
        public async void AddDeviceInfo(DeviceRegistration _device)
        {
            try
            {
                // The table is kept to one row: every stored registration is deleted first, and
                // then _device is inserted. Being async void, the method may still be running when
                // a following GetDeviceInfo reads, so that read can see the old row.
                var devicesList = await _connection.Table<DeviceRegistration>().ToListAsync();
                if (devicesList.Count != 0)
                {
                    foreach (var item in devicesList)
                    {
                        //// Delete query
                        await _connection.DeleteAsync(item);

                    }
                }
                ////after clearing table add new row
                await _connection.InsertAsync(_device);
            }
            catch (Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "Loading dashboard data outer loop");

            }

        }

        /// <summary>
        /// Gets the device information.
        /// </summary>
        /// <returns>Task<DeviceRegistration>.</returns>
        public async Task<DeviceRegistration> GetDeviceInfo()
        {
            try
            {
                ////Getting all contents from Table
                var Result = await _connection.Table<DeviceRegistration>().ToListAsync();
                // This returns the first stored row, or null when the table is empty.
                // AddDeviceInfo clears the table before each insert.
                return Result.FirstOrDefault();
            }
            catch (Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "Loading dashboard data outer loop");
                return null;
            }
        }


        /// <summary>
        /// Being async void, the write cannot be awaited by the caller. Updatedate is set to the
        /// local time of each save.
        /// </summary>
        public async void AddImagetoDB(string imagename, string base64Data)
        {
            try
            {
                var image = new LocalImageModel();
                image.ImageName = imagename;
                image.Base64String = base64Data;
                image.Updatedate = DateTime.Now;
                // GetImageByImageName never returns null; a missing name gives an empty model
                // whose ImageName is null. On the first save of "logo" this takes the insert
                // branch. A later save of "logo" updates that row's Base64String and Updatedate by
                // primary key.
                var localimage = await GetImageByImageName(imagename);

                if (string.IsNullOrEmpty(localimage.ImageName)) {

                    await _connection.InsertAsync(image);
                } else
                {
                    await _connection.UpdateAsync(image);
                }
                
            }
            catch (Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "Loading dashboard data outer loop");
               

            }
        }

        /// <summary>
        /// Gets a stored image by its name.
        /// </summary>
        /// <param name="imagename">The image name.</param>
        /// <returns>LocalImageModel</returns>
        public async Task<LocalImageModel> GetImageByImageName(string imagename)
        {
            // A missing row and a failed query both give a new LocalImageModel with null fields.
            // Callers therefore test ImageName rather than null, and cannot tell the two cases
            // apart.
            try
            {
                ////Getting all contents from Table
                var Result = await _connection.Table<LocalImageModel>().Where(a => a.ImageName == imagename).FirstOrDefaultAsync();

                if (Result == null)
                {
                    return new LocalImageModel();
                }
                else
                {
                    return Result;
                }

            }
            catch (Exception ex)
            {
                ExceptionRepository ER = new ExceptionRepository();
                ER.AddException(ex, "Loading dashboard data outer loop");
                return new LocalImageModel();
            }
        }
    }
}
