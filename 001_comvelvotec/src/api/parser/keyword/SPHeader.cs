/*
 * Builds and applies the regex rules that recognise procedure, function, package, type and similar
 * header statements for the SQL dialect chosen in the GUI. initParser must run first: it stores
 * the token list and, when the dialect changes, creates a fresh rule list, constructs the
 * dialect's nested subclass (whose constructor fills that shared static list) and then sorts it.
 * parse then walks the token list and matches each top-level token against the rules.
 * applyRegexActionsDefault sets line breaks and indentation for a matched header token. All state
 * is static, so one dialect's rules are active at a time.
 */
using com.velvotec.api.enums;
using com.velvotec.api.options;
using com.velvotec.api.parser.regex;
using com.velvotec.api.tokens.token;

namespace com.velvotec.api.parser.keyword
{
    public class SPHeader
    {
        protected internal const KG KWG = KG.SP_HEADER;
        /// <summary>
        /// Shared by every subclass, whose constructors add rules to it, so it has to exist before
        /// a subclass is constructed.
        /// </summary>
        protected internal static MatchRulesRegex rexList;
        protected internal static TokenList tokenlist;
        /// <summary>
        /// Instance chosen by the last rebuild in initParser; null before the first call.
        /// </summary>
        static SPHeader parser;
        /// <summary>
        /// Dialect the current rules were built for; compared on each call to decide whether a
        /// rebuild is needed.
        /// </summary>
        static DB saveCurrentDB;

        public static void initParser(TokenList tl)
        {
            // Assigned before the dialect check, so even when the rules are reused, parsing and
            // alignment work on the newly passed list.
            tokenlist = tl;
            var gui = tokenlist.getGui();
            // If gui.ist reports true for the saved dialect, the existing rules and parser are
            // kept; on the first call saveCurrentDB is still null.
            if (gui.ist(saveCurrentDB)) return;

            saveCurrentDB = gui.getDb();
           
            // A new list replaces the old one, so rules from a previous dialect do not carry over.
            rexList = new MatchRulesRegex(KG.SP_HEADER);

            // Several dialects share one rule set: ANYSQL uses the Oracle rules, AZURE and
            // SNOWFLAKE the SQL Server rules, and any other value gets a plain SPHeader that adds
            // no rules.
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
                case DB.InnerEnum.INFORMIX:
                    parser = new Informix();
                    break;
                case DB.InnerEnum.HSQLDB:
                    parser = new HyperSQL();
                    break;
                case DB.InnerEnum.MYSQL:
                    parser = new MySQL();
                    break;
                case DB.InnerEnum.ORACLE:
                    parser = new Oracle();
                    break;
                case DB.InnerEnum.SNOWFLAKE:
                    parser = new SQLServer();
                    break;
                case DB.InnerEnum.SQLSERVER:
                    parser = new SQLServer();
                    break;
                case DB.InnerEnum.SYBASE:
                    parser = new Sybase();
                    break;
                default:
                    parser = new SPHeader();
                    break;
            }
            // Sorting after every add means the order rules are tried in comes from the rule
            // type's ordering, not from the order of the add calls.
            rexList.getRegexList().Sort();
        }

        /// <summary>
        /// Sets defaults only where the token's SP_HEADER match action gives none: the line-break
        /// count when getLbB returns null, and an extra indent when getIndA returns null.
        /// </summary>
        public static void applyRegexActionsDefault(Token token)
        {
            MatchAction ma = token.key.getKeywordMatchActions(KG.SP_HEADER);
            if (ma == null || ma.getLbB() == null)
                token.lbr.setNbrOfLinebreaks(token.getTokenlist().getGui().ist(Option.SP_LBB_HEADER) ? 2 : 1);
            // Alignment uses the zero token of the list stored by initParser, not
            // token.getTokenlist().
            token.ind.alignAndLock(tokenlist.getZero().t0);
            // Without an override the indent gets one additional level on top of the alignment.
            if (ma == null || ma.getIndA() == null)
                token.ind.setIndent(additional:1);
        }

