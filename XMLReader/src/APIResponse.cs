/*
 * Carries one API call's outcome: success flag, status code and body text.
 */
namespace XMLReader
{
    public class APIResponse
    {
        public bool Success;
        public int StatusCode;
        public string Data = "";
    }
}
