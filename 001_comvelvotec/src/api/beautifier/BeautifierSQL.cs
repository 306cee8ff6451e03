/*
 * Sets line breaks and indentation for each SQL token from the user's formatting options. init
 * stores the token list and its options in static fields and picks a dialect subclass for the
 * configured database. applyGui is then called once per token and sends the token to a helper
 * chosen by its kind: delimiters, analytic-clause keywords, brackets, master and structure
 * keywords, CASE and concatenation, AND/OR, MERGE WHEN THEN, and commas. Every helper reads
 * options through the static gui field, so init must run before any applyGui call. A running
 * comma-per-line counter is carried from token to token to decide where list commas break.
 */
using System;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using com.velvotec.api.enums;
using com.velvotec.api.options;
using com.velvotec.api.tokens;
using com.velvotec.api.tokens.token;

namespace com.velvotec.api.beautifier
{
	/// <summary>
	/// Base formatter that holds state shared by all instances; the nested subclasses override
	/// applyGui and beautifyOpenBracketLinebreakSQL, and the instance returned by init is the one
	/// callers dispatch through.
	/// </summary>
	public class BeautifierSQL
	{
		/// <summary>
		/// These three static fields are shared by every instance and overwritten on each init
		/// call, so two token lists cannot be formatted at the same time.
		/// </summary>
		protected internal static OptionsApi gui;
		protected internal static TokenList tokenlist;
		protected internal static BeautifierSQL beautifier;

		/// <summary>
		/// Stores the list and its options before choosing the subclass, because every helper reads
		/// them statically. Several DB values share one subclass (REDSHIFT, for example, yields a
		/// PostgreSQL instance), and any value not listed falls back to the plain base class.
		/// </summary>
		protected internal static BeautifierSQL init(TokenList tl)
		{
			tokenlist = tl;
			gui = tl.getGui();
			switch (gui.getDb().innerEnumValue)
			{
				case com.velvotec.api.enums.DB.InnerEnum.ANYSQL:
					beautifier = new Oracle();
					break;
				case com.velvotec.api.enums.DB.InnerEnum.AZURE:
					beautifier = new PostgreSQL();
					break;
				case com.velvotec.api.enums.DB.InnerEnum.MYSQL:
					beautifier = new MySQL();
					break;
				case com.velvotec.api.enums.DB.InnerEnum.ORACLE:
					beautifier = new Oracle();
					break;
				case com.velvotec.api.enums.DB.InnerEnum.POSTGRESQL:
					beautifier = new PostgreSQL();
					break;
				case com.velvotec.api.enums.DB.InnerEnum.REDSHIFT:
					beautifier = new PostgreSQL();
					break;
				case com.velvotec.api.enums.DB.InnerEnum.VERTICA:
					beautifier = new PostgreSQL();
					break;
				case com.velvotec.api.enums.DB.InnerEnum.YELLOWBRICK:
					beautifier = new PostgreSQL();
					break;
				default:
					beautifier = new BeautifierSQL();
					break;
			}

			return beautifier;
		}

		/// <summary>
		/// Sets breaks only once the current line's comma count has reached max. With max 3, a
		/// count of 2 leaves the token unchanged and a count of 3 sets the breaks. Any max of 1 or
		/// less lets every comma qualify.
		/// </summary>
		protected internal static void setCommaLinebreak(Token token, int max, bool lbb, bool lba)
		{
			if (!(token.now.getCommasPerLine() < max))
			{
				// The flags become the break counts before and after the comma, each 1 or 0.
				token.lbr.setNbrOfLinebreaks(lbb ? 1 : 0, lba ? 1 : 0);
			}
		}

		/// <summary>
		/// Returns true when the token was handled as AND/OR. The AND of a BETWEEN range is
		/// rejected first, so it is not formatted as a condition. The branches are tested in order
		/// and the first match wins, so a token flagged for both WHERE and HAVING gets the WHERE
		/// options.
		/// </summary>
		private static bool beautifyAndOrSQL(Token token)
		{
			if (!token.isAlso(KN.AND_OR))
			{
				return false;
			}
			else if (token.eqLc("and") && token.isLastKeywordTokenSameBrLvlBETWEEN())
			{
				return false;
			}
			else if (token.isAlso(KN.AND_OR_WHERE))
			{
				// Clause-specific branches pass -1 rather than 0 as the after count when the
				// option is off; the generic branch at the end passes 0.
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_WHERE_AND) ? 1 : 0, gui.ist(Option.LBA_WHERE_AND) ? 1 : -1);
				if (token.isAlso(KN.AND_OR_STRUCT))
				{
					beautifyAndOrStruct(token);
				}

