/*
 * Exercises the start page and sign-in by driving a PhoneSession with text commands ("type" a
 * field, "tap" a button, "answer" an alert) and reading back the screen text it renders. The tests
 * then check the state left behind: Preferences keys, push-notification token and topics, the
 * stored profile, the device record and the app's main page.
 */
using Briletec.Local_Data;
using Briletec.Models;
using Plugin.FirebasePushNotification;
using Xamarin.Essentials;
using Xunit;

namespace Briletec.Tests
{
    /// <summary>JOBS 1 and 2: the start page and signing in.</summary>
    public class StartAndSignInTests
    {
        [Fact]
        public void FirstLaunchOpensLoginAndAKeptSignInOpensTheDashboard()
        {
            var session = new PhoneSession();
            Assert.StartsWith("== Login", session.Screen);
            // After a first launch the "my_id" preference must already hold a non-empty value.
            Assert.NotEqual("", Preferences.Get("my_id", ""));
            Assert.Equal(CrossFirebasePushNotification.Current.Token, Preferences.Get("FirebaseToken", ""));
            Assert.Contains("briletec", CrossFirebasePushNotification.Current.SubscribedTopics);
            session.SignIn();
            // Restart returns a new session, so the sign-in kept from the old one decides the
            // start page.
            session = session.Restart();
            Assert.StartsWith("== Dashboard", session.Screen);
            Assert.IsType<Views.MasterDetails>(session.Phone.App.MainPage);
            // Disposed explicitly because the variable is reassigned and cannot use a using
            // declaration.
            session.Dispose();
        }

        [Fact]
        public void SignInStoresProfileSettingsAndDeviceThenOpensTheMenuPage()
        {
            using var session = new PhoneSession();
            var screen = session.Do("type ITSTxt 30300001", "type PasswordTxt its-pass-1", "tap Sign In");
            Assert.Contains("Welcome to the Ashara portal", screen);
            Assert.Contains("Ali Husain", screen);
            Assert.IsType<Views.MasterDetails>(session.Phone.App.MainPage);
            Assert.Equal("Ali Husain", DataManager<ITSProfile>.Instance.Get().Name);
            Assert.Equal(30300001, Preferences.Get("ITSNo", 0));
            Assert.Equal("+15550123", Preferences.Get("IVRNo", ""));
            Assert.Equal("Android", new DbRepository().GetDeviceInfo().Result.DeviceOS);
        }

        [Fact]
        public void SignInMistakesShowTheirAlertAndStayOnLogin()
        {
            using var session = new PhoneSession();
            // Only the ITS number is typed, so the empty password triggers this alert.
            Assert.Contains("ALERT Alert: Please enter your ITS number and password", session.Do("type ITSTxt 30300001", "tap Sign In"));
            session.Do("answer Ok");
            Assert.Contains("ALERT Alert: This ITS number is not registered", session.Do("type ITSTxt 30399999", "type PasswordTxt x", "tap Sign In"));
            session.Do("answer Ok");
            // The password field is not retyped in this step.
            Assert.Contains("ALERT Alert: The password is incorrect", session.Do("type ITSTxt 30300001", "tap Sign In"));
            Assert.StartsWith("== Login", session.Do("answer Ok"));
            // After all three failures the login flag stays false, or is never written and falls
            // back to the default.
            Assert.False(Preferences.Get("IsUserLoggedIn", false));
        }
    }
}
