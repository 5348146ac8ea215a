/*
 * Platform contract for closing the app.
 */
namespace Briletec
{
    public interface IAppExit
    {
        void MakeAppExit();
    }
}
