/*
 * Adds a string extension that splits on a regular expression and can drop the empty strings left
 * at the end of the result.
 */
using System.Text.RegularExpressions;

internal static class StringHelper
{
    public static string[] Split(this string self, string regexDelimiter, bool trimTrailingEmptyStrings)
    {
        string[] result = Regex.Split(self, regexDelimiter);

        if (trimTrailingEmptyStrings)
        {
            if (result.Length > 1)
            {
                // Walks back from the end to the last non-empty element and cuts the array after
                // it: "a,b,," split on "," gives ["a","b","",""], i stops at 2 and two elements
                // remain. If every element is empty, nothing is cut.
                for (int i = result.Length; i > 0; i--)
                {
                    if (result[i - 1].Length > 0)
                    {
                        if (i < result.Length) System.Array.Resize(ref result, i);
                        break;
                    }
                }
            }
        }

        return result;
    }
}
