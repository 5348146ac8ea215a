/*
 * Shows the current pass as a QR code, and lets the user resize the code or show and hide a larger
 * profile picture by tapping. The constructor binds a BoardingPassViewModel and builds the QR view
 * from StaticData.CurrentPass, so that pass must be set before the page is created. The close
 * button dismisses the page as a modal.
 */
using Briletec.Helper;
using Briletec.Local_Data;
using Briletec.Models;
using Briletec.ViewModels;
using Briletec.WebLayer;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briletec.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BoardingPass : ContentPage
	{
        ZXing.Net.Mobile.Forms.ZXingBarcodeImageView barcode;
        bool isBarcodeOpen = false;
        bool isProfilePicEnlarged = false;
        DbRepository dbrep = new DbRepository();
		public BoardingPass ()
		{
			InitializeComponent ();
            this.BindingContext = new BoardingPassViewModel();
            loadnewBarcode();
        }
        private void loadnewBarcode()
        {
            try
            {
                // The QR value is MiqaatID and ITSID joined as text with no separator, then
                // encrypted with StaticData.Encrypt and Constants.PassQrKey.
                var Encrypted = StaticData.Encrypt(StaticData.CurrentPass.MiqaatID.ToString() + StaticData.CurrentPass.ITSID.ToString(), Constants.PassQrKey);
                

                barcode = new ZXing.Net.Mobile.Forms.ZXingBarcodeImageView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                barcode.BarcodeFormat = ZXing.BarcodeFormat.QR_CODE;
                barcode.BarcodeOptions.Width = 150;
                barcode.BarcodeOptions.Height = 150;
                barcode.BarcodeValue = Encrypted;
                qrResult.Content = barcode;
            }
            catch (Exception e)
            {
                // A failure while building the code is recorded through ExceptionRepository under
                // the tag "Pass QR", and qrResult keeps its previous content.
                new ExceptionRepository().AddException(e, "Pass QR");
            }
        }
        private async void LoadBarcodeImage()
        {
        }
        private async void Button_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync(true);
        }
        private void Image_Tapped(object sender, EventArgs e)
        {
            // isBarcodeOpen starts false, so the first tap sets the size to 150, the next sets it
            // to 400, and later taps keep alternating.
            if (isBarcodeOpen)
            {
                isBarcodeOpen = false;
                qrResult.HeightRequest = 400;
                qrResult.WidthRequest = 400;
            }
            else
            {
                isBarcodeOpen = true;
                qrResult.HeightRequest = 150;
                qrResult.WidthRequest = 150;
            }

        }
        private void Image_Tapped1(object sender, EventArgs e)
        {
            // ImageGrid and BigProfilePic are always shown or hidden together, following the
            // isProfilePicEnlarged flag.
            if (isProfilePicEnlarged)
            {
                ImageGrid.IsVisible = false;
                BigProfilePic.IsVisible = false;
                isProfilePicEnlarged = false;
            }
            else
            {
                ImageGrid.IsVisible = true;
                BigProfilePic.IsVisible = true;
                isProfilePicEnlarged = true;
            }

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
