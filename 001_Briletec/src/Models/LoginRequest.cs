/*
 * Groups an ITSId and a password with a DeviceRegistration record.
 */
namespace Briletec.Models
{
    public class LoginRequest
    {
        public int ITSId { get; set; }
        public string Password { get; set; }
        public DeviceRegistration DeviceDetails { get; set; }
    }
}
