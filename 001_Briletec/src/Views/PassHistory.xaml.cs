/*
 * Lists the current user's past passes from the in-memory StaticData.AllPassesForCurrentUser, with
 * a search by name. It does not read the server or the local database itself.
 */
using Briletec.Models;
using Briletec.WebLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briletec.Helper;
using Briletec.Local_Data;

namespace Briletec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PassHistory : ContentPage
    {
        /// <summary>
        /// Past passes only. The search filters this list.
        /// </summary>
        private List<Pass> PassesToDisplay = new List<Pass>();
        public PassHistory()
        {
            InitializeComponent();
            MiqaatPassSearchBar.Placeholder = "Search";
            LoadPassData();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        private async void LoadPassData()
        {
            try
            {
                // The passes in memory are shown online and offline alike.
                if (StaticData.AllPassesForCurrentUser != null)
                {
                    LoadingGrid.IsVisible = true;
                    Webservice service = new Webservice();
                    // Keeps passes whose start time has passed; a pass with no start time compares
                    // false and is dropped. For example, a start of 09:00 today is kept at 10:00
                    // but not at 08:00.
                    PassesToDisplay = StaticData.AllPassesForCurrentUser.Where(a => a.MiqaatStartTime < DateTime.Now).ToList();
                    // With no past passes, the list is left unbound, so nothing shows.
                    if (PassesToDisplay.Count != 0)
                    {
                        PassListView.ItemsSource = PassesToDisplay;
                    }
                    LoadingGrid.IsVisible = false;
                }
                else
                {
                    LoadingGrid.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionRepository rep = new ExceptionRepository();
                rep.AddException(ex, "Loading dashboard data outer loop");
            }
        }
        private void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // A null search text, or a pass with a null name, throws here, and the catch then
                // shows the full list.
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
            // Tapping only clears the selection; no detail page opens.
            PassListView.SelectedItem = null;
        }
    }
}
