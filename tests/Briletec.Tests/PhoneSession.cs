using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Briletec.Tests
{
    /// <summary>
    /// The app on the phone stand-in, on a data folder of its own, against the backend stand-in
    /// that the whole test run shares.
    /// </summary>
    public sealed class PhoneSession : IDisposable
    {
        public const string QrKey = "test-key-of-24-bytes-ok!";
        static string url;
        static readonly Lazy<bool> backend = new Lazy<bool>(() =>
        {
            Server.Backend.Create(new[] { "--urls", url }).StartAsync().GetAwaiter().GetResult();
            return true;
        });

        /// <summary>The app reads its settings once, so they are set before any of its code runs.</summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Settings()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Environment.SetEnvironmentVariable("BASE_APP_URL", url + "/api/");
            Environment.SetEnvironmentVariable("PASS_QR_KEY", QrKey);
        }

        public Phone.Phone Phone { get; private set; }
        public string Screen { get; private set; }
        public string DataFolder { get; }

        public PhoneSession(string dataFolder = null, string network = null)
        {
            _ = backend.Value;
            DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "briletec-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            Environment.SetEnvironmentVariable("NETWORK_ACCESS", network);
            Phone = new Phone.Phone();
            Screen = Phone.Start();
        }

        /// <summary>Runs the commands in order and returns the last screen.</summary>
        public string Do(params string[] commands)
        {
            foreach (var command in commands)
                Screen = Phone.Run(command);
            return Screen;
        }

        /// <summary>Signs the seed's first member in and dismisses the greeting and update prompt.</summary>
        public string SignIn()
        {
            Do("type ITSTxt 30300001", "type PasswordTxt its-pass-1", "tap Sign In");
            if (Screen.Contains("old version")) Do("answer Later");
            return Do("tap Close");
        }

        /// <summary>The same data folder started again, as after the phone restarts the app.</summary>
        public PhoneSession Restart(string network = null)
        {
            Dispose();
            return new PhoneSession(DataFolder, network);
        }

        public void Dispose() => Phone.Dispose();
    }
}