				return true;
			}
			else if (token.isAlso(KN.AND_OR_HAVING))
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_HAVING_AND) ? 1 : 0, gui.ist(Option.LBA_HAVING_AND) ? 1 : -1);
				if (token.isAlso(KN.AND_OR_STRUCT))
				{
					beautifyAndOrStruct(token);
				}

				return true;
			}
			else if (token.isAlso(KN.JOIN_ON_ANDOR))
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_JOINON_AND) ? 1 : 0, gui.ist(Option.LBA_JOINON_AND) ? 1 : -1);
				if (token.isAlso(KN.AND_OR_STRUCT))
				{
					// Used only when the ON keyword itself gets no break before or after, so the
					// conditions can be lined up with the text that follows ON on the same line.
					if (gui.ist(Option.ALI_JOINON_AND_TO_ON) && gui.istnot(Option.LBB_JOIN_ON) && gui.istnot(Option.LBA_JOIN_ON))
					{
						Token lastOn = tokenlist.getLastKeywordToken(token, KN.JOIN_ON);
						Token firstToken = tokenlist.getFirstTokenOfLine(lastOn);
						int lengthAheadON = tokenlist.getLengthofTokensAhead(lastOn);
						// "or" is one character shorter than "and", so it gets one extra column of
						// offset.
						if (token.eqLc("or"))
						{
							lengthAheadON++;
						}
						token.ind.alignAndLock(firstToken, 0, lengthAheadON);
					}
					else
					{
						// Each enabled join option below moves the condition one more step, so
						// with all three enabled it moves by 3.
						beautifyAndOrStruct(token);
						token.ind.setIndent(null, 1);
						if (gui.ist(Option.IND_JOIN))
						{
							token.ind.moveWhenAlignedAndLocked(1);
						}
						if (gui.ist(Option.IND_JOINON))
						{
							token.ind.moveWhenAlignedAndLocked(1);
						}
						if (gui.ist(Option.IND_JOINON_AND))
						{
							token.ind.moveWhenAlignedAndLocked(1);
						}
					}
				}

				return true;
			}
			else if (token.isAlso(KN.MERGE_ON_ANDOR))
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_MERGEON_AND) ? 1 : 0, gui.ist(Option.LBA_MERGEON_AND) ? 1 : -1);
				if (token.isAlso(KN.AND_OR_STRUCT))
				{
					// MERGE ON and MERGE WHEN conditions are aligned to the statement's master
					// keyword and can then be moved one step by their own option.
					token.ind.alignAndLock(token.getMasterKeywordSQL(), 0, 0);
					if (gui.ist(Option.IND_MERGEON_AND))
					{
						token.ind.moveWhenAlignedAndLocked(1);
					}
					token.ind.setIndent(null, 1);
				}

				return true;
			}
			else if (token.isAlso(KN.MERGE_WHEN_ANDOR))
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_MERGEWHEN_AND) ? 1 : 0, gui.ist(Option.LBA_MERGEWHEN_AND) ? 1 : -1);
				if (token.isAlso(KN.AND_OR_STRUCT))
				{
					token.ind.alignAndLock(token.getMasterKeywordSQL(), 0, 0);
					if (gui.ist(Option.IND_MERGEWHEN_AND))
					{
						token.ind.moveWhenAlignedAndLocked(1);
					}
					token.ind.setIndent(null, 1);
				}

				return true;
			}
			else if (token.eq(KN.AND_OR))
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_WHERE_AND) ? 1 : 0, gui.ist(Option.LBA_WHERE_AND) ? 1 : 0);
				return true;
			}
			return false;
		}

		private static void beautifyAndOrStruct(Token token)
		{
			token.ind.alignAndLock(token.getMasterKeywordSQL(), 0, 0);
			token.ind.setIndent(null, 1);
		}

		/// <summary>
		/// Always aligns the keyword to its statement's master keyword first, then applies per-kind
		/// break options. JOIN is tested before JOIN ON/USING, and the first matching branch wins.
		/// </summary>
		private static void beautifySQLStructureKeyword(Token token)
		{
			token.ind.alignAndLock(token.getSQL().getMasterKeyword(), 0, 0);
			if (token.isAlso(KN.JOIN))
			{
				if (gui.ist(Option.IND_JOIN))
				{
					token.ind.moveWhenAlignedAndLocked(1);
				}
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_JOIN) ? 1 : 0, gui.ist(Option.LBA_JOIN) ? 1 : 0);
			}
			else if (token.isAlso(KN.JOIN_ON, KN.JOIN_USING))
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_JOIN_ON) ? 1 : 0, gui.ist(Option.LBA_JOIN_ON) ? 1 : 0);
				// JOIN ON/USING can be moved by up to two steps, one for the join option and one
				// for the ON option.
				if (gui.ist(Option.IND_JOIN))
				{
					token.ind.moveWhenAlignedAndLocked(1);
				}
				if (gui.ist(Option.IND_JOINON))
				{
					token.ind.moveWhenAlignedAndLocked(1);
				}
				token.ind.setIndent(null, 1);
			}
			else if (token.isAlso(KN.FROM))
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_FROM) ? 1 : 0, gui.ist(Option.LBA_FROM) ? 1 : 0);
			}
			else if (token.isAlso(KN.SET_IN_UPDATE))
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_SET_UPDATE) ? 1 : 0, gui.ist(Option.LBA_SET_UPDATE) ? 1 : 0);
			}
			else if (token.isAlso(KN.SELECT_FETCH_INTO))
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_INTO) ? 1 : 0, gui.ist(Option.LBA_INTO) ? 1 : 0);
			}
			else if (token.isAlso(KN.HAVING))
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_HAVING) ? 1 : 0, gui.ist(Option.LBA_HAVING) ? 1 : 0);
			}
			else if (token.isAlso(KN.WHERE))
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_WHERE) ? 1 : 0, gui.ist(Option.LBA_WHERE) ? 1 : 0);
			}
			else if (token.isAlso(KN.ORDER_BY))
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_ORDERBY) ? 1 : 0, gui.ist(Option.LBA_ORDERBY) ? 1 : 0);
			}
			else if (token.isAlso(KN.GROUP_BY))
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_GROUPBY) ? 1 : 0, gui.ist(Option.LBA_GROUPBY) ? 1 : 0);
			}
			else if (token.isAlso(KN.MERGE_USING))
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_MERGE_USING) ? 1 : 0, gui.ist(Option.LBA_MERGE_USING) ? 1 : 0);
			}
			else if (token.isAlso(KN.MERGE_USING_ON))
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_MERGE_ON) ? 1 : 0, gui.ist(Option.LBA_MERGE_ON) ? 1 : 0);
				token.ind.setIndent(null, 1);
			}
		}

		private static void beautifySQLMasterKeyword(Token token)
		{
			if (token.isAlso(KN.SELECT))
			{
				// SELECT only gets an after count here; the before count is set below only when
				// SELECT directly follows "(".
				token.lbr.setNbrOfLinebreaks(null, gui.ist(Option.LBA_SELECT) ? 1 : 0);
				// With LBA_SELECTBRACKET off, "(SELECT" is kept on one line by clearing the break
				// before SELECT.
				if (tokenlist.getLastNoComment(token).eq("(") && !gui.ist(Option.LBA_SELECTBRACKET))
				{
					token.lbr.setNbrOfLinebreaks(0, null);
				}
			}
			else if (token.isAlso(KN.MERGE))
			{
				token.lbr.setNbrOfLinebreaks(1, gui.ist(Option.LBA_MERGE) ? 1 : 0);
			}
			else if (token.isAlso(KN.UPDATE))
			{
				token.lbr.setNbrOfLinebreaks(null, gui.ist(Option.LBA_UPDATE) ? 1 : 0);
				// UPDATE, DELETE and INSERT inside a MERGE are aligned to the MERGE keyword with
				// an offset of 1.
				Token masterSql = token.getSQL().getRootSQL().getMasterKeyword();
				if (masterSql.eq(KN.MERGE))
				{ // MERGE INTO tab alias UPDATE SET
					token.ind.alignAndLock(masterSql, 1, 0);
				}
			}
			else if (token.isAlso(KN.DELETE))
			{
				token.lbr.setNbrOfLinebreaks(null, gui.ist(Option.LBA_DELETE) ? 1 : 0);
				Token masterSql = token.getSQL().getRootSQL().getMasterKeyword();
				if (masterSql.eq(KN.MERGE))
				{
					token.ind.alignAndLock(masterSql, 1, 0);
				}
			}
			else if (token.isAlso(KN.INSERT))
			{
				Token masterSql = token.getSQL().getRootSQL().getMasterKeyword();
				if (masterSql.eq(KN.MERGE))
				{
					token.ind.alignAndLock(masterSql, 1, 0);
				}
			}
			else if (token.isAlso(KN.UNION))
			{
				// UNION resets indentation and gets the same break count on both sides, either 2
				// or 1.
				token.ind.setIndent(0, 0);
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LB_DOUBLEUNION) ? 2 : 1, gui.ist(Option.LB_DOUBLEUNION) ? 2 : 1);
			}
		}

		/// <summary>
		/// Always returns true. A delimiter aligned to a DDL master keyword is left untouched; any
		/// other delimiter is aligned to the root statement's master keyword.
		/// </summary>
		private static bool beautifyDelimiterSQL(Token token)
		{
			if (token.key.hasAlignToken() && token.key.getAlignToken().eq(KG.DDL_MASTER))
			{ // create or replace synom...
				return true; // do nothing
			}
			token.ind.alignAndLock(token.getSQL().getRootSQL().getMasterKeyword(), 0, 0);
			// After the delimiter there is always at least one break, or two when the double
			// option is set.
			token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_SEMIKOLON) ? 1 : 0, gui.ist(Option.LBA_SEMIKOLON_DOUBLE) ? 2 : 1);
			return true;
		}

		/// <summary>
		/// Formats only commas tagged COMMA_STRUCT. Besides any earlier tagging,
		/// checkMoveCommaLeftBorder adds this tag, and applyGui runs that check through
		/// beautifyCommaLinebreakSQL just before this method.
		/// </summary>
		private static void beautifyCommaIndentSQL(Token tComma)
		{
			if (tComma.isAlso(KN.COMMA_STRUCT))
			{
				tComma.ind.setIndent(null, 1);
				tComma.ind.alignAndLock(tComma.getSQL().getMasterKeyword(), 0, 0);
			}
		}

		/// <summary>
		/// Commas inside function argument lists are counted on their bracket and passed to
		/// Beautifier.setCommaLinebreakFuncList with per-group thresholds. A function outside the
		/// listed groups still has its count raised but gets no breaks here. Every other comma
		/// raises the per-line counter, and its context picks the rule.
		/// </summary>
		protected internal virtual void beautifyCommaLinebreakSQL(Token tComma)
		{
			if (!tComma.commaInBracketCanGetLinebreak())
			{
				return;
			}

			Bracket b = tComma.getBracket();
			if (b.isSurroundsFunctionList())
			{
				b.increaseNowNbrCommas();
				Token funcName = b.getStartToken().getLastNoBracketNoComment();
				if (funcName.isAlso(KN.MY_SQLFUNCTION_GROUP1))
				{
					Beautifier.setCommaLinebreakFuncList(tComma, gui.getInt(Option.LB_NBR_COMMASINFUNCTIONLIST_L1), gui.getInt(Option.LB_NBR_COMMASINFUNCTIONLIST));
				}
				else if (funcName.isAlso(KN.MY_SQLFUNCTION_GROUP2))
				{
					Beautifier.setCommaLinebreakFuncList(tComma, gui.getInt(Option.LB_NBR_COMMASINFUNCTIONLIST2_L1), gui.getInt(Option.LB_NBR_COMMASINFUNCTIONLIST2));
				}
				else if (funcName.isAlso(KN.MY_SQLFUNCTION_GROUP3))
				{
					Beautifier.setCommaLinebreakFuncList(tComma, gui.getInt(Option.LB_NBR_COMMASINFUNCTIONLIST3_L1), gui.getInt(Option.LB_NBR_COMMASINFUNCTIONLIST3));
				}
				else if (funcName.isAlso(KN.MY_SQLFUNCTION_DECODE, KN.MY_SQLFUNCTION_IIF))
				{
					// DECODE and IIF use fixed thresholds of 1 and 2 instead of option values.
					Beautifier.setCommaLinebreakFuncList(tComma, 1, 2);
				}
			}
			else
			{ // the rest of the functions get normal lineBreaks
				tComma.now.increaseCommasPerLine();
				if (b.isSurroundsInsertValues())
				{
					setCommaLinebreak(tComma, gui.getInt(Option.LB_NBR_COMMASINSERTPERLINE), gui.ist(Option.LBB_COMMAINSERT), gui.ist(Option.LBA_COMMAINSERT));
				}
				else if (tComma.roleStruct.isInStructOnSameLvlAsMasterKeyword(KN.GROUP_BY))
				{
					if (gui.ist(Option.LB_STACKLISTGROUPBY))
					{
						setCommaLinebreak(tComma, gui.getInt(Option.LB_NBR_COMMASPERLINE), gui.ist(Option.LBB_COMMA), gui.ist(Option.LBA_COMMA));
						checkMoveCommaLeftBorder(tComma);
					}
				}
				else if (tComma.roleStruct.isInStructOnSameLvlAsMasterKeyword(KN.ORDER_BY))
				{
					if (gui.ist(Option.LB_STACKLISTORDERBY))
					{
						setCommaLinebreak(tComma, gui.getInt(Option.LB_NBR_COMMASPERLINE), gui.ist(Option.LBB_COMMA), gui.ist(Option.LBA_COMMA));
						checkMoveCommaLeftBorder(tComma);
					}
				}
				else
				{
					// Commas in a MERGE output structure keep their breaks unchanged.
					if (tComma.roleStruct.isInStructure(KN.MERGE_OUTPUT))
					{
						return; // nothing to do
					}
					// Applies only to commas at the same bracket level as the WITH keyword. A max
					// of 1 makes each such comma qualify for the breaks.
					if (tComma.getMasterKeywordSQL().isAlso(KN.WITH_CTE) && tComma.getBracketLevel() == tComma.getMasterKeywordSQL().getBracketLevel())
					{ // WITH _cte (aaa, bbb) as ()
						setCommaLinebreak(tComma, 1, gui.ist(Option.LBB_COMMA), gui.ist(Option.LBA_COMMA));
					}
					else if (tComma.roleStruct.isInStructOnSameLvlAsMasterKeyword(KN.SELECT))
					{
						setCommaLinebreak(tComma, gui.getInt(Option.LB_NBR_COMMASPERLINE), gui.ist(Option.LBB_COMMA), gui.ist(Option.LBA_COMMA));
						checkMoveCommaLeftBorder(tComma);
					}
					else if (tComma.roleStruct.isInStructOnSameLvlAsMasterKeyword(KN.SET_IN_UPDATE))
					{
						// For UPDATE SET and FROM lists, max 1 makes each comma qualify.
						setCommaLinebreak(tComma, 1, gui.ist(Option.LBB_COMMAUPDATE), gui.ist(Option.LBA_COMMAUPDATE));
						checkMoveCommaLeftBorder(tComma);
					}
					else if (tComma.roleStruct.isInStructOnSameLvlAsMasterKeyword(KN.FROM))
					{
						setCommaLinebreak(tComma, 1, gui.ist(Option.LBB_COMMA), gui.ist(Option.LBA_COMMA));
						checkMoveCommaLeftBorder(tComma);
					}
					else // default for other, currently not specified
					{
						setCommaLinebreak(tComma, gui.getInt(Option.LB_NBR_COMMASPERLINE), gui.ist(Option.LBB_COMMA), gui.ist(Option.LBA_COMMA));
					}
				}
			}
		}

		/// <summary>
		/// Tags a comma that ended up with a break before it, when the left-border option is on.
		/// beautifyCommaIndentSQL then aligns that comma to the master keyword.
		/// </summary>
		private static void checkMoveCommaLeftBorder(Token tComma)
		{
			if (tComma.lbr.getNbrOfLinebreaksBeforeT() > 0 && gui.ist(Option.ALI_MOVE_COMMALEFTBORDER))
			{
				tComma.key.addMatchedKeyword(KG.RESERVED_WORD, KN.COMMA_STRUCT);
			}
		}

		/// <summary>
		/// Runs first for every token, even those outside the format zone, so the comma count
		/// carries on without gaps. For example, three commas on one line followed by a line break
		/// give the next token a count of 0.
		/// </summary>
		private static void initCommaCounterSQL(Token token)
		{
			Token last = token.getLastNonEmpty();
			token.now.setCommasPerLine(last.now.getCommasPerLine());
			if (token.hasLinebreak())
			{
				token.now.resetCommasPerLine();
			}

			if (gui.ist(Option.LBB_COMMA))
			{
				// With breaks before commas, a comma that itself starts a line also starts a fresh
				// count for the token after it.
				if (last.eq(",") && last.hasLinebreak())
				{
					token.now.resetCommasPerLine();
				}
			}
		}

		/// <summary>
		/// A closing bracket is first aligned to the token that opened its bracket, then gets break
		/// counts for the bracket's kind. Kinds with no option of their own use the bracket's own
		/// before and after flags.
		/// </summary>
		private static void beautifyCloseBracketSQL(Token token)
		{
			Bracket b = token.getBracket();
			token.ind.alignAndLock(b.getStartToken(), 0, 0);
			if (b.isSurroundsSQL() || b.isSurroundsCTECols())
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_CLOSESELECTBRACKET) ? 1 : 0, gui.ist(Option.LBA_CLOSESELECTBRACKET) ? 1 : 0);
			}
			else if (b.isSurroundsCondition())
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_CLOSECONDITIONBRACKET) ? 1 : 0, gui.ist(Option.LBA_CLOSECONDITIONBRACKET) ? 1 : 0);
			}
			else if (b.isSurroundsCase())
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_CLOSECASEBRACKET) ? 1 : 0, gui.ist(Option.LBA_CLOSECASEBRACKET) ? 1 : 0);
			}
			else if (b.isSurroundsInsertValues())
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_CLOSEINSERTBRACKET) ? 1 : 0, gui.ist(Option.LBA_CLOSEINSERTBRACKET) ? 1 : 0);
			}
			else if (b.isSurroundsAnalytic())
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_CLOSEANALYTICBRACKET) ? 1 : 0, gui.ist(Option.LBA_CLOSEANALYTICBRACKET) ? 1 : 0);
				// The analytic outside-indent option undoes one step here, matching the step the
				// opening bracket adds before it.
				token.ind.setIndent(null, gui.ist(Option.IND_ANALYTICBRACKETOUTSIDE) ? -1 : 0);
			}
			else
			{ // standard
				token.lbr.setNbrOfLinebreaks(b.hasLbb()?1:0, b.hasLba() ? 1 : 0);
				if (b.isPrimaryIndentIncreaseBefore())
				{
					// Undoes the indent step that the opening bracket added.
					token.ind.setIndent(null, -1);
				}
			}
		}

		private static void beautifyOpenBracketIndentSQL(Token token)
		{
			// Tokens other than "(" are ignored.
			if (token.notEq("("))
			{
				return;
			}
			Bracket b = token.getBracket();
			if (b.isSurroundsSQL() || b.isSurroundsCTECols())
			{
				token.ind.setIndent(null, gui.ist(Option.IND_AFT_SELECTBR) ? 1 : 0);
			}
			else if (b.isSurroundsInsertValues())
			{
				// When the bracket is followed by SELECT, no indent is set here, so the
				// statement's own indentation applies.
				if (!token.getNextNoBracketNoComment().isAlso(KN.SELECT))
				{ // INSERT into tabX (...) SELECT... can get indent by statement
					token.ind.setIndent(0, gui.ist(Option.IND_INSERTBRACKET) ? 1 : 0);
				}
			}
			else if (b.isSurroundsAnalytic())
			{
				token.ind.setIndent(gui.ist(Option.IND_ANALYTICBRACKETOUTSIDE) ? 1 : 0, gui.ist(Option.IND_ANALYTICBRACKETINSIDE) ? 1 : 0);
			}
			else if (b.isSurroundsCondition())
			{
				token.ind.setIndent(null, gui.ist(Option.IND_AFT_CONDITIONBR) ? 1 : 0);
			}
			else if (b.isForXML())
			{ // () behind the XML
				token.ind.setIndent(null, 1);
			}
			else
			{ // standard
				token.ind.setIndent(b.isPrimaryIndentIncreaseBefore()?1:0, b.isPrimaryIndentIncreaseAfter()?1:0);
			}
		}

		/// <summary>
		/// Returns true once a helper has handled the token and false when no rule matched, which
		/// lets subclasses add their own rules after calling base. The order of checks matters:
		/// tokens outside the format zone and delimiters are returned early, before the break sync
		/// and all other rules.
		/// </summary>
		protected internal virtual bool applyGui(Token token)
		{
			initCommaCounterSQL(token);
			if (token.roleToken.isNotInFormatZone())
			{
				return true;
			}
			else if (token.roleToken.isDelimiter())
			{
				beautifyDelimiterSQL(token);
				return true;
			}

			// synchronize linebreaks on left and right side
			if (token.getLastNonEmpty().lbr.getNbrOfLinebreaksAfterT() == -1)
			{ // comment ending with -- blocks
				token.lbr.setNbrOfLinebreaksBeforeT(-1);
			}

			Bracket bracket = token.getBracket();

			if (bracket.isSurroundsAnalytic())
			{
				// Inside an analytic bracket, these clause keywords are capped at one break
				// before. When stacking is also on, they get a break after, and they are aligned
				// to the bracket start with an optional one-step offset.
				if (token.isAlso(KN.PARTITION_BY, KN.ORDER_BY, KN.ROWS_BETWEEN, KN.RANGE_BETWEEN))
				{
					token.lbr.setNbrOfLinebreaksBeforeTMax(gui.ist(Option.LBB_ANALYTICPARTITIONBY) ? 1 : 0);
					if (gui.ist(Option.LB_STACKANALYTIC) && gui.ist(Option.LBB_ANALYTICPARTITIONBY))
					{
						token.lbr.setNbrOfLinebreaksAfterT(1);
					}
					token.ind.alignAndLock(bracket.getStartToken(), gui.ist(Option.IND_ANALYTICBRACKETINSIDE) ? 1 : 0, 0);
					token.ind.setIndent(null, 1);
					return true;
				}
			}

			if (token.eq("("))
			{
				beautifyOpenBracketLinebreakSQL(token);
				beautifyOpenBracketIndentSQL(token);
				return true;
			}
			else if (token.eq(")"))
			{
				beautifyCloseBracketSQL(token);
				return true;
			}
			else if (token.isAlso(KG.SQL_MASTER))
			{
				beautifySQLMasterKeyword(token);
				return true;
			}
			else if (token.isAlso(KG.SQL_STRUCTURE))
			{ // master keywords and join get lineBreaks
				beautifySQLStructureKeyword(token);
				return true;
			}

			// CASE formatting is tried only for tokens that have an align token.
			if (token.key.hasAlignToken())
			{
				if (Beautifier.beautifyCase(token))
				{
					return true;
				}
			}

			if (Beautifier.beautifyConcat(token))
			{
				return true;
			}

			if (beautifyAndOrSQL(token))
			{
				return true;
			}
			else if (token.isAlso(KN.MERGE_WHEN_THEN))
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_MERGEWHEN_THEN) ? 1 : -1, null);
				return true;
			}
			else if (token.eq(","))
			{
				beautifyCommaLinebreakSQL(token);
				beautifyCommaIndentSQL(token);
				return true;
			}

			return false;
		}

		/// <summary>
		/// needs override for special/changed behaviour
		/// </summary>
		/// <param name="token"> </param>
		/// <returns> true if a special open bracket </returns>
		protected internal virtual bool beautifyOpenBracketLinebreakSQL(Token token)
		{
			Bracket b = token.getBracket();
			Token last = token.getLastNonEmpty();
			if (b.isForXML())
			{ // () behind the XML
				token.lbr.setNbrOfLinebreaks(0, 0);
				return true;
			}
			else if (b.isSurroundsSQL() || b.isSurroundsCTECols())
			{
				// A bracket after a structure keyword or a comma keeps the breaks already given to
				// it.
				if (last.isAlso(KG.SQL_STRUCTURE))
				{ // enter a (sql) bracket, is set by MasterKeywords
					return true;
				}
				else if (tokenlist.getLastNoComment(token).eq(","))
				{
					return true;
				}
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_SELECTBRACKET) ? 1 : 0, gui.ist(Option.LBA_SELECTBRACKET) ? 1 : 0);
				return true;
			}
			else if (b.isSurroundsInsertValues())
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_OPENINSERTBRACKET) ? 1 : 0, gui.ist(Option.LBA_OPENINSERTBRACKET) ? 1 : 0);
				return true;
			}
			else if (b.isSurroundsAnalytic())
			{
				token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_OPENANALYTICBRACKET) ? 1 : 0, gui.ist(Option.LBA_OPENANALYTICBRACKET) ? 1 : -1);
				return true;
			}
			else if (b.isSurroundsCase())
			{
				Beautifier.beautifyLinebreakCase(token);
				return true;
			}
			else if (b.isSurroundsCondition())
			{
				if (gui.ist(Option.LBA_CONDITIONBRACKET))
				{
					token.lbr.setNbrOfLinebreaks(null, 1);
				}
				// For condition brackets the after count is decided twice: a break is added when
				// LBA_CONDITIONBRACKET is on and cleared at the end when it is off. A bracket
				// after AND/OR with LBB off keeps the before count it already has. Inside CASE
				// with LBB_CASE_WHEN off, both counts end up 0.
				if (!last.isAlso(KG.SQL_STRUCTURE)) // ignore ( () or bracket after WHERE
				{
					if (gui.ist(Option.LBB_CONDITIONBRACKET))
					{
						token.lbr.setNbrOfLinebreaks(1, null);
					}
					else if (!gui.ist(Option.LBB_CONDITIONBRACKET) && !last.eqLc("and", "or"))
					{
						token.lbr.setNbrOfLinebreaks(0, null);
					}
				}
				if (!gui.ist(Option.LBA_CONDITIONBRACKET))
				{
					token.lbr.setNbrOfLinebreaks(null, 0);
				}
				if (token.roleToken.isInCase())
				{
					if (!gui.ist(Option.LBB_CASE_WHEN))
					{
						token.lbr.setNbrOfLinebreaks(0, 0);
					}
				}
				return true;
			}
			else if (b.hasLba() || b.hasLbb())
			{
				token.lbr.setNbrOfLinebreaks(b.hasLbb()?1:0, b.hasLba()?1:0);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Runs the full base rules, then keeps commas after LIMIT or OFFSET on one line. It
		/// returns true for every comma and false for all other tokens, whatever base returned.
		/// </summary>
		public sealed class MySQL : BeautifierSQL
		{
			protected internal override bool applyGui(Token token)
			{
				base.applyGui(token);
				if (token.eq(","))
				{
					if (tokenlist.getLastKeywordToken(token).eqLc("limit", "offset"))
					{
						token.lbr.setNbrOfLinebreaks(0, 0);
					}
					return true;
				}

				return false;
			}

			protected internal override bool beautifyOpenBracketLinebreakSQL(Token token)
			{
				// A bracket right after IF gets no breaks on either side.
				if (token.getLastNonEmpty().eq(KN.IF))
				{
					token.lbr.setNbrOfLinebreaks(0, 0);
					return true;
				}
				return base.beautifyOpenBracketLinebreakSQL(token);
			}
		}

		public sealed class PostgreSQL : BeautifierSQL
		{
			/// <summary>
			/// Same LIMIT/OFFSET comma rule as the MySQL subclass. A token reading "option" also
			/// gets a break after it, yet the method still returns false for that token.
			/// </summary>
			protected internal override bool applyGui(Token token)
			{
				base.applyGui(token);
				if (token.eq(","))
				{
					if (tokenlist.getLastKeywordToken(token).eqLc("limit", "offset"))
					{
						token.lbr.setNbrOfLinebreaks(0, 0);
					}
					return true;
				}
				else if (token.eqLc("option"))
				{ // SET XMLOPTION CONTENT aaaa;
					token.lbr.setNbrOfLinebreaks(null, 1);
				}

				return false;
			}
		}

		public sealed class Oracle : BeautifierSQL
		{
			/// <summary>
			/// Only tokens the base rules did not handle are checked here. Text starting with
			/// "&amp;" gets a break before it.
			/// </summary>
			protected internal override bool applyGui(Token token)
			{
				if (base.applyGui(token))
				{
					return true;
				}
				else if (token.getText().StartsWith("&", StringComparison.Ordinal))
				{
					token.lbr.setNbrOfLinebreaks(1, null);
					return true;
				}
				return false;
			}
		}

	}

}
