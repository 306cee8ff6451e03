/*
 * Runs SQL through SQLFormatter and compares the output with exact expected text. The comparisons
 * cover clause breaks, indentation and alignment, and how option changes alter them. Each Format
 * call builds a fresh OptionsApi, applies the test's settings, and formats once, so no settings
 * leak from one test to the next. Other tests check the editor token list instead of the text.
 * They check that the tokens join back into the formatted string and carry the right colour groups
 * and added-space flags. One test runs across every database dialect.
 */
using System;
using System.Linq;
using com.velvotec.api;
using com.velvotec.api.enums;
using com.velvotec.api.enums.gui;
using com.velvotec.api.options;
using TellaLin;
using Xunit;

namespace VelvoTec.Tests
{
    public class FormatterTests
    {
        /// <summary>
        /// The formatter ends its output lines with Environment.NewLine, so expected texts are
        /// joined with it. Input SQL uses bare "\n" because it is only tokenised.
        /// </summary>
        private static readonly string NL = Environment.NewLine;

        /// <summary>
        /// Adds no line break after the last line. Where the output must end with a line break, the
        /// expected text passes "" as its final element.
        /// </summary>
        private static string Lines(params string[] lines)
        {
            return string.Join(NL, lines);
        }

        /// <summary>
        /// The options are set before the SQLFormatter is built from them. Passing no setOptions
        /// formats with the defaults only.
        /// </summary>
        private static string Format(string sql, Action<OptionsApi> setOptions = null)
        {
            var options = new OptionsApi();
            setOptions?.Invoke(options);
            var formatter = new SQLFormatter(options);
            formatter.formatSQL(sql);
            return formatter.getFormattedSQLinString();
        }

        /// <summary>
        /// A T-SQL procedure with @ variables and separate BEGIN/END blocks under IF, ELSE and
        /// WHILE. It is reused by the dialect loop and the SQL Server procedure test.
        /// </summary>
        private const string SqlServerProcedure =
            "create procedure p_test (@id int, @name varchar(20)) as\nbegin\ndeclare @cnt int;\nset @cnt = 0;\n" +
            "if @id > 0\nbegin\nselect @cnt = count(*) from emp where id = @id;\nend\nelse\nbegin\nset @cnt = -1;\nend\n" +
            "while @cnt < 10\nbegin\nset @cnt = @cnt + 1;\nend\nend\n";

        [Fact]
        public void FormatsSelectWithJoinsConditionsCaseSubqueryAndUnion()
        {
            // Puts a CASE, an inner and a left join, a bracketed OR, an IN subquery and a UNION,
            // which follows a line break, into a single input.
            string sql = "select a.id, b.name, case when a.x > 1 then 'big' else 'small' end as size from tab1 a "
                + "inner join tab2 b on a.id = b.id left join tab3 c on c.id = a.id where a.x = 1 and (b.y = 2 or b.z = 3) "
                + "and a.id in (select id from tab4) group by a.id, b.name order by a.id\nunion\nselect 1, 'x', 'y' from dual;";

            // The closing bracket of the IN subquery returns to the indent of the AND that opened
            // it. OR stays inside the bracket at the AND indent rather than going deeper. "INNER
            // JOIN tab2 b " is 18 characters long, so the LEFT JOIN line gets two blanks to bring
            // its ON to column 18 as well.
            Assert.Equal(Lines(
                "SELECT",
                "   a.id,",
                "   b.name,",
                "   CASE",
                "      WHEN a.x > 1 THEN 'big'",
                "      ELSE 'small'",
                "   END AS size",
                "FROM tab1 a",
                "INNER JOIN tab2 b ON a.id = b.id",
                "LEFT JOIN tab3 c  ON c.id = a.id",
                "WHERE a.x = 1",
                "   AND (b.y = 2",
                "   OR b.z = 3)",
                "   AND a.id IN (",
                "      SELECT",
                "         id",
                "      FROM tab4",
                "   )",
                "GROUP BY a.id, b.name",
                "ORDER BY a.id",
                "UNION",
                "SELECT",
                "   1,",
                "   'x',",
                "   'y'",
                "FROM dual;"), Format(sql));
        }

