/*
 * Handles the options dialog's events: picking and resetting syntax colours, switching, saving,
 * importing and exporting formatting profiles, keeping a tree view in step with a tab control,
 * stepping numeric and list options, and entering license data. Every profile action goes through
 * currentProfileId, which is the key into profileWork (the edited values), profileCommit (the last
 * saved values), profileButton and buttonDictionary, all keyed from 1. After a save or a switch,
 * checkChanges compares work against commit, and recolorTreeAndDirtStar turns the result into
 * italic, starred tree nodes. InitDone and ReloadingOptionsinGUIInProgress hold back writes during
 * setup, action is set before each format or generate run, and checkLicenseOK decides which tabs
 * can be used.
 */
using Mitatix.NppPluginNET;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
namespace TellaLin
{
    public partial class frmMyDlg : Form
    {
        /// <summary>
        /// Makes the keep-colours menu item one of three mutually exclusive colour choices.
        /// Checking it unchecks the other two, persists them as false and reformats the current
        /// editor. Unchecking it only records false in the ini file.
        /// </summary>
        private void colorKeepUnchangedToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // Before InitDone is set, a change of Checked writes nothing to the ini file and
            // starts no format run.
            if (InitDone)
            {
                action = "-format";

                IniFile.setBoolParm("colourKeepradioButton.Checked", colorKeepUnchangedToolStripMenuItem.Checked);

                if (colorKeepUnchangedToolStripMenuItem.Checked)
                {
                    colorNotepadSQLToolStripMenuItem.Checked = false;
                    IniFile.setBoolParm("colourSQLradioButton.Checked", false);
                    colorVelvoTecToolStripMenuItem.Checked = false;
                    IniFile.setBoolParm("colourVelvoTecradioButton.Checked", false);
                    // Removes all markers with these two marker numbers from the current editor
                    // before it is reformatted.
                    Main.getCurrentScint().MarkerDeleteAll(29);
                    Main.getCurrentScint().MarkerDeleteAll(8192);

                    // The work profile is saved before doNppFormatting, the same order
                    // formatSQLButton_Click uses.
                    profileWork[currentProfileId].saveProfile(ProfileType.WORK);
                    doNppFormatting();
                }
            }
        }
        /// <summary>
        /// A cancelled dialog leaves the colour as it was.
        /// </summary>
        private void colorReservedWords_Click(object sender, EventArgs e)
        {
            // colorDialog1 is shared by every colour button, so SolidColorOnly is set again on
            // each use. On OK the picked colour goes to the sample label, and
            // livePreviewOptionChanged is told about the change.
            colorDialog1.SolidColorOnly = true;
            if (colorDialog1.ShowDialog() != DialogResult.OK)
                return;
            colorReservedWords.ForeColor = colorDialog1.Color;
            livePreviewOptionChanged(sender, e);
        }
        /// <summary>
        /// Follows the same pattern for the line-comment sample. Cancel keeps the old colour, and
        /// OK stores the new one in colorLineComments.ForeColor.
        /// </summary>
        private void colorComments_Click(object sender, EventArgs e)
        {
            colorDialog1.SolidColorOnly = true;
            if (colorDialog1.ShowDialog() != DialogResult.OK)
                return;
            colorLineComments.ForeColor = colorDialog1.Color;
            livePreviewOptionChanged(sender, e);
        }
        /// <summary>
        /// Follows the same picker pattern for the structure-keyword sample label.
        /// </summary>
        private void colorStructureKeyword_Click(object sender, EventArgs e)
        {
            colorDialog1.SolidColorOnly = true;
            if (colorDialog1.ShowDialog() != DialogResult.OK)
                return;
            colorStructureKeyword.ForeColor = colorDialog1.Color;
            livePreviewOptionChanged(sender, e);
        }
        /// <summary>
        /// Follows the same picker pattern for the case-keyword sample label.
        /// </summary>
        private void colorCaseKeyword_Click(object sender, EventArgs e)
        {
            colorDialog1.SolidColorOnly = true;
            if (colorDialog1.ShowDialog() != DialogResult.OK)
                return;
            colorCaseKeyword.ForeColor = colorDialog1.Color;
            livePreviewOptionChanged(sender, e);
        }
        /// <summary>
        /// Restores the master-keyword colour from the option's default. That default is a hex
        /// colour string that Util.getColorFromHexString turns into a Color, and the change is then
        /// passed on like a picked colour.
        /// </summary>
        private void resetColorMasterkeyword_Click(object sender, EventArgs e)
        {
            colorMasterkeyword.ForeColor = Util.getColorFromHexString(com.velvotec.api.options.Option.COLOR_MASTERKEYWORD_RGB.getDefault());
            livePreviewOptionChanged(sender, e);
        }
        /// <summary>
        /// Resets the structure-keyword sample from its option default, the same way.
        /// </summary>
        private void resetColorStructureKeyword_Click(object sender, EventArgs e)
        {
            colorStructureKeyword.ForeColor = Util.getColorFromHexString(com.velvotec.api.options.Option.COLOR_STRUCTUREKEYWORD_RGB.getDefault());
            livePreviewOptionChanged(sender, e);
        }
        /// <summary>
        /// Resets the reserved-word sample. This also raises colorReservedWords_ForeColorChanged,
        /// which recolours the case sample text box.
        /// </summary>
        private void resetcolorReservedWords_Click(object sender, EventArgs e)
        {
            colorReservedWords.ForeColor = Util.getColorFromHexString(com.velvotec.api.options.Option.COLOR_RESERVEDWORD_RGB.getDefault());
            livePreviewOptionChanged(sender, e);
        }
        /// <summary>
        /// Resets the literal sample from its option default.
        /// </summary>
        private void resetcolorLiteral_Click(object sender, EventArgs e)
        {
            colorLiterals.ForeColor = Util.getColorFromHexString(com.velvotec.api.options.Option.COLOR_LITERAL_RGB.getDefault());
            livePreviewOptionChanged(sender, e);
        }
        /// <summary>
        /// Resets the case-keyword sample from its option default.
        /// </summary>
        private void resetcolorCase_Click(object sender, EventArgs e)
        {
            colorCaseKeyword.ForeColor = Util.getColorFromHexString(com.velvotec.api.options.Option.COLOR_CASE_RGB.getDefault());
            livePreviewOptionChanged(sender, e);
        }
        /// <summary>
        /// Resets the line-comment sample from its option default.
        /// </summary>
        private void resetcolorComments_Click(object sender, EventArgs e)
        {
            colorLineComments.ForeColor = Util.getColorFromHexString(com.velvotec.api.options.Option.COLOR_LINECOMMENT_RGB.getDefault());
            livePreviewOptionChanged(sender, e);
        }
        /// <summary>
        /// Follows the same picker pattern for the master-keyword sample label.
        /// </summary>
        private void colorMasterkeyword_Click(object sender, EventArgs e)
        {
            colorDialog1.SolidColorOnly = true;
            if (colorDialog1.ShowDialog() != DialogResult.OK)
                return;
            colorMasterkeyword.ForeColor = colorDialog1.Color;
            livePreviewOptionChanged(sender, e);
        }
        /// <summary>
        /// Follows the same picker pattern for the literal sample label.
        /// </summary>
        private void colorLiterals_Click(object sender, EventArgs e)
        {
            colorDialog1.SolidColorOnly = true;
            if (colorDialog1.ShowDialog() != DialogResult.OK)
                return;
            colorLiterals.ForeColor = colorDialog1.Color;
            livePreviewOptionChanged(sender, e);
        }
        /// <summary>
        /// Owner-draws each tab header. The selected tab gets a bold font, a diagonal
        /// LightGray-to-WhiteSmoke gradient and black text. The others get a regular font, plain
        /// WhiteSmoke (a gradient whose two end colours are equal) and the event's fore colour. The
        /// text is centred horizontally.
        /// </summary>
        private void tabControl_DrawItem(System.Object sender, DrawItemEventArgs e)
        {
            Font f;
            Brush backgroundcolor;
            Brush textcolor;

            if (e.Index == optionTabControl.SelectedIndex)
            {
                f = new Font(e.Font, FontStyle.Bold);

                backgroundcolor = new System.Drawing.Drawing2D.LinearGradientBrush(e.Bounds, Color.LightGray , Color.WhiteSmoke, System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal);

                textcolor = Brushes.Black;
            }
            else
            {
                f = new Font(e.Font, FontStyle.Regular);
                backgroundcolor = new System.Drawing.Drawing2D.LinearGradientBrush(e.Bounds, Color.WhiteSmoke, Color.WhiteSmoke, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                textcolor = new SolidBrush(e.ForeColor);
            }

            string tabName = optionTabControl.TabPages[e.Index].Text;
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            e.Graphics.FillRectangle(backgroundcolor, e.Bounds);
            Rectangle r = e.Bounds;
            // The text box is moved down and made 3 pixels shorter, so bounds of (0, 0, 80, 22)
            // become (0, 5, 80, 19).
            r = new Rectangle(r.X, r.Y + 5, r.Width, r.Height - 3);
            //Shifts the headertext 5 pixels under the upper border.
            e.Graphics.DrawString(tabName, f, textcolor, r, sf);

            // Only brushes and fonts created here are disposed. Brushes.Black is shared and must
            // not be disposed.
            sf.Dispose();
            // Both branches created a new font and gradient brush, but only the unselected branch
            // created its own text brush, so only that branch disposes textcolor.
            if (e.Index == optionTabControl.SelectedIndex)
            {
                f.Dispose();
                backgroundcolor.Dispose();
            }
            else
            {
                f.Dispose();
                backgroundcolor.Dispose();
                textcolor.Dispose();
            }
        }
        /// <summary>
        /// Finds the profile button that raised the click by scanning buttonDictionary from 1 to
        /// cntProfiles. The outgoing profile's work values are saved before currentProfileId moves,
        /// because activateCurrentProfile then replaces the GUI values. If no button matches, no
        /// switch happens, but livePreviewProfileChanged still runs.
        /// </summary>
        private void switchProfile(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            for (var i = 1; i <= cntProfiles; i++)
            {
                if (buttonDictionary[i] == button)
                {
                    profileWork[currentProfileId].saveProfile(ProfileType.WORK);
                    // currentProfileId takes the profile's own ProfileId rather than the loop
                    // index, and every later lookup uses it as the key.
                    currentProfileId = profileWork[i].ProfileId;
                    activateCurrentProfile();
                }
            }
            livePreviewProfileChanged();
        }
        /// <summary>
        /// Loads the current profile in the order the comparison needs. Work values go into their
        /// table and then the GUI, committed values go into the commit profile, and then the button
        /// colours are set. checkChanges needs both tables filled, and recolorTreeAndDirtStar reads
        /// control fore colours, so those two steps come last.
        /// </summary>
        private void activateCurrentProfile()
        {
            profileWork[currentProfileId].readProfile2Table(ProfileType.WORK); // read work profile
            profileWork[currentProfileId].tableOptionValues2Gui(); // display current working profile
            profileCommit[currentProfileId].readProfile2Table(ProfileType.SAVE); // read commited profile into backup profile
            profileButton[currentProfileId].activateProfileColorsAndTexts();
            profileWork[currentProfileId].checkChanges(buttonDictionary[currentProfileId], profileCommit[currentProfileId]); // backup == work?
            recolorTreeAndDirtStar(); // recolor tabs; mark tabs with * if there changes or not
        }
        /// <summary>
        /// Shows the formatter's output for the selection in a separate window with token
        /// colouring. The work profile is saved first, subject to the guards in
        /// saveWorkProfileAfterUserAction, and a new SQLFormatterNpp is built from it.
        /// </summary>
        private void simulateGenPgmCodebutton_Click(object sender, System.EventArgs e)
        {
            action = "-generate";
            saveWorkProfileAfterUserAction();
            int start = Main.getCurrentScint().GetSelectionStart();
            int end = Main.getCurrentScint().GetSelectionEnd();
            // An empty selection means the whole document. With the caret at 42 and nothing
            // selected, start and end are both 42, so the range becomes 0 to GetLength().
            if (start == end)
            {
                start = 0;
                end = Main.getCurrentScint().GetLength();
            }
            string selectedText = StyleScintilla.selectSQLFromScint(start, end);

            SQLFormatterNpp formatterNpp = new SQLFormatterNpp(profileWork[currentProfileId]);
            NppTokenList tokenList = formatterNpp.formatSQLNpp(selectedText, false);

            Dialoge.ShowGeneratedCode GeneratedCodeForm = new Dialoge.ShowGeneratedCode();
            GeneratedCodeForm.generatedCodeTextBox.Text = formatterNpp.getFormattedSQLinString();
            richTextBoxStylingColor(GeneratedCodeForm.generatedCodeTextBox, tokenList);
            // The caret moves to position 0 and is scrolled into view, so the window opens at the
            // top of the generated text.
            GeneratedCodeForm.generatedCodeTextBox.SelectionStart = 0;
            GeneratedCodeForm.generatedCodeTextBox.ScrollToCaret();
            // Show is non-modal, so the dialog stays usable while the generated code is open.
            GeneratedCodeForm.Show();
        }
        /// <summary>
        /// Saves the work profile and refreshes the change marks. The preview box is formatted when
        /// IniFile.ShowExampleBox is 1. Then, unless only the preview is wanted, it formats either
        /// the dialog's own input box (standalone) or the current editor, writing start and end
        /// lines to the shared log.
        /// </summary>
        private void formatSQLButton_Click(object sender, System.EventArgs e)
        {
            log.AppendLine("     =======================================");
            log.AppendLine("     frmMyDlg.formatSQLButton_Click -- START");
            action = "-format";

            profileWork[currentProfileId].saveProfile(ProfileType.WORK);
            profileWork[currentProfileId].checkChanges(buttonDictionary[currentProfileId], profileCommit[currentProfileId]);
            recolorTreeAndDirtStar();

            if (IniFile.ShowExampleBox == 1)
            {
                doPreviewBoxFormatting();
            }
            // With OnlyFormatPreviewcheckBox ticked, the preview box is the only thing formatted.
            if (!OnlyFormatPreviewcheckBox.Checked)
            {
                if (IniFile.StandAlone == true)
                {
                    doInputBoxFormatting();
                }
                else
                {
                    doNppFormatting();
                }
            }
            log.AppendLine("     frmMyDlg.formatSQLButton_Click -- END");
            log.AppendLine("     =======================================");
        }
        /// <summary>
        /// Reads option values from a user-chosen file into the current work profile's table and
        /// shows them in the controls. A cancelled dialog changes nothing.
        /// </summary>
        private void importProfileToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            DialogResult result = openFileDialog1.ShowDialog();
            if (result == DialogResult.OK)
            {
                profileWork[currentProfileId].readProfile2Table(openFileDialog1.FileName);
                profileWork[currentProfileId].tableOptionValues2Gui();
                livePreviewProfileChanged();
            }
        }
        /// <summary>
        /// Each copy item calls saveProfile(ProfileType.WORK) on a fixed index from 1 to 5,
        /// whatever currentProfileId is.
        /// </summary>
        private void copytoProfile1ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            profileWork[1].saveProfile(ProfileType.WORK);
        }
        private void copyToProfile2ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            profileWork[2].saveProfile(ProfileType.WORK);
        }
        private void copytoProfile3ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            profileWork[3].saveProfile(ProfileType.WORK);
        }
        private void copytoProfile4ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            profileWork[4].saveProfile(ProfileType.WORK);
        }
        private void copytoProfile5ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            profileWork[5].saveProfile(ProfileType.WORK);
        }
        /// <summary>
        /// Writes the current work profile's table2Json text to the chosen path with one WriteLine.
        /// Any exception, such as a path that can't be opened, is shown in a message box instead of
        /// being thrown on.
        /// </summary>
        private void exportProfileToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            DialogResult result = saveFileDialog1.ShowDialog();
            if (result == DialogResult.OK)
            {
                string path = @saveFileDialog1.FileName;
                try
                {
                    using (var sw = new System.IO.StreamWriter(path))
                    {
                        sw.WriteLine(profileWork[currentProfileId].table2Json());
                        sw.Close();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("frmMyDlg.exportProfiletoolStripButton4_Click" + ex.ToString());
                }
            }
        }
        /// <summary>
        /// Calls Undo on the current editor.
        /// </summary>
        private void undoButton1_Click(object sender, EventArgs e)
        {
            Main.getCurrentScint().Undo();
        }
        /// <summary>
        /// Clicking the caption label drops down its combo box list, as the other label click
        /// handlers below do for theirs.
        /// </summary>
        private void UpperLowerCaseComboBoxlabel_Click(object sender, EventArgs e)
        {
            UpperLowerCaseComboBox.DroppedDown = true;
        }
        private void spaceCommaChoiceComboBoxlabel_Click(object sender, EventArgs e)
        {
            spaceCommaChoiceComboBox.DroppedDown = true;
        }
        private void spaceBracketChoiceComboBoxlabel_Click(object sender, EventArgs e)
        {
            spaceBracketChoiceComboBox.DroppedDown = true;
        }
        private void spaceOperatorChoiceComboBoxlabel_Click(object sender, EventArgs e)
        {
            spaceOperatorChoiceComboBox.DroppedDown = true;
        }
        private void outputSQLComboBoxlabel_Click(object sender, EventArgs e)
        {
            outputSQLComboBox.DroppedDown = true;
        }

        /// <summary>
        /// Process.Start hands the address to the system's default handler.
        /// </summary>
        private void onlinehelpGeneralButton_Click(object sender, EventArgs e)
        {
            String url = "https://www.vendor.example/options-general/";
            System.Diagnostics.Process.Start(url);

        }
        /// <summary>
        /// Keeps the case sample text box in the reserved-word colour whenever that sample's colour
        /// changes, whether it was picked or reset.
        /// </summary>
        private void colorReservedWords_ForeColorChanged(object sender, EventArgs e)
        {
            lowerUpperCaseKeywordtextBox.ForeColor = colorReservedWords.ForeColor;
        }
        private void upperlowercaseNonKeywordsLabel_Click(object sender, EventArgs e)
        {
            UpperLowerCaseNonKeywordsComboBox.DroppedDown = true;
        }
        /// <summary>
        /// A SQL case choice above index 0 disables the keyword and non-keyword case controls and
        /// their labels. Index 0, or -1 with nothing selected, enables them again. The preview is
        /// notified either way.
        /// </summary>
        private void UpperLowerCaseSQLComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (UpperLowerCaseSQLComboBox.SelectedIndex > 0)
            {
                UpperLowerCaseNonKeywordsComboBox.Enabled = false;
                UpperLowerCaseNonKeywordsLabel.Enabled = false;
                UpperLowerCaseComboBox.Enabled = false;
                UpperLowerCaseComboBoxlabel.Enabled = false;
            }
            else
            {
                UpperLowerCaseNonKeywordsComboBox.Enabled = true;
                UpperLowerCaseNonKeywordsLabel.Enabled = true;
                UpperLowerCaseComboBox.Enabled = true;
                UpperLowerCaseComboBoxlabel.Enabled = true;
            }

            livePreviewOptionChanged(sender, e);
        }
        private void UpperLowerCaseSQLLabel_Click(object sender, EventArgs e)
        {
            UpperLowerCaseSQLComboBox.DroppedDown = true;
        }
        /// <summary>
        /// Refreshes every tree node's look after work and commit values have been compared.
        /// enableDisableProNodes runs after the per-node loop, so its colours replace the fore
        /// colour set for each node there. Focus then returns to the tree.
        /// </summary>
        private void recolorTreeAndDirtStar()
        {
            log.AppendLine("     frmMyDlg.recolorTreeView");

            foreach (TreeNode node in collect(treeView1.Nodes))
            {
                recolorNodeAndDirtStar(node);
            }
            enableDisableProNodes();
            treeView1.Focus();
        }

        /// <summary>
        /// Only leaf nodes get the change marker. A node is marked with " *" and an italic font
        /// when any control on its tab shows a change, and is plain otherwise.
        /// </summary>
        private void recolorNodeAndDirtStar(TreeNode node)
        {
            if (node.Nodes.Count == 0)// child node
            {
                Font oldFont = node.NodeFont;
                if (checkTreeViewNodeContainsChanges(node))
                {
                    // TrimEnd strips any old marker first, so repeated calls never stack stars:
                    // "Commas *" becomes "Commas" and then "Commas *" again.
                    node.Text = node.Text.TrimEnd(new Char[] { ' ', '*' }) + " *";
                    node.NodeFont = new Font(treeView1.Font, FontStyle.Italic);
                }
                else
                {
                    node.Text = node.Text.TrimEnd(new Char[] { ' ', '*' });
                    node.NodeFont = new Font(treeView1.Font, FontStyle.Regular);
                }
                // The old font is disposed only after the node holds its new one. A null NodeFont,
                // meaning the node used the tree's font, is skipped.
                oldFont?.Dispose();
            }
            // Every node, leaf or parent, takes the commit button's fore colour and a WhiteSmoke
            // background.
            node.ForeColor = buttonDictionary[currentProfileId].ForeColor; // CommitButton color
            node.BackColor = Color.WhiteSmoke; //system hardcoded color
            if (node.IsSelected)
            {
                treeView1.SelectedNode = node;
            }
        }
        /// <summary>
        /// Colours and enables the tab behind each node. Free tabs always use the profile's
        /// GuiColor and stay enabled. Other tabs are enabled only while checkLicenseOK is true and
        /// are drawn grey otherwise. checkLicenseOK is set by readAndcheckLicenseValid and
        /// registrateButton_Click.
        /// </summary>
        private void enableDisableProNodes()
        {
            foreach (TreeNode node in collect(treeView1.Nodes))
            {
                if ((tabDictionary[node]).IsFreeTab) // standard version
                {
                    node.ForeColor = profileButton[currentProfileId].GuiColor;
                    (tabDictionary[node].Tab).Enabled = true;
                }
                else // Pro Version -> enabled only with a valid license
                {

                    if (!checkLicenseOK)
                    {
                        node.ForeColor = Color.Gray;
                    }
                    else
                    {
                        node.ForeColor = profileButton[currentProfileId].GuiColor;
                    }
                    (tabDictionary[node].Tab).Enabled = checkLicenseOK;
                }
            }
        }

        /// <summary>
        /// A tab counts as changed when any control that collect yields from its controls has the
        /// current profile's GuiColor as fore colour. The first match returns true without looking
        /// further.
        /// </summary>
        private bool checkTreeViewNodeContainsChanges(TreeNode node)
        {
            foreach (Control oneControl in collect(tabDictionary[node].Tab.Controls))
            {
                if (oneControl.ForeColor == profileButton[currentProfileId].GuiColor)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Four group nodes, matched by name regardless of case, pass the selection on to the next
        /// visible node, so choosing a group opens the tab of the node below it. The tab control
        /// then follows the selection, and the preview is reformatted.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            log.AppendLine("     frmMyDlg.treeView1_AfterSelect");

            if (e.Node.Name.Equals("NodeLinebreaks", StringComparison.CurrentCultureIgnoreCase) ||
                e.Node.Name.Equals("NodeOutput", StringComparison.CurrentCultureIgnoreCase) ||
                e.Node.Name.Equals("NodeSP", StringComparison.CurrentCultureIgnoreCase) ||
                e.Node.Name.Equals("NodeDDL", StringComparison.CurrentCultureIgnoreCase))
            {
                treeView1.SelectedNode = e.Node.NextVisibleNode;
            }
            updateOnlyAvailableinProText();

            optionTabControl.SelectedTab = tabDictionary[treeView1.SelectedNode].Tab;
            // While pinned is true, the preview keeps its own text and is only reformatted.
            // Otherwise it takes the sample SQL stored for the selected node's tab.
            if (pinned == false)
            {
                previewSQLrichTextBox.Text = tabDictionary[treeView1.SelectedNode].sql;
            }
            doPreviewBoxFormatting();
        }
        /// <summary>
        /// Searches the whole tree for nodes named like the selected one and uses the first match
        /// to set the banner: red text for free tabs, blue otherwise. If no node is found, the
        /// label keeps its old text.
        /// </summary>
        private void updateOnlyAvailableinProText()
        {
            log.AppendLine("     frmMyDlg.updateMainTitlesDependingOnNode");

            TreeNode[] nodeFound = treeView1.Nodes.Find(treeView1.SelectedNode.Name, true);
            if (nodeFound.Length != 0)
            {
                if ((tabDictionary[nodeFound[0]]).IsFreeTab)
                {
                    onlyAvailableLable.Text = "VelvoTec Free Version";
                    onlyAvailableLable.ForeColor = Color.Red;
                }
                else
                {
                    onlyAvailableLable.Text = "Options available in Pro Version";
                    onlyAvailableLable.ForeColor = Color.Blue;
                }
            }
        }
        private void treeView1_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {

        }
        private void quoteCharTextbox_Enter(object sender, EventArgs e)
        {
            quoteCharTextbox.Focus();
        }

        private void delimiterTextBox_Enter(object sender, EventArgs e)
        {
            delimiterTextBox.Focus();
        }
        /// <summary>
        /// Opens the submenu as soon as the mouse rests on the item, without a click.
        /// </summary>
        private void profileManageToolStripMenuItem_MouseHover(object sender, EventArgs e)
        {
            profileManageToolStripMenuItem.ShowDropDown();
        }
        private void settingsMenuToolStripMenuItem_MouseHover(object sender, EventArgs e)
        {
            settingsMenuToolStripMenuItem.ShowDropDown();
        }
        /// <summary>
        /// Standalone runs open checkVersion2 as a modal dialog. Otherwise checkVersion opens
        /// without blocking the dialog.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (IniFile.StandAlone == true)
            {
                TellaLin.Forms.checkVersion2 versionForm = new TellaLin.Forms.checkVersion2();
                versionForm.ShowDialog();
            }
            else
            {
                TellaLin.Forms.checkVersion versionForm = new TellaLin.Forms.checkVersion();
                versionForm.Show();
            }
        }
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            profileWork[currentProfileId].saveProfile(ProfileType.SAVE); // save (copies workprofile to save profile)
            profileCommit[currentProfileId].readProfile2Table(ProfileType.SAVE); // read commited profile into commit profile (again should be the same as workprofile)
            profileWork[currentProfileId].checkChanges(buttonDictionary[currentProfileId], profileCommit[currentProfileId]); // backup == work?
            recolorTreeAndDirtStar(); // recolor tabs; mark tabs with * if there changes or not
        }

        /// <summary>
        /// An empty name from the edit dialog leaves the ini entry and the button text unchanged.
        /// Any other name is written to the ini file first and then shown on the button.
        /// </summary>
        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string NewProfileName = Forms.ProfileNameEdit.ShowDialog(profileButton[currentProfileId].ButtonText);
            if (NewProfileName != "")
            {
                IniFile.updateProfileName(NewProfileName, currentProfileId);
                profileButton[currentProfileId].updateButtonText(NewProfileName);
            }
        }

        /// <summary>
        /// Discards unsaved edits by reading the saved values back into the work table and the
        /// controls, then notifies the preview.
        /// </summary>
        private void resetProfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            profileWork[currentProfileId].readProfile2Table(ProfileType.SAVE); // read backup into working profile (and gui-> work profile)
            profileWork[currentProfileId].tableOptionValues2Gui();
            livePreviewProfileChanged();
        }
        private void historyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            String url = "https://www.vendor.example/npp-history";
            System.Diagnostics.Process.Start(url);

        }
        private void internetForumToolStripMenuItem_Click(object sender, EventArgs e)
        {
            String url = "https://forum.vendor.example/";
            System.Diagnostics.Process.Start(url);
        }
        /// <summary>
        /// Shows the shared log in a new debug window. clearDebugToolStripMenuItem_Click empties
        /// the same log.
        /// </summary>
        private void showDebugToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Dialoge.Debugfrm debugForm = new Dialoge.Debugfrm();
            debugForm.setDebugText(log);

            debugForm.Show();
        }
        private void clearDebugToolStripMenuItem_Click(object sender, EventArgs e)
        {
            log.Clear();
        }
        /// <summary>
        /// Filters key presses for numeric boxes. Letters and symbols are dropped by setting
        /// Handled, while digits and control keys such as Backspace pass through.
        /// </summary>
        private void checkNumeric(Object sender, KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Keeps the page width between 30 and 99999 by putting the option's default back when the
        /// value falls outside that range. Text that doesn't parse leaves tempValue at 0, which is
        /// below 30 and also gets the default. For example, "25" gets the default and "120" stays.
        /// </summary>
        private void checkMaxLineLength(object sender, EventArgs e)
        {
            int tempValue;
            int.TryParse(maxLineLengthTextBox.Text, out tempValue);
            int defaultvalue;
            int.TryParse(com.velvotec.api.options.Option.LB_PAGEWIDTH.getDefault(), out defaultvalue);
            if (tempValue > 99999)
            {
                maxLineLengthTextBox.Text = defaultvalue.ToString();
            }
            if (tempValue < 30)
            {
                maxLineLengthTextBox.Text = defaultvalue.ToString();
            }
        }
        /// <summary>
        /// Applies the same check to the alias position with a range of 30 to 200. "250", "12" and
        /// empty text each get the default, while "45" stays.
        /// </summary>
        private void checkAliAsPosition(object sender, EventArgs e)
        {
            int tempValue;
            int.TryParse(alignmentAsPositionTextBox.Text, out tempValue);
            int defaultvalue;
            int.TryParse(com.velvotec.api.options.Option.ALI_ASPOSITIONVALUE.getDefault(), out defaultvalue);
            if (tempValue > 200)
            {
                alignmentAsPositionTextBox.Text = defaultvalue.ToString();
            }
            if (tempValue < 30)
            {
                alignmentAsPositionTextBox.Text = defaultvalue.ToString();
            }
        }
        /// <summary>
        /// Steps the indent-size list forward with wrap-around. With 4 items, index 3 goes to 0 and
        /// index 1 goes to 2. With nothing selected (-1), the next index is 0.
        /// </summary>
        private void addnbrspaceslevelButton_Click(object sender, EventArgs e)
        {
            int nextIndex = numberOfSpacesComboBox.SelectedIndex + 1;
            if (nextIndex > numberOfSpacesComboBox.Items.Count - 1)
            {
                numberOfSpacesComboBox.SelectedIndex = 0;
            }
            else
            {
                numberOfSpacesComboBox.SelectedIndex = numberOfSpacesComboBox.SelectedIndex + 1;
            }
        }
        /// <summary>
        /// Steps the indent-size list backward with wrap-around. Index 0 goes to the last item, at
        /// Count - 1, and -1 also lands on the last item.
        /// </summary>
        private void reducenbrspaceslevelButton_Click(object sender, EventArgs e)
        {
            int nextIndex = numberOfSpacesComboBox.SelectedIndex - 1;
            if (nextIndex < 0)
            {
                numberOfSpacesComboBox.SelectedIndex = numberOfSpacesComboBox.Items.Count - 1;
            }
            else
            {
                numberOfSpacesComboBox.SelectedIndex = numberOfSpacesComboBox.SelectedIndex - 1;
            }
        }

        /// <summary>
        /// Takes the clicked button's caption as the new page width. The text box, not the button,
        /// is passed as sender, so livePreviewOptionChanged sees the option's own control.
        /// </summary>
        private void pagewidthsetValue_Click(object sender, EventArgs e)
        {
            maxLineLengthTextBox.Text = ((Button)sender).Text;
            livePreviewOptionChanged(maxLineLengthTextBox, e);
        }
        /// <summary>
        /// Lowers the width by 10 but not below 30. Empty or non-numeric text counts as 0 and so
        /// becomes 30, and "35" also becomes 30.
        /// </summary>
        private void pagewidthMinus10_Click(object sender, EventArgs e)
        {
            int value;
            int.TryParse(maxLineLengthTextBox.Text, out value);
            value = value - 10;
            maxLineLengthTextBox.Text = Math.Max(30, value).ToString();
            livePreviewOptionChanged(maxLineLengthTextBox, e);
        }
        /// <summary>
        /// Raises the width by 10 up to 9999, so "9995" gives 10005 and is capped to 9999.
        /// </summary>
        private void pagewidthAdd10_Click(object sender, EventArgs e)
        {
            int value;
            int.TryParse(maxLineLengthTextBox.Text, out value);
            value = value + 10;
            maxLineLengthTextBox.Text = Math.Min(9999, value).ToString();
            livePreviewOptionChanged(maxLineLengthTextBox, e);
        }
        /// <summary>
        /// The floor here is 30, the lowest value that checkAliAsPosition keeps.
        /// </summary>
        private void alignAsPositionMinus_Click(object sender, EventArgs e)
        {
            int value;
            int.TryParse(alignmentAsPositionTextBox.Text, out value);
            value = value - 5;
            // Steps of 5 bottom out at the floor, so "47" becomes 42 and "33" becomes 30.
            alignmentAsPositionTextBox.Text = Math.Max(30, value).ToString();
            livePreviewOptionChanged(alignmentAsPositionTextBox, e);
        }
        /// <summary>
        /// Raises the alias position by 5, so "45" becomes "50". Text that doesn't parse counts as
        /// 0 and gives "5".
        /// </summary>
        private void alignAsPositionAdd_Click(object sender, EventArgs e)
        {
            int value;
            int.TryParse(alignmentAsPositionTextBox.Text, out value);
            value = value + 5;
            alignmentAsPositionTextBox.Text = value.ToString();
            livePreviewOptionChanged(alignmentAsPositionTextBox, e);
        }
        /// <summary>
        /// The Reduce/Add and Decrease/Increase pairs from here on repeat the wrap-around stepping
        /// of the indent-size buttons, each on its own combo box.
        /// </summary>
        private void spaceCommaChoiceReduce_Click(object sender, EventArgs e)
        {
            int nextIndex = spaceCommaChoiceComboBox.SelectedIndex - 1;
            if (nextIndex < 0)
            {
                spaceCommaChoiceComboBox.SelectedIndex = spaceCommaChoiceComboBox.Items.Count - 1;
            }
            else
            {
                spaceCommaChoiceComboBox.SelectedIndex = spaceCommaChoiceComboBox.SelectedIndex - 1;
            }
        }
        /// <summary>
        /// With 3 comma choices, index 2 wraps to 0.
        /// </summary>
        private void spaceCommaChoiceAdd_Click(object sender, EventArgs e)
        {
            int nextIndex = spaceCommaChoiceComboBox.SelectedIndex + 1;
            if (nextIndex > spaceCommaChoiceComboBox.Items.Count - 1)
            {
                spaceCommaChoiceComboBox.SelectedIndex = 0;
            }
            else
            {
                spaceCommaChoiceComboBox.SelectedIndex = spaceCommaChoiceComboBox.SelectedIndex + 1;
            }
        }
        /// <summary>
        /// Stepping back from the first bracket choice selects the last one.
        /// </summary>
        private void spaceBracketChoiceReduce_Click(object sender, EventArgs e)
        {
            int nextIndex = spaceBracketChoiceComboBox.SelectedIndex - 1;
            if (nextIndex < 0)
            {
                spaceBracketChoiceComboBox.SelectedIndex = spaceBracketChoiceComboBox.Items.Count - 1;
            }
            else
            {
                spaceBracketChoiceComboBox.SelectedIndex = spaceBracketChoiceComboBox.SelectedIndex - 1;
            }
        }
        /// <summary>
        /// Stepping forward from the last bracket choice selects the first one.
        /// </summary>
        private void spaceBracketChoiceAdd_Click(object sender, EventArgs e)
        {
            int nextIndex = spaceBracketChoiceComboBox.SelectedIndex + 1;
            if (nextIndex > spaceBracketChoiceComboBox.Items.Count - 1)
            {
                spaceBracketChoiceComboBox.SelectedIndex = 0;
            }
            else
            {
                spaceBracketChoiceComboBox.SelectedIndex = spaceBracketChoiceComboBox.SelectedIndex + 1;
            }
        }
        /// <summary>
        /// Index 0 wraps to Count - 1 for the operator spacing list.
        /// </summary>
        private void spaceOperatorChoiceReduce_Click(object sender, EventArgs e)
        {
            int nextIndex = spaceOperatorChoiceComboBox.SelectedIndex - 1;
            if (nextIndex < 0)
            {
                spaceOperatorChoiceComboBox.SelectedIndex = spaceOperatorChoiceComboBox.Items.Count - 1;
            }
            else
            {
                spaceOperatorChoiceComboBox.SelectedIndex = spaceOperatorChoiceComboBox.SelectedIndex - 1;
            }
        }
        /// <summary>
        /// The last operator spacing choice wraps to index 0.
        /// </summary>
        private void spaceOperatorChoiceAdd_Click(object sender, EventArgs e)
        {
            int nextIndex = spaceOperatorChoiceComboBox.SelectedIndex + 1;
            if (nextIndex > spaceOperatorChoiceComboBox.Items.Count - 1)
            {
                spaceOperatorChoiceComboBox.SelectedIndex = 0;
            }
            else
            {
                spaceOperatorChoiceComboBox.SelectedIndex = spaceOperatorChoiceComboBox.SelectedIndex + 1;
            }
        }
        /// <summary>
        /// Stepping back from the first input SQL choice selects the last one.
        /// </summary>
        private void inputSQLDecrease_Click(object sender, EventArgs e)
        {
            int nextIndex = inputSQLComboBox.SelectedIndex - 1;
            if (nextIndex < 0)
            {
                inputSQLComboBox.SelectedIndex = inputSQLComboBox.Items.Count - 1;
            }
            else
            {
                inputSQLComboBox.SelectedIndex = inputSQLComboBox.SelectedIndex - 1;
            }
        }
        /// <summary>
        /// Stepping forward from the last input SQL choice selects the first one.
        /// </summary>
        private void inputSQLAdd_Click(object sender, EventArgs e)
        {
            int nextIndex = inputSQLComboBox.SelectedIndex + 1;
            if (nextIndex > inputSQLComboBox.Items.Count - 1)
            {
                inputSQLComboBox.SelectedIndex = 0;
            }
            else
            {
                inputSQLComboBox.SelectedIndex = inputSQLComboBox.SelectedIndex + 1;
            }
        }

        /// <summary>
        /// Stepping back from the first indention choice wraps to the last one.
        /// </summary>
        private void sqlIndentionReduceButton_Click(object sender, EventArgs e)
        {
            int nextIndex = sqlIndentionComboBox.SelectedIndex - 1;
            if (nextIndex < 0)
            {
                sqlIndentionComboBox.SelectedIndex = sqlIndentionComboBox.Items.Count - 1;
            }
            else
            {
                sqlIndentionComboBox.SelectedIndex = sqlIndentionComboBox.SelectedIndex - 1;
            }
        }

        /// <summary>
        /// Stepping forward from the last indention choice wraps to the first one.
        /// </summary>
        private void sqlIndentionIncreaseButton_Click(object sender, EventArgs e)
        {
            int nextIndex = sqlIndentionComboBox.SelectedIndex + 1;
            if (nextIndex > sqlIndentionComboBox.Items.Count - 1)
            {
                sqlIndentionComboBox.SelectedIndex = 0;
            }
            else
            {
                sqlIndentionComboBox.SelectedIndex = sqlIndentionComboBox.SelectedIndex + 1;
            }
        }
        /// <summary>
        /// With 5 empty-line choices, index 0 steps back to index 4.
        /// </summary>
        private void emptyLinesDecreaseButton_Click(object sender, EventArgs e)
        {
            int nextIndex = emptyLinesComboBox.SelectedIndex - 1;
            if (nextIndex < 0)
            {
                emptyLinesComboBox.SelectedIndex = emptyLinesComboBox.Items.Count - 1;
            }
            else
            {
                emptyLinesComboBox.SelectedIndex = emptyLinesComboBox.SelectedIndex - 1;
            }
        }

        /// <summary>
        /// With 5 empty-line choices, index 4 steps forward to index 0.
        /// </summary>
        private void emptyLinesIncreaseButton_Click(object sender, EventArgs e)
        {
            int nextIndex = emptyLinesComboBox.SelectedIndex + 1;
            if (nextIndex > emptyLinesComboBox.Items.Count - 1)
            {
                emptyLinesComboBox.SelectedIndex = 0;
            }
            else
            {
                emptyLinesComboBox.SelectedIndex = emptyLinesComboBox.SelectedIndex + 1;
            }
        }

        /// <summary>
        /// The register button can be used only while the license terms are accepted.
        /// </summary>
        private void acceptLicenseCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            registrateButton.Enabled = acceptLicenseCheckBox.Checked;
        }
        /// <summary>
        /// Reads the stored license for the given tool from the ini file path and copies its fields
        /// into the license tab. An empty upgrade limit ticks the lifetime-upgrades box. A valid
        /// key sets checkLicenseOK, locks the accept box and register button, and shows the
        /// thank-you label. The check message is shown in either case.
        /// </summary>
        private void readAndcheckLicenseValid(string tool)
        {
            msgLicenseLabel.ForeColor = Color.Teal;

            var read2Form = new VelvoTecVSIX.License(IniFile.IniFilePath, tool);

            licenseName1TextBox.Text = read2Form.firstName;
            licenseName2TextBox.Text = read2Form.name;
            licenseTypComboBox.Text = read2Form.licenseType;
            licenseRegistrationKeyTextBox.Text = read2Form.key;
            licenseFreeUpgradesTextBox.Text = read2Form.upgradeLimit;
            if (read2Form.upgradeLimit.Equals(""))
            {
                licenseFreeLifetimeUpgradesCheckBox.Checked = true;
            }
            else
            {
                licenseFreeLifetimeUpgradesCheckBox.Checked = false;
            }

            checkLicenseOK = read2Form.checklicenseKeyOK();
            if (checkLicenseOK)
            {
                acceptLicenseCheckBox.Checked = true;
                acceptLicenseCheckBox.Enabled = false;
                registrateButton.Enabled = false;
                thankYouLabel.Visible = true;
                thankYouLabel.ForeColor = Color.DarkRed;
            }
            msgLicenseLabel.Text = read2Form.getCheckMessage();
        }
        /// <summary>
        /// Builds a license from the trimmed form fields and checks it. The editor argument stays
        /// empty unless IniFile.NppPlugin is true. Only a passing key is stored, and only then are
        /// the tree's tabs re-enabled and the availability message updated. A failing key stores
        /// nothing and shows its message in dark red.
        /// </summary>
        private void registrateButton_Click(object sender, EventArgs e)
        {
            msgLicenseLabel.Text = "";
            string editor = "";
            if (IniFile.NppPlugin)
            {
                editor = "Notepad";
            }
            var read2Form = new VelvoTecVSIX.License(licenseName1TextBox.Text.Trim(),
                licenseName2TextBox.Text.Trim(),
                licenseTypComboBox.Text.Trim(),
                licenseRegistrationKeyTextBox.Text.Trim(),
                licenseFreeUpgradesTextBox.Text.Trim(),
                editor);
            checkLicenseOK = read2Form.checklicenseKeyOK();
            if (checkLicenseOK)
            {
                read2Form.storeLicensePersistent();
                msgLicenseLabel.Text = read2Form.getCheckMessage();
                msgLicenseLabel.ForeColor = Color.Teal;
                acceptLicenseCheckBox.Checked = true;
                acceptLicenseCheckBox.Enabled = false;
                registrateButton.Enabled = false;
                thankYouLabel.Visible = true;
                thankYouLabel.ForeColor = Color.DarkRed;
                enableDisableProNodes();
                setOnlyAvailabeinProMessage();

            }
            else
            {
                msgLicenseLabel.Text = read2Form.getCheckMessage();
                msgLicenseLabel.ForeColor = Color.DarkRed;
            }

        }
        /// <summary>
        /// Ticking lifetime upgrades empties and disables the limit box. Unticking only re-enables
        /// it, so the box stays empty until a limit is typed.
        /// </summary>
        private void licenseFreeLifetimeUpgradesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (licenseFreeLifetimeUpgradesCheckBox.Checked)
            {
                licenseFreeUpgradesTextBox.Text = "";
                licenseFreeUpgradesTextBox.Enabled = false;
            }
            else
            {
                licenseFreeUpgradesTextBox.Enabled = true;
            }
        }
        /// <summary>
        /// Every text change saves the work profile, subject to the guards in
        /// saveWorkProfileAfterUserAction.
        /// </summary>
        private void variableNameTextBox_TextChanged(object sender, EventArgs e)
        {
            saveWorkProfileAfterUserAction();
        }
        /// <summary>
        /// Writes the work profile only when InitDone is set and ReloadingOptionsinGUIInProgress is
        /// not. In every other case it returns without saving.
        /// </summary>
        private void saveWorkProfileAfterUserAction()
        {
            if (InitDone == false)
            { }
            else
            {
                if (ReloadingOptionsinGUIInProgress)
                {
                    return;
                }
                profileWork[currentProfileId].saveProfile(ProfileType.WORK);
            }
        }

        /// <summary>
        /// Replaces the shared log's contents with the current work profile's JSON before showing
        /// it, so earlier log lines are lost.
        /// </summary>
        private void showProfileWorkMenuItem_Click(object sender, EventArgs e)
        {
            log.Clear();
            log.AppendLine(profileWork[currentProfileId].table2Json());

            Dialoge.Debugfrm debugForm = new Dialoge.Debugfrm();
            debugForm.setDebugText(log);

            debugForm.Show();
        }
    }
}
