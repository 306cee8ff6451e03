/*
 * Wraps a case-insensitive Regex. match runs it over a string and stores all matches for
 * matchFound and getMatchedString, so match must be called before either of them.
 */
using System.Text.RegularExpressions;

namespace com.velvotec.utilities.java
{
    public class RegexUtil
    {
        internal Regex pattern;

        internal MatchCollection matches;

        private RegexUtil()
        {
        }

        public RegexUtil(string s)
        {
            pattern = new Regex(s, RegexOptions.IgnoreCase);
        }

        public RegexUtil match(string s)
        {
            matches = pattern.Matches(s);
            return this;
        }

        public bool matchFound()
        {
            return matches.Count > 0;
        }

        /// <summary>
        /// Returns the first match's value, or "" when nothing matched.
        /// </summary>
        public string getMatchedString()
        {
            foreach (Match m in matches)
            {
                return m.Value;
            }
            return "";
        }
    }
}
