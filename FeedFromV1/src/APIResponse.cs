/*
 * Holds the outcome of an HTTP call as a success flag, status code and body text, and provides a
 * helper that renders a dictionary as key=value lines.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace FeedFromV1
{
    public class APIResponse
    {
        public bool Success = false;
        public int StatusCode = 0;
        public string Data = "";
    }

    public static class Helpers
    {
        public static string DumpDictionary(Dictionary<string, object> dict)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string key in dict.Keys)
            {
                // Each pair gets its own line; string concatenation turns a null value into
                // nothing after the equals sign.
                sb.AppendLine(key + "=" + dict[key]);

            }
            return sb.ToString();
        }


    }
}
