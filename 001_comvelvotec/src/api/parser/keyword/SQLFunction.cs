/*
 * Marks tokens that name SQL functions. It uses a built-in word list chosen by database, plus up
 * to three keyword lists read from the options. initParser must run before parse. It stores the
 * token list in static fields shared by every instance and, unless the options' ist check on the
 * saved database succeeds, rebuilds the match lists and creates one dialect instance whose
 * constructor chain fills them. parse then walks the tokens and gives each one to that instance,
 * which tries the built-in rules and then the option lists, adding keyword tags only.
 */
using com.velvotec.api.enums;
using com.velvotec.api.options;
using com.velvotec.api.parser.regex;
using com.velvotec.api.tokens.token;
using System.Collections.Generic;

namespace com.velvotec.api.parser.keyword
{
    /// <summary>
    /// this class just recognizes keywords. It does not format them.
    /// </summary>
    public class SQLFunction
    {
        protected internal const KG KWG = KG.SQL_FUNCTION;

        /// <summary>
        /// Static lists shared by the base class and every dialect subclass; initParser replaces
        /// them and the constructors append to the string list, so the lists must exist before any
        /// instance is created.
        /// </summary>
        protected internal static MatchRulesRegex rexList;
        protected internal static MatchRulesString stringList;
        /// <summary>
        /// Token list of the current run; it is replaced on every initParser call, even when the
        /// match lists are kept.
        /// </summary>
        protected internal static TokenList tokenlist;

        /// <summary>
        /// Dialect instance picked by initParser; parse sends every token to it, so parse needs
        /// initParser to have run at least once.
        /// </summary>
        private static SQLFunction parser;

        /// <summary>
        /// Database the current lists were built for; passed to the options' ist call to decide
        /// whether a rebuild can be skipped.
        /// </summary>
        private static DB saveCurrentDB;

        /// <summary>
        /// Adds the words all dialects share; a subclass constructor runs this first, so new
        /// Oracle() leaves these words followed by rollup and cube.
        /// </summary>
        public SQLFunction()
        {
            stringList.getStringList().AddRange(new List<string>() { 
                                               "abs",
                                               "avg",
                                               "between",
                                               "cast",
                                               "char",
                                               "char_convert",
                                               "character",
                                               "chr",
                                               "coalesce",
                                               "convert",
                                               "count",
                                               "dateadd",
                                               "datediff",
                                               "datename",
                                               "datepart",
                                               "datetime",
                                               "day",
                                               "dec",
                                               "decode",
                                               "default",
                                               "distinct",
                                               "double",
                                               "left",
                                               "len",
                                               "length",
                                               "like",
                                               "match",
                                               "max",
                                               "min",
                                               "month",
                                               "named",
                                               "natural",
                                               "nclob",
                                               "new",
                                               "next",
                                               "numeric",
                                               "nvl",
                                               "real",
                                               "round",
                                               "rtrim",
                                               "sign",
                                               "smallint",
                                               "substr",
                                               "sum",
                                               "synchronize",
                                               "synonym",
                                               "time",
                                               "timestamp",
                                               "timestmp",
                                               "tinyint",
                                               "to_char",
                                               "tran",
                                               "translate",
                                               "unique",
                                               "upper",
                                               "validate",
                                               "varbinary",
                                               "variable",
                                               "varying",
                                               "year"
            });
        }

        public static void initParser(TokenList tl)
        {
            // Set before the early return, so reused lists still read tokens and options from the
            // new token list.
            tokenlist = tl;
            OptionsApi gui = tokenlist.getGui();
            // When ist reports the saved database, the lists, the parser instance and their
            // sorting from the previous call stay as they are.
            if (gui.ist(saveCurrentDB))
            {
                return;
            }
            saveCurrentDB = gui.getDb();
            // Fresh lists drop entries added for the previous database, and they must exist before
            // the constructor below appends to them.
            rexList = new MatchRulesRegex(KG.SQL_FUNCTION);
            stringList = new MatchRulesString(KG.SQL_FUNCTION);

            // ANYSQL shares the Oracle word set; a database without a case here gets only the
            // common words.
            switch (saveCurrentDB.innerEnumValue)
            {
                case DB.InnerEnum.ANYSQL:
                    parser = new Oracle();
                    break;
                case DB.InnerEnum.BIGQUERY:
                    parser = new BigQuery();
                    break;
                case DB.InnerEnum.MYSQL:
                    parser = new MySQL();
                    break;
                case DB.InnerEnum.MSACCESS:
                    parser = new MSAccess();
                    break;
                case DB.InnerEnum.ORACLE:
                    parser = new Oracle();
                    break;
                case DB.InnerEnum.SQLSERVER:
                    parser = new SQLServer();
                    break;
                default:
                    parser = new SQLFunction();
                    break;
            }
            // Sorting and finish run after the whole constructor chain has added its words, so
            // subclass additions are included.
            rexList.getRegexList().Sort();
            stringList.finish();
        }