        [Fact]
        public void ExtractsEnclosedSqlAndGeneratesItAsProgramLines()
        {
            // The SQL sits inside a double-quoted program string. SRCE_IS_ENCLOSED makes the
            // formatter take only the text between the quotes.
            string code = "sql = \"select a, b from t where x = 1\"";

            // Each formatted line becomes one VB concatenation that ends in vbCrLf. The final ""
            // shows that the generated block ends with a line break.
            Assert.Equal(Lines(
                "sql = \"\"",
                "sql = sql & \"SELECT\" & vbCrLf",
                "sql = sql & \"   a,\" & vbCrLf",
                "sql = sql & \"   b\" & vbCrLf",
                "sql = sql & \"FROM t\" & vbCrLf",
                "sql = sql & \"WHERE x = 1\" & vbCrLf",
                ""), Format(code, o =>
                {
                    o.set(Option.SRCE_IS_ENCLOSED, true);
                    o.set(Option.EDIT_GENERATE_CODE, true);
                    o.set(FormatLanguage.VBSTRING5);
                }));
        }

        [Fact]
        public void EditorTokensConcatenateToTheFormattedSqlWithColoursAndFlags()
        {
            // The returned formatter has already formatted the text, because its formatted string
            // and token list are read straight away.
            var formatter = PluginTests.Formatter("select a as x, -- note\n b from t1 inner join t2 b on a = b left join t3 c on c = a where a = 'lit'");
            var tokens = formatter.getNppTokenList().getTokenList();

            // Joining the token texts gives exactly the formatted string. This means every
            // inserted line break, indent and blank is a token of its own.
            Assert.Equal(formatter.getFormattedSQLinString(), string.Concat(tokens.Select(t => t.getText())));
            // First throws if no token has that text, so each lookup also asserts that the token
            // exists.
            Func<string, NppToken> first = text => tokens.First(t => t.getText() == text);
            Assert.Equal(TokenColorGroup.MASTERKEYWORD_06.getOrdinal(), first("SELECT").getColor());
            Assert.Equal(TokenColorGroup.STRUCTUREKEYWORD_08.getOrdinal(), first("FROM").getColor());
            Assert.Equal(TokenColorGroup.RESERVEDWORD_02.getOrdinal(), first("AS").getColor());
            // The word inside the "--" comment is its own token and takes the line-comment colour,
            // not the colour of a name.
            Assert.Equal(TokenColorGroup.LINECOMMENT_03.getOrdinal(), first("note").getColor());
            Assert.Equal(TokenColorGroup.GROUPLITERAL_07.getOrdinal(), first("'lit'").getColor());
            Assert.True(first(NL).isAddedLinebreak() && first("   ").isAddedIndentSpaces());
            // "LEFT JOIN t3 c  ON": the second blank lines ON up with the ON of the line above.
            Assert.True(first("  ").isAddedAlignmnetSpaces());
            // No single-blank token is ever flagged as added, so flags mark only the breaks,
            // indents and alignment padding that the formatter inserts.
            Assert.DoesNotContain(tokens, t => t.getText() == " " && (t.isAddedAlignmnetSpaces() || t.isAddedIndentSpaces() || t.isAddedLinebreak()));
        }

        [Fact]
        public void TheLastTokenTakesTheRulesAndColoursOfTheOthers()
        {
            // The line break before "t" is the last whitespace in the input. The final token still
            // follows the FROM rule and stays on the FROM line.
            Assert.Equal(Lines("SELECT", "   a", "FROM t"), Format("select a from\nt"));
            // The comment is the very last token and contains non-ASCII letters, yet it still gets
            // the line-comment colour.
            var tokens = PluginTests.Formatter("select a from t -- ünïcode").getNppTokenList().getTokenList();
            Assert.Equal(TokenColorGroup.LINECOMMENT_03.getOrdinal(), tokens.Last().getColor());
        }

        [Fact]
        public void CaseInABracketAlignsItsBranchesAndEndToCase()
        {
            // Inside the bracket, CASE starts at column 4, so its WHEN is indented one level
            // further to column 7. END goes back to column 4, under CASE.
            Assert.Equal(Lines("SELECT", "   (CASE", "       WHEN a = 1 THEN 2", "    END) AS x", "FROM t"),
                Format("select (case when a = 1 then 2 end) as x from t"));
        }

