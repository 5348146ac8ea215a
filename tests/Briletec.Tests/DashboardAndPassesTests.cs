/*
 * Drives the app through PhoneSession with text commands and checks the rendered screen text after
 * each step, covering sign-in prompts, the dashboard, the menu, sign-out, passes, the boarding
 * pass, the gate map, Manage Pass, notification routing, helpline calls and back navigation. Each
 * test starts a session on a fresh data folder. Restart reopens that same folder, optionally with
 * the network off, so a test can prove what the earlier run stored locally. Some tests also read
 * the app's SQLite file or Preferences directly, or change NETWORK_ACCESS mid-session, to check
 * state the screen does not show.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Briletec.Local_Data;
using Briletec.Models;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Briletec.Tests
{
    /// <summary>JOBS 3-10, 13, 21 and 24 on the phone stand-in against the backend stand-in.</summary>
    public class DashboardAndPassesTests
    {
        [Fact]
        public void DashboardShowsMemberDatesGreetingOnceNotificationsAndSettingsButtons()
        {
            // Not wrapped in using because Restart reassigns the variable; whichever session is
            // current at the end is disposed by hand.
            var session = new PhoneSession();
            var screen = session.Do("type ITSTxt 30300001", "type PasswordTxt its-pass-1", "tap Sign In");
            Assert.Contains("ALERT Alert: Looks like you are using an old version [Update, Later]", screen);
            // Answering Update opens the store page, and the dashboard below it is still part of
            // the same screen text.
            screen = session.Do("answer Update");
            Assert.Contains("OPEN https://play.google.com/store/apps/details?id=PLAY_STORE_APP_ID&hl=en", screen);
            Assert.Contains("Jamaat : Example Jamaat", screen);
            Assert.Contains("Image ProfileImg: http://127.0.0.1", screen);
            // The expected year is today's Hijri year computed here, so the check holds on any day
            // the test runs.
            Assert.Contains(new HijriDate.HijriDateClass().getHijriDate(DateTime.Now).ArabicYear, screen);
            Assert.Contains("Welcome to the Ashara portal", screen);
            Assert.Contains("[Tasabeeh Araz]", screen);
            Assert.Contains("#4 Tasabeeh Araz is open | Tasabeeh", screen);
            // Restart reuses the data folder, so the member stays signed in, and neither the
            // greeting nor the version prompt may appear a second time.
            session = session.Restart();
            Assert.DoesNotContain("Welcome to the Ashara portal", session.Screen);
            Assert.DoesNotContain("old version", session.Screen);
            session.Dispose();
        }

        [Fact]
        public void MenuListsServerEntriesWithHeaderAndOpensTheChosenPage()
        {
            using var session = new PhoneSession();
            session.SignIn();
            var menu = session.Do("menu");
            Assert.Contains("== MasterDetailsMaster \"Menu\"", menu);
            // The menu header carries the member number and the app version, and its entries come
            // from the backend, with row #13 showing an image served by the local backend.
            Assert.Contains("30300001", menu);
            Assert.Contains("v1.0.0", menu);
            Assert.Contains("#13 Image: http://127.0.0.1", menu);
            Assert.Contains("== PassManagement \"My Passes\"", session.Do("tap My Passes"));
            // A menu entry that points at a web page opens CommonWebPage, titled after the entry
            // and loading a backend path.
            Assert.Contains("== CommonWebPage \"Community Website\"", session.Do("menu", "tap Community Website"));
            Assert.Contains("/pages/website", session.Screen);
        }

        [Fact]
        public void SignOutFromTheMenuForgetsTheMemberAndSettingsCanForceIt()
        {
            var session = new PhoneSession();
            session.SignIn();
            Assert.StartsWith("== Login", session.Do("menu", "tap Logout"));
            // Reading with a default of true proves the flag was written as false rather than
            // merely missing.
            Assert.False(Preferences.Get("IsUserLoggedIn", true));
            Assert.Null(DataManager<ITSProfile>.Instance.Get());
            Assert.StartsWith("== Login", session.Restart().Screen);
            session.Dispose();

            // A signed-in flag without a stored profile is not enough: on restart the app falls
            // back to Login and clears the flag.
            var noProfile = new PhoneSession();
            noProfile.SignIn();
            DataManager<ITSProfile>.Instance.DeleteAll();
            noProfile = noProfile.Restart();
            Assert.StartsWith("== Login", noProfile.Screen);
            Assert.False(Preferences.Get("IsUserLoggedIn", true));
            noProfile.Dispose();

            // The second seeded member is turned away at sign-in, so the screen stays on Login
            // with exactly one modal page left on the stack.
            using var forced = new PhoneSession();
            var screen = forced.Do("type ITSTxt 30300002", "type PasswordTxt its-pass-2", "tap Sign In");
            Assert.StartsWith("== Login", screen);
            Assert.Single(forced.Phone.App.MainPage.Navigation.ModalStack);
        }

        [Fact]
        public void PassesAreListedSearchedAndKeptForOffline()
        {
            var session = new PhoneSession();
            session.SignIn();
            var screen = session.Do("tap My Passes");
            Assert.Contains("Ashara Day 1 | Main Hall | North", screen);
            Assert.Contains("Ashara Day 2", screen);
            Assert.DoesNotContain("Urs Majlis", screen);
            Assert.Contains("Manage Pass", screen);
            Assert.Contains("Gate Map", screen);
            // Search ignores case: DAY 2 matches Day 2 and hides the other pass.
            Assert.DoesNotContain("Ashara Day 1", session.Do("type MiqaatPassSearchBar DAY 2"));
            // A blank query followed by a pull to refresh brings the full list back.
            Assert.Contains("Ashara Day 1", session.Do("type MiqaatPassSearchBar ", "refresh PassListView"));
            // From this offline restart on, the list can only come from the local Pass table.
            session = session.Restart(network: "None");
            var db = new SQLiteConnection(Helper.Constants.DatabasePath);
            // Deleting a row straight from SQLite, and seeing it vanish from the screen, shows
            // that the offline list is read from that table.
            db.Execute("DELETE FROM Pass WHERE MiqaatName = ?", "Ashara Day 2");
            // An extra menu row is written directly; the Exited check below shows the app keeps
            // running with it.
            db.Insert(new tblmobilemenu { MenuId = 1, DisplayName = "Home" });
            screen = session.Do("tap My Passes");
            Assert.Contains("Ashara Day 1 | Main Hall", screen);
            Assert.DoesNotContain("Ashara Day 2", screen);
            Assert.False(session.Phone.Exited);
            Assert.Contains("Urs Majlis", session.Do("tap Pass History"));
            // Clearing NETWORK_ACCESS restores the network without a restart, so the next refresh
            // fetches from the backend and the deleted pass returns.
            Environment.SetEnvironmentVariable("NETWORK_ACCESS", null);
            Assert.Contains("Ashara Day 2 | East Hall", session.Do("back", "refresh PassListView"));
            session.Dispose();
        }

        [Fact]
        public void BoardingPassShowsDetailsAndTheEncryptedQrThenCloses()
        {
            using var session = new PhoneSession();
            session.SignIn();
            // Tapping a pass opens BoardingPass as a modal page over PassManagement, which is why
            // the page is read from ModalStack below.
            var screen = session.Do("tap My Passes", "tap Ashara Day 1");
            Assert.StartsWith("== BoardingPass", screen);
            Assert.Contains("Ashara Day 1", screen);
            Assert.Contains("Hadiya: 30300201", screen);
            Assert.Contains("Children:  +2", screen);
            // The label "QR barcode: " is 12 characters long, and the payload runs from there up
            // to the next space.
            var qr = screen.Substring(screen.IndexOf("QR barcode: ") + 12).Split(' ')[0];
            // QrKey is 24 ASCII characters, so its UTF-8 bytes form a 192-bit TripleDES key, the
            // same key the app receives through PASS_QR_KEY; the payload is Base64 of ECB output
            // with PKCS7 padding.
            var des = TripleDES.Create();
            des.Key = Encoding.UTF8.GetBytes(PhoneSession.QrKey);
            Assert.Equal("1230300001", Encoding.UTF8.GetString(des.DecryptEcb(Convert.FromBase64String(qr), PaddingMode.PKCS7)));
            var page = (ContentPage)session.Phone.App.MainPage.Navigation.ModalStack[0];
            var qrView = (View)page.FindByName("qrResult");
            // The view is fetched before the tap so that its HeightRequest can be read after the
            // tap has resized it.
            session.Do("tap qrResult");
            Assert.Equal(150, qrView.HeightRequest);
            // Each tap on BigProfilePic toggles the large picture: the first tap shows it and the
            // second hides it.
            Assert.Contains("Image BigProfilePic", session.Do("tap BigProfilePic"));
            Assert.DoesNotContain("Image BigProfilePic", session.Do("tap BigProfilePic"));
            Assert.StartsWith("== PassManagement", session.Do("tap Close"));
            // The second pass has no children, so its boarding pass leaves out the Children line
            // entirely.
            Assert.DoesNotContain("Children", session.Do("tap Ashara Day 2"));
        }

        [Fact]
        public void PassHistoryListsPastPasses()
        {
            using var session = new PhoneSession();
            session.SignIn();
            var screen = session.Do("tap My Passes", "tap Pass History");
            // History lists only past passes, the set the main list leaves out.
            Assert.Contains("Urs Majlis | Main Hall | South", screen);
            Assert.DoesNotContain("Ashara Day", screen);
            // The search bar filters history too, and the lowercase query ashara leaves out the
            // only past pass.
            Assert.DoesNotContain("Urs Majlis", session.Do("type MiqaatPassSearchBar ashara"));
        }

        [Fact]
        public void GateMapIsDownloadedKeptForOfflineAndMissingAddressAlerts()
        {
            var session = new PhoneSession();
            session.SignIn();
            session.Do("tap My Passes");
            // Offline before the map was ever fetched, nothing is stored, so the app alerts.
            session = session.Restart(network: "None");
            Assert.Contains("ALERT No Internet Connection available", session.Do("tap My Passes", "tap Gate Map"));
            session = session.Restart();
            // Online, the map downloads and the PDF viewer reports its size and page count.
            Assert.Contains("PDF pdfViewerControl: 295 bytes, 2 pages", session.Do("tap My Passes", "tap Gate Map"));
            // Opening the map a second time must not store another copy, so one DocumentsLocal row
            // remains.
            session.Do("back", "tap Gate Map");
            Assert.Equal(1, new SQLiteConnection(Helper.Constants.DatabasePath).Table<DocumentsLocal>().Count());
            session = session.Restart(network: "None");
            // Offline after a download, the stored copy is shown.
            Assert.Contains("PDF pdfViewerControl: 295 bytes, 2 pages", session.Do("tap My Passes", "tap Gate Map"));
            session = session.Restart();
            session.Do("answer Later");
            // A GateMapPassURL that is not a usable address makes the online open alert instead of
            // loading.
            Preferences.Set("GateMapPassURL", "briletec");
            Assert.Contains("ALERT Alert: Gate Map not available at this moment", session.Do("tap My Passes", "tap Gate Map"));
            // Even after that failure, opening offline still falls back to the stored copy.
            session = session.Restart(network: "None");
            Assert.Contains("PDF pdfViewerControl: 295 bytes, 2 pages", session.Do("tap My Passes", "tap Gate Map"));
            session.Dispose();
        }

        [Fact]
        public void ManagePassOpensOnlineOnly()
        {
            var session = new PhoneSession();
            session.SignIn();
            // Online, Manage Pass loads a backend page in a WebView; offline, it alerts instead.
            Assert.Contains("WebView ManagePassView: http://127.0.0.1", session.Do("tap My Passes", "tap Manage Pass"));
            session = session.Restart(network: "None");
            Assert.Contains("ALERT Alert: Unfortunately, You are not connected to the Internet", session.Do("tap My Passes", "tap Manage Pass"));
            session.Dispose();
        }

        [Fact]
        public void DashboardNotificationTapRoutesByType()
        {
            using var session = new PhoneSession();
            session.SignIn();
            // Dashboard notification rows 0 to 4 each have a different type, and each type routes
            // to its own page: passes, notification details, document landing, the concerns
            // dashboard and a web page.
            Assert.Contains("== PassManagement", session.Do("pick NotificationsListview 0"));
            // Each pick starts again from the dashboard, reached through the menu or back, because
            // the previous pick left another page showing.
            Assert.Contains("== NotificationDetails", session.Do("menu", "tap Dashboard", "pick NotificationsListview 1"));
            Assert.Contains("== DocumentLanding", session.Do("back", "pick NotificationsListview 2"));
            Assert.Contains("== ServiceRequestDashboard", session.Do("menu", "tap Dashboard", "pick NotificationsListview 3"));
            Assert.Contains("WebView MyView: http://127.0.0.1", session.Do("menu", "tap Dashboard", "pick NotificationsListview 4"));
        }

        [Fact]
        public void HelplineCallAsksPermissionAndConfirmationThenDials()
        {
            using var session = new PhoneSession();
            session.SignIn();
            // The call first asks for confirmation with the helpline number, and answering No ends
            // without dialing.
            Assert.Contains("ALERT Call: Are you sure you want to call +15550123? [Yes, No]", session.Do("tap CallBtnImg"));
            Assert.DoesNotContain("DIAL", session.Do("answer No"));
            Assert.Contains("DIAL +15550123", session.Do("tap CallBtnImg", "answer Yes"));
        }

        [Fact]
        public void BackReturnsToTheDashboardAndExitsFromIt()
        {
            using var session = new PhoneSession();
            session.SignIn();
            // Back from a page opened off the dashboard returns to the dashboard.
            Assert.StartsWith("== Dashboard", session.Do("tap My Passes", "back"));
            Assert.StartsWith("== Dashboard", session.Do("tap Documents", "back"));
            Assert.Contains("EXIT", session.Do("back"));
            Assert.True(session.Phone.Exited);
        }
    }
}
