/*
 * Fetches the service requests for the ITS number stored in preferences and shows them in a list
 * that can be filtered by status. LoadComplaints keeps the fetched list in
 * StaticData.AllComplaints and saves it to a local repository. Every filter button and OnAppearing
 * build their lists from StaticData.AllComplaints, pairing each list with a button style. Tapping
 * a row stores the complaint and a numeric status in StaticData for SRDetail. The back button
 * swaps the Dashboard page into the detail area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briletec.WebLayer;
using Briletec.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briletec.Helper;
using Xamarin.Essentials;
using Briletec.Local_Data;

namespace Briletec.Views
{
    public partial class ServiceRequestDashboard : ContentPage
    {
        /// <summary>
        /// One Webservice instance serves every load, including each pull-to-refresh.
        /// </summary>
        Webservice service = new Webservice();

        public ServiceRequestDashboard()
        {
            InitializeComponent();
            // With the flag cleared, the first OnAppearing skips its first block and only runs the
            // shared "In Progress" path.
            StaticData.isFromAddPage = false;
            MakeCompletedButtonActive();
            LoadComplaints();

            // Pull-to-refresh fetches the list again, replaces StaticData.AllComplaints and resets
            // the filter to "In Progress".
            RequestsListBox.RefreshCommand = new Command(async () =>
            {
                // EndRefresh runs once the data has been reloaded.
                await LoadComplaints();

                RequestsListBox.EndRefresh();
            });
        }

        /// <summary>
        /// Gives AllBtn the accent background with white text and resets the other two buttons to
        /// white; ClosedBtn gets a lighter grey text here than in the other styling methods.
        /// </summary>
        private void MakeAllButtonActive()
        {
            AllBtn.BackgroundColor = Color.FromHex("#a27220");
            AllBtn.TextColor = Color.White;
            CompletedBtn.BackgroundColor = Color.White;
            ClosedBtn.BackgroundColor = Color.White;
            CompletedBtn.TextColor = Color.FromHex("#5e5e5e");
            ClosedBtn.TextColor = Color.FromHex("#A9A9A9");

        }

        /// <summary>
        /// Called by the Active filter; it gives CompletedBtn the accent background and sets the
        /// same grey text on all three buttons.
        /// </summary>
        private void MakeActiveButtonActive()
        {
            AllBtn.BackgroundColor = Color.White;
            CompletedBtn.BackgroundColor = Color.FromHex("#a27220");
            ClosedBtn.BackgroundColor = Color.White;
            AllBtn.TextColor = Color.FromHex("#5e5e5e");
            CompletedBtn.TextColor = Color.FromHex("#5e5e5e");
            ClosedBtn.TextColor = Color.FromHex("#5e5e5e");
        }

        private void MakeCompletedButtonActive()
        {
            CompletedBtn.BackgroundColor = Color.FromHex("#a27220");
            CompletedBtn.TextColor = Color.White;
            AllBtn.BackgroundColor = Color.White;
            AllBtn.TextColor = Color.FromHex("#5e5e5e");
            ClosedBtn.BackgroundColor = Color.White;
            ClosedBtn.TextColor = Color.FromHex("#5e5e5e");
        }

        private void MakeClosedButtonActive()
        {
            ClosedBtn.BackgroundColor = Color.FromHex("#a27220");
            ClosedBtn.TextColor = Color.White;
            AllBtn.BackgroundColor = Color.White;
            AllBtn.TextColor = Color.FromHex("#5e5e5e");
            CompletedBtn.BackgroundColor = Color.White;
            CompletedBtn.TextColor = Color.FromHex("#5e5e5e");

        }

        /// <summary>
        /// Instead of popping the stack, a new Dashboard is wrapped in a NavigationPage and set as
        /// the Detail of StaticData.page; returning true stops the default back handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            var objCasePortalHome = typeof(Dashboard);
            var page2 = (Page)Activator.CreateInstance(objCasePortalHome);
            StaticData.page.Detail = new NavigationPage(page2) { Title = "Dashboard", BarBackgroundColor = Color.White };

            return true;
        }

        /// <summary>
        /// The constructor does not wait for it, so the list fills later; pull-to-refresh awaits
        /// it.
        /// </summary>
        private async Task LoadComplaints()
        {
            LoadingGrid.IsVisible = true;
            // When no ITS number is stored, this falls back to 0, and that value is sent to the
            // service.
            var ITS = Preferences.Get("ITSNo", 0);
            var serviceRequestsList = await service.GetComplaintsbyITS(ITS);
            // The new empty list is replaced at once by the fetched result, so AllComplaints ends
            // up as the service's list.
            StaticData.AllComplaints = new List<ComplaintModel>();
            StaticData.AllComplaints = serviceRequestsList;

            // The view shows only "In Progress" items, with the Completed button highlighted to
            // match.
            MakeCompletedButtonActive();
            RequestsListBox.ItemsSource = StaticData.AllComplaints
                                                     .Where(a => a.ComplaintStatus == "In Progress").ToList();

            // The local repository is updated only after the list is shown, from the same fetched
            // list.
            ServiceRepository repo = new ServiceRepository();
            repo.UpdateOrAddComplaints(serviceRequestsList);
            LoadingGrid.IsVisible = false;
        }

        void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The handler reads SelectedItem and then clears it, so the row does not stay
            // highlighted and a second tap on the same row fires again.
            var currentitem = RequestsListBox.SelectedItem as ComplaintModel;
            StaticData.currentComplaint = currentitem;
            // SRDetail gets the status as a number from getComplaintStatus instead of as text.
            StaticData.complaintStatus = getComplaintStatus(currentitem.ComplaintStatus);
            RequestsListBox.SelectedItem = null;
            Navigation.PushAsync(new SRDetail());

        }

        /// <summary>
        /// Every appearance, including the return from SRAddPage or SRDetail, re-applies the "In
        /// Progress" filter and highlights its button, so a previously chosen filter is not kept.
        /// The list stays empty while no complaints are loaded yet.
        /// </summary>
        protected override void OnAppearing()
        {
            if (StaticData.isFromAddPage)
            {
                // Each ItemsSource is set to null before the new filtered list is assigned, which
                // clears the list first.
                RequestsListBox.ItemsSource = null;
                RequestsListBox.ItemsSource = StaticData.AllComplaints
                                                     .Where(a => a.ComplaintStatus == "In Progress").ToList();
                StaticData.isFromAddPage = true;
            }

            MakeCompletedButtonActive();
            RequestsListBox.ItemsSource = null;
            RequestsListBox.ItemsSource = StaticData.AllComplaints?
                                                     .Where(a => a.ComplaintStatus == "In Progress").ToList();
            base.OnAppearing();
        }

        /// <summary>
        /// Turns status text into a number: Open 0, Active 1, In Progress 2, Closed 3. Any other
        /// text, or null, falls to the default, so "Pending" gives 0, the same as Open.
        /// </summary>
        private int getComplaintStatus(string complaintStatus)
        {
            int retValue = 0;
            switch (complaintStatus)
            {
                case "Open":
                    retValue = 0;
                    break;

                case "Active":
                    retValue = 1;
                    break;

                case "In Progress":
                    retValue = 2;
                    break;

                case "Closed":
                    retValue = 3;
                    break;

                default:
                    retValue = 0;
                    break;

            }

            return retValue;
        }

        async void AddService(object sender, System.EventArgs e)
        {
            // A request can be added only when online. When offline, the alert shows the message
            // stored under FeedbackMessage, or the built-in text if none is stored.
            if (PredefinedFunctions.isConnectionAvailable())
            {
                await Navigation.PushAsync(new SRAddPage());

            }
            else
            {
                var message = Preferences.Get("FeedbackMessage", "Please connect to internet to add  a service request");
                await DisplayAlert("No Connection", message, "okay");

            }


        }

        /// <summary>
        /// The Completed button shows items whose status is "In Progress", the same filter used on
        /// load and on appearing.
        /// </summary>
        void CompletedBtn_clicked(object sender, System.EventArgs e)
        {
            MakeCompletedButtonActive();
            RequestsListBox.ItemsSource = null;
            RequestsListBox.ItemsSource = StaticData.AllComplaints.Where(a => a.ComplaintStatus == "In Progress").ToList();

        }

        void AllBtn_Clicked(object sender, System.EventArgs e)
        {
            MakeAllButtonActive();
            RequestsListBox.ItemsSource = null;
            // Binds StaticData.AllComplaints directly, with no filtering or ToList.
            RequestsListBox.ItemsSource = StaticData.AllComplaints;
        }

        void ActiveBtn_Clicked(object sender, System.EventArgs e)
        {
            MakeActiveButtonActive();
            RequestsListBox.ItemsSource = null;
            // The Active filter keeps both "Active" and "Open" statuses.
            RequestsListBox.ItemsSource = StaticData.AllComplaints.Where(a => a.ComplaintStatus == "Active"
                                                                                 || a.ComplaintStatus == "Open").ToList();
        }

        void ClosedBtnGrid_clicked(object sender, System.EventArgs e)
        {
            MakeClosedButtonActive();
            RequestsListBox.ItemsSource = null;
            // Only the exact status text "Closed" matches this filter.
            RequestsListBox.ItemsSource = StaticData.AllComplaints.Where(a => a.ComplaintStatus == "Closed").ToList();
        }
    }
}
