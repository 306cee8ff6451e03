/*
 * Classifies the tokens of DDL statements by matching the text that ends at each token against
 * regex rule lists, and keeps a stack of open DDL statements. initParser must run before parse. It
 * rebuilds the create-keyword rules from the options on every call, but rebuilds the general rules
 * and picks a dialect subclass only when the database differs from the saved one. The dialect
 * constructors append their own rules to the shared general list. parse stores the caller's stack
 * and token, handles create-keyword matches inside CREATE TABLE or CREATE INDEX itself, and
 * otherwise hands the token to checkDDLStructure, which each dialect extends. All state is static,
 * so every instance shares it.
 */
using System;
using System.Collections.Generic;
using com.velvotec.api.enums;
    using com.velvotec.api.options;

using com.velvotec.api.parser.regex;
using com.velvotec.api.tokens;
using com.velvotec.api.tokens.token;
using StringHelper = com.velvotec.api.helper.StringHelper;

namespace com.velvotec.api.parser.keyword
{
using Action = com.velvotec.api.enums.Action;
using com.velvotec.api.helper;

    public class DDLStructure
	{
		/// <summary>
		/// Keyword group passed to every Structure.checkIn and checkEnd call below.
		/// </summary>
		protected internal const KG KWG = KG.DDL_STRUCTURE;
		/// <summary>
		/// General rules plus the rules appended by the chosen dialect's constructor; rebuilt only
		/// when the database changes.
		/// </summary>
		protected internal static MatchRulesRegex rexList;
		/// <summary>
		/// Rules built from the user's create-keyword option; rebuilt on every initParser call.
		/// </summary>
		protected internal static MatchRulesRegex rexListCreate;

		protected internal static TokenList tokenlist;
		protected internal static DDLStructure parser = null;
		/// <summary>
		/// Supplied by the caller of parse; the last entry is the innermost open statement.
		/// </summary>
		protected internal static IList<Token> structStack;
		protected internal static Token token;

		/// <summary>
		/// Null until the first initParser call, so the first call always builds the rules and a
		/// parser.
		/// </summary>
		protected internal static DB saveCurrentDB = null;
		protected internal static bool beginFound = false;

		/// <summary>
		/// Reset when a new DDL master token is pushed; once true, the short-circuiting || stops
		/// checkIn from being called for AS (or IS for cursors) again in that statement.
		/// </summary>
		protected internal static bool asFound = false;

		protected internal static bool cursor_IS_Found = false;

		public static void initParser(TokenList tl)
		{
			tokenlist = tl;
			OptionsApi gui = tokenlist.getGui();

			// Runs before the early return, so a changed keyword option takes effect even when the
			// database is unchanged.
			setGuiMatchRules(gui);

			if (gui.ist(saveCurrentDB))
			{
				return;
			}
			saveCurrentDB = gui.getDb();
			// The dialect constructors add to rexList, so it must be rebuilt before one is created
			// below.
			setGeneralMatchRules();
			// ANYSQL and ORACLE map to Oracle; AZURE, SNOWFLAKE and SQLSERVER map to SQLServer;
			// TERADATA maps to Teradata; any other value gets the base class with only the general
			// rules.
			switch (saveCurrentDB.innerEnumValue)
			{
			case com.velvotec.api.enums.DB.InnerEnum.ANYSQL:
				parser = new Oracle();
				break;
			case com.velvotec.api.enums.DB.InnerEnum.AZURE:
				parser = new SQLServer();
				break;
			case com.velvotec.api.enums.DB.InnerEnum.ORACLE:
				parser = new Oracle();
				break;
			case com.velvotec.api.enums.DB.InnerEnum.SNOWFLAKE:
				parser = new SQLServer();
				break;
			case com.velvotec.api.enums.DB.InnerEnum.SQLSERVER:
				parser = new SQLServer();
				break;
			case com.velvotec.api.enums.DB.InnerEnum.TERADATA:
				parser = new Teradata();
				break;
			default:
				parser = new DDLStructure();
				break;
			}
			// Sorted after the dialect rules are appended, so the order covers them as well.
			rexList.getRegexList().Sort();
		}


