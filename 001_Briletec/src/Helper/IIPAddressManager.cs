/*
 * Platform contract for reading the device IP address as a string.
 */
namespace Briletec.Helper
{
    public interface IIPAddressManager
    {
        string GetIPAddress();       
    }
}
