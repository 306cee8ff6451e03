/*
 * Drives the options panel's tree, licence page and option boxes, and checks what the panel then
 * shows. Each test works on the form that PanelTest starts with an empty profile folder. The
 * formatted helper runs the library formatter on the panel's current profile, so the expected
 * preview follows whatever options the form holds at that moment. Both sides are compared with
 * CRLF turned into \n.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TellaLin;
using Xunit;

namespace VelvoTec.Tests
{
    /// <summary>
    /// The options panel in its standalone mode, started as a returning user's would be: the cfg
    /// names this version (no release message) and an empty profile folder of its own.
    /// </summary>
    public class PanelTests : PanelTest
    {
        /// <summary>
        /// Formats with a new SQLFormatterNpp on the form's current profile, so an option changed
        /// on the form also changes the expected text. CRLF is turned into \n so the comparison
        /// does not depend on which line end either side produces.
        /// </summary>
        private string formatted(string sql)
        {
            SQLFormatterNpp formatter = new SQLFormatterNpp(form.getCurrentProfile());
            formatter.formatSQLNpp(sql, false);
            return formatter.getFormattedSQLinString().Replace("\r\n", "\n");
        }

        private string preview => form.previewSQLrichTextBox.Text.Replace("\r\n", "\n");

        [Theory]
        [InlineData("Nodegeneral", "Nodegeneral", "tabPageGeneral", true, Util.pGeneral)]
        [InlineData("NodeUpperLower", "NodeUpperLower", "tabPageUpperLower", false, Util.pUpperLower)]
        [InlineData("NodeDDL", "NodeDDLCreate", "tabPageDDLCreate", false, Util.pDDLCreate)]
        [InlineData("NodeLicense", "NodeLicense", "tabPageLicense", true, "")]
        public void TreeNodeShowsItsTabAndItsSampleSqlFormatted(string node, string shown, string tab, bool free, string sample)
        {
            // Find with true searches every level of the tree, and [0] takes the first match. A
            // name that is not in the tree throws here rather than failing an assert. For the
            // NodeDDL row the selected node is then expected to be NodeDDLCreate.
            form.treeView1.SelectedNode = form.treeView1.Nodes.Find(node, true)[0];

            Assert.Equal(shown, form.treeView1.SelectedNode.Name);
            Assert.Equal(tab, form.optionTabControl.SelectedTab.Name);
            // Rows marked free expect an enabled tab and the free-version label, the others a
            // disabled tab and the Pro label. The licence row's sample is empty, so its preview
            // must equal what the formatter gives for empty input.
            Assert.Equal(free, form.optionTabControl.SelectedTab.Enabled);
            Assert.Equal(free ? "VelvoTec Free Version" : "Options available in Pro Version", form.onlyAvailableLable.Text);
            Assert.Equal(formatted(sample), preview);
        }

        [Fact]
        public void RegisterRefusesAnEnteredKeyKeepsTheProTabsDisabledAndStoresNothing()
        {
            form.treeView1.SelectedNode = form.treeView1.Nodes.Find("NodeLicense", true)[0];
            form.licenseName1TextBox.Text = "Ann";
            form.licenseRegistrationKeyTextBox.Text = "ABCD-1234-EFGH";
            form.acceptLicenseCheckBox.Checked = true;

            // The refused key is shown as a message in dark red, a Pro tab stays disabled, and no
            // license.cfg is written into IniFile.IniFilePath.
            form.registrateButton.PerformClick();

            Assert.Equal("The licence key is not valid.", form.msgLicenseLabel.Text);
            Assert.Equal(Color.DarkRed, form.msgLicenseLabel.ForeColor);
            Assert.False(form.tabPageUpperLower.Enabled);
            Assert.False(File.Exists(Path.Combine(IniFile.IniFilePath, "license.cfg")));
        }

        [Fact]
        public void ChangedOptionReformatsThePreview()
        {
            form.treeView1.SelectedNode = form.treeView1.Nodes.Find("NodeSQLLists", true)[0];
            string before = preview;

            // Flipping the box works whatever its starting value. The preview must then both
            // differ from before and equal a fresh format of the SQL-lists sample, so it is redone
            // on the change itself.
            form.lba_CommaCheckBox.Checked = !form.lba_CommaCheckBox.Checked;

            Assert.NotEqual(before, preview);
            Assert.Equal(formatted(Util.pSQLLists), preview);
        }
    }
}
