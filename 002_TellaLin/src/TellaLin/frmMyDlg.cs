/*
 * Runs the options dialog of a SQL formatter, either embedded as an editor plugin or as its own
 * window, and keeps per-profile option sets in step with its controls. Both constructors map tree
 * nodes to tab pages, read INI settings, create a working and a committed Profile for each profile
 * button, apply license-based enabling and then activate profile 1. InitDone is set last, so
 * change handlers ignore events raised during setup. Each option change goes through
 * livePreviewOptionChanged: it saves the controls into the working profile, reformats the preview
 * box and then the input box or the editor selection, and compares the working profile with the
 * committed one to mark unsaved changes.
 */
using com.velvotec.api.enums;
using com.velvotec.api.enums.gui;
using com.velvotec.api.options;
using com.velvotec.utilities.debug;
using Mitatix.NppPluginNET;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using TellaLin.Dictionaries;

namespace TellaLin
{
    public partial class frmMyDlg : Form
    {
        /// <summary>
        /// Mode read by extractGenerateProfileSetting, compared case-insensitively against
        /// "-format", "-extractgenerate", "-extract" and "-generate". Any other value leaves the
        /// profile's extract and generate options as they are. formatSQLWithChangedOptions and the
        /// colour menu handlers reset it to "-format".
        /// </summary>
        String action = "-format";
        String pinnedSQL = "";
        bool pinned = false;

        /// <summary>
        /// Working copy of each profile, keyed by profile id 1..cntProfiles. Change handlers save
        /// the controls into this copy, and formatting reads from it.
        /// </summary>
        private Dictionary<int, Profile> profileWork = new Dictionary<int, Profile>();
        /// <summary>
        /// Committed copy of each profile, with the same keys as profileWork. The working copy is
        /// compared against it to decide whether a profile has unsaved changes.
        /// </summary>
        private Dictionary<int, Profile> profileCommit = new Dictionary<int, Profile>();
        /// <summary>
        /// ProfileButton wrappers keyed by profile id. initProfiles builds them from the buttons in
        /// profileMenuFlowLayoutPanel.
        /// </summary>
        private Dictionary<int, ProfileButton> profileButton = new Dictionary<int, ProfileButton>();

        /// <summary>
        /// Key 0 holds a Button that is never placed on the form and is used by the temporary
        /// profile. Keys from 1 up hold the profile buttons, in the order they appear in the
        /// panel's Controls collection.
        /// </summary>
        private Dictionary<int, Button> buttonDictionary = new Dictionary<int, Button>();
        /// <summary>
        /// Links each registered tree node to its tab page, its free flag and its preview SQL, as
        /// passed to addNode.
        /// </summary>
        private TreeViewDictionary tabDictionary = new TreeViewDictionary();

        /// <summary>
        /// Stays false until a constructor has finished. Handlers check it so that values set on
        /// controls during setup are not saved into a profile that is only partly built.
        /// </summary>
        public bool InitDone { set; get; } = false;
        /// <summary>
        /// While true, change handlers skip saving and reformatting. This keeps values that are
        /// being loaded into the controls from being written back into the profile half-way through
        /// the load.
        /// </summary>
        public bool ReloadingOptionsinGUIInProgress { set; get; } = false;

        /// <summary>
        /// setOnlyAvailabeinProMessage reads this: false shows the "Options available in Pro
        /// Version" label and disables tableLayoutAlignment.
        /// </summary>
        bool checkLicenseOK { get; set; } = false;

        /// <summary>
        /// doNppFormatting sets this to true every time it prepares the editor for a formatting
        /// pass.
        /// </summary>
        public Boolean OptionChanged { set; get; } = false;

        /// <summary>
        /// processIniFileProps compares this with the INI's last used version to decide whether to
        /// show the release message.
        /// </summary>
        private readonly String assemblyVersion = null;

        /// <summary>
        /// Key into profileWork, profileCommit and buttonDictionary. It must be one of their keys
        /// (1..cntProfiles), or the lookups throw KeyNotFoundException. Both constructors set it to
        /// 1 before activateCurrentProfile.
        /// </summary>
        public int currentProfileId = 1;

        #region " Fields "


        private System.ComponentModel.IContainer components = null;

        #endregion " Fields "