        [Fact]
        public void InsertUpdateDeleteAndMergeBreakAtTheirClauses()
        {
            string sql = "insert into t1 (a, b, c) values (1, 'x', 3);\nupdate t1 set a = 1, b = 2 where c = 3;\n"
                + "delete from t1 where a = 1 and b = 2;\nmerge into t1 using t2 on (t1.id = t2.id) when matched then "
                + "update set t1.a = t2.a when not matched then insert (id, a) values (t2.id, t2.a);";

            // DELETE breaks before its FROM. In MERGE, each WHEN branch puts THEN and the DML that
            // follows one level deeper.
            Assert.Equal(Lines(
                "INSERT INTO t1 (a, b, c)",
                "VALUES (1, 'x', 3);",
                "UPDATE t1",
                "SET a = 1,",
                "   b = 2",
                "WHERE c = 3;",
                "DELETE",
                "FROM t1",
                "WHERE a = 1",
                "   AND b = 2;",
                "MERGE INTO t1",
                "USING t2",
                "ON (t1.id = t2.id)",
                "WHEN MATCHED",
                "   THEN",
                "   UPDATE",
                "   SET t1.a = t2.a",
                "WHEN NOT MATCHED",
                "   THEN",
                "   INSERT (id, a)",
                "   VALUES (t2.id, t2.a);"), Format(sql));
        }

        [Fact]
        public void CreateTableListsItsColumnsAndCreateViewBreaksAtAs()
        {
            string sql = "create table emp (id int not null, name varchar(20), salary decimal(10,2), primary key (id));\n"
                + "create view v_emp as select id, name from emp where salary > 1000;";

            // The column list gets one column per line, and its closing bracket sits alone on the
            // last line. The comma inside DECIMAL(10,2) gets the single blank after it. The view
            // breaks before AS and then formats its SELECT as usual.
            Assert.Equal(Lines(
                "CREATE TABLE emp (",
                "   id INT NOT NULL,",
                "   name VARCHAR(20),",
                "   salary DECIMAL(10, 2),",
                "   PRIMARY KEY (id)",
                ");",
                "CREATE VIEW v_emp",
                "AS",
                "SELECT",
                "   id,",
                "   name",
                "FROM emp",
                "WHERE salary > 1000;"), Format(sql));
            // Only the trigger header is compared. The trailing "" makes the prefix include the
            // line break after "ON emp".
            Assert.StartsWith(Lines("CREATE TRIGGER trg1", "NO CASCADE BEFORE INSERT", "ON emp", ""),
                Format("create trigger trg1 no cascade before insert on emp for each row mode db2sql set n.x = 1", o => o.set(DB.DB2)));
        }

        [Fact]
        public void StoredProcedureBlocksIndentByTheirStructure()
        {
            // The parameter bracket goes on its own line one level deep, and the parameters go two
            // levels deep. Each BEGIN/END pair under IF, ELSE and WHILE lines up with that keyword
            // and indents its body by one more level.
            Assert.Equal(Lines(
                "CREATE PROCEDURE p_test",
                "   (",
                "      @id INT,",
                "      @name VARCHAR(20)",
                "   )",
                "AS",
                "BEGIN",
                "   DECLARE @cnt INT;",
                "   SET @cnt = 0;",
                "   IF @id > 0",
                "   BEGIN",
                "      SELECT",
                "         @cnt = COUNT(*)",
                "      FROM emp",
                "      WHERE id = @id;",
                "   END",
                "   ELSE",
                "   BEGIN",
                "      SET @cnt = -1;",
                "   END",
                "   WHILE @cnt < 10",
                "   BEGIN",
                "      SET @cnt = @cnt + 1;",
                "   END",
                "END"), Format(SqlServerProcedure, o => o.set(DB.SQLSERVER)));

            // Oracle: the BEGIN of the header aligns with CREATE, IF ... END IF and LOOP ... END LOOP
            // indent their bodies.
            string oracle = "create or replace procedure p_test (p_id in number, p_name in varchar2) is\nv_cnt number;\nbegin\n"
                + "if p_id > 0 then\nselect count(*) into v_cnt from emp where id = p_id;\nelse\nv_cnt := 1;\nend if;\n"
                + "while v_cnt < 10 loop\nv_cnt := v_cnt + 1;\nend loop;\nend;";
            Assert.Equal(Lines(
                "CREATE OR REPLACE PROCEDURE p_test",
                "   (",
                "      p_id IN NUMBER,",
                "      p_name IN VARCHAR2",
                "   )",
                "IS",
                "   v_cnt NUMBER;",
                "BEGIN",
                "   IF p_id > 0 THEN",
                "      SELECT",
                "         COUNT(*)",
                "      INTO v_cnt",
                "      FROM emp",
                "      WHERE id = p_id;",
                "   ELSE",
                "      v_cnt := 1;",
                "   END IF;",
                "   WHILE v_cnt < 10",
                "   LOOP",
                "      v_cnt := v_cnt + 1;",
                "   END LOOP;",
                "END;"), Format(oracle, o => o.set(DB.ORACLE)));
        }

