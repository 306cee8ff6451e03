/*
 * Finds tokens that start SQL statements or set operations, and WITH clauses that open common
 * table expressions, and tags them in the SQL_MASTER group. initParser must run before parse. It
 * resets the statement flag and builds both WITH patterns, then rebuilds the regex list from
 * general rules plus one dialect subclass's rules, unless the options' ist check on the saved
 * database succeeds. parse walks the tokens in order; a static flag, set by a statement keyword
 * and cleared by a semicolon, decides where a WITH is accepted. applyRegexActionsDefault supplies
 * line-break and indent defaults.
 */
using com.velvotec.api.enums;
using com.velvotec.api.parser.regex;
using com.velvotec.utilities.java;

namespace com.velvotec.api.parser.keyword
{
    public class SQLMaster
    {
        protected internal const KG KWG = KG.SQL_MASTER;

        protected internal static MatchRulesRegex rexList;
        protected internal static com.velvotec.api.tokens.token.TokenList tokenlist;

        /// <summary>
        /// Dialect instance chosen by initParser and returned by getParser; null until initParser
        /// has rebuilt the rules once.
        /// </summary>
        private static SQLMaster parser;

        private static DB saveCurrentDB;

        /// <summary>
        /// Both patterns are rebuilt on every initParser call, before the early return, so they
        /// exist even when the rule list is kept.
        /// </summary>
        private static Regex regexWITH_CTE_1;
        private static Regex regexWITH_CTE_2;
        /// <summary>
        /// True from a matched statement keyword until the next semicolon; being static, it carries
        /// across tokens and parse calls until initParser clears it.
        /// </summary>
        private static bool inSQL;

        public static void initParser(com.velvotec.api.tokens.token.TokenList tl)
        {
            // Cleared first, so a statement left open by an earlier run cannot block a WITH at the
            // start of the next one.
            inSQL = false;
            // Checks the full CTE shape: with, optional recursive, a name, optional as, then an
            // opening parenthesis, as in with recursive t as (.
            regexWITH_CTE_1 = new Regex(@"with( +recursive)? +\S+( +as)? *\(");
            // Covers only with, optional recursive and the name, so only that part is tagged as
            // WITH_CTE and grouped.
            regexWITH_CTE_2 = new Regex(@"with +(recursive +)?\S+", KG.SQL_MASTER, KN.WITH_CTE);


            tokenlist = tl;
            OptionsApi gui = tokenlist.getGui();
            if (gui.ist(saveCurrentDB))
            {
                return;
            }
            saveCurrentDB = gui.getDb();
            setGeneralMatchRules();

            // AZURE and SNOWFLAKE reuse the SQLServer rules and ANYSQL the Oracle rules; other
            // databases get only the general rules.
            switch (saveCurrentDB.innerEnumValue)
            {
                case DB.InnerEnum.ANYSQL:
                    parser = new Oracle();
                    break;
                case DB.InnerEnum.AZURE:
                    parser = new SQLServer();
                    break;
                case DB.InnerEnum.DB2:
                    parser = new DB2();
                    break;
                case DB.InnerEnum.ORACLE:
                    parser = new Oracle();
                    break;
                case DB.InnerEnum.SQLSERVER:
                    parser = new SQLServer();
                    break;
                case DB.InnerEnum.SNOWFLAKE:
                    parser = new SQLServer();
                    break;
                case DB.InnerEnum.TERADATA:
                    parser = new Teradata();
                    break;
                default:
                    parser = new SQLMaster();
                    break;
            }
            rexList.getRegexList().Sort();
        }

        /// <summary>
        /// For the token's SQL_MASTER action, sets one line break when there is no action or its
        /// LbB is unset, and indent 1 when there is no action or its IndA is unset; values a rule
        /// supplied are kept.
        /// </summary>
        public static void applyRegexActionsDefault(com.velvotec.api.tokens.token.Token token)
        {
            MatchAction ma = token.key.getKeywordMatchActions(KG.SQL_MASTER);
            if ((ma == null) || (ma.getLbB() == null))
            {
                token.lbr.setNbrOfLinebreaks(1, null);
            }
            if ((ma == null) || (ma.getIndA() == null))
            {
                token.ind.setIndent(null, 1);
            }
        }

