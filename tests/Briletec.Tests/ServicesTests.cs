/*
 * Exercises notifications, concerns and their trail, documents with PDF and audio, miqaat
 * contacts, ID cards, web pages and background sync through PhoneSession's text commands. Each
 * test checks the rendered screen and, where the screen cannot show the result, the app's SQLite
 * tables and repositories. Offline behaviour is tested two ways: Restart with network None reopens
 * the same data folder to prove what was stored, and setting NETWORK_ACCESS mid-session switches
 * the network off or on for the running app.
 */
using System;
using System.IO;
using System.Linq;
using Briletec.Local_Data;
using Briletec.Models;
using SQLite;
using Xamarin.Forms;
using Xunit;

namespace Briletec.Tests
{
    /// <summary>JOBS 11, 12, 14-20, 22, 23 and 25 on the phone stand-in against the backend stand-in.</summary>
    public class ServicesTests
    {
        /// <summary>
        /// This picture sits in the files folder of the test output, and PICK_PHOTO hands its path
        /// to the photo picker.
        /// </summary>
        static string Picture => Path.Combine(AppContext.BaseDirectory, "files", "picture.png");

        [Fact]
        public void NotificationsAreListedSearchedRefreshedStoredAndOpened()
        {
            // Not wrapped in using because Restart reassigns the variable; the final session is
            // disposed by hand.
            var session = new PhoneSession();
            session.SignIn();
            // With the network off, the list has nothing fetched yet, so the item is absent.
            Environment.SetEnvironmentVariable("NETWORK_ACCESS", "None");
            Assert.DoesNotContain("Majlis timings", session.Do("tap View All Notifications"));
            // With the network back on, a pull to refresh fetches the list from the backend.
            Environment.SetEnvironmentVariable("NETWORK_ACCESS", null);
            var screen = session.Do("refresh NotificationsListView");
            Assert.Contains("#1 Majlis timings changed | General | Dec 11, 2026 - 06:30 PM", screen);
            // The uppercase query still finds a match, so search ignores case, and unrelated rows
            // are hidden.
            screen = session.Do("type NotSearchBar CONCERNS");
            Assert.Contains("Your concern was answered", screen);
            Assert.DoesNotContain("Majlis timings", screen);
            Assert.Contains("Majlis timings", session.Do("type NotSearchBar ", "refresh NotificationsListView"));
            Assert.StartsWith("== NotificationDetails", session.Do("tap Majlis timings changed"));
            // The refresh wrote all five seeded notifications to the local store.
            Assert.Equal(5, new DbRepository().GetAllNotifications().Result.Count);
            // After the offline restart, both the dashboard item and the full list come from that
            // store.
            session = session.Restart(network: "None");
            Assert.Contains("#4 Tasabeeh Araz is open", session.Screen);
            Assert.Contains("Tasabeeh Araz is open", session.Do("tap View All Notifications"));
            session.Dispose();
        }

        [Fact]
        public void NotificationDetailsShowMessageColoursDateAndFollowLinks()
        {
            using var session = new PhoneSession();
            session.SignIn();
            var screen = session.Do("pick NotificationsListview 1");
            Assert.Contains("Majlis timings changed", screen);
            // The description is HTML rendered in a WebView, and the link commands below follow
            // its links.
            Assert.Contains("WebView DescriptionView: HTML <p>See <a href=", screen);
            var hijri = new HijriDate.HijriDateClass().getHijriDate(DateTime.Now);
            // The date shows in Hijri form for today, computed here so the check holds on any day.
            Assert.Contains(hijri.Day + " " + hijri.Month + ", " + hijri.Year, screen);
            var details = (ContentPage)((NavigationPage)((FlyoutPage)session.Phone.App.MainPage).Detail).CurrentPage;
            // The category strip takes its background colour from the notification's category.
            Assert.Equal(Color.FromHex("#C0392B"), ((Grid)details.FindByName("NotificationGridCategory")).BackgroundColor);
            // A link ending in ",outside" opens externally and leaves the details page in place.
            Assert.Contains("OPEN https://news.example/timings", session.Do("link https://news.example/timings,outside"));
            Assert.Contains("WebView DescriptionView: HTML", session.Screen);
            // A navigate-to-category link opens DocumentLanding on the category named in the link.
            Assert.StartsWith("== DocumentLanding \"Kitaab\"", session.Do("link https://app.example/navigatetocategorybs,documents,Kitaab/"));
            // Tapping the category text opens NotificationMaster.
            Assert.StartsWith("== NotificationMaster", session.Do("back", "pick NotificationsListview 1", "tap CategoryTxt"));
        }

