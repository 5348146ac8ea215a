/*
 * Shows a landing page of documents. When a connection exists it fetches the list from the web
 * service, replaces the local store with it and publishes it through StaticData; otherwise it
 * falls back to the locally stored list. The list then fills the category list, the featured
 * categories, the featured items and the favourites grid. Favourites are recomputed whenever a
 * "DocumentFavourites" message arrives, by matching stored favourite names against the stored
 * documents. Selections write the chosen document, or the chosen category's documents, into
 * StaticData before pushing DocumentDetails or DocumentCategoryPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briletec.Helper;
using Briletec.Local_Data;
using Briletec.Models;
using Briletec.WebLayer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briletec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentLanding : ContentPage
    {
        /// <summary>
        /// Holds the document list the selection handlers filter. It is replaced by the online
        /// fetch, by the offline read and again by every favourites refresh.
        /// </summary>
        private List<DocumentModel> _documents = new List<DocumentModel>();
        public DocumentLanding()
        {
            InitializeComponent();
            LoadData();
            // Removing any existing subscription for this instance before subscribing keeps one
            // handler per page for this message.
            MessagingCenter.Unsubscribe<string>(this, "DocumentFavourites");
            MessagingCenter.Subscribe<string>(this, "DocumentFavourites", (sender) =>
            {
                // The sender string is ignored, so any message under this key reloads favourites
                // from the local store.
                LoadFavouriteDocuments();
            });
        }

        /// <summary>
        /// Runs as async void from the constructor, so the page appears at once and the loading
        /// grid stays visible until this method finishes.
        /// </summary>
        private async void LoadData()
        {
            LoadingGrid.IsVisible = true;
            if (PredefinedFunctions.isConnectionAvailable())
            {

                // ITSNo is read as an int, is 0 when the preference was never set, and is sent as
                // a string.
                int itsNo = Preferences.Get("ITSNo", 0);
                _documents = await new Webservice().GetDocuments(itsNo.ToString());
                // Rebuilds each item field by field and puts the bundled "book.png" in place of a
                // null or empty DocumentImageURL, so every item has an image to show.
                _documents = _documents.Select(x => new DocumentModel { AudioFileUrl = x.AudioFileUrl, DocumentCategoryName = x.DocumentCategoryName, DocumentDisplayName = x.DocumentDisplayName, DocumentFileURL = x.DocumentFileURL, DocumentImageURL = string.IsNullOrEmpty(x.DocumentImageURL) ? "book.png" : x.DocumentImageURL, DocumentType = x.DocumentType, FeaturedImageUrl = x.FeaturedImageUrl, isaudioavailable = x.isaudioavailable, isFeatured = x.isFeatured, isFeaturedCategory = x.isFeaturedCategory, LastVisitedDatetime = x.LastVisitedDatetime }).ToList();
                // The table is cleared before the insert, so after an online load it holds exactly
                // the fetched list.
                DataManager<DocumentModel>.Instance.DeleteAll();
                DataManager<DocumentModel>.Instance.InsertAll(_documents);
                StaticData.AllDocumentsDownloaded = new List<DocumentModel>();
                StaticData.AllDocumentsDownloaded = _documents;
                LoadDocumentsUIData(_documents);

            }
            else
            {
                // Offline, the last stored list is used; if it is empty an alert is shown and the
                // lists stay unfilled.
                _documents = DataManager<DocumentModel>.Instance.GetAll();
                if (_documents.Count() > 0)
                {
                    LoadDocumentsUIData(_documents);
                }
                else
                {
                    await DisplayAlert("No Internet Connection available", "No internet connection present, please try again once connected", "Close");

                }

            }
            LoadingGrid.IsVisible = false;
        }

        /// <summary>
        /// Fills every view from the _documents field rather than from the argument; both callers
        /// pass that same field, so the two agree.
        /// </summary>
        private void LoadDocumentsUIData(List<DocumentModel> documents)
        {
            List<string> allCategories = new List<string>();
            allCategories.Add("All");
            // "All" comes first, then each distinct category in first-seen order; for example,
            // categories A, B, A give All, A, B.
            allCategories.AddRange(_documents.Select(a => a.DocumentCategoryName).Distinct().ToList());
            CategoriesListView.ItemsSource = allCategories;

            var featuredCategories = _documents.Where(a => a.isFeaturedCategory == true).Select(a => a.DocumentCategoryName).Distinct();
            FeaturedCategoriesCollectionView.ItemsSource = featuredCategories;

            List<DocumentModel> featuredKitaabs = _documents.Where(a => a.isFeatured == true).ToList();
            FeaturedKitaabsCollectionView.ItemsSource = featuredKitaabs;

            // Keeps the first document of each image-URL-and-category pair, so the view gets one
            // DocumentModel per pair. This replaces the string list set above, and the selection
            // handler expects DocumentModel items.
            var dist = _documents.Where(a => a.isFeaturedCategory == true).GroupBy(a => new { imgurl = a.FeaturedImageUrl, catname = a.DocumentCategoryName }).Select(group => group.First())
            .ToList();
            FeaturedCategoriesCollectionView.ItemsSource = dist;
            LoadFavouriteDocuments();
        }

        private void LoadFavouriteDocuments()
        {
            List<DocumentFavouriteModel> allFavouriteDocuments = DataManager<DocumentFavouriteModel>.Instance.GetAll();
            // _documents is reloaded from the local store here, so after this call the handlers
            // work on the stored copy.
            _documents = DataManager<DocumentModel>.Instance.GetAll();
            if (allFavouriteDocuments.Count() > 0)
            {
                // Favourites are matched by display name with a case-sensitive Equals, so every
                // document sharing a favourite's name appears.
                List<DocumentModel> favouriteKitaabs = _documents.Where(a => allFavouriteDocuments.Any(category => category.DocumentName.Equals(a.DocumentDisplayName))).ToList();
                if (favouriteKitaabs.Count() > 0)
                {
                    FavouriteGrid.IsVisible = true;
                    FavouritefKitaabs.ItemsSource = favouriteKitaabs;
                }
                else
                {
                    FavouriteGrid.IsVisible = false;
                }
            }
            else
            {
                FavouriteGrid.IsVisible = false;
            }

        }

        /// <summary>
        /// Back always puts a fresh Dashboard, inside a white NavigationPage, into the
        /// master-detail page's detail, and returns true so the default back navigation does not
        /// run.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            var dashboard = new NavigationPage(new Dashboard())
            {
                BarBackgroundColor = Color.White,
                Title = "Dashboard"
            };
            StaticData.page.Detail = dashboard;
            return true;
        }

        private async void CategoriesListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Items here are strings because this list's source is the category names.
            var selectedCategory = e.CurrentSelection.FirstOrDefault() as string;

            if (!string.IsNullOrEmpty(selectedCategory))
            {
                if (selectedCategory == "All")
                {
                    StaticData.SelectedCategoryDocuments = _documents.ToList();
                }
                else
                {
                    StaticData.SelectedCategoryDocuments = _documents.Where(a => a.DocumentCategoryName == selectedCategory).ToList();
                }
                await Navigation.PushAsync(new DocumentCategoryPage());
                // Clearing the selection lets the same category be tapped again. The event this
                // raises carries no string and stops at the empty check.
                CategoriesListView.SelectedItem = null;



            }
        }

        private async void FeaturedKitaabsCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var doc = e.CurrentSelection.FirstOrDefault() as DocumentModel;
                if (doc != null)
                {

                    // Selections are cleared first so the same document can be picked again. The
                    // event raised by clearing carries no DocumentModel and is skipped by the null
                    // check.
                    FeaturedKitaabsCollectionView.SelectedItem = null;
                    FavouritefKitaabs.SelectedItem = null;
                    StaticData.DocURL = doc.DocumentFileURL;
                    StaticData.DocName = doc.DocumentDisplayName;
                    StaticData.CurrentSelectedDocument = doc;
                    await Navigation.PushAsync(new DocumentDetails());
                }
            }
            catch (Exception x)
            {
                ExceptionRepository Exp_repo = new ExceptionRepository();
                Exp_repo.AddException(x, "Loading dashboard data outer loop");
            }
        }

        private async void FeaturedCategoriesCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Items are the DocumentModel representatives of the grouping above; the chosen one's
            // category name selects the subset.
            var selectedCategory = e.CurrentSelection.FirstOrDefault() as DocumentModel;

            if (selectedCategory != null)
            {
                
                StaticData.SelectedCategoryDocuments = _documents.Where(a => a.DocumentCategoryName == selectedCategory.DocumentCategoryName).ToList();
                await Navigation.PushAsync(new DocumentCategoryPage());
                FeaturedCategoriesCollectionView.SelectedItem = null;



            }
        }
    }
}
