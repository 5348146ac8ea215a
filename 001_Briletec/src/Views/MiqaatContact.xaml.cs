/*
 * Shows a searchable list of contacts fetched when the page is built. Tapping a contact's label
 * either calls the listed number or emails the listed address. The loader fills the contacts
 * field, and the search handler filters that field by name on every keystroke; if filtering
 * throws, the loader runs again. Calling goes through a phone permission check, a confirmation
 * prompt and a platform dialer from the dependency service, while email hands a mailto link to the
 * system.
 */
using Briletec.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Briletec.Helper;
using Briletec.Local_Data;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briletec.WebLayer;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using HijriDate;
using Briletec.BusinessLayer;

namespace Briletec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MiqaatContact : ContentPage
    {
        /// <summary>
        /// Full unfiltered list that search results are built from, so it must keep every contact
        /// even while the ListView shows only a subset.
        /// </summary>
        List<MiqaatContacts> contacts = new List<MiqaatContacts>();
        public MiqaatContact()
        {
            InitializeComponent();
            // Not awaited: the constructor returns at once and the list fills in when the web call
            // completes.
            LoadMiqaatContacts();
        }

        void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection keeps a tapped row from staying highlighted. The extra event
            // raised by this reset finds the selection already null, so no loop results.
            MiqaatContactList.SelectedItem = null;
        }

        async void Handle_Tapped(object sender, System.EventArgs e)
        {
            var label = sender as Label;
            // The label's own text is the number that is dialled and shown in the prompt.
            var no = label.Text;

            // If the permission is missing, an explanation may be shown first and then the
            // permission is requested. The status is replaced only when the request result
            // contains the Phone key; otherwise the earlier status stands.
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Phone);
            if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Phone))
                {
                    await DisplayAlert("Need Permission", "We Require Permission to place this call", "OK");
                }

                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Plugin.Permissions.Abstractions.Permission.Phone });

                //Best practice to always check that the key exists
                if (results.ContainsKey(Plugin.Permissions.Abstractions.Permission.Phone))
                    status = results[Plugin.Permissions.Abstractions.Permission.Phone];
            }

            if (status == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                if (await this.DisplayAlert("Call", "Are you sure you want to call " + no + "?", "Yes", "No"))
                {
                    // If no IDialer implementation is registered, Get returns null and the call is
                    // skipped without any message.
                    DependencyService.Get<IDialer>()?.Dial(no);
                }
            }
            else if (status != Plugin.Permissions.Abstractions.PermissionStatus.Unknown)
            {
                await DisplayAlert("Permission Denied", "Can not continue, try again.", "OK");
            }

        }

        void Handle_Email_tapped(object sender, System.EventArgs e)
        {
            var label = sender as Label;
            var email = label.Text;
            // Builds a mailto URI from the label text and hands it to the platform to open.
            Device.OpenUri(new Uri("mailto:" + email));
        }

        private async void LoadMiqaatContacts()
        {
            try
            {
                Webservice webservice = new Webservice();
                LoadingGrid.IsVisible = true;
                List<MiqaatContacts> list = await webservice.GetMiqaatContacts();
                contacts = list;
                // An empty web result falls back to LoginBL: AddMiqaatContacts is called, a 500 ms
                // pause follows, and the list is then read back through GetmiqaatContacts. A null
                // web result throws on Count and ends in the catch below.
                if (contacts.Count == 0)
                {
                    LoginBL.AddMiqaatContacts();
                    await Task.Delay(500);
                    list = await LoginBL.GetmiqaatContacts();
                    contacts = list;
                    MiqaatContactList.ItemsSource = contacts;
                }
                else
                {
                    MiqaatContactList.ItemsSource = contacts;
                }
                LoadingGrid.IsVisible = false;
            }
            catch (Exception e)
            {
                // On failure the list keeps whatever it showed before; the spinner is hidden and
                // the error logged.
                LoadingGrid.IsVisible = false;
                new ExceptionRepository().AddException(e, "Loading miqaat contacts");
            }
        }

        private void Handle_SearchButtonPressed(object sender, EventArgs e)
        {

        }

        private void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Clearing the source first makes the ListView drop its old rows before the
                // filtered copy is set. For example, typing "ALI" keeps "Ali Husain" and "Murtaza
                // Vali", since both contain "ali" once lower-cased.
                MiqaatContactList.ItemsSource = null;
                // Matching ignores case and works on the person name only; a missing name or
                // search text counts as empty text.
                MiqaatContactList.ItemsSource = contacts.Where(a => (a.ContactPersonName ?? "").ToLower().Contains((MiqaatSearchBar.Text ?? "").ToLower())).ToList();
            }
            catch (Exception)
            {
                // Any filtering failure triggers a full reload, which replaces contacts and shows
                // the whole list, dropping the current filter.
                LoadMiqaatContacts();
            }
        }
    }
}
