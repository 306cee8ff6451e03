/*
 * Reads velvotecgui.cfg in the given directory and returns the trimmed text after the first line
 * starting with profilePathChars=, ignoring case. Without the file or such a line, the directory
 * passed in is returned.
 */
using System;
using System.IO;

namespace com.velvotec.env
{
    internal static class Inicfg
    {
        public static string readTeamParmDir(string defaultParmDir)
        {
            string s = Path.Combine(defaultParmDir, "velvotecgui.cfg");

            if (File.Exists(s))
            {
                var readtext = File.ReadAllLines(s);
                foreach (var line in readtext)
                {
                    if (line.StartsWith("profilePathChars=", StringComparison.OrdinalIgnoreCase))
                    {
                        // 17 is the length of "profilePathChars=".
                        return line.Substring(17).Trim();
                    }
                }
            }

            return defaultParmDir;
        }
    }
}
