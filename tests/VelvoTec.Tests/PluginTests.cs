/*
 * Runs the built plug-in inside NppStandIn.exe under mono as a separate process and checks what
 * that process prints. The printout holds the registered commands, each document's text after the
 * actions, per-byte styles and indicators, fold levels, editor settings, closed dialogs and, last,
 * the config file. Run prepares a throwaway config folder and documents, passes the actions in
 * order and returns the output. Section, Doc, Settings and Styling cut that output apart with
 * regular expressions. Expected values come from the library formatter set up as the plug-in sets
 * it (Formatter), not from fixed text.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using com.velvotec.api;
using com.velvotec.api.options;
using TellaLin;
using Xunit;

namespace VelvoTec.Tests
{
    /// <summary>
    /// The plug-in's jobs in the Notepad++ stand-in (stubs/NppStandIn), which loads the built plug-in as
    /// Notepad++ does; each run gets a returning user's config folder (currentVersion names this release).
    /// </summary>
    public class PluginTests
    {
        /// <summary>
        /// The test output folder. The plug-in dll is loaded from here, and Run finds
        /// NppStandIn.exe by substituting the project path within it.
        /// </summary>
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Written as currentVersion so each run counts as a returning user's; the dock caption and
        /// About text are also expected to carry it.
        /// </summary>
        private static readonly string Version = typeof(frmMyDlg).Assembly.GetName().Version.ToString();
        /// <summary>
        /// Selections and styles count bytes. In Commented the line "-- ä\n" takes 6 bytes (ä is
        /// two in UTF-8) and this line without its \n takes 35, hence the selection 6:41.
        /// </summary>
        private const string Sql = "select a,b from t where a=1 and b=2\n";
        /// <summary>Sql between two comment lines; its query line without the line end is the selection 6:41.</summary>
        private const string Commented = "-- ä\n" + Sql + "-- ö\n";
        /// <summary>
        /// Code page 28591 is ISO-8859-1. It writes the ANSI documents and reads the process output
        /// in ANSI runs, so every character here stays one byte.
        /// </summary>
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        /// <summary>Runs the stand-in on the files with the ini lines (and a stored work profile) in a new config folder; returns its output.</summary>
        private static string Run(string ini, string[] files, params string[] args) => Run(ini, null, false, files, args);

        private static string Run(string ini, string profile, string[] files, params string[] args) => Run(ini, profile, false, files, args);

        /// <summary>With ansi the files are ANSI documents in Latin-1 and the stand-in runs in a Latin-1 locale made by localedef (Encoding.Default is then Windows-1252, as on Windows).</summary>
        private static string Run(string ini, string profile, bool ansi, string[] files, params string[] args)
        {
            // A fresh random temp folder per run holds the VelvoTec config subfolder, the
            // documents and, in ANSI runs, the compiled locale. It is deleted once the output has
            // been read.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(dir, "VelvoTec"));
            // The cfg always begins with the section header and currentVersion. The ini argument
            // is appended as further key=value lines, which is how tests turn settings off or pick
            // a colour mode.
            File.WriteAllText(Path.Combine(dir, "VelvoTec", "velvotecgui.cfg"), "[VelvoTec]\ncurrentVersion=" + Version + "\n" + ini);
            if (profile != null)
                File.WriteAllText(Path.Combine(dir, "VelvoTec", "profile1_work.json"), profile);
            // Documents are named by letter from a, so three files give a.sql, b.sql and c.sql.
            // They are passed to the process in that order.
            string[] paths = files.Select((f, i) => Path.Combine(dir, (char)('a' + i) + ".sql")).ToArray();
            for (int i = 0; i < files.Length; i++)
                File.WriteAllText(paths[i], files[i], ansi ? Latin1 : new UTF8Encoding(false));
            // localedef compiles an ISO-8859-1 locale into the run folder. The test fails unless
            // it finishes within 60 s with exit code 0.
            if (ansi)
                using (Process localedef = Process.Start("localedef", "-i en_US -f ISO-8859-1 \"" + Path.Combine(dir, "en_US.ISO-8859-1") + "\""))
                    Assert.True(localedef.WaitForExit(60000) && localedef.ExitCode == 0);
            // NppStandIn.exe is expected under stubs/NppStandIn at the same relative output path
            // that this project has under tests/VelvoTec.Tests.
            string exe = Path.Combine(Bin.Replace(Path.Combine("tests", "VelvoTec.Tests"), Path.Combine("stubs", "NppStandIn")), "NppStandIn.exe");
            // The arguments are the plug-in dll, the config folder, a 300 ms close delay, and each
            // document path, preceded by --ansi in ANSI runs. After them come the test's own
            // actions (--select, --run, --click, --activate, --styles), kept in the order given.
            var arguments = new[] { exe, "--plugin", Path.Combine(Bin, "VelvoTec.dll"), "--config", dir, "--close-after-ms", "300" }.Concat(paths.SelectMany(p => ansi ? new[] { "--ansi", p } : new[] { p })).Concat(args);
            // Every argument is wrapped in double quotes, so temp paths containing spaces stay
            // single arguments.
            var start = new ProcessStartInfo("mono", string.Join(" ", arguments.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = ansi ? Latin1 : Encoding.UTF8,
            };
            if (ansi)
            {
                // LOCPATH points the C library at the locale compiled above, and LC_ALL selects
                // that locale for the process.
                start.EnvironmentVariables["LOCPATH"] = dir;
                start.EnvironmentVariables["LC_ALL"] = "en_US.ISO-8859-1";
            }
            using (Process process = Process.Start(start))
            {
                // Standard output is read asynchronously before waiting. This keeps the child from
                // blocking on a full pipe while the test waits for it to exit.
                var output = process.StandardOutput.ReadToEndAsync();
                Assert.True(process.WaitForExit(60000));
                // The cfg is read after the process exits and appended after a "--- ini:" marker,
                // so tests can check what the plug-in wrote back. Section's pattern stops at this
                // marker.
                string result = output.Result + "--- ini:\n" + File.ReadAllText(Path.Combine(dir, "VelvoTec", "velvotecgui.cfg"));
                Directory.Delete(dir, true);
                return result;
            }
        }

        /// <summary>The library's formatter, with the options the plug-in adds (COLOR_SQL, SQL output unless the profile generates code).</summary>
        internal static SQLFormatterNpp Formatter(string sql, FormatLanguage language = null, Option off = null)
        {
            // Starts from a new OptionsApi rather than a stored profile. off turns one option
            // false, and a null language means SQL.
            var options = new OptionsApi();
            options.set(Option.COLOR_SQL, true);
            options.set(language ?? FormatLanguage.SQL);
            if (off != null)
                options.set(off, false);
            var formatter = new SQLFormatterNpp(options);
            formatter.formatSQLNpp(sql, false);
            return formatter;
        }

        /// <summary>
        /// The added \n stands for the line end the document keeps after the formatted text.
        /// </summary>
        private static string Formatted(string sql, Option off = null) => Formatter(sql, null, off).getFormattedSQLinString() + "\n";

        /// <summary>Commented as the panel formats it with the selection START:END: with none (0:0) the whole document, else only the query line.</summary>
        private static string Reformatted(string selection) => selection == "0:0" ? Formatted(Commented)
            : "-- ä\n" + Formatter(Sql.TrimEnd('\n')).getFormattedSQLinString() + "\n-- ö\n";

        /// <summary>What is printed for document n (1 = first), from its header line on.</summary>
        private static string Section(string output, int n) => Regex.Match(output, "=== " + n + ": .*?\n(?==== |--- ini)", RegexOptions.Singleline).Value;

        /// <summary>The text of document n, ending with the line end that the print adds if missing.</summary>
        private static string Doc(string output, int n) => Regex.Match(Section(output, n), "^[^\n]*\n(.*?\n)(--- settings|$)", RegexOptions.Singleline).Groups[1].Value;

        /// <summary>
        /// Returns the rest of document n's "--- settings: " line, such as a trailing "4001=7" in
        /// the colour tests. It is empty when the section has no such line.
        /// </summary>
        private static string Settings(string output, int n) => Regex.Match(Section(output, n), "--- settings: ([^\n]*)").Groups[1].Value;

        /// <summary>For each byte of document 1: its style, "s" if indicator 5 is set on it, "b" if indicator 6.</summary>
        private static string[] Styling(string output, int length)
        {
            // One entry per byte. Any byte that no printed style range covers stays null and so
            // cannot equal ExpectedStyling's "0".
            string[] bytes = new string[length];
            string section = Section(output, 1);
            // Each range reads start-end=style with an exclusive end, so "0-6=6" sets bytes 0 to 5
            // to "6".
            foreach (Match line in Regex.Matches(section, "^line [^\n]* styles ([^\n]*)", RegexOptions.Multiline))
                foreach (Match m in Regex.Matches(line.Groups[1].Value, @"(\d+)-(\d+)=(\d+)"))
                    for (int i = int.Parse(m.Groups[1].Value); i < int.Parse(m.Groups[2].Value); i++)
                        bytes[i] = m.Groups[3].Value;
            // Indicator marks are appended after the style: style 6 with indicator 5 reads "6s",
            // and with both indicators "6sb". This is the same order ExpectedStyling builds.
            foreach (var (indicator, mark) in new[] { (5, "s"), (6, "b") })
                foreach (Match m in Regex.Matches(Regex.Match(section, "indicator " + indicator + ": ([^\n]*)").Groups[1].Value, @"(\d+)-(\d+)"))
                    for (int i = int.Parse(m.Groups[1].Value); i < int.Parse(m.Groups[2].Value); i++)
                        bytes[i] += mark;
            return bytes;
        }

        /// <summary>
        /// The styling of a document of length bytes with the formatted text at offset: each token in its colour
        /// group's style, indicator 5 on added spaces, 6 on the last byte of an added line break; 0 elsewhere (bytes in UTF-8 unless given).
        /// </summary>
        private static string[] ExpectedStyling(SQLFormatterNpp formatter, int offset, int length, Encoding encoding = null)
        {
            // Bytes before offset and after the formatted text stay "0". Tokens are laid end to
            // end from offset, so their texts must add up to the formatted text.
            string[] bytes = Enumerable.Repeat("0", length).ToArray();
            int pos = offset;
            foreach (NppToken token in formatter.getNppTokenList().getTokenList())
            {
                // A token's width is its byte count in the document's encoding. "größe" covers 7
                // bytes in UTF-8 but 5 in Latin-1.
                int end = pos + (encoding ?? Encoding.UTF8).GetByteCount(token.getText());
                for (int i = pos; i < end; i++)
                    bytes[i] = token.getColor() + (token.isAddedAlignmnetSpaces() || token.isAddedIndentSpaces() ? "s" : "");
                if (token.isAddedLinebreak())
                    bytes[end - 1] += "b";
                pos = end;
            }
            return bytes;
        }

        [Fact]
        public void LoadsWithThreeCommandsShortcutAndToolbarIcon()
        {
            // No documents and an empty ini, so only the startup lines are printed before the cfg.
            string output = Run("", new string[0]);

            Assert.StartsWith("plugin: VelvoTec, unicode True\n" +
                "command 22000: Format Selected SQL  Alt+Shift+F\ncommand 22001: Show Formatting Options\ncommand 22002: About\n" +
                "toolbar icon: Show Formatting Options\n", output);
        }

        [Fact]
        public void FormatsWholeUtf8DocumentWithStylesIndicatorsAndFolds()
        {
            string sql = "select 'äöü' as größe, b from täb where x in (select y from u where z='€') -- ünïcode\n";
            SQLFormatterNpp formatter = Formatter(sql);
            // Styles are printed per byte, and this text has multi-byte characters such as ä and
            // €, so the length is counted in UTF-8 bytes.
            int length = Encoding.UTF8.GetByteCount(formatter.getFormattedSQLinString());

            string output = Run("", new[] { sql }, "--run", "Format Selected SQL", "--styles");

            Assert.Equal(Formatted(sql), Doc(output, 1));
            Assert.Equal(ExpectedStyling(formatter, 0, length), Styling(output, length));
            // The trailing space makes each markers value match in full rather than as the start
            // of a longer hex number.
            Assert.Contains("line 0: fold 0x201C markers 0x0 ", output);
            Assert.Contains("line 1: fold 0x1F markers 0x20000000 ", output);
            Assert.Contains("line 3: fold 0x1C markers 0x20000000 ", output);
            // The subquery's SELECT (indent 6) folds its deeper column line (indent 9).
            Assert.Contains("line 5: fold 0x2022 markers 0x0 ", output);
            Assert.Contains("line 6: fold 0x25 markers 0x20000000 ", output);
        }

        [Fact]
        public void FormatsAnsiDocumentWithStylesAndIndicatorsOnItsBytes()
        {
            string sql = "select 'café' as naïve, b from t where x='à' -- résumé\n";
            SQLFormatterNpp formatter = Formatter(sql);
            // Every character of this SQL is one Latin-1 byte, so the string length is also the
            // byte count.
            int length = formatter.getFormattedSQLinString().Length;

            // With ansi set to true, the document is written in Latin-1 and the process runs in
            // the compiled Latin-1 locale.
            string output = Run("", null, true, new[] { sql }, "--run", "Format Selected SQL", "--styles");

            Assert.Equal(Formatted(sql), Doc(output, 1));
            Assert.Equal(ExpectedStyling(formatter, 0, length, Latin1), Styling(output, length));
        }

        [Theory]
        [InlineData("", "6:23", true)]
        [InlineData("formatSelectedCode.Checked=0\n", "6:23", false)]
        [InlineData("formatDocumentWhenNothingSelected.Checked=0\n", "0:0", false)]
        public void FormatsSelectionOrWholeDocumentAsTheIniAllows(string ini, string selection, bool formatted)
        {
            // "-- ä\n" is 6 UTF-8 bytes and "select a,b from t" is 17, so 6:23 selects exactly the
            // query line, while 0:0 selects nothing.
            string sql = "-- ä\nselect a,b from t\n";
            SQLFormatterNpp formatter = Formatter("select a,b from t");
            // The result when formatting is allowed: the comment line is kept, and the query is
            // replaced by its formatted text plus its line end.
            string text = "-- ä\n" + formatter.getFormattedSQLinString() + "\n";

            string output = Run(ini, new[] { sql }, "--select", selection, "--run", "Format Selected SQL", "--styles");

            // Only the first row, with an empty ini and a selection, expects formatting. Each
            // other row turns off the setting its selection case needs, and the document must come
            // back unchanged.
            Assert.Equal(formatted ? text : sql, Doc(output, 1));
            if (formatted)
            {
                // Styles start at offset 6, after the comment line, whose bytes stay "0".
                Assert.Equal(ExpectedStyling(formatter, 6, Encoding.UTF8.GetByteCount(text)), Styling(output, Encoding.UTF8.GetByteCount(text)));
                Assert.Contains("line 1: fold 0x201C markers 0x0 ", output);
                Assert.Contains("line 5: fold 0x400 markers 0x0 ", output);
            }
        }

        [Theory]
        [InlineData("colourVelvoTecradioButton", 120, "0")]
        [InlineData("colourSQLradioButton", 17, "7")]
        [InlineData("colourKeepradioButton", 17, "")]
        public void ColourModeFromIniSetsLanguageAndLexerAndOnlyVelvoTecStyles(string mode, int language, string lexer)
        {
            // The colour mode is chosen through the radio button's Checked line in the ini,
            // without opening the panel.
            string output = Run(mode + ".Checked=1\n", new[] { Sql }, "--run", "Format Selected SQL", "--styles");

            Assert.Equal(Formatted(Sql), Doc(output, 1));
            Assert.Contains("language " + language + ",", Section(output, 1));
            // Regex returns an empty group when there is no 4001 entry, so the
            // colourKeepradioButton row expects no such setting at all.
            Assert.Equal(lexer, Regex.Match(Settings(output, 1), "4001=(\\d+)").Groups[1].Value);
            // The range "0-6=6" must appear only in the row whose language is 120.
            Assert.Equal(language == 120, output.Contains("styles 0-6=6 "));
        }

        [Fact]
        public void ColourMenuChoiceIsKeptInIniAndReappliedWhenAFormattedTabIsActivated()
        {
            // The actions run in this order: format document 1, open the panel, activate 2, pick
            // the menu colour, then activate 3 and 1 before printing styles. Document 3 is never
            // formatted, so it keeps its text and must get only 2036=4 as settings.
            string output = Run("", new[] { Sql, Sql, Sql }, "--run", "Format Selected SQL", "--run", "Show Formatting Options",
                "--activate", "2", "--click", "colorNotepadSQLToolStripMenuItem", "--activate", "3", "--activate", "1", "--styles");

            Assert.Contains("language 17,", Section(output, 1));
            Assert.EndsWith(" 4001=7", Settings(output, 1));
            Assert.Equal(Formatted(Sql), Doc(output, 2));
            Assert.EndsWith(" 4001=7", Settings(output, 2));
            Assert.Equal(Sql, Doc(output, 3));
            Assert.Contains("language 17,", Section(output, 3));
            Assert.Equal("2036=4", Settings(output, 3));
            // The menu choice is also written to the cfg that follows "--- ini:".
            Assert.Contains("colourVelvoTecradioButton.Checked=0", output);
            Assert.Contains("colourSQLradioButton.Checked=1", output);
        }

        [Theory]
        [InlineData("0:0")]
        [InlineData("6:41")]
        public void ShowFormattingOptionsDocksThePanelWhoseFormatButtonReformats(string selection)
        {
            // The panel opens before the selection is made, so the formatSQLButton click works on
            // the selection current at that moment.
            string output = Run("", new[] { Commented }, "--run", "Show Formatting Options", "--select", selection, "--click", "formatSQLButton");

            Assert.Contains("dock: VelvoTec " + Version + " -  Parser: 6.25.09.28 (Please do not use in Floating Mode) [VelvoTec]\n", output);
            Assert.Equal(Reformatted(selection), Doc(output, 1));
        }

        [Theory]
        [InlineData("", true)]
        [InlineData("livePreviewONcheckBox.Checked=0\n", false)]
        public void ChangedOptionReformatsOnlyWithLivePreview(string ini, bool reformatted)
        {
            // Clicking lba_SELECT leaves that option off. With live preview, which is on under an
            // empty ini, the document is reformatted that way; with it off, the text stays as
            // loaded.
            string output = Run(ini, new[] { Sql }, "--run", "Show Formatting Options", "--click", "lba_SELECT");

            Assert.Equal(reformatted ? Formatted(Sql, Option.LBA_SELECT) : Sql, Doc(output, 1));
        }

        [Fact]
        public void PanelUndoTakesBackTheFormatting()
        {
            // Undo after a format must give back the exact unformatted text.
            string output = Run("", new[] { Sql }, "--run", "Format Selected SQL", "--run", "Show Formatting Options", "--click", "undoButton1");

            Assert.Equal(Sql, Doc(output, 1));
        }

        [Fact]
        public void SimulateGenerateShowsTheGeneratedCodeAndLeavesTheDocument()
        {
            // The stored work profile sets OUTPUT_LANGUAGE to VBSTRING5. The generated code shows
            // up in the closed dialog's printout, while the document itself stays unchanged.
            string output = Run("", "{\"OUTPUT_LANGUAGE\" : \"VBSTRING5\"}", new[] { Sql }, "--run", "Show Formatting Options", "--click", "simulationbutton");

            Assert.Contains("closed: Generated Code ShowGeneratedCode\n" + Formatter(Sql, FormatLanguage.VBSTRING5).getFormattedSQLinString() + "\n", output);
            Assert.Equal(Sql, Doc(output, 1));
        }

        [Fact]
        public void AboutShowsTheRelease()
        {
            string output = Run("", new[] { Sql }, "--run", "About");

            Assert.Contains("closed: VelvoTec MessageBoxForm\nVelvoTec " + Version + " -  Parser: 6.25.09.28\n", output);
        }
    }
}
