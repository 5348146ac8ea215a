/*
 * Builds a fixed snapshot of the current user's boarding pass for display. The constructor copies
 * values from the shared StaticData.UserProfile and StaticData.CurrentPass into plain properties,
 * so both must be filled before the view model is created. Text flags on the pass become display
 * strings, such as a Hadya ITS number or " - ", and a child count shown as " +N". The profile
 * picture is a cached remote image, with a bundled image used when the address can't be turned
 * into a Uri.
 */
using Briletec.Helper;
using Briletec.Local_Data;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Briletec.ViewModels
{
    public class BoardingPassViewModel
    {
        public BoardingPassViewModel()
        {
            LoadPassData();
        }

        private void LoadPassData()
        {
            Name = StaticData.UserProfile.Name;

            ITSId = StaticData.CurrentPass.ITSID;
            // The start time is turned into text and parsed back with the current culture. Text
            // that won't parse throws here, outside the try, and the exception escapes the
            // constructor.
            MiqaatDate = DateTime.Parse(StaticData.CurrentPass.MiqaatStartTime.ToString());
            VenueName = StaticData.CurrentPass.Venue;
            Gate = StaticData.CurrentPass.Gate;
            Block = StaticData.CurrentPass.Block;
            Seat = StaticData.CurrentPass.Seat;
            try
            {
                // ProfilePicture must be an absolute URI. A null or relative value makes the Uri
                // constructor throw, and the catch then uses the bundled picuser.png. The remote
                // image is cached for 30 hours.
                ProfilePictureUrl = new UriImageSource()
                {
                    Uri = new Uri(StaticData.UserProfile.ProfilePicture),
                    CacheValidity = new TimeSpan(30, 0, 0),
                    CachingEnabled = true
                };

            }
            catch (Exception e)
            {
                ProfilePictureUrl = Device.RuntimePlatform == "Android" ? ImageSource.FromFile("picuser.png") : ImageSource.FromFile("picuser.png");

            }

            DbRepository dbRepository = new DbRepository();

            // The label is prefixed here, so the view shows the label and the value as one string.
            HifzStatus = "Hifz Status : " + StaticData.UserProfile.HifzStatus;
            LastSyncDateTime = StaticData.CurrentPass.LastSyncDateTime.ToString();
            miqaatname = StaticData.CurrentPass.MiqaatName;
            // IsHadya is text. bool.Parse accepts True or False in any letter case and throws on
            // anything else, including null, and that exception escapes the constructor.
            if (bool.Parse(StaticData.CurrentPass.IsHadya))
            {
                isHadiya = true;
                hadiyaITS = StaticData.CurrentPass.HadyaITSNo;
            }
            else
            {
                isHadiya = false;
                hadiyaITS = " - ";
            }
            // Only the text "0" or a single space means no children. For example, ChildCnt "2"
            // gives childcount " +2".
            if (StaticData.CurrentPass.ChildCnt != "0" && StaticData.CurrentPass.ChildCnt != " ")
            {
                isChild = true;
                childcount = " +" + StaticData.CurrentPass.ChildCnt;
                // The child ITS text falls back to an empty string when CHILDCOUNT is null.
                childIts = StaticData.CurrentPass.CHILDCOUNT ?? "";
            }
            else
            {
                isChild = false;
                // String concatenation treats a null CHILDCOUNT as empty, so childcount is then
                // just "0".
                childcount = "0" + StaticData.CurrentPass.CHILDCOUNT;
            }
        }

        /// <summary>
        /// These are auto-properties without change notification, so bindings see the values set at
        /// construction and no later changes.
        /// </summary>
        public string miqaatname { get; set; }
        public bool isHadiya { get; set; }
        public bool isChild { get; set; }
        public string hadiyaITS { get; set; }
        public string childcount { get; set; }
        public string childIts { get; set; }
        public string LastSyncDateTime { get; set; }
        public string HifzStatus { get; set; }
        public string Name { get; set; }
        public int ITSId { get; set; }
        public DateTime MiqaatDate { get; set; }
        public string VenueName { get; set; }
        public string Gate { get; set; }
        public string Block { get; set; }
        public string Seat { get; set; }

        public ImageSource BarcodeImageUrl { get; set; }
        public ImageSource ProfilePictureUrl { get; set; }


    }
}