        #region " Constructors "
        /// <summary>
        /// Plugin-mode constructor; it writes into the log builder supplied by the caller. The
        /// order of steps matters: InitializeComponent creates the controls that
        /// initVariableGuiElements fills, IniFile is initialised before processIniFileProps reads
        /// from it, and initProfiles fills the profile dictionaries before activateCurrentProfile
        /// reads profile 1.
        /// </summary>
        public frmMyDlg(String p_assemblyVersion, StringBuilder sb)
        {
            // The caller's builder is kept, so every later log line in this form goes to that
            // builder.
            log = sb;
            log.AppendLine("     frmMyDlg.new -- START");

            assemblyVersion = p_assemblyVersion;

            InitDone = false;

            InitializeComponent();
            initVariableGuiElements();

            // StandAlone is later read by outputSQLComboBox_SelectedIndexChanged and
            // formatSQLWithChangedOptions to choose between the standalone input box and the
            // editor.
            IniFile.StandAlone = false;
            IniFile.NppPlugin = true;
            IniFile.init();

            // Hides buttons and menu entries that only apply to the standalone window, such as the
            // clipboard and copy-output buttons.
            hideOptionPanel.Visible = false;
            formatClipboardButton.Visible = false;
            copyOutputButton.Visible = false;
            CopyOut2InButton.Visible = false;
            formatSQLButton2.Visible = false;
            clearSQLButton.Visible = false;

            markDbeavertoolStripMenuItem.Visible = false;
            showDBeaverSettingToolStripMenuItem.Visible = false;
            showSSMSSettingToolStripMenuItem.Visible = false;
            showVSCodeSettingToolStripMenuItem.Visible = false;
            toolsStripMenuItem.Visible = false;
            windowsHotkeyDefinitionToolStripMenuItem.Visible = false;


            // Only the first panel of fullSplitContainer is shown in plugin mode.
            fullSplitContainer.Panel1Collapsed = false;
            fullSplitContainer.Panel2Collapsed = true;
            numSpacesLabel.Visible = false;

            processIniFileProps();
            initProfiles();
            // The plugin passes "Notepad" to the license check, while the standalone constructor
            // passes an empty string.
            readAndcheckLicenseValid("Notepad");
            enableDisableProNodes();
            setOnlyAvailabeinProMessage();
            currentProfileId = 1;
            activateCurrentProfile();
            updateOnlyAvailableinProText();
            recolorTreeAndDirtStar();

            // Set only after every setup step, so each change handler fired during construction
            // returned early.
            InitDone = true;
            log.AppendLine("     frmMyDlg.new -- END");
        }

        /// <summary>
        /// Standalone constructor. args[0] becomes the start of the window title, so args needs at
        /// least one element. The setup sequence is the same as in the plugin constructor, but
        /// IniFile is put into standalone mode.
        /// </summary>
        public frmMyDlg(string[] args)
        {
            log = new StringBuilder();
            log.AppendLine("     frmMyDlg.new -- START");

            assemblyVersion = Application.ProductVersion;

            InitDone = false;

            InitializeComponent();
            initVariableGuiElements();

            IniFile.StandAlone = true;
            IniFile.NppPlugin = false;
            IniFile.init();

            this.Text = args[0] + ": " + assemblyVersion + " - Parser: 6.25.09.28";

            // Turns the dialog into a resizable top-level window that has a taskbar entry, icon
            // and window buttons.
            this.FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = true;
            MaximizeBox = true;
            ControlBox = true;
            ShowInTaskbar = true;
            ShowIcon = true;

            // Hides controls that only apply inside the editor, such as undo, live preview,
            // shortcut info and the tab or spaces radio buttons.
            undoButton1.Visible = false;
            formatSQLButton.Visible = false;
            simulationbutton.Visible = false;
            livePreviewToolStripMenuItem.Visible = false;
            colorCodeFoldingStyleToolStripMenuItem.Visible = false;
            shortcutShiftAltFToolStripMenuItem.Visible = false;
            useTabRadioButton.Visible = false;
            useNumberOfSpacesRadioButton.Visible = false;

            processIniFileProps();
            initProfiles();
            readAndcheckLicenseValid("");
            enableDisableProNodes();
            setOnlyAvailabeinProMessage();
            currentProfileId = 1;
            activateCurrentProfile();
            updateOnlyAvailableinProText();
            recolorTreeAndDirtStar();


            InitDone = true;
            log.AppendLine("     frmMyDlg.new -- END");
        }

        #endregion " Constructors "


        #region " initial GUI Setup "

        /// <summary>
        /// Finds the node by Name anywhere in the tree, since Find with true searches all
        /// descendants. Only the first match is registered. A name that matches no node registers
        /// nothing and raises no error.
        /// </summary>
        void addNode(String nodeName, TabPage tabPage, Boolean free, String previewSql)
        {
            TreeNode[] tns = treeView1.Nodes.Find(nodeName, true);
            if (tns.Length != 0)
            {
                tabDictionary.Add(tns[0], tabPage, free, previewSql);
            }
        }