        // #####################################################################
        //     BEGIN GENERAL MATCH RULES
        // #####################################################################
        private static void setGeneralMatchRules()
        {
            rexList = new MatchRulesRegex(KG.SQL_MASTER);
            // Several spellings share one kind: select, select distinct and select all all become
            // KN.SELECT.
            rexList.add("select$", KN.SELECT);
            rexList.add("select +(distinct|all)$", KN.SELECT);
            // Among the general rules, only the two insert forms pass Action.GUI.
            rexList.add("insert$", KN.INSERT, Action.GUI);
            rexList.add("insert +into$", KN.INSERT, Action.GUI);
            rexList.add("update$", KN.UPDATE);
            rexList.add("delete$", KN.DELETE);
            rexList.add("merge$", KN.MERGE);
            rexList.add("merge +into$", KN.MERGE);
            rexList.add("fetch$", KN.FETCH);

            // The four set operators and union all all get KN.UNION.
            rexList.add("intersect$", KN.UNION);
            rexList.add("except$", KN.UNION);
            rexList.add("minus$", KN.UNION);
            rexList.add("union$", KN.UNION);
            rexList.add("union +all$", KN.UNION);
        }
        // #####################################################################
        //     END GENERAL MATCH RULES
        // #####################################################################

        // ###########################################################
        //     BEGIN PARSE
        // ###########################################################
        public static void parse(params Skip[] skipValues)
        {
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                com.velvotec.api.tokens.token.Token token = tokenlist.getNextAfterHasMore(skipValues);
                parser.parse(token);
            }
        }

        private void parse(com.velvotec.api.tokens.token.Token token)
        {
            // A semicolon ends the statement and is never matched against the rules.
            if (token.eq(";"))
            {
                inSQL = false;
            }
            else
            {
                bool match = rexList.match(token);
                if (match)
                {
                    inSQL = true;
                }
                else
                {
                    // WITH is tried only on tokens no statement rule matched; a matched token sets
                    // inSQL instead.
                    parser.parseWITH_CTE(token);
                }
            }
        }

        /// <summary>
        /// Inside a statement only the form from ( with is accepted, as in a derived table; outside
        /// one any with qualifies. A with right after start is always rejected.
        /// </summary>
        protected internal virtual bool parseWITH_CTE(com.velvotec.api.tokens.token.Token token)
        {
            com.velvotec.api.tokens.token.Token lastToken = tokenlist.getLastNoComment(token);
            if (token.eqIgnoreCase("with") && lastToken.eqIgnoreCase("start"))
            {
                return false;
            }
            com.velvotec.api.tokens.token.Token llastToken = tokenlist.getLastNoComment(lastToken);
            if (inSQL && (!lastToken.eqIgnoreCase("(") || !llastToken.eqIgnoreCase("from")))
            {
                return false;
            }
            // The longer pattern only confirms that a parenthesis follows the name; its result is
            // replaced by the shorter match, so for with x as ( only with x is tagged and grouped.
            MatchResult match = regexWITH_CTE_1.match(token);
            if (match != null)
            {

                match = regexWITH_CTE_2.match(token);
                if (match != null)
                {
                    if (TokenDebug.isDebug())
                    {
                        token.dbg.addStack("RegexString matched: " + match.getMatchedRegex().getRegexString());
                        token.dbg.addStack(match.getNbrOfTokensToConcat().ToString() + " tokens matched: " + match.getMatchedString());
                    }
                    match.setMatchAction(new MatchAction(null, null, null, 0));
                    token.key.addMatchedKeyword(match);
                    token.groupTokens(match);
                    return true;
                }
            }
            return false;
        }

        // #####################################################################
        //     BEGIN SPECIAL MATCH RULES
        // #####################################################################
        public static SQLMaster getParser()
        {
            return parser;
        }

        protected internal class Oracle : SQLMaster
        {
            protected internal Oracle()
            {
                // https://docs.oracle.com/cd/B28359_01/server.111/b28286/statements_9014.htm#SQLRF01604
                // Registered without $, so "insert first" can be followed by more text in the same
                // token.
                rexList.add("insert +first", KN.INSERT_FIRST);
                // https://docs.oracle.com/cd/B28359_01/server.111/b28286/statements_9014.htm#SQLRF01604
                rexList.add("insert +all", KN.INSERT_ALL);
            }
        }

