/*
 * Shows the concern stored in StaticData.currentComplaint, which must be set before the page is
 * built. The constructor copies its category, description, venue, id and status into labels,
 * colours the status, loads its comma-separated image URIs, and shows the creation time as the
 * Hijri day and month plus 24-hour time. Closing the concern posts a trail message, then updates
 * the status on both currentComplaint and the matching entry in StaticData.AllComplaints before
 * the page is popped.
 */
using System;
using System.Linq;
using Briletec.Helper;
using Briletec.Local_Data;
using Briletec.Models;
using Briletec.WebLayer;
using HijriDate;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briletec.Views
{
    public partial class SRDetail : ContentPage
    {
        public SRDetail()
        {
            InitializeComponent();
            try
            {

            
            // Any exception in these steps, such as a missing CreatedDateTime, is logged, and the
            // page keeps whatever was filled in before it.
            ConcernTypeText.Text = StaticData.currentComplaint.CategoryName;
            ConcernComments.Text = StaticData.currentComplaint.ComplaintDescription;
            ConcernLocation.Text = StaticData.currentComplaint.venuetitle;
            TicketTxt.Text = StaticData.currentComplaint.ComplaintId;
            Status.Text = StaticData.currentComplaint.ComplaintStatus;
            setStatusColor(Status.Text);
            // An empty image string shows no images.
            if (StaticData.currentComplaint.ComplaintImages != "")
            {
                addImages(StaticData.currentComplaint.ComplaintImages);
            }
            HijriDateClass dateClass = new HijriDateClass();
            HDateFormat currentdate = dateClass.getHijriDate(StaticData.currentComplaint.CreatedDateTime.Value);
            DateTxt.Text = currentdate.Day.ToString();
            MonthTxt.Text = currentdate.Month;
            TimeTxt.Text = StaticData.currentComplaint.CreatedDateTime.Value.ToString("HH:mm");
                // A concern that is already closed cannot be closed again from this page.
                if (StaticData.currentComplaint.ComplaintStatus == "Closed")
                {
                    CloseConcernBtn.IsVisible = false;
                }
        }
            catch (Exception ex)
            {
                ExceptionRepository repos = new ExceptionRepository();
                repos.AddException(ex, "SR detail");

            }

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            

        }
        /// <summary>
        /// Each comma-separated part is read as an absolute URI and shown as a 130 by 100 image
        /// scaled to fit.
        /// </summary>
        void addImages(string complaintImages)
        {
            string[] arr = complaintImages.Split(',');
            foreach (var item in arr)
            {
                Image image = new Image();
                image.Source = ImageSource.FromUri(new System.Uri(item));
                image.HeightRequest = 130;
                image.WidthRequest = 100;
                image.Aspect = Aspect.AspectFit;
                ImageStack.Children.Add(image);
            }
        }

        /// <summary>
        /// Active and Open share one colour; any other text keeps the label's current colour.
        /// </summary>
        void setStatusColor(string text)
        {
            switch (text)
            {
                case "Active":
                    Status.TextColor = Color.FromHex("#e60000");
                    break;
                case "Open":
                    Status.TextColor = Color.FromHex("#e60000");
                    break;
                case "In Progress":
                    Status.TextColor = Color.FromHex("#e2af00");
                    break;
                case "Closed":
                    Status.TextColor = Color.FromHex("#A9A9A9");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Opens the trail page without passing any data to it.
        /// </summary>
        void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new ComplaintTrail());
        }
        /// <summary>
        /// Asks for confirmation first; answering No leaves everything unchanged.
        /// </summary>
        async void CloseComplaint(object sender, EventArgs e)
        {
            try
            {
                if (await DisplayAlert("Confirmation", "Are you sure you want to Close the concern you raised?", "Yes", "No"))
                {
                    // The numeric id is the second space-separated token of the displayed id, so
                    // "SR 42" gives 42, and it is kept in StaticData.ComplaintId.
                    StaticData.ComplaintId = Convert.ToInt32(StaticData.currentComplaint.ComplaintId.Split(' ')[1]);
                    LoadingGrid.IsVisible = true;
                    ComplaintTrailInsert trailInsert = new ComplaintTrailInsert();
                    trailInsert.ComplaintId = StaticData.ComplaintId;
                    trailInsert.ITSId = StaticData.UserProfile.ITSNo;
                    trailInsert.Message = "Concern closed by user";
                    // Status 3 is sent together with the fixed closing message.
                    trailInsert.status = 3;
                    Webservice webservice = new Webservice();
                    await webservice.PostTrailMessage(trailInsert);
                    LoadingGrid.IsVisible = false;
                    // Both copies are updated locally, so the detail and the list show Closed
                    // without a new fetch; if no list entry matches, the null lookup throws and
                    // the catch handles it.
                    StaticData.currentComplaint.ComplaintStatus = "Closed";
                    StaticData.AllComplaints.Where(a => a.ComplaintId == StaticData.currentComplaint.ComplaintId).FirstOrDefault().ComplaintStatus = "Closed";
                    await DisplayAlert("Confirmation", "The concern was closed successfully, Thank you", "Okay");
                    await Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ExceptionRepository repos = new ExceptionRepository();
                repos.AddException(ex, "Loading dashboard data outer loop");
                LoadingGrid.IsVisible = false;
                await DisplayAlert("Error", "Unfortunately, an error has occurred, please try again in some time.", "Close");
            }
        }
    }
}
