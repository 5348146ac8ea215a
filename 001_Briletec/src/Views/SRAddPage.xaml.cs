/*
 * Builds a new concern from user input and posts it. On construction the page shows today's Hijri
 * day and month with the 24-hour time, then starts loading categories and venues into two pickers
 * and caching them on StaticData; submit later uses that cache to map the picked names back to
 * ids. Up to three images, from the camera or the gallery, are kept twice: as base64 strings in
 * imageData and as preview Images in ImageStack, with count tracking how many there are. On submit
 * the strings are joined with commas, the complaint is posted, the complaint list is reloaded and
 * the page is popped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Briletec.Helper;
using Briletec.Local_Data;
using Briletec.Models;
using Briletec.WebLayer;
using HijriDate;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briletec.Views
{
    public partial class SRAddPage : ContentPage
    {
        /// <summary>
        /// One client is shared by loading and submitting.
        /// </summary>
        Webservice service = new Webservice();
        /// <summary>
        /// Number of attached images, kept equal to imageData.Count by the capture methods and
        /// removeImageFromStack; it chooses which of img1 to img3 a preview goes into or is taken
        /// from.
        /// </summary>
        int count;
        /// <summary>
        /// Rebuilt on each submit from imageData, with every string followed by a comma, so two
        /// images A and B give "A,B,".
        /// </summary>
        string fullImagePath = "";
        /// <summary>
        /// Preview controls for the first, second and third image, held so that a removal can find
        /// the child to take out of ImageStack.
        /// </summary>
        Image img1, img2, img3;
        /// <summary>
        /// Base64 text of each attached image in the order added; removal always takes the last
        /// entry.
        /// </summary>
        List<string> imageData = new List<string>();
        public SRAddPage()
        {

            InitializeComponent();
            // The Hijri day number and month name fill the date labels, while the time comes from
            // the device clock in 24-hour form, such as 14:05.
            HijriDateClass dateClass = new HijriDateClass();
            HDateFormat currentdate = dateClass.getHijriDate(DateTime.Now);
            DateTxt.Text = currentdate.Day.ToString();
            MonthTxt.Text = currentdate.Month;
            TimeTxt.Text = DateTime.Now.ToString("HH:mm");
            // Started without awaiting, so the page can appear while the categories and venues are
            // still loading.
            LoadSRFeilds();
        }

        /// <summary>
        /// Clears the placeholder text "Comments" on focus and switches to black, so typed text is
        /// not appended to the placeholder; any other text is left as it is.
        /// </summary>
        private void Handle_Focused(object sender, FocusEventArgs e)
        {
            if (CommentsEditor.Text == "Comments")
            {
                CommentsEditor.Text = "";
                CommentsEditor.TextColor = Color.Black;
            }
        }

        /// <summary>
        /// Fills the request type and venue pickers. When offline only an alert is shown and the
        /// pickers stay empty, so submit will reject the form as incomplete.
        /// </summary>
        async void LoadSRFeilds()
        {
            try
            {
                if (PredefinedFunctions.isConnectionAvailable())
                {
                    LoadingGrid.IsVisible = true;
                    // Categories are requested for the saved ITS number, or 0 when none is stored;
                    // the venue request takes no user argument.
                    List<ServiceRequestCategory> catList = await service.GetSRCategories(Preferences.Get("ITSNo", 0));
                    List<Venues> venueslist = await service.GetVenues();
                    // Cached so that submitBtn_clicked can turn the picked display names back into
                    // ids.
                    StaticData.SRCategories = new List<ServiceRequestCategory>();
                    StaticData.SRVenues = new List<Venues>();
                    StaticData.SRVenues = venueslist;
                    StaticData.SRCategories = catList;
                    List<string> srCategories = new List<string>();
                    List<string> srVenues = new List<string>();
                    // The pickers hold only the display texts, in the same order as the cached
                    // lists.
                    foreach (ServiceRequestCategory item in catList)
                    {
                        srCategories.Add(item.CategoryDisplayName);
                    }
                    foreach (Venues venES in venueslist)
                    {
                        srVenues.Add(venES.VenueTitle);
                    }
                    RequestTypePicker.ItemsSource = srCategories;
                    RequestVenuePicker.ItemsSource = srVenues;
                    // If a call throws, the exception is logged, the overlay hidden and the error
                    // shown.
                    LoadingGrid.IsVisible = false;

                }
                else
                {
                    await DisplayAlert("No Internet Connection available", "Please Make sure you have an active Internet Connection & Try again", "Okay");
                }
            }
            catch (Exception ex)
            {
                ExceptionRepository repos = new ExceptionRepository();
                repos.AddException(ex, "Exception in SR AddPage");
                LoadingGrid.IsVisible = false;
                await DisplayAlert("Error", "Unfortunately, an error has occurred, please try again in some time.", "Close");
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

        }
        /// <summary>
        /// Validates the form, posts the concern and returns to the previous page only when the
        /// service answers "Success".
        /// </summary>
        private async void submitBtn_clicked(object sender, EventArgs e)
        {
            try
            {
                // Every field is required: the comments must not be null, empty, the placeholder
                // or only spaces and newlines, and both pickers need a selection; the null check
                // comes first, so the whitespace check never sees null.
                if (CommentsEditor.Text!= null && 
                    CommentsEditor.Text != "Comments" &&
                    CommentsEditor.Text != "" && 
                    RequestTypePicker.SelectedItem != null &&
                    RequestVenuePicker.SelectedItem != null &&
                    CommentsEditorDoesntContainWhiteSpaces())
                {
                    LoadingGrid.IsVisible = true;
                    // Reset first so that a retry after a refused post does not repeat the images.
                    fullImagePath = "";
                    foreach (var item in imageData)
                    {
                        fullImagePath = fullImagePath + item + ",";
                    }
                    int itsNo = Preferences.Get("ITSNo", 0);
                    InsertComplaint complaint = new InsertComplaint();
                    // Picked names are mapped back through the cached lists; if two entries share
                    // a name, the first match's id is used.
                    complaint.ComplaintCategoryId = StaticData.SRCategories.Where(a => a.CategoryDisplayName == RequestTypePicker.SelectedItem.ToString()).FirstOrDefault().ComplaintCategoryId;
                    complaint.ComplaintDescription = CommentsEditor.Text;
                    complaint.ComplaintImages = fullImagePath;
                    complaint.ComplaintVenueId = StaticData.SRVenues.Where(a => a.VenueTitle == RequestVenuePicker.SelectedItem.ToString()).FirstOrDefault().ComplaintVenueId;
                    // CreatedBy and ITSId both come from the saved ITS number, and a new concern
                    // is sent with status 0.
                    complaint.CreatedBy = Preferences.Get("ITSNo", 0);
                    complaint.CreatedDateTime = DateTime.Now;
                    complaint.ITSId = itsNo;
                    complaint.Status = 0;
                    var result = await service.PostServiceRequest(complaint);
                    LoadingGrid.IsVisible = false;
                    // A refused post keeps the page as it is, so the concern can be sent again.
                    if (result != "Success")
                    {
                        await DisplayAlert("Error", "Unfortunately, an error has occurred, please try again in some time.", "Close");
                        return;
                    }
                    await DisplayAlert("Concern", "Your Feedback / Concern raised successfully.", "Close");
                    // The complaint list is fetched again after the post, and isFromAddPage is set
                    // on StaticData before the page is popped.
                    StaticData.AllComplaints = await service.GetComplaintsbyITS(itsNo);
                    StaticData.isFromAddPage = true;
                    await Navigation.PopAsync();
                }
                else
                    await DisplayAlert("Error", "All the fields are Mandatory", "Close");
            }
            catch (Exception ex)
            {
                // Any exception hides the overlay and shows its own message; nothing is logged
                // here.
                LoadingGrid.IsVisible = false;
                await DisplayAlert("Error", ex.Message, "Close");
            }
        }
        /// <summary>
        /// True when at least one character is left after removing spaces and newlines: " \n "
        /// becomes "" and gives false, while " a " becomes "a" and gives true. Tabs and other
        /// whitespace are not removed.
        /// </summary>
        private bool CommentsEditorDoesntContainWhiteSpaces()
        {
            string withoutwhitespace = CommentsEditor.Text.Replace(" ", string.Empty).Replace("\n", string.Empty);
            if (withoutwhitespace.Length > 0)
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Removes the most recently added image.
        /// </summary>
        void DeleteImage(object sender, EventArgs e)
        {
            removeImageFromStack();
        }
        /// <summary>
        /// Offers the camera or the gallery while fewer than three images are attached; cancelling
        /// the sheet attaches nothing.
        /// </summary>
        async void AddImage(object sender, EventArgs e)
        {
            if (imageData.Count < 3)
            {
                string action = await DisplayActionSheet("Attach Image", "Cancel", null, "Click a Picture", "Attach From Gallery");
                switch (action)
                {
                    case "Click a Picture":
                        // Both capture methods are started without awaiting, so this method
                        // carries on before an image arrives.
                        clickimageAsync();
                        break;
                    case "Attach From Gallery":
                        PickImage();
                        break;
                }
            }
            else
            {
                await DisplayAlert("Max Images Reached", "You can only add 3 images in a single feedback", "OK");
            }

            // Because the capture has not finished yet, this check sees the count from before the
            // new image; the capture methods set RemoveBtn themselves once an image is added.
            if (count != 0)
            {
                RemoveBtn.IsVisible = true;
            }
            else
            {
                RemoveBtn.IsVisible = false;
            }
        }
        /// <summary>
        /// Puts the preview into ImageStack and into the img field that matches the count just
        /// raised; a count outside 1 to 3 adds nothing.
        /// </summary>
        void addImagedata(Image imagedata)
        {

            if (count == 1)
            {
                img1 = imagedata;
                ImageStack.Children.Add(img1);
            }
            if (count == 2)
            {
                img2 = imagedata;
                ImageStack.Children.Add(img2);
            }
            if (count == 3)
            {
                img3 = imagedata;
                ImageStack.Children.Add(img3);
            }
        }
        /// <summary>
        /// Takes out the preview for the current count, then lowers count and drops the base64
        /// string at the new count, which is the last entry. For example, with three images img3
        /// and imageData[2] are removed and count becomes 2.
        /// </summary>
        void removeImageFromStack()
        {
            if (count == 3)
            {
                ImageStack.Children.Remove(img3);
            }
            if (count == 2)
            {
                ImageStack.Children.Remove(img2);
            }
            if (count == 1)
            {
                ImageStack.Children.Remove(img1);
            }
            count--;
            imageData.RemoveAt(count);
            if (count == 0)
            {
                RemoveBtn.IsVisible = false;
            }
            else
            {
                RemoveBtn.IsVisible = true;
            }
        }
        /// <summary>
        /// Takes a medium-size photo and attaches it. Without a camera only an alert is shown, and
        /// a null result, such as a cancelled capture, attaches nothing.
        /// </summary>
        async void clickimageAsync()
        {
            try
            {
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await DisplayAlert("No Camera", ":( No camera available.", "OK");
                    return;
                }

                var mediaOptions = new StoreCameraMediaOptions
                {
                    PhotoSize = PhotoSize.Medium,
                    Directory = "Sample",
                    Name = "test.jpg"
                };
                var file = await CrossMedia.Current.TakePhotoAsync(mediaOptions);

                if (file == null)
                    return;

                using (var memoryStream = new MemoryStream())
                using (var stream = file.GetStream())
                {
                    // The MediaFile is disposed before its stream is read; the stream is still
                    // read afterwards, once, and the preview reads the copy of it.
                    file.Dispose();
                    stream.CopyTo(memoryStream);

                    // The stored string and the preview are built from the same bytes.
                    imageData.Add(Convert.ToBase64String(memoryStream.ToArray()));

                    Image imagedata = new Image
                    {
                        HeightRequest = 100,
                        WidthRequest = 60,
                        Source = ImageSource.FromStream(() => new MemoryStream(memoryStream.ToArray()))
                    };
                    // count is raised before addImagedata, which uses it to choose the slot.
                    count++;
                    RemoveBtn.IsVisible = true;
                    addImagedata(imagedata);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged without any message to the user.
                ExceptionRepository er = new ExceptionRepository();
                er.AddException(ex, "Loading dashboard data outer loop");

            }
        }
        /// <summary>
        /// Follows the same flow as clickimageAsync, but with a medium-size photo picked from the
        /// gallery instead of taken.
        /// </summary>
        async void PickImage()
        {
            try
            {
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                    return;
                }
                var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.Medium,
                });
                if (file == null)
                    return;

                using (var memoryStream = new MemoryStream())
                using (var stream = file.GetStream())
                {
                    file.Dispose();
                    stream.CopyTo(memoryStream);

                    imageData.Add(Convert.ToBase64String(memoryStream.ToArray()));

                    Image imagedata = new Image
                    {
                        HeightRequest = 100,
                        WidthRequest = 60,
                        Source = ImageSource.FromStream(() => new MemoryStream(memoryStream.ToArray()))
                    };
                    count++;
                    RemoveBtn.IsVisible = true;
                    addImagedata(imagedata);
                }
            }
            catch (Exception ex)
            {
                ExceptionRepository er = new ExceptionRepository();
                // As with the camera, failures are only logged.
                er.AddException(ex, "Exception at SR Add Page, attaching image from gallery");

            }
        }

    }
}
