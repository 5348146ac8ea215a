/*
 * Platform contract for dialing a phone number, returning a bool result.
 */
namespace Briletec
{
    public interface IDialer
    {
        bool Dial(string number);
    }
}
