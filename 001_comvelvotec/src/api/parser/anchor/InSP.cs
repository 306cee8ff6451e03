using com.velvotec.api.enums;
using com.velvotec.api.parser.regex;
using com.velvotec.api.tokens;
using com.velvotec.api.tokens.token;

namespace com.velvotec.api.parser.anchor
{
	public class InSP
	{
		private static TokenList tokenlist;
		private static bool startFound = false;

		public static void init(TokenList tl)
		{
			tokenlist = tl;
		}

		public static void parseEndSP(params Skip[] values)
		{
			tokenlist.resetLoopIndex();
			while (tokenlist.hasMoreTokens())
			{
				Token token = tokenlist.getNextAfterHasMore(values);

				if (token.roleStmt.isStartSP())
				{
					startFound = true;
					continue;
				}

				if (startFound)
				{
					parseEndSP(token);
				}

				// Clearing the flag after an end means tokens up to the next start are not
				// checked.
				if (token.roleStmt.isEndSP()) //or SP_END_OBJECT? no problem because we do not need to resume, this si he last token in spstatemenent
				{
					startFound = false;
				}
			}
		}

		public static void parseStartSP(params Skip[] values)
		{
			tokenlist.resetLoopIndex();
			while (tokenlist.hasMoreTokens())
			{
				Token t = tokenlist.getNextAfterHasMore(values);
				parseStartSP(t);
			}
		}

		private static void parseStartSP(Token token) //startSP (beforeStart)
		{
			if (token.isAlso(KG.SP_HEADER) || token.isAlso(KG.SP_STMT_STARTER))
			{
				token.roleStmt.setStartSP(); //mark every SP HEADER as stmt start sp to efficiently parse the inner SP in parseSP_Header_Inner
				return;
			}

			// Any token following a delimiter opens a new SP statement, so the start pass must run
			// before the end pass.
			if (token.getLastNonEmpty().roleToken.isDelimiter()) //every stmt after a delimiter is a Start
			{
				token.roleStmt.setStartSP();
			}
		}

		public static void parseinSP(params Skip[] skipValues)
		{
			tokenlist.resetLoopIndex();
			while (tokenlist.hasMoreTokens())
			{
				Token t = tokenlist.getNextAfterHasMore(skipValues);
				parseinSP(t);
			}
		}

		private static void parseinSP(Token token)
		{
			if (token.roleStmt.isStartSP())
			{
				return;
			}

			// Start and end tokens keep their role; every other token is marked in-SP, with no
			// check on a surrounding start.
			if (token.roleStmt.isEndSP()) //i.e "go"
			{
				return;
			}

			token.roleStmt.setInSP();
		}

		/// <summary>
		/// endSP is not necessaryly a "one token"-event.
		/// Although this should apply to most cases: This has a problem when SP_ENDS in DDL or SQL_STMT (READ_DDL_TERMINATOR or READ_SQL_TERMINATOR),
		/// then the next stmt is theorteically a startSP. If no further parser detects the next stmt as startDDL/startSQL,
		/// the ending ";" will be overwritten.
		/// 
		/// Specified case:
		/// SP GO -> DDL (not detected as DDL) -> SP(ending ";") overwritten
		/// But this scenario does not seem reliable in PLSQLFormatter!
		/// So actually endSP is not really critically needed
		/// </summary>
		public static void parseEndSP(Token token)
		{
			// If the previous token already ends the statement, this one is not marked, so an end
			// is one token.
			if (token.getLastNonEmpty().roleStmt.isEndSP())
			{
				return; //no double marking, required for pkg detection
			}

			// A delimiter already ending an SQL or DDL statement is not also taken as the SP end.
			if (token.roleToken.isDelimiter() && !token.roleStmt.isEndSQL() && !token.roleStmt.isEndDDL())
			{
				//delimiter could be ';' or '/'
				//fine since we check for endSQL AND endDDL
				token.roleStmt.setEndSP();
				return;
			}

			if (token.isLastToken() && !token.roleStmt.isEndSQL() && !token.roleStmt.isEndDDL())
			{
				//i.e sqlblock (begin..)
				//fine since we check for endSQL AND endDDL
				token.roleStmt.setEndSP();
				return;
			}

			// The next non-comment token decides the end: if it starts SQL, SP or DDL, this token
			// closes the current SP statement.
			Token tNextNC = tokenlist.getNextNoComment(token);
			if (tNextNC.roleStmt.isStartSQL())
			{
				//nothing. the bracket sql token is endSP, not startSQL
				//2tokens in 1token
				// E.g token <SELECT> in Begin Select end note:
				// setendSP for token <;> (ends are called parameter("(", "delimiter", SP_ENDS etc) ) !!!
				// but define <SELECT> as startSQL
				token.roleStmt.setEndSP(); //no startSP since "begin" is StartSP
				return;
				//handle the ";" as when it comes from set:insert into all tables(..) - "begin" (or symmertrical with "end")
			}

			if (tNextNC.roleStmt.isStartSP())
			{
				token.roleStmt.setEndSP();
				return;
			}

			if (tNextNC.roleStmt.isStartDDL())
			{
				token.roleStmt.setEndSP(); //setendDDL missing? do nothing since we have no endDDL-reset problem until now.
				return;
			}
		}

		public static void parseInSP(params Skip[] skipValues)
		{
			parseinSP(skipValues);
			assignTokens(skipValues);
		}

		private static void assignTokens(params Skip[] skipValues)
		{
			tokenlist.resetLoopIndex();

			while (tokenlist.hasMoreTokens())
			{
				Token t = tokenlist.getNextAfterHasMore(skipValues);
				assignToken2SPStatement(t);
			}
		}

		private static void assignToken2SPStatement(Token token)
		{
			if (token.roleStmt.isStartSP())
			{
				token.setSPS(token);
				return;
			}

			// A token right after an SP end gets no statement reference unless it is a start
			// itself.
			if (token.getLastNonEmpty().roleStmt.isEndSP())
			{
				return; //not part of previous sqlstmt
			}

			token.setSPS(token.getLastNonEmpty().getSPS());
		}
	}
}
