/*
 * Sign-in page. Each time it appears it stores device details in SQLite. The button validates the
 * input and posts it with device details. On a 200 reply it saves the profile row, the ITS number
 * and a logged-in flag. It then loads settings with the saved device id and swaps the main page
 * for a new MasterDetails held in StaticData.page.
 */
using Briletec.BusinessLayer;
using Briletec.Helper;
using Briletec.Local_Data;
using Briletec.Models;
using Briletec.WebLayer;
using Newtonsoft.Json;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briletec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        Webservice service = new Webservice();
        public Login()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            LoginBL.StoreDeviceDetailsinSQLite();
        }

        /// <summary>
        /// On success the member's profile and settings are stored and the menu page replaces the
        /// main page; otherwise the server's message is shown.
        /// </summary>
        async void LoginBtn_Clicked(object sender, EventArgs e)
        {
            // TryParse rejects empty, non-numeric or out-of-range text, such as "12a" or
            // "99999999999", before anything is sent.
            if (!int.TryParse(ITSTxt.Text, out int itsNo) || string.IsNullOrEmpty(PasswordTxt.Text))
            {
                await DisplayAlert("Alert", "Please enter your ITS number and password", "Ok");
                return;
            }
            LoadingGrid.IsVisible = true;
            var request = new LoginRequest { ITSId = itsNo, Password = PasswordTxt.Text, DeviceDetails = await LoginBL.GetDeviceDetails() };
            var response = await service.PostLogin(request);
            if (response.StatusCode == 200)
            {
                // response.Data holds the profile JSON on success and the message to show
                // otherwise.
                DataManager<ITSProfile>.Instance.InsertOrReplace(JsonConvert.DeserializeObject<ITSProfile>(response.Data));
                Preferences.Set("ITSNo", itsNo);
                Preferences.Set("IsUserLoggedIn", true);
                // The device id saved under "my_id" is sent; when none is saved, Guid.Empty goes
                // instead.
                var settings = await service.GetSettings(itsNo, Guid.Parse(Preferences.Get("my_id", Guid.Empty.ToString())));
                StaticData.SaveAllSettings(settings, true);
                // The loading overlay is left up because the whole page is replaced next.
                StaticData.page = new MasterDetails();
                Application.Current.MainPage = StaticData.page;
            }
            else
            {
                LoadingGrid.IsVisible = false;
                await DisplayAlert("Alert", response.Data, "Ok");
            }
        }
    }
}
