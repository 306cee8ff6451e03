using System;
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
    public class PanelTests : IDisposable
    {
        private readonly string profileDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly frmMyDlg form;

        public PanelTests()
        {
            Directory.CreateDirectory(profileDir);
            form = Panel.start(profileDir);
        }

        public void Dispose()
        {
            form.Dispose();
            Directory.Delete(profileDir, true);
        }

        private string formatted(string sql)
        {
            SQLFormatterNpp formatter = new SQLFormatterNpp(form.getCurrentProfile());
            formatter.formatSQLNpp(sql, false);
            return formatter.getFormattedSQLinString().Replace("\r\n", "\n");
        }

        private string preview => form.previewSQLrichTextBox.Text.Replace("\r\n", "\n");

        [Theory]
        [InlineData("Nodegeneral", "tabPageGeneral", true, Util.pGeneral)]
        [InlineData("Nodecolors", "tabPageColor", true, Util.Colors)]
        [InlineData("NodeUpperLower", "tabPageUpperLower", false, Util.pUpperLower)]
        [InlineData("NodeOutput1", "tabPageOutputFormat", true, Util.pOutputFormat)]
        [InlineData("NodeAlignment", "tabPageAlignment", false, Util.pAlignment)]
        [InlineData("NodeComments", "tabPageComments", false, Util.pComments)]
        [InlineData("NodeWhiteSpaces", "tabPageWhiteSpaces", false, Util.pWhiteSpaces)]
        [InlineData("NodeSQL", "tabPageSQL", true, Util.pSQL)]
        [InlineData("NodeSQLSelect", "tabPageSQLSelect", false, Util.pSQLSelect)]
        [InlineData("NodeSQLAlignment", "tabPageSQLAlignment", false, Util.pSQLSelect)]
        [InlineData("NodeSQLInsUpdDel", "tabPageSQLInsUpdDel", false, Util.pSQLInsUpdDel)]
        [InlineData("NodeSQLMerge", "tabPageSQLMerge", false, Util.pSQLMerge)]
        [InlineData("NodeSQLLists", "tabPageSQLLists", true, Util.pSQLLists)]
        [InlineData("NodeMyKeywordLists", "tabMyKeywordLists", true, Util.pMySQLLists)]
        [InlineData("NodeSQLCond", "tabPageSQLCond", false, Util.pSQLCond)]
        [InlineData("NodeSQLCase", "tabPageSQLCase", false, Util.pSQLCase)]
        [InlineData("NodeSQLAnalytic", "tabPageSQLAnalytic", false, Util.pSQLAnalytic)]
        [InlineData("NodeSP", "tabPageSPParms", false, Util.pSPPArms)]
        [InlineData("NodeSP1", "tabPageSPParms", false, Util.pSPPArms)]
        [InlineData("NodeSP2", "tabPageSPCond", false, Util.pSPCond)]
        [InlineData("NodeSP3", "tabPageSPVars", false, Util.pSPVars)]
        [InlineData("NodeSPStatements", "tabPageSPStatements", false, Util.pSPStatements)]
        [InlineData("NodeDDL", "tabPageDDLCreate", false, Util.pDDLCreate)]
        [InlineData("NodeDDLCreate", "tabPageDDLCreate", false, Util.pDDLCreate)]
        [InlineData("NodeOutput2", "tabPageOutputGenerate", false, Util.pSQLOutputGenerate)]
        [InlineData("NodeLicense", "tabPageLicense", true, "")]
        public void TreeNodeShowsItsTabAndItsSampleSqlFormatted(string node, string tab, bool free, string sample)
        {
            form.treeView1.SelectedNode = form.treeView1.Nodes.Find(node, true)[0];

            Assert.Equal(tab, form.optionTabControl.SelectedTab.Name);
            Assert.Equal(free, form.optionTabControl.SelectedTab.Enabled);
            Assert.Equal(free ? "VelvoTec Free Version" : "Options available in Pro Version", form.onlyAvailableLable.Text);
            Assert.Equal(formatted(sample), preview);
        }

        [Fact]
        public void ChangedOptionReformatsThePreview()
        {
            form.treeView1.SelectedNode = form.treeView1.Nodes.Find("NodeSQLLists", true)[0];
            string before = preview;

            form.lba_CommaCheckBox.Checked = !form.lba_CommaCheckBox.Checked;

            Assert.NotEqual(before, preview);
            Assert.Equal(formatted(Util.pSQLLists), preview);
        }
    }
}