        [Fact]
        public void EveryDialectFormatsEachStatementKind()
        {
            // Covers a query, an update, a table definition and a procedure in one script.
            string script = "select a.id from tab1 a where a.x = 1;\nupdate t1 set a = 1;\n"
                + "create table emp (id int, name varchar(20));\n" + SqlServerProcedure;
            // Only a few lines are checked for each dialect, so layouts that differ between
            // dialects, such as the procedure's, do not matter here.
            foreach (DB db in DB.values())
            {
                // StringSplitOptions.None keeps empty lines, so each element is exactly one output
                // line.
                string[] lines = Format(script, o => o.set(db)).Split(new[] { NL }, StringSplitOptions.None);
                Assert.Contains("FROM tab1 a", lines);
                Assert.Contains("UPDATE t1", lines);
                Assert.Contains("CREATE TABLE emp (", lines);
                Assert.Contains("   name VARCHAR(20)", lines);
            }
        }

        [Fact]
        public void KeywordsAndNamesTakeTheCaseOptions()
        {
            // Keywords are written in lower case and names in upper case, regardless of the case
            // in the input.
            Assert.Equal(Lines("select", "   A,", "   B", "from T", "where X = 1"), Format("SELECT a, b FROM t WHERE x = 1", o =>
            {
                o.set(CaseKeyword.LOWER);
                o.set(CaseNonKeyword.UPPER);
            }));
        }

        [Fact]
        public void ClausesBreakAndIndentAsTheOptionsSay()
        {
            string sql = "select a, b from t where x = 1 and y = 2";
            Assert.Equal(Lines("SELECT", "   a,", "   b", "FROM t", "WHERE x = 1", "   AND y = 2"), Format(sql));
            // With LBB_FROM off, FROM stays at the end of the last column line.
            Assert.Equal(Lines("SELECT", "   a,", "   b FROM t", "WHERE x = 1", "   AND y = 2"),
                Format(sql, o => o.set(Option.LBB_FROM, false)));
            // With LBA_SELECT off, the first column stays on the SELECT line. The indent of 4 then
            // applies to the following columns and to AND.
            Assert.Equal(Lines("SELECT a,", "    b", "FROM t", "WHERE x = 1", "    AND y = 2"), Format(sql, o =>
            {
                o.set(Option.LBA_SELECT, false);
                o.set(Option.GEN_NBR_SPACES_INDENT, 4);
            }));
            // With LBB_WHERE_AND off, the AND condition stays on the WHERE line.
            Assert.Equal(Lines("SELECT", "   a,", "   b", "FROM t", "WHERE x = 1 AND y = 2"),
                Format(sql, o => o.set(Option.LBB_WHERE_AND, false)));
            // SQL Server's SELECT TOP takes the SELECT options; "=" stays apart from a host variable.
            Assert.Equal(Lines("SELECT TOP 10", "   a,", "   b", "FROM t", "WHERE x = :var"),
                Format("select top 10 a, b from t where x =:var", o => o.set(DB.SQLSERVER)));
            // One-line SQL spaces the token after FROM also after a leading comment.
            Assert.Equal("/* c */ select a from (select 1 from dual) x;",
                Format("/* c */ select a from(select 1 from dual) x;", o => o.set(Option.LB_ONELINESQL, true)));
        }

