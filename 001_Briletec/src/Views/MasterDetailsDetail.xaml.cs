/*
 * A Xamarin.Forms page that, when its button is clicked, asks a new Webservice for a string
 * through getip and shows that string in an alert dialog.
 */
using System;

using Xamarin.Forms;
using ZXing;
using System.Net.Http;
using Newtonsoft.Json;
using Briletec.ViewModels;
using Briletec.WebLayer;
using Xamarin.Essentials;
using Plugin.Media.Abstractions;
using Plugin.Media;

namespace Briletec.Views
{
    public partial class MasterDetailsDetail : ContentPage
    {
        public MasterDetailsDetail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Because this handler is async void, its caller cannot await it, and an exception from
        /// getip is not passed back to the control that raised the event.
        /// </summary>
        async void Handle_Clicked(object sender, System.EventArgs e)
        {
            Briletec.WebLayer.Webservice webservice = new Briletec.WebLayer.Webservice();
            var a = await webservice.getip();
            // This runs only after getip completes, and uses its result as the alert's message.
            await this.DisplayAlert("title", a, "oka");
        }

        async void newBtnClick(object sender, EventArgs e)
        {

        }

    }
}
