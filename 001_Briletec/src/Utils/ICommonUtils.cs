/*
 * Document-saving contract that takes the file content as a Base64 string instead of a byte array.
 */
namespace Briletec.Utils
{
    public interface ICommonUtils
    {
        string SaveDocument(string folderName, string name, string base64File);
    }
}
