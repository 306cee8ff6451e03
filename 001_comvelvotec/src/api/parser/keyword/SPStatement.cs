using System.Collections.Generic;
using System.Linq;
using com.velvotec.api.enums;
using com.velvotec.api.parser.regex;
using com.velvotec.api.tokens.token;

namespace com.velvotec.api.parser.keyword
{
	/// <summary>
	/// Picks one dialect-specific subclass per database and keeps all match rules in static lists,
	/// so only one dialect's rules are active at a time.
	/// </summary>
	public class SPStatement
	{
		protected internal const KG KWG = KG.SP_STMT_STARTER;
		protected internal static MatchRulesString stringList;
		protected internal static MatchRulesRegex rexList;

		protected internal static TokenList tokenlist;
		private static SPStatement parser;

		private static DB saveCurrentDB;

		// must take the tokenlist from MAIN
		public static void initParser(TokenList tl)
		{
			tokenlist = tl;
			OptionsApi global = tokenlist.getGui();
			// we check if we have a new DB 
			if (global.ist(saveCurrentDB))
			{
				return;
			}


			saveCurrentDB = global.getDb();
			// New rule lists are made before the dialect constructor runs, because each subclass
			// constructor adds its rules into these static lists.
			stringList = new MatchRulesString(KWG);
			rexList = new MatchRulesRegex(KWG);

			switch (saveCurrentDB.innerEnumValue)
			{
				// ANYSQL uses the Oracle rules, and AZURE and SNOWFLAKE use the SQL Server rules.
				case DB.InnerEnum.ANYSQL:
					parser = new Oracle();
					break;
				case DB.InnerEnum.AZURE:
					parser = new SQLServer();
					break;
				case DB.InnerEnum.HSQLDB:
					parser = new HyperSQL();
					break;
				case DB.InnerEnum.INFORMIX:
					parser = new Informix();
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
				case DB.InnerEnum.TERADATA:
					parser = new Teradata();
					break;

				default:
					parser = new SPStatement();
					break;
			}
			// execute this LAST!
			rexList.getRegexList().Sort();
			stringList.finish();
		}

		// here we do the anchor assignements for all dialcts.
		// it is default behavior
		public virtual void applyRegexActionsDefault(Token token)
		{
			// A line break is set only when the matched rule gives no line-break setting of its
			// own.
			MatchAction ma = token.key.getKeywordMatchActions(KG.SP_STMT_STARTER);
			if (ma == null || ma.getLbB() == null)
				token.lbr.setNbrOfLinebreaks(1, null);
		}

		public static void parse(params Skip[] skipValues)
		{
			// Each pass starts from the beginning of the token list, so parse can be called more
			// than once over the same tokens.
			tokenlist.resetLoopIndex();
			while (tokenlist.hasMoreTokens())
			{
				Token token = tokenlist.getNextAfterHasMore(skipValues);
				parser.parse(token);
			}
		}

		private void parse(Token token)
		{
			// Tokens inside brackets are never treated as statement starters.
			if (token.getBracketLevel() > 0)
				return;
			bool found = rexList.match(token);
			// String contains is faster and was chosen over Regex
			// String has the limitation that it works on whole lines, so: "SELECT * FROM TABLE" will no be recognized.
			// The registered string "create package" would be found for:  create or replace package body ....
			if (!found)
			{
				stringList.match(token);
			}

			// The string match result is not kept, so parseContext also runs after a string match;
			// only a regex match skips it.
			if (!found)
			{
				parser.parseContext(token);
			}
		}


