/*
 * Defines the complete, fixed set of formatter settings as instances of a sealed class, each
 * carrying a name, a value type and a default kept as text. Every constant adds itself to one
 * shared static list while the type is initialized, so declaration order alone decides each
 * option's ordinal and, through it, its three-hex-digit ID. Lookups go from ordinal to option,
 * from ID to name and from name to ordinal by scanning that list, and values() hands out a
 * snapshot array of it. Defaults for enum-like options are taken from those types' own text
 * accessors, for example DB.ANYSQL.getGuiText() for SRCE_DB.
 */
using System;
using System.Collections.Generic;
using com.velvotec.api.enums;
using com.velvotec.api.enums.gui;

namespace com.velvotec.api.options
{
    /// <summary>
    /// One constant per option. Its ordinal is its position in OptionsApi's value list, its ID is
    /// "ID" + (ordinal + 1) in three hex digits (ID001 = OUTPUT_LANGUAGE), its class is what a
    /// JSON import checks the value against, and its default is the stored text.
    /// </summary>
    public sealed class Option
    {
        /// <summary>
        /// This is the shared registry that the private constructor fills. It must be declared
        /// above every option constant, because C# runs static field initializers in textual order.
        /// If it came later, it would still be null when the first constructor calls Add, and type
        /// initialization would fail.
        /// </summary>
        private static readonly List<Option> valueList = new List<Option>();
        private static readonly Type B = typeof(bool), I = typeof(Int32), S = typeof(String);

