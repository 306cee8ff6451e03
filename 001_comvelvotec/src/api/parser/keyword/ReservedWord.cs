/*
 * Tags SQL tokens as reserved words for the database dialect chosen in the options. initParser
 * builds two shared static rule sets, a regex list and a plain word list. They hold general rules
 * plus whatever the chosen dialect's nested subclass constructor appends, and once built they are
 * sorted and finished, with that subclass instance kept as the parser. The static parse and
 * parseInBrackets walk the token list and hand each token to that instance. There, regex rules are
 * tried first, then the word list, then the user keyword and variable-type lists from the options.
 * initParser must run before either walk; it returns early, keeping the existing rules and parser,
 * when the options' ist check passes for the last saved database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.velvotec.api.parser.regex;
using com.velvotec.api.tokens.token;
using com.velvotec.api.enums;
using KN = com.velvotec.api.enums.KN;
using KG = com.velvotec.api.enums.KG;

namespace com.velvotec.api.parser.keyword {

	using OptionsApi = com.velvotec.api.OptionsApi;
	using DB = com.velvotec.api.enums.DB;
	using Action = com.velvotec.api.enums.Action;
	using Skip = com.velvotec.api.enums.Skip;
	using Bracket = com.velvotec.api.tokens.Bracket;
	using Option = com.velvotec.api.options.Option;
	using Token = com.velvotec.api.tokens.token.Token;
	using TokenList = com.velvotec.api.tokens.token.TokenList;

	/// <summary>
	/// Base dialect with no extra rules, used as is for SYBASE and for any database without its own
	/// case. The nested subclasses add rules only in their constructors and override the two
	/// user-word hooks. All of them share the static fields below.
	/// </summary>
	public class ReservedWord {

		/// <summary>
		/// Same value as KG.RESERVED_WORD, which the methods below pass directly.
		/// </summary>
		protected internal const com.velvotec.api.enums.KG KWG = com.velvotec.api.enums.KG.RESERVED_WORD;

		/// <summary>
		/// Regex and word rule sets shared by every instance. setGeneralMatchRules recreates them
		/// and the dialect constructor then extends them, so at any time they hold the general
		/// rules plus one dialect's rules.
		/// </summary>
		protected internal static MatchRulesRegex rexList;
		protected internal static MatchRulesString stringList;

		/// <summary>
		/// Assigned on every initParser call, before the early return, so parse always walks the
		/// latest token list even when the rules are not rebuilt.
		/// </summary>
		protected internal static TokenList tokenlist;
		/// <summary>
		/// Dialect instance chosen by initParser; it stays null until the first call, so parse and
		/// parseInBrackets depend on initParser having run.
		/// </summary>
		private static ReservedWord parser;

		/// <summary>
		/// Database the current rule sets were built for; passed to ist on each initParser call to
		/// decide whether rebuilding is needed.
		/// </summary>
		private static DB saveCurrentDB;

		public static void initParser(TokenList tl) {
			tokenlist = tl;
			OptionsApi guiOptions = tokenlist.getGui();

			// The early return leaves rexList, stringList and parser as they were; only tokenlist
			// has been refreshed.
			if (guiOptions.ist(saveCurrentDB)) {
				return;
			}

			// Saved before building, so a later call for the same database can take the early
			// return.
			saveCurrentDB = guiOptions.getDb();

			// Order matters here. setGeneralMatchRules creates fresh rule sets and
			// setPopularStrings fills the new word list. Only after that may a dialect constructor
			// run, because those constructors append to the same static lists and would otherwise
			// write into null or stale ones.
			setGeneralMatchRules();
			setPopularStrings();

			// Several databases share a rule set. ANYSQL uses Oracle; AZURE, SNOWFLAKE and
			// SQLSERVER use SQLServer; POSTGRESQL, REDSHIFT, VERTICA and YELLOWBRICK use
			// PostgreSQL. SYBASE and the default get the base class, which adds nothing beyond the
			// general rules.
			switch (saveCurrentDB.innerEnumValue) {
				case com.velvotec.api.enums.DB.InnerEnum.ANYSQL:
					parser = new Oracle();
					break;
				case com.velvotec.api.enums.DB.InnerEnum.AZURE:
                    parser = new SQLServer();
                    break;
                case com.velvotec.api.enums.DB.InnerEnum.CLICKHOUSE:
                    parser = new ClickHouse();
                    break;
                case com.velvotec.api.enums.DB.InnerEnum.DB2:
					parser = new DB2();
					break;
                case com.velvotec.api.enums.DB.InnerEnum.INFORMIX:
                    parser = new Informix();
                    break;
                case com.velvotec.api.enums.DB.InnerEnum.MSACCESS:
					parser = new MSAccess();
					break;
                case com.velvotec.api.enums.DB.InnerEnum.MYSQL:
					parser = new MySQL();
					break;
                case com.velvotec.api.enums.DB.InnerEnum.NETEZZASQL:
					parser = new Netezza();
					break;
				case com.velvotec.api.enums.DB.InnerEnum.ORACLE:
					parser = new Oracle();
					break;
				case com.velvotec.api.enums.DB.InnerEnum.POSTGRESQL:
					parser = new PostgreSQL();
					break;
                case com.velvotec.api.enums.DB.InnerEnum.REDSHIFT:
                    parser = new PostgreSQL();
                    break;
				case com.velvotec.api.enums.DB.InnerEnum.SNOWFLAKE:
					parser = new SQLServer();
					break;
				case com.velvotec.api.enums.DB.InnerEnum.SQLSERVER:
					parser = new SQLServer();
					break;
				case com.velvotec.api.enums.DB.InnerEnum.SYBASE:
					parser = new ReservedWord();
					break;
				case com.velvotec.api.enums.DB.InnerEnum.TERADATA:
					parser = new Teradata();
					break;
				case com.velvotec.api.enums.DB.InnerEnum.VERTICA:
					parser = new PostgreSQL();
					break;
                case com.velvotec.api.enums.DB.InnerEnum.YELLOWBRICK:
                    parser = new PostgreSQL();
                    break;
                default:
					parser = new ReservedWord();
					break;
			}

			// Sorting and finishing come last, so the rules appended by the dialect constructor
			// above are included.
			rexList.getRegexList().Sort();
			stringList.finish();
		}

		/// <summary>
		/// Appends the general single-word list to stringList, so it must run after
		/// setGeneralMatchRules has created that list. Dialect constructors later append more words
		/// after these.
		/// </summary>
		private static void setPopularStrings() {

			//The more popular, the higher in the list
			stringList.getStringList().AddRange(new List<string> {
				"abs", "add", "after", "alias", "all", "alter", "any", "asc", "atomic", "avg", "begin", "between", "binary", 
				"bit", "blob", "boolean", "break", "by", "byteint", "call", "cascade", "cast", "char", "char_convert", 
				"character", "check", "checkpoint", "chr", "clob", "close", "coalesce", "comment", "commit", "connect", 
				"constraint", "continue", "convert", "count", "create", "cross", "current", "current_date",
				"current_time", "current_timestamp", 
				"cursor", "date", "dateadd", "datediff", "datename", "datepart", "datetime", "day", "dba", "dbspace", 
				"deallocate", "dec", "decimal", "declare", "decode", "default", "delete", "desc", "distinct", "do", 
				"double", "drop", "each", "encrypted", "end", "endif", "escape", "exception", "exec", "execute", "exists", 
				"exit", "fetch", "first", "float", "for", "foreign", "from", "full", "function", "getdate", "getutcdate", 
				"go", "goto", "grant", "group", "holdlock", "identified", "if", "in", "index", "initial", "inner", "inout", 
				"insert", "instead", "int", "integer", "into", "isolation", "isnull", "key", "lag", "lead", "left", "len", 
				"length", "like", "lock", "long", "loop", "match", "max", "membership", "message", "min", "mode", "modify", 
				"month", "money", "named", "natural", "nclob", "new", "next", "noholdlock", "nolock", "ntext", "null",
				"nullif", "number", "numeric", "varchar", "nvl", 
				"of", "off", "old", "on", "open", "option", "options", "order", "others", "out", "outer", "package", 
				"passthrough", "pctincrease", "precision", "prepare", "primary", "print", "privileges", "proc", "procedure", 
				"raiserror", "readtext", "real", "reference", "references", "referencing", "release", "remote", "rename", 
				"replace", "replicate", "resource", "restrict", "return", "revoke", "right", "rollback", "round", "rtrim", 
				"save", "savepoint", "schedule", "select", "set", "share", "sign", "simple_integer", "smallint", "snapshot", 
				"some", "sql", "sqlcode", "sqlid", "sqlstate", "start", "statement", "stop", "storage", "substr", "subtrans", 
				"subtransaction", "sum", "synchronize", "synonym", "syntax_error", "sys", "sysdate", "table", "tablespace", 
				"temporary", "then", "time", "timestamp", "timestmp", "tinyint", "to", "to_char", "tran", "translate", "trigger", 
				"trunc", "truncate", "tsequal", "union", "unique", "unknown", "update", "upper", "use", "user", "using",
				"validate", "values", "varbinary", "varchar2", "varchar", "variable", "varying",
				"view", "when", "where", "while", "with", "work", "writetext", "year"
			});

			return;
		}

		/// <summary>
		/// Replaces both static rule sets with new empty ones for KG.RESERVED_WORD, dropping any
		/// previous dialect's rules, and then adds the rules every dialect shares.
		/// </summary>
		private static void setGeneralMatchRules() {
			rexList = new MatchRulesRegex(KG.RESERVED_WORD);
			stringList = new MatchRulesString(KG.RESERVED_WORD);

			//keyword + other keyword
			rexList.add("connect +by");
			// In these phrase patterns " +" allows one or more spaces between the words, so
			// "connect  by" with two spaces matches as well.
			rexList.add("for +fetch +only");
			rexList.add("not +like");
			rexList.add("start +with");
			// A trailing $ anchors the pattern at the end, so "is +not$" and "is +null$" accept
			// nothing after their last word, while "is +not +null" has no anchor.
			rexList.add("is +not$");
			rexList.add("is +null$");
			rexList.add("is +not +null");

			// Brackets and star are escaped so they are literal, and " *" allows spaces before the
			// bracket, e.g. "count (*)".
			rexList.add("count *\\(\\*\\)");

			//Known Emphasized Reserved Words by category

			rexList.add("as$", KN.AS); //category: OTHER
			rexList.add("is$", KN.IS); //category: OTHER
			rexList.add("start +with$", KN.UNDEF); //category: RECURSIVE CTE
			rexList.add("and$", KN.AND_OR); //category: LOGIC_OPERATORS
			rexList.add("not$", KN.NOT); //category: LOGIC_OPERATORS
			rexList.add("or$", KN.AND_OR); //category: LOGIC_OPERATORS
			rexList.add("case$", KN.CASE); //category: FUNCTIONS
			// Both pipes are escaped so "||" is matched literally instead of as an empty regex
			// alternation.
			rexList.add("\\|\\|$", KN.CONCAT).setFirstStringToTest("||"); //category: SELECT_EXPRESSION
			rexList.add("concat$", KN.CONCAT); //category: SELECT_EXPRESSION
			rexList.add(";$", KN.SEMICOLON); //category: SEMICOLON
			rexList.add("over$", KN.OVER); //category: WINDOW FUNCTIONS
			rexList.add("exclude$", KN.EXCLUDE); //category: WINDOW FUNCTIONS
			rexList.add("partition +by$", KN.PARTITION_BY); //category: WINDOW FUNCTIONS
			rexList.add("order +by$", KN.ORDER_BY); //category: WINDOW FUNCTIONS
			rexList.add("rows +between$", KN.ROWS_BETWEEN); //category: WINDOW FUNCTIONS
			rexList.add("range +between$", KN.RANGE_BETWEEN); //category: WINDOW FUNCTIONS
			rexList.add("groups +between$", KN.GROUPS_BETWEEN); //category: WINDOW FUNCTIONS

			return;
		}

		/// <summary>
		/// Checks the token against the user's keyword list and variable-type list from the
		/// options. Both the token and each list are wrapped in '#', so only whole '#'-separated
		/// entries match. With a list "top#nolock", "#top#nolock#" contains "#nolock#" but not
		/// "#lock#". Returns true on a match, and the caller then tags the token; dialects override
		/// this and call it first.
		/// </summary>
		public virtual bool parseSQLUserReservedWord(Token token) {
			OptionsApi guiOptions = tokenlist.getGui();

			if (isInStringLowerCase("#" + token.getTextLower() + "#", "#" + guiOptions.@get(Option.CASE_KEYWORDLIST).ToLower() + "#")) {
				return true;
			}

			if (isInStringLowerCase("#" + token.getTextLower() + "#", "#" + guiOptions.@get(Option.VARIABLETYPES).ToLower() + "#")) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Same whole-entry test as parseSQLUserReservedWord, used for tokens in stored procedures.
		/// Here the '#' wrapping is done before lowercasing, which yields the same string.
		/// </summary>
		public virtual bool parseSPUserReservedWord(Token token) {
			OptionsApi guiOptions = tokenlist.getGui();

			if (isInStringLowerCase("#" + token.getTextLower() + "#", ("#" + guiOptions.@get(Option.CASE_KEYWORDLIST) + "#").ToLower()) || isInStringLowerCase("#" + token.getTextLower() + "#", ("#" + guiOptions.@get(Option.VARIABLETYPES) + "#").ToLower())) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Case-sensitive substring test, so callers lowercase both sides; the '#' delimiters they
		/// add are what turn it into a whole-entry match.
		/// </summary>
		private bool isInStringLowerCase(string token, string stringsWhereToSearch) {
			return stringsWhereToSearch.Contains(token);
		}

		/// <summary>
		/// Walks the shared list from its start, passing the skip values to getNextAfterHasMore,
		/// and hands each token to the dialect instance chosen by initParser.
		/// </summary>
		public static void parse(params Skip[] values) {
			tokenlist.resetLoopIndex();

			while (tokenlist.hasMoreTokens()) {
				Token nextToken = tokenlist.getNextAfterHasMore(values);

				// parse(Token) is private and not virtual, so the base matching order always runs.
				// Dialects differ only in their rule lists and overridden user-word hooks.
				parser.parse(nextToken);
			}
		}

		/// <summary>
		/// Same walk as parse, but each token goes to the bracket-specific check instead.
		/// </summary>
		public static void parseInBrackets(params Skip[] values) {
			tokenlist.resetLoopIndex();

			while (tokenlist.hasMoreTokens()) {
				Token nextToken = tokenlist.getNextAfterHasMore(values);

				parser.parseInBrackets(nextToken);
			}
		}

		/// <summary>
		/// Only inside brackets flagged isForXML are "columns" and "passing" tagged as reserved
		/// words; this pass leaves every other token untouched.
		/// </summary>
		private void parseInBrackets(Token token) {

			//match the whole token
			if (token.getBracket().isForXML()) {
				if (token.eqLc("columns")) {
					token.key.addMatchedKeyword(KG.RESERVED_WORD, KN.UNDEF, 1);
				}

				if (token.eqLc("passing")) {
					token.key.addMatchedKeyword(KG.RESERVED_WORD, KN.UNDEF, 1);
				}
			}
		}

		/// <summary>
		/// Stops at the first hit in a fixed order: regex rules, then the word list, then the user
		/// lists. A token matched by a regex rule therefore never reaches the word list, the PIVOT
		/// check or the user-word hooks.
		/// </summary>
		private void parse(Token token) {
			//match the whole token
			bool match = rexList.match(token);

			if (match) {
				return;
			}

			match = stringList.match(token);

			if (match) {
				// Handles "for" inside a PIVOT clause, e.g. PIVOT (SUM(x) FOR col IN (...)). The
				// token's bracket opens right after PIVOT, so the generic UNDEF entry is replaced
				// by KN.FOR and FOR is added as a matched keyword.
				if (token.eqLc("for")) {
					if (token.getBracket().getStartToken().getLastNoBracketNoComment().eq(KN.PIVOT)) {
						token.key.replace(KG.RESERVED_WORD, KN.UNDEF, KG.RESERVED_WORD, KN.FOR);
						token.key.addMatchedKeyword(KG.RESERVED_WORD, KN.FOR, 1);
					}
				}

				return;
			}

			//match a part of the whole token
			if (token.roleStmt.isInSQL() || token.roleStmt.isInDDL()) {
				match = parser.parseSQLUserReservedWord(token);

				if (match) {
					token.key.addMatchedKeyword(KG.RESERVED_WORD);
					return;
				}
			}

			// A stored-procedure token still gets the SP hook even when it is also in SQL and the
			// SQL hook did not match.
			if (token.roleStmt.isInSP()) {
				match = parser.parseSPUserReservedWord(token);

				if (match) {
					token.key.addMatchedKeyword(KG.RESERVED_WORD);
				} else {
				}
			}
		}

		/// <summary>
		/// Oracle rules, also used for ANYSQL: three phrase patterns on top of the general ones.
		/// </summary>
		protected internal class Oracle : ReservedWord {

			protected internal Oracle() {
				rexList.add("start +with");
				rexList.add("with +check +option");
				// Treats WITH ROLLUP and WITH CUBE each as one reserved phrase.
				rexList.add("with +(rollup|cube)");
			}

			/// <summary>
			/// When the user lists do not match, treats anchored type references such as
			/// "emp.sal%type" or "emp_rec%rowtype" as variable types. The suffix test runs on the
			/// lowercased text, so "%TYPE" matches too. Returning true makes parse also add a plain
			/// RESERVED_WORD match to the same token.
			/// </summary>
			public override bool parseSPUserReservedWord(Token token) {

				bool match = base.parseSPUserReservedWord(token);

				if(match) {
					return true;
				}

				if (token.getTextLower().EndsWith("%rowtype", StringComparison.Ordinal) || token.getTextLower().EndsWith("%type", StringComparison.Ordinal)) {
					token.key.addMatchedKeyword(KG.VAR_TYPE);
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// DB2 rules: exception join phrases, IS [NOT] DISTINCT FROM, RESULT SETS with a following
		/// word, and AUTONOMOUS.
		/// </summary>
		protected internal class DB2 : ReservedWord {

			protected internal DB2() {
				rexList.add("exception +join");
				rexList.add("on +exception");
				rexList.add("is +(not +)?distinct +from");
				// "\\S+" takes the next run of non-space characters, so "result sets 2" matches
				// with whatever word follows SETS.
				rexList.add("result +sets +\\S+", 1);
				rexList.add("autonomous$", 1);
			}

			/// <summary>
			/// Reached only when no regex or word-list rule matched. If the user lists do not
			/// contain "concat", it is tagged with KN.CONCAT here, and parse then adds a plain
			/// RESERVED_WORD match as well.
			/// </summary>
			public override bool parseSQLUserReservedWord(Token token) {

				bool match = base.parseSQLUserReservedWord(token);

				if(match) {
					return true;
				}

				if (token.eqLc("concat")) {
					token.key.addMatchedKeyword(KG.RESERVED_WORD, KN.CONCAT);
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Rules for SQLSERVER, AZURE and SNOWFLAKE. This word list is appended to the general one,
		/// not a replacement for it, so words such as "from" or "while" still match from the
		/// general list; this list adds "not" and "or".
		/// </summary>
		protected internal class SQLServer : ReservedWord {

			protected internal SQLServer() {
				stringList.getStringList().AddRange(new List<string> {
				   "abs", "add", "after", "alias", "all", "alter", "any", "asc", "atomic", "avg", "begin", "between", "binary", 
					"bit", "blob", "boolean", "break", "by", "byteint", "call", "cascade", "cast", "char_convert", "character", 
					"check", "checkpoint", "chr", "clob", "close", "coalesce", "comment", "commit", "connect", "constraint", 
					"continue", "convert", "count", "create", "cross", "current", "current_date", "current_time",
					"current_timestamp", "cursor", 
					"date", "dateadd", "datediff", "datename", "datepart", "datetime", "day", "dba", "dbspace", "deallocate", 
					"dec", "decimal", "declare", "decode", "default", "delete", "desc", "distinct", "do", "double", "drop",  
					"each", "encrypted", "end", "endif", "escape", "exception", "exec", "execute", "exists", "exit", 
					"fetch", "first", "float", "for", "foreign", "full", "function", "getdate", "getutcdate", "go", "goto", 
					"grant", "group", "holdlock", "identified", "if", "in", "index", "initial", "inner", "inout", "insert", 
					"instead", "into", "isolation", "isnull", "key", "lag", "lead", "left", "len", "length", "like", "lock", "long", 
					"loop", "match", "max", "membership", "message", "min", "mode", "modify", "month", "money", "named", "natural",
					"nclob", "new", "next", "noholdlock", "nolock", "not", "ntext", "null", "nullif", "number", 
					"numeric", "varchar", "nvl", "of", "off", "old", "on", "open", "option", "options", "or", "order", 
					"others", "out", "outer", "package", "passthrough", "pctincrease", "precision", "prepare", "primary",
					"print", "privileges", "proc", "procedure", "raiserror", "readtext", "real", "reference", "references", 
					"referencing", "release", "remote", "rename", "replace", "replicate", "resource", "restrict", "return", 
					"revoke", "right", "rollback", "round", "rtrim", "save", "savepoint", "schedule", "select", "set", 
					"share", "sign", "simple_integer", "smallint", "snapshot", "some", "sql", "sqlcode", "sqlid", "sqlstate", 
					"start", "statement", "stop", "storage", "substr", "subtrans", "subtransaction", "sum",
					"synchronize", "synonym", "syntax_error", "sys", "sysdate", "table", "tablespace", "temporary", "then", 
					"time", "timestamp", "timestmp", "tinyint", "to", "to_char", "tran", "translate", "trigger", "trunc", 
					"truncate", "tsequal", "union", "unique", "unknown", "update", "upper", "use", "user", "using",
					"validate", "values", "varbinary", "variable", "varying", "view", "when", "where", "with", 
					"work", "writetext", "year"
				});

				rexList.add("as$", KN.AS); //category: OTHER
				rexList.add("is$", KN.IS); //category: OTHER

				//keyword + other keyword
				rexList.add("connect +by");
				rexList.add("for +fetch +only");
				rexList.add("for +each +row");
				// The optional group covers both "is null" and "is not null" with one pattern.
				rexList.add("is +(not +)?null");
				rexList.add("not +like");
				rexList.add("start +with");

				// Apply...
				rexList.add("cross +apply");
				rexList.add("distribute +on");
				rexList.add("outer +apply");

				// Table hints: WITH followed by a bracketed NOLOCK, ROWLOCK or TABLOCK, with
				// optional spaces inside the brackets.
				rexList.add("with +\\( *nolock *\\)");
                rexList.add("with +\\( *rowlock *\\)");
                rexList.add("with +\\( *tablock *\\)");
            }
		}

        /// <summary>
        /// Selected for CLICKHOUSE. Its phrase rules are the SQLServer ones without the AS and IS
        /// entries, and its words are appended to the general list like the others.
        /// </summary>
        protected internal class ClickHouse : ReservedWord {

            protected internal ClickHouse() {
                stringList.getStringList().AddRange(new List<string> {
                   "abs", "add", "after", "alias", "all", "alter", "any", "asc", "atomic", "avg", "begin", "between", "binary",
                    "bit", "blob", "boolean", "break", "by", "byteint", "call", "cascade", "cast", "char_convert", "character",
                    "check", "checkpoint", "chr", "clob", "close", "coalesce", "comment", "commit", "connect", "constraint",
                    "continue", "convert", "count", "create", "cross", "current", "current_date", "current_time",
                    "current_timestamp", "cursor",
                    "date", "dateadd", "datediff", "datename", "datepart", "datetime", "day", "dba", "dbspace", "deallocate",
                    "dec", "decimal", "declare", "decode", "default", "delete", "desc", "distinct", "do", "double", "drop",
                    "each", "encrypted", "end", "endif", "escape", "exception", "exec", "execute", "exists", "exit",
                    "fetch", "first", "float", "for", "foreign", "full", "function", "getdate", "getutcdate", "go", "goto",
                    "grant", "group", "holdlock", "identified", "if", "in", "index", "initial", "inner", "inout", "insert",
                    "instead", "into", "isolation", "isnull", "key", "lag", "lead", "left", "len", "length", "like", "lock", "long",
                    "loop", "match", "max", "membership", "message", "min", "mode", "modify", "month", "money", "named", "natural",
                    "nclob", "new", "next", "noholdlock", "nolock", "not", "ntext", "null", "nullif", "number",
                    "numeric", "varchar", "nvl", "of", "off", "old", "on", "open", "option", "options", "or", "order",
                    "others", "out", "outer", "package", "passthrough", "pctincrease", "precision", "prepare", "primary",
                    "print", "privileges", "proc", "procedure", "raiserror", "readtext", "real", "reference", "references",
                    "referencing", "release", "remote", "rename", "replace", "replicate", "resource", "restrict", "return",
                    "revoke", "right", "rollback", "round", "rtrim", "save", "savepoint", "schedule", "select", "set",
                    "share", "sign", "simple_integer", "smallint", "snapshot", "some", "sql", "sqlcode", "sqlid", "sqlstate",
                    "start", "statement", "stop", "storage", "substr", "subtrans", "subtransaction", "sum",
                    "synchronize", "synonym", "syntax_error", "sys", "sysdate", "table", "tablespace", "temporary", "then",
                    "time", "timestamp", "timestmp", "tinyint", "to", "to_char", "tran", "translate", "trigger", "trunc",
                    "truncate", "tsequal", "union", "unique", "unknown", "update", "upper", "use", "user", "using",
                    "validate", "values", "varbinary", "variable", "varying", "view", "when", "where", "with",
                    "work", "writetext", "year"
                });

                //keyword + other keyword
                rexList.add("connect +by");
                rexList.add("for +fetch +only");
                rexList.add("for +each +row");
                rexList.add("is +(not +)?null");
                rexList.add("not +like");
                rexList.add("start +with");

                // Apply...
                rexList.add("cross +apply");
                rexList.add("distribute +on");
                rexList.add("outer +apply");

                rexList.add("with +\\( *nolock *\\)");
                rexList.add("with +\\( *rowlock *\\)");
                rexList.add("with +\\( *tablock *\\)");
            }
        }


        protected internal class Informix : ReservedWord {

			protected internal Informix() {
				// Appended after the general list, so words present in both occur in stringList
				// twice; this list also adds "not" and "or".
				stringList.getStringList().AddRange(new List<string> {
					"abs", "add", "after", "alias", "all", "alter", "any", "asc", "atomic", "avg", "begin", "between", "binary", 
					"bit", "blob", "boolean", "break", "by", "byteint", "call", "cascade", "cast", "char", "char_convert", "character", 
					"check", "checkpoint", "chr", "clob", "close", "coalesce", "comment", "commit", "connect", "constraint", 
					"continue", "convert", "count", "create", "cross", "current", "current_date", "current_time",
					"current_timestamp", "cursor", 
					"date", "dateadd", "datediff", "datename", "datepart", "datetime", "day", "dba", "dbspace", "deallocate", 
					"dec", "decimal", "declare", "decode", "default", "delete", "desc", "distinct", "do", "double", "drop",  
					"each", "encrypted", "end", "endif", "escape", "exception", "exec", "execute", "exists", "exit", "fetch", "first", 
					"float", "for", "from", "foreign", "full", "function", "getdate", "getutcdate", "go", "goto", "grant", "group", 
					"holdlock", "identified", "if", "in", "index", "initial", "inner", "inout", "insert", "instead", "int", "integer",
					"into", "isolation", "isnull", "key", "lag", "lead", "left", "len", "length", "like", "lock", "long", "loop", 
					"match", "max", "membership", "message", "min", "mode", "modify", "month", "money", "named", "natural", "nclob", 
					"new", "next", "noholdlock", "nolock", "not", "ntext", "null", "nullif", "number", "numeric", "varchar", "nvl", 
					"of", "off", "old", "on", "open", "option", "options", "or", "order", "others", "out", "outer", "package", 
					"passthrough", "pctincrease", "precision", "prepare", "primary", "print", "privileges", "proc", "procedure", 
					"raiserror", "readtext", "real", "reference", "references", "referencing", "release", "remote", "rename", 
					"replace", "replicate", "resource", "restrict", "return", "revoke", "right", "rollback", "round", "rtrim", 
					"save", "savepoint", "schedule", "select", "set", "share", "sign", "simple_integer", "smallint", "snapshot", 
					"some", "sql", "sqlcode", "sqlid", "sqlstate", "start", "statement", "stop", "storage", "substr", "subtrans", 
					"subtransaction", "sum", "synchronize", "synonym", "syntax_error", "sys", "sysdate", "table", "tablespace", 
					"temporary", "then", "time", "timestamp", "timestmp", "tinyint", "to", "to_char", "tran", "translate", "trigger", "trunc", 
					"truncate", "tsequal", "union", "unique", "unknown", "update", "upper", "use", "user", "using", "validate", "values", 
					"varbinary", "varchar2", "varchar", "variable", "varying", "view", "when", "where", "while", "with", "work", "writetext", "year"
				});

				//exception + join
				//on	+	exception
				//raise	+	exception
				//right	+	exception	+	join
				//left	+	exception	+	join
				//is	[not]	distinct	from
				//connect	by
				//for	fetch	only
				//for	each	row
				//is	[not]	null
				//not	like
				//start	with

				rexList.add("exception +join");
				// Exception-join phrases: EXCEPTION JOIN alone and with LEFT or RIGHT, plus ON
				// EXCEPTION and RAISE EXCEPTION.
				rexList.add("on +exception");
				rexList.add("raise +exception");
				rexList.add("right +exception +join");
				rexList.add("left +exception +join");
				rexList.add("is +distinct +from");

				rexList.add("connect +by");
				rexList.add("for +fetch +only");
				rexList.add("for +each +row");
				rexList.add("is +(not +)?null");
				rexList.add("not +like");
				rexList.add("start +with");
			}
		}


		/// <summary>
		/// Adds only the date-literal rule, which is built directly as a Regex object with its own
		/// token count and first-string test rather than from a plain pattern string.
		/// </summary>
		protected internal class MSAccess : ReservedWord {

			protected internal MSAccess() {

				// The unescaped '.' matches any single character, so "#1/2/3#" and "#1.2.3#" both
				// match.
				// The rule spans five tokens, and the check starts from a token that ends with
				// "#".
				rexList.add(new Regex(KG.RESERVED_WORD, KN.UNDEF, @"#[0-9]+.[0-9]+.[0-9]+#").setNbrofTokensForMatching(5).setFirstStringToTest("#").setActionFirstString(RegexFirstStringAction.ENDSWITH));
			}
		}

		/// <summary>
		/// Adds DISTRIBUTE ON and ORGANIZE ON as phrases; its words come only from the general
		/// list.
		/// </summary>
		protected internal class Netezza : ReservedWord {

			protected internal Netezza() {

				//keyword + other keyword
				rexList.add("distribute +on");
				rexList.add("organize +on");
			}
		}

		/// <summary>
		/// Used for POSTGRESQL, REDSHIFT, VERTICA and YELLOWBRICK; adds transaction, TRY/CATCH
		/// block, GRANT EXECUTE and OUTER APPLY phrases.
		/// </summary>
		protected internal class PostgreSQL : ReservedWord {

			protected internal PostgreSQL() {
				rexList.add("rollback +transaction");
				rexList.add("begin +transaction");
				rexList.add("begin +try");
				rexList.add("end +catch");
				rexList.add("end +try");
				rexList.add("grant +execute");
				rexList.add("outer +apply");
			}
		}

		/// <summary>
		/// No constructor rules; only the SQL user-word hook changes, making IF a function and
		/// setting layout flags on the bracket that follows it.
		/// </summary>
		protected internal class MySQL : ReservedWord {
			public override bool parseSQLUserReservedWord(Token token) {

				bool match = base.parseSQLUserReservedWord(token);

				if(match) {
					return true;
				}

				// Looked up before the checks so the bracket branch below can test whether the
				// previous token is IF.
				Token lastToken = token.getLastNoBracketNoComment();

				// When this hook is reached for "if", it is tagged SQL_FUNCTION with KN.IF, and
				// parse then adds RESERVED_WORD to it too.
				if (token.eqLc("if")) {
					token.key.addMatchedKeyword(KG.SQL_FUNCTION, KN.IF);
					return true;
				}

				// The layout flags below are set, and true is returned, only when the bracket
				// follows a token that is also IF.
				if (token.eq("(")) {
					Bracket br = token.getBracket();

					if(lastToken.isAlso(KN.IF)) {
						// Marks the bracket as holding a condition rather than a comma list, asks
						// for an indent increase after it and sets both setLB flags.
						br.setSurroundsCondition(true);
						br.setSurroundsCommaList(false);
						br.setPrimaryIndentIncreaseAfter(true);
						br.setLB(true, true);
						// Returning true makes parse also tag this "(" token as RESERVED_WORD.
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Teradata's own word list is appended to the general one and adds Teradata-specific words
		/// and functions, including "and", "or" and "not". Its phrase rules are the shared SQL
		/// ones.
		/// </summary>
		protected internal class Teradata : ReservedWord {

			protected internal Teradata() {

				stringList.getStringList().AddRange(new List<string> {
					"abort", "abortsession", "abs", "access_lock", "account", "acos", "acosh", "add", "add_months", "admin", "after", "aggregate", 
					"all", "alter", "amp", "and", "ansidate", "any", "arglparen", "asc", "asin", "asinh", "at", "atan", "atan2", "atanh", "atomic", 
					"authorization", "ave", "average", "avg", "before", "begin", "between", "bigint", "binary", "blob", "both", "bt", "but", "by", 
					"byte", "byteint", "bytes", "call", "casespecific", "case_n", "cast", "cd", "char", "char2hexint", "character", "characters", 
					"character_length", "chars", "char_length", "check", "checkpoint", "class", "clob", "close", "cluster", "cm", "coalesce", "collation", 
					"collect", "column", "comment", "commit", "compress", "constraint", "constructor", "consume", "contains", "continue", "convert_table_header", "corr", 
					"cos", "cosh", "count", "covar_pop", "covar_samp", "create", "cross", 
					"cs", "csum", "ct", "cube", "current", "current_date", "current_time", "current_timestamp", "cursor", "cv", "cycle", 
					"database", "datablocksize", "date", "dateform", "day", "deallocate", "dec", "decimal", "declare", "default", "deferred", "degrees", 
					"del", "delete", "desc", "deterministic", "diagnostic", "disabled", "distinct", "do", "domain", "double", "drop", "dual", "dump", 
					"dynamic", "each", "echo", "else", "elseif", "enabled", "end", "eq", "equals", "error", "errorfiles", "errortables", "escape", 
					"et", "except", "exec", "execute", "exists", "exit", "exp", "explain", "external", "extract", "fallback", "fastexport", "fetch", 
					"first", "float", "for", "foreign", "format", "found", "freespace", "from", "full", "function", "ge", "generated", "give", "grant", 
					"graphic", "group", "grouping", "gt", "handler", "hash", "hashamp", "hashbakamp", "hashbucket", "hashrow", "having", "help", "hour", 
					"identity", "if", "immediate", "in", "inconsistent", "index", "initiate", "inner", "inout", "input", "ins", "insert", "instance", 
					"instead", "int", "integer", "integerdate", "intersect", "interval", "into", "iterate", "jar", "join", "journal", "key", "kurtosis", 
					"language", "large", "le", "leading", "leave", "left", "like", "limit", "ln", "loading", "local", "locator", "lock", "locking", "log", 
					"logging", "logon", "long", "loop", "lower", "lt", "macro", "map", "mavg", "max", "maximum", "mcharacters", "mdiff", "merge", "method",  
					"min", "mindex", "minimum", "minus", "minute", "mlinreg", "mload", "mod", "mode", "modifies", "modify", "monitor", "monresource", "monsession", 
					"month", "msubstr", "msum", "multiset", "named", "natural", "ne", "new", "new_table", "next", "no", "none", "not", "nowait", "null", 
					"nullif", "nullifzero", "numeric", "object", "objects", "octet_length", "of", "off", "old", "old_table", "on", "only", "open", "option", 
					"or", "order", "ordering", "out", "outer", "over", "overlaps", "override", "parameter", "password", "percent", "percent_rank", "perm", 
					"permanent", "position", "precision", "prepare", "preserve", "primary", "privileges", "procedure", "profile", "protection", "public", 
					"qualified", "qualify", "quantile", "queue", "radians", "random", "range_n", "rank", "reads", "real", "recursive", "references", "referencing", "regr_avgx", 
					"regr_avgy", "regr_count", "regr_intercept", "regr_r2", "regr_slope", "regr_sxx", "regr_sxy", "regr_syy", "relative", "release", "rename", "repeat", "replace", 
					"replcontrol", "replication", "request", "restart", "restore", "result", "resume", "ret", "retrieve", "return", "returns", "revalidate", "revoke", "right", "rights", 
					"role", "rollback", "rollforward", "rollup", "row", "rowid", "rows", "row_number", "sample", "sampleid", "scroll", "second", "sel", 
					"select", "session", "set", "setresrate", "sets", "setsessrate", "show", "sin", "sinh", "skew", "smallint", "some", "soundex", "specific", 
					"spool", "sql", "sqlexception", "sqltext", "sqlwarning", "sqrt", "ss", "start", "startup", "statement", "statistics", "stddev_pop", "stddev_samp", 
					"stepinfo", "string_cs", "subscriber", "substr", "substring", "sum", "summary", "suspend", "table", "tan", "tanh", "tbl_cs", "temporary", "terminate", 
					"then", "threshold", "time", "timestamp", "timezone_hour", "timezone_minute", "title", "to", "top", "trace", "trailing", "transaction", "transform", "translate", 
					"translate_chk", "trigger", "trim", "type", "uc", "udtcastas", "udtcastlparen", "udtmethod", "udttype", "udtusage", "uescape", "undefined", "undo", "union", 
					"unique", "until", "upd", "update", "upper", "uppercase", "user", "using", "value", "values", "varbyte", "varchar", "vargraphic", "varying", "var_pop" , "var_samp", "view", "volatile", 
					"when", "where", "while", "width_bucket", "with", "without", "work", "year", "zeroifnull", "zone"
				});

				//keyword + other keyword
				rexList.add("connect +by");
				rexList.add("for +fetch +only");
				rexList.add("for +each +row");
				rexList.add("is +(not +)?null");
				rexList.add("not +like");
				rexList.add("start +with");
			}
		}
	}

}