        /// <summary>
        /// Registers every options node with its tab page and preview SQL, then fills the combo
        /// boxes and sets their default selections. Some nodes share a tab page: NodeSP and NodeSP1
        /// both open tabPageSPParms, and NodeDDL and NodeDDLCreate both open tabPageDDLCreate.
        /// NodeSQLAlignment uses the pSQLSelect preview text.
        /// </summary>
        void initVariableGuiElements()
        {
            log.AppendLine("     frmMyDlg.initVariableGuiElements -- START");

            addNode("Nodegeneral", tabPageGeneral, true, Util.pGeneral);
            addNode("Nodecolors", tabPageColor, true, Util.Colors);
            addNode("NodeUpperLower", tabPageUpperLower, false, Util.pUpperLower);
            addNode("NodeOutput1", tabPageOutputFormat, true, Util.pOutputFormat);
            addNode("NodeAlignment", tabPageAlignment, false, Util.pAlignment);
            addNode("NodeComments", tabPageComments, false, Util.pComments);
            addNode("NodeWhiteSpaces", tabPageWhiteSpaces, false, Util.pWhiteSpaces);

            addNode("NodeSQL", tabPageSQL, true, Util.pSQL);
            addNode("NodeSQLSelect", tabPageSQLSelect, false, Util.pSQLSelect);
            addNode("NodeSQLAlignment", tabPageSQLAlignment, false, Util.pSQLSelect);
            addNode("NodeSQLInsUpdDel", tabPageSQLInsUpdDel, false, Util.pSQLInsUpdDel);
            addNode("NodeSQLMerge", tabPageSQLMerge, false, Util.pSQLMerge);
            addNode("NodeSQLLists", tabPageSQLLists, true, Util.pSQLLists);
            addNode("NodeMyKeywordLists", tabMyKeywordLists, true, Util.pMySQLLists);
            addNode("NodeSQLCond", tabPageSQLCond, false, Util.pSQLCond);
            addNode("NodeSQLCase", tabPageSQLCase, false, Util.pSQLCase);
            addNode("NodeSQLAnalytic", tabPageSQLAnalytic, false, Util.pSQLAnalytic);

            addNode("NodeSP", tabPageSPParms, false, Util.pSPPArms);
            addNode("NodeSP1", tabPageSPParms, false, Util.pSPPArms);
            addNode("NodeSP2", tabPageSPCond, false, Util.pSPCond);
            addNode("NodeSP3", tabPageSPVars, false, Util.pSPVars);
            addNode("NodeSPStatements", tabPageSPStatements, false, Util.pSPStatements);

            addNode("NodeDDL", tabPageDDLCreate, false, Util.pDDLCreate);
            addNode("NodeDDLCreate", tabPageDDLCreate, false, Util.pDDLCreate);

            addNode("NodeOutput2", tabPageOutputGenerate, false, Util.pSQLOutputGenerate);
            addNode("NodeLicense", tabPageLicense, true, "");

            showDebugToolStripMenuItem.Visible = true;
            clearDebugToolStripMenuItem.Visible = true;

            // The three spacing combo boxes are bound to one BindingSource, so they list the same
            // values and also share its current position.
            bindingSourceNumSpaces.DataSource = new List<int>();
            numberOfSpacesComboBox.DataSource = bindingSourceNumSpaces;
            bindNumberOfSpacesComboBox.DataSource = bindingSourceNumSpaces;
            bindNumberOfSpaces2ComboBox.DataSource = bindingSourceNumSpaces;

            // Adds the values 0..20 inclusive, which is 21 entries. Because the list starts at 0,
            // SelectedIndex 3 further down selects the value 3.
            for (int i = 0; i <= 20; i++)
            {
                bindingSourceNumSpaces.Add(i);
            }

            // Items are added in the order values() returns them, so SelectedIndex 0 below picks
            // the first enum value of each list.
            foreach (DB db in DB.values())
            {
                inputSQLComboBox.Items.Add(db.getGuiText());
            }

            foreach (FormatLanguage generateLanguage in FormatLanguage.values())
            {
                outputSQLComboBox.Items.Add(generateLanguage.getGuiText());
            }

            foreach (SpacesComma g in SpacesComma.values())
            {
                this.spaceCommaChoiceComboBox.Items.Add(g.getGuiText());
            }

            foreach (SpacesEqual g in SpacesEqual.values())
            {
                this.spaceOperatorChoiceComboBox.Items.Add(g.getGuiText());
            }

            foreach (SpacesBracket g in SpacesBracket.values())
            {
                this.spaceBracketChoiceComboBox.Items.Add(g.getGuiText());
            }

            foreach (EmptyLines g in EmptyLines.values())
            {
                this.emptyLinesComboBox.Items.Add(g.getGuiText());
            }

            licenseTypComboBox.SelectedIndex = 0;
            inputSQLComboBox.SelectedIndex = 0;
            outputSQLComboBox.SelectedIndex = 0;
            numberOfSpacesComboBox.SelectedIndex = 3;
            numCommaschoiceComboBox.SelectedIndex = 0;
            this.numCommasINSERTcomboBox.SelectedIndex = 0;
            spNumCommaschoiceComboBox.SelectedIndex = 0;
            numCommasFunc1L1ComboBox.SelectedIndex = 0;
            numCommasFunc2L1ComboBox.SelectedIndex = 0;
            numCommasFunc3L1ComboBox.SelectedIndex = 0;
            numCommasFunc1ComboBox.SelectedIndex = 0;
            numCommasFunc2ComboBox.SelectedIndex = 0;
            numCommasFunc3ComboBox.SelectedIndex = 0;
            sqlIndentionComboBox.SelectedIndex = 0;

            variableNameTextBox.Enabled = false;
            // Default alignment position is 65 and default initial indent is 0; both are written
            // as text into the text boxes.
            alignmentAsPositionTextBox.Text = "65";
            addInitialIndenttextBox.Text = "0";

            TreeNode[] tns = treeView1.Nodes.Find("NodeSPx", true);
            if (tns.Length != 0)
            {
                tns[0].Collapse();
            }
            //open default tab
            treeView1.SelectedNode = treeView1.Nodes[0];
            // Expands every node after the first root node has been selected, so all option pages
            // can be seen in the tree.
            treeView1.ExpandAll();

            eulaRichTextBox.ReadOnly = true;
            log.AppendLine("     frmMyDlg.initVariableGuiElements -- END");
        }

