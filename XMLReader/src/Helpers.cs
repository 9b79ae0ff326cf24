/*
 * Writes each dictionary entry as a key=value line into one string, in the dictionary's
 * enumeration order; a null value leaves nothing after the equals sign.
 */
using System.Collections.Generic;
using System.Text;

namespace XMLReader
{
    public static class Helpers
    {

        public static string DumpDictionary(Dictionary<string, object> dict)
        {
            StringBuilder sb = new ();
            foreach(string key in dict.Keys)
            {
                sb.AppendLine($"{key}={dict[key]}");
            }
            return sb.ToString();
        }
    
    }
}