        [Fact]
        public void ConcernsAreListedFilteredKeptAndOpened()
        {
            using var session = new PhoneSession();
            session.SignIn();
            var screen = session.Do("tap View Concerns");
            Assert.Contains("#0 SR 101 | Electrical | Main Hall | In Progress | 25 Jumadal-Ukhra, 1448", screen);
            // Neither the Closed filter nor the Active filter shows this In Progress concern; only
            // All does.
            Assert.DoesNotContain("SR 101", session.Do("tap Closed"));
            Assert.DoesNotContain("SR 101", session.Do("tap Active"));
            Assert.Contains("SR 101", session.Do("tap All"));
            Assert.Contains("SR 101", session.Do("refresh RequestsListBox"));
            // The fetched concerns are also kept locally and can be read through
            // ServiceRepository.
            Assert.Contains("SR 101", new ServiceRepository().GetAllComplaints().Result.Select(c => c.ComplaintId));
            screen = session.Do("tap All", "tap SR 101");
            Assert.StartsWith("== SRDetail", screen);
            Assert.Contains("Fan not working near gate 3", screen);
            Assert.Contains("[Close Concern]", screen);
            session.Do("back");
            var concerns = ((NavigationPage)((FlyoutPage)session.Phone.App.MainPage).Detail).CurrentPage;
            // After returning from the detail page, All is still the selected filter, shown by its
            // white background.
            Assert.Equal(Color.White, ((Button)concerns.FindByName("AllBtn")).BackgroundColor);
            // After the list has loaded, the dashboard's open-concern count is not zero.
            Assert.DoesNotContain("Open concerns:\n0\n", session.Do("back"));
            Assert.Contains("Open concerns:", session.Screen);
        }

        [Fact]
        public void AddingAConcernChecksItsFieldsAndPicturesThenListsIt()
        {
            // Set before the session starts so the gallery picker returns this file; it is cleared
            // at the end of the test.
            Environment.SetEnvironmentVariable("PICK_PHOTO", Picture);
            using var session = new PhoneSession();
            session.SignIn();
            var screen = session.Do("tap View Concerns", "tap Add Concern");
            // Both pickers are filled from backend lists; the type picker starts with no choice
            // made and offers two options.
            Assert.Contains("Picker RequestTypePicker: () {Electrical | Cleanliness}", screen);
            Assert.Contains("ALERT Error: All the fields are Mandatory", session.Do("tap Submit"));
            // A comment made only of spaces still counts as empty, so submit is refused again.
            session.Do("answer Close", "pick RequestTypePicker Cleanliness", "pick RequestVenuePicker East Hall", "type CommentsEditor    ");
            Assert.Contains("ALERT Error: All the fields are Mandatory", session.Do("tap Submit"));
            Assert.Contains("ALERT No Camera", session.Do("answer Close", "tap Add Image", "answer Click a Picture"));
            session.Do("answer OK");
            // Three gallery picks fill every image slot, so a fourth is refused with Max Images
            // Reached.
            for (var i = 0; i < 3; i++)
                session.Do("tap Add Image", "answer Attach From Gallery");
            Assert.Contains("Image img3", session.Screen);
            Assert.Contains("ALERT Max Images Reached", session.Do("tap Add Image"));
            // Remove drops the last image, so the concern is submitted with two pictures.
            Assert.DoesNotContain("Image img3", session.Do("answer OK", "tap Remove"));
            Assert.Contains("ALERT Concern: Your Feedback / Concern raised successfully.", session.Do("type CommentsEditor Bins are full", "tap Submit"));
            session.Do("answer Close", "tap All");
            Assert.Matches(@"#\d+ SR \d+ \| Cleanliness \| East Hall \| Open", session.Screen);
            // Splitting on the image prefix and subtracting one counts the pictures on the detail
            // page: 3 added, 1 removed, 2 left.
            Assert.Equal(2, session.Do("tap Cleanliness").Split("Image: http://127.0.0.1").Length - 1);
            Environment.SetEnvironmentVariable("PICK_PHOTO", null);
        }

