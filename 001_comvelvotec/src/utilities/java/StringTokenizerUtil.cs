/*
 * Splits a string into a list once, in the constructor, and then hands the pieces out in order
 * through hasMoreTokens and nextToken, which share a cursor starting at -1. With returnDelims set,
 * every character of delims is a delimiter and the delimiters stay in the list; otherwise the text
 * is split on those characters and they are dropped.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace com.velvotec.utilities.java
{
    public class StringTokenizerUtil
    {
        private List<string> listStr;

        private int maxPosition;

        private int currentPosition = -1;

        public StringTokenizerUtil(string text, string delims, bool returnDelims)
        {
            if (returnDelims)
            {
                // SQL Parser
                splitSQL(text, delims);
            }
            else
            {
                // splitting of &VELVOTEC command
                splitOptionString(text, delims);
            }
        }

        private void splitSQL(string text, string delims)
        {
            var charsDelim = delims.ToCharArray().ToList();
            var i = 0;
            // Builds an escaped alternation in one capturing group. Because of the group,
            // Regex.Split keeps each delimiter as an element: "a,b" with "," gives ["a", ",",
            // "b"], and two adjacent delimiters leave an empty string between them.
            var s = "(";
            foreach (var charDel in charsDelim)
            {
                s += Regex.Escape(charDel.ToString());
                i++;
                if (i < charsDelim.Count)
                {
                    s += "|"; // or
                }
            }
            s += ")";

            listStr = Regex.Split(text, s).ToList();
            maxPosition = listStr.Count;
        }

        private void splitOptionString(string text, string delim)
        {
            listStr = text.Split(delim.ToCharArray()).ToList();
            maxPosition = listStr.Count;
        }

        public bool hasMoreTokens()
        {
            // True while at least one unread piece remains.
            return currentPosition < maxPosition - 1;
        }

        /// <summary>
        /// There is no bounds check here. Calling past the end makes the list indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string nextToken()
        {
            currentPosition++;
            return listStr[currentPosition];
        }

        public List<string> getList()
        {
            return listStr;
        }

        public string[] getArray()
        {
            return listStr.ToArray();
        }
    }
}
