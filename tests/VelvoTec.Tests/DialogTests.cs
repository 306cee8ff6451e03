using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TellaLin;
using TellaLin.Dialoge;
using TellaLin.Forms;
using VelvoTecVSIX;
using Xunit;

namespace VelvoTec.Tests
{
    [Collection("frmMyDlg")]
    public class DialogTests
    {
        /// <summary>Runs the modal rename dialog, typing a name and pressing OK or Cancel from a timer.</summary>
        private static string rename(string currentName, string typed, string button)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.OfType<ProfileNameEdit>().FirstOrDefault();
                if (dialog == null) return;
                timer.Stop();
                dialog.Controls.OfType<TextBox>().Single().Text = typed;
                dialog.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
            };
            timer.Start();
            return ProfileNameEdit.ShowDialog(currentName);
        }

        [Fact]
        public void ProfileNameEditReturnsEnteredNameOrEmptyWhenCancelled()
        {
            Assert.Equal("Team", rename("Profile 1", "Team", "OK"));
            Assert.Equal("", rename("Profile 1", "Team", "Cancel"));
        }

        [Fact]
        public void DebugfrmShowsTheText()
        {
            Debugfrm debug = new Debugfrm();
            debug.setDebugText(new StringBuilder("{ \"SRCE_DB\" : \"ORACLE\" }\nline 2"));
            Assert.Equal("{ \"SRCE_DB\" : \"ORACLE\" }\nline 2", debug.Controls.OfType<TextBox>().Single().Text);
        }

        [Fact]
        public void LicenseRefusesAnyKey()
        {
            License entered = new License("Ann", "Lee", "Single", "ABCD-1234-EFGH", "", "Notepad");
            Assert.False(entered.checklicenseKeyOK());
            Assert.Equal("The licence key is not valid.", entered.getCheckMessage());
        }

        [Fact]
        public void LicenseReadsBackStoredFields()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            Assert.Equal("", new License(folder, "").key);
            string saved = IniFile.IniFilePath;
            IniFile.IniFilePath = folder;
            new License("Ann", "Lee", "Single", "ABCD-1234-EFGH", "2027", "").storeLicensePersistent();
            IniFile.IniFilePath = saved;
            License read = new License(folder, "");
            Assert.Equal(new[] { "Ann", "Lee", "Single", "ABCD-1234-EFGH", "2027" },
                new[] { read.firstName, read.name, read.licenseType, read.key, read.upgradeLimit });
            Assert.False(read.checklicenseKeyOK());
        }
    }
}
