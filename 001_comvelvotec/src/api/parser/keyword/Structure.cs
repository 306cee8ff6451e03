using System.Collections.Generic;
using System.Linq;
using com.velvotec.api.enums;
using com.velvotec.api.parser.regex;
using com.velvotec.api.tokens.token;

namespace com.velvotec.api.parser.keyword
{
	/// <summary>
	/// Drives the structure parsers over the token list. Every parser keeps its own stack of open
	/// structures, which starts with t0. The check methods act on the current token and the top of
	/// the current stack: a start becomes its own align token and is pushed, a keyword inside or
	/// at the end aligns to the start, and an end pops it.
	/// </summary>
	public class Structure
	{
		protected internal static TokenList tokenlist;
		protected internal static IList<Token> structStack;
		protected internal static Token token;

		public static void initParser(TokenList tl)
		{
			tokenlist = tl;
		}

		/// <summary>
		/// Also marks the bracket directly under CREATE TABLE or CREATE INDEX as the create
		/// parameters.
		/// </summary>
		public static void parse_DDL_Structure(params Skip[] values)
		{
			IList<Token> ddlStack = new List<Token> { tokenlist.getZero().t0 };
			tokenlist.resetLoopIndex();
			while (tokenlist.hasMoreTokens())
			{
				if (!nextToken(ddlStack, values))
				{
					continue;
				}
				DDLStructure.parser.parse(ddlStack, token);
				Token top = ddlStack[ddlStack.Count - 1];
				if (token.eq("(") && top.isAlso(KN.CREATE_TABLE, KN.CREATE_INDEX) && token.getBracketLevel() == top.getBracketLevel() + 1)
				{
					token.getBracket().setSurroundsDDLCreateParms(true);
				}
			}
		}

		public static void parse_SQL_CASE_Structure(params Skip[] values)
		{
			IList<Token> caseStack = new List<Token> { tokenlist.getZero().t0 };
			tokenlist.resetLoopIndex();
			while (tokenlist.hasMoreTokens())
			{
				if (!nextToken(caseStack, values))
				{
					continue;
				}
				SQLFlowControl.parser.parseCase(caseStack, token);
				markConditionAndCase(caseStack);
			}
		}

		/// <summary>
		/// The header parser runs before the flow control parser on each token, each on its own
		/// stack, so the flow control keywords get the last word on a token both parsers match.
		/// </summary>
		public static void parse_SPH_SPS_Structure(params Skip[] values)
		{
			IList<Token> sphStack = new List<Token> { tokenlist.getZero().t0 };
			IList<Token> spsStack = new List<Token> { tokenlist.getZero().t0 };
			tokenlist.resetLoopIndex();
			while (tokenlist.hasMoreTokens())
			{
				if (!nextToken(sphStack, values))
				{
					continue;
				}
				SPHeaderStructure.parser.parse(sphStack, token);
				structStack = spsStack;
				SPSFlowControl.parser.parse(spsStack, token);
				markConditionAndCase(spsStack);
			}
		}

		/// <summary>
		/// t0, returned when every remaining token is skipped, is not parsed.
		/// </summary>
		private static bool nextToken(IList<Token> stack, Skip[] values)
		{
			structStack = stack;
			token = tokenlist.getNextAfterHasMore(values);
			return token.isNotEmpty();
		}

		/// <summary>
		/// A bracket right after IF, WHILE or a WHEN or AND/OR of a CASE holds a condition, and a
		/// token inside an open CASE is marked as in the CASE.
		/// </summary>
		private static void markConditionAndCase(IList<Token> stack)
		{
			if (token.eq("(") && tokenlist.getLastNoComment(token).isAlso(KN.WHEN_CASE, KN.AND_OR_CASE, KN.IF, KN.WHILE))
			{
				token.getBracket().setSurroundsCondition(true);
			}
			if (!token.roleToken.isInCase() && stack.Any(t => t.isAlso(KN.CASE)))
			{
				token.roleToken.setInCase();
			}
		}

		public static bool checkStart(KG kg, KN kn)
		{
			return checkStart(kg, kn, null);
		}

		public static bool checkStart(KN kn, KG kg, MatchAction ma)
		{
			return checkStart(kg, kn, ma);
		}

		/// <summary>
		/// True when this pass matched kn on the token; the token then opens a structure and is its
		/// own align token. A CASE that directly follows "(" makes that bracket a CASE bracket.
		/// </summary>
		public static bool checkStart(KG kg, KN kn, MatchAction ma)
		{
			if (!token.key.getTempMatchedKeyword().eq(kn))
			{
				return false;
			}
			token.key.addMatchedKeyword(kg, kn, ma);
			// A start that is also inside an outer structure keeps its alignment to that one.
			if (!token.key.hasAlignToken())
			{
				token.key.setAlignToken(token);
			}
			token.roleStruct.setStartStructure(kn);
			if (kn == KN.CASE)
			{
				token.roleToken.setStartCase();
				if (tokenlist.getLastNoComment(token).eq("("))
				{
					token.getBracket().setSurroundsCase(true);
				}
			}
			structStack.Add(token);
			return true;
		}

		public static bool checkIn(KG kg, KN kn, MatchAction ma)
		{
			return checkIn(kg, kn, kn, ma, 0);
		}

		public static bool checkIn(KG kg, KN kn, MatchAction ma, int alignIncrement)
		{
			return checkIn(kg, kn, kn, ma, alignIncrement);
		}

		public static bool checkIn(KG kg, KN kn, KN knNew)
		{
			return checkIn(kg, kn, knNew, null, 0);
		}

		/// <summary>
		/// A token matched as kn is filed as knNew inside the open structure and aligned to its
		/// start, alignIncrement levels further in.
		/// </summary>
		public static bool checkIn(KG kg, KN kn, KN knNew, MatchAction ma, int alignIncrement)
		{
			if (!token.key.getTempMatchedKeyword().eq(kn))
			{
				return false;
			}
			Token start = structStack[structStack.Count - 1];
			token.key.addMatchedKeyword(kg, knNew, ma);
			token.key.setAlignToken(start);
			token.key.setAlignIncrement(alignIncrement);
			token.roleStruct.setInStructure(start.key.getKN());
			return true;
		}

		public static bool checkEnd(KG kg, KN kn)
		{
			return checkEnd(kg, kn, kn);
		}

		/// <summary>
		/// A token matched as kn is filed as knNew, closes the open structure and becomes the end
		/// token of its start.
		/// </summary>
		public static bool checkEnd(KG kg, KN kn, KN knNew)
		{
			if (!token.key.getTempMatchedKeyword().eq(kn))
			{
				return false;
			}
			Token start = structStack[structStack.Count - 1];
			token.key.addMatchedKeyword(kg, knNew);
			token.key.setAlignToken(start);
			start.key.setEndToken(token);
			token.roleStruct.setEndStructure(start.key.getKN());
			if (start.isAlso(KN.CASE))
			{
				token.roleToken.setEndCase();
			}
			structStack.RemoveAt(structStack.Count - 1);
			return true;
		}
	}
}