        protected internal static void setGeneralMatchRules()
		{
			rexList = new MatchRulesRegex(KG.DDL_STRUCTURE);
			// Each rule ends with "$" so it matches only at the current token, and " +" allows any
			// run of blanks, e.g. "instead  of update" matches the INSTEAD OF rule.
			rexList.addStructRegex("as$", KN.AS);
			rexList.addStructRegex("is$", KN.IS);
			rexList.addStructRegex(";$", KN.SEMICOLON);

			rexList.addStructRegex("on$", KN.ON);
			rexList.addStructRegex("referencing +new$", KN.REFERENCING);
			rexList.addStructRegex("referencing +old$", KN.REFERENCING);

			rexList.addStructRegex("for +(insert|update|delete)$", KN.FOR_INSERT_UPDATE_DELETE);
			rexList.addStructRegex("instead +of +(insert|update|delete)$", KN.FOR_INSERT_UPDATE_DELETE);
			rexList.addStructRegex("no +cascade +before +(insert|update|delete)$", KN.FOR_INSERT_UPDATE_DELETE);
			rexList.addStructRegex("before +(insert|update|delete)$", KN.FOR_INSERT_UPDATE_DELETE);
			rexList.addStructRegex("after +(insert|update|delete)$", KN.FOR_INSERT_UPDATE_DELETE);

			// Both FOR EACH ROW and FOR EACH STATEMENT yield the same FOR_EACH_ROW keyword.
			rexList.addStructRegex("for +each +row$", KN.FOR_EACH_ROW);
			rexList.addStructRegex("for +each +statement$", KN.FOR_EACH_ROW);
		}

		protected internal static void setGuiMatchRules(OptionsApi gui)
		{
			rexListCreate = new MatchRulesRegex(KG.DDL_STRUCTURE);
			// The option is lower-cased and split at "##", e.g. "primary key##unique" gives two
			// rules; empty entries are skipped.
			string createKeywordList = gui.get(Option.MY_CREATEKEYWORDLIST).ToLower();
			string[] cList = StringHelper.Split(createKeywordList, "##", true);
			foreach (string what in cList)
			{
				if (!what.Equals(""))
				{
					// Each rule is anchored with "$" so it matches only where the token ends, and
					// its blanks match any number of blanks. For example, "primary key" becomes
					// "primary +key$".
					rexListCreate.addStructRegex(
                            System.Text.RegularExpressions.Regex.Replace(what, " +", " +") + "$", KN.UNDEF);
				}
			}

			rexListCreate.getRegexList().Sort();
		}

		public virtual Token getCurrentStack()
		{
			// Throws ArgumentOutOfRangeException if the stack is empty.
			return structStack[structStack.Count - 1];
		}

		public virtual void parse(IList<Token> ss, Token tok)
		{

			structStack = ss;
			token = tok;

			// Only tokens inside a DDL statement and outside an embedded SQL part are handled.
			if (!token.roleStmt.isInDDL() || token.roleStmt.isInSQL())
			{
				return;
			}
			// Create keywords are tried only when no general rule matched and the current
			// statement is CREATE TABLE or CREATE INDEX.
			if (!rexList.match(token) &&
                    getCurrentStack().isAlso(KN.CREATE_TABLE,KN.CREATE_INDEX))
			{
				if (rexListCreate.match(token))
				{
					token.key.addMatchedKeyword(KG.DDL_STRUCTURE
						, KN.UNDEF, MatchAction.ma_1_n_n_n);
					// Inside the statement's brackets, e.g. column lines of CREATE TABLE t (...),
					// the keyword aligns with the first non-empty token after the opening bracket;
					// otherwise it aligns with the statement token.
					if (token.getBracketLevel() > getCurrentStack().getBracketLevel())
					{
						Token startBracketToken = token.getBracket().getStartToken().getNextNonEmpty();

						token.key.setAlignToken(startBracketToken);
						token.key.setAlignIncrement(0);
					}
					else
					{
						token.key.setAlignToken(getCurrentStack());
						token.key.setAlignIncrement(0);
					}
					// Skipping checkDDLStructure means a create keyword never pushes or closes a
					// statement.
					return;
				}
			}
			checkDDLStructure();
		}

        protected internal virtual void checkDDLStructure()
		{
			// A DDL master token opens a new statement on the stack.
			if (token.isAlso(KG.DDL_MASTER))
			{
				structStack.Add(token);
				asFound = false;
				return;
			}

			if (getCurrentStack().isAlso(KG.DDL_MASTER))
			{
				// checkEnd is consulted only at the statement's own bracket level, so a semicolon
				// nested in brackets is not checked as its end.
				if (token.getBracketLevel() == getCurrentStack().getBracketLevel())
				{
					if (Structure.checkEnd(KWG, KN.SEMICOLON))
					{
						return;
					}
				}
			}

			// trigger
			if (getCurrentStack().isAlso(KN.CREATE_TRIGGER))
			{
				Structure.checkIn(KWG, KN.FOR_EACH_ROW, MatchAction.ma_1_n_n_n, 0);
				Structure.checkIn(KWG, KN.REFERENCING, MatchAction.ma_1_n_n_n, 0);
				Structure.checkIn(KWG, KN.ON, MatchAction.ma_1_n_n_n, 0);
				Structure.checkIn(KWG, KN.FOR_INSERT_UPDATE_DELETE, MatchAction.ma_1_n_n_n, 0);
			}

			//VIEW

			if (getCurrentStack().isAlso(KN.CREATE_ALTER_VIEW))
			{
				asFound = asFound || Structure.checkIn(KWG, KN.AS, MatchAction.ma_1_1_n_n, 0);
			}
		}

