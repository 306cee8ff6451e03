/*
 * Tests OptionsApi, the store of formatter options. The tests cover defaults, typed getters and
 * setters, and how invalid text is treated. They also cover the JSON export that table2Json
 * produces and json2Table reads back. json2Table returns "" when every recognised line was
 * applied, and otherwise returns the ID of the value it rejected. The Json helper builds import
 * text with one key and value per line, using the same layout as the export.
 */
using System;
using System.Collections.Generic;
using com.velvotec.api;
using com.velvotec.api.enums;
using com.velvotec.api.enums.gui;
using com.velvotec.api.options;
using Xunit;

namespace VelvoTec.Tests
{
    public class OptionsApiTests
    {
        private static readonly string NL = Environment.NewLine;

        // IDs: ID001 OUTPUT_LANGUAGE, ID098 LBB_FROM, ID0BF LB_PAGEWIDTH
        private static string Json(params string[] keysAndValues)
        {
            // Reads the arguments as key/value pairs, so an odd count would index past the end.
            // Every value is written as a JSON string.
            var lines = new List<string>();
            for (int i = 0; i < keysAndValues.Length; i += 2)
            {
                lines.Add("    \"" + keysAndValues[i] + "\" : \"" + keysAndValues[i + 1] + "\"");
            }
            return "{" + NL + string.Join("," + NL, lines) + NL + "}";
        }

        [Fact]
        public void OptionsHaveDefaultsTypedAccessAndSurviveJsonExportAndImport()
        {
            var a = new OptionsApi();
            Assert.True(a.ist(Option.LBB_FROM) && a.istnot(Option.LBA_FROM));
            Assert.Equal(100, a.getInt(Option.LB_PAGEWIDTH));
            Assert.Equal(3, a.getSpacesPerLvl());
            Assert.True(a.ist(CaseKeyword.UPPER) && a.ist(SpacesComma.ONEAFTER) && a.ist(FormatLanguage.SQL) && a.ist(DB.ANYSQL));

            a.set(Option.LBB_FROM, false);
            a.setInt(Option.LB_PAGEWIDTH, "80");
            a.set(CaseKeyword.LOWER);
            a.set(DB.ORACLE);
            a.set(Option.SRCE_QUOTECHAR, "\"");
            var b = new OptionsApi();
            // b gets a non-default value first. The equal value lists afterwards show that
            // importing a's export replaces every option in b, not only the ones a changed.
            b.set(Option.MY_LASTLINESUFFIX, "x");
            Assert.Equal("", b.json2Table(a.table2Json()));
            Assert.Equal(a.getValuesList(), b.getValuesList());
            Assert.True(b.istnot(Option.LBB_FROM) && b.ist(CaseKeyword.LOWER) && b.ist(DB.ORACLE));
            Assert.Equal("\"", b.get(Option.SRCE_QUOTECHAR));

            var c = new OptionsApi();
            // "wide" is not a number, so LB_PAGEWIDTH keeps its default of 100 and its ID is
            // returned. The other lines are still applied. An output-format name that is not built
            // in selects CUSTOM.
            Assert.Equal("ID0BF", c.json2Table(Json("ID001", "My Output Format", "ID098", "false", "ID0BF", "wide")));
            Assert.True(c.ist(FormatLanguage.CUSTOM) && c.istnot(Option.LBB_FROM));
            Assert.Equal(100, c.getInt(Option.LB_PAGEWIDTH));
        }

        [Fact]
        public void BooleanOptionsCountOnlyAnExplicitTrueOrFalse()
        {
            var api = new OptionsApi();
            // Blanks and letter case around "true" are ignored. A text like "null" counts as
            // neither true nor false.
            api.set(Option.LBA_AND, " True ");
            Assert.True(api.ist(Option.LBA_AND));
            api.set(Option.LBA_AND, "null");
            Assert.False(api.ist(Option.LBA_AND) || api.istnot(Option.LBA_AND));
            // With several options, ist holds only if all of them are true.
            Assert.True(api.ist(Option.LBA_AND, Option.LBB_FROM));
            Assert.False(api.ist(Option.LBA_AND, Option.LBA_FROM));
            api.set(Option.LBA_AND, false);
            Assert.Equal("False", api.get(Option.LBA_AND));
            Assert.True(api.istnot(Option.LBA_AND));
        }