        [Fact]
        public void AddingAConcernOfflineAlerts()
        {
            var session = new PhoneSession();
            session.SignIn();
            session = session.Restart(network: "None");
            // Adding a concern needs the network, so offline the app alerts instead.
            Assert.Contains("ALERT No Connection: Please connect to the internet to add a concern", session.Do("tap Add Concern"));
            session.Dispose();
        }

        [Fact]
        public void ConcernDetailClosesAfterConfirmationAndItsTrailBecomesReadOnly()
        {
            using var session = new PhoneSession();
            session.SignIn();
            session.Do("tap View Concerns", "tap Add Concern", "pick RequestTypePicker Electrical", "pick RequestVenuePicker Main Hall", "type CommentsEditor Light flickers", "tap Submit", "answer Close", "tap All");
            // Last() takes the newest Open electrical row in Main Hall, the one just added, and
            // group 2 is its SR id, used to tap it.
            var row = System.Text.RegularExpressions.Regex.Matches(session.Screen, @"#(\d+) (SR \d+) \| Electrical \| Main Hall \| Open").Last();
            var screen = session.Do("tap " + row.Groups[2].Value);
            Assert.Contains("Light flickers", screen);
            // The detail shows the creation time, checked here by the current hour.
            Assert.Contains(DateTime.Now.ToString("HH:"), screen);
            Assert.Contains("ALERT Confirmation: Are you sure you want to Close the concern you raised?", session.Do("tap Close Concern"));
            // Answering Yes closes the concern, and a second alert confirms it.
            Assert.Contains("ALERT Confirmation: The concern was closed successfully", session.Do("answer Yes"));
            session.Do("answer Okay", "tap All");
            Assert.Matches(@"Electrical \| Main Hall \| Closed", session.Screen);
            screen = session.Do("tap " + row.Groups[2].Value, "tap Trail");
            Assert.Contains("Concern closed by user", screen);
            // Once the concern is closed, the trail shows the closing entry and no longer offers a
            // text box to send from.
            Assert.DoesNotContain("SendEntryText", screen);
        }

        [Fact]
        public void TrailShowsMessagesAndSendsOnlyNonEmptyOnes()
        {
            using var session = new PhoneSession();
            session.SignIn();
            var screen = session.Do("tap View Concerns", "tap SR 101", "tap Trail");
            Assert.Contains("Admin | Electrician on the way", screen);
            // An empty message is refused with an alert and nothing is sent.
            Assert.Contains("ALERT Error: Please Enter Text", session.Do("tap Send"));
            screen = session.Do("answer Close", "type SendEntryText Thank you", "tap Send");
            Assert.Contains("Thank you", screen);
            // Reopening the trail still shows the sent message, so it lasts beyond the page.
            Assert.Contains("Thank you", session.Do("back", "tap Trail"));
        }