        /// <summary>
        /// As the first constant this option gets ordinal 0 and ID001. Its default is whatever
        /// FormatLanguage.SQL.getText() returns, evaluated once during type initialization.
        /// </summary>
        public static readonly Option OUTPUT_LANGUAGE = new Option("OUTPUT_LANGUAGE", typeof(FormatLanguage), FormatLanguage.SQL.getText());
        /// <summary>
        /// Boolean defaults are stored as the texts "true" or "false", not as bool values. Anyone
        /// reading a boolean option from getDefault needs a parse step.
        /// </summary>
        public static readonly Option ALI_AS = new Option("ALI_AS", B, "false");
        public static readonly Option ALI_ASPOSITION = new Option("ALI_ASPOSITION", B, "false");
        /// <summary>
        /// Integer options also keep their default as text. Here "65" belongs to ordinal 3, so the
        /// ID is ID004.
        /// </summary>
        public static readonly Option ALI_ASPOSITIONVALUE = new Option("ALI_ASPOSITIONVALUE", I, "65");
        public static readonly Option ALI_ASSOCIATIONOPERATOR = new Option("ALI_ASSOCIATIONOPERATOR", B, "false");
        public static readonly Option ALI_COMMA = new Option("ALI_COMMA", B, "false");
        public static readonly Option ALI_COMMA_FUNCTIONLIST = new Option("ALI_COMMA_FUNCTIONLIST", B, "false");
        /// <summary>
        /// The numbered siblings are distinct options with their own ordinals, not aliases of
        /// ALI_COMMA_FUNCTIONLIST. This one is ordinal 7 (ID008) and the next is ordinal 8 (ID009).
        /// </summary>
        public static readonly Option ALI_COMMA_FUNCTIONLIST2 = new Option("ALI_COMMA_FUNCTIONLIST2", B, "false");
        public static readonly Option ALI_COMMA_FUNCTIONLIST3 = new Option("ALI_COMMA_FUNCTIONLIST3", B, "false");
        /// <summary>
        /// ALI_COMMENT is ordinal 9, so its ID is ID00A: 10 written in hex.
        /// </summary>
        public static readonly Option ALI_COMMENT = new Option("ALI_COMMENT", B, "false");
        public static readonly Option ALI_CONCAT = new Option("ALI_CONCAT", B, "false");
        /// <summary>
        /// ALI_DECLARATION is ordinal 11, so its ID is "ID" + (11 + 1).ToString("X3") = "ID00C",
        /// the example used in getNameFromID's summary.
        /// </summary>
        public static readonly Option ALI_DECLARATION = new Option("ALI_DECLARATION", B, "false");
        public static readonly Option ALI_EQUAL = new Option("ALI_EQUAL", B, "false");
        public static readonly Option ALI_JOINON_AND_TO_ON = new Option("ALI_JOINON_AND_TO_ON", B, "false");
        public static readonly Option ALI_LEFTPARACOMMENT = new Option("ALI_LEFTPARACOMMENT", B, "false");
        /// <summary>
        /// ALI_MOVE_COMMALEFT is ordinal 15, which gives ID010 because 16 is 10 in hex. IDs are
        /// hexadecimal, so ID010 is the sixteenth option and not the tenth.
        /// </summary>
        public static readonly Option ALI_MOVE_COMMALEFT = new Option("ALI_MOVE_COMMALEFT", B, "false");
        public static readonly Option ALI_MOVE_COMMALEFTBORDER = new Option("ALI_MOVE_COMMALEFTBORDER", B, "false");
        public static readonly Option ALI_MOVE_COMMALEFTONE = new Option("ALI_MOVE_COMMALEFTONE", B, "false");
        public static readonly Option ALI_MOVE_COMMALEFTONE_DDL = new Option("ALI_MOVE_COMMALEFTONE_DDL", B, "false");
        public static readonly Option ALI_MOVE_COMMALEFT_DDL = new Option("ALI_MOVE_COMMALEFT_DDL", B, "false");
        public static readonly Option ALI_OPERATOR = new Option("ALI_OPERATOR", B, "false");
        public static readonly Option ALI_RIGHTKEYWORD = new Option("ALI_RIGHTKEYWORD", B, "false");
        public static readonly Option CASE_KEYWORDLIST = new Option("CASE_KEYWORDLIST", S, "");
        /// <summary>
        /// For enum-like options, the class is the enum-like type, but the stored default is the
        /// text of CaseKeyword.UPPER rather than the constant itself. This keeps every default a
        /// plain string.
        /// </summary>
        public static readonly Option CASE_KEYWORDS = new Option("CASE_KEYWORDS", typeof(CaseKeyword), CaseKeyword.UPPER.getText());
        public static readonly Option CASE_NONKEYWORDS = new Option("CASE_NONKEYWORDS", typeof(CaseNonKeyword), CaseNonKeyword.LOWER.getText());
        public static readonly Option CASE_STATEMENT = new Option("CASE_STATEMENT", typeof(CaseStatement), CaseStatement.NONE.getText());
        /// <summary>
        /// Colour defaults are '#' followed by six hex digits for red, green and blue. They are
        /// typed as String, so nothing in this class checks that format.
        /// </summary>
        public static readonly Option COLOR_BLOCKCOMMENT_RGB = new Option("COLOR_BLOCKCOMMENT_RGB", S, "#008080");
        public static readonly Option COLOR_CASE_RGB = new Option("COLOR_CASE_RGB", S, "#800080");
        public static readonly Option COLOR_LINECOMMENT_RGB = new Option("COLOR_LINECOMMENT_RGB", S, "#008000");
        public static readonly Option COLOR_LITERAL_RGB = new Option("COLOR_LITERAL_RGB", S, "#A31515");
        public static readonly Option COLOR_MASTERKEYWORD_RGB = new Option("COLOR_MASTERKEYWORD_RGB", S, "#000080");
        public static readonly Option COLOR_RESERVEDWORD_RGB = new Option("COLOR_RESERVEDWORD_RGB", S, "#0000FF");
        public static readonly Option COLOR_SQL = new Option("COLOR_SQL", B, "true");
        public static readonly Option COLOR_STANDARD_RGB = new Option("COLOR_STANDARD_RGB", S, "#000000");
        public static readonly Option COLOR_STRUCTUREKEYWORD_RGB = new Option("COLOR_STRUCTUREKEYWORD_RGB", S, "#0050A0");
        public static readonly Option COLOR_WHITESPACES = new Option("COLOR_WHITESPACES", B, "false");
        public static readonly Option COMMENTHOSTVARIABLE = new Option("COMMENTHOSTVARIABLE", B, "false");
        /// <summary>
        /// All three delimiters default to the same text ";", but each is a separate option with
        /// its own ordinal. DELIMITER1 is ordinal 37, so its ID is ID026, since 38 is 0x26.
        /// </summary>
        public static readonly Option DELIMITER1 = new Option("DELIMITER1", S, ";");
        public static readonly Option DELIMITER2 = new Option("DELIMITER2", S, ";");
        public static readonly Option DELIMITER3 = new Option("DELIMITER3", S, ";");
        /// <summary>
        /// The default is the text EmptyLines.ONE.getText() yields at type initialization. If that
        /// text changes, this default changes with it.
        /// </summary>
        public static readonly Option EDIT_DELETE_EMPTYLINES = new Option("EDIT_DELETE_EMPTYLINES", typeof(EmptyLines), EmptyLines.ONE.getText());
        public static readonly Option EDIT_DEL_COMMENT = new Option("EDIT_DEL_COMMENT", B, "false");
        public static readonly Option EDIT_DEL_SPACES = new Option("EDIT_DEL_SPACES", B, "true");
        public static readonly Option EDIT_GENERATE_CODE = new Option("EDIT_GENERATE_CODE", B, "false");
        public static readonly Option EDIT_REMOVEBRACKETS = new Option("EDIT_REMOVEBRACKETS", B, "false");
        public static readonly Option EDIT_REPL_COMMENT = new Option("EDIT_REPL_COMMENT", B, "false");
        public static readonly Option EDIT_REPL_HOSTVARIABLE = new Option("EDIT_REPL_HOSTVARIABLE", B, "false");
        public static readonly Option EDIT_REPL_PARACOMMENT = new Option("EDIT_REPL_PARACOMMENT", B, "false");
        public static readonly Option EDIT_REPL_SINGLEQUOTE = new Option("EDIT_REPL_SINGLEQUOTE", B, "false");
        public static readonly Option EDIT_USE_TABS_INDENT = new Option("EDIT_USE_TABS_INDENT", B, "false");
        public static readonly Option GEN_DECIMALPOINT_IS_COMMA = new Option("GEN_DECIMALPOINT_IS_COMMA", B, "false");
        /// <summary>
        /// GEN_NBR_SPACES_INDENT is an integer option with default text "3", at ordinal 51, giving
        /// ID034 (52 is 0x34).
        /// </summary>
        public static readonly Option GEN_NBR_SPACES_INDENT = new Option("GEN_NBR_SPACES_INDENT", I, "3");
        /// <summary>
        /// This enum-like default depends on the text of SQLAutoIndent.NONE, just as the other
        /// enum-like options depend on their own constants.
        /// </summary>
        public static readonly Option GEN_SQL_AUTO_IND = new Option("GEN_SQL_AUTO_IND", typeof(SQLAutoIndent), SQLAutoIndent.NONE.getText());
        public static readonly Option IND_AFT_CONDITIONBR = new Option("IND_AFT_CONDITIONBR", B, "false");
        public static readonly Option IND_AFT_SELECTBR = new Option("IND_AFT_SELECTBR", B, "true");
        public static readonly Option IND_ANALYTICBRACKETINSIDE = new Option("IND_ANALYTICBRACKETINSIDE", B, "false");
        public static readonly Option IND_ANALYTICBRACKETOUTSIDE = new Option("IND_ANALYTICBRACKETOUTSIDE", B, "false");
        public static readonly Option IND_AUTO_1STLINE = new Option("IND_AUTO_1STLINE", B, "false");
        public static readonly Option IND_BEGIN_END = new Option("IND_BEGIN_END", B, "false");
        public static readonly Option IND_CASEBRACKET = new Option("IND_CASEBRACKET", B, "false");
        public static readonly Option IND_CASE_ELSE = new Option("IND_CASE_ELSE", B, "false");
        public static readonly Option IND_CASE_THEN = new Option("IND_CASE_THEN", B, "true");
        public static readonly Option IND_CASE_WHEN = new Option("IND_CASE_WHEN", B, "true");
        public static readonly Option IND_CREATEBRACKETINSIDE = new Option("IND_CREATEBRACKETINSIDE", B, "true");
        public static readonly Option IND_CREATEBRACKETOUTSIDE = new Option("IND_CREATEBRACKETOUTSIDE", B, "false");
        public static readonly Option IND_FUNCTIONLIST1 = new Option("IND_FUNCTIONLIST1", B, "false");
        public static readonly Option IND_FUNCTIONLIST2 = new Option("IND_FUNCTIONLIST2", B, "false");
        public static readonly Option IND_FUNCTIONLIST3 = new Option("IND_FUNCTIONLIST3", B, "false");
        public static readonly Option IND_HAVING_AND = new Option("IND_HAVING_AND", B, "true");
        public static readonly Option IND_IF_ELSE = new Option("IND_IF_ELSE", B, "false");
        public static readonly Option IND_IF_THEN = new Option("IND_IF_THEN", B, "false");
        /// <summary>
        /// The default is "0" rather than an empty text, so parsing it as an integer succeeds.
        /// </summary>
        public static readonly Option IND_INITIALVALUE = new Option("IND_INITIALVALUE", I, "0");
        public static readonly Option IND_INSERTBRACKET = new Option("IND_INSERTBRACKET", B, "false");
        public static readonly Option IND_JOIN = new Option("IND_JOIN", B, "false");
        public static readonly Option IND_JOINON = new Option("IND_JOINON", B, "false");
        public static readonly Option IND_JOINON_AND = new Option("IND_JOINON_AND", B, "true");
        public static readonly Option IND_MERGEON_AND = new Option("IND_MERGEON_AND", B, "true");
        public static readonly Option IND_MERGEWHEN_AND = new Option("IND_MERGEWHEN_AND", B, "true");
        public static readonly Option IND_PARACOMMENT = new Option("IND_PARACOMMENT", B, "false");
        public static readonly Option IND_WHERE_AND = new Option("IND_WHERE_AND", B, "true");
        public static readonly Option LBA_AND = new Option("LBA_AND", B, "false");
        public static readonly Option LBA_CASE = new Option("LBA_CASE", B, "false");
        public static readonly Option LBA_CASE_ANDOR = new Option("LBA_CASE_ANDOR", B, "false");
        public static readonly Option LBA_CASE_ELSE = new Option("LBA_CASE_ELSE", B, "false");
        public static readonly Option LBA_CASE_THEN = new Option("LBA_CASE_THEN", B, "false");
        public static readonly Option LBA_CASE_WHEN = new Option("LBA_CASE_WHEN", B, "false");
        public static readonly Option LBA_CLOSEANALYTICBRACKET = new Option("LBA_CLOSEANALYTICBRACKET", B, "false");
        public static readonly Option LBA_CLOSECASEBRACKET = new Option("LBA_CLOSECASEBRACKET", B, "false");
        public static readonly Option LBA_CLOSECONDITIONBRACKET = new Option("LBA_CLOSECONDITIONBRACKET", B, "false");
        public static readonly Option LBA_CLOSECREATEBRACKET = new Option("LBA_CLOSECREATEBRACKET", B, "false");
        public static readonly Option LBA_CLOSEINSERTBRACKET = new Option("LBA_CLOSEINSERTBRACKET", B, "false");
        public static readonly Option LBA_CLOSESELECTBRACKET = new Option("LBA_CLOSESELECTBRACKET", B, "false");
        public static readonly Option LBA_COMMA = new Option("LBA_COMMA", B, "true");
        public static readonly Option LBA_COMMAINSERT = new Option("LBA_COMMAINSERT", B, "false");
        public static readonly Option LBA_COMMAUPDATE = new Option("LBA_COMMAUPDATE", B, "true");
        public static readonly Option LBA_COMMA_DDL = new Option("LBA_COMMA_DDL", B, "true");
        public static readonly Option LBA_CONCAT = new Option("LBA_CONCAT", B, "false");
        public static readonly Option LBA_CONDITIONBRACKET = new Option("LBA_CONDITIONBRACKET", B, "false");
        public static readonly Option LBA_DELETE = new Option("LBA_DELETE", B, "false");
        public static readonly Option LBA_FROM = new Option("LBA_FROM", B, "false");
        public static readonly Option LBA_FUNCTIONLIST1_OPENBRACKET = new Option("LBA_FUNCTIONLIST1_OPENBRACKET", B, "false");
        public static readonly Option LBA_FUNCTIONLIST2_OPENBRACKET = new Option("LBA_FUNCTIONLIST2_OPENBRACKET", B, "false");
        public static readonly Option LBA_FUNCTIONLIST3_OPENBRACKET = new Option("LBA_FUNCTIONLIST3_OPENBRACKET", B, "false");
        public static readonly Option LBA_GROUPBY = new Option("LBA_GROUPBY", B, "false");
        public static readonly Option LBA_HAVING = new Option("LBA_HAVING", B, "false");
        public static readonly Option LBA_HAVING_AND = new Option("LBA_HAVING_AND", B, "false");
        public static readonly Option LBA_IF = new Option("LBA_IF", B, "false");
        public static readonly Option LBA_IF_ELSE = new Option("LBA_IF_ELSE", B, "true");
        public static readonly Option LBA_IF_THEN = new Option("LBA_IF_THEN", B, "true");
        public static readonly Option LBA_INTO = new Option("LBA_INTO", B, "false");
        public static readonly Option LBA_JOIN = new Option("LBA_JOIN", B, "false");
        public static readonly Option LBA_JOINON_AND = new Option("LBA_JOINON_AND", B, "false");
        public static readonly Option LBA_JOIN_ON = new Option("LBA_JOIN_ON", B, "false");
        public static readonly Option LBA_MERGE = new Option("LBA_MERGE", B, "false");
        public static readonly Option LBA_MERGEON_AND = new Option("LBA_MERGEON_AND", B, "false");
        public static readonly Option LBA_MERGEWHEN_AND = new Option("LBA_MERGEWHEN_AND", B, "false");
        public static readonly Option LBA_MERGE_ON = new Option("LBA_MERGE_ON", B, "false");
        public static readonly Option LBA_MERGE_USING = new Option("LBA_MERGE_USING", B, "false");
        public static readonly Option LBA_OPENANALYTICBRACKET = new Option("LBA_OPENANALYTICBRACKET", B, "false");
        public static readonly Option LBA_OPENCASEBRACKET = new Option("LBA_OPENCASEBRACKET", B, "false");
        public static readonly Option LBA_OPENCREATEBRACKET = new Option("LBA_OPENCREATEBRACKET", B, "true");
        public static readonly Option LBA_OPENINSERTBRACKET = new Option("LBA_OPENINSERTBRACKET", B, "false");
        public static readonly Option LBA_ORDERBY = new Option("LBA_ORDERBY", B, "false");
        public static readonly Option LBA_SELECT = new Option("LBA_SELECT", B, "true");
        public static readonly Option LBA_SELECTBRACKET = new Option("LBA_SELECTBRACKET", B, "true");
        public static readonly Option LBA_SEMIKOLON_DOUBLE = new Option("LBA_SEMIKOLON_DOUBLE", B, "false");
        public static readonly Option LBA_SET_UPDATE = new Option("LBA_SET_UPDATE", B, "false");
        public static readonly Option LBA_UPDATE = new Option("LBA_UPDATE", B, "false");
        public static readonly Option LBA_WHERE = new Option("LBA_WHERE", B, "false");
        public static readonly Option LBA_WHERE_AND = new Option("LBA_WHERE_AND", B, "false");
        public static readonly Option LBB_ANALYTICPARTITIONBY = new Option("LBB_ANALYTICPARTITIONBY", B, "false");
        public static readonly Option LBB_AND = new Option("LBB_AND", B, "false");
        public static readonly Option LBB_BLOCKCOMMENT = new Option("LBB_BLOCKCOMMENT", B, "false");
        public static readonly Option LBB_CASE = new Option("LBB_CASE", B, "false");
        public static readonly Option LBB_CASE_ANDOR = new Option("LBB_CASE_ANDOR", B, "false");
        public static readonly Option LBB_CASE_ELSE = new Option("LBB_CASE_ELSE", B, "true");
        public static readonly Option LBB_CASE_END = new Option("LBB_CASE_END", B, "true");
        public static readonly Option LBB_CASE_THEN = new Option("LBB_CASE_THEN", B, "false");
        public static readonly Option LBB_CASE_WHEN = new Option("LBB_CASE_WHEN", B, "true");
        public static readonly Option LBB_CLOSEANALYTICBRACKET = new Option("LBB_CLOSEANALYTICBRACKET", B, "false");
        public static readonly Option LBB_CLOSECASEBRACKET = new Option("LBB_CLOSECASEBRACKET", B, "false");
        public static readonly Option LBB_CLOSECONDITIONBRACKET = new Option("LBB_CLOSECONDITIONBRACKET", B, "false");
        public static readonly Option LBB_CLOSECREATEBRACKET = new Option("LBB_CLOSECREATEBRACKET", B, "true");
        public static readonly Option LBB_CLOSEINSERTBRACKET = new Option("LBB_CLOSEINSERTBRACKET", B, "false");
        public static readonly Option LBB_CLOSESELECTBRACKET = new Option("LBB_CLOSESELECTBRACKET", B, "true");
        public static readonly Option LBB_COMMA = new Option("LBB_COMMA", B, "false");
        public static readonly Option LBB_COMMAINSERT = new Option("LBB_COMMAINSERT", B, "false");
        public static readonly Option LBB_COMMAUPDATE = new Option("LBB_COMMAUPDATE", B, "false");
        public static readonly Option LBB_COMMA_DDL = new Option("LBB_COMMA_DDL", B, "false");
        public static readonly Option LBB_CONCAT = new Option("LBB_CONCAT", B, "false");
        public static readonly Option LBB_CONDITIONBRACKET = new Option("LBB_CONDITIONBRACKET", B, "false");
        public static readonly Option LBB_FROM = new Option("LBB_FROM", B, "true");
        public static readonly Option LBB_FUNCTIONLIST1_OPENBRACKET = new Option("LBB_FUNCTIONLIST1_OPENBRACKET", B, "false");
        public static readonly Option LBB_FUNCTIONLIST2_OPENBRACKET = new Option("LBB_FUNCTIONLIST2_OPENBRACKET", B, "false");
        public static readonly Option LBB_FUNCTIONLIST3_OPENBRACKET = new Option("LBB_FUNCTIONLIST3_OPENBRACKET", B, "false");
        public static readonly Option LBB_GROUPBY = new Option("LBB_GROUPBY", B, "true");
        public static readonly Option LBB_HAVING = new Option("LBB_HAVING", B, "true");
        public static readonly Option LBB_HAVING_AND = new Option("LBB_HAVING_AND", B, "true");
        public static readonly Option LBB_IF_THEN = new Option("LBB_IF_THEN", B, "false");
        public static readonly Option LBB_INTO = new Option("LBB_INTO", B, "true");
        public static readonly Option LBB_JOIN = new Option("LBB_JOIN", B, "true");
        public static readonly Option LBB_JOINON_AND = new Option("LBB_JOINON_AND", B, "true");
        public static readonly Option LBB_JOIN_ON = new Option("LBB_JOIN_ON", B, "false");
        public static readonly Option LBB_LASTLINESUFFIX = new Option("LBB_LASTLINESUFFIX", B, "false");
        public static readonly Option LBB_LINECOMMENT = new Option("LBB_LINECOMMENT", B, "false");
        public static readonly Option LBB_MERGEON_AND = new Option("LBB_MERGEON_AND", B, "true");
        public static readonly Option LBB_MERGEWHEN_AND = new Option("LBB_MERGEWHEN_AND", B, "false");
        public static readonly Option LBB_MERGEWHEN_THEN = new Option("LBB_MERGEWHEN_THEN", B, "true");
        public static readonly Option LBB_MERGE_ON = new Option("LBB_MERGE_ON", B, "true");
        public static readonly Option LBB_MERGE_USING = new Option("LBB_MERGE_USING", B, "true");
        public static readonly Option LBB_OPENANALYTICBRACKET = new Option("LBB_OPENANALYTICBRACKET", B, "false");
        public static readonly Option LBB_OPENCASEBRACKET = new Option("LBB_OPENCASEBRACKET", B, "false");
        public static readonly Option LBB_OPENCREATEBRACKET = new Option("LBB_OPENCREATEBRACKET", B, "false");
        public static readonly Option LBB_OPENINSERTBRACKET = new Option("LBB_OPENINSERTBRACKET", B, "false");
        public static readonly Option LBB_ORDERBY = new Option("LBB_ORDERBY", B, "true");
        public static readonly Option LBB_SELECTBRACKET = new Option("LBB_SELECTBRACKET", B, "false");
        public static readonly Option LBB_SEMIKOLON = new Option("LBB_SEMIKOLON", B, "false");
        public static readonly Option LBB_SET_UPDATE = new Option("LBB_SET_UPDATE", B, "true");
        public static readonly Option LBB_WHERE = new Option("LBB_WHERE", B, "true");
        public static readonly Option LBB_WHERE_AND = new Option("LBB_WHERE_AND", B, "true");
        public static readonly Option LB_DOUBLEUNION = new Option("LB_DOUBLEUNION", B, "false");
        /// <summary>
        /// The LB_NBR_ count options all default to "1". Each is checked against Int32 only, so no
        /// range limit is enforced here.
        /// </summary>
        public static readonly Option LB_NBR_COMMASINFUNCTIONLIST = new Option("LB_NBR_COMMASINFUNCTIONLIST", I, "1");
        public static readonly Option LB_NBR_COMMASINFUNCTIONLIST2 = new Option("LB_NBR_COMMASINFUNCTIONLIST2", I, "1");
        public static readonly Option LB_NBR_COMMASINFUNCTIONLIST2_L1 = new Option("LB_NBR_COMMASINFUNCTIONLIST2_L1", I, "1");
        public static readonly Option LB_NBR_COMMASINFUNCTIONLIST3 = new Option("LB_NBR_COMMASINFUNCTIONLIST3", I, "1");
        public static readonly Option LB_NBR_COMMASINFUNCTIONLIST3_L1 = new Option("LB_NBR_COMMASINFUNCTIONLIST3_L1", I, "1");
        public static readonly Option LB_NBR_COMMASINFUNCTIONLIST_L1 = new Option("LB_NBR_COMMASINFUNCTIONLIST_L1", I, "1");
        public static readonly Option LB_NBR_COMMASINSERTPERLINE = new Option("LB_NBR_COMMASINSERTPERLINE", I, "1");
        public static readonly Option LB_NBR_COMMASPERLINE = new Option("LB_NBR_COMMASPERLINE", I, "1");
        public static readonly Option LB_ONELINESQL = new Option("LB_ONELINESQL", B, "false");
        /// <summary>
        /// LB_PAGEWIDTH is ordinal 190, so its ID is ID0BF (191 is 0xBF). IDs contain hex letters,
        /// not just digits.
        /// </summary>
        public static readonly Option LB_PAGEWIDTH = new Option("LB_PAGEWIDTH", I, "100");
        public static readonly Option LB_STACKANALYTIC = new Option("LB_STACKANALYTIC", B, "false");
        public static readonly Option LB_STACKLISTGROUPBY = new Option("LB_STACKLISTGROUPBY", B, "false");
        public static readonly Option LB_STACKLISTORDERBY = new Option("LB_STACKLISTORDERBY", B, "false");
        public static readonly Option LB_WIDTH_SMALL_CASE = new Option("LB_WIDTH_SMALL_CASE", I, "10");
        public static readonly Option LB_WIDTH_SMALL_SQL = new Option("LB_WIDTH_SMALL_SQL", I, "10");
        public static readonly Option MY_CREATEKEYWORDLIST = new Option("MY_CREATEKEYWORDLIST", S, "");
        public static readonly Option MY_FUNCTIONKEYWORDLIST = new Option("MY_FUNCTIONKEYWORDLIST", S, "");
        public static readonly Option MY_FUNCTIONKEYWORDLIST2 = new Option("MY_FUNCTIONKEYWORDLIST2", S, "");
        public static readonly Option MY_FUNCTIONKEYWORDLIST3 = new Option("MY_FUNCTIONKEYWORDLIST3", S, "");
        /// <summary>
        /// This free-text option defaults to "sql" instead of an empty text.
        /// </summary>
        public static readonly Option MY_VARIABLENAME = new Option("MY_VARIABLENAME", S, "sql");
        public static readonly Option NOFORMATBETWEEN = new Option("NOFORMATBETWEEN", B, "true");
        /// <summary>
        /// The end and start markers are ordinary String options. Their defaults, "NOFORMAT_END"
        /// and "NOFORMAT_START", are plain texts that can be overridden like any other.
        /// </summary>
        public static readonly Option NOFORMATEND = new Option("NOFORMATEND", S, "NOFORMAT_END");
        public static readonly Option NOFORMATSTART = new Option("NOFORMATSTART", S, "NOFORMAT_START");
        public static readonly Option NOFORMATWHOLESQL = new Option("NOFORMATWHOLESQL", B, "false");
        public static readonly Option SP_ALI_ASSIGNMENT = new Option("SP_ALI_ASSIGNMENT", B, "false");
        public static readonly Option SP_ALI_EQUAL = new Option("SP_ALI_EQUAL", B, "false");
        public static readonly Option SP_ALI_MOVE_COMMALEFTONE_PARM = new Option("SP_ALI_MOVE_COMMALEFTONE_PARM", B, "false");
        public static readonly Option SP_ALI_MOVE_COMMALEFTONE_STMT = new Option("SP_ALI_MOVE_COMMALEFTONE_STMT", B, "false");
        public static readonly Option SP_ALI_MOVE_COMMALEFT_PARM = new Option("SP_ALI_MOVE_COMMALEFT_PARM", B, "false");
        public static readonly Option SP_ALI_MOVE_COMMALEFT_STMT = new Option("SP_ALI_MOVE_COMMALEFT_STMT", B, "false");
        public static readonly Option SP_IND_CONDITIONBR = new Option("SP_IND_CONDITIONBR", B, "false");
        public static readonly Option SP_IND_PARMBRACKET = new Option("SP_IND_PARMBRACKET", B, "true");
        public static readonly Option SP_LBA_CLOSECONDITIONBR = new Option("SP_LBA_CLOSECONDITIONBR", B, "false");
        public static readonly Option SP_LBA_CLOSEPARMBRACKET = new Option("SP_LBA_CLOSEPARMBRACKET", B, "true");
        public static readonly Option SP_LBA_COMMA = new Option("SP_LBA_COMMA", B, "true");
        public static readonly Option SP_LBA_COMMA_STATEMENT = new Option("SP_LBA_COMMA_STATEMENT", B, "false");
        public static readonly Option SP_LBA_OPENCONDITIONBR = new Option("SP_LBA_OPENCONDITIONBR", B, "false");
        public static readonly Option SP_LBA_OPENPARMBRACKET = new Option("SP_LBA_OPENPARMBRACKET", B, "true");
        public static readonly Option SP_LBB_CLOSECONDITIONBR = new Option("SP_LBB_CLOSECONDITIONBR", B, "false");
        public static readonly Option SP_LBB_CLOSEPARMBRACKET = new Option("SP_LBB_CLOSEPARMBRACKET", B, "true");
        public static readonly Option SP_LBB_COMMA = new Option("SP_LBB_COMMA", B, "false");
        public static readonly Option SP_LBB_COMMA_STATEMENT = new Option("SP_LBB_COMMA_STATEMENT", B, "false");
        public static readonly Option SP_LBB_HEADER = new Option("SP_LBB_HEADER", B, "false");
        public static readonly Option SP_LBB_OPENCONDITIONBR = new Option("SP_LBB_OPENCONDITIONBR", B, "false");
        public static readonly Option SP_LBB_OPENPARMBRACKET = new Option("SP_LBB_OPENPARMBRACKET", B, "false");
        public static readonly Option SP_LB_NBR_COMMASPERLINE = new Option("SP_LB_NBR_COMMASPERLINE", I, "1");
        /// <summary>
        /// The class is DB and the default is DB.ANYSQL.getGuiText(), that is "Any SQL".
        /// DB.getFromGuiText turns that text back into the DB.ANYSQL instance itself, while a text
        /// that does not match a GUI text exactly yields null. Building this constant forces DB's
        /// static initialization first.
        /// </summary>
        public static readonly Option SRCE_DB = new Option("SRCE_DB", typeof(DB), DB.ANYSQL.getGuiText());
        public static readonly Option SRCE_IS_ENCLOSED = new Option("SRCE_IS_ENCLOSED", B, "false");
        /// <summary>
        /// The default is a single double-quote character. SRCE_QUOTECHAR below defaults to a
        /// single apostrophe.
        /// </summary>
        public static readonly Option SRCE_IS_ENCLOSED_CHAR = new Option("SRCE_IS_ENCLOSED_CHAR", S, "\"");
        public static readonly Option SRCE_QUOTECHAR = new Option("SRCE_QUOTECHAR", S, "'");
        public static readonly Option SRCE_USE_ESCAPECHARACTER = new Option("SRCE_USE_ESCAPECHARACTER", B, "false");
        /// <summary>
        /// This one string holds 15 lower-case type names separated by '#'. Nothing in this class
        /// splits or trims it, so whatever reads it must split on '#' itself.
        /// </summary>
        public static readonly Option VARIABLETYPES = new Option("VARIABLETYPES", S, "bigint#bit#char#datetime#decimal#float#int#integer#nchar#number#numeric#nvarchar#smallint#varchar#varchar2");
        public static readonly Option WHSP_BRACKET = new Option("WHSP_BRACKET", typeof(SpacesBracket), SpacesBracket.NONE.getText());
        /// <summary>
        /// The whitespace options are enum-like, and each default is the text of one constant of
        /// its own type.
        /// </summary>
        public static readonly Option WHSP_COMMA = new Option("WHSP_COMMA", typeof(SpacesComma), SpacesComma.ONEAFTER.getText());
        public static readonly Option WHSP_EQUAL = new Option("WHSP_EQUAL", typeof(SpacesEqual), SpacesEqual.ONEAROUND.getText());
        /// <summary>
        /// WHSP_NONE_SQUARE_BRACKET is the last option before the four CUSTOM-format texts, at
        /// ordinal 236 with ID ID0ED.
        /// </summary>
        public static readonly Option WHSP_NONE_SQUARE_BRACKET = new Option("WHSP_NONE_SQUARE_BRACKET", B, "false");
        // The "My Output Format" texts around the lines of the CUSTOM output language.
        public static readonly Option MY_FIRSTLINEPREFIX = new Option("MY_FIRSTLINEPREFIX", S, "");
        /// <summary>
        /// This is ordinal 238, ID0EE. The four texts come after every other option, so the
        /// ordinals and IDs above them stay unchanged. Placing a new option anywhere higher in the
        /// list would shift the ordinal and ID of every option after it.
        /// </summary>
        public static readonly Option MY_BODYLINEPREFIX = new Option("MY_BODYLINEPREFIX", S, "");
        public static readonly Option MY_BODYLINESUFFIX = new Option("MY_BODYLINESUFFIX", S, "");
        /// <summary>
        /// As the last constant this is ordinal 240, so the list holds 241 options and the highest
        /// ID is ID0F1. ToString("X3") pads to at least three digits and grows to four beyond 4095
        /// (FFF).
        /// </summary>
        public static readonly Option MY_LASTLINESUFFIX = new Option("MY_LASTLINESUFFIX", S, "");

