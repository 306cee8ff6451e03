/*
 * Supplies the shared start-up for the panel tests and checks the panel's profiles: save, reset,
 * switch, restart, copy, rename, export and import. It also checks the star and colour that mark
 * changed options. Panel.start writes the cfg the panel reads and shows a new form. PanelTest
 * gives each test an empty temp profile folder, starts the form in its constructor and removes
 * both in Dispose. A dialog is answered by calling answerDialog before the click that opens it,
 * because that click returns only after the dialog has closed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TellaLin;
using Xunit;

namespace VelvoTec.Tests
{
    /// <summary>
    /// Starts the options panel in standalone mode as a returning user's would be: velvotecgui.cfg
    /// beside the program (BaseDirectory/VelvoTec, where IniFile looks) names this version and the
    /// given profile folder, so no message box appears. The panel's version is VelvoTec.dll's:
    /// Mono's Application.ProductVersion is the calling assembly's when there is no entry assembly.
    /// </summary>
    internal static class Panel
    {
        /// <summary>
        /// Rewrites the cfg in BaseDirectory/VelvoTec on every start, so each new form reads the
        /// calling test's profile folder. currentVersion is the informational version of the
        /// assembly holding frmMyDlg, and the lines end in \r\n.
        /// </summary>
        internal static frmMyDlg start(string profileDir)
        {
            string iniDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VelvoTec");
            Directory.CreateDirectory(iniDir);
            File.WriteAllText(Path.Combine(iniDir, "velvotecgui.cfg"),
                "[VelvoTec]\r\ncurrentVersion=" + typeof(frmMyDlg).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion + "\r\nprofilePathChars=" + profileDir + "\r\n");
            // The form is shown before it is returned, so tests read and click a visible form.
            frmMyDlg form = new frmMyDlg(new[] { "VelvoTec" });
            form.Show();
            return form;
        }

        internal static IEnumerable<Control> all(Control parent)
        {
            // Lists every control under parent depth-first, each one before its children. parent
            // itself is not included.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(all(c)));
        }

        /// <summary>Types the text, unless null, into the next dialog (the file name box of a Mono file dialog, or the text box of another) and presses its button.</summary>
        internal static void answerDialog(string text, string button)
        {
            // A 50 ms timer polls for the dialog because the click that opens it blocks until the
            // dialog closes. The timer keeps ticking inside the dialog's message loop.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // The first open form that is not the panel counts as the dialog.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is frmMyDlg));
                if (dialog == null) return;
                // Stopped before acting, so each call answers one dialog only once.
                timer.Stop();
                if (text != null)
                    all(dialog).First(c => c is TextBox || c is ComboBox box && box.DropDownStyle == ComboBoxStyle.DropDown).Text = text;
                // Exactly one button must carry the given text; if none or several do, Single
                // throws.
                all(dialog).OfType<Button>().Single(b => b.Text == button).PerformClick();
            };
            timer.Start();
        }
    }

    /// <summary>A test on the panel started by Panel.start with an empty profile folder of its own.</summary>
    public abstract class PanelTest : IDisposable
    {
        /// <summary>
        /// Created by the field initialiser, before the constructor body runs, so Panel.start can
        /// already name the folder.
        /// </summary>
        protected readonly string profileDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        protected frmMyDlg form;

        protected PanelTest()
        {
            form = Panel.start(profileDir);
        }

        public virtual void Dispose()
        {
            // The form is disposed before its profile folder is deleted.
            form.Dispose();
            Directory.Delete(profileDir, true);
        }
    }

    public class ProfileTests : PanelTest
    {
        /// <summary>
        /// A tree node's text ends in " *" while its tab holds options that differ from the
        /// profile's stored ones.
        /// </summary>
        private bool starred(string node)
        {
            return form.treeView1.Nodes.Find(node, true)[0].Text.EndsWith(" *");
        }

        /// <summary>Clicks the literal colour button while the colour dialog holds the colour, and presses the dialog's button.</summary>
        private void pickColour(Color colour, string button)
        {
            // The dialog opens with this colour preset. Cancel must leave the button's colour as
            // it was, and OK must apply the preset.
            form.colorDialog1.Color = colour;
            Panel.answerDialog(null, button);
            form.colorLiterals.PerformClick();
        }

        [Fact]
        public void SaveResetAndRestartKeepTheProfile()
        {
            // lbb is changed and saved, then lba is changed and reset. After the reset, lbb keeps
            // its saved value and lba returns to its default.
            bool lbbDefault = form.lbb_CommaCheckBox.Checked, lbaDefault = form.lba_CommaCheckBox.Checked;
            form.lbb_CommaCheckBox.Checked = !lbbDefault;
            form.saveToolStripMenuItem.PerformClick();
            Assert.False(starred("NodeSQLLists"));

            form.lba_CommaCheckBox.Checked = !lbaDefault;
            form.resetProfileToolStripMenuItem.PerformClick();
            Assert.Equal(lbaDefault, form.lba_CommaCheckBox.Checked);
            Assert.Equal(!lbbDefault, form.lbb_CommaCheckBox.Checked);
            Assert.False(starred("NodeSQLLists"));

            // The restart reads only what reached the profile folder, and switching profiles
            // stored profile 1's work copy.
            form.profile2Button.PerformClick(); // switching saves the work copy of profile 1
            form.Dispose();
            form = Panel.start(profileDir);
            Assert.Equal(!lbbDefault, form.lbb_CommaCheckBox.Checked);
            Assert.Equal(lbaDefault, form.lba_CommaCheckBox.Checked);

            // This change is neither saved nor followed by a switch before the restart. It must
            // still come back after the restart, with its tab starred as differing.
            form.numCommaschoiceComboBox.SelectedItem = "5";
            form.Dispose();
            form = Panel.start(profileDir);
            Assert.Equal("5", form.numCommaschoiceComboBox.Text);
            Assert.True(starred("NodeSQLLists"));
        }

        [Fact]
        public void ExportedProfileImportsIntoAnotherProfile()
        {
            string file = Path.Combine(profileDir, "exported.json");
            form.inputSQLComboBox.SelectedItem = "Oracle";
            form.treeView1.SelectedNode = form.treeView1.Nodes.Find("Nodecolors", true)[0];
            // Cancel comes first, so only the colour confirmed with OK can reach the export.
            pickColour(Color.FromArgb(0x65, 0x43, 0x21), "Cancel");
            Assert.NotEqual(Color.FromArgb(0x65, 0x43, 0x21).ToArgb(), form.colorLiterals.ForeColor.ToArgb());
            pickColour(Color.FromArgb(0x12, 0x34, 0x56), "OK");

            Panel.answerDialog(file, "Save");
            form.exportProfileToolStripMenuItem.PerformClick();
            // The colour is stored as #RRGGBB, so 0x12, 0x34, 0x56 gives #123456.
            Assert.Contains("\"COLOR_LITERAL_RGB\" : \"#123456\"", File.ReadAllText(file));

            // Profile 2 must not already hold Oracle, so it is the import that brings it.
            form.profile2Button.PerformClick();
            Assert.NotEqual("Oracle", form.inputSQLComboBox.Text);
            Panel.answerDialog(file, "Open");
            form.importProfileToolStripMenuItem.PerformClick();

            Assert.Equal("Oracle", form.inputSQLComboBox.Text);
            Assert.Equal(Color.FromArgb(0x12, 0x34, 0x56).ToArgb(), form.colorLiterals.ForeColor.ToArgb());
            // Imported options count as changed from the stored profile, so the general tab is
            // starred.
            Assert.True(starred("Nodegeneral"));
        }

        [Fact]
        public void ChangedOptionTakesTheProfileColourAndStarsItsTabUntilChangedBack()
        {
            form.lba_CommaCheckBox.Checked = !form.lba_CommaCheckBox.Checked;
            // A changed option takes the fore colour of the current profile's button.
            Assert.Equal(form.profile1Button.ForeColor, form.lba_CommaCheckBox.ForeColor);
            Assert.True(starred("NodeSQLLists"));
            Assert.False(starred("Nodegeneral"));

            form.lba_CommaCheckBox.Checked = !form.lba_CommaCheckBox.Checked;
            Assert.NotEqual(form.profile1Button.ForeColor, form.lba_CommaCheckBox.ForeColor);
            Assert.False(starred("NodeSQLLists"));
        }

        [Fact]
        public void CopyToGivesAnotherProfileTheseOptionsAndEachProfileKeepsItsOwn()
        {
            // Only lbb is changed before the copy and lba after it. Profile 2 therefore gets lbb's
            // change but not lba's, profile 3 keeps the defaults, and profile 1 keeps both
            // changes.
            bool lbbDefault = form.lbb_CommaCheckBox.Checked, lbaDefault = form.lba_CommaCheckBox.Checked;
            form.lbb_CommaCheckBox.Checked = !lbbDefault;
            form.copytoProfile2ToolStripMenuItem.PerformClick();
            form.lba_CommaCheckBox.Checked = !lbaDefault;

            form.profile2Button.PerformClick();
            Assert.Equal(!lbbDefault, form.lbb_CommaCheckBox.Checked);
            Assert.Equal(lbaDefault, form.lba_CommaCheckBox.Checked);
            form.profile3Button.PerformClick();
            Assert.Equal(lbbDefault, form.lbb_CommaCheckBox.Checked);
            form.profile1Button.PerformClick();
            Assert.Equal(!lbbDefault, form.lbb_CommaCheckBox.Checked);
            Assert.Equal(!lbaDefault, form.lba_CommaCheckBox.Checked);
        }

        [Fact]
        public void RenameChangesTheButtonAndTheStoredNameButAnEmptyNameChangesNothing()
        {
            Panel.answerDialog("Team", "OK");
            form.renameToolStripMenuItem.PerformClick();
            Assert.Equal("Team", form.profile1Button.Text);
            // IniFile.getProfileName(1) reads the stored name, so the rename must be kept in the
            // cfg as well as shown on the button.
            Assert.Equal("Team", IniFile.getProfileName(1));

            // A name made only of a space leaves both the button text and the stored name as they
            // were.
            Panel.answerDialog(" ", "OK");
            form.renameToolStripMenuItem.PerformClick();
            Assert.Equal("Team", form.profile1Button.Text);
            Assert.Equal("Team", IniFile.getProfileName(1));
        }

        [Fact]
        public void MyOutputFormatFieldsWrapTheGeneratedLines()
        {
            form.outputSQLComboBox.SelectedItem = "My Output Format";
            form.alwaysGenerateCheckBox.Checked = true;
            form.variableNameTextBox.Text = "q";
            // {my-var} becomes the variable name, so the first line is var q = "". The body line
            // "SELECT a " is wrapped by the body prefix and suffix, and ";" follows on its own
            // last line.
            form.firstLinePrefixTextBox.Text = "var {my-var} = \"\"";
            form.bodyLinePrefixTextBox.Text = "  + \"";
            form.bodyLineSuffixTextBox.Text = " \"";
            form.lastLineSuffixTextBox.Text = ";";
            form.inputRichTextBox.Text = "select a";
            form.formatSQLButton2.PerformClick();

            Assert.Equal("var q = \"\"\n  + \"SELECT a \"\n;", form.outputRichTextBox.Text.Replace("\r\n", "\n"));
            // The texts are kept in the profile's options, so they are saved with it.
            Assert.Contains("\"MY_LASTLINESUFFIX\" : \";\"", form.getCurrentProfile().table2Json());
        }
    }
}
