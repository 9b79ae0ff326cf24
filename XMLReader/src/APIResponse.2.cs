/*
 * Plain result of a backend call: success flag, HTTP status and body text.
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