        // ###########################################################
        //     BEGIN PARSE
        // ###########################################################
        public static void parse(params Skip[] values)
        {
            // Restarts the walk so each parse call covers the token list from its start.
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore(values);
                // Both checks run on every token and their results are ignored, so one token can
                // get a built-in match and an option-list match.
                parser.parse(token);
                parser.parseMySQLFunction(token);
            }
        }

        /// <summary>
        /// Checks the three option lists in order and tags the token with the group of the first
        /// list containing it; a word in lists 1 and 2 gets only group 1. Lists are lowercased
        /// because the comparison uses the token's lowercase text.
        /// </summary>
        protected internal virtual bool parseMySQLFunction(Token token)
        {
            OptionsApi gui = tokenlist.getGui();
            string keywordList = gui.get(Option.MY_FUNCTIONKEYWORDLIST).ToLower();
            if (checkIsSQLFunction(keywordList, token, KN.MY_SQLFUNCTION_GROUP1))
            {
                return true;
            }
            keywordList = gui.get(Option.MY_FUNCTIONKEYWORDLIST2).ToLower();
            if (checkIsSQLFunction(keywordList, token, KN.MY_SQLFUNCTION_GROUP2))
            {
                return true;
            }
            keywordList = gui.get(Option.MY_FUNCTIONKEYWORDLIST3).ToLower();
            return checkIsSQLFunction(keywordList, token, KN.MY_SQLFUNCTION_GROUP3);
        }

        private bool checkIsSQLFunction(string keywordList, Token token, KN kn)
        {
            // An empty option switches the group off; without this, the wrapped text ## would
            // contain ## for a token whose lowercase text is empty.
            if (keywordList.Equals(""))
            {
                return false;
            }
            // Wrapping both sides in # lets only whole entries match: the list nvl#decode becomes
            // #nvl#decode#, which contains #decode# but not #code#.
            if (("#" + keywordList + "#").Contains("#" + token.getTextLower() + "#"))
            {
                token.key.addMatchedKeyword(KG.MY_SQL_FUNCTION, kn);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Regex rules are tried first and the string list only when none matched; the method is
        /// not virtual, so every dialect uses it unchanged.
        /// </summary>
        private bool parse(Token token)
        {
            bool match = rexList.match(token);
            if (!match)
            {
                match = stringList.match(token);
            }
            return match;
        }

        /// <summary>
        /// Used for both ORACLE and ANYSQL; adds rollup and cube to the common words.
        /// </summary>
        protected internal class Oracle : SQLFunction
        {
            protected internal Oracle()
            {
                stringList.getStringList().AddRange(new List<string>() { 
                       "rollup",
                       "cube"
                });
            }

            protected internal override bool parseMySQLFunction(Token token)
            {
                if (base.parseMySQLFunction(token))
                {
                    return true;
                }
                // decode gets its own tag only when no option list already claimed the token.
                if (token.getTextLower().Equals("decode"))
                {
                    token.key.addMatchedKeyword(KG.MY_SQL_FUNCTION, KN.MY_SQLFUNCTION_DECODE);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Adds three date and time words and, like Oracle, falls back to the decode tag.
        /// </summary>
        protected internal class BigQuery : SQLFunction
        {
            protected internal BigQuery()
            {
                stringList.getStringList().AddRange(new List<string>() { 
                       "current_date",
                       "current_Timestamp",
                       "substring"
                });
            }

            protected internal override bool parseMySQLFunction(Token token)
            {
                if (base.parseMySQLFunction(token))
                {
                    return true;
                }
                if (token.getTextLower().Equals("decode"))
                {
                    token.key.addMatchedKeyword(KG.MY_SQL_FUNCTION, KN.MY_SQLFUNCTION_DECODE);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Adds no built-in words; after the option lists, only iif gets a dedicated tag.
        /// </summary>
        protected internal class MSAccess : SQLFunction
        {
            protected internal MSAccess()
            {
            }

            protected internal override bool parseMySQLFunction(Token token)
            {
                if (base.parseMySQLFunction(token))
                {
                    return true;
                }
                if (token.getTextLower().Equals("iif"))
                {
                    token.key.addMatchedKeyword(KG.MY_SQL_FUNCTION, KN.MY_SQLFUNCTION_IIF);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Same iif fallback as MSAccess, also with no extra built-in words.
        /// </summary>
        protected internal class SQLServer : SQLFunction
        {
            protected internal SQLServer()
            {
            }

            protected internal override bool parseMySQLFunction(Token token)
            {
                if (base.parseMySQLFunction(token))
                {
                    return true;
                }
                if (token.getTextLower().Equals("iif"))
                {
                    token.key.addMatchedKeyword(KG.MY_SQL_FUNCTION, KN.MY_SQLFUNCTION_IIF);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Adds current date and time words but keeps the base option-list check with no dialect
        /// fallback.
        /// </summary>
        protected internal class MySQL : SQLFunction
        {
            protected internal MySQL()
            {
                stringList.getStringList().AddRange(new List<string>() { 
                       "current_date",
                       "current_time",
                       "current_timestamp"
                });
            }
        }
    }
}
