/*
 * Runs a SQL formatter inside Notepad++. CommandMenuInit registers the menu commands. The format
 * command takes the selection or the whole document, formats it with the options dialog's current
 * profile and writes it back, then folds and colours it. The static fields are shared by all
 * methods: currentFile holds the last file name fetched, a list records the files formatted this
 * session, and the dialog is created on first use. OnNotification restyles formatted tabs when
 * they are activated and reformats after an option change. CommandMenuInit must run before any
 * notification, since the list is null until then.
 */
using com.velvotec.api.enums.gui;
using com.velvotec.api.options;
using Mitatix.NppPluginNET.PluginInfrastructure;
using TellaLin;
using TellaLin.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Mitatix.NppPluginNET
{
    class Main
    {


        internal const string PluginName = "VelvoTec";
        private static readonly string assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

        private static readonly string PluginRelease = PluginName + " " + assemblyVersion+ " -  Parser: 6.25.09.28";
        /// <summary>
        /// Options dialog, null until optionsMenuFunction or formatMenuFunction creates it;
        /// InitTabChange, formatSelection and AddNppGUIOption all read it, so it must be set before
        /// they run.
        /// </summary>
        static frmMyDlg frmMyDlg = null;
        /// <summary>
        /// Index into PluginBase._funcItems whose command gets the toolbar icon; it is -1 until
        /// CommandMenuInit sets it to 1, the slot of "Show Formatting Options".
        /// </summary>
        static int idMyDlg = -1;
        private static readonly Bitmap tbBmp = Resources.VelvoTecTaskbar24;

        static string iniFilePath = null;
        public static StringBuilder log = new StringBuilder();
        static readonly int bufferEncoding = StyleScintilla.getEncoding();
        /// <summary>
        /// Filled in place by NPPM_GETFILENAME (capacity MAX_PATH); formatSQL records whatever name
        /// was fetched last, so the format command refreshes it before formatting.
        /// </summary>
        static readonly StringBuilder currentFile = new StringBuilder(Win32.MAX_PATH);
        /// <summary>
        /// Names of files formatted this session, compared by exact string; null until
        /// CommandMenuInit creates it.
        /// </summary>
        private static List<String> formattedWithVelvoTecFileList = null;

        public static Mitatix.NppPluginNET.PluginInfrastructure.ScintillaGateway getCurrentScint()
        {
            return StyleScintilla.getCurrentScint();
        }
        /// <summary>
        /// Receives every notification that beNotified does not handle itself; any exception is
        /// caught and shown in a message box, so none escapes to the native caller.
        /// </summary>
        public static void OnNotification(ScNotification notification) {
            try {
            if (notification.Header.Code == (uint)SciMsg.SCN_UPDATEUI)
            {
                Win32.SendMessage(PluginBase.nppData._nppHandle, (uint)NppMsg.NPPM_GETFILENAME, Win32.MAX_PATH, currentFile);
            }

            // On a tab switch, only files already formatted this session get their language, lexer
            // and styles set again; other tabs keep what Notepad++ gave them.
            if (notification.Header.Code == (uint)NppMsg.NPPN_BUFFERACTIVATED) {
                Win32.SendMessage(PluginBase.nppData._nppHandle, (uint)NppMsg.NPPM_GETFILENAME, Win32.MAX_PATH, currentFile);
                if (formattedWithVelvoTecFileList.Contains(currentFile.ToString())) {
                    InitTabChange();
                }
            }

            if (frmMyDlg != null) {
                if (frmMyDlg.OptionChanged) {
                    // The flag is cleared before reformatting, so the next notification does not
                    // reformat again; the reformat follows the same selection rules as the menu
                    // command.
                    frmMyDlg.OptionChanged = false;
                    InitTabChange();
                    formatSelection();
                }
            }
        }
      catch (Exception ex) {
                string message = "Main.OnNotification: -( Sorry, this should not happen. An error occured.\nPlease send a screenshot of the below error to support@formatter.example. \nMany thanks. \n\n";
                MessageBox.Show(message + ex.ToString());
            }
        }

        internal static void CommandMenuInit()
        {

            log.AppendLine("Main.CommandMenuInit -- START");
            StringBuilder sbIniFilePath = new StringBuilder(Win32.MAX_PATH);
            Win32.SendMessage(PluginBase.nppData._nppHandle, (uint)NppMsg.NPPM_GETPLUGINSCONFIGDIR, Win32.MAX_PATH, sbIniFilePath);
            // Settings live in a folder named after the plugin under Notepad++'s plugin config
            // directory, which is created if it is missing.
            iniFilePath = Path.Combine(sbIniFilePath.ToString(), PluginName);
            if (!Directory.Exists(iniFilePath))
            {
                Directory.CreateDirectory(iniFilePath);
            }

            try {
                // Slot order matters, because idMyDlg points at slot 1 for the toolbar icon. The
                // shortcut is Alt+Shift+F, since the arguments are ctrl false, alt true and shift
                // true.
                PluginBase.SetCommand(0, "Format Selected SQL", formatMenuFunction, new ShortcutKey(false, true, true, Keys.F));
                PluginBase.SetCommand(1, "Show Formatting Options", optionsMenuFunction);
                PluginBase.SetCommand(2, "About", aboutMenuFunction);
            }
            catch (Exception ex) {
                // A startup failure is written into the current document at the caret (position
                // -1) and into the log, and is not rethrown.
                Win32.SendMessage(PluginBase.GetCurrentScintilla(), SciMsg.SCI_INSERTTEXT, -1, "Main.CommandMenuInit: Exception at startup in <name of my plugin>: " + ex.ToString());
                log.AppendLine("Main.CommandMenuInit: Exception at startup in <name of my plugin>: " + ex.ToString());
            }

            formattedWithVelvoTecFileList = new List<string>();
            idMyDlg = 1;
            log.AppendLine("Main.CommandMenuInit -- END");
        }

        internal static void optionsMenuFunction() {
            log.AppendLine("Main.optionsMenuFunction -- START");
            try {
                if (frmMyDlg == null) {
                    frmMyDlg = new frmMyDlg(assemblyVersion, log);
                }

                StyleScintilla.initDockableDialog(PluginName, PluginRelease, frmMyDlg);
            }
            catch (Exception ex) {
                string message = "Main.myDockableDialog: :-( Sorry, this should not happen. An error occured.\nPlease send a scrennshot of the below error to support@formatter.example. \nMany thanks. \n\n";
                MessageBox.Show(message + ex.ToString());
            }

            log.AppendLine("Main.optionsMenuFunction -- END");
        }
        internal static void aboutMenuFunction()
        {
            log.AppendLine("Main.aboutMenuFunction -- START");
            MessageBox.Show(PluginRelease + "\n Parser Relase: 6.25.09.28\n More Info at www.formatter.example", PluginName, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            log.AppendLine("Main.aboutMenuFunction -- END");
        }

        /// <summary>
        /// The file name is fetched first so that formatSQL records the right file, and the dialog
        /// is created if needed because InitTabChange reads its menu items and formatSelection
        /// reads its profile.
        /// </summary>
        internal static void formatMenuFunction() {

            log.AppendLine("Main.formatMenuFunction -- START");
            Win32.SendMessage(PluginBase.nppData._nppHandle, (uint)NppMsg.NPPM_GETFILENAME, Win32.MAX_PATH, currentFile);

            if (frmMyDlg == null) {
                frmMyDlg = new frmMyDlg(assemblyVersion, log);
            }
            //Init Color and Language and Algorithm depending on current tab
            InitTabChange();
            formatSelection();
            log.AppendLine("Main.formatMenuFunction -- END");
        }

        /// <summary>
        /// An empty selection (start equals end, say both 57) becomes 0 to GetLength() when
        /// FormatDocumentWhenNothingSelected is nonzero, and nothing happens when it is 0; a real
        /// selection is skipped when FormatSelectedText is 0. The text is replaced before folding
        /// and styling, which both use selStart, and afterwards the saved first visible line is
        /// restored and the horizontal scroll is reset.
        /// </summary>
        private static void formatSelection() {
            int firstVisibleLine = StyleScintilla.getCurrentScint().GetFirstVisibleLine();
            int selStart = StyleScintilla.getCurrentScint().GetSelectionStart();
            int selEnd = StyleScintilla.getCurrentScint().GetSelectionEnd();
            if (selStart == selEnd) {
                // nothing selected
                if (IniFile.FormatDocumentWhenNothingSelected == 0) {
                    return;
                }
                log.AppendLine("    Select whole document");
                //If nothing selected select whole document
                selStart = 0;
                selEnd = StyleScintilla.getCurrentScint().GetLength();
            }
            else {
                // selection
                if (IniFile.FormatSelectedText == 0) {
                    return;
                }
            }
            SQLFormatterNpp sqlFormatter = formatSQL(selStart, selEnd, frmMyDlg.getCurrentProfile());
            StyleScintilla.showFormattedSQL(sqlFormatter, selStart, selEnd);
            StyleScintilla.codeFolding(sqlFormatter, selStart);
            StyleScintilla.styleAndColorVelvoTecStyle(sqlFormatter, selStart);
            StyleScintilla.getCurrentScint().SetFirstVisibleLine(firstVisibleLine);
            StyleScintilla.getCurrentScint().SetXOffset(0);
        }

        /// <summary>
        /// Each colour menu item is tested on its own. One sets the custom SQL language with the
        /// container lexer and the plugin's styles, margins and fold markers; another sets
        /// Notepad++'s own SQL language and lexer. Wrapping is set the same way in every case.
        /// </summary>
        internal static void InitTabChange()
        {
            log.AppendLine("Main.InitTabChange -- START");

            if (frmMyDlg.colorVelvoTecToolStripMenuItem.Checked) {
                Win32.SendMessage(PluginBase.nppData._nppHandle, (uint)NppMsg.NPPM_SETCURRENTLANGTYPE, 0, com.velvotec.api.enums.gui.eLangs_npp.L_SQLSF34);

                // The container lexer leaves styling to the plugin, which colours the text in
                // styleAndColorVelvoTecStyle.
                StyleScintilla.getCurrentScint().SetLexer((int)Lexer.CONTAINER);
                // A 500 ms dwell time makes Scintilla send dwell notifications when the mouse
                // rests over text.
                StyleScintilla.getCurrentScint().SetMouseDwellTime(500);

                StyleScintilla.define_Stylings(frmMyDlg);
                StyleScintilla.define_Margins();
                StyleScintilla.define_Folding_Markers();
#                 region cleanup
                StringBuilder currentLangType = new StringBuilder();
                Win32.SendMessage(PluginBase.nppData._nppHandle,
                    (uint)NppMsg.NPPM_GETCURRENTLANGTYPE, 0, currentLangType);

#                 endregion
            }
            if (frmMyDlg.colorNotepadSQLToolStripMenuItem.Checked) {
                Win32.SendMessage(PluginBase.nppData._nppHandle, (uint)NppMsg.NPPM_SETCURRENTLANGTYPE, 0, com.velvotec.api.enums.gui.eLangs_npp.L_SQL);

                StyleScintilla.getCurrentScint().SetLexer((int)Lexer.SQL);
#                 region cleanup
                StringBuilder currentLangType = new StringBuilder();
                Win32.SendMessage(PluginBase.nppData._nppHandle,
                    (uint)NppMsg.NPPM_GETCURRENTLANGTYPE, 0, currentLangType);
#                 endregion
            }
            if (frmMyDlg.colorKeepUnchangedToolStripMenuItem.Checked) {
                StringBuilder currentLangType = new StringBuilder();
                Win32.SendMessage(PluginBase.nppData._nppHandle,
                    (uint)NppMsg.NPPM_GETCURRENTLANGTYPE, 0, currentLangType);
            }

            // wrap and indent
            StyleScintilla.getCurrentScint().SetWrapIndentMode((WrapIndentMode.FIXED));
            // In FIXED mode with an indent of 0, wrapped continuation lines start at the left
            // edge.
            StyleScintilla.getCurrentScint().SetWrapStartIndent(0);
            log.AppendLine("Main.InitTabChange -- END");
        }

        /// <summary>
        /// Called from beNotified on toolbar modification. The icon struct is copied into unmanaged
        /// memory, which is freed as soon as the synchronous SendMessage returns. The icon goes to
        /// the command in slot idMyDlg, so CommandMenuInit must have run.
        /// </summary>
        internal static void SetToolBarIcon() {
            log.AppendLine("Main.SetToolBarIcon -- START");
            toolbarIcons tbIcons = new toolbarIcons();
            tbIcons.hToolbarBmp = tbBmp.GetHbitmap();
            IntPtr pTbIcons = Marshal.AllocHGlobal(Marshal.SizeOf(tbIcons));
            Marshal.StructureToPtr(tbIcons, pTbIcons, false);
            Win32.SendMessage(PluginBase.nppData._nppHandle, (uint)NppMsg.NPPM_ADDTOOLBARICON, PluginBase._funcItems.Items[idMyDlg]._cmdID, pTbIcons);
            Marshal.FreeHGlobal(pTbIcons);
            log.AppendLine("Main.SetToolBarIcon -- END");
        }

        /// <summary>
        /// Reads the text between the two positions, adjusts the profile and formats it, then adds
        /// the current file to the session list once, skipping a name that is already present.
        /// </summary>
        internal static SQLFormatterNpp formatSQL(int posSelStart, int posSelEnd, Profile profile) {
            log.AppendLine("    formatSQL(Position p_posSelectionStart, Position p_posSelectionEnd)   --- START");

            var sql = StyleScintilla.selectSQLFromScint(posSelStart, posSelEnd);

            AddNppGUIOption(profile);
            SQLFormatterNpp sqlFormatter = new SQLFormatterNpp(profile);
            sqlFormatter.formatSQLNpp(sql, false);
            if (!formattedWithVelvoTecFileList.Contains(currentFile.ToString()))
            {
               formattedWithVelvoTecFileList.Add(currentFile.ToString());
            }
            log.AppendLine("    formaformatSQL1Pass(Position p_posSelectionStart, Position p_posSelectionEnd)   --- END");

            return sqlFormatter;
        }

        internal static void PluginCleanUp()
        {
        }

        /// <summary>
        /// Changes the passed profile in place. With the tab option chosen, the indent width
        /// follows the editor's tab width (a tab width of 4 gives 4). Colouring is always on, and
        /// the language is set to SQL unless EDIT_GENERATE_CODE is on.
        /// </summary>
        internal static void AddNppGUIOption(Profile profile) {
            if (frmMyDlg.useTabRadioButton.Checked) {
                profile.set(Option.GEN_NBR_SPACES_INDENT, StyleScintilla.getCurrentScint().GetTabWidth());
            }
            profile.set(Option.COLOR_SQL, true);
            if (!profile.ist(Option.EDIT_GENERATE_CODE))
                profile.set(FormatLanguage.SQL);
        }
    }
}
