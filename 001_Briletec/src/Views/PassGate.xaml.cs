using Briletec.Helper;
using Briletec.WebLayer;
using System;
using System.Collections.Generic;
using System.IO;
using Briletec.Local_Data;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briletec.Models;

namespace Briletec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PassGate : ContentPage
    {
        Webservice service = new Webservice();
        public PassGate()
        {
            InitializeComponent();
            loadGate();
        }
        /// <summary>
        /// When online, the map is downloaded and replaces the stored copy. If no URL is configured
        /// or the download fails, the stored copy is kept for offline use.
        /// </summary>
        private async void loadGate()
        {
            LoadingGrid.IsVisible = true;
            var rep = new DocumentRepository();
            try
            {
                if (PredefinedFunctions.isConnectionAvailable())
                {
                    var doc = await rep.GetDocData("passgateladies");
                    var url = Preferences.Get("GateMapPassURL", "briletec");
                    // "briletec" is the default returned when the preference is unset, so it is
                    // treated as "no URL configured".
                    if (url.Equals("briletec"))
                    {
                        await DisplayAlert("Alert", "Gate Map not available at this moment", "Ok");
                    }
                    else
                    {
                        var stream = await service.GetPDFStream(url);
                        pdfViewerControl.LoadDocument(stream);
                        // The viewer has already read the stream, so it is rewound before being
                        // copied for the base64 copy saved under "passgateladies".
                        stream.Position = 0;
                        var Base64String = "";
                        using (MemoryStream ms = new MemoryStream())
                        {
                            stream.CopyTo(ms);
                            Base64String = Convert.ToBase64String(ms.ToArray());
                        }
                        // The stored copy is replaced only once a new map has been downloaded.
                        if (Base64String != "")
                        {
                            if (doc != null)
                            { await rep.DeleteDocData(doc); }
                            await rep.AddDocData(new DocumentsLocal() { DocName = "passgateladies", DocStream = Base64String, LastUpdatedOn = DateTime.Now });
                        }
                    }
                    LoadingGrid.IsVisible = false;
                }
                else
                {
                    // When offline and nothing is stored, the person is told to connect.
                    var doc = await rep.GetDocData("passgateladies");
                    if (doc != null)
                    {
                        MemoryStream ms = new MemoryStream(Convert.FromBase64String(doc.DocStream));
                        pdfViewerControl.LoadDocument(ms);
                        LoadingGrid.IsVisible = false;
                    }
                    else
                    {
                        LoadingGrid.IsVisible = false;
                        await DisplayAlert("No Internet Connection available", "No internet connection present, please try again once connected", "Close");
                    }
                }
            }
            catch (Exception ex)
            {
                LoadingGrid.IsVisible = false;
                new ExceptionRepository().AddException(ex, "Loading gate map");
            }
        }
    }
}