        /// <summary>
        /// Resets the loop index, so each call scans from the first token; skipValues are handed to
        /// getNextAfterHasMore on every step.
        /// </summary>
        public static void parse(params Skip[] skipValues)
        {
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore(skipValues);
                parse(token);
            }
        }

        private static void parse(Token token)
        {
            // Tokens inside brackets, such as a parameter list, are never matched; only bracket
            // level 0 is tried.
            if (token.getBracketLevel() > 0) return;
            rexList.match(token);
        }

        public static SPHeader getParser()
        {
            return parser;
        }
        
        /// <summary>
        /// Also used for ANYSQL. Several rules pass four nullable ints before the action; how they
        /// are used is decided by MatchRulesRegex.add.
        /// </summary>
        protected internal class Oracle : SPHeader
        {
            protected internal Oracle()
            {
                // The $ anchors the match at the end, and these two rules use KG.RESERVED_WORD
                // with KN.UNDEF instead of a header kind.
                rexList.add("member +procedure$",KG.RESERVED_WORD,KN.UNDEF, new int?(1), new int?(), new int?(), new int?());
                rexList.add("member +function$", KG.RESERVED_WORD, KN.UNDEF, new int?(1), new int?(), new int?(), new int?());
                rexList.add("create +(proc|procedure) +\\S+", KN.CREATE_PROCEDURE, new int?(1), new int?(1), new int?(), new int?(1), Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("create +or +replace +(proc|procedure) +\\S+", KN.CREATE_PROCEDURE, new int?(1), new int?(1), new int?(), new int?(1), Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("alter +(proc|procedure) +\\S+", KN.ALTER_PROCEDURE, new int?(1), new int?(1), new int?(), new int?(1), Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("create +function +\\S+", KN.CREATE_FUNCTION, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("create +or +replace +function +\\S+", KN.CREATE_FUNCTION, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("alter +(func|function) +\\S+", KN.ALTER_FUNCTION, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("create +type +\\S+", KN.CREATE_TYPE, new int?(1), new int?(1), new int?(), new int?(), Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("create +or +replace +type +\\S+", KN.CREATE_TYPE, new int?(1), new int?(1), new int?(), new int?(), Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("create +package +\\S+", KN.CREATE_PACKAGE, new int?(1), new int?(0), new int?(-1), new int?(), Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("create +package +body +\\S+", KN.CREATE_PACKAGE, new int?(1), new int?(0), new int?(-1), new int?(), Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("create +or +replace +package +\\S+", KN.CREATE_PACKAGE, new int?(1), new int?(0), new int?(-1), new int?(), Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("create +or +replace +package +(body +)?\\S+", KN.CREATE_PACKAGE, new int?(1), new int?(0), new int?(-1), new int?(), Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                // Matches a procedure header with no create or alter prefix, e.g. 'procedure p'.
                rexList.add("(proc|procedure) +\\S+", KN.PROCEDURE_HEADER, new int?(1), new int?(1), new int?(), new int?(), Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("function +\\S+", KN.FUNCTION_HEADER, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("create +(or +replace +)?package +\\S+", KN.CREATE_PACKAGE, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
            }
        }

        /// <summary>
        /// Drop statements get KN.UNDEF and no action, and only the record-type rule passes
        /// nullable ints.
        /// </summary>
        protected internal class DB2 : SPHeader
        {
            protected internal DB2()
            {
                rexList.add("alter +procedure +\\S+", KN.ALTER_PROCEDURE);
                rexList.add("alter +(func|function) +\\S+", KN.ALTER_FUNCTION);
                rexList.add("create +(or +replace +)?procedure +\\S+", KN.CREATE_PROCEDURE, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("create +(or +replace +)?type +\\S+", KN.CREATE_TYPE, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("create +(or +replace +)?function +\\S+", KN.CREATE_FUNCTION, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("create +(or +replace +)?package +\\S+", KN.CREATE_PACKAGE, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("drop +procedure +\\S+", KN.UNDEF);
                rexList.add("drop +(func|function) +\\S+", KN.UNDEF);
                // Example: 'type t is record' matches, with \S+ taking t.
                rexList.add("type +\\S+ +is +record", KN.TYPE, new int?(1), new int?(1), new int?(), new int?(), Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
            }
        }

        protected internal class HyperSQL : SPHeader
        {
            protected internal HyperSQL()
            {
                rexList.add("create +procedure +\\S+", KN.CREATE_PROCEDURE, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("create +function +\\S+", KN.CREATE_FUNCTION, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
            }
        }

        /// <summary>
        /// Used for AZURE, SNOWFLAKE and SQLSERVER; adds the 'create or alter' forms.
        /// </summary>
        protected internal class SQLServer : SPHeader
        {
            protected internal SQLServer()
            {
                rexList.add("create +(proc|procedure) +\\S+", KN.CREATE_PROCEDURE, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("create +or +alter +(proc|procedure) +\\S+", KN.CREATE_PROCEDURE, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                // Unlike its neighbours this rule passes nullable ints, with the first one left
                // null.
                rexList.add("alter +(proc|procedure) +\\S+", KN.ALTER_PROCEDURE, default(int?), new int?(1), new int?(), new int?(), Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("create +(func|function) +\\S+", KN.CREATE_FUNCTION, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("create +or +alter +(func|function) +\\S+", KN.CREATE_FUNCTION, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("alter +(func|function) +\\S+", KN.ALTER_FUNCTION, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("drop +(func|function) +\\S+", KN.UNDEF);
            }
        }

        protected internal class Informix : SPHeader
        {
            protected internal Informix()
            {
                rexList.add("alter +procedure +\\S+", KN.ALTER_PROCEDURE);
                rexList.add("alter +(func|function) +\\S+", KN.ALTER_FUNCTION);
                // The optional groups let 'create or replace dba procedure if not exists p' match
                // as well as plain 'create procedure p'.
                rexList.add("create +(or +replace +)?(dba +)?procedure +(if +not +exists +)?\\S+", KN.CREATE_PROCEDURE, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                // A type is recognised here only when followed by 'as object'.
                rexList.add("create +(or +replace +)?type +\\S+ +as +object", KN.CREATE_TYPE, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("create +(or +replace +)?function +\\S+", KN.CREATE_FUNCTION, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("create +(or +replace +)?package +\\S+", KN.CREATE_PACKAGE, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
                rexList.add("drop +procedure +\\S+", KN.UNDEF);
                rexList.add("drop +(func|function) +\\S+", KN.UNDEF);
                rexList.add("type +\\S+ +is +record", KN.TYPE, Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
            }
        }

        /// <summary>
        /// No rule passes an action, and triggers are matched alongside procedures.
        /// </summary>
        protected internal class Sybase : SPHeader
        {
            protected internal Sybase()
            {
                rexList.add("create +(or +replace +)?(proc|procedure) +\\S+", KN.CREATE_PROCEDURE);
                rexList.add("create +trigger +\\S+", KN.CREATE_TRIGGER);
            }
        }

        /// <summary>
        /// None of these rules passes an action or nullable ints.
        /// </summary>
        protected internal class MySQL : SPHeader
        {
            protected internal MySQL()
            {
                rexList.add("alter +procedure +\\S+", KN.ALTER_PROCEDURE);
                rexList.add("alter +function +\\S+", KN.ALTER_FUNCTION);
                rexList.add("create +(or +replace +)?procedure +\\S+", KN.CREATE_PROCEDURE);
                rexList.add("create +(or +replace +)?package +(body +)?\\S+", KN.CREATE_PACKAGE);
                // The optional group pulls an empty parameter list into the match, e.g. 'create
                // function f ( )'.
                rexList.add("create +(or +replace +)?function +\\S+( *\\( *\\))?", KN.CREATE_FUNCTION);
                rexList.add("drop +procedure +\\S+", KN.UNDEF);
                rexList.add("drop +function +\\S+", KN.UNDEF);
            }
        }

    }
}
