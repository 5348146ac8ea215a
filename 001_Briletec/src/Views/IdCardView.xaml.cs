/*
 * Fetches the member's ID cards from the web service for the ITS number in preferences. Each card
 * is added with the stored profile to a view model, and the page is bound only after all are
 * added. Back returns to the Dashboard.
 */
using Briletec.Helper;
using Briletec.ViewModels;
using Briletec.WebLayer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briletec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IdCardView : ContentPage
    {
        public IdCardView()
        {
            InitializeComponent();
            LoadCards();
        }

        private async void LoadCards()
        {
            var model = new IdCardViewModel();
            // An ITS number that was never saved reads as 0.
            foreach (var card in await new Webservice().GetMyIdCards(Preferences.Get("ITSNo", 0)))
                model.addIdCardtoList(card, StaticData.UserProfile);
            BindingContext = model;
        }

        protected override bool OnBackButtonPressed()
        {
            StaticData.page.Detail = new NavigationPage(new Dashboard()) { Title = "Dashboard", BarBackgroundColor = Color.White };
            return true;
        }
    }
}