        [Fact]
        public void BracketsAfterWhenAndIfFollowTheConditionOptions()
        {
            string select = "select case when (a = 1 or b = 2) then 1 end from t";
            // The break after the condition's opening bracket puts its content one level below
            // WHEN. WHEN is at column 6, so the content starts at column 9.
            Assert.Equal(Lines("SELECT", "   CASE", "      WHEN (", "         a = 1 OR b = 2) THEN 1", "   END", "FROM t"),
                Format(select, o => o.set(Option.LBA_CONDITIONBRACKET, true)));
            // Inside a CASE without a break before WHEN, the condition bracket stays on the line.
            Assert.Equal(Lines("SELECT", "   CASE WHEN (a = 1 OR b = 2) THEN 1", "   END", "FROM t"), Format(select, o =>
            {
                o.set(Option.LBA_CONDITIONBRACKET, true);
                o.set(Option.LBB_CASE_WHEN, false);
            }));

            string procedure = "create procedure p @a int as\nbegin\nif (@a > 1)\nset @a = 2;\nend";
            // With SP_LBA_OPENCONDITIONBR set, IF and its bracket end a line of their own, at the
            // procedure body's indent.
            Assert.Contains(NL + "   IF (" + NL, Format(procedure, o =>
            {
                o.set(DB.SQLSERVER);
                o.set(Option.SP_LBA_OPENCONDITIONBR, true);
            }));
        }

        [Fact]
        public void DeclarationsAlignOnTheListedVariableTypes()
        {
            string sql = "create procedure p as\nbegin\ndeclare @a int;\ndeclare @longname varchar(10);\nend";
            Action<OptionsApi> align = o =>
            {
                o.set(DB.SQLSERVER);
                o.set(Option.ALI_DECLARATION, true);
            };
            // The names are padded so that their types start in the same column. "@longname" has 9
            // characters and "@a" has 2, so "@a" gets 8 blanks to reach the 10 that "@longname "
            // takes up.
            Assert.Contains(Lines("   DECLARE @a        INT;", "   DECLARE @longname VARCHAR(10);"), Format(sql, align));
            // Once VARIABLETYPES lists only "bigint", INT and VARCHAR are not listed, and the
            // declarations are no longer aligned.
            Assert.Contains(Lines("   DECLARE @a INT;", "   DECLARE @longname VARCHAR(10);"), Format(sql, o =>
            {
                align(o);
                o.set(Option.VARIABLETYPES, "bigint");
            }));
        }

        [Fact]
        public void NoFormatWholeSqlKeepsTheInputLines()
        {
            string sql = "select a," + NL + "  b from t" + NL + "where x = 1";
            // The whole text comes back unchanged, including its lower case, the two leading
            // blanks and its line breaks.
            Assert.Equal(sql, Format(sql, o => o.set(Option.NOFORMATWHOLESQL, true)));
        }

        [Fact]
        public void GeneratedCodeEscapesQuotesForItsLanguage()
        {
            // Combines a quoted identifier that contains a blank with a string literal that holds
            // a doubled quote.
            string sql = "select a.\"Full Name\", 'it''s' from t";
            // VB code doubles each double quote. With EDIT_REPL_SINGLEQUOTE set, every single
            // quote also appears doubled, so 'it''s' becomes ''it''''s''.
            Assert.Equal(Lines(
                "sql = \"\"",
                "sql = sql & \"SELECT\" & vbCrLf",
                "sql = sql & \"   a.\"\"Full Name\"\",\" & vbCrLf",
                "sql = sql & \"   ''it''''s''\" & vbCrLf",
                "sql = sql & \"FROM t\" & vbCrLf",
                ""), Format(sql, o =>
                {
                    o.set(Option.EDIT_GENERATE_CODE, true);
                    o.set(Option.EDIT_REPL_SINGLEQUOTE, true);
                    o.set(FormatLanguage.VBSTRING5);
                }));
            // Any other output language escapes C-style.
            Assert.Equal(Lines("", "SELECT", "   a.\\\"Full Name\\\",", "   'it''s'", "FROM t", ""), Format(sql, o =>
            {
                o.set(Option.EDIT_GENERATE_CODE, true);
                o.set(FormatLanguage.CUSTOM);
            }));
        }