        protected internal sealed class SQLServer : DDLStructure
		{
			public SQLServer()
			{
				// Both patterns lack the "$" anchor used by the general rules.
				rexList.addStructRegex("primary +index", KN.PRIMARY_INDEX);
				rexList.addStructRegex("with +no +data", KN.WITH_NO_DATA);
			}

            protected internal override void checkDDLStructure()
			{
				// Base checks run first; WITH NO DATA is then checked only inside CREATE TABLE.
				base.checkDDLStructure();
				if (getCurrentStack().isAlso(KN.CREATE_TABLE))
				{
					Structure.checkIn(KWG, KN.WITH_NO_DATA, MatchAction.ma_1_n_n_n, 0);
				}
			}
		}

        protected internal sealed class Teradata : DDLStructure
		{
			public Teradata()
			{
				rexList.addStructRegex("primary +index", KN.PRIMARY_INDEX);
				rexList.addStructRegex("with +no +data", KN.WITH_NO_DATA);
			}

			protected internal override void checkDDLStructure()
			{
				base.checkDDLStructure();
				if (getCurrentStack().isAlso(KN.CREATE_TABLE))
				{
					Structure.checkIn(KWG, KN.WITH_NO_DATA, MatchAction.ma_1_n_n_n, 0);
				}
			}
		}

        protected internal class Oracle:DDLStructure
        {

            protected internal Oracle()
            {
                    // The constraint rules require a name after "constraint".
                    rexList.addStructRegex("add +constraint +\\S+", KN.ADD_CONSTRAINT);
                    rexList.addStructRegex("enable +constraint +\\S+", KN.ADD_CONSTRAINT);
                    rexList.addStructRegex("disable +constraint +\\S+", KN.ADD_CONSTRAINT);
                    rexList.addStructRegex("on$", KN.ON);
                    rexList.addStructRegex("return$", KN.RETURN);
                    // The trigger rules accept one, two or three events joined by OR, followed by
                    // "on" and a name.
                    rexList.addStructRegex("after +(update|insert|delete) +on +\\S+", KN.AFTER_TRIGGER);
                    rexList.addStructRegex("after +(update|insert|delete) +OR +(update|insert|delete) +on +\\S+", KN.AFTER_TRIGGER);
                    rexList.addStructRegex("after +(update|insert|delete) +OR +(update|insert|delete) +OR +(update|insert|delete) +on +\\S+", KN.AFTER_TRIGGER);
                    rexList.addStructRegex("before +(update|insert|delete) +on +\\S+", KN.BEFORE_TRIGGER);
                    rexList.addStructRegex("before +(update|insert|delete) +OR +(update|insert|delete) +on +\\S+", KN.BEFORE_TRIGGER);
                    rexList.addStructRegex("before +(update|insert|delete) +OR +(update|insert|delete) +OR +(update|insert|delete) +on +\\S+", KN.BEFORE_TRIGGER);
            }


            protected internal override void checkDDLStructure()
            {
                base.checkDDLStructure();
                // The else-if chain checks only the first statement kind that matches the top of
                // the stack.
                if (getCurrentStack().isAlso(KN.ALTER_TABLE))
                {
                    Structure.checkIn(KWG, KN.ADD_CONSTRAINT
                        , new MatchAction(1, null, null, null, new Action[] { Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST }), 1);
                }
                else
                    if (getCurrentStack().isAlso(KN.CREATE_TRIGGER))
                {
                    Structure.checkIn(KWG, KN.BEFORE_TRIGGER
                        , MatchAction.ma_1_n_n_n, 1);
                    Structure.checkIn(KWG, KN.AFTER_TRIGGER, MatchAction.ma_1_n_n_n, 1);
                }
                else
                        if (getCurrentStack().isAlso(KN.CREATE_INDEX))
                {
                    Structure.checkIn(KWG, KN.ON, MatchAction.ma_1_n_n_n, 0);
                }
                else
                            if (getCurrentStack().isAlso(KN.CURSOR))
                {
                    // IS for a cursor reuses the asFound latch, so only the first IS in that
                    // cursor is checked.
                    asFound = asFound || Structure.checkIn(KWG, KN.IS, MatchAction.ma_n_1_n_1, 0);
                    Structure.checkIn(KWG, KN.RETURN, MatchAction.ma_1_n_n_n, 0);
                }
            }

        }

    }

}
