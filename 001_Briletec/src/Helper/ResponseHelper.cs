/*
 * Holds a response body as text with its numeric status code.
 */
namespace Briletec.Helper
{
   public class ResponseHelper
    {
        public string Data { get; set; }
        public int StatusCode { get; set; }
    }
}
