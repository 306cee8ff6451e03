/*
 * Stores the plugin's settings in an INI file and caches most of its flags in static properties.
 * init works out the file location, then loads every cached value through RefreshProperties and
 * reconciles the three colour flags. The setters that touch cached keys call RefreshProperties
 * after writing, so the properties follow the file. Profile names, the profile path and the last
 * used version are not cached and are read from the file on each call.
 */
using Mitatix.NppPluginNET.PluginInfrastructure;
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
namespace TellaLin
{
    /// <summary>
    /// Settings live in the [VelvoTec] section of velvotecgui.cfg, in Notepad++'s plugin config
    /// directory, or in the application folder when it runs standalone.
    /// </summary>
    public static class IniFile
    {
        /// <summary>
        /// Settings folder, the VelvoTec subfolder of the config directory; getProfilePath falls
        /// back to it when no usable profile path is stored.
        /// </summary>
        public static string IniFilePath { get; set; } = null;
        /// <summary>
        /// Full path passed to every profile read and write; it stays null until init sets it, so
        /// init has to run before any other member is used.
        /// </summary>
        public static string IniFileName { get; set; } = null;
        public static string Language { get; set; } = "en";

        public static int ColorVelvoTec { get; set; } = 0;
        public static int ColorSQL { get; set; } = 0;
        public static int ColorKeep { get; set; } = 0;
        public static int EULAaccepted { get; set; } = 0;

        public static int LiveFormattingON { get; set; } = 0;
        public static int LivePreviewON { get; set; } = 0;

        public static int ToolTipShown { get; set; } = 0;

        public static bool StandAlone { get; set; } = false;
        /// <summary>
        /// Decides in init whether the settings folder comes from Notepad++ or from the application
        /// directory, so it must be set before init runs.
        /// </summary>
        public static bool NppPlugin { get; set; } = true;

        public static int FormatDocumentWhenNothingSelected { get; set; } = 1;
        public static int FormatSelectedText { get; set; } = 1;
        public static int ShowExampleBox { get; set; } = 1;

        public static void init()
        {
            StringBuilder path = new StringBuilder(Win32.MAX_PATH);
            if (NppPlugin)
                Win32.SendMessage(PluginBase.nppData._nppHandle, (uint)NppMsg.NPPM_GETPLUGINSCONFIGDIR, Win32.MAX_PATH, path);
            else
                path.Append(AppDomain.CurrentDomain.BaseDirectory);
            IniFilePath = Path.Combine(path.ToString(), "VelvoTec");
            IniFileName = Path.Combine(IniFilePath, "velvotecgui.cfg");

            // Loads the cached flags first, because the colour check below reads them.
            RefreshProperties();

            // The three colour options act as radio buttons: none set defaults to the VelvoTec
            // colours, and more than one set keeps a single choice, giving VelvoTec priority.
            int sqlOptions = ColorVelvoTec + ColorSQL + ColorKeep;
            if (sqlOptions == 0)
            {
                ColorVelvoTec = 1;
                setBoolParm("colourVelvoTecradioButton.Checked", true);
            }
            // Example: SQL 1 and Keep 1 with VelvoTec 0 give a sum of 2 and take the else branch,
            // which keeps SQL and clears Keep; each setBoolParm call also reloads every cached
            // value.
            if (sqlOptions > 1)
            {
                if (ColorVelvoTec == 1)
                {
                    ColorSQL = 0;
                    setBoolParm("colourSQLradioButton.Checked", false);
                    ColorKeep = 0;
                    setBoolParm("colourKeepradioButton.Checked", false);
                }
                else
                {
                    ColorSQL = 1;
                    setBoolParm("colourSQLradioButton.Checked", true);
                    ColorKeep = 0;
                    setBoolParm("colourKeepradioButton.Checked", false);
                }
            }
        }


