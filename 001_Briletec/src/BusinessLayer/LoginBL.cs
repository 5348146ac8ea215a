/*
 * Static helpers that move device and contact data between the device, the web service and local
 * storage. StoreDeviceDetailsinSQLite collects platform, model, push token, OS version string, app
 * version and IP address into a DeviceRegistration and hands it to DbRepository, and
 * GetDeviceDetails reads the stored record back. AddMiqaatContacts downloads contacts and upserts
 * them one at a time, and GetmiqaatContacts returns the stored list. Each method creates its own
 * repositories and logs any exception caught in its try block to ExceptionRepository.
 */
using Briletec.Local_Data;
using Briletec.Models;
using Briletec.WebLayer;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Briletec.Helper;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.FirebasePushNotification;

namespace Briletec.BusinessLayer
{
    public static class LoginBL
    {
        public static void StoreDeviceDetailsinSQLite()
        {
            ExceptionRepository expRepo = new ExceptionRepository();
            DbRepository repo = new DbRepository();
            try
            {
                DeviceRegistration deviceDetails = new DeviceRegistration();
                deviceDetails.DeviceOS = DeviceInfo.Platform.ToString();
                deviceDetails.DeviceModel = DeviceInfo.Model.ToString();
                deviceDetails.DeviceAPPUid = CrossFirebasePushNotification.Current.Token;
                // DeviceName is filled with the OS version string, not with a device name.
                deviceDetails.DeviceName = DeviceInfo.VersionString.ToString();
                deviceDetails.AppVersion = Constants.AppVersion();
                // The IP comes from whichever platform implementation of IIPAddressManager is
                // registered with DependencyService.
                deviceDetails.DeviceIP = DependencyService.Get<IIPAddressManager>().GetIPAddress();
                deviceDetails.isActive = true;
                deviceDetails.isBlocked = false;
                repo.AddDeviceInfo(deviceDetails);
            }
            catch (Exception ex)
            {
                expRepo.AddException(ex, "storing device details in sqlite");
            }
        }

        public static Task<DeviceRegistration> GetDeviceDetails()
        {
            ExceptionRepository expRepo = new ExceptionRepository();
            DbRepository repo = new DbRepository();
            try
            {
                // The repository task is returned without being awaited. The catch only sees
                // exceptions thrown while starting the call, and a failure inside the task reaches
                // the caller that awaits it.
                return repo.GetDeviceInfo();
            }
            catch (Exception ex)
            {
                expRepo.AddException(ex, "getting device details");
                // In this case callers get null instead of a task.
                return null;
            }
        }

        /// <summary>
        /// Because this is async void, callers cannot await it and return as soon as the first
        /// await is reached.
        /// </summary>
        public static async void AddMiqaatContacts()
        {
            ExceptionRepository rep = new ExceptionRepository();
            try
            {
                Webservice service = new Webservice();
                var MiqaatContactList = await service.GetMiqaatContacts();
                DbRepository dbrep = new DbRepository();
                foreach (MiqaatContacts contact in MiqaatContactList)
                {
                    // Each upsert is awaited before the next starts, so contacts are written in
                    // list order.
                    await dbrep.AddorUpdateMiqaatContact(contact);
                }
            }
            catch (Exception ex)
            {
                rep.AddException(ex, "getting miqaat details");
            }
        }

        public static Task<List<MiqaatContacts>> GetmiqaatContacts()
        {
            ExceptionRepository expRepo = new ExceptionRepository();
            try
            {
                DbRepository dbRepo = new DbRepository();
                return dbRepo.GetAllContacts();
            }
            catch (Exception ex)
            {
                expRepo.AddException(ex, "getting miqaat details");
                return null;
            }
        }
    }
}
