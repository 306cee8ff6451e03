// Stand-in for the Windows API that the plug-in calls through class Win32 (user32 SendMessage,
// kernel32 GetPrivateProfileInt/GetPrivateProfileString/WritePrivateProfileString), which cannot
// be loaded off Windows. Compiled into the plug-in. SendMessage goes to the window procedure a
// stand-in host registered for the handle; the INI functions read and write the file themselves.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Mitatix.NppPluginNET.PluginInfrastructure
{
    public static class Win32
    {
        public const int MAX_PATH = 260;

        public delegate IntPtr WindowProcedure(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        private static readonly Dictionary<IntPtr, WindowProcedure> procedures = new Dictionary<IntPtr, WindowProcedure>();

        public static void RegisterWindowProcedure(IntPtr hWnd, WindowProcedure procedure)
        {
            procedures[hWnd] = procedure;
        }

        /// <summary>
        /// A handle nobody registered answers 0, as a missing window does.
        /// </summary>
        public static IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam)
        {
            WindowProcedure procedure;
            return procedures.TryGetValue(hWnd, out procedure) ? procedure(hWnd, Msg, wParam, lParam) : IntPtr.Zero;
        }

        public static IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, IntPtr lParam)
        {
            return SendMessage(hWnd, Msg, (IntPtr)wParam, lParam);
        }

        public static IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam)
        {
            return SendMessage(hWnd, Msg, (IntPtr)wParam, (IntPtr)lParam);
        }

        public static IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, com.velvotec.api.enums.gui.eLangs_npp lParam)
        {
            return SendMessage(hWnd, Msg, (IntPtr)wParam, (IntPtr)(int)lParam);
        }

        /// <summary>
        /// Like a Unicode P/Invoke: a zeroed buffer of capacity+1 UTF-16 chars, read back up to its NUL.
        /// </summary>
        public static IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, StringBuilder lParam)
        {
            int size = (lParam.Capacity + 1) * 2;
            IntPtr buffer = Marshal.AllocHGlobal(size);
            Marshal.Copy(new byte[size], 0, buffer, size);
            IntPtr result = SendMessage(hWnd, Msg, (IntPtr)wParam, buffer);
            lParam.Clear().Append(Marshal.PtrToStringUni(buffer));
            Marshal.FreeHGlobal(buffer);
            return result;
        }

        /// <summary>
        /// Scintilla takes char*: the text goes as NUL-terminated UTF-8.
        /// </summary>
        public static IntPtr SendMessage(IntPtr hWnd, SciMsg Msg, int wParam, string lParam)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(lParam + "\0");
            IntPtr buffer = Marshal.AllocHGlobal(bytes.Length);
            Marshal.Copy(bytes, 0, buffer, bytes.Length);
            IntPtr result = SendMessage(hWnd, (uint)Msg, (IntPtr)wParam, buffer);
            Marshal.FreeHGlobal(buffer);
            return result;
        }

        /// <summary>
        /// Missing key or empty value gives the default; otherwise the leading integer, or 0.
        /// </summary>
        public static int GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName)
        {
            string value = ReadValue(lpAppName, lpKeyName, lpFileName);
            if (string.IsNullOrEmpty(value))
                return nDefault;
            Match number = Regex.Match(value, @"^[+-]?\d+");
            return number.Success ? int.Parse(number.Value) : 0;
        }

        /// <summary>
        /// Copies the value, or the default when the key is missing, at most nSize-1 chars followed
        /// by a NUL, and returns the number of chars copied.
        /// </summary>
        public static int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, char[] lpReturnedString, int nSize, string lpFileName)
        {
            string value = ReadValue(lpAppName, lpKeyName, lpFileName) ?? lpDefault;
            int length = Math.Min(value.Length, nSize - 1);
            value.CopyTo(0, lpReturnedString, 0, length);
            lpReturnedString[length] = '\0';
            return length;
        }

        /// <summary>
        /// Creates the file, the section and the key as needed; like Windows, not the folder.
        /// </summary>
        public static bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName)
        {
            if (!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(lpFileName))))
                return false;
            List<string> lines = ReadLines(lpFileName);
            int sectionEnd;
            int line = FindKey(lines, lpAppName, lpKeyName, out sectionEnd);
            if (line >= 0)
                lines[line] = lpKeyName + "=" + lpString;
            else if (sectionEnd >= 0)
                lines.Insert(sectionEnd, lpKeyName + "=" + lpString);
            else
                lines.AddRange(new[] { "[" + lpAppName + "]", lpKeyName + "=" + lpString });
            File.WriteAllText(lpFileName, string.Join("\r\n", lines) + "\r\n");
            return true;
        }

        private static List<string> ReadLines(string file)
        {
            return File.Exists(file) ? new List<string>(File.ReadAllLines(file)) : new List<string>();
        }

        private static string ReadValue(string section, string key, string file)
        {
            List<string> lines = ReadLines(file);
            int sectionEnd;
            int line = FindKey(lines, section, key, out sectionEnd);
            return line < 0 ? null : lines[line].Substring(lines[line].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// Section and key names match case-insensitively. Returns the key's line or -1;
        /// sectionEnd is the line after the section's last entry, or -1 when there is no section.
        /// </summary>
        private static int FindKey(List<string> lines, string section, string key, out int sectionEnd)
        {
            sectionEnd = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.IndexOf(']') > 0)
                {
                    inSection = string.Equals(line.Substring(1, line.IndexOf(']') - 1).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                        sectionEnd = i + 1;
                    continue;
                }
                if (!inSection || line.Length == 0)
                    continue;
                sectionEnd = i + 1;
                int equals = line.IndexOf('=');
                if (equals > 0 && string.Equals(line.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
