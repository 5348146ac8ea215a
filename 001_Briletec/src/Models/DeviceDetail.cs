/*
 * Defines an empty class whose only member is a parameterless constructor.
 */
namespace Briletec.Models
{
    public class DeviceDetail
    {
        public DeviceDetail()
        {

        }
    }
}