		// scans backwards for the last sql-stateent and checks "set setTrans serializable;" for example
		public static void parse2ndPass_SETisSQL(params Skip[] values)
		{
			// Holds the statement-start tokens seen since the last delimiter; a SET is checked
			// against the newest one.
			IList<Token> sqlStack = new List<Token>();

			tokenlist.resetLoopIndex();

			while (tokenlist.hasMoreTokens())
			{
				Token token = tokenlist.getNextAfterHasMore(values);
				if (token.roleStmt.isStartSQL())
				{
					sqlStack.Add(token);
				}
				else
				{
					// Without an open statement on the stack, a SET stays a stored-procedure
					// statement start.
					if (sqlStack.Count > 0)
					{
						if (token.roleToken.isDelimiter())
						{
							sqlStack.Clear();
						}
						else if (token.eq(KWG))
						{
							if (parser.parse2ndPAssSETisSQL(sqlStack, token))
							{
								// The stack is kept so that later SET tokens in the same UPDATE
								// are still counted.
								continue;
							}
							else
							{
								// Once a SET is rejected as part of the statement, the stack is
								// cleared, so later SETs stand as statement starts until a new
								// statement begins.
								sqlStack.Clear();
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Default for dialects where SET never belongs to a preceding SQL statement.
		/// </summary>
		protected internal virtual bool parse2ndPAssSETisSQL(IList<Token> sqlStack, Token token)
		{
			return false;
		}

		// set is actually in Oracle a statement start, but in SQL-SERVER an eleent in other sql-statements
		protected internal static bool parseSETisSQL(IList<Token> sqlStack, Token token)
		{
			// Callers call this only with a non-empty stack; an empty list would throw here.
			Token currStackToken = sqlStack[sqlStack.Count - 1];
			if (currStackToken.isAlso(KN.UPDATE))
			{
				if (token.isAlso(KN.SET_IN_SP))
				{
					currStackToken.now.increaseNbrOfSetAfterUpdate();
					// Only the first SET after an UPDATE is turned into the UPDATE's SET clause; a
					// second SET in the same statement counts 2 and stays a statement start.
					if (currStackToken.now.getNbrOfSetAfterUpdate() < 2)
					{
						// The old keyword is replaced, so the token now carries only the
						// SET_IN_UPDATE match in group SQL_STRUCTURE.
						token.key = new TokenKeyword(token);
						MatchedKeyword md = new MatchedKeyword(token);
						md.setMatchActions(1, null, null, 1);
						md.setGroup(KG.SQL_STRUCTURE);
						md.setKName(KN.SET_IN_UPDATE);
						token.key.addMatchedKeyword(md);
						return true;
					}
					else
					{
						return false;
					}
				}
			}

			return false;
		}



		/// <summary>
		/// Hook for dialect-specific checks on tokens that no rule matched; the default does
		/// nothing.
		/// </summary>
		protected internal virtual void parseContext(Token token)
		{
		}

		public static SPStatement getParser()
		{
			return parser;
		}

		protected internal class Oracle : SPStatement
		{
			protected internal Oracle()
			{
				// Mostly SQLPlus statements, see:
				// http://docs.oracle.com/cd/B28359_01/appdev.111/b28419/qstart.htm
				stringList.getStringList().AddRange(new List<string> { "accept", "append", "archive", "attribute", "break", "btitle", "change", "clear", "commit", "column", "compute", "connect", "copy", "define", "del", "describe", "disconnect", "edit", "execute", "exit", "get", "help", "host", "input", "list", "password", "pause", "print", "prompt", "quit", "recover", "remark", "repfooter", "repheader", "rollback", "run", "save", "show", "shutdown", "spool", "start", "startup", "store", "timing", "ttitle", "undefine", "variable", "whenever" });
				rexList.add("start +with");
				rexList.add("connect +by");
				rexList.add("exit +when");
				rexList.add("drop +(proc|procedure) +\\S+");
				rexList.add("drop +(func|function) +\\S+");
				rexList.add("for +\\S+ +in$", KN.FOR_IN);
			}
		}

		protected internal class SQLServer : SPStatement
		{
			protected internal SQLServer()
			{
				rexList.add("continue$");
				rexList.add("set$", KN.SET_IN_SP);
				// The goto label is part of the match, so "goto label" is seen as one statement
				// start.
				rexList.add("goto +\\S+", null, 1);
				rexList.add("throw$");
				rexList.add("waitfor$");
				rexList.add("print +\\S");

				rexList.add("raiserror$", Action.PRIMARY_INDENT_NULL);
				rexList.add("checkpoint$", Action.PRIMARY_INDENT_NULL);
				rexList.add("kill$", Action.PRIMARY_INDENT_NULL);
				rexList.add("kill +query +notification +subscription +\\S+", Action.PRIMARY_INDENT_NULL);
				rexList.add("kill +stats +job +\\S+", Action.PRIMARY_INDENT_NULL);
				rexList.add("reconfigure( +with +override)?", Action.PRIMARY_INDENT_NULL);
				rexList.add("shutdown( +with +nowait)?", Action.PRIMARY_INDENT_NULL);
				rexList.add("use +\\S+", Action.PRIMARY_INDENT_NULL);
				rexList.add("backup", Action.PRIMARY_INDENT_NULL);
				rexList.add("restore", Action.PRIMARY_INDENT_NULL);
				rexList.add("alter +\\S+", Action.PRIMARY_INDENT_NULL);
				rexList.add("drop +(proc|procedure) +\\S+");
				rexList.add("create +\\S+", Action.PRIMARY_INDENT_NULL);
				rexList.add("grant +\\S", Action.PRIMARY_INDENT_NULL);
				rexList.add("dbcc +\\S+", Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST);
				// SYNONYM_IS_TYPE !!!
				rexList.add("declare$", KN.DECLARE);

				rexList.add("deny$");
				rexList.add("exception?", null, 1);
				rexList.add("go$", 1, 1, null, null, Action.PRIMARY_INDENT_NULL);
				rexList.add("revert$");
				rexList.add("revoke$");
				rexList.add("return$");

				rexList.add("begin +tran(saction)?", KN.BEGIN_TRANS);
				rexList.add("begin +distributed +tran(saction)?", KN.BEGIN_TRANS);
				rexList.add("commit +tran(saction)?");
				rexList.add("commit( +work)?");
				rexList.add("rollback +tran(saction)?");
				rexList.add("rollback( +work)?");
				rexList.add("save +tran(saction)?");

				rexList.add("setuser$");
				rexList.add("truncate$");

				// The character class stops at whitespace and "(", so "with name(" matches only
				// the common table expression name.
				rexList.add("with +[^\\s\\(]+", Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
				rexList.add("with +xmlnamespaces", Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
				rexList.add("exec +\\S+", KN.EXECUTE);
				rexList.add("execute +\\S+", KN.EXECUTE);
			}

			protected internal override bool parse2ndPAssSETisSQL(IList<Token> sqlStack, Token token)
			{
				return parseSETisSQL(sqlStack, token);
			}
		}

		protected internal class Informix : SPStatement
		{
			protected internal Informix()
			{
				rexList.add("call");
				// The two-word forms come before plain "continue" and "exit" so the longer
				// statements have their own actions; the final order is set by the sort in
				// initParser.
				rexList.add("continue +(foreach|if|loop|while)", 1, 1);
				rexList.add("continue");
				rexList.add("define");
				rexList.add("exit (foreach|if|loop|while)", 1, 1);
				rexList.add("exit");
				rexList.add("exception", 1, 1, -1, 1);
				rexList.add("execute");
				rexList.add("let");
				rexList.add("object", 1, null, null, 1);
				rexList.add("on exception");
				rexList.add("raise exception");
				rexList.add("record", 1, null, null, 1);
				rexList.add("return(s)?");
				rexList.add("system");
				rexList.add("trace");
			}
		}

		protected internal class MySQL : SPStatement
		{
			protected internal MySQL()
			{
				// Matches CREATE [OR REPLACE] ALGORITHM = MERGE across up to six tokens, for
				// example create, or, replace, algorithm, =, merge.
				// https://dev.mysql.com/doc/refman/5.7/en/create-view.html
				Regex regAlg = new Regex(KG.SP_STMT_STARTER, KN.UNDEF, "create +(or +replace +)?ALGORITHM *= *MERGE").setNbrofTokensForMatching(6);
				regAlg.getMatchActionsForUpdate().setLinebreaks(null, 1);
				rexList.add(regAlg);
				// https://docs.oracle.com/cd/E17952_01/connector-j-5.1-en/connector-j-stored-procedures-extensions.html
				rexList.add("exception$", 1, 1, -1, 1);
				rexList.add("object$", 1, null, null, 1);
				rexList.add("record$", 1, null, null, 1);
				rexList.add("repeat$", 1, null, null, 1);
				rexList.add("return(s)?$");
				rexList.add("set$", KN.SET_IN_SP);
			}

			protected internal override bool parse2ndPAssSETisSQL(IList<Token> sqlStack, Token token)
			{
				return parseSETisSQL(sqlStack, token);
			}
		}

		protected internal class Teradata : SPStatement
		{
			protected internal Teradata()
			{
				// Teradata adds only this rule to the default behaviour.
				rexList.add("Collect +statistics$", 1);
			}
		}

		protected internal class HyperSQL : SPStatement
		{
			protected internal HyperSQL()
			{
				// drop, insert, update, select --> can be covered with constants
				// "all methods in the list of routines must be distinct.
				// For SQL statements, a declaration of a routine with the same name overrides a previous routine" --> no overload!
				// tested OK with 2.3.2
				rexList.add("drop$");

				// https://hsqldb.org/doc/2.0/guide/sqlroutines-chapt.html#src_sql_statement_types
				// https://hsqldb.org/doc/2.0/guide/sqlroutines-chapt.html#src_sql_control_statements
				// no "get diagnostics" --> is a compound in the SQL Spec, and is better handled in the first pass!
				// no "signal" or "resignal" --> causes SP_SIGNALDATA in the grammer, really not required
				rexList.add("declare$", KN.DECLARE);
				rexList.add("truncate$");

				rexList.add("iterate$");
				rexList.add("leave$");
				rexList.add("return(s)?$");
				rexList.add("resignal$");
				rexList.add("call$");

				//	<assignment_target> <equals operator> <update_source>
				// <assignment_target> ::= <target_specification> [ { <comma> <target_specification> }... ]
				// <target_specification> ::= <identifier> [ <left_bracket_or_trigraph> <simple_value_specification> <right_bracket_or_trigraph> ]
				// <update_source> ::= <value_expression>
				// The difference between <assignment_statement> and <set_statement> is due to the ODBC escape syntax { SET ... } which takes precedence.  Use of this escape syntax is discouraged.
				// we deal with it along the set:

				rexList.add("set$", KN.SET_IN_SP);
				rexList.add("signal$");
				rexList.add("start +transaction$");
				rexList.add("set +transaction$");
				rexList.add("commit$");
				rexList.add("rollback$");
				rexList.add("savepoint$");
				rexList.add("release +savepoint$");

				// missing for 2.3.2!
				rexList.add("lock$");
				rexList.add("connect$");
				rexList.add("disconnect$");
			}

			protected internal override bool parse2ndPAssSETisSQL(IList<Token> sqlStack, Token token)
			{
				return parseSETisSQL(sqlStack, token);
			}
		}
	}
}
