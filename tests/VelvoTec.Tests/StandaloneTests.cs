/*
 * Checks the standalone program's jobs on the panel that PanelTest starts. These are formatting
 * the input box into the coloured output box, live formatting while typing, formatting the
 * clipboard, and the debug output that a --@@@ first line turns on. Dispose turns token debugging
 * off before the base clean-up, so the debug test's setting does not carry over.
 */
using System;
using System.IO;
using System.Windows.Forms;
using com.velvotec.api.options;
using com.velvotec.utilities.java;
using TellaLin;
using Xunit;

namespace VelvoTec.Tests
{
    /// <summary>
    /// The standalone program's jobs on its input and output boxes, started as a returning user's
    /// would be (the same prepared cfg as PanelTests).
    /// </summary>
    public class StandaloneTests : PanelTest
    {
        public override void Dispose()
        {
            TokenDebug.setDebugOff();
            base.Dispose();
        }

        private string input => form.inputRichTextBox.Text.Replace("\r\n", "\n");
        private string output => form.outputRichTextBox.Text.Replace("\r\n", "\n");

        [Fact]
        public void FormatInputWritesTheFormattedSqlColouredIntoTheOutputBox()
        {
            form.inputRichTextBox.Text = "select a, b from t where x = 1";
            form.formatSQLButton2.PerformClick();

            Assert.Equal("SELECT\n   a,\n   b\nFROM t\nWHERE x = 1", output);
            Assert.Equal("select a, b from t where x = 1", input);
            // The first six characters are SELECT, which must carry the profile's master keyword
            // colour.
            form.outputRichTextBox.Select(0, 6);
            Assert.Equal(Util.getColorFromHexString(form.getCurrentProfile().get(Option.COLOR_MASTERKEYWORD_RGB)).ToArgb(),
                form.outputRichTextBox.SelectionColor.ToArgb());
        }

        [Fact]
        public void TypingASpaceAfterAWordFormatsLiveButALetterDoesNot()
        {
            form.inputRichTextBox.Text = "select a from t";
            form.inputRichTextBox.SelectionStart = form.inputRichTextBox.TextLength;
            // Typing "x" right after "t" leaves the output empty. The following space triggers the
            // format, and the output then holds "tx".
            form.inputRichTextBox.SelectedText = "x";
            Assert.Equal("", output);

            form.inputRichTextBox.SelectedText = " ";
            Assert.Equal("SELECT\n   a\nFROM tx", output);
        }

        [Fact]
        public void FormatClipboardFormatsTheClipboardTextAndCopiesTheResultBack()
        {
            Clipboard.SetText("update t set a = 1 where b = 2");
            form.formatClipboardButton.PerformClick();

            Assert.Equal("update t set a = 1 where b = 2", input);
            Assert.Equal("UPDATE t\nSET a = 1\nWHERE b = 2", output);
            // The clipboard gets CRLF line ends, while the output box is compared after turning
            // CRLF into \n.
            Assert.Equal("UPDATE t\r\nSET a = 1\r\nWHERE b = 2", Clipboard.GetText());
        }

        [Fact]
        public void DebugPrefixAddsTheDebugInformationAndFormatsTheInput()
        {
            form.inputRichTextBox.Text = "--@@@\nselect a from t";
            form.formatSQLButton2.PerformClick();

            // The input box is rewritten with the formatted SQL below the --@@@ line, and the
            // output adds numbered token lines and parse trace lines.
            Assert.Equal("--@@@\nSELECT\n   a\nFROM t", input);
            Assert.StartsWith("--@@@\nSELECT\n   a\nFROM t\n1 -- [NONE:NONE]\n", output);
            Assert.Contains("\n3 @@@ [NONE:NONE]\n", output);
            Assert.Contains("InSQL.parseStartSQL > TokenRoleStatement.setStartSQL: True", output);
        }
    }
}