        [Fact]
        public void IntegerSettersNormaliseClampAndRejectText()
        {
            var api = new OptionsApi();
            // "007" is stored in its normalised form, "7".
            api.setInt(Option.LB_PAGEWIDTH, "007");
            Assert.Equal("7", api.get(Option.LB_PAGEWIDTH));
            // The limit setters clamp the value: 250 becomes 200, and -3 becomes 0.
            api.setIntMaxLimit(Option.LB_PAGEWIDTH, "250", 200);
            Assert.Equal(200, api.getInt(Option.LB_PAGEWIDTH));
            api.setIntMinLimit(Option.LB_PAGEWIDTH, "-3", 0);
            Assert.Equal(0, api.getInt(Option.LB_PAGEWIDTH));

            Assert.Throws<NotSupportedException>(() => api.setInt(Option.LB_PAGEWIDTH, "wide"));
            Assert.Throws<NotSupportedException>(() => api.setIntMaxLimit(Option.LB_PAGEWIDTH, "wide", 1));
            Assert.Throws<NotSupportedException>(() => api.setIntMinLimit(Option.LB_PAGEWIDTH, "wide", 1));
            // The rejected texts threw before storing anything, so the last good value, "0", is
            // still there.
            Assert.Equal("0", api.get(Option.LB_PAGEWIDTH));
            Assert.Throws<NotSupportedException>(() => api.getInt(Option.MY_VARIABLENAME));
        }

        [Fact]
        public void EmptyTextAndSetDefaultRestoreTheDefault()
        {
            var api = new OptionsApi();
            api.set(Option.LB_PAGEWIDTH, 80);
            // Setting empty text restores the default width of 100.
            api.set(Option.LB_PAGEWIDTH, "");
            Assert.Equal(100, api.getInt(Option.LB_PAGEWIDTH));
            api.set(CaseKeyword.LOWER);
            api.setDefault(Option.CASE_KEYWORDS);
            Assert.True(api.ist(CaseKeyword.UPPER));
        }

        [Fact]
        public void DatabaseChecksAreFalseForNull()
        {
            var api = new OptionsApi();
            // A null database makes both ist and istnot false, rather than one being the negation
            // of the other.
            Assert.False(api.ist((DB)null) || api.istnot((DB)null));
            api.set(DB.SQLSERVER);
            Assert.Same(DB.SQLSERVER, api.getDb());
            Assert.True(api.istnot(DB.ORACLE));
        }

        [Fact]
        public void OutputLanguageTextsGetTheVariableNameAndLineBreaks()
        {
            var api = new OptionsApi();
            // The default output language, SQL, adds no start text.
            Assert.Equal("", api.getSqlStart());
            api.set(FormatLanguage.VBSTRING5);
            api.set(Option.MY_VARIABLENAME, "q");
            api.set(Option.LBB_LASTLINESUFFIX, true);
            // Uses the variable name q in the start and line texts. Line ends carry vbCrLf and a
            // line break, and the VB end text stays empty, while CUSTOM ends with a line break.
            Assert.Equal("q = \"\"" + NL, api.getSqlStart());
            Assert.Equal("q = q & \"", api.getSqlLineStart());
            Assert.Equal("\" & vbCrLf" + NL, api.getSqlLineEnd());
            Assert.Equal("", api.getSqlEnd());
            api.set(FormatLanguage.CUSTOM);
            Assert.Equal(NL, api.getSqlEnd());
        }

        [Fact]
        public void JsonImportTakesLowerCaseIdsAndEmptyValuesAndSkipsUnknownAndInvalidLines()
        {
            var api = new OptionsApi();
            // Lower-case IDs are accepted. Neither the unknown key nor the CASE_KEYWORDS line is
            // reported or applied, so the keyword case stays UPPER.
            Assert.Equal("", api.json2Table(Json("iD0bf", "80", "NO_SUCH_OPTION", "true", "CASE_KEYWORDS", "MIXED")));
            Assert.Equal(80, api.getInt(Option.LB_PAGEWIDTH));
            Assert.True(api.ist(CaseKeyword.UPPER));

            api.set(Option.MY_VARIABLENAME, "q");
            // An empty imported value is kept as empty text, rather than restoring a default as
            // the page-width setter did above.
            api.json2Table("{" + NL + "\"MY_VARIABLENAME\":\"\"" + NL + "}");
            Assert.Equal("", api.get(Option.MY_VARIABLENAME));
        }
    }
}
