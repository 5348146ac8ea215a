// Stand-in for Plugin.Media: this machine has no camera; the gallery picks the file named by the
// environment variable PICK_PHOTO (unset: the person cancelled).
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Medium, Large, Full, Custom, MaxWidthHeight }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
    }

    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
    }

    public class MediaFile : IDisposable
    {
        readonly string path;
        public MediaFile(string path) { this.path = path; }
        public string Path => path;
        public Stream GetStream() => new MemoryStream(File.ReadAllBytes(path));
        public void Dispose() { }
    }
}

namespace Plugin.Media
{
    public class MediaImplementation
    {
        public bool IsCameraAvailable => false;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;

        /// <summary>
        /// Always gives null, which the plugin returns when the person cancels, and the options are
        /// ignored.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult<MediaFile>(null);

        /// <summary>
        /// PhotoSize is ignored here, so no resizing is done.
        /// </summary>
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            var path = Environment.GetEnvironmentVariable("PICK_PHOTO");
            return Task.FromResult(string.IsNullOrEmpty(path) ? null : new MediaFile(path));
        }
    }

    public static class CrossMedia
    {
        public static MediaImplementation Current { get; } = new MediaImplementation();
    }
}
