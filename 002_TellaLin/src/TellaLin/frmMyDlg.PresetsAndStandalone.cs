/*
 * Event handlers for the formatter window's options, presets, editor boxes and profile folder, all
 * sharing form fields such as log, action, currentProfileId, InitDone, pinned and the work and
 * commit profile arrays. A format request saves the working profile, compares it with the
 * committed one, and recolours the tree. It then formats the preview box and, unless only the
 * preview is wanted, either the input box in standalone mode or the host editor. Preset buttons
 * clear InitDone while they flip many checkboxes, then restore it and format once. Paired
 * checkboxes keep rival comma and AND options from both being on, and numeric width and indent
 * boxes are stepped and clamped to fixed ranges.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TellaLin.Dialoge;
using DBeaver;
using com.velvotec.api.options;
using com.velvotec.api.enums.gui;

namespace TellaLin
{
    public partial class frmMyDlg : Form
    {
        private void showProfileCommitMenuItem_Click(object sender, EventArgs e)
        {
            // The shared log is emptied first, so the debug window shows only the committed
            // profile's JSON and every earlier log entry is lost.
            log.Clear();

            log.AppendLine(profileCommit[currentProfileId].table2Json());

            // A new debug window is created on each click, so several can be open at once.
            Debugfrm debugForm = new Debugfrm();
            debugForm.setDebugText(log);
            debugForm.Show();

        }

        private void clearSQLButton_Click(object sender, EventArgs e)
        {
            // Both boxes are emptied; assigning Text also raises the input box's TextChanged
            // handler below.
            inputRichTextBox.Text = "";
            outputRichTextBox.Text = "";
        }

        private void copyOutputButton_Click(object sender, EventArgs e)
        {
            DataObject dataObject = new DataObject();
            // The rich text box holds bare "\n" line ends, so they are widened to "\r\n" for
            // programs that read Windows-style clipboard text.
            string stCopiedText = outputRichTextBox.Text.Replace("\n", "\r\n");
            // An empty output box leaves the current clipboard contents untouched instead of
            // clearing them.
            if (stCopiedText.Length > 0)
            {
                dataObject.SetText(stCopiedText, TextDataFormat.Text);
                Clipboard.Clear();
                Clipboard.SetDataObject(dataObject);
            }
        }

        private void formatClipboardButton_Click(object sender, EventArgs e)
        {
            // The order matters: paste into the input, format it, then copy the output back. If
            // the clipboard holds no text, GetText gives an empty string and the input box is
            // cleared.
            inputRichTextBox.Text = Clipboard.GetText();
            formatSQLButton_Click(sender, e);
            copyOutputButton_Click(sender, e);
        }

        private void inputRichTextBox_TextChanged(object sender, EventArgs e)
        {
            // Live formatting while typing: the character just before the caret decides whether a
            // reformat runs, and afterwards the caret is put back at the saved index.
            int currentInputTextPosition = inputRichTextBox.SelectionStart;
            int inputTextLength = inputRichTextBox.Text.Length;

            // With the caret at index 0, 1 or 2 there are not two characters to look back at, so
            // nothing happens.
            if (currentInputTextPosition < 3)
            {
                return;
            }

            // The caret index is clamped to the text length so the Substring calls below stay
            // inside the text.
            if (currentInputTextPosition > inputTextLength)
            {
                currentInputTextPosition = inputTextLength;
            }

            if (inputTextLength < 4)
            {
                return;
            }

            // Texts over 1000 characters are not reformatted on each keystroke.
            if (inputTextLength > 1000)
            {
                return;
            }

            // Example: in "WHERE a=" with the caret at 8, currentChar is "=" and priorChar is "a",
            // so a reformat runs.
            string currentChar = inputRichTextBox.Text.Substring(currentInputTextPosition - 1, 1);
            string priorChar = inputRichTextBox.Text.Substring(currentInputTextPosition - 2, 1);

            bool reformat = false;
            // A space triggers only when it follows a non-space, so typing a second space in a row
            // does not reformat again.
            if ((currentChar.Equals(" ")) && !(priorChar.Equals(" ")))
            {
                reformat = true;
            }
            // Brackets, comparison signs and a newline always trigger, whatever came before them.
            if ((currentChar.Equals("(")) || (currentChar.Equals(")")) || (currentChar.Equals("=")) || (currentChar.Equals("<")) || (currentChar.Equals(">")) || (currentChar.Equals("\n")))
            {
                reformat = true;
            }

            if (reformat)
            {
                formatSQLButton_Click(sender, e);
            }
            // Focus and caret are restored whether or not formatting ran, so typing continues at
            // the same index.
            inputRichTextBox.Focus();
            inputRichTextBox.SelectionStart = currentInputTextPosition;
        }


        private void frmMyDlg_Load(object sender, EventArgs e)
        {
        }

        private void CopyOut2InButton_Click(object sender, EventArgs e)
        {
            // The formatted output becomes the new input, so the next format works on the already
            // formatted text.
            inputRichTextBox.Text = outputRichTextBox.Text;
            return;
        }

        private void showExampleBoxToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The choice is written to the ini file only after initialisation, so setting the menu
            // state while the form loads does not write it back.
            if (InitDone)
            {
                IniFile.setBoolParm("showExampleBox.Checked", showExampleBoxToolStripMenuItem.Checked);
            }
            // Visibility follows IniFile.ShowExampleBox, not the menu item's Checked state
            // directly; the SQL preview box and its example panel are shown or hidden together.
            if (IniFile.ShowExampleBox == 1)
            {
                previewSQLrichTextBox.Visible = true;
                previewExampleflowLayoutPanel.Visible = true;
            }
            else
            {
                previewSQLrichTextBox.Visible = false;
                previewExampleflowLayoutPanel.Visible = false;
            }
        }

        private void formatDocumentWhenNothingSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Like the handlers around it, this persists the menu state only once InitDone is set.
            if (InitDone)
            {
                IniFile.setBoolParm("formatDocumentWhenNothingSelected.Checked", formatDocumentWhenNothingSelectedToolStripMenuItem.Checked);
            }
        }

        private void formatSelectedCodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (InitDone)
            {
                IniFile.setBoolParm("formatSelectedCode.Checked", formatSelectedCodeToolStripMenuItem.Checked);
            }
        }

        private void resetColorStandard_Click(object sender, EventArgs e)
        {
            // The colour comes from the option's default hex string, and the live preview is
            // redrawn straight away.
            colorStandard.ForeColor = Util.getColorFromHexString(Option.COLOR_STANDARD_RGB.getDefault());
            livePreviewOptionChanged(sender, e);
        }
        /// <summary>
        /// A cancelled dialog leaves the colour as it was.
        /// </summary>
        private void colorStandard_Click(object sender, EventArgs e)
        {
            // colorDialog1 is shared by several colour buttons, so SolidColorOnly is set again
            // before each use.
            colorDialog1.SolidColorOnly = true;
            if (colorDialog1.ShowDialog() != DialogResult.OK)
                return;
            colorStandard.ForeColor = colorDialog1.Color;
            livePreviewOptionChanged(sender, e);
        }

        private void hideOptionPanel_Click(object sender, EventArgs e)
        {
            // The button caption doubles as the state: "<" means the option panel is showing. Any
            // other caption expands the panel and resets the caption to "<".
            if (hideOptionPanel.Text.Equals("<"))
            {
                fullSplitContainer.Panel1Collapsed = true;
                hideOptionPanel.Text = ">";
            }
            else
            {
                fullSplitContainer.Panel1Collapsed = false;
                hideOptionPanel.Text = "<";
            }
        }

        private void showDBeaverSettingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Show followed by Focus brings the settings window to the front.
            DBeaver.DBeaver dBeaver = DBeaver.DBeaver.GetInstance();
            dBeaver.Show();
            dBeaver.Focus();
        }

        private void markDbeavertoolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The marker file goes into the ini directory and WriteAllText overwrites any earlier
            // marker.
            string filename = Path.Combine(IniFile.IniFilePath, "dbeaver.json");
            // Example: with currentProfileId 3 the file holds { "PROFILE" : "profile3_work.json"},
            // naming the working copy of that profile, not the committed one.
            string jsonMarker = "{ \"PROFILE\" : \"profile" + currentProfileId.ToString() + "_work.json\"}";



            File.WriteAllText(filename, jsonMarker);

            MessageBox.Show("The current Profile settings have been saved in the DBeaver Profile", "DBeaver Profile Info",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk);

        }

        private void resetcolorBlockComments_Click(object sender, EventArgs e)
        {
            // Same pattern as the standard colour reset: default hex value, then a live preview
            // refresh.
            colorBlockComments.ForeColor = Util.getColorFromHexString(Option.COLOR_BLOCKCOMMENT_RGB.getDefault());
            livePreviewOptionChanged(sender, e);
        }

        private void colorBlockComments_Click(object sender, EventArgs e)
        {
            // A cancelled dialog returns before the colour or the preview is touched.
            colorDialog1.SolidColorOnly = true;
            if (colorDialog1.ShowDialog() != DialogResult.OK)
                return;
            colorBlockComments.ForeColor = colorDialog1.Color;
            livePreviewOptionChanged(sender, e);
        }

        private void extractSQLbutton_Click(object sender, EventArgs e)
        {
            log.AppendLine("     =======================================");
            log.AppendLine("     frmMyDlg.extractSQL_Click -- START");

            // action is set before the profile save and formatting calls, so any of them that read
            // it see "-extract".
            action = "-extract";

            // Saving the working profile before checkChanges lets the comparison with the
            // committed profile see the latest settings; recolorTreeAndDirtStar then marks what
            // differs.
            profileWork[currentProfileId].saveProfile(ProfileType.WORK);
            profileWork[currentProfileId].checkChanges(buttonDictionary[currentProfileId], profileCommit[currentProfileId]);

            recolorTreeAndDirtStar();

            // The preview box is formatted only when the example box is enabled in the ini
            // settings.
            if (IniFile.ShowExampleBox == 1)
            {
                doPreviewBoxFormatting();
            }
            // With "only format preview" ticked, neither the input box nor the host editor is
            // touched.
            if (!OnlyFormatPreviewcheckBox.Checked)
            {
                // Standalone mode formats the form's own input box; otherwise the text in the host
                // editor is formatted.
                if (IniFile.StandAlone)
                {
                    doInputBoxFormatting();
                }
                else
                {
                    doNppFormatting();
                }
            }

            log.AppendLine("     frmMyDlg.extractSQL_Click -- END");
            log.AppendLine("     =======================================");
        }

        private void generateCodebutton_Click(object sender, EventArgs e)
        {
            log.AppendLine("     =======================================");
            log.AppendLine("     frmMyDlg.extractSQL_Click -- START");

            // Same sequence as extract, except that action is "-generate".
            action = "-generate";

            profileWork[currentProfileId].saveProfile(ProfileType.WORK);
            profileWork[currentProfileId].checkChanges(buttonDictionary[currentProfileId], profileCommit[currentProfileId]);
            recolorTreeAndDirtStar();

            if (IniFile.ShowExampleBox == 1)
            {
                doPreviewBoxFormatting();
            }
            if (!OnlyFormatPreviewcheckBox.Checked)
            {
                if (IniFile.StandAlone)
                {
                    doInputBoxFormatting();
                }
                else
                {
                    doNppFormatting();
                }
            }

            log.AppendLine("     frmMyDlg.extractSQL_Click -- END");
            log.AppendLine("     =======================================");
        }

        private void checksmallSQLLength(object sender, EventArgs e)
        {
            // A value that does not parse becomes 0, so it falls below 10 and is replaced by the
            // default.
            int.TryParse(smallSQLTextBox.Text, out int actualValue);
            int.TryParse(Option.LB_WIDTH_SMALL_SQL.getDefault(), out int defaultValue);

            // Accepted range is 10 to 99999. Example: "5", "abc" and "100000" all become the
            // option's default, while "120" is kept.
            if (actualValue > 99999)
            {
                smallSQLTextBox.Text = defaultValue.ToString();
            }
            if (actualValue < 10)
            {
                smallSQLTextBox.Text = defaultValue.ToString();
            }
        }

        private void checksmallCASELength(object sender, EventArgs e)
        {
            // Same rule as the SQL width check: values outside 10 to 99999, or text that does not
            // parse, are reset to the option default.
            int.TryParse(lbWidthSmallCASETextBox.Text, out int actualValue);
            int.TryParse(Option.LB_WIDTH_SMALL_CASE.getDefault(), out int defaultValue);

            if (actualValue > 99999)
            {
                lbWidthSmallCASETextBox.Text = defaultValue.ToString();
            }

            if (actualValue < 10)
            {
                lbWidthSmallCASETextBox.Text = defaultValue.ToString();
            }
        }


        private void smallSQLMinusbutton_Click(object sender, EventArgs e)
        {
            // Unparseable text counts as 0; the step is 10 and the result never drops below 10.
            // Example: "25" becomes "15", then "10", then stays "10".
            int.TryParse(smallSQLTextBox.Text, out int actualValue);

            actualValue -= 10;

            smallSQLTextBox.Text = Math.Max(10, actualValue).ToString();
            // The text box, not the button, is passed as sender, so the preview handler sees the
            // option control that changed.
            livePreviewOptionChanged(smallSQLTextBox, e);
        }


        private void smallSQLPlusbutton_Click(object sender, EventArgs e)
        {
            int.TryParse(smallSQLTextBox.Text, out int actualValue);

            actualValue += 10;

            // The upper bound of 99999 matches the validator above. Example: "99995" plus 10 is
            // clamped to "99999".
            smallSQLTextBox.Text = Math.Min(99999, actualValue).ToString();
            livePreviewOptionChanged(smallSQLTextBox, e);
        }

        private void addInitialIndentMinusbutton_Click(object sender, EventArgs e)
        {
            int.TryParse(addInitialIndenttextBox.Text, out int actualValue);

            // Indent moves in steps of 4 and is floored at 0. Example: "6" becomes "2", then "0".
            actualValue -= 4;

            if (actualValue < 0)
            {
                actualValue = 0;
            }
            addInitialIndenttextBox.Text = actualValue.ToString();
            livePreviewOptionChanged(addInitialIndenttextBox, e);
        }

        private void addInitialIndentPlusbutton_Click(object sender, EventArgs e)
        {
            int.TryParse(addInitialIndenttextBox.Text, out int actualValue);

            // Unlike the width steppers, there is no upper cap on the indent.
            actualValue += 4;

            addInitialIndenttextBox.Text = actualValue.ToString();
            livePreviewOptionChanged(addInitialIndenttextBox, e);
        }




        private void compactSQLbutton_Click(object sender, EventArgs e)
        {
            // InitDone is cleared while many boxes are flipped; handlers that test it, as the menu
            // handlers here do, skip their work until it is set again. A single format then runs
            // at the end.
            InitDone = false;
            // Compact preset: each main clause keyword gets a line break before it but none after,
            // and JOIN and ON are not indented.
            lbb_SELECT.Checked = true;
            lba_SELECT.Checked = false;
            lbb_INTO.Checked = true;
            lba_INTO.Checked = false;

            lbb_FROM.Checked = true;
            lba_FROM.Checked = false;
            lbb_JOIN.Checked = true;
            lba_JOIN.Checked = false;
            ind_JOIN.Checked = false;
            lbb_ON.Checked = true;
            lba_ON.Checked = false;
            ind_JOIN_ON.Checked = false;
            lbb_WHERE.Checked = true;
            lba_WHERE.Checked = false;

            lbb_HAVING.Checked = true;
            lba_HAVING.Checked = false;

            lbb_GROUPBY.Checked = true;
            lba_GROUPBY.Checked = false;
            lbb_ORDERBY.Checked = true;
            lba_ORDERBY.Checked = false;

            stack_GROUPBY.Checked = false;
            stack_ORDERBY.Checked = false;

            lb_DoubleUnion.Checked = false;

            // For the opening select bracket the compact preset breaks after it, not before it.
            lbb_SelectBracket.Checked = false;
            lba_SelectBracket.Checked = true;
            lbb_CloseSelectBracket.Checked = false;
            lba_CloseSelectBracket.Checked = false;

            InitDone = true;
            formatSQLButton_Click(sender, e);
        }

        private void expandedSQLbutton_Click(object sender, EventArgs e)
        {
            // Expanded preset: line breaks both before and after each clause keyword, with joins
            // indented and GROUP BY and ORDER BY lists stacked.
            InitDone = false;
            lbb_SELECT.Checked = true;
            lba_SELECT.Checked = true;
            lbb_INTO.Checked = true;
            lba_INTO.Checked = true;

            lbb_FROM.Checked = true;
            lba_FROM.Checked = true;
            lbb_JOIN.Checked = true;
            lba_JOIN.Checked = true;
            ind_JOIN.Checked = true;
            lbb_ON.Checked = true;
            lba_ON.Checked = true;
            ind_JOIN_ON.Checked = true;
            lbb_WHERE.Checked = true;
            lba_WHERE.Checked = true;

            lbb_HAVING.Checked = true;
            lba_HAVING.Checked = true;

            lbb_GROUPBY.Checked = true;
            lba_GROUPBY.Checked = true;
            lbb_ORDERBY.Checked = true;
            lba_ORDERBY.Checked = true;

            stack_GROUPBY.Checked = true;
            stack_ORDERBY.Checked = true;

            lb_DoubleUnion.Checked = true;

            lbb_SelectBracket.Checked = true;
            lba_SelectBracket.Checked = true;
            lbb_CloseSelectBracket.Checked = true;
            lba_CloseSelectBracket.Checked = true;

            InitDone = true;
            formatSQLButton_Click(sender, e);
        }

        private void compactCondbutton_Click(object sender, EventArgs e)
        {
            // Compact conditions: no line breaks or indents around condition brackets or AND in
            // JOIN, WHERE and HAVING.
            InitDone = false;
            lbb_ConditionBracket.Checked = false;
            lba_ConditionBracket.Checked = false;
            lbb_CloseConditionBracket.Checked = false;
            lba_CloseConditionBracket.Checked = false;
            ind_ConditionBracket.Checked = false;

            lbb_Join_AND.Checked = false;
            lba_Join_AND.Checked = false;
            ind_Join_And.Checked = false;

            lbb_Where_AND.Checked = false;
            lba_Where_AND.Checked = false;
            ind_Where_And.Checked = false;


            lbb_Having_AND.Checked = false;
            lba_Having_AND.Checked = false;
            ind_Having_And.Checked = false;
            InitDone = true;
            formatSQLButton_Click(sender, e);
        }


        private void expandedCondbutton_Click(object sender, EventArgs e)
        {
            InitDone = false;
            // Expanded conditions break around brackets, but AND gets a break only before it,
            // never after, and is indented.
            lbb_ConditionBracket.Checked = true;
            lba_ConditionBracket.Checked = true;
            lbb_CloseConditionBracket.Checked = true;
            lba_CloseConditionBracket.Checked = true;
            ind_ConditionBracket.Checked = true;

            lbb_Join_AND.Checked = true;
            lba_Join_AND.Checked = false;
            ind_Join_And.Checked = true;

            lbb_Where_AND.Checked = true;
            lba_Where_AND.Checked = false;
            ind_Where_And.Checked = true;


            lbb_Having_AND.Checked = true;
            lba_Having_AND.Checked = false;
            ind_Having_And.Checked = true;
            InitDone = true;
            formatSQLButton_Click(sender, e);
        }

        private void compactCASEbutton_Click(object sender, EventArgs e)
        {
            InitDone = false;
            // Compact CASE still breaks before each CASE part and keeps both breaks around END;
            // only the breaks after parts, indents and bracket breaks are off.
            lbbCase.Checked = true;
            lbaCase.Checked = false;
            lbbCaseWhen.Checked = true;
            lbaCaseWhen.Checked = false;
            lbbCaseThen.Checked = true;
            lbaCaseThen.Checked = false;
            lbbCaseElse.Checked = true;
            lbaCaseElse.Checked = false;
            lbbCaseEnd.Checked = true;
            lbaCaseEnd.Checked = true;

            indentCaseBracket.Checked = false;
            indentCaseWhen.Checked = false;
            indentCaseThen.Checked = false;
            indentCaseElse.Checked = false;

            lbbCaseAndOr.Checked = true;
            lbaCaseAndOr.Checked = false;

            lbbOpenCaseBracket.Checked = false;
            lbaOpenCaseBracket.Checked = false;
            lbbCloseCaseBracket.Checked = false;
            lbaCloseCaseBracket.Checked = false;

            InitDone = true;
            formatSQLButton_Click(sender, e);
        }

        private void expandCASEbutton_Click(object sender, EventArgs e)
        {
            InitDone = false;
            // Expanded CASE switches on every break, indent and bracket option shown here.
            lbbCase.Checked = true;
            lbaCase.Checked = true;
            lbbCaseWhen.Checked = true;
            lbaCaseWhen.Checked = true;
            lbbCaseThen.Checked = true;
            lbaCaseThen.Checked = true;
            lbbCaseElse.Checked = true;
            lbaCaseElse.Checked = true;
            lbbCaseEnd.Checked = true;
            lbaCaseEnd.Checked = true;

            indentCaseBracket.Checked = true;
            indentCaseWhen.Checked = true;
            indentCaseThen.Checked = true;
            indentCaseElse.Checked = true;

            lbbCaseAndOr.Checked = true;
            lbaCaseAndOr.Checked = true;

            lbbOpenCaseBracket.Checked = true;
            lbaOpenCaseBracket.Checked = true;
            lbbCloseCaseBracket.Checked = true;
            lbaCloseCaseBracket.Checked = true;

            InitDone = true;
            formatSQLButton_Click(sender, e);
        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            // Opens a help page by passing its address to Process.Start; each help button below
            // does the same with its own topic page.
            string link = "https://help.example/npp-plugin-help-sql-options/";
            System.Diagnostics.Process.Start(link);
        }

        private void button5_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-my-lists/";
            System.Diagnostics.Process.Start(link);
        }

        private void windowsHotkeyDefinitionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The hotkey form gets the ini path and the working profiles with their buttons.
            HotkeyForm hotkeyForm = HotkeyForm.GetInstance(IniFile.IniFilePath, profileWork, profileButton);
            hotkeyForm.Show();
            hotkeyForm.Focus();
        }

        private void smallCASEMinusbutton_Click(object sender, EventArgs e)
        {
            // Same 10 to 99999 stepping as the SQL width buttons, applied to the CASE width box.
            int.TryParse(lbWidthSmallCASETextBox.Text, out int actualValue);

            actualValue -= 10;

            lbWidthSmallCASETextBox.Text = Math.Max(10, actualValue).ToString();
            livePreviewOptionChanged(lbWidthSmallCASETextBox, e);
        }

        private void smallCASEPlusbutton_Click(object sender, EventArgs e)
        {
            int.TryParse(lbWidthSmallCASETextBox.Text, out int actualValue);

            actualValue += 10;

            lbWidthSmallCASETextBox.Text = Math.Min(99999, actualValue).ToString();
            livePreviewOptionChanged(lbWidthSmallCASETextBox, e);
        }

        private void largeAxisButton_Click(object sender, EventArgs e)
        {
            // Right-justified keywords with the "BIG" indent style; AND is not indented, and main
            // keywords get a line break before but none after.
            justifyRightKeywordCheckbox.Checked = true;

            // The combo index is looked up by name, so the preset does not depend on the item
            // order.
            sqlIndentionComboBox.SelectedIndex = SQLAutoIndent.getOrdinalFromString("BIG");

            // Unlike the other presets, this one leaves InitDone set and calls no formatter
            // itself; each changed control's own handler reacts on its own.
            ind_Where_And.Checked = false;
            ind_Join_And.Checked = false;
            ind_Having_And.Checked = false;

            lbb_FROM.Checked = true;
            lbb_WHERE.Checked = true;
            lbb_HAVING.Checked = true;
            lbb_GROUPBY.Checked = true;
            lbb_ORDERBY.Checked = true;
            lbb_JOIN.Checked = true;
            lbb_ON.Checked = true;

            lba_FROM.Checked = false;
            lba_WHERE.Checked = false;
            lba_HAVING.Checked = false;
            lba_GROUPBY.Checked = false;
            lba_ORDERBY.Checked = false;
            lba_JOIN.Checked = false;
            lba_ON.Checked = false;
        }

        private void button3_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-color/";
            System.Diagnostics.Process.Start(link);
        }

        private void button8_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-upper-lower/";
            System.Diagnostics.Process.Start(link);
        }

        private void button9_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-alignment/";
            System.Diagnostics.Process.Start(link);
        }

        private void button10_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-output/";
            System.Diagnostics.Process.Start(link);
        }

        private void button11_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-comments/";
            System.Diagnostics.Process.Start(link);
        }

        private void button12_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-white-spaces/";
            System.Diagnostics.Process.Start(link);
        }

        private void button13_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-sql/";
            System.Diagnostics.Process.Start(link);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-sql-alignment/";
            System.Diagnostics.Process.Start(link);
        }

        private void button14_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-select/";
            System.Diagnostics.Process.Start(link);
        }

        private void button15_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-insert-upd-del/";
            System.Diagnostics.Process.Start(link);
        }

        private void button16_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-merge/";
            System.Diagnostics.Process.Start(link);
        }

        private void button17_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-lists/";
            System.Diagnostics.Process.Start(link);
        }

        private void button18_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-conditions/";
            System.Diagnostics.Process.Start(link);
        }

        private void button19_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-case/";
            System.Diagnostics.Process.Start(link);
        }

        private void button20_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-sp-parms/";
            System.Diagnostics.Process.Start(link);
        }

        private void button21_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-sp-conditions/";
            System.Diagnostics.Process.Start(link);
        }

        private void button22_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-sp-variables/";
            System.Diagnostics.Process.Start(link);
        }

        private void button23_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-ddl-create/";
            System.Diagnostics.Process.Start(link);
        }

        private void button24_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-extract-generate-source-code/";
            System.Diagnostics.Process.Start(link);
        }

        private void formatPreviewButton_Click(object sender, EventArgs e)
        {
            log.AppendLine("     =======================================");
            log.AppendLine("     frmMyDlg.formatPreviewButton_Click -- START");

            // Preview-only formatting: the same save, compare and recolour steps as extract, but
            // the input box and host editor are never formatted.
            action = "-format";

            profileWork[currentProfileId].saveProfile(ProfileType.WORK);
            profileWork[currentProfileId].checkChanges(buttonDictionary[currentProfileId], profileCommit[currentProfileId]);
            recolorTreeAndDirtStar();

            if (IniFile.ShowExampleBox == 1)
            {
                doPreviewBoxFormatting();
            }

            log.AppendLine("     frmMyDlg.formatPreviewButton_Click -- END");
            log.AppendLine("     =======================================");
        }

        private void resetPreviewSQLbutton_Click(object sender, EventArgs e)
        {
            // Unpinning restores the selected tree node's sample SQL from tabDictionary and
            // reformats it, dropping any edits made in the preview box.
            pinned = false;
            previewSQLrichTextBox.Text = tabDictionary[treeView1.SelectedNode].sql;
            doPreviewBoxFormatting();
        }

        private void pinPreviewSQLbutton_Click(object sender, EventArgs e)
        {
            // Pinning keeps the current preview text in pinnedSQL.
            pinned = true;
            pinnedSQL = previewSQLrichTextBox.Text;
        }

        private void ind_Join_And_CheckedChanged(object sender, EventArgs e)
        {
            // Indenting JOIN AND and aligning it to ON exclude each other. Unchecking the partner
            // raises its handler, but that handler acts only when checked, so there is no loop.
            if (ind_Join_And.Checked)
            {
                ali_Join_And_to_ON.Checked = false;
            }
            livePreviewOptionChanged(sender, e);
        }

        private void ali_Join_And_to_ON_CheckedChanged(object sender, EventArgs e)
        {
            if (ali_Join_And_to_ON.Checked)
            {
                ind_Join_And.Checked = false;
            }
            livePreviewOptionChanged(sender, e);
        }

        private void lbb_AnalyticPartitionByCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Stacking analytic clauses is switched off whenever the line break before PARTITION
            // BY is removed.
            if (!lbb_AnalyticPartitionByCheckBox.Checked)
            {
                lb_StackAnalyticCheckBox.Checked = false;
            }
            livePreviewOptionChanged(sender, e);
        }

        private void button7_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/options-sql-analytic/";
            System.Diagnostics.Process.Start(link);
        }

        private void licenseTypComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // In standalone mode the licence type is forced back to the first entry. Re-setting
            // the index raises this handler once more, which then finds index 0 already chosen and
            // stops.
            if (IniFile.StandAlone)
            {
                licenseTypComboBox.SelectedIndex = 0;
            }
        }

        private void sqlIndentionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection does nothing and does not refresh the preview.
            if (sqlIndentionComboBox.SelectedItem != null)
            {
                // The panel for the number of spaces is shown only for the first indent style,
                // index 0.
                if (sqlIndentionComboBox.SelectedIndex == 0)
                {
                    bindNumSpaces2FlowLayoutPanel.Visible = true;
                }
                else
                {
                    bindNumSpaces2FlowLayoutPanel.Visible = false;
                }

                livePreviewOptionChanged(sender, e);
            }
        }

        private void ali_moveCommaLeftOneCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Moving the comma left and moving it left by one exclude each other; only the box
            // just checked clears its partner.
            if (ali_moveCommaLeftOneCheckBox.Checked)
            {
                ali_moveCommaLeftCheckBox.Checked = false;
            }

            livePreviewOptionChanged(sender, e);
        }

        private void ali_moveCommaLeftCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (ali_moveCommaLeftCheckBox.Checked)
            {
                ali_moveCommaLeftOneCheckBox.Checked = false;
            }

            livePreviewOptionChanged(sender, e);
        }

        private void registrateProMenuItem_Click(object sender, EventArgs e)
        {
            // Switches to the licence tab and selects its tree node; the Find call searches the
            // whole tree by node name.
            optionTabControl.SelectedTab = tabPageLicense;
            TreeNode[] nodes = treeView1.Nodes.Find("NodeLicense", true); // true => search all descendants, not just immediate children

            // If no such node exists, only the tab changes.
            if (nodes.Length > 0)
            {
                treeView1.SelectedNode = nodes[0];
                treeView1.SelectedNode.EnsureVisible();
                recolorNodeAndDirtStar(nodes[0]);
            }
        }


        // Stored Procedure

        private void SPlbbCommaStatementCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            // The move-comma-left options make sense only when the comma starts a line: enabled
            // when there is a break before the comma and none after. Both options are enabled or
            // disabled together.
            sp_ali_moveCommaLeftStmtCheckBox.Enabled = (sp_lbb_CommaStmtCheckbox.Checked && !sp_lba_CommaStmtCheckbox.Checked);
            sp_ali_moveCommaLeftOneStmtCheckBox.Enabled = sp_ali_moveCommaLeftStmtCheckBox.Enabled;
            livePreviewOptionChanged(sender, e);
        }

        private void SPlbaCommaStatementCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            // Same rule as above, recomputed here so the result is correct whichever of the two
            // break boxes changed.
            sp_ali_moveCommaLeftStmtCheckBox.Enabled = (sp_lbb_CommaStmtCheckbox.Checked && !sp_lba_CommaStmtCheckbox.Checked);
            sp_ali_moveCommaLeftOneStmtCheckBox.Enabled = sp_ali_moveCommaLeftStmtCheckBox.Enabled;
            livePreviewOptionChanged(sender, e);
        }

        private void sp_ali_moveCommaLeftOneStmtCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Mutual exclusion for the statement comma options, as with the SELECT list pair.
            if (sp_ali_moveCommaLeftOneStmtCheckBox.Checked)
            {
                sp_ali_moveCommaLeftStmtCheckBox.Checked = false;
            }

            livePreviewOptionChanged(sender, e);
        }


        private void sp_ali_moveCommaLeftStmtCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (sp_ali_moveCommaLeftStmtCheckBox.Checked)
            {
                sp_ali_moveCommaLeftOneStmtCheckBox.Checked = false;
            }
            livePreviewOptionChanged(sender, e);
        }


        private void spLinebreakBeforeCommaParmCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Parameter commas follow the same enable rule: a break before the comma, and none
            // after it.
            sp_ali_moveCommaLeftParmCheckBox.Enabled = (sp_lbb_CommaParmCheckBox.Checked == true && sp_lba_CommaParmCheckBox.Checked == false);
            sp_ali_moveCommaLeftOneParmCheckBox.Enabled = sp_ali_moveCommaLeftParmCheckBox.Enabled;
            livePreviewOptionChanged(sender, e);
        }
        private void spLinebreakAfterCommaParmCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Same rule as the handler above, so either break box keeps the move options in step.
            sp_ali_moveCommaLeftParmCheckBox.Enabled = (sp_lbb_CommaParmCheckBox.Checked && !sp_lba_CommaParmCheckBox.Checked);
            sp_ali_moveCommaLeftOneParmCheckBox.Enabled = sp_ali_moveCommaLeftParmCheckBox.Enabled;
            livePreviewOptionChanged(sender, e);
        }
        private void sp_ali_moveCommaLeftOneParmCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Only the box just checked clears its partner; unchecking leaves the other as it is.
            if (sp_ali_moveCommaLeftOneParmCheckBox.Checked)
            {
                sp_ali_moveCommaLeftParmCheckBox.Checked = false;
            }

            livePreviewOptionChanged(sender, e);
        }


        private void sp_ali_moveCommaLeftParmCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (sp_ali_moveCommaLeftParmCheckBox.Checked)
            {
                sp_ali_moveCommaLeftOneParmCheckBox.Checked = false;
            }
            livePreviewOptionChanged(sender, e);
        }

        private void pinPreviewSQLCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // This checkbox does the same as the pin and reset buttons: checked stores the preview
            // text, unchecked restores the node's sample SQL and reformats.
            if (pinPreviewSQLCheckBox.Checked)
            {
                pinned = true;
                pinnedSQL = previewSQLrichTextBox.Text;
            }
            else
            {
                pinned = false;
                previewSQLrichTextBox.Text = tabDictionary[treeView1.SelectedNode].sql;
                doPreviewBoxFormatting();
            }

        }

        private void ali_moveCommaLeftDDLCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // DDL comma options exclude each other just like the statement and parameter pairs.
            if (ali_moveCommaLeftDDLCheckBox.Checked)
            {
                ali_moveCommaLeftOneDDLCheckBox.Checked = false;
            }

            livePreviewOptionChanged(sender, e);
        }

        private void ali_moveCommaLeftOneDDLCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (ali_moveCommaLeftOneDDLCheckBox.Checked)
            {
                ali_moveCommaLeftDDLCheckBox.Checked = false;
            }

            livePreviewOptionChanged(sender, e);
        }

        private void lbb_CommaDDLCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            // The DDL move-comma options are enabled only with a break before the comma and none
            // after it.
            ali_moveCommaLeftDDLCheckBox.Enabled = (lbb_CommaDDLCheckbox.Checked && !lba_CommaDDLCheckbox.Checked);
            ali_moveCommaLeftOneDDLCheckBox.Enabled = ali_moveCommaLeftDDLCheckBox.Enabled;
            livePreviewOptionChanged(sender, e);
        }

        private void lba_CommaDDLCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            // Same rule as above, recomputed when the break-after box changes.
            ali_moveCommaLeftDDLCheckBox.Enabled = (lbb_CommaDDLCheckbox.Checked && !lba_CommaDDLCheckbox.Checked);
            ali_moveCommaLeftOneDDLCheckBox.Enabled = ali_moveCommaLeftDDLCheckBox.Enabled;
            livePreviewOptionChanged(sender, e);
        }

        /// <summary>
        /// Profiles go into a "VelvoTec" subfolder of the chosen directory. An existing subfolder
        /// is reused, and the ini path is updated either way.
        /// </summary>
        private void setProfileDirStripMenuItem_Click(object sender, EventArgs e)
        {
            // The explanation is shown before the folder dialog, so it appears even if the dialog
            // is then cancelled.
            MessageBox.Show("In the next step, please select a folder. A new subfolder named \"VelvoTec\" will be created there to store your formatting profiles.", "Profile Path Info",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);

            using (var fbd = new FolderBrowserDialog())
            {
                fbd.Description = "Please choose a Directory";
                fbd.ShowNewFolderButton = true;
                DialogResult result = fbd.ShowDialog();

                // A cancelled dialog changes nothing.
                if (result == DialogResult.OK)
                {
                    // The subfolder name is appended here, so picking a folder that is already
                    // "VelvoTec" nests a second one inside it.
                    string targetDirectory = Path.Combine(fbd.SelectedPath, "VelvoTec");
                    if (!Directory.Exists(targetDirectory))
                    {
                        Directory.CreateDirectory(targetDirectory);
                        MessageBox.Show("Profile folder \"VelvoTec\" created in " + fbd.SelectedPath, "Profile Path Info",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);

                    }

                    IniFile.setProfilePath(targetDirectory);
                    // The log records the path as read back from the ini settings.
                    log.AppendLine("Profile path set to: " + IniFile.getProfilePath());
                    // The message names the chosen parent folder, not the full subfolder path.
                    MessageBox.Show("Profile folder \"VelvoTec\" is now located at: " + fbd.SelectedPath, "Profile Path Info",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk);
                }

            }
        }
    }
}
