/*
 * Classifies flow-control keywords (CASE, IF, BEGIN/END, LOOP, WHILE and dialect forms) in
 * stored-procedure code for the database chosen in the options. initParser builds one shared regex
 * rule list, lets the chosen dialect subclass's constructor append its own patterns, and then
 * sorts the list; it has to run before parse or the second pass. parse takes one token and the
 * current structure stack, stores both in static fields, matches the token against the rules, then
 * runs the CASE, IF, BEGIN, LOOP and WHILE checks that each dialect overrides. The second pass
 * walks the token list again and regroups keywords found inside ordinary SQL statements as
 * reserved words.
 */
namespace com.velvotec.api.parser.keyword;

using com.velvotec.api;
using com.velvotec.api.enums;
using com.velvotec.api.parser.regex;
using com.velvotec.api.tokens.token;
using System.Collections.Generic;

public class SPSFlowControl
{
	protected internal const KG KWG = KG.SP_STMT_STARTER;
	/// <summary>
	/// One rule list shared by the general rules and the active dialect; dialect constructors write
	/// into it, so it is rebuilt before each new dialect instance is created.
	/// </summary>
	protected internal static MatchRulesRegex rexList;
	protected internal static TokenList tokenlist;
	/// <summary>
	/// Dialect instance chosen in initParser; the second pass reaches the dialect overrides through
	/// this field.
	/// </summary>
	protected internal static SPSFlowControl parser;
	/// <summary>
	/// These three are set on every parse call and read by the check methods, so every check in one
	/// call works on the same stack, top token and current token.
	/// </summary>
	protected internal static IList<Token> structStack;
	protected internal static Token currentStackToken;
	protected internal static Token token;

	/// <summary>
	/// Database the rules were last built for; initParser returns early when ist reports a match
	/// for it.
	/// </summary>
	protected internal static DB saveCurrentDB;
	protected internal static bool beginFound, asFound;