        [Fact]
        public void DocumentsLandingShowsCategoriesFeaturedAndFavouritesAndWorksOffline()
        {
            var session = new PhoneSession();
            session.SignIn();
            var screen = session.Do("tap Documents");
            // Index 0 is the All category, followed by the backend's categories.
            Assert.Contains("#0 All", screen);
            Assert.Contains("#2 Bayaan", screen);
            Assert.Contains("Featured Categories", screen);
            // Featured images are full backend URLs, so the expected text is built from the port
            // chosen for this run.
            Assert.Contains("Image: http://127.0.0.1:" + new Uri(Environment.GetEnvironmentVariable("BASE_APP_URL")).Port + "/files/picture.png | Majlis Notes", screen);
            // There are no favourites yet, so the Favourites section is hidden.
            Assert.DoesNotContain("Favourites", screen);
            Assert.Contains("#1 Image: book.png | Evening Dua", session.Do("pick CategoriesListView Duas"));
            // After the offline restart, the categories fetched online are shown from local
            // storage.
            session = session.Restart(network: "None");
            Assert.Contains("#1 Duas", session.Do("tap Documents"));
            session.Dispose();

            // This session never opened Documents, so nothing is stored and the offline open
            // alerts.
            var empty = new PhoneSession();
            empty.SignIn();
            empty = empty.Restart(network: "None");
            Assert.Contains("ALERT No Internet Connection available", empty.Do("tap Documents"));
            empty.Dispose();
        }

        [Fact]
        public void DocumentDetailsKeepThePdfPlayAudioAndMarkFavouriteAndVisit()
        {
            var session = new PhoneSession();
            session.SignIn();
            var screen = session.Do("tap Documents", "tap Daily Dua");
            Assert.StartsWith("== DocumentDetails \"Daily Dua\"", screen);
            // Opening a document loads its PDF and starts the audio, shown by the pause icon.
            Assert.Contains("PDF pdfViewerControl: 295 bytes, 2 pages", screen);
            Assert.Contains("[Play / Pause] pause.png", screen);
            // Play / Pause toggles playback; the shared media player then reports stopped, with
            // the document's recitation file as its source.
            Assert.Contains("[Play / Pause] play.png", session.Do("tap Play / Pause"));
            Assert.False(MediaManager.CrossMediaManager.Current.IsPlaying);
            Assert.EndsWith("/files/recitation.mp3", MediaManager.CrossMediaManager.Current.Source);
            var details = ((NavigationPage)((FlyoutPage)session.Phone.App.MainPage).Detail).CurrentPage;
            // The audio view model is kept so its position can still be read after the page is
            // left.
            var audio = (ViewModels.DocumentAudioViewModel)((View)details.FindByName("AudioStack")).BindingContext;
            // Playback resumes and the document is marked favourite, so the landing page now shows
            // a Favourites section.
            Assert.Contains("Favourites", session.Do("tap Play / Pause", "tap Add to Favourites", "back"));
            // Two readings 1.1 s apart show that the position stops advancing once the page is
            // left.
            System.Threading.Thread.Sleep(1100);
            var position = audio.Position;
            System.Threading.Thread.Sleep(1100);
            Assert.Equal(position, audio.Position);
            // Opening the document recorded its visit time in the local store.
            var visited = DataManager<DocumentModel>.Instance.GetAll().Single(d => d.DocumentDisplayName == "Daily Dua").LastVisitedDatetime;
            Assert.True(DateTime.Now - visited < TimeSpan.FromMinutes(1));
            session = session.Restart(network: "None");
            // Offline, the PDF of a document opened earlier comes from storage, while a document
            // never opened alerts.
            Assert.Contains("PDF pdfViewerControl: 295 bytes, 2 pages", session.Do("tap Documents", "pick CategoriesListView Duas", "tap Daily Dua"));
            Assert.Contains("ALERT No Internet Connection available", session.Do("back", "tap Evening Dua"));
            session.Dispose();
        }

