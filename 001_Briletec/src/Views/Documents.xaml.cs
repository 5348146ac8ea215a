/*
 * Lists documents grouped by category, with a search filter. On construction it purges old
 * unopened documents, shows the stored documents at once and then, if internet access is reported,
 * fetches the list from the web service, saves it and regroups the view. Pull-to-refresh repeats
 * the same online fetch. Grouping turns a flat list into groupingdocmodel collections keyed by
 * category, and search filters the cached _documents by display name before regrouping. Tapping an
 * item stores it in StaticData and opens DocumentDetails.
 */
using Briletec.Helper;
using Briletec.Local_Data;
using Briletec.Models;
using Briletec.WebLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briletec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Documents : ContentPage
    {
        DocumentRepository Doc_rep = new DocumentRepository();
        /// <summary>
        /// The latest list, from the store or from the service; searching and grouping always start
        /// from it.
        /// </summary>
        List<DocumentModel> _documents;
        ObservableCollection<groupingdocmodel> AllDocuments;
        Webservice service = new Webservice();
        public Documents()
        {
            InitializeComponent();

            docSearchBar.Placeholder = "Search";

            LoadAllDocuments();
            // Refresh only runs the online fetch. LoadDocsOnline catches its own exceptions, so
            // EndRefresh is reached and the spinner stops even when the fetch fails.
            documentsListView.RefreshCommand = new Command(async () =>
            {
                int itsNo = Convert.ToInt32(Preferences.Get("ITSNo", 0));
                await LoadDocsOnline(itsNo);
                documentsListView.EndRefresh();
            });

        }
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
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }



        private async Task LoadAllDocuments()
        {
            try
            {
                LoadingGrid.IsVisible = true;
                try
                {
                    // The purge runs on a thread-pool thread, and its failure is logged on its
                    // own, so loading continues with whatever documents remain.
                    await Task.Run(async () =>
                    {
                        await Doc_rep.DeleteOldDocs_notOpened();
                    });
                }
                catch (Exception ex)
                {
                    ExceptionRepository Exp_repo = new ExceptionRepository();
                    Exp_repo.AddException(ex, "OldDocsDelete");
                }

                Doc_rep = new DocumentRepository();

                // Stored documents are bound before any network call, so the list is not empty
                // while the fetch runs.
                _documents = await Doc_rep.GetAllDocumentsAsync();

                AllDocuments = getgroupedListData(_documents);

                documentsListView.ItemsSource = AllDocuments;

                if (Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                {
                    // ITSNo is 0 when the preference was never set.
                    int itsNo = Convert.ToInt32(Preferences.Get("ITSNo", 0));
                    await LoadDocsOnline(itsNo);
                }
                else
                {
                    _documents = await Doc_rep.GetAllDocumentsAsync();
                    AllDocuments = getgroupedListData(_documents);
                    documentsListView.ItemsSource = AllDocuments;
                }
                LoadingGrid.IsVisible = false;
            }
            catch (Exception ex)
            {
                ExceptionRepository Exp_repo = new ExceptionRepository();
                Exp_repo.AddException(ex, "Documents Module homepage");
                LoadingGrid.IsVisible = false;
                await DisplayAlert("Error", "Unfortunately, an error has occurred, please try again in some time.", "Close");
            }



        }

        private async Task LoadDocsOnline(int itsNo)
        {
            try
            {
                var documents = await service.GetDocuments(itsNo.ToString());
                // An empty result leaves the current list, the store and the view unchanged.
                if (documents.Count > 0)
                {
                    _documents = documents;
                    // The fetched list is saved before the view is rebound, and
                    // DeleteAllUnusedDocuments runs only after the new list is shown.
                    await Doc_rep.AddorUpdateDocuments(_documents);
                    AllDocuments = getgroupedListData(_documents);
                    // Clearing ItemsSource first resets the list view's binding before the new
                    // collection is assigned.
                    documentsListView.ItemsSource = null;
                    documentsListView.ItemsSource = AllDocuments;
                    await Doc_rep.DeleteAllUnusedDocuments();
                }
            }
            catch (Exception ex)
            {
                ExceptionRepository Exp_repo = new ExceptionRepository();
                Exp_repo.AddException(ex, "Loading documents online");
            }
        }

        /// <summary>
        /// Each distinct category becomes one group, in first-seen order. ShortName is the first
        /// character of the name, or empty for a null or empty name. For example, categories Books,
        /// Audio, Books give group B holding both Books items, then group A.
        /// </summary>
        private ObservableCollection<groupingdocmodel> getgroupedListData(List<DocumentModel> documents)
        {
            var dt = documents.Select(x => x.DocumentCategoryName).Distinct();

            ObservableCollection<groupingdocmodel> collection = new ObservableCollection<groupingdocmodel>();
                        
            foreach (var item in dt)
            {
                groupingdocmodel docm = new groupingdocmodel()
                {
                    ShortName = string.IsNullOrEmpty(item) ? "" : item.Substring(0, 1),
                    LongName = item,
                };

                // The whole list is scanned once per category, so the work grows with categories
                // times documents.
                foreach (var a in documents.Where(a => a.DocumentCategoryName == item).ToList())
                {
                    docm.Add(a);
                }
                collection.Add(docm);

            }
            return collection;
        }


        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {

            try
            {
                // Reads the list view's SelectedItem rather than the tapped item; any exception in
                // this block is logged.
                DocumentModel doc = documentsListView.SelectedItem as DocumentModel;

                StaticData.DocURL = doc.DocumentFileURL;
                StaticData.DocName = doc.DocumentDisplayName;
                StaticData.CurrentSelectedDocument = doc;
                await Navigation.PushAsync(new DocumentDetails());



            }
            catch (Exception x)
            {
                ExceptionRepository Exp_repo = new ExceptionRepository();
                Exp_repo.AddException(x, "Loading dashboard data outer loop");
            }


        }

        private void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {

            try
            {
                // Matching is case-insensitive because both sides are lowered. A null Text passes
                // this check and throws on ToLower, and the catch then shows the full list.
                if (docSearchBar.Text != "")
                {
                    List<DocumentModel> beforegroup = _documents.Where(a => a.DocumentDisplayName.ToLower().Contains(docSearchBar.Text.ToLower())).ToList();
                    documentsListView.ItemsSource = getgroupedListData(beforegroup);

                }
                else
                {
                    List<DocumentModel> beforegroup = _documents;
                    documentsListView.ItemsSource = getgroupedListData(beforegroup);
                }
            }
            catch (Exception)
            {
                List<DocumentModel> beforegroup = _documents;
                documentsListView.ItemsSource = getgroupedListData(beforegroup);
            }

        }

        /// <summary>
        /// A collection that keeps a key and copies the given items in order. Items are added to
        /// Items directly, so no collection-changed events are raised while it is filled.
        /// </summary>
        public class Grouping<K, T> : ObservableCollection<T>
        {
            public K Key { get; private set; }

            public Grouping(K key, IEnumerable<T> items)
            {
                Key = key;
                foreach (var item in items)
                {
                    this.Items.Add(item);
                }
            }
        }
    }
}
