/*
 * Builds the regex rules that mark CASE structures in stored-procedure code and checks each token
 * against them. initParser must run before parseCase: it stores the token list, picks a parser for
 * the current DB and fills rexList. parseCase puts the stack and token into static fields, which
 * checkCASE and the Structure calls then work from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.velvotec.api.enums;
using com.velvotec.api.parser.regex;
using com.velvotec.api.tokens.token;

namespace com.velvotec.api.parser.keyword
{
	public class SQLFlowControl
	{
		protected internal const KG KWG = KG.SP_STMT_STARTER;
		protected internal static MatchRulesRegex rexList;

		protected internal static TokenList tokenlist;
		protected internal static SQLFlowControl parser;

		/// <summary>
		/// These static fields are shared by all instances and are overwritten on each parseCase
		/// call.
		/// </summary>
		protected internal static IList<Token> structStack;
		protected internal static Token currentStackToken;
		protected internal static Token token;

		protected internal static DB saveCurrentDB;

		protected internal static bool beginFound;
		protected internal static bool asFound;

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

			// A new rexList is created here, so rules from a previous DB are dropped rather than
			// added to.
			setGeneralMatchRules();

			switch (saveCurrentDB.innerEnumValue)
			{
				case DB.InnerEnum.ANYSQL:
					parser = new SQLFlowControl();
					break;
				case DB.InnerEnum.AZURE:
					parser = new SQLFlowControl();
					break;
				case DB.InnerEnum.HSQLDB:
					parser = new SQLFlowControl();
					break;
				case DB.InnerEnum.INFORMIX:
					parser = new SQLFlowControl();
					break;
				case DB.InnerEnum.MYSQL:
					parser = new SQLFlowControl();
					break;
				case DB.InnerEnum.ORACLE:
					parser = new SQLFlowControl();
					break;
				case DB.InnerEnum.SNOWFLAKE:
					parser = new SQLFlowControl();
					break;
				case DB.InnerEnum.SQLSERVER:
					parser = new SQLFlowControl();
					break;
				case DB.InnerEnum.TERADATA:
					parser = new SQLFlowControl();
					break;

				default:
					parser = new SQLFlowControl();
					break;

			}
			// execute this LAST!
			rexList.getRegexList().Sort();
		}


		protected internal static void setGeneralMatchRules()
		{
			rexList = new MatchRulesRegex(KWG);

			rexList.addStructRegex("case$", KN.CASE);
			rexList.addStructRegex("when$", KN.WHEN);
			rexList.addStructRegex("and$", KN.AND_OR);
			rexList.addStructRegex("or$", KN.AND_OR);
			rexList.addStructRegex("then$", KN.THEN);
			rexList.addStructRegex("else$", KN.ELSE_IF);
			rexList.addStructRegex("end$", KN.END);
			// "end case" has its own name, separate from a bare "end".
			rexList.addStructRegex("end case$", KN.END_CASE);

			rexList.addStructRegex(";$", KN.SEMICOLON);
		}

		public virtual void parseCase(IList<Token> stackTokens, Token t)
		{
			structStack = stackTokens;
			// stackTokens must not be empty; an empty list makes this index -1 and throws.
			currentStackToken = structStack[structStack.Count - 1];
			token = t;
			// Matching runs before checkCASE so the token's keyword data is in place for the
			// structure checks.
			rexList.match(token);
			checkCASE();
		}

		protected internal static void checkCASE()
		{
			Structure.checkStart(KG.SP_STMT_STARTER, KN.CASE, null);

			// WHEN, ELSE, THEN and AND/OR are only checked as their case variants while the last
			// stack token is a CASE.
			if (currentStackToken.isAlso(KN.CASE))
			{
				Structure.checkIn(KG.SP_STMT_STARTER, KN.WHEN, KN.WHEN_CASE, null, 0);
				Structure.checkIn(KG.SP_STMT_STARTER, KN.ELSE_IF, KN.ELSE_CASE, null, 0);
				Structure.checkIn(KG.SP_STMT_STARTER, KN.THEN, KN.THEN_CASE, null, 0);
				Structure.checkIn(KG.SP_STMT_STARTER, KN.AND_OR, KN.AND_OR_CASE, null, 0);

				// A bare END is checked as END_CASE, and an explicit END_CASE is checked as well.
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_CASE);
				Structure.checkEnd(KG.SP_STMT_STARTER, KN.END_CASE);
			}
		}
	}
}