        /// <summary>
        /// This is the text given to the constructor. ToString, getNameFromID and
        /// getOrdinalFromString use it rather than the C# field name, so renaming a field alone
        /// does not change what these lookups match.
        /// </summary>
        private readonly string nameValue;
        /// <summary>
        /// Set once from the registry size at construction, it equals the option's index in
        /// valueList and is the basis of its ID.
        /// </summary>
        private readonly int ordinalValue;
        /// <summary>
        /// This is the type a value is checked against: B, I, S or one of the enum-like classes.
        /// </summary>
        private readonly Type optionClass;
        /// <summary>
        /// Every default is text, whatever the option's type.
        /// </summary>
        private readonly string defaultValue;

        private Option(string name, Type optionClass, string defaultValue)
        {
            nameValue = name;
            // The count is read before Add, so the first option gets 0 and each later one gets the
            // previous count. The ordinal therefore always equals the index in valueList, which
            // getFromOrdinal relies on.
            ordinalValue = valueList.Count;
            this.optionClass = optionClass;
            this.defaultValue = defaultValue;
            // Registration happens in the constructor itself, and since the constructor is
            // private, only the constants declared in this class enter the list.
            valueList.Add(this);
        }

        public int getPos()
        {
            // This returns the same index getFromOrdinal uses, so getFromOrdinal(o.getPos()) gives
            // back o.
            return ordinalValue;
        }

