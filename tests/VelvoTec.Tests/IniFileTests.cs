/*
 * Checks how IniFile finds, writes and rereads its settings file when it runs as a Notepad++
 * plug-in and when it runs standalone. Each test instance makes its own random temp folder, and a
 * fake window procedure answers the config-folder message with that folder's path. Tests call
 * IniFile.init to load the file, use the setters to write it, and call init again to reread the
 * values. The folder is deleted when the instance is disposed.
 */
using Mitatix.NppPluginNET.PluginInfrastructure;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TellaLin;
using Xunit;

namespace VelvoTec.Tests
{
    /// <summary>
    /// IniFile in the plug-in: a fake Notepad++ window answers NPPM_GETPLUGINSCONFIGDIR with a temp
    /// folder, whose VelvoTec folder exists as Main.CommandMenuInit leaves it.
    /// </summary>
    public class IniFileTests : IDisposable
    {
        /// <summary>
        /// A fake window handle. IniFile sends its messages to PluginBase.nppData._nppHandle, and
        /// that is set to this handle.
        /// </summary>
        private static readonly IntPtr npp = (IntPtr)0x4E5050;
        /// <summary>
        /// A new random name for each test instance, so the tests never share a settings file.
        /// </summary>
        private readonly string configDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private string Cfg => Path.Combine(configDir, "VelvoTec", "velvotecgui.cfg");

        public IniFileTests()
        {
            Directory.CreateDirectory(Path.Combine(configDir, "VelvoTec"));
            // Copies only the folder path into the caller's buffer for the config-folder message.
            // Every message returns 1.
            Win32.RegisterWindowProcedure(npp, (hWnd, msg, wParam, lParam) =>
            {
                if (msg == (uint)NppMsg.NPPM_GETPLUGINSCONFIGDIR)
                    Marshal.Copy(configDir.ToCharArray(), 0, lParam, configDir.Length);
                return (IntPtr)1;
            });
            PluginBase.nppData._nppHandle = npp;
            // Makes IniFile ask the window for the folder instead of using the program's own
            // directory.
            IniFile.NppPlugin = true;
        }

        public void Dispose() => Directory.Delete(configDir, true);

        [Fact]
        public void SettingsAreKeptInTheCfgOfTheNppConfigFolder()
        {
            IniFile.init();
            Assert.Equal(Cfg, IniFile.IniFileName);
            // With no cfg file present, init leaves the VelvoTec colour mode selected.
            Assert.Equal(1, IniFile.ColorVelvoTec);

            IniFile.setBoolParm("liveFormattingONcheckBox.Checked", true);
            IniFile.updateProfileName("Reports", 2);
            IniFile.setLastUsedVersion("1.0.0.0");
            IniFile.setProfilePath(configDir);
            IniFile.setLanguage("de");
            // This second init rereads everything the setters above wrote to the file.
            IniFile.init();

            Assert.Equal((1, 0, 0), (IniFile.ColorVelvoTec, IniFile.ColorSQL, IniFile.ColorKeep));
            Assert.Equal(1, IniFile.LiveFormattingON);
            Assert.Equal("Reports", IniFile.getProfileName(2));
            // A profile that was never named reads back as "Profile " followed by its number.
            Assert.Equal("Profile 3", IniFile.getProfileName(3));
            Assert.Equal("1.0.0.0", IniFile.getLastUsedVersion());
            Assert.Equal(configDir, IniFile.getProfilePath());
            Assert.Equal("de", IniFile.Language);
        }

        [Theory]
        [InlineData(1, 1, 1, 1, 0, 0)]
        [InlineData(0, 1, 1, 0, 1, 0)]
        [InlineData(0, 0, 1, 0, 0, 1)]
        public void InitKeepsOneColourMode(int velvoTec, int sql, int keep, int velvoTecKept, int sqlKept, int keepKept)
        {
            // Several colour flags set to 1 at once. init keeps only the first one in the order
            // VelvoTec, SQL, Keep, so (0,1,1) leaves just SQL.
            File.WriteAllText(Cfg, "[VelvoTec]\r\ncolourVelvoTecradioButton.Checked=" + velvoTec
                + "\r\ncolourSQLradioButton.Checked=" + sql + "\r\ncolourKeepradioButton.Checked=" + keep + "\r\n");
            IniFile.init();
            Assert.Equal((velvoTecKept, sqlKept, keepKept), (IniFile.ColorVelvoTec, IniFile.ColorSQL, IniFile.ColorKeep));
        }

        [Fact]
        public void ProfilePathDefaultsToTheConfigFolder()
        {
            IniFile.init();
            Assert.Equal(Path.Combine(configDir, "VelvoTec"), IniFile.getProfilePath());
        }

        [Fact]
        public void ProfilePathOfARemovedFolderIsResetOnceWithAMessage()
        {
            IniFile.init();
            IniFile.setProfilePath(Path.Combine(configDir, "removed"));
            int messages = 0;
            // The timer closes every open form every 200 ms and counts each one. This both
            // unblocks a modal message box and counts how many appear.
            using (Timer closer = new Timer { Interval = 200 })
            {
                closer.Tick += (s, e) => { foreach (Form box in Application.OpenForms.Cast<Form>().ToArray()) { messages++; box.Close(); } };
                closer.Start();
                // The first call finds the folder missing, resets it to the cfg folder and shows
                // one message. The second call gets the reset path silently, so the count ends at
                // 1.
                Assert.Equal(IniFile.IniFilePath, IniFile.getProfilePath());
                Assert.Equal(IniFile.IniFilePath, IniFile.getProfilePath());
            }
            Assert.Equal(1, messages);
        }

        [Fact]
        public void StandaloneKeepsTheCfgBesideTheProgram()
        {
            IniFile.NppPlugin = false;
            IniFile.init();
            // Standalone, the cfg sits in a VelvoTec folder under the program's base directory.
            Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VelvoTec", "velvotecgui.cfg"), IniFile.IniFileName);
        }
    }
}