        [Fact]
        public void MySqlAndHsqldbIfElseEndIfIndentLikeTheOtherDialects()
        {
            string sql = "create procedure p()\nbegin\nif a > 1 then\nset b = 1;\nelse\nset b = 2;\nend if;\nset c = 3;\nend";
            foreach (DB db in new[] { DB.MYSQL, DB.HSQLDB })
            {
                // For these dialects, BEGIN after the header is indented one level, and IF ... END
                // IF indents its branches one level further.
                Assert.Equal(Lines(
                    "CREATE PROCEDURE p()",
                    "   BEGIN",
                    "      IF a > 1 THEN",
                    "         SET b = 1;",
                    "      ELSE",
                    "         SET b = 2;",
                    "      END IF;",
                    "      SET c = 3;",
                    "   END"), Format(sql, o => o.set(db)));
            }
            // A MySQL bracket that does not follow IF is no reserved word.
            var options = new OptionsApi();
            options.set(DB.MYSQL);
            var tokens = new SQLFormatter(options).formatSQL("select count(b) from t");
            // The list returned by formatSQL is read by resetting its loop index first, then
            // alternating hasMoreTokens and getNextAfterHasMore.
            tokens.resetLoopIndex();
            while (tokens.hasMoreTokens())
            {
                var token = tokens.getNextAfterHasMore();
                Assert.False(token.eq("(") && token.isAlso(KG.RESERVED_WORD));
            }
        }

        [Fact]
        public void LiteralsKeepTheirLinesAndTabsCountTheInitialIndentOnce()
        {
            // The line break inside the literal is kept, and the second line keeps its own four
            // blanks instead of being re-indented.
            Assert.Equal(Lines("SELECT", "   'first line", "    indented line'", "FROM t"),
                Format("select 'first line\n    indented line' from t"));
            // 4 initial spaces + 3 per level: one tab (of 3) and a space, then two tabs and a space.
            Assert.Equal(Lines("\t SELECT", "\t\t a", "\t FROM t"), Format("select a from t", o =>
            {
                o.set(Option.IND_INITIALVALUE, 4);
                o.set(Option.EDIT_USE_TABS_INDENT, true);
            }));
        }

        [Fact]
        public void FrozenZonesKeepTheirCaseAndBlockCommentsTakeTheirColourThroughout()
        {
            // The "--" lines mark a zone whose lines are copied as they are.
            var tokens = PluginTests.Formatter("select a /* one two */ from t\n-- NOFORMAT_START\nselect b from u\n-- NOFORMAT_END").getNppTokenList().getTokenList();

            // The frozen statement keeps its lower case and its original single line.
            Assert.Equal(Lines("SELECT", "   a /* one two */", "FROM t", "-- NOFORMAT_START", "select b from u", "-- NOFORMAT_END"),
                string.Concat(tokens.Select(t => t.getText())));
            // Every word inside the block comment gets the block-comment colour, not just the
            // comment markers.
            Assert.All(tokens.Where(t => new[] { "/*", "one", "two", "*/" }.Contains(t.getText())),
                t => Assert.Equal(TokenColorGroup.BLOCKCOMMENT_05.getOrdinal(), t.getColor()));
            // Inside the frozen zone, "select" gets the default colour, not the keyword colour.
            Assert.Equal(TokenColorGroup.DEFAULT_04.getOrdinal(), tokens.First(t => t.getText() == "select").getColor());
        }

        [Fact]
        public void BracketLevelsTakeTheStylesOneToSevenThenZero()
        {
            // Eight nested bracket pairs, one more than the number of bracket styles.
            var tokens = PluginTests.Formatter("select ((((((((a)))))))) from t").getNppTokenList().getTokenList();

            // An opening bracket at depth n gets style n modulo 8, so depths 1 to 7 get styles 1
            // to 7 and depth 8 gets 0. Each closing bracket takes the style of its partner, so the
            // closing brackets run in reverse.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 0 }, tokens.Where(t => t.getText() == "(").Select(t => t.getColor()));
            Assert.Equal(new[] { 0, 7, 6, 5, 4, 3, 2, 1 }, tokens.Where(t => t.getText() == ")").Select(t => t.getColor()));
        }
    }
}
