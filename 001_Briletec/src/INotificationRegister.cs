/*
 * Platform contract for registering a device push token with a set of tags, returning a bool.
 */
namespace Briletec
{
    public interface INotificationRegister
    {
        bool RegisterForPush(string DeviceToken, string[] _tags);
    }
}
