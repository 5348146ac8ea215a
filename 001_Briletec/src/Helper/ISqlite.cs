/*
 * Platform contract that turns a file name into a local file path.
 */
namespace Briletec.Helper
{
    public interface ISqlite
    {
        string GetLocalFilePath(string filename);
    }
}
