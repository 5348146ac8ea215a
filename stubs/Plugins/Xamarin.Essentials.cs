// Stand-in for Xamarin.Essentials (served, but its build throws off a device): the members the app
// calls, kept on this machine. Preferences live in a file beside the app's database.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly object gate = new object();

        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "preferences.txt");

        static Dictionary<string, string> Load()
        {
            var values = new Dictionary<string, string>();
            if (File.Exists(FilePath))
                foreach (var line in File.ReadAllLines(FilePath))
                {
                    var tab = line.IndexOf('\t');
                    if (tab > 0) values[line.Substring(0, tab)] = Uri.UnescapeDataString(line.Substring(tab + 1));
                }
            return values;
        }

        static T Read<T>(string key, T defaultValue, Func<string, T> parse)
        {
            lock (gate)
            {
                if (!Load().TryGetValue(key, out var text)) return defaultValue;
                try { return parse(text); } catch (FormatException) { return defaultValue; }
            }
        }

        static void Write(string key, string text)
        {
            lock (gate)
            {
                var values = Load();
                if (text == null) values.Remove(key); else values[key] = text;
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + Uri.EscapeDataString(p.Value)));
            }
        }

        public static string Get(string key, string defaultValue) => Read(key, defaultValue, t => t);
        public static bool Get(string key, bool defaultValue) => Read(key, defaultValue, bool.Parse);
        public static int Get(string key, int defaultValue) => Read(key, defaultValue, t => int.Parse(t, CultureInfo.InvariantCulture));
        public static DateTime Get(string key, DateTime defaultValue) => Read(key, defaultValue, t => DateTime.FromBinary(long.Parse(t, CultureInfo.InvariantCulture)));

        public static void Set(string key, string value) => Write(key, value);
        public static void Set(string key, bool value) => Write(key, value.ToString());
        public static void Set(string key, int value) => Write(key, value.ToString(CultureInfo.InvariantCulture));
        public static void Set(string key, DateTime value) => Write(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        /// <summary>Internet, or the value named by the environment variable NETWORK_ACCESS.</summary>
        public static NetworkAccess NetworkAccess =>
            Enum.TryParse(Environment.GetEnvironmentVariable("NETWORK_ACCESS"), true, out NetworkAccess access) ? access : NetworkAccess.Internet;
    }

    public static class AppInfo
    {
        /// <summary>
        /// Taken from the assembly's version, cut to three parts, rather than from the installed
        /// package as Essentials does.
        /// </summary>
        public static string VersionString =>
            (Xamarin.Forms.Application.Current?.GetType().Assembly ?? typeof(AppInfo).Assembly).GetName().Version.ToString(3);
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// Fixed at Android whatever this machine runs, while Essentials reports the real platform.
        /// </summary>
        public static string Platform => "Android";
        /// <summary>
        /// The operating system's description stands in for the device model here.
        /// </summary>
        public static string Model => RuntimeInformation.OSDescription;
        public static string VersionString => Environment.OSVersion.VersionString;
    }

    public enum BrowserLaunchMode { SystemPreferred, External }
    public enum BrowserTitleMode { Default, Show, Hide }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; }
        public BrowserTitleMode TitleMode { get; set; }
        public System.Drawing.Color PreferredToolbarColor { get; set; }
        public System.Drawing.Color PreferredControlColor { get; set; }
    }

    public static class Browser
    {
        /// <summary>
        /// The options are ignored, and the address goes to Xamarin.Forms' Device.OpenUri instead
        /// of an in-app browser.
        /// </summary>
        public static Task OpenAsync(string uri, BrowserLaunchOptions options)
        {
            Xamarin.Forms.Device.OpenUri(new Uri(uri));
            return Task.CompletedTask;
        }
    }
}
