// Stand-in for Syncfusion (Licensing, SfPdfViewer): RegisterLicense keeps the key and validates
// nothing; SfPdfViewer is a plain view that reads the document and knows its size and page count.
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static string Key { get; private set; }
        public static void RegisterLicense(string key) { Key = key; }
    }
}

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : View
    {
        public long DocumentSize { get; private set; }
        public int PageCount { get; private set; }

        public void LoadDocument(Stream stream)
        {
            var bytes = new MemoryStream();
            stream.CopyTo(bytes);
            DocumentSize = bytes.Length;
            PageCount = Regex.Matches(Encoding.Latin1.GetString(bytes.ToArray()), @"/Type\s*/Page\b").Count;
            OnPropertyChanged(nameof(PageCount));
        }
    }
}
