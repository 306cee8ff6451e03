/*
 * Binds the option table inherited from OptionsApi to the panel controls of frmMyDlg through a
 * control-to-Option map. Values travel as strings: check and radio buttons as "true" or "false",
 * combo boxes as the stored text of the chosen item, text boxes as typed, and colour samples as
 * #RRGGBB taken from ForeColor. saveProfile reads the controls into the table and writes it as
 * JSON. readProfile2Table resets to defaults and overlays a file, and tableOptionValues2Gui pushes
 * the table back into the controls. checkChange compares against another Profile to mark edited
 * controls, and the getSql overrides wrap generated lines with user texts for the custom output
 * language.
 */
using com.velvotec.api;
using com.velvotec.api.enums;
using com.velvotec.api.enums.gui;
using com.velvotec.api.options;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace TellaLin
{
    /// <summary>
    /// The options of one profile button: read from the panel's option controls, put back into
    /// them, and kept as JSON in the profile folder (profile{id}_work.json while working,
    /// profile{id}.json when saved).
    /// </summary>
    public class Profile : OptionsApi
    {
        /// <summary>
        /// Used in both profile file names and in the log lines.
        /// </summary>
        public int ProfileId { get; }

        /// <summary>
        /// The form whose controls the maps point at; tableOptionValues2Gui also sets its reload
        /// flag.
        /// </summary>
        private readonly frmMyDlg frm;
        /// <summary>
        /// Log shared with the caller; each save or read appends one line.
        /// </summary>
        private readonly StringBuilder log;
        // Each option control and the Option it stands for; the order is the order in which the
        // controls are filled (numberOfSpacesComboBox checks its radio button, so useTab follows).
        private readonly Dictionary<Control, Option> controlOptions;
        // Combo boxes filled from an enum class: the stored text of each item, in item order.
        private readonly Dictionary<Control, string[]> comboTexts;
        // Colour samples: their ForeColor is the value, so they get no change colour.
        private readonly HashSet<Control> colorSamples;

        /// <summary>
        /// profileButton is not kept. The colour for changed controls comes from the button passed
        /// to checkChange.
        /// </summary>
        public Profile(int id, Button profileButton, frmMyDlg form, StringBuilder p_log)
        {
            ProfileId = id;
            frm = form;
            log = p_log;
            // The collection initializer calls Add, so a control listed twice throws
            // ArgumentException when a Profile is built.
            controlOptions = new Dictionary<Control, Option>
            {
                { form.inputSQLComboBox, Option.SRCE_DB },
                { form.outputSQLComboBox, Option.OUTPUT_LANGUAGE },
                { form.spaceCommaChoiceComboBox, Option.WHSP_COMMA },
                { form.spaceOperatorChoiceComboBox, Option.WHSP_EQUAL },
                { form.spaceBracketChoiceComboBox, Option.WHSP_BRACKET },
                { form.emptyLinesComboBox, Option.EDIT_DELETE_EMPTYLINES },
                { form.sqlIndentionComboBox, Option.GEN_SQL_AUTO_IND },
                { form.UpperLowerCaseComboBox, Option.CASE_KEYWORDS },
                { form.UpperLowerCaseNonKeywordsComboBox, Option.CASE_NONKEYWORDS },
                { form.UpperLowerCaseSQLComboBox, Option.CASE_STATEMENT },
                { form.numberOfSpacesComboBox, Option.GEN_NBR_SPACES_INDENT },
                { form.useTabRadioButton, Option.EDIT_USE_TABS_INDENT },
                { form.numCommaschoiceComboBox, Option.LB_NBR_COMMASPERLINE },
                { form.numCommasINSERTcomboBox, Option.LB_NBR_COMMASINSERTPERLINE },
                { form.spNumCommaschoiceComboBox, Option.SP_LB_NBR_COMMASPERLINE },
                { form.numCommasFunc1ComboBox, Option.LB_NBR_COMMASINFUNCTIONLIST },
                { form.numCommasFunc2ComboBox, Option.LB_NBR_COMMASINFUNCTIONLIST2 },
                { form.numCommasFunc3ComboBox, Option.LB_NBR_COMMASINFUNCTIONLIST3 },
                { form.numCommasFunc1L1ComboBox, Option.LB_NBR_COMMASINFUNCTIONLIST_L1 },
                { form.numCommasFunc2L1ComboBox, Option.LB_NBR_COMMASINFUNCTIONLIST2_L1 },
                { form.numCommasFunc3L1ComboBox, Option.LB_NBR_COMMASINFUNCTIONLIST3_L1 },

                { form.addInitialIndenttextBox, Option.IND_INITIALVALUE },
                { form.alignmentAsPositionTextBox, Option.ALI_ASPOSITIONVALUE },
                { form.maxLineLengthTextBox, Option.LB_PAGEWIDTH },
                { form.smallSQLTextBox, Option.LB_WIDTH_SMALL_SQL },
                { form.lbWidthSmallCASETextBox, Option.LB_WIDTH_SMALL_CASE },
                { form.delimiterTextBox, Option.DELIMITER1 },
                { form.quoteCharTextbox, Option.SRCE_QUOTECHAR },
                { form.lowerUpperCaseKeywordtextBox, Option.CASE_KEYWORDLIST },
                { form.noFormatStartTextField, Option.NOFORMATSTART },
                { form.noFormatEndTextField, Option.NOFORMATEND },
                { form.variableNameTextBox, Option.MY_VARIABLENAME },
                { form.firstLinePrefixTextBox, Option.MY_FIRSTLINEPREFIX },
                { form.bodyLinePrefixTextBox, Option.MY_BODYLINEPREFIX },
                { form.bodyLineSuffixTextBox, Option.MY_BODYLINESUFFIX },
                { form.lastLineSuffixTextBox, Option.MY_LASTLINESUFFIX },

                { form.colorBlockComments, Option.COLOR_BLOCKCOMMENT_RGB },
                { form.colorCaseKeyword, Option.COLOR_CASE_RGB },
                { form.colorLineComments, Option.COLOR_LINECOMMENT_RGB },
                { form.colorLiterals, Option.COLOR_LITERAL_RGB },
                { form.colorMasterkeyword, Option.COLOR_MASTERKEYWORD_RGB },
                { form.colorReservedWords, Option.COLOR_RESERVEDWORD_RGB },
                { form.colorStandard, Option.COLOR_STANDARD_RGB },
                { form.colorStructureKeyword, Option.COLOR_STRUCTUREKEYWORD_RGB },

                { form.alwaysExtractCheckBox, Option.SRCE_IS_ENCLOSED },
                { form.alwaysGenerateCheckBox, Option.EDIT_GENERATE_CODE },
                { form.lbb_LastLineSuffixcheckBox, Option.LBB_LASTLINESUFFIX },
                { form.noFormatBetweenCheckBox, Option.NOFORMATBETWEEN },
                { form.alignAliasCheckBox, Option.ALI_AS },
                { form.alignmentAsPositionCheckbox, Option.ALI_ASPOSITION },
                { form.justifyRightKeywordCheckbox, Option.ALI_RIGHTKEYWORD },
                { form.ali_Join_And_to_ON, Option.ALI_JOINON_AND_TO_ON },
                { form.ali_moveCommaLeftCheckBox, Option.ALI_MOVE_COMMALEFT },
                { form.ali_moveCommaLeftOneCheckBox, Option.ALI_MOVE_COMMALEFTONE },
                { form.moveCommLeftBorderCheckBox, Option.ALI_MOVE_COMMALEFTBORDER },
                { form.ali_moveCommaLeftDDLCheckBox, Option.ALI_MOVE_COMMALEFT_DDL },
                { form.ali_moveCommaLeftOneDDLCheckBox, Option.ALI_MOVE_COMMALEFTONE_DDL },
                { form.ind_ConditionBracket, Option.IND_AFT_CONDITIONBR },
                { form.ind_Having_And, Option.IND_HAVING_AND },
                { form.ind_JOIN, Option.IND_JOIN },
                { form.ind_Join_And, Option.IND_JOINON_AND },
                { form.ind_JOIN_ON, Option.IND_JOINON },
                { form.ind_Where_And, Option.IND_WHERE_AND },
                { form.indentCaseBracket, Option.IND_CASEBRACKET },
                { form.indentCaseWhen, Option.IND_CASE_WHEN },
                { form.indentCaseThen, Option.IND_CASE_THEN },
                { form.indentCaseElse, Option.IND_CASE_ELSE },
                { form.lb_DoubleUnion, Option.LB_DOUBLEUNION },
                { form.lbb_AnalyticPartitionByCheckBox, Option.LBB_ANALYTICPARTITIONBY },
                { form.lb_StackAnalyticCheckBox, Option.LB_STACKANALYTIC },
                { form.stack_GROUPBY, Option.LB_STACKLISTGROUPBY },
                { form.stack_ORDERBY, Option.LB_STACKLISTORDERBY },
                { form.lbb_CommaCheckBox, Option.LBB_COMMA },
                { form.lba_CommaCheckBox, Option.LBA_COMMA },
                { form.lbb_CommaDDLCheckbox, Option.LBB_COMMA_DDL },
                { form.lba_CommaDDLCheckbox, Option.LBA_COMMA_DDL },
                { form.lba_SELECT, Option.LBA_SELECT },
                { form.lbb_INTO, Option.LBB_INTO },
                { form.lba_INTO, Option.LBA_INTO },
                { form.lbb_FROM, Option.LBB_FROM },
                { form.lba_FROM, Option.LBA_FROM },
                { form.lbb_JOIN, Option.LBB_JOIN },
                { form.lba_JOIN, Option.LBA_JOIN },
                { form.lbb_ON, Option.LBB_JOIN_ON },
                { form.lba_ON, Option.LBA_JOIN_ON },
                { form.lbb_WHERE, Option.LBB_WHERE },
                { form.lba_WHERE, Option.LBA_WHERE },
                { form.lbb_GROUPBY, Option.LBB_GROUPBY },
                { form.lba_GROUPBY, Option.LBA_GROUPBY },
                { form.lbb_HAVING, Option.LBB_HAVING },
                { form.lba_HAVING, Option.LBA_HAVING },
                { form.lbb_ORDERBY, Option.LBB_ORDERBY },
                { form.lba_ORDERBY, Option.LBA_ORDERBY },
                { form.lbb_SelectBracket, Option.LBB_SELECTBRACKET },
                { form.lba_SelectBracket, Option.LBA_SELECTBRACKET },
                { form.lbb_CloseSelectBracket, Option.LBB_CLOSESELECTBRACKET },
                { form.lba_CloseSelectBracket, Option.LBA_CLOSESELECTBRACKET },
                { form.lbb_ConditionBracket, Option.LBB_CONDITIONBRACKET },
                { form.lba_ConditionBracket, Option.LBA_CONDITIONBRACKET },
                { form.lbb_CloseConditionBracket, Option.LBB_CLOSECONDITIONBRACKET },
                { form.lba_CloseConditionBracket, Option.LBA_CLOSECONDITIONBRACKET },
                { form.lbb_Join_AND, Option.LBB_JOINON_AND },
                { form.lba_Join_AND, Option.LBA_JOINON_AND },
                { form.lbb_Where_AND, Option.LBB_WHERE_AND },
                { form.lba_Where_AND, Option.LBA_WHERE_AND },
                { form.lbb_Having_AND, Option.LBB_HAVING_AND },
                { form.lba_Having_AND, Option.LBA_HAVING_AND },
                { form.lbbCase, Option.LBB_CASE },
                { form.lbaCase, Option.LBA_CASE },
                { form.lbbCaseWhen, Option.LBB_CASE_WHEN },
                { form.lbaCaseWhen, Option.LBA_CASE_WHEN },
                { form.lbbCaseThen, Option.LBB_CASE_THEN },
                { form.lbaCaseThen, Option.LBA_CASE_THEN },
                { form.lbbCaseElse, Option.LBB_CASE_ELSE },
                { form.lbaCaseElse, Option.LBA_CASE_ELSE },
                { form.lbbCaseEnd, Option.LBB_CASE_END },
                { form.lbbCaseAndOr, Option.LBB_CASE_ANDOR },
                { form.lbaCaseAndOr, Option.LBA_CASE_ANDOR },
                { form.lbbOpenCaseBracket, Option.LBB_OPENCASEBRACKET },
                { form.lbaOpenCaseBracket, Option.LBA_OPENCASEBRACKET },
                { form.lbbCloseCaseBracket, Option.LBB_CLOSECASEBRACKET },
                { form.lbaCloseCaseBracket, Option.LBA_CLOSECASEBRACKET },
                { form.sp_lbb_CommaParmCheckBox, Option.SP_LBB_COMMA },
                { form.sp_lba_CommaParmCheckBox, Option.SP_LBA_COMMA },
                { form.sp_ali_moveCommaLeftParmCheckBox, Option.SP_ALI_MOVE_COMMALEFT_PARM },
                { form.sp_ali_moveCommaLeftOneParmCheckBox, Option.SP_ALI_MOVE_COMMALEFTONE_PARM },
                { form.sp_lbb_CommaStmtCheckbox, Option.SP_LBB_COMMA_STATEMENT },
                { form.sp_lba_CommaStmtCheckbox, Option.SP_LBA_COMMA_STATEMENT },
                { form.sp_ali_moveCommaLeftStmtCheckBox, Option.SP_ALI_MOVE_COMMALEFT_STMT },
                { form.sp_ali_moveCommaLeftOneStmtCheckBox, Option.SP_ALI_MOVE_COMMALEFTONE_STMT },
            };
            // Each array follows the order of values(), so item i of the combo box must be that
            // enum's value i. A combo box left out here is read through its own Items instead.
            comboTexts = new Dictionary<Control, string[]>
            {
                { form.inputSQLComboBox, DB.values().Select(v => v.getGuiText()).ToArray() },
                { form.outputSQLComboBox, FormatLanguage.values().Select(v => v.getText()).ToArray() },
                { form.spaceCommaChoiceComboBox, SpacesComma.values().Select(v => v.getText()).ToArray() },
                { form.spaceOperatorChoiceComboBox, SpacesEqual.values().Select(v => v.getText()).ToArray() },
                { form.spaceBracketChoiceComboBox, SpacesBracket.values().Select(v => v.getText()).ToArray() },
                { form.emptyLinesComboBox, EmptyLines.values().Select(v => v.getText()).ToArray() },
                { form.sqlIndentionComboBox, SQLAutoIndent.values().Select(v => v.getText()).ToArray() },
                { form.UpperLowerCaseComboBox, CaseKeyword.values().Select(v => v.getText()).ToArray() },
                { form.UpperLowerCaseNonKeywordsComboBox, CaseNonKeyword.values().Select(v => v.getText()).ToArray() },
                { form.UpperLowerCaseSQLComboBox, CaseStatement.values().Select(v => v.getText()).ToArray() },
            };
            // These controls are also in controlOptions, so they are still saved and loaded; only
            // the change check passes over them.
            colorSamples = new HashSet<Control> { form.colorBlockComments, form.colorCaseKeyword, form.colorLineComments, form.colorLiterals,
                form.colorMasterkeyword, form.colorReservedWords, form.colorStandard, form.colorStructureKeyword };
        }

        /// <summary>
        /// GUI -> table -> file: the option controls are read into the table, which is written to
        /// the work or the saved file of this profile.
        /// </summary>
        public void saveProfile(ProfileType type)
        {
            log.AppendLine("     Profile.saveProfile " + ProfileId + " " + type);
            // Every mapped control is read, so each mapped option takes the control's current
            // value before the table is serialized.
            foreach (KeyValuePair<Control, Option> co in controlOptions)
            {
                set(co.Value, guiValue(co.Key));
            }
            // WriteAllText replaces any existing file, so nothing of its old contents survives.
            File.WriteAllText(profileFile(type), table2Json());
        }

        public void readProfile2Table(ProfileType type)
        {
            // Maps the type to its path and delegates, so both overloads share the
            // reset-then-overlay steps.
            readProfile2Table(profileFile(type));
        }

        /// <summary>
        /// The table gets the defaults, then every valid option of the file; a missing file leaves
        /// the defaults.
        /// </summary>
        public void readProfile2Table(string filePath)
        {
            log.AppendLine("     Profile.readProfile2Table " + filePath);
            // Resetting first stops values of a previously loaded profile from surviving when the
            // file lacks some options.
            foreach (Option o in Option.values())
            {
                setDefault(o);
            }
            // With no file the table keeps the defaults just set, and no exception is raised.
            if (File.Exists(filePath))
            {
                json2Table(File.ReadAllText(filePath));
            }
        }

        /// <summary>
        /// Table -> option controls; the form's change handlers skip saving and previewing while
        /// ReloadingOptionsinGUIInProgress is set.
        /// </summary>
        public void tableOptionValues2Gui()
        {
            // Set before any control changes, because each assignment below raises that control's
            // changed event.
            frm.ReloadingOptionsinGUIInProgress = true;
            foreach (KeyValuePair<Control, Option> co in controlOptions)
            {
                string value = get(co.Value);
                switch (co.Key)
                {
                    case CheckBox checkBox:
                        // Anything other than "true" in any letter case, including "", unchecks
                        // the box.
                        checkBox.Checked = value.Equals("true", StringComparison.OrdinalIgnoreCase);
                        break;
                    case RadioButton radioButton:
                        // Same rule as the check box; checking a radio button also unchecks its
                        // group partners, so the order of the map decides which one wins.
                        radioButton.Checked = value.Equals("true", StringComparison.OrdinalIgnoreCase);
                        break;
                    case ComboBox comboBox:
                        // IndexOf returns -1 when the stored text matches no item, which clears
                        // the selection; guiValue then reads it back as "".
                        comboBox.SelectedIndex = Array.IndexOf(getComboTexts(comboBox), value);
                        break;
                    case TextBox textBox:
                        textBox.Text = value;
                        break;
                    default:
                        // Any other control is treated as a colour sample and takes the hex string
                        // as its ForeColor.
                        co.Key.ForeColor = Util.getColorFromHexString(value);
                        break;
                }
            }
            // Cleared only after every control is filled, so the handlers resume with the whole
            // profile in place.
            frm.ReloadingOptionsinGUIInProgress = false;
        }

        /// <summary>
        /// Gives the control the profile button's colour if its value differs from the committed
        /// profile, else its normal colour; a sender that is no option control checks them all.
        /// </summary>
        public void checkChange(object sender, Button profileButton, Profile committed)
        {
            Control control = sender as Control;
            // A sender outside the map, or one that is not a Control, triggers a full pass over
            // all mapped controls.
            if (control == null || !controlOptions.ContainsKey(control))
            {
                checkChanges(profileButton, committed);
            }
            else if (!colorSamples.Contains(control))
            {
                Option o = controlOptions[control];
                string value = guiValue(control);
                // An empty GUI value stands for the option's default, and both sides are trimmed.
                // A text box holding " 80 " against a committed "80" counts as unchanged, and so
                // does an empty box against a committed default.
                bool changed = !(value.Length == 0 ? o.getDefault() : value).Trim().Equals(committed.get(o).Trim());
                // Color.Empty makes the control take its normal, inherited colour again.
                control.ForeColor = changed ? profileButton.ForeColor : Color.Empty;
            }
        }

        public void checkChanges(Button profileButton, Profile committed)
        {
            foreach (Control control in controlOptions.Keys)
            {
                // Every key here is in the map, so checkChange takes its single-control branch and
                // does not call back into this method.
                checkChange(control, profileButton, committed);
            }
        }

        /// <summary>
        /// For CUSTOM ("My Output Format") the My Output Format texts are put around the
        /// lines; "{my-var}" in the prefixes becomes the variable name, as in the other languages.
        /// </summary>
        public override string getSqlStart()
        {
            // The prefix goes before the base start, then {my-var} is replaced across the joined
            // text. With prefix "{my-var} = " and variable name sql, the result is "sql = "
            // followed by the base start.
            return !isCustom() ? base.getSqlStart() : (get(Option.MY_FIRSTLINEPREFIX) + base.getSqlStart()).Replace("{my-var}", get(Option.MY_VARIABLENAME));
        }

        public override string getSqlLineStart()
        {
            // Same pattern per body line: the body prefix comes first, then {my-var} is replaced
            // in the joined text.
            return !isCustom() ? base.getSqlLineStart() : (get(Option.MY_BODYLINEPREFIX) + base.getSqlLineStart()).Replace("{my-var}", get(Option.MY_VARIABLENAME));
        }

        public override string getSqlLineEnd()
        {
            // The body suffix goes before the base line end; unlike the prefixes, suffixes get no
            // {my-var} replacement.
            return !isCustom() ? base.getSqlLineEnd() : get(Option.MY_BODYLINESUFFIX) + base.getSqlLineEnd();
        }

        public override string getSqlEnd()
        {
            // The last-line suffix goes after the base end, so it is the final text of the output.
            return !isCustom() ? base.getSqlEnd() : base.getSqlEnd() + get(Option.MY_LASTLINESUFFIX);
        }

        private bool isCustom()
        {
            // Reads OUTPUT_LANGUAGE from the table on every call, so the check follows the values
            // last loaded or saved rather than the combo box.
            return FormatLanguage.getFromText(get(Option.OUTPUT_LANGUAGE)) == FormatLanguage.CUSTOM;
        }

        private string guiValue(Control control)
        {
            switch (control)
            {
                case CheckBox checkBox:
                    // The same strings tableOptionValues2Gui tests for, so a save-then-load round
                    // trip keeps the box's state.
                    return checkBox.Checked ? "true" : "false";
                case RadioButton radioButton:
                    return radioButton.Checked ? "true" : "false";
                case ComboBox comboBox:
                    // No selection gives "", which checkChange compares as the option's default.
                    return comboBox.SelectedIndex < 0 ? "" : getComboTexts(comboBox)[comboBox.SelectedIndex];
                case TextBox textBox:
                    return textBox.Text;
                default:
                    Color c = control.ForeColor;
                    // Only red, green and blue are written and alpha is dropped; Color.Red gives
                    // "#FF0000".
                    return "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
            }
        }

        private string[] getComboTexts(ComboBox comboBox)
        {
            string[] texts;
            // Combo boxes outside comboTexts, such as numberOfSpacesComboBox, fall back to the
            // ToString of their items, so their stored value is the displayed text.
            return comboTexts.TryGetValue(comboBox, out texts) ? texts : comboBox.Items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        private string profileFile(ProfileType type)
        {
            // For id 3 and WORK the file is profile3_work.json under IniFile.getProfilePath(); any
            // other type gives profile3.json.
            return Path.Combine(IniFile.getProfilePath(), "profile" + ProfileId + (type == ProfileType.WORK ? "_work" : "") + ".json");
        }
    }
}
