// Stand-in for Plugin.FirebasePushNotification: the push service cannot be had here, so nothing
// arrives. The token is made once and kept beside the app's data.
using System;
using System.Collections.Generic;
using System.IO;

namespace Plugin.FirebasePushNotification
{
    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public string Token { get; set; }
    }

    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public IDictionary<string, object> Data { get; set; } = new Dictionary<string, object>();
    }

    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
        public IDictionary<string, object> Data { get; set; } = new Dictionary<string, object>();
    }

    public class FirebasePushNotificationErrorEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class FirebasePushNotificationManager
    {
        readonly List<string> topics = new List<string>();

        public string Token
        {
            get
            {
                // Unlike the plugin, whose token is issued by Firebase, this stub makes a random
                // GUID on first read and keeps it in a file, so it never changes or refreshes.
                var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "push_token.txt");
                if (!File.Exists(path))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(path);
            }
        }

        public IReadOnlyList<string> SubscribedTopics => topics;

        public void Subscribe(string topic)
        {
            if (!topics.Contains(topic)) topics.Add(topic);
        }

        /// <summary>
        /// Never raised in this stub, whereas the plugin raises them.
        /// </summary>
        public event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;
        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;
        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;
        public event EventHandler<FirebasePushNotificationErrorEventArgs> OnNotificationError;
    }

    public static class CrossFirebasePushNotification
    {
        public static FirebasePushNotificationManager Current { get; } = new FirebasePushNotificationManager();
    }
}
