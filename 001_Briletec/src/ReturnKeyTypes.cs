/*
 * Return-key styles a keyboard can show, numbered from Default as 0.
 */
namespace Briletec
{
    public enum ReturnKeyTypes
    {
        Default,
        Go,
        Google,
        Join,
        Next,
        Route,
        Search,
        Send,
        Yahoo,
        Done,
        EmergencyCall,
        Continue
    }
}
