/*
 * Splits a string by a regular expression and can drop trailing empty pieces.
 */
using System;

internal static class StringHelper{
    public static string[] Split(this string self, string regexDelimiter, bool trimTrailingEmptyStrings) {
        string[] result = System.Text.RegularExpressions.Regex.Split(self, regexDelimiter);

        if (trimTrailingEmptyStrings) {
            if (result.Length > 1) {
                // Walks back to the last non-empty piece: "a,b,," split on "," gives a, b, "", "",
                // and i stops at 2, so the array becomes a, b. If every piece is empty, the array
                // stays unchanged.
                for (int i = result.Length; i > 0; i--) {
                    if (result[i - 1].Length > 0) {
                        if (i < result.Length) Array.Resize(ref result, i);

                        break;
                    }
                }
            }
        }

        return result;
    }
}
