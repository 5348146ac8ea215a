/*
 * Contract for platform code that saves document bytes, renders a view to image bytes and supplies
 * a unique id.
 */
using Xamarin.Forms;

namespace Briletec.DependencyServices
{
    public interface ICommonUtils
    {
        string SaveDocument(string folderName, string name, byte[] fileArray);
        byte[] ConvertToImage(View pView, float height, bool isSaved = false, bool diffHeight = true);
        string GetUniqueId();
    }
}
