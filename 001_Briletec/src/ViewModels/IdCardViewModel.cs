/*
 * Builds display records for ID cards by merging each card's images, post and update time with the
 * holder's profile, and keeps them in a list for binding. Every record shares the one QR encoding
 * options object created in the constructor.
 */
using Briletec.Helper;
using Briletec.Models;
using Briletec.WebLayer;
using System.Collections.Generic;
using Xamarin.Forms;
using ZXing.QrCode;
using HijriDate;

namespace Briletec.ViewModels
{
    public class IdCardViewModel
    {
        public List<IdCardsDisplayModel> allCards { get; set; }
        public IdCardViewModel()
        {
            allCards = new List<IdCardsDisplayModel>();
            // One 300 by 100 options instance is made here and handed by reference to each card
            // added later, so changing it changes every card.
            _barcodeOptions = new QrCodeEncodingOptions
            {
                Height = 100,
                Width = 300
            };
        }
        public void addIdCardtoList(IdCardModel idCard,ITSProfile profile)
        {
            allCards.Add(new IdCardsDisplayModel()
            {
                BackImage = idCard.BackImage,
                Designation = idCard.Post,
                FrontImage = idCard.FrontImage,
                Name = profile.Name,
                ProfileImage = profile.ProfilePicture,
                ItsNo = profile.ITSNo.ToString(),
                options = _barcodeOptions,
                LastUpdate = idCard.LastUpdate
            });
        }
        public QrCodeEncodingOptions _barcodeOptions { get; set; }

    }
    public class IdCardsDisplayModel
    {
        public string FrontImage { get; set; }
        public string BackImage { get; set; }
        public string ProfileImage { get; set; }
        public string Name { get; set; }
        public string Designation { get; set; }
        public string ItsNo { get; set; }
        public string LastUpdate { get; set; }
        public QrCodeEncodingOptions options { get; set; }
    }
}
