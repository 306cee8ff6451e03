/*
 * Marks where DDL statements begin and end in the shared token list, then tags the tokens between
 * them and links each one to its statement's first token. Every pass walks the whole list from the
 * start, and later passes read the marks that earlier ones set, so parseStartDDL must run before
 * parseEndDDL, and parseInDDL last.
 */
using com.velvotec.api.enums;
using com.velvotec.api.tokens;
using com.velvotec.api.tokens.token;

namespace com.velvotec.api.parser.anchor
{
	public class InDDL
	{
		private static TokenList tokenlist;
		/// <summary>
		/// Set by a DDL start during a parseEndDDL pass; each pass starts with it cleared.
		/// </summary>
		private static bool startFound = false;

		public static void init(TokenList tl)
		{
			tokenlist = tl;
		}

		public static void parseStartDDL(params Skip[] skipValues)
		{
			tokenlist.resetLoopIndex();
			while (tokenlist.hasMoreTokens())
			{
				Token t = tokenlist.getNextAfterHasMore(skipValues);
				parseStartDDL(t);
			}
		}

		private static void parseStartDDL(Token token) //no endddl, because this is the end of the ddl stmt !
		{

			if (token.isAlso(KG.DDL_MASTER))
			{
				token.roleStmt.setStartDDL();
			}
		}

		private static void parseinDDL()
		{
			tokenlist.resetLoopIndex();
			while (tokenlist.hasMoreTokens())
			{
				Token t = tokenlist.getNextAfterHasMore();
				parseinDDL(t);
			}
		}

		private static void parseinDDL(Token token)
		{
			if (token.roleStmt.isStartDDL())
			{
				return;
			}

			// The token right after an end opens the next statement, so it stays outside the DDL.
			if (token.getLastNonEmpty().roleStmt.isEndDDL())
			{
				return;
			}

			if (token.roleStmt.isEndDDL())
			{
				return;
			}

			// The mark spreads forward one token at a time, so it depends on the previous token
			// being marked first.
			if (token.getLastNonEmpty().roleStmt.isInDDL())
			{
				token.roleStmt.setInDDL();
			}
		}

		public static void parseEndDDL(params Skip[] values)
		{
			tokenlist.resetLoopIndex();
			startFound = false;
			while (tokenlist.hasMoreTokens())
			{
				Token t = tokenlist.getNextAfterHasMore(values);

				// A start token is never tested as an end, so a start that is itself a delimiter
				// does not close its statement.
				if (t.roleStmt.isStartDDL())
				{
					startFound = true;
					continue;
				}

				if (startFound)
				{
					parseEndDDL(t);
				}

				if (t.roleStmt.isEndDDL())
				{
					startFound = false;
				}
			}
		}

		private static void parseEndDDL(Token token) // '/'
		{
			// The first delimiter after a start closes the statement; with no delimiter, the
			// list's last token does.
			if (token.roleToken.isDelimiter())
			{
				token.roleStmt.setEndDDL();
			}
			else if (token.isLastToken())
			{
				token.roleStmt.setEndDDL();
			}
		}

		public static void parseInDDL()
		{
			parseinDDL();
			assignTokens();
		}

		private static void assignTokens()
		{
			tokenlist.resetLoopIndex();

			while (tokenlist.hasMoreTokens())
			{
				Token t = tokenlist.getNextAfterHasMore();
				assignToken2DDL(t);
			}
		}

		private static void assignToken2DDL(Token token)
		{
			if (token.roleStmt.isStartDDL())
			{
				token.setDDL(token);
				return;
			}

			if (token.getLastNonEmpty().roleStmt.isEndDDL())
			{
				return;
			}

			// The walk goes forward, so the previous token already holds its statement's start
			// token.
			token.setDDL(token.getLastNonEmpty().getDDL());
		}
	}
}
