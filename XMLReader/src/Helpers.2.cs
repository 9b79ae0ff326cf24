/*
 * Formats a dictionary as text, one key=value line per entry in the dictionary's own enumeration
 * order.
 */
using System.Collections.Generic;
using System.Text;

namespace XMLReader
{
    public static class Helpers
    {
        public static string DumpDictionary(Dictionary<string, object> dict)
        {
            var sb = new StringBuilder();
            foreach(var key in dict.Keys)
                sb.AppendLine($"{key}={dict[key]}");
            return sb.ToString();   
        }
    }
}
