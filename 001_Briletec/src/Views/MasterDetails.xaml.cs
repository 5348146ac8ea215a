/*
 * Hosts the side menu and its detail pane. Choosing an entry stores its title in preferences and
 * shows a new instance of its page type inside a NavigationPage, then closes the menu. The Login
 * entry instead clears the login flag, drops the local tables and the stored profile, favourites
 * and ID cards, and returns to a new Login page.
 */
using Briletec.Helper;
using Briletec.Local_Data;
using Briletec.Models;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briletec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetails : MasterDetailPage
    {
        public MasterDetails()
        {
            InitializeComponent();
            MasterPage.ListView.ItemSelected += ListView_ItemSelected;
        }

        /// <summary>
        /// Opens the chosen entry's page as the detail; CommonWebPage reads the entry's title from
        /// "PageURL". The Login entry signs the member out.
        /// </summary>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as MasterDetailsMenuItem;
            if (item == null)
                return;
            // Clearing the selection lets the same entry be chosen again. The handler then runs
            // once more with null, which the check above ignores.
            MasterPage.ListView.SelectedItem = null;
            Preferences.Set("PageURL", item.Title);
            Preferences.Set("PageTitle", item.Title);
            if (item.TargetType == typeof(Login))
            {
                Logout();
                return;
            }
            // TargetType needs a public parameterless constructor; otherwise CreateInstance
            // throws.
            var page = (Page)Activator.CreateInstance(item.TargetType);
            Detail = new NavigationPage(page) { Title = item.Title };
            IsPresented = false;
        }

        private async void Logout()
        {
            Preferences.Set("IsUserLoggedIn", false);
            await new DbRepository().dropAllTables();
            await new ServiceRepository().dropAllTables();
            DataManager<ITSProfile>.Instance.DeleteAll();
            DataManager<DocumentFavouriteModel>.Instance.DeleteAll();
            DataManager<IdCardModel>.Instance.DeleteAll();
            Application.Current.MainPage = new Login();
        }
    }
}