        /// <summary>
        /// Makes sure the INI folder exists, then copies INI flags onto the menu items. Each flag
        /// counts as checked only when its value is exactly 1. If the folder cannot be created
        /// because access is denied, a message is shown and the method goes on. Any other failure
        /// is shown and then rethrown as NotSupportedException, which stops the constructor.
        /// </summary>
        private void processIniFileProps()
        {
            if (!Directory.Exists(IniFile.IniFilePath))
            {
                try
                {
                    Directory.CreateDirectory(IniFile.IniFilePath);
                }
                catch (UnauthorizedAccessException)
                {
                    MessageBox.Show("You need to store RalnoLia.exe in a folder with Write Access. Please unzip the downloaded file in a folder with Write Authorization ", "processIniFileProps()", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("frmMyDlg.processIniFileProps" + ex.ToString());
                    throw new NotSupportedException("frmMyDlg.processIniFileProps : " + ex.ToString());
                }
            }

            try
            {
                colorVelvoTecToolStripMenuItem.Checked = IniFile.ColorVelvoTec == 1;
                colorNotepadSQLToolStripMenuItem.Checked = IniFile.ColorSQL == 1;
                colorKeepUnchangedToolStripMenuItem.Checked = IniFile.ColorKeep == 1;

                livePreviewToolStripMenuItem.Checked = IniFile.LivePreviewON == 1;
                formatDocumentWhenNothingSelectedToolStripMenuItem.Checked = IniFile.FormatDocumentWhenNothingSelected == 1;
                formatSelectedCodeToolStripMenuItem.Checked = IniFile.FormatSelectedText == 1;


                showExampleBoxToolStripMenuItem.Checked = IniFile.ShowExampleBox == 1;
                // The preview text box and its button panel are shown or hidden together,
                // following the INI flag.
                if (showExampleBoxToolStripMenuItem.Checked)
                {
                    this.previewSQLrichTextBox.Visible = true;
                    this.previewExampleflowLayoutPanel.Visible = true;
                }
                else
                {
                    this.previewSQLrichTextBox.Visible = false;
                    this.previewExampleflowLayoutPanel.Visible = false;
                }

                // When the stored version differs from this assembly's version, the user is
                // offered the release history page. The new version is then stored, so the prompt
                // appears once per new version whichever button is pressed.
                String lastUsedVersion = IniFile.getLastUsedVersion();
                if (!lastUsedVersion.Equals(assemblyVersion))
                {
                    String npp_history_link = "http://www.sqlformatter.example/npp-history";
                    String displayText = "Upgrade to Release " + assemblyVersion + "\n" + "Do you want to visit " + npp_history_link + "\n" + "to see the latest changes?";
                    DialogResult dialogResult = MessageBox.Show(displayText, "VelvoTec New Release Message", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                    if (dialogResult == DialogResult.Yes)
                    {
                        Process.Start(npp_history_link);
                    }
                    IniFile.setLastUsedVersion(assemblyVersion);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("frmMyDlg.loadNppSettings" + ex.ToString());
                throw new NotSupportedException("frmMyFlg.loadNppSettings : " + ex.ToString());
            }
        }

        /// <summary>
        /// Numbers the buttons in profileMenuFlowLayoutPanel (leaving out hideOptionPanel) and
        /// creates the profile objects for them. Example: the panel holds hideOptionPanel and three
        /// other buttons, so cntProfiles ends at 3, buttonDictionary has keys 0..3, and profiles
        /// 1..3 are created. A second call would throw ArgumentException, because Dictionary.Add
        /// rejects keys that already exist.
        /// </summary>
        void initProfiles()
        {
            log.AppendLine("\r\n     initProfiles -- START");

            cntProfiles = 0;
            // Key 0 is filled first so the temporary profile has a button without taking a profile
            // slot.
            buttonDictionary.Add(cntProfiles, new Button());
            foreach (System.Windows.Forms.Control item in profileMenuFlowLayoutPanel.Controls)
            {
                if (item is Button)
                {
                    if (item != hideOptionPanel)
                    {
                        cntProfiles++;
                        buttonDictionary.Add(cntProfiles, (Button)item);
                        profileButton.Add(cntProfiles, new ProfileButton(cntProfiles, IniFile.getProfileName(cntProfiles), buttonDictionary[cntProfiles], this));
                    }
                }
            }

            for (int i = 1; i <= cntProfiles; i++)
            {
                // Two separate Profile instances are made for each id, so editing the working copy
                // does not change the committed copy it is compared against.
                profileWork.Add(i, new Profile(i, buttonDictionary[i], this, log));
                profileCommit.Add(i, new Profile(i, buttonDictionary[i], this, log));
            }

            //temporary profile
            this.profileTemp = new Profile(0, buttonDictionary[0], this, log);

            log.AppendLine("\r\n     initProfiles -- END");
        }

        /// <summary>
        /// Shows the Pro-only label and disables the alignment table when checkLicenseOK is false.
        /// When it is true the label is hidden and the table is enabled.
        /// </summary>
        void setOnlyAvailabeinProMessage()
        {
            String onlyAvailableMessage = " ";
            if (!checkLicenseOK)
            {
                onlyAvailableMessage = "Options available in Pro Version";
            }

            onlyAvailableLable.Visible = !(checkLicenseOK);
            onlyAvailableLable.Text = onlyAvailableMessage;
            onlyAvailableLable.BackColor = Color.White;
            tableLayoutAlignment.Enabled = checkLicenseOK;
        }

        /// <summary>
        /// Walks the tree depth-first, yielding each node before its children, and only as the
        /// caller enumerates. Example: root A with children B and C, where B has child D, yields A,
        /// B, D, C.
        /// </summary>
        IEnumerable<TreeNode> collect(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;

                foreach (TreeNode child in collect(node.Nodes))
                    yield return child;
            }
        }

        /// <summary>
        /// The same pre-order walk as for tree nodes, applied to nested controls.
        /// </summary>
        IEnumerable<Control> collect(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                yield return control;

                foreach (Control child in collect(control.Controls))
                    yield return child;
            }
        }

        #endregion " initial GUI Setup "


        #region " bindings to the GUI "
        /// <summary>
        /// Returns the working copy, not the committed one, so callers see unsaved edits.
        /// </summary>
        public Profile getCurrentProfile()
        {
            return profileWork[currentProfileId];
        }

        #endregion " bind your own variables to the GUI "

        #region " GUI Action Functions "
        /// <summary>
        /// The smart and position checkboxes are kept opposite. Setting the other box starts its
        /// handler, which sets this box to the value it already has, so CheckedChanged does not
        /// fire again and the chain ends. One click can therefore run livePreviewOptionChanged
        /// twice.
        /// </summary>
        private void alignmentAsSmartCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            alignmentAsPositionCheckbox.Checked = !(alignmentAsSmartCheckbox.Checked);
            this.livePreviewOptionChanged(sender, e);
        }

