using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace com.velvotec.utilities.java
{
    /// <summary>
    /// Ports of string helpers; the split methods treat the separator as a regular expression, not
    /// literal text.
    /// </summary>
    public class StringUtil
    {
        /// <summary>
        /// repeat n times string c
        /// </summary>
        /// <param name="c">character to repeat</param>
        /// <param name="n">number of repeats</param>
        /// <returns>string with repeated characters</returns>
        public static string repeat(char c, int n)
        {
            string s = "";
            // Zero or a negative n gives an empty string.
            for (int i = 0; i < n; i++)
            {
                s += c.ToString();
            }

            return s;
        }

        /// <summary>
        /// repeat n times string c
        /// </summary>
        /// <param name="c">string to repeat</param>
        /// <param name="n">number of repeats</param>
        /// <returns>string with repeated strings</returns>
        public static string repeat(string c, int n)
        {
            string s = "";
            for (int i = 0; i < n; i++)
            {
                s += c; // no toString();
            }

            return s;
        }

        /// <summary>
        /// Despite the name, the search string is replaced literally, not as a pattern.
        /// </summary>
        public static string replaceAll(string text, string s, string r)
        {
            return text.Replace(s, r);
        }

        public static List<string> split(string text, string splitString)
        {
            return Regex.Split(text, splitString).ToList();
        }

        public static List<string> Split(string text, string splitString)
        {
            return Regex.Split(text, splitString).ToList();
        }
    }
}