        /// <summary>
        /// A missing key yields the default argument, so LivePreviewON and the three formatting
        /// options start as 1 and the other flags as 0.
        /// </summary>
        private static void RefreshProperties()
        {
            ColorVelvoTec = Win32.GetPrivateProfileInt("VelvoTec", "colourVelvoTecradioButton.Checked", 0, IniFileName);
            ColorSQL = Win32.GetPrivateProfileInt("VelvoTec", "colourSQLradioButton.Checked", 0, IniFileName);
            ColorKeep = Win32.GetPrivateProfileInt("VelvoTec", "colourKeepradioButton.Checked", 0, IniFileName);
            EULAaccepted = Win32.GetPrivateProfileInt("VelvoTec", "EULA.Checked", 0, IniFileName);
            LiveFormattingON = Win32.GetPrivateProfileInt("VelvoTec", "liveFormattingONcheckBox.Checked", 0, IniFileName);
            LivePreviewON = Win32.GetPrivateProfileInt("VelvoTec", "livePreviewONcheckBox.Checked", 1, IniFileName);

            ToolTipShown = Win32.GetPrivateProfileInt("VelvoTec", "ToolTip.Shown", 0, IniFileName);

            FormatDocumentWhenNothingSelected = Win32.GetPrivateProfileInt("VelvoTec", "formatDocumentWhenNothingSelected.Checked", 1, IniFileName);
            FormatSelectedText = Win32.GetPrivateProfileInt("VelvoTec", "formatSelectedCode.Checked", 1, IniFileName);
            ShowExampleBox = Win32.GetPrivateProfileInt("VelvoTec", "showExampleBox.Checked", 1, IniFileName);

            // GetPrivateProfileString writes a NUL-terminated value into this zero-filled buffer;
            // TrimEnd drops the unused NULs so Language holds only the text.
            char[] language = new char[Win32.MAX_PATH];
            Win32.GetPrivateProfileString("VelvoTec", "language", "en", language, Win32.MAX_PATH, IniFileName);
            Language = new string(language).TrimEnd('\0');
        }


        public static string getProfileName(int p_profileId)
        {
            char[] buffer = new char[Win32.MAX_PATH];
            // Reads key profile<N>Name; for id 3 with no entry the result is "Profile 3".
            Win32.GetPrivateProfileString("VelvoTec", "profile" + p_profileId + "Name", "Profile " + p_profileId, buffer, Win32.MAX_PATH, IniFileName);
            return new string(buffer).TrimEnd('\0');
        }

        public static string getLastUsedVersion()
        {
            char[] buffer = new char[Win32.MAX_PATH];
            Win32.GetPrivateProfileString("VelvoTec", "currentVersion", "", buffer, Win32.MAX_PATH, IniFileName);
            return new string(buffer).TrimEnd('\0');
        }

        /// <summary>
        /// Refreshes afterwards so the Language property matches the new value at once.
        /// </summary>
        public static void setLanguage(String text)
        {
            Win32.WritePrivateProfileString("VelvoTec", "language", text, IniFileName);
            RefreshProperties();
        }

        /// <summary>
        /// Profile names are not cached, so no refresh is needed after writing.
        /// </summary>
        public static void updateProfileName(String text, int currentProfileId)
        {
            Win32.WritePrivateProfileString("VelvoTec", "profile" + currentProfileId + "Name", text, IniFileName);
        }

        public static void setLastUsedVersion(string assemblyVersion)
        {
            Win32.WritePrivateProfileString("VelvoTec", "currentVersion", assemblyVersion, IniFileName);
        }

        public static void setProfilePath(string profilePath)
        {
            Win32.WritePrivateProfileString("VelvoTec", "profilePathChars", profilePath, IniFileName);
        }

        /// <summary>
        /// An empty stored value is replaced by IniFilePath without a message, and a directory that
        /// no longer exists is replaced after a message box; in both cases the replacement is
        /// written back so later calls read it directly.
        /// </summary>
        public static string getProfilePath()
        {
            char[] buffer = new char[Win32.MAX_PATH];
            Win32.GetPrivateProfileString("VelvoTec", "profilePathChars", "", buffer, Win32.MAX_PATH, IniFileName);
            string profilePath = new string(buffer).TrimEnd('\0');

            //for exception in case profile path is null
            if (profilePath == null)
            {
                MessageBox.Show("ProfilePath is null, Profile Path Reset to Default", "Profile Path Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                profilePath = IniFilePath;
                setProfilePath(profilePath);

            }
            if (profilePath.Equals(""))
            {
                profilePath = IniFilePath;
                setProfilePath(profilePath);
            }
            if (!Directory.Exists(profilePath))
            {
                MessageBox.Show("Profile Directory does not exist anymore, Profile Path Reset to Default", "Profile Path Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                profilePath = IniFilePath;
                setProfilePath(profilePath);
            }
            return profilePath;
        }

        /// <summary>
        /// Stores "1" or "0", which GetPrivateProfileInt reads back as 1 and 0, then reloads all
        /// cached properties so the matching int property changes too.
        /// </summary>
        public static void setBoolParm(string property, bool flag)
        {
            Win32.WritePrivateProfileString("VelvoTec", property, flag ? "1" : "0", IniFileName);
            RefreshProperties();
        }
    }
}
