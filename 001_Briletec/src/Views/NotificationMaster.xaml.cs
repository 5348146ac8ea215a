/*
 * Shows the user's notifications in a searchable list backed by a local database cache. When the
 * page is built, the cached list is read first. It is replaced by the server's list when a
 * connection is present, then written back to the cache and to StaticData.allnotifications.
 * Pull-to-refresh repeats the online part, and a tapped row reaches the details page through
 * StaticData.currentNotification.
 */
using Briletec.Helper;
using Briletec.Models;
using Briletec.WebLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briletec.Local_Data;

namespace Briletec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationMaster : ContentPage
    {
        /// <summary>
        /// The full current list. Both loading paths replace it, and search results are always
        /// taken from it rather than from what is on screen.
        /// </summary>
        List<NotificationModel> notifications = new List<NotificationModel>();
        DbRepository dbrep = new DbRepository();

        public NotificationMaster()
        {
            InitializeComponent();

            NotSearchBar.Placeholder = "Search";
            // Started without being awaited, so the constructor returns while the load is still
            // running behind LoadingGrid.
            LoadNotificationData();
            // Pull-to-refresh replaces the in-memory list, StaticData.allnotifications and the
            // local cache with the server's list, and shows it.
            NotificationsListView.RefreshCommand = new Command(async () =>
            {
                if (PredefinedFunctions.isConnectionAvailable())
                {
                    Webservice service = new Webservice();
                    var itsno = Preferences.Get("ITSNo", 0);
                    var response = await service.GetNotifications(itsno);
                    notifications = response;
                    StaticData.allnotifications = notifications;
                    await dbrep.AddNewNotifications(notifications);
                    NotificationsListView.ItemsSource = notifications;
                }
                // Runs whether or not a refresh happened, so the spinner stops when offline and
                // the previous list stays shown.
                NotificationsListView.EndRefresh();
            });
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override bool OnBackButtonPressed()
        {
            // Back is sent to a fresh Dashboard, set as the detail of the shared master-detail
            // page. Returning true stops the default back navigation.
            Page dashboard = (Page)Activator.CreateInstance(typeof(Dashboard));
            var masterdetailpage = StaticData.page;
            var page = new NavigationPage(dashboard) { Title = "Dashboard" };
            page.BarBackgroundColor = Color.White;
            masterdetailpage.Detail = page;
            return true;
        }
        private async void LoadNotificationData()
        {
            LoadingGrid.IsVisible = true;
            // The cache is read first so that, offline, the page still has the last saved list.
            var notificationstemp = await dbrep.GetAllNotifications();
            notifications = notificationstemp;
            if (PredefinedFunctions.isConnectionAvailable())
            {
                Webservice service = new Webservice();
                var itsno = Preferences.Get("ITSNo", 0);
                var response = await service.GetNotifications(itsno);
                notifications = response;
            }
            StaticData.allnotifications = notifications;
            // The cache is cleared and rebuilt from whichever list was chosen. Offline, it is
            // rewritten with the same items it held.
            dbrep.DeleteAllNotifications();
            foreach (var notif in notifications)
            {
                dbrep.AddorUpdateNotification(notif);
            }
            NotificationsListView.ItemsSource = notifications;
            LoadingGrid.IsVisible = false;

        }

        private void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // A null search text restores the whole list.
                if (NotSearchBar.Text != null)
                {
                    NotificationsListView.ItemsSource = null;
                    // Matches the text case-insensitively against either the message or the
                    // notification type; a missing message or type counts as empty text.
                    NotificationsListView.ItemsSource = notifications.Where(a => (a.message ?? "").ToLower().Contains(NotSearchBar.Text.ToLower()) || (a.NotificationType ?? "").ToLower().Contains(NotSearchBar.Text.ToLower()));
                }
                else
                {
                    NotificationsListView.ItemsSource = notifications;
                }
            }
            catch (Exception ex)
            {
                // Any failure while filtering falls back to the unfiltered list.
                NotificationsListView.ItemsSource = notifications;
            }
        }

        private void Handle_SearchButtonPressed(object sender, EventArgs e)
        {

        }

        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (NotificationsListView.SelectedItem != null)
                {
                    // The tapped notification is handed on through static state, then the
                    // selection is cleared so the row is not left highlighted. Exceptions here are
                    // swallowed.
                    StaticData.currentNotification = NotificationsListView.SelectedItem as NotificationModel;
                    await Navigation.PushAsync(new NotificationDetails());
                    NotificationsListView.SelectedItem = null;
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
