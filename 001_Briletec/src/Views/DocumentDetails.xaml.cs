/*
 * Shows the document chosen earlier and held in StaticData. The page stores the time of the visit
 * on the document's row and shows an audio player when the document has audio. LoadDocument then
 * fetches the PDF and keeps a Base64 copy in DocumentsLocal for offline use. Leaving the page
 * releases the audio view model. The favourite button stores a favourite row and announces the
 * document's name by message.
 */
using Briletec.Helper;
using Briletec.Local_Data;
using Briletec.Models;
using Briletec.ViewModels;
using Briletec.WebLayer;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briletec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentDetails : ContentPage
    {
        public DocumentDetails()
        {
            InitializeComponent();
            Title = StaticData.DocName;
            var doc = StaticData.CurrentSelectedDocument;
            if (doc.isaudioavailable)
            {
                AudioStack.IsVisible = true;
                AudioStack.BindingContext = new DocumentAudioViewModel(doc.AudioFileUrl);
            }
            doc.LastVisitedDatetime = DateTime.Now;
            // InsertOrReplace rewrites the whole stored row from this object, so the saved row
            // carries the new LastVisitedDatetime along with every other field.
            DataManager<DocumentModel>.Instance.InsertOrReplace(doc);
            // LoadDocument is async void, so the constructor returns before the PDF arrives, and
            // any failure is handled inside LoadDocument.
            LoadDocument();
        }

        /// <summary>
        /// Online, the PDF is downloaded and a copy named after the document is kept; offline, that
        /// copy is shown.
        /// </summary>
        private async void LoadDocument()
        {
            LoadingGrid.IsVisible = true;
            var rep = new DocumentRepository();
            try
            {
                // The cached copy, keyed by StaticData.DocName, is read before the connection
                // check so that it can be replaced when online or shown when offline.
                var doc = await rep.GetDocData(StaticData.DocName);
                if (PredefinedFunctions.isConnectionAvailable())
                {
                    var stream = await new Webservice().GetPDFStream(StaticData.DocURL);
                    pdfViewerControl.LoadDocument(stream);
                    // Setting Position needs a seekable stream. Otherwise the exception is logged
                    // by the catch below and no copy is kept, although the viewer already has the
                    // PDF.
                    stream.Position = 0;
                    using (MemoryStream ms = new MemoryStream())
                    {
                        stream.CopyTo(ms);
                        // The kept copy is replaced only once the document has been downloaded.
                        if (ms.Length > 0)
                        {
                            if (doc != null)
                            { await rep.DeleteDocData(doc); }
                            // The Base64 text is about a third larger than the PDF: 300,000 bytes
                            // become 400,000 characters.
                            await rep.AddDocData(new DocumentsLocal() { DocName = StaticData.DocName, DocStream = Convert.ToBase64String(ms.ToArray()), LastUpdatedOn = DateTime.Now });
                        }
                    }
                }
                else if (doc != null)
                {
                    pdfViewerControl.LoadDocument(new MemoryStream(Convert.FromBase64String(doc.DocStream)));
                }
                else
                {
                    await DisplayAlert("No Internet Connection available", "No internet connection present, please try again once connected", "Close");
                }
            }
            catch (Exception ex)
            {
                // Failures are logged, not shown to the user. The loading overlay is still hidden
                // on the next line.
                new ExceptionRepository().AddException(ex, "Loading document");
            }
            LoadingGrid.IsVisible = false;
        }

        /// <summary>
        /// Nothing is pushed over this page, so it disappears when it is left.
        /// </summary>
        protected override void OnDisappearing()
        {
            (AudioStack.BindingContext as DocumentAudioViewModel)?.Release();
            base.OnDisappearing();
        }

        private void FavouriteBtn_Clicked(object sender, EventArgs e)
        {
            var doc = StaticData.CurrentSelectedDocument;
            // InsertOrReplace replaces a row only when a key clashes, so whether a second tap adds
            // another favourite depends on DocumentFavouriteModel's key.
            DataManager<DocumentFavouriteModel>.Instance.InsertOrReplace(new DocumentFavouriteModel { DocumentName = doc.DocumentDisplayName, DocumentCategoryName = doc.DocumentCategoryName, isFeatured = doc.isFeatured == true });
            MessagingCenter.Send(doc.DocumentDisplayName, "DocumentFavourites");
        }
    }
}
