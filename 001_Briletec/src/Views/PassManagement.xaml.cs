/*
 * Lists the user's current passes and links to pass history, the gate map and pass management.
 * Passes come from the server when online or from the local database when offline, and are held in
 * StaticData.AllPassesForCurrentUser. Only passes that started less than a day ago, or have not
 * started yet, are shown. The first load and pull-to-refresh share LoadPassData, and a tapped pass
 * reaches BoardingPass through StaticData.CurrentPass.
 */
using Briletec.Helper;
using Briletec.Local_Data;
using Briletec.Models;
using Briletec.WebLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briletec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PassManagement : ContentPage
    {
        DbRepository dbrep = new DbRepository();
        /// <summary>
        /// Passes left after the date filter. The search works over this list.
        /// </summary>
        private List<Pass> PassesToDisplay = new List<Pass>();
        public PassManagement()
        {
            InitializeComponent();
            SizeChanged += (sender, args) =>
            {
                // Each label takes 42.5% of the page width, for example 170 units on a 400-unit
                // page. It is recalculated on every size change.
                ManagePassLabel.WidthRequest = (Width) * 0.425;
                passGateMaplabel.WidthRequest = (Width) * 0.425;
            };
            try
            {
                // Both links stay hidden unless the matching preferences are set to true.
                passGateMaplabel.IsVisible = Preferences.Get("isPassGateMap", false);
                ManagePassLabel.IsVisible = Preferences.Get("isManagePass", false);
                MiqaatPassSearchBar.Placeholder = "Search";
            }

            catch (Exception ex)
            {
            }
            // Pull-to-refresh loads the passes as the page's first load does: the date filter is
            // applied again, the list rebound and a failure shown.
            PassListView.RefreshCommand = new Command(async () =>
            {
                await LoadPassData();
                PassListView.EndRefresh();
            });
            LoadPassData();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        private async Task LoadPassData()
        {
            try
            {
                var itsno = Preferences.Get("ITSNo", 0);
                LoadingGrid.IsVisible = true;
                Webservice service = new Webservice();
                // Read up front, but used only on the offline path.
                var PassesToDisplayTemp = await dbrep.GetAllPasses();

                if (PredefinedFunctions.isConnectionAvailable())
                {
                    await LoadPassOnline(itsno, service);
                }
                else
                {
                    // Offline with an empty cache, StaticData.AllPassesForCurrentUser keeps
                    // whatever it held before.
                    if (PassesToDisplayTemp.Count() > 0)
                    {
                        NoPassTxt.IsVisible = false;
                        StaticData.AllPassesForCurrentUser = new List<Pass>();
                        StaticData.AllPassesForCurrentUser = PassesToDisplayTemp;
                        // SyncBal.SyncAllModules is called only on the offline path with a
                        // non-empty cache, after the cached passes are installed.
                        BusinessLayer.SyncBal.SyncAllModules();
                    }
                }
                // A pass stays listed for one day after its start: one that started yesterday at
                // 10:00 is shown today until 10:00. A null start time or a null list throws, which
                // lands in the catch and shows the error alert.
                PassesToDisplay = StaticData.AllPassesForCurrentUser.Where(a => a.MiqaatStartTime.Value.AddDays(1) > DateTime.Now).ToList();
                // When nothing passes the filter, the previous ItemsSource is left in place and
                // the "no pass" text is shown.
                if (PassesToDisplay.Count == 0)
                {
                    NoPassTxt.IsVisible = true;
                }
                else
                {
                    NoPassTxt.IsVisible = false;
                    PassListView.ItemsSource = PassesToDisplay;
                }
                LoadingGrid.IsVisible = false;
            }
            catch (Exception ex)
            {
                ExceptionRepository rep = new ExceptionRepository();
                rep.AddException(ex, "Loading dashboard data outer loop");
                LoadingGrid.IsVisible = false;
                await DisplayAlert("Error", "Unfortunately, an error has occurred, please try again in some time.", "Close");
            }
        }

        private async Task LoadPassOnline(int itsno, Webservice service)
        {
            StaticData.AllPassesForCurrentUser = new List<Pass>();
            // The server's list becomes the shared list before it is written to the local
            // database.
            StaticData.AllPassesForCurrentUser = await service.GetAllPasses(itsno.ToString());
            AddPassesToLocalandDeleteOld(StaticData.AllPassesForCurrentUser);
        }

        private async Task AddPassesToLocalandDeleteOld(List<Pass> allPassesForCurrentUser)
        {
            // One add-or-update call per pass. All are started at once and awaited together.
            List<Task> tasks = new List<Task>();
            foreach (var pass in allPassesForCurrentUser)
            {
                tasks.Add(dbrep.AddorUpdatePasstoDb(pass));
            }
            await Task.WhenAll(tasks);
        }

        private void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var searchtext = MiqaatPassSearchBar.Text.ToLower();
                PassListView.ItemsSource = null;
                PassListView.ItemsSource = PassesToDisplay.Where(a => a.MiqaatName.ToLower().Contains(searchtext)).ToList();
            }
            catch (Exception ex)
            {
                PassListView.ItemsSource = PassesToDisplay;
            }
        }
        private void PassListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // The tapped pass is handed to BoardingPass through static state.
                StaticData.CurrentPass = PassListView.SelectedItem as Pass;
                Navigation.PushModalAsync(new BoardingPass());
            }
            catch (Exception ex)
            {
                ExceptionRepository rep = new ExceptionRepository();
                rep.AddException(ex, "Loading dashboard data outer loop");
            }
        }
        private async void HistoryBtnClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new PassHistory());
        }
        protected override bool OnBackButtonPressed()
        {
            // Back is sent to a fresh Dashboard as the detail of the shared master-detail page.
            // Returning true blocks the default back navigation.
            Page dashboard = (Page)Activator.CreateInstance(typeof(Dashboard));
            var masterdetailpage = StaticData.page;
            var page = new NavigationPage(dashboard) { Title = "Dashboard" };
            page.BarBackgroundColor = Color.White;
            masterdetailpage.Detail = page;
            return true;
        }
        private void ViewGateMap(object sender, EventArgs e)
        {
            Navigation.PushAsync(new PassGate());
        }
        private async void managePassclicked(object sender, EventArgs e)
        {
            try
            {
                // Managing passes needs a connection; offline, only an alert is shown.
                if (PredefinedFunctions.isConnectionAvailable())
                {
                    await Navigation.PushAsync(new ManagePass());
                }
                else
                {
                    await DisplayAlert("Alert", "Unfortunately, You are not connected to the Internet, Please connect to Internet to Manage Pass", "Okay");
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