        private void alignmentAsPositionCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            alignmentAsSmartCheckbox.Checked = !(alignmentAsPositionCheckbox.Checked);
            this.livePreviewOptionChanged(sender, e);
        }

        /// <summary>
        /// Shows the variable-name field only for output formats other than "My Output Format" and
        /// "SQL". The prefix and suffix fields are shown only for "My Output Format". Visibility is
        /// updated even during setup or reload, but the profile is saved only after that. Only
        /// standalone mode then reformats the preview.
        /// </summary>
        private void outputSQLComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (outputSQLComboBox.SelectedItem.ToString().Equals("My Output Format") ||
                (outputSQLComboBox.SelectedItem.ToString().Equals("SQL")))
            {
                this.variableNameTextBox.Enabled = false;
                this.variableNameTextBox.Visible = false;
                this.variableNameLabel.Enabled = false;
                this.variableNameLabel.Visible = false;
            }
            else
            {
                this.variableNameTextBox.Enabled = true;
                this.variableNameTextBox.Visible = true;
                this.variableNameLabel.Enabled = true;
                this.variableNameLabel.Visible = true;
            }

            if (outputSQLComboBox.SelectedItem.ToString().Equals("My Output Format"))
            {
                this.firstLinePrefixTextBox.Enabled = true;
                this.firstLinePrefixTextBox.Visible = true;
                this.bodyLinePrefixTextBox.Enabled = true;
                this.bodyLinePrefixTextBox.Visible = true;
                this.bodyLineSuffixTextBox.Enabled = true;
                this.bodyLineSuffixTextBox.Visible = true;
                this.lastLineSuffixTextBox.Enabled = true;
                this.lastLineSuffixTextBox.Visible = true;
                this.lbb_LastLineSuffixcheckBox.Enabled = true;
                this.lbb_LastLineSuffixcheckBox.Visible = true;
                this.myOutputBodyLinePrefixLabel.Enabled = true;
                this.myOutputBodyLinePrefixLabel.Visible = true;
                this.myOutputBodyLineSuffixLabel.Enabled = true;
                this.myOutputBodyLineSuffixLabel.Visible = true;
                this.myOutputFirstLineLabel.Enabled = true;
                this.myOutputFirstLineLabel.Visible = true;
                this.myOutputLastLinelabel.Enabled = true;
                this.myOutputLastLinelabel.Visible = true;
            }
            else
            {
                this.firstLinePrefixTextBox.Enabled = false;
                this.firstLinePrefixTextBox.Visible = false;
                this.bodyLinePrefixTextBox.Enabled = false;
                this.bodyLinePrefixTextBox.Visible = false;
                this.bodyLineSuffixTextBox.Enabled = false;
                this.bodyLineSuffixTextBox.Visible = false;
                this.lastLineSuffixTextBox.Enabled = false;
                this.lastLineSuffixTextBox.Visible = false;
                this.lbb_LastLineSuffixcheckBox.Enabled = false;
                this.lbb_LastLineSuffixcheckBox.Visible = false;
                this.myOutputBodyLinePrefixLabel.Enabled = false;
                this.myOutputBodyLinePrefixLabel.Visible = false;
                this.myOutputBodyLineSuffixLabel.Enabled = false;
                this.myOutputBodyLineSuffixLabel.Visible = false;
                this.myOutputFirstLineLabel.Enabled = false;
                this.myOutputFirstLineLabel.Visible = false;
                this.myOutputLastLinelabel.Enabled = false;
                this.myOutputLastLinelabel.Visible = false;
            }
            if (!InitDone || ReloadingOptionsinGUIInProgress)
            {
                return;
            }
            else
            {
                profileWork[currentProfileId].saveProfile(ProfileType.WORK);
            }

            if (IniFile.StandAlone)
            {
                livePreviewOptionChanged(sender, e);
            }