        public string getDefault()
        {
            return defaultValue;
        }

        public Type getOptionClass()
        {
            return optionClass;
        }

        public static Option[] values()
        {
            // ToArray builds a new array on each call, so callers can reorder or overwrite it
            // without touching the registry or any ordinal. The elements are the shared Option
            // instances.
            return valueList.ToArray();
        }

        public static Option getFromOrdinal(int ordinal)
        {
            // A negative ordinal, or one equal to or larger than the count (241), makes the List
            // indexer throw ArgumentOutOfRangeException. This includes the -1 that
            // getOrdinalFromString returns for an unknown name, so callers should check for -1
            // before calling this.
            return valueList[ordinal];
        }

        /// <summary>
        /// The option name for an ID such as "ID00C", or null if no option has that ID.
        /// </summary>
        public static string getNameFromID(string id)
        {
            // The loop is a linear scan that builds one ID string per option until it finds a
            // match, so the cost grows with the number of options.
            foreach (Option o in valueList)
            {
                // ToString("X3") yields upper-case hex padded to three digits, and Equals is an
                // exact, case-sensitive comparison. So "ID00c" or "id00C" find nothing, and a null
                // id returns null because Equals(null) is false.
                if (("ID" + (o.ordinalValue + 1).ToString("X3")).Equals(id))
                {
                    // Only the name is returned. To get the Option, pass this name to
                    // getOrdinalFromString and then to getFromOrdinal.
                    return o.nameValue;
                }
            }
            return null;
        }

        /// <summary>
        /// The ordinal of the option with this name, or -1 if there is none.
        /// </summary>
        public static int getOrdinalFromString(string name)
        {
            foreach (Option o in valueList)
            {
                // String == is exact and case-sensitive, so "srce_db" does not find SRCE_DB, and a
                // null name matches nothing. If two options shared a name, the lower ordinal would
                // win.
                if (o.nameValue == name)
                {
                    return o.ordinalValue;
                }
            }
            // The -1 sentinel is not a valid index for getFromOrdinal.
            return -1;
        }

        public override string ToString()
        {
            // ToString returns the name, so string concatenation and formatting show a text such
            // as "SRCE_DB" and not the type name.
            return nameValue;
        }
    }
}
