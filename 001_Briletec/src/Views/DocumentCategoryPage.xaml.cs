/*
 * Lists the documents held in StaticData.SelectedCategoryDocuments. A tap records the chosen
 * document in StaticData and then pushes DocumentDetails, which reads it from there.
 */
using Briletec.Helper;
using Briletec.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briletec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentCategoryPage : ContentPage
    {
        /// <summary>
        /// Lists the documents DocumentLanding chose for the tapped category.
        /// </summary>
        public DocumentCategoryPage()
        {
            InitializeComponent();
            DocumentsList.ItemsSource = StaticData.SelectedCategoryDocuments;
        }

        private async void DocumentsList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var doc = e.Item as DocumentModel;
            // Clearing the selection lets the same row be tapped again, and the tapped item is
            // still available in e.Item.
            DocumentsList.SelectedItem = null;
            StaticData.DocURL = doc.DocumentFileURL;
            StaticData.DocName = doc.DocumentDisplayName;
            StaticData.CurrentSelectedDocument = doc;
            await Navigation.PushAsync(new DocumentDetails());
        }
    }
}