            return;
        }
        /// <summary>
        /// Applies the current action's options, raises OptionChanged and adjusts the editor
        /// selection. No formatter is called here. An empty selection (start equal to end) is
        /// widened to the whole document; any other selection has multiple selection switched off.
        /// </summary>
        private void doNppFormatting()
        {
            extractGenerateProfileSetting();
            OptionChanged = true;
            int start = Main.getCurrentScint().GetSelectionStart();
            int end = Main.getCurrentScint().GetSelectionEnd();
            if (start == end)
            {
                Main.getCurrentScint().SelectAll();
            }
            else
            {
                Main.getCurrentScint().SetMultipleSelection(false);
            }
            return;
        }

        /// <summary>
        /// Saves before formatting so the formatter sees the value just changed. checkChange then
        /// compares the working profile with the committed one for the sender, and the tree and
        /// dirty marker are redrawn.
        /// </summary>
        private void livePreviewOptionChanged(object sender, EventArgs e)
        {
            if (InitDone && !ReloadingOptionsinGUIInProgress)
            {
                profileWork[currentProfileId].saveProfile(ProfileType.WORK);

                formatSQLWithChangedOptions();

                profileWork[currentProfileId].checkChange(sender, buttonDictionary[currentProfileId], profileCommit[currentProfileId]);
                recolorTreeAndDirtStar();
            }

        }

        /// <summary>
        /// Used when the controls have not just changed, so nothing is saved first. checkChanges
        /// compares the whole profile instead of a single sender.
        /// </summary>
        private void livePreviewProfileChanged()
        {
            formatSQLWithChangedOptions();
            profileWork[currentProfileId].checkChanges(buttonDictionary[currentProfileId], profileCommit[currentProfileId]);
            recolorTreeAndDirtStar();
        }

        /// <summary>
        /// Resetting action to "-format" stops an earlier extract or generate mode from carrying
        /// over. The preview box follows the INI ShowExampleBox value. The input box or editor is
        /// formatted only when live preview is checked and preview-only is not.
        /// </summary>
        private void formatSQLWithChangedOptions()
        {
            action = "-format";
            if (IniFile.ShowExampleBox == 1)
            {
                doPreviewBoxFormatting();
            }

            if (livePreviewToolStripMenuItem.Checked && !OnlyFormatPreviewcheckBox.Checked)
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
        }

        /// <summary>
        /// Copies the working profile into profileTemp through JSON, so that preview-only settings
        /// such as the tab width and colouring do not change the working profile. Example: with an
        /// editor tab width of 4 and tabs chosen, only profileTemp gets an indent of 4. The preview
        /// text is formatted in place, so each call formats the output of the call before it.
        /// </summary>
        private void doPreviewBoxFormatting()
        {
            log.AppendLine("     frmMyDlg.doPreviewBoxFormatting -- START");
            extractGenerateProfileSetting();

            profileTemp.json2Table(profileWork[currentProfileId].table2Json());

            SQLFormatterNpp formatterNpp = new SQLFormatterNpp(profileTemp);

            if (useTabRadioButton.Checked)
            {
                profileTemp.set(Option.GEN_NBR_SPACES_INDENT, Main.getCurrentScint().GetTabWidth());
            }
            profileTemp.set(Option.COLOR_SQL, true);

            log.AppendLine("***  --> previewSQL.formatSQLNpp(previewSQLrichTextBox.Text)");
            NppTokenList tokenList = formatterNpp.formatSQLNpp(previewSQLrichTextBox.Text, false);
            log.AppendLine("***  <-- previewSQL.formatSQLNpp(previewSQLrichTextBox.Text)");


            // richTextBoxStylingColor clears the box and rebuilds it from the tokens, so the final
            // text and colours come from the token list.
            previewSQLrichTextBox.Text = formatterNpp.getFormattedSQLinString();
            richTextBoxStylingColor(previewSQLrichTextBox, tokenList);
            log.AppendLine("     frmMyDlg.doPreviewBoxFormatting -- END");
            return;
        }

        /// <summary>
        /// Formats the standalone input box into the output box using the working profile itself,
        /// so the tab and colour settings stay in that profile. If generating code is off, the
        /// language is forced to SQL. Input that starts with "--@@@" keeps debug information, adds
        /// a debug dump to the output, and replaces the input with the formatted SQL.
        /// </summary>
        private void doInputBoxFormatting()
        {
            log.AppendLine("     frmMyDlg.doInputBoxFormatting -- START");
            extractGenerateProfileSetting();
            Profile profile = profileWork[currentProfileId];
            SQLFormatterNpp formatterNpp = new SQLFormatterNpp(profile);

            if (useTabRadioButton.Checked)
            {
                profile.set(Option.GEN_NBR_SPACES_INDENT, 4);
            }
            profile.set(Option.COLOR_SQL, true);

            if (!profile.ist(Option.EDIT_GENERATE_CODE))
            {
                profile.set(FormatLanguage.SQL);
            }

            bool keepDebugInformation = inputRichTextBox.Text.StartsWith("--@@@");

            NppTokenList tokenList = formatterNpp.formatSQLNpp(inputRichTextBox.Text, keepDebugInformation);

            outputRichTextBox.Text = formatterNpp.getFormattedSQLinString();
            richTextBoxStylingColor(outputRichTextBox, tokenList);

            if (inputRichTextBox.Text.StartsWith("--@@@"))
            {
                outputRichTextBox.Text += Environment.NewLine + com.velvotec.utilities.debug.Debug.outputDebugInfo(formatterNpp);
                inputRichTextBox.Text = formatterNpp.getFormattedSQLinString();
            }
            log.AppendLine("     frmMyDlg.doInputBoxFormatting -- END");
            return;
        }

        /// <summary>
        /// Turns action into three profile options. In "-format" mode, NOFORMATWHOLESQL is false
        /// and the other two follow the always-extract and always-generate checkboxes. The other
        /// modes set fixed values. Example: "-extract" gives NOFORMATWHOLESQL true,
        /// SRCE_IS_ENCLOSED true, EDIT_GENERATE_CODE false and language SQL. Whenever generating is
        /// off, the language is reset to SQL.
        /// </summary>
        private void extractGenerateProfileSetting()
        {
            Profile profile = profileWork[currentProfileId];
            if (action.Equals("-format", StringComparison.OrdinalIgnoreCase))
            {
                profile.set(Option.NOFORMATWHOLESQL, false);
                if (alwaysExtractCheckBox.Checked)
                {
                    profile.set(Option.SRCE_IS_ENCLOSED, true);
                }
                else
                {
                    profile.set(Option.SRCE_IS_ENCLOSED, false);
                }

                if (alwaysGenerateCheckBox.Checked)
                {
                    profile.set(Option.EDIT_GENERATE_CODE, true);
                }
                else
                {
                    profile.set(Option.EDIT_GENERATE_CODE, false);
                    profile.set(FormatLanguage.SQL);
                }
            }

            if (action.Equals("-extractgenerate", StringComparison.OrdinalIgnoreCase))
            {
                profile.set(Option.NOFORMATWHOLESQL, true);
                profile.set(Option.SRCE_IS_ENCLOSED, true);
                profile.set(Option.EDIT_GENERATE_CODE, true);
            }
            if (action.Equals("-extract", StringComparison.OrdinalIgnoreCase))
            {
                profile.set(Option.NOFORMATWHOLESQL, true);
                profile.set(Option.SRCE_IS_ENCLOSED, true);
                profile.set(Option.EDIT_GENERATE_CODE, false);
                profile.set(FormatLanguage.SQL);
            }
            if (action.Equals("-generate", StringComparison.OrdinalIgnoreCase))
            {
                profile.set(Option.NOFORMATWHOLESQL, true);
                profile.set(Option.SRCE_IS_ENCLOSED, false);
                profile.set(Option.EDIT_GENERATE_CODE, true);
            }
            return;
        }
        /// <summary>
        /// Rebuilds the box token by token, taking each token's colour from the working profile's
        /// colour options. Codes 6 and 10 both use the master keyword colour. Codes not listed keep
        /// the fixed fallback colour from "#FF0000".
        /// </summary>
        private void richTextBoxStylingColor(RichTextBox rtb, NppTokenList p_tokenList)
        {
            rtb.Text = "";
            List<NppToken> tokenList = p_tokenList.getTokenList();
            foreach (NppToken a_token in tokenList)
            {
                int colorStyle = a_token.getColor();
                Color appendTextColor = Util.getColorFromHexString("#FF0000");
                switch (colorStyle)
                {
                    case 2:
                        appendTextColor = Util.getColorFromHexString(profileWork[currentProfileId].get(Option.COLOR_RESERVEDWORD_RGB));
                        break;
                    case 3:
                        appendTextColor = Util.getColorFromHexString(profileWork[currentProfileId].get(Option.COLOR_LINECOMMENT_RGB));
                        break;
                    case 4:
                        appendTextColor = Util.getColorFromHexString(profileWork[currentProfileId].get(Option.COLOR_STANDARD_RGB));
                        break;
                    case 5:
                        appendTextColor = Util.getColorFromHexString(profileWork[currentProfileId].get(Option.COLOR_BLOCKCOMMENT_RGB));
                        break;
                    case 6:
                        appendTextColor = Util.getColorFromHexString(profileWork[currentProfileId].get(Option.COLOR_MASTERKEYWORD_RGB));
                        break;
                    case 7:
                        appendTextColor = Util.getColorFromHexString(profileWork[currentProfileId].get(Option.COLOR_LITERAL_RGB));
                        break;
                    case 8:
                        appendTextColor = Util.getColorFromHexString(profileWork[currentProfileId].get(Option.COLOR_STRUCTUREKEYWORD_RGB));
                        break;
                    case 10:
                        appendTextColor = Util.getColorFromHexString(profileWork[currentProfileId].get(Option.COLOR_MASTERKEYWORD_RGB));
                        break;
                    case 11:
                        appendTextColor = Util.getColorFromHexString(profileWork[currentProfileId].get(Option.COLOR_CASE_RGB));
                        break;
                }

                // Placing an empty selection at the end makes SelectionColor apply to the text
                // appended next. The fore colour is restored afterwards so later typing does not
                // take on the token's colour.
                rtb.SelectionStart = rtb.TextLength;
                rtb.SelectionLength = 0;

                rtb.SelectionColor = appendTextColor;
                rtb.AppendText(a_token.getText());
                rtb.SelectionColor = rtb.ForeColor;

            } // end for

            return;
        }

        /// <summary>
        /// The smart and position choices only matter when alias alignment is on, so they are
        /// enabled only while it is checked.
        /// </summary>
        private void alignAliasCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            alignmentAsPositionCheckbox.Enabled = alignAliasCheckBox.Checked;
            alignmentAsSmartCheckbox.Enabled = alignAliasCheckBox.Checked;

            this.livePreviewOptionChanged(sender, e);
        }

        /// <summary>
        /// Picking a number of spaces also switches indentation to spaces.
        /// </summary>
        private void numberOfSpacesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            useNumberOfSpacesRadioButton.Checked = true;
            this.livePreviewOptionChanged(sender, e);
        }
        /// <summary>
        /// The no-format start and end markers and the zone indent option can be edited only while
        /// the no-format checkbox is checked.
        /// </summary>
        private void noFormatBetweenCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            noFormatStartTextField.Enabled = noFormatBetweenCheckBox.Checked;
            noFormatEndTextField.Enabled = noFormatBetweenCheckBox.Checked;
            indNonFormatZoneCheckBox.Enabled = noFormatBetweenCheckBox.Checked;
            this.livePreviewOptionChanged(sender, e);
        }

        /// <summary>
        /// The JOIN ON indent option is enabled only when a line break before ON is checked.
        /// </summary>
        private void linebreakBeforeONCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ind_JOIN_ON.Enabled = lbb_ON.Checked;
            this.livePreviewOptionChanged(sender, e);
        }

        /// <summary>
        /// Stores the live-preview choice in the INI file and reformats. Changes made before setup
        /// finishes are ignored, so the value loaded from the INI is not written straight back.
        /// </summary>
        private void livePreviewToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (InitDone)
            {
                IniFile.setBoolParm("livePreviewONcheckBox.Checked", livePreviewToolStripMenuItem.Checked);
                livePreviewProfileChanged();
            }
        }

        /// <summary>
        /// The comma-moving options are enabled only when a break before the comma is checked and a
        /// break after it is not. Example: before checked and after unchecked enables them; both
        /// checked disables them. Both comma handlers use the same expression, so the order of
        /// clicks does not matter.
        /// </summary>
        private void linebreakBeforeCommaCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ali_moveCommaLeftCheckBox.Enabled = lbb_CommaCheckBox.Checked && !lba_CommaCheckBox.Checked;
            ali_moveCommaLeftOneCheckBox.Enabled = lbb_CommaCheckBox.Checked && !lba_CommaCheckBox.Checked;
            moveCommLeftBorderCheckBox.Enabled = lbb_CommaCheckBox.Checked && !lba_CommaCheckBox.Checked;
            livePreviewOptionChanged(sender, e);
        }

        /// <summary>
        /// Uses the same condition as the break-before handler, so the enabled state is the same
        /// whichever checkbox changed last.
        /// </summary>
        private void linebreakAfterCommaCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ali_moveCommaLeftCheckBox.Enabled = lbb_CommaCheckBox.Checked && !lba_CommaCheckBox.Checked;
            ali_moveCommaLeftOneCheckBox.Enabled = lbb_CommaCheckBox.Checked && !lba_CommaCheckBox.Checked;
            moveCommLeftBorderCheckBox.Enabled = lbb_CommaCheckBox.Checked && !lba_CommaCheckBox.Checked;
            livePreviewOptionChanged(sender, e);
        }

        /// <summary>
        /// The three colour menu items act as a radio group. Checking this one unchecks the other
        /// two, stores all three flags and reformats. Unchecking it only stores its own flag. The
        /// other items' handlers, run by being unchecked here, only write their own flag as false.
        /// </summary>
        private void colorVelvoTecToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (InitDone)
            {
                action = "-format";
                IniFile.setBoolParm("colourVelvoTecradioButton.Checked", colorVelvoTecToolStripMenuItem.Checked);
                if (colorVelvoTecToolStripMenuItem.Checked)
                {
                    colorNotepadSQLToolStripMenuItem.Checked = false;
                    IniFile.setBoolParm("colourSQLradioButton.Checked", false);
                    colorKeepUnchangedToolStripMenuItem.Checked = false;
                    IniFile.setBoolParm("colourKeepradioButton.Checked", false);
                    profileWork[currentProfileId].saveProfile(ProfileType.WORK);
                    doNppFormatting();
                }
            }
        }

        /// <summary>
        /// Works like the other colour choice, but first removes every marker with the two marker
        /// numbers given from the current editor, and only then saves and reformats.
        /// </summary>
        private void colorNotepadSQLToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (InitDone)
            {
                action = "-format";
                IniFile.setBoolParm("colourSQLradioButton.Checked", colorNotepadSQLToolStripMenuItem.Checked);
                if (colorNotepadSQLToolStripMenuItem.Checked)
                {
                    colorVelvoTecToolStripMenuItem.Checked = false;
                    IniFile.setBoolParm("colourVelvoTecradioButton.Checked", false);
                    colorKeepUnchangedToolStripMenuItem.Checked = false;
                    IniFile.setBoolParm("colourKeepradioButton.Checked", false);
                    Main.getCurrentScint().MarkerDeleteAll(29);
                    Main.getCurrentScint().MarkerDeleteAll(8192);
                    profileWork[currentProfileId].saveProfile(ProfileType.WORK);

                    doNppFormatting();
                }
            }

        }
        #endregion " GUI Action Functions "
    }
}
