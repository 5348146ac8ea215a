/*
 * Refreshes local data from the web service for the ITS number stored in Preferences under
 * "ITSNo", which is 0 when that key is absent. SyncAllModules starts the notification, exception,
 * menu, pass and document syncs without awaiting them. Notifications and passes are stored one
 * item at a time. Menu items are all started at once and then awaited together. Documents go to
 * DocumentRepository as a single list. Only SyncNotifications and SyncMobileMenu catch and log
 * their own exceptions.
 */
using System;
using System.Collections.Generic;
using Briletec.Local_Data;
using Briletec.Models;
using Briletec.WebLayer;
using Xamarin.Essentials;

namespace Briletec.BusinessLayer
{
    public static class SyncBal
    {
        public static async void SyncAllModules()
        {
            // None of these calls is awaited. Each async void method runs until its first await
            // and then returns, so the five syncs overlap and can finish in any order.
            SyncNotifications();
            syncExceptions();
            SyncMobileMenu();
            SyncPasses();
            SyncDocs();
        }

        private static async void SyncNotifications()
        {
            try
            {
                Webservice service = new Webservice();
                DbRepository dbrep = new DbRepository();
                // If no ITS number has been saved, the default of 0 is sent to the service.
                var ITS = Preferences.Get("ITSNo", 0);
                var NotificationDetails = await service.GetNotifications(ITS);
                foreach (NotificationModel details in NotificationDetails)
                {
                    await dbrep.AddorUpdateNotification(details);
                }
            }
            catch (Exception ex)
            {
                new ExceptionRepository().AddException(ex, "SyncNotifications");
            }
        }       

        private static void syncExceptions()
        {
            ExceptionRepository expRepo = new ExceptionRepository();
            expRepo.syncExceptions();
        }

        public static async void SyncMobileMenu()
        {
            try
            {
                Webservice service = new Webservice();
                DbRepository dbrep = new DbRepository();
                var ITS = Preferences.Get("ITSNo", 0);
                var MenuDetails = await service.GetFullMenu(ITS);
                List<System.Threading.Tasks.Task> taskArray = new List<System.Threading.Tasks.Task>();
                foreach (tblmobilemenu details in MenuDetails)
                {
                    // Every upsert is started without being awaited, so writes for all menu items
                    // are in progress at the same time.
                    taskArray.Add(dbrep.AddorUpdateMenu(details));
                }

                // This waits until every upsert has finished. If any of them faulted, the
                // exception is rethrown here and logged by the catch below.
                await System.Threading.Tasks.Task.WhenAll(taskArray);
            }
            catch (Exception ex)
            {
                new ExceptionRepository().AddException(ex, "SyncMobileMenu");
            }
        }

        public static async void SyncPasses()
        {
            Webservice service = new Webservice();
            DbRepository dbrep = new DbRepository();
            var ITS = Preferences.Get("ITSNo", 0);
            // Passes and documents send the ITS number as a string, while notifications and the
            // menu send it as an int.
            var passDetails = await service.GetAllPasses(ITS.ToString());
            foreach (Pass details in passDetails)
            {
                await dbrep.AddorUpdatePasstoDb(details);
            }
        }
        public static async void SyncDocs()
        {
            Webservice service = new Webservice();
            DocumentRepository dbrep = new DocumentRepository();
            var ITS = Preferences.Get("ITSNo", 0);
            var docs = await service.GetDocuments(ITS.ToString());
            // The whole document list is handed over in one call rather than item by item.
            await dbrep.AddorUpdateDocuments(docs);
        }
    }
}