	public static void initParser(TokenList tl)
	{
		tokenlist = tl;
		OptionsApi gui = tokenlist.getGui();
		// While ist holds for the saved database, the rules and parser from the previous call stay
		// in place and nothing is rebuilt.
		if (gui.ist(saveCurrentDB))
		{
			return;
		}

		saveCurrentDB = gui.getDb();
		// The general rules must be created before the switch, because each dialect constructor
		// appends to the fresh rexList; in the reverse order the dialect patterns would land in a
		// list that is then replaced.
		setGeneralMatchRules();
		// ANYSQL gets the Oracle rules, AZURE and SNOWFLAKE share the SQL Server rules, and any
		// value not listed falls back to AnySQL.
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
				parser = new AnySQL();
				break;
		}
		// Sorting comes last so the dialect patterns are ordered together with the general ones.
		rexList.getRegexList().Sort();
	}

	/// <summary>
	/// Every pattern ends in $, and ELSE is tagged ELSE_IF here; checkCASE passes it as ELSE_CASE
	/// inside a CASE, while the IF checks keep it as ELSE_IF.
	/// </summary>
	protected internal static void setGeneralMatchRules()
	{
		rexList = new MatchRulesRegex(KG.SP_STMT_STARTER);
		rexList.addStructRegex("and$", KN.AND_OR);
		rexList.addStructRegex("or$", KN.AND_OR);
		rexList.addStructRegex("begin$", KN.BEGIN);
		rexList.addStructRegex("end$", KN.END);
		rexList.addStructRegex("case$", KN.CASE);
		rexList.addStructRegex("when$", KN.WHEN);
		rexList.addStructRegex("end case$", KN.END_CASE);
		rexList.addStructRegex("then$", KN.THEN);
		rexList.addStructRegex("else$", KN.ELSE_IF);
		rexList.addStructRegex(";$", KN.SEMICOLON);
	}

	public virtual void parse(IList<Token> ss, Token t)
	{
		structStack = ss;
		// ss must hold at least one token, since its last element is read as the top of the stack.
		currentStackToken = structStack[structStack.Count - 1];
		token = t;
		// The token is matched before any check so that the checks can test its keyword; CASE is
		// checked first, then IF, BEGIN, LOOP and WHILE.
		rexList.match(token);
		checkCASE();
		checkIf();
		checkBegin();
		checkLoop();
		checkWhile();
	}

	/// <summary>
	/// The Skip values are handed to getNextAfterHasMore for every token read in the pass.
	/// </summary>
	public static void parse2ndPass_CASE_IF_BEGIN_END_isSQL(params Skip[] values)
	{
		parse2ndPassTokenisSQL(values);
	}

	private static void parse2ndPassTokenisSQL(params Skip[] values)
	{
		// Holds SQL statement starts seen since the last delimiter; a flow-control keyword is only
		// reconsidered while this is non-empty, so keywords outside SQL statements keep their
		// role.
		IList<Token> sqlStack = new List<Token>();
		tokenlist.resetLoopIndex();
		while (tokenlist.hasMoreTokens())
		{
			Token t = tokenlist.getNextAfterHasMore(values);
			if (t.roleStmt.isStartSQL())
			{
				sqlStack.Add(t);
			}
			else if (sqlStack.Count > 0)
			{
				if (t.roleToken.isDelimiter())
				{
					// A delimiter ends the SQL statement, so later keywords are judged as
					// procedure code again.
					sqlStack.Clear();
				}
				else if (t.eq(KG.SP_STMT_STARTER))
				{
					// The dialect hooks are tried in the order CASE, IF, BEGIN/END; when one
					// retags the token the stack is kept, and when none does the statement is
					// treated as finished and the stack is cleared.
					if (parser.parse2ndPassCASEisSQL(sqlStack, t))
					{
						continue;
					}
					else if (parser.parse2ndPassIFisSQL(t))
					{
						continue;
					}
					else if (parser.parse2ndPassBeginEndisSQL(t))
					{
						continue;
					}
					else
					{
						sqlStack.Clear();
					}
				}
			}
		}
	}

	/// <summary>
	/// Example: with SELECT at index 10 at the bottom of sqlStack and a token whose align token is
	/// a CASE at index 12, 12 &gt; 10, so the token is regrouped from SP_STMT_STARTER to
	/// RESERVED_WORD with its KN unchanged. With no align token, or a CASE before the statement
	/// start, the result is false.
	/// </summary>
	private bool parse2ndPassCASEisSQL(IList<Token> sqlStack, Token t)
	{
		if (t.key.hasAlignToken())
		{
			Token partner = t.key.getAlignToken();
			if (partner.isAlso(KN.CASE) && partner.getIndex() > sqlStack[0].getIndex())
			{
				t.key.replace(KG.SP_STMT_STARTER, t.key.getKN(), KG.RESERVED_WORD, t.key.getKN());
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Second-pass hooks; the base returns false, so only dialects that override them retag IF or
	/// BEGIN/END.
	/// </summary>
	protected internal virtual bool parse2ndPassIFisSQL(Token t)
	{
		return false;
	}

	protected internal virtual bool parse2ndPassBeginEndisSQL(Token t)
	{
		return false;
	}

	/// <summary>
	/// Empty in the base; dialect subclasses supply IF, LOOP and WHILE handling.
	/// </summary>
	protected internal virtual void checkIf()
	{
	}

	protected internal virtual void checkLoop()
	{
	}

	protected internal virtual void checkWhile()
	{
	}

	/// <summary>
	/// Static, so every dialect shares it. Inside an open CASE, WHEN, ELSE, THEN and AND/OR are
	/// passed with CASE-specific kinds, and either a bare END or END CASE closes it.
	/// </summary>
	protected internal static void checkCASE()
	{
		Structure.checkStart(KG.SP_STMT_STARTER, KN.CASE);
		if (currentStackToken.isAlso(KN.CASE))
		{
			Structure.checkIn(KG.SP_STMT_STARTER, KN.WHEN, KN.WHEN_CASE);
			Structure.checkIn(KG.SP_STMT_STARTER, KN.ELSE_IF, KN.ELSE_CASE);
			Structure.checkIn(KG.SP_STMT_STARTER, KN.THEN, KN.THEN_CASE);
			Structure.checkIn(KG.SP_STMT_STARTER, KN.AND_OR, KN.AND_OR_CASE);
			Structure.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_CASE);
			Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_CASE);
		}
	}

	/// <summary>
	/// Kept by AnySQL, HyperSQL, DB2, MySQL and SQLServer: a BEGIN block closes on a bare END or on
	/// END_BEGIN.
	/// </summary>
	protected internal virtual void checkBegin()
	{
		Structure.checkStart(KG.SP_STMT_STARTER, KN.BEGIN, MatchAction.ma_1_n_n_1);
		if (currentStackToken.isAlso(KN.BEGIN))
		{
			Structure.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_BEGIN);
			Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_BEGIN);
		}
	}

	/// <summary>
	/// Fallback dialect; it adds no patterns, and its LOOP and IF checks accept either a bare END
	/// or the specific END form.
	/// </summary>
	protected internal sealed class AnySQL : SPSFlowControl
	{
		protected internal override void checkLoop()
		{
			Structure.checkStart(KG.SP_STMT_STARTER, KN.LOOP, MatchAction.ma_1_n_n_1);
			if (currentStackToken.isAlso(KN.LOOP))
			{
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_LOOP);
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_LOOP);
			}
		}

		protected internal override void checkIf()
		{
			Structure.checkStart(KG.SP_STMT_STARTER, KN.IF);
			if (currentStackToken.isAlso(KN.IF))
			{
				Structure.checkIn(KG.SP_STMT_STARTER, KN.THEN, KN.THEN_IF);
				Structure.checkIn(KG.SP_STMT_STARTER, KN.ELSE_IF, KN.ELSE_IF);
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_IF);
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_IF);
			}
		}

		protected internal override void checkWhile()
		{
			Structure.checkStart(KG.SP_STMT_STARTER, KN.WHILE, MatchAction.ma_1_n_n_1);
			if (currentStackToken.isAlso(KN.WHILE))
			{
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_WHILE);
			}
		}
	}


	protected internal sealed class HyperSQL : SPSFlowControl
	{
		public HyperSQL()
		{
			// ' +' allows one or more spaces; BEGIN ATOMIC and BEGIN NOT ATOMIC both count as
			// BEGIN.
			rexList.addStructRegex("begin +atomic$", KN.BEGIN);
			rexList.addStructRegex("begin +not +atomic$", KN.BEGIN);
			rexList.addStructRegex("for$", KN.FOR_LOOP);
			rexList.addStructRegex("end +for$", KN.END_FOR_LOOP);
			rexList.addStructRegex("loop$", KN.LOOP);
			rexList.addStructRegex("end +loop$", KN.END_LOOP);
			rexList.addStructRegex("while$", KN.WHILE);
			rexList.addStructRegex("end +while$", KN.END_WHILE);
			rexList.addStructRegex("repeat$", KN.REPEAT);
			rexList.addStructRegex("end +repeat$", KN.END_REPEAT);
			rexList.addStructRegex("if$", KN.IF);
			rexList.addStructRegex("elseif$", KN.ELSE_IF);
			rexList.addStructRegex("end +if$", KN.END_IF);
		}

		protected internal override void checkLoop()
		{
			Structure.checkStart(KG.SP_STMT_STARTER, KN.LOOP, MatchAction.ma_1_n_n_1);
			if (currentStackToken.isAlso(KN.LOOP))
			{
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_LOOP);
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_LOOP);
			}
			// FOR is its own structure that only END FOR closes, whereas LOOP above also accepts a
			// bare END.
			Structure.checkStart(KG.SP_STMT_STARTER, KN.FOR_LOOP, MatchAction.ma_1_n_n_1);
			if (currentStackToken.isAlso(KN.FOR_LOOP))
			{
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_FOR_LOOP);
			}
		}

		protected internal override void checkIf()
		{
			Structure.checkStart(KG.SP_STMT_STARTER, KN.IF);
			if (currentStackToken.isAlso(KN.IF))
			{
				Structure.checkIn(KG.SP_STMT_STARTER, KN.THEN, KN.THEN_IF);
				Structure.checkIn(KG.SP_STMT_STARTER, KN.ELSE_IF, KN.ELSE_IF);
				// In this dialect IF closes only on END IF, not on a bare END.
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_IF);
			}
		}

		protected internal override void checkWhile()
		{
			Structure.checkStart(KG.SP_STMT_STARTER, KN.WHILE, MatchAction.ma_1_n_n_1);
			if (currentStackToken.isAlso(KN.WHILE))
			{
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_WHILE);
			}
		}
	}


	protected internal sealed class DB2 : SPSFlowControl
	{
		public DB2()
		{
			rexList.addStructRegex("loop$", KN.LOOP);
			rexList.addStructRegex("end +loop$", KN.END_LOOP);

			rexList.addStructRegex("while$", KN.WHILE);
			rexList.addStructRegex("do$", KN.DO);

			rexList.addStructRegex("end +while$", KN.END_WHILE);

			rexList.addStructRegex("if$", KN.IF);
			rexList.addStructRegex("elseif$", KN.ELSE_IF);
			rexList.addStructRegex("end if$", KN.END_IF);
		}

		protected internal override void checkIf()
		{
			Structure.checkStart(KG.SP_STMT_STARTER, KN.IF);
			if (currentStackToken.isAlso(KN.IF))
			{
				Structure.checkIn(KG.SP_STMT_STARTER, KN.THEN, KN.THEN_IF);
				Structure.checkIn(KG.SP_STMT_STARTER, KN.ELSE_IF, KN.ELSE_IF);
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_IF);
			}
		}

		protected internal override void checkWhile()
		{
			Structure.checkStart(KG.SP_STMT_STARTER, KN.WHILE, MatchAction.ma_1_n_n_1);
			if (currentStackToken.isAlso(KN.WHILE))
			{
				// DO is checked only while a WHILE is on top, so it is taken as part of the WHILE
				// before END WHILE.
				Structure.checkIn(KG.SP_STMT_STARTER, KN.DO, MatchAction.ma_0_1_n_n, 1);
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_WHILE);
			}
		}

		protected internal override void checkLoop()
		{
			Structure.checkStart(KG.SP_STMT_STARTER, KN.LOOP, MatchAction.ma_1_n_n_1);
			if (currentStackToken.isAlso(KN.LOOP))
			{
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_LOOP);
			}
		}
	}


	protected internal sealed class MySQL : SPSFlowControl
	{
		public MySQL()
		{
			rexList.addStructRegex("loop$", KN.LOOP);
			rexList.addStructRegex("end +loop$", KN.END_LOOP);

			rexList.addStructRegex("while$", KN.WHILE);
			rexList.addStructRegex("do$", KN.DO);
			rexList.addStructRegex("end +while$", KN.END_WHILE);


			rexList.addStructRegex("if$", KN.IF);
			rexList.addStructRegex("elseif$", KN.ELSE_IF);
			rexList.addStructRegex("end if$", KN.END_IF);
		}

		/// <summary>
		/// Any IF inside an open SQL statement, such as the IF(...) function in a SELECT, is
		/// regrouped as a reserved word.
		/// </summary>
		protected internal override bool parse2ndPassIFisSQL(Token t)
		{
			if (t.isAlso(KN.IF))
			{
				t.key.replace(KG.SP_STMT_STARTER, t.key.getKN(), KG.RESERVED_WORD, t.key.getKN());
				return true;
			}
			return false;
		}

		protected internal override void checkIf()
		{
			// Only the token's own IF starts a structure here; THEN, ELSE and END IF are checked
			// only when the token is not IF.
			if (token.isAlso(KN.IF))
			{
				Structure.checkStart(KG.SP_STMT_STARTER, KN.IF);
			}
			else if (currentStackToken.isAlso(KN.IF))
			{
				Structure.checkIn(KG.SP_STMT_STARTER, KN.THEN, KN.THEN_IF);
				Structure.checkIn(KG.SP_STMT_STARTER, KN.ELSE_IF, KN.ELSE_IF);
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_IF);
			}
		}

		protected internal override void checkWhile()
		{
			Structure.checkStart(KG.SP_STMT_STARTER, KN.WHILE, MatchAction.ma_1_n_n_1);
			if (currentStackToken.isAlso(KN.WHILE))
			{
				Structure.checkIn(KG.SP_STMT_STARTER, KN.DO, MatchAction.ma_0_1_n_n, 1);
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_WHILE);
			}
		}

		protected internal override void checkLoop()
		{
			Structure.checkStart(KG.SP_STMT_STARTER, KN.LOOP, MatchAction.ma_1_n_n_1);
			if (currentStackToken.isAlso(KN.LOOP))
			{
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_LOOP);
			}
		}
	}

	protected internal sealed class SQLServer : SPSFlowControl
	{
		public SQLServer()
		{
			// TRY and CATCH blocks reuse BEGIN and END_BEGIN, so the inherited checkBegin pairs
			// them like plain BEGIN/END.
			rexList.addStructRegex("begin +try$", KN.BEGIN);
			rexList.addStructRegex("begin +catch$", KN.BEGIN);
			rexList.addStructRegex("end +try$", KN.END_BEGIN);
			rexList.addStructRegex("end +catch$", KN.END_BEGIN);

			rexList.addStructRegex("while$", KN.WHILE);
			rexList.addStructRegex("if$", KN.IF);
		}

		/// <summary>
		/// T-SQL has no LOOP statement, so nothing is checked.
		/// </summary>
		protected internal override void checkLoop()
		{
		}

		/// <summary>
		/// IF and ELSE are only tagged through addMatchedKeyword and never passed to Structure,
		/// since a T-SQL IF body is one statement or a BEGIN...END block with no closing keyword of
		/// its own.
		/// </summary>
		protected internal override void checkIf()
		{
			if (token.key.getTempMatchedKeyword().eq(KN.IF))
			{
				token.key.addMatchedKeyword(KG.SP_STMT_STARTER, KN.IF);
			}
			else if (token.key.getTempMatchedKeyword().eq(KN.ELSE_IF))
			{
				// may be part of CASE .. END here outside is always possible
				if (currentStackToken.isAlso(KN.CASE))
				{
				}
				else
				{
					token.key.addMatchedKeyword(KG.SP_STMT_STARTER, KN.ELSE_IF);
				}
			}
		}

		/// <summary>
		/// WHILE is only tagged as well; its body, like IF's, has no closing keyword, so no
		/// structure is started.
		/// </summary>
		protected internal override void checkWhile()
		{
			if (token.key.getTempMatchedKeyword().eq(KN.WHILE))
			{
				token.key.addMatchedKeyword(KG.SP_STMT_STARTER, KN.WHILE);
			}
		}
	}

	protected internal class Oracle : SPSFlowControl
	{
		protected internal Oracle()
		{
			rexList.addStructRegex("if$", KN.IF);
			rexList.addStructRegex("elsif$", KN.ELSE_IF);
			rexList.addStructRegex("end if$", KN.END_IF);

			// EXCEPTION is a middle section of a BEGIN block and is checked in checkBegin.
			rexList.addStructRegex("exception$", KN.EXCEPTION);

			rexList.addStructRegex("while$", KN.WHILE);
			rexList.addStructRegex("loop$", KN.LOOP);
			rexList.addStructRegex("end +loop$", KN.END_LOOP);
		}

		protected internal override void checkIf()
		{
			Structure.checkStart(KG.SP_STMT_STARTER, KN.IF);
			if (currentStackToken.isAlso(KN.IF))
			{
				Structure.checkIn(KG.SP_STMT_STARTER, KN.THEN, KN.THEN_IF);
				Structure.checkIn(KG.SP_STMT_STARTER, KN.ELSE_IF, KN.ELSE_IF);
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_IF);
			}
		}

		protected internal override void checkBegin()
		{
			Structure.checkStart(KG.SP_STMT_STARTER, KN.BEGIN, MatchAction.ma_1_n_n_1);
			if (currentStackToken.isAlso(KN.BEGIN))
			{
				// EXCEPTION is checked only while a BEGIN is on top; the block then closes on END
				// or END_BEGIN.
				Structure.checkIn(KG.SP_STMT_STARTER, KN.EXCEPTION, MatchAction.ma_1_1_n_1);
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_BEGIN);
			}
		}

		protected internal override void checkLoop()
		{
			Structure.checkStart(KG.SP_STMT_STARTER, KN.LOOP, MatchAction.ma_1_1_n_1);
			if (currentStackToken.isAlso(KN.LOOP))
			{
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_LOOP);
			}
		}

		/// <summary>
		/// WHILE is only tagged; in PL/SQL the LOOP that follows it opens the structure that END
		/// LOOP closes.
		/// </summary>
		protected internal override void checkWhile()
		{
			if (token.isAlso(KN.WHILE))
			{
				token.key.addMatchedKeyword(KG.SP_STMT_STARTER, KN.WHILE);
			}
		}
	}

	protected internal class Informix : SPSFlowControl
	{
		protected internal Informix()
		{
			// \w+ matches the single word between FOREACH and FOR, so the whole phrase becomes one
			// FOREACH keyword.
			rexList.addStructRegex("foreach +\\w+ +for$", KN.FOREACH);
			rexList.addStructRegex("end +foreach$", KN.END_FOREACH);

			rexList.addStructRegex("begin +work$", KN.BEGIN_WORK);
			rexList.addStructRegex("commit +work$", KN.COMMIT_WORK);

			rexList.addStructRegex("loop$", KN.LOOP);
			rexList.addStructRegex("end +loop$", KN.END_LOOP);

			rexList.addStructRegex("while$", KN.WHILE);
			rexList.addStructRegex("end +while$", KN.END_WHILE);

			rexList.addStructRegex("if$", KN.IF);
			rexList.addStructRegex("elif$", KN.ELSE_IF);
			rexList.addStructRegex("end if$", KN.END_IF);
		}

		protected internal override void checkIf()
		{
			Structure.checkStart(KG.SP_STMT_STARTER, KN.IF);
			if (currentStackToken.isAlso(KN.IF))
			{
				Structure.checkIn(KG.SP_STMT_STARTER, KN.THEN, KN.THEN_IF);
				Structure.checkIn(KG.SP_STMT_STARTER, KN.ELSE_IF, KN.ELSE_IF);
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_IF);
			}
		}

		protected internal override void checkWhile()
		{
			Structure.checkStart(KG.SP_STMT_STARTER, KN.WHILE, MatchAction.ma_1_n_n_1);
			if (currentStackToken.isAlso(KN.WHILE))
			{
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_WHILE);
			}
		}

		protected internal override void checkLoop()
		{
			// While a FOREACH is on top only END FOREACH is checked; LOOP is started and closed
			// only in the other case.
			Structure.checkStart(KG.SP_STMT_STARTER, KN.FOREACH, MatchAction.ma_1_n_n_1);
			if (currentStackToken.isAlso(KN.FOREACH))
			{
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_FOREACH);
			}
			else
			{
				Structure.checkStart(KG.SP_STMT_STARTER, KN.LOOP, MatchAction.ma_1_n_n_1);
				if (currentStackToken.isAlso(KN.LOOP))
				{
					Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_LOOP);
				}
			}
		}

		protected internal override void checkBegin()
		{
			// BEGIN WORK opens a block closed by COMMIT WORK; the ordinary BEGIN/END check runs
			// only when BEGIN WORK is not on top.
			Structure.checkStart(KG.SP_STMT_STARTER, KN.BEGIN_WORK, MatchAction.ma_1_n_n_1);
			if (currentStackToken.isAlso(KN.BEGIN_WORK))
			{
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.COMMIT_WORK);
			}
			else
			{
				Structure.checkStart(KG.SP_STMT_STARTER, KN.BEGIN, MatchAction.ma_1_n_n_1);
				if (currentStackToken.isAlso(KN.BEGIN))
				{
					Structure.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_BEGIN);
				}
			}
		}
	}


	protected internal sealed class Teradata : SPSFlowControl
	{
		public Teradata()
		{
			rexList.addStructRegex("loop$", KN.LOOP);
			rexList.addStructRegex("end +loop$", KN.END_LOOP);

			rexList.addStructRegex("while$", KN.WHILE);
			rexList.addStructRegex("end +while$", KN.END_WHILE);

			rexList.addStructRegex("if$", KN.IF);
			rexList.addStructRegex("end if$", KN.END_IF);
			// END IF and ENDIF both map to END_IF.
			rexList.addStructRegex("endif$", KN.END_IF);
		}

		/// <summary>
		/// BEGIN or END_BEGIN inside an open SQL statement is regrouped as a reserved word and its
		/// kind reset to UNDEF, dropping its block role.
		/// </summary>
		protected internal override bool parse2ndPassBeginEndisSQL(Token t)
		{
			if (t.eq(KN.BEGIN, KN.END_BEGIN))
			{
				t.key.replace(KG.SP_STMT_STARTER, t.key.getKN(), KG.RESERVED_WORD, KN.UNDEF);
				return true;
			}
			return false;
		}

		protected internal override void checkBegin()
		{
			Token nextNonEmpty = token.getNextNonEmpty();
			// BEGIN or END followed by "(" is used as a function, e.g. "BEGIN(A.C1)"
			if (token.eq(KN.BEGIN, KN.END) && nextNonEmpty.eq("("))
			{
				return;
			}

			// Reached only when the token is not a BEGIN or END used as a function, so the block
			// check never sees a call like BEGIN(...).
			Structure.checkStart(KG.SP_STMT_STARTER, KN.BEGIN, MatchAction.ma_1_n_n_1);
			if (currentStackToken.isAlso(KN.BEGIN))
			{
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_BEGIN);
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_BEGIN);
			}
		}

		protected internal override void checkLoop()
		{
			Structure.checkStart(KG.SP_STMT_STARTER, KN.LOOP, MatchAction.ma_1_n_n_1);
			if (currentStackToken.isAlso(KN.LOOP))
			{
				// LOOP closes on a bare END or on END LOOP.
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_LOOP);
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_LOOP);
			}
		}

		protected internal override void checkIf()
		{
			Structure.checkStart(KG.SP_STMT_STARTER, KN.IF);
			if (currentStackToken.isAlso(KN.IF))
			{
				Structure.checkIn(KG.SP_STMT_STARTER, KN.THEN, KN.THEN_IF);
				Structure.checkIn(KG.SP_STMT_STARTER, KN.ELSE_IF, KN.ELSE_IF);
				// Unlike most dialects here, IF also closes on a bare END as well as on END IF or
				// ENDIF.
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_IF);
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_IF);
			}
		}

		protected internal override void checkWhile()
		{
			Structure.checkStart(KG.SP_STMT_STARTER, KN.WHILE, MatchAction.ma_1_n_n_1);
			if (currentStackToken.isAlso(KN.WHILE))
			{
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_WHILE);
			}
		}
	}
}