        [Fact]
        public void MiqaatContactsAreSearchedCalledAndMailed()
        {
            using var session = new PhoneSession();
            session.SignIn();
            var screen = session.Do("tap Miqaat Contacts");
            Assert.Contains("#0 Murtaza Ali | Doctor | Main Hall | +15550111 | murtaza@example.org", screen);
            // The uppercase query still matches, and the other contacts are hidden.
            screen = session.Do("type MiqaatSearchBar ZAIN");
            Assert.DoesNotContain("Murtaza", screen);
            // Tapping a number asks to confirm the call, and answering Yes dials it.
            Assert.Contains("ALERT Call: Are you sure you want to call +15550112?", session.Do("tap +15550112"));
            Assert.Contains("DIAL +15550112", session.Do("answer Yes"));
            Assert.Contains("OPEN mailto:zainab@example.org", session.Do("tap zainab@example.org"));
        }

        [Fact]
        public void IdCardsShowTheMemberWithAQr()
        {
            using var session = new PhoneSession();
            session.SignIn();
            // The card shows the member's details and a QR of the member number at 300 by 100.
            Assert.Contains("Ali Husain | Volunteer | 30300001 | 2026-12-01 | QR: 30300001 (300x100)", session.Do("menu", "tap ID Card"));
        }

        [Fact]
        public void WebPagesOpenOnlineAndAlertOffline()
        {
            using var session = new PhoneSession();
            session.SignIn();
            // The dashboard's Tasabeeh button opens a fixed external page, while the menu entry of
            // the same name opens a backend path.
            Assert.Contains("WebView MyView: https://portal.example/new2014/hayat.htm", session.Do("tap Tasabeeh Araz"));
            Assert.Contains("/pages/tasabeeh", session.Do("menu", "tap Tasabeeh Araz"));
            Assert.Contains("/pages/self-allocation", session.Do("menu", "tap Self Allocation"));
            Assert.Contains("/pages/its-website", session.Do("menu", "tap ITS Website"));
            // With the network off and no restart, every web page entry alerts, and each alert is
            // closed before the next step.
            Environment.SetEnvironmentVariable("NETWORK_ACCESS", "None");
            Assert.Contains("ALERT No Internet Connection available", session.Do("menu", "tap Community Website"));
            Assert.Contains("ALERT No Internet Connection available", session.Do("answer Close", "menu", "tap Self Allocation"));
            Assert.Contains("ALERT No Internet Connection available", session.Do("answer Close", "menu", "tap Dashboard", "tap Tasabeeh Araz"));
            // Restored so that later tests start online.
            Environment.SetEnvironmentVariable("NETWORK_ACCESS", null);
        }

        [Fact]
        public void SyncSendsTheErrorLogAndStoresNotifications()
        {
            var session = new PhoneSession();
            session.SignIn();
            session.Do("tap My Passes");
            var errors = new ExceptionRepository();
            // Errors are logged through the repository, and the write may finish later, so the
            // count is polled up to 50 times at 20 ms, about one second.
            errors.AddException(new InvalidOperationException("first"), "test");
            errors.AddException(new InvalidOperationException("second"), "test");
            var db = new SQLiteConnection(Helper.Constants.DatabasePath);
            for (var wait = 0; wait < 50 && db.Table<ExceptionModel>().Count(e => e.Module == "test") < 2; wait++)
                System.Threading.Thread.Sleep(20);
            Assert.Equal(2, db.Table<ExceptionModel>().Count(e => e.Module == "test"));
            session = session.Restart(network: "None");
            session.Do("tap My Passes");
            // After the offline restart and a visit to My Passes, the log table is empty, while
            // the five notifications and 14 menu entries fetched earlier are still stored.
            Assert.Equal(0, db.Table<ExceptionModel>().Count());
            Assert.Equal(5, db.Table<NotificationModel>().Count());
            Assert.Equal(14, db.Table<tblmobilemenu>().Count());
            session.Dispose();
        }
    }
}