        protected internal class DB2 : SQLMaster
        {
            protected internal DB2()
            {
                // https://www.ibm.com/support/knowledgecenter/SSEPGG_9.5.0/com.ibm.db2.luw.sql.ref.doc/doc/r0000731.html
                // Filed under SQL_STRUCTURE rather than SQL_MASTER, so "fetch first" is formatted
                // as a clause and not as a statement start.
                rexList.add("fetch +first", KG.SQL_STRUCTURE, KN.FETCH_FIRST, 1, null, null, null);
            }
        }

        protected internal class SQLServer : SQLMaster
        {
            /// <summary>
            /// The TOP pattern maps select top 10 or select distinct top 5 percent to KN.SELECT, so
            /// parse sets inSQL for them and a later with in that statement is accepted only after
            /// from (.
            /// </summary>
            protected internal SQLServer()
            {
                // https://learn.microsoft.com/en-us/sql/t-sql/queries/top-transact-sql?view=sql-server-ver16#syntax
                rexList.add(@"select +(distinct +)?top *(\( *)?\S+ *(\) *)?(percent *)?(with ties)?", KN.SELECT);

                // https://learn.microsoft.com/en-us/sql/t-sql/language-elements/open-transact-sql?view=sql-server-ver16
                // Each "global" pattern comes before its shorter form, which would also match
                // "open global" and read "global" as the cursor name. The list is sorted after
                // construction, so the final order depends on MatchRulesRegex's sort.
                rexList.add("open +global +\\S+", 1, null, null, 0);
                rexList.add("open +\\S+", 1, null, null, 0);

                // https://learn.microsoft.com/en-us/sql/t-sql/language-elements/close-transact-sql?view=sql-server-ver16
                rexList.add("close +global +\\S+", 1, null, null, 0);
                rexList.add("close +\\S+", 1, null, null, 0);

                // https://learn.microsoft.com/en-gb/sql/t-sql/language-elements/deallocate-transact-sql?view=sql-server-ver16
                rexList.add("deallocate +global +\\S+", 1, null, null, 0);
                rexList.add("deallocate +\\S+", 1, null, null, 0);

                // https://learn.microsoft.com/en-us/sql/t-sql/queries/from-transact-sql?view=sql-server-ver16
                // Join hints such as "left hash join" are marked as SQL_STRUCTURE joins; the forms
                // without a side end in $ so they match only as whole tokens.
                rexList.add("left +(loop|hash|merge|remote) +join", KG.SQL_STRUCTURE, KN.JOIN, 1, 0, 0, 1);
                rexList.add("left +outer +(loop|hash|merge|remote) +join", KG.SQL_STRUCTURE, KN.JOIN, 1, 0, 0, 1);
                rexList.add("right +(loop|hash|merge|remote) +join", KG.SQL_STRUCTURE, KN.JOIN, 1, 0, 0, 1);
                rexList.add("right +outer +(loop|hash|merge|remote) +join", KG.SQL_STRUCTURE, KN.JOIN, 1, 0, 0, 1);
                rexList.add("full +(loop|hash|merge|remote) +join", KG.SQL_STRUCTURE, KN.JOIN, 1, 0, 0, 1);
                rexList.add("full +(inner|outer) +(loop|hash|merge|remote) +join", KG.SQL_STRUCTURE, KN.JOIN, 1, 0, 0, 1);
                rexList.add("inner +(loop|hash|merge|remote) +join$", KG.SQL_STRUCTURE, KN.JOIN, 1, 0, 0, 1);
                rexList.add("outer +(loop|hash|merge|remote) +join$", KG.SQL_STRUCTURE, KN.JOIN, 1, 0, 0, 1);
                rexList.add("cross +(loop|hash|merge|remote) +join$", KG.SQL_STRUCTURE, KN.JOIN, 1, 0, 0, 1);
                // Extends the general fetch rule with direction words such as next, prior or
                // absolute, still tagged KN.FETCH.
                rexList.add("fetch( +next| +prior| +first| +last| +absolute| +relative)", KN.FETCH, 1, null, null, null);

            }
        }

        protected internal class Teradata : SQLMaster
        {
            /// <summary>
            /// Abbreviated keywords get the same kinds as the full words, and ins, like insert,
            /// carries Action.GUI.
            /// </summary>
            protected internal Teradata()
            {
                rexList.add("ins( +into)?$", KN.INSERT, Action.GUI);
                rexList.add("upd$", KN.UPDATE);
                rexList.add("sel$", KN.SELECT);
                rexList.add("del$", KN.DELETE);
            }
        }
    }
}
