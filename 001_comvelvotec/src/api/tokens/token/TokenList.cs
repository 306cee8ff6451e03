/*
 * Stores the tokens of an SQL text in one list where position i holds the token whose index is i,
 * and offers forward and backward scans, merging and grouping over that list. Tokens are appended
 * while building, then finaliseTokenList copies input blanks into spacing and steps the counters
 * back, and the activate passes attach role, linebreak, indent, structure and align objects to
 * each non-empty token. Merged tokens are emptied with setToNull instead of being removed, so
 * indices stay stable and the scans skip empty tokens. Iteration shares the loopIndex cursor:
 * hasMoreTokens records the next non-empty position and getNextAfterHasMore moves there, so they
 * must be called in that order, and getT and the activate passes also overwrite the cursor.
 * Searches that find nothing return the sentinel token t0 or bracket b0 from Zero.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.velvotec.api.enums;
using com.velvotec.api.parser.regex;

using StringUtil = com.velvotec.utilities.java.StringUtil;
using TokenDebug = com.velvotec.utilities.java.TokenDebug;
namespace com.velvotec.api.tokens.token
{

	public class TokenList
	{
		/// <summary>
		/// Position of the next non-empty token found by the last hasMoreTokens call, or 0 when
		/// none was found; getNextAfterHasMore jumps to it.
		/// </summary>
		private int hasMoreIndex;
		private OptionsApi gui;
		/// <summary>
		/// Starts at -1 so the first added token gets index 0; after building it is the shared
		/// iteration cursor.
		/// </summary>
		private int loopIndex = -1;
		private bool lineCommentReplaced = false;
		/// <summary>
		/// Highest index that scans visit. While building it equals the last added index, and
		/// finaliseTokenList lowers it by one.
		/// </summary>
		private int maxNbrOfTokens = 0;
		private int indentSpaces1stLine = 0;
		private int nbrOfBracketsRemoved;
		private int nbrOfHostVariableReplaced;
		private int nbrOfLiteralsReplaced;
		/// <summary>
		/// Invariant checked in addToken: the token at list position i has index i.
		/// </summary>
		private readonly IList<Token> tokenArrayList;
		private BracketList bracketlist;
		private readonly SQLList sqllist;
		/// <summary>
		/// Holds the sentinel objects (t0, b0, sql0) that searches return as "not found".
		/// </summary>
		private Zero zero;
		private readonly LineList linelist;

		/// <summary>
		/// Zero, BracketList and SQLList receive this list, so they are built after tokenArrayList
		/// and linelist exist.
		/// </summary>
		public TokenList(OptionsApi c)
		{
			this.linelist = new LineList();
			this.tokenArrayList = new List<Token>();
			this.zero = new Zero(this);
			this.bracketlist = new BracketList(this);
			this.sqllist = new SQLList(this);
			this.gui = c;
		}

		public Token getNewTokenFromList()
		{
			Token token = new Token(this);
			this.addToken(token);
			return token;
		}

		/// <summary>
		/// Advances the counter, appends and stamps the index. IndexOf returns the first
		/// occurrence, so adding the same instance a second time gives an earlier position and
		/// throws.
		/// </summary>
		private void addToken(Token token)
		{
			this.loopIndex++;
			this.maxNbrOfTokens = this.loopIndex;
			this.tokenArrayList.Add(token);
			token.setIndex(this.loopIndex);
			if (this.loopIndex != this.tokenArrayList.IndexOf(token))
			{
				throw new InvalidOperationException("loopindex: " + this.loopIndex + " but arrayindex: " + this.tokenArrayList.IndexOf(token));
			}
		}

		public Token addToken(string text)
		{
			Token token = new Token(this, text);
			this.addToken(token);
			return token;
		}

		/// <summary>
		/// resetLoopIndex sets the cursor to 0, so hasMoreTokens starts looking at index 1; only
		/// print tokens reach the line list.
		/// </summary>
		public virtual void createLineList()
		{
			this.resetLoopIndex();
			while (this.hasMoreTokens())
			{
				Token token = this.getNextAfterHasMore();
				if (token.isPrintToken())
				{
					this.linelist.addToken(token);
				}
			}
		}

		/// <summary>
		/// ALL_ADJACENT_TOKENS has no case here and throws NotSupportedException.
		/// </summary>
		public virtual void concat(Token token, int nbrOfTokens, ConcatMode gap)
		{
			switch (gap)
			{
				case ConcatMode.FIX_TOKENNBR_WITHOUT_BLANKS:
					this.concatTokensWithoutBlanks(token, nbrOfTokens);
					break;
				case ConcatMode.FIX_TOKENNBR_WITH_THEIRBLANKS:
					this.concatTokensWithTheirBlanks(token, nbrOfTokens);
					break;
				case ConcatMode.FIX_TOKENNBR_WITH_ONE_BLANK:
					this.concatTokensWithOneBlank(token, nbrOfTokens);
					break;
				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// nbrOfTokens counts the start token, so nbrOfTokens-1 following non-empty tokens are
		/// merged; empty ones are passed over without counting. Example: "ORDER" then "BY" with 2
		/// gives "ORDER BY", and "BY" is emptied.
		/// </summary>
		private void concatTokensWithOneBlank(Token token, int nbrOfTokens)
		{
			int indexOfTokensToMerge = token.getIndex() + 1;
			string sb = token.getText();
			int i = 1;
			while (i < nbrOfTokens && indexOfTokensToMerge <= this.maxNbrOfTokens)
			{
				if (this.tokenArrayList[indexOfTokensToMerge].isNotEmpty())
				{
                    sb = sb + " " + this.tokenArrayList[indexOfTokensToMerge].getText();
					this.tokenArrayList[indexOfTokensToMerge].setToNull();
					i++;
				}
				indexOfTokensToMerge++;
			}
            
            token.setText(sb);
		}

		/// <summary>
		/// Each merged token brings its own total blank count as the gap, so "a" followed by ","
		/// with 0 blanks gives "a,", and with 2 blanks gives "a  ,".
		/// </summary>
		private void concatTokensWithTheirBlanks(Token token, int nbrOfTokens)
		{
			int indexOfTokensToMerge = token.getIndex() + 1;
			string sb = token.getText();
			int i = 1;
			while (i < nbrOfTokens && indexOfTokensToMerge <= this.maxNbrOfTokens)
			{
				Token tempTokenToMerge = this.tokenArrayList[indexOfTokensToMerge];
				if (tempTokenToMerge.isNotEmpty())
				{
					sb = sb + StringUtil.repeat(' ', tempTokenToMerge.spa.getTotalNbrOfBlanks()) + tempTokenToMerge.getText();
					tempTokenToMerge.setToNull();
					i++;
				}
				indexOfTokensToMerge++;
			}

            this.tokenArrayList[loopIndex].setText(sb);
		}

		/// <summary>
		/// Same walk as the other fixed-count merges, but the texts are joined with no gap.
		/// </summary>
		private void concatTokensWithoutBlanks(Token token, int nbrOfTokens)
		{
			string sb = token.getText();
			int i = 1;
			int indexOfTokensToMerge = token.getIndex() + 1;
			while (i < nbrOfTokens && indexOfTokensToMerge <= this.maxNbrOfTokens)
			{
				Token tempTokenToMerge = this.tokenArrayList[indexOfTokensToMerge];
				if (tempTokenToMerge.isNotEmpty())
				{
					sb += tempTokenToMerge.getText();
					tempTokenToMerge.setToNull();
					i++;
				}
				indexOfTokensToMerge++;
			}

			this.tokenArrayList[this.loopIndex].setText(sb);
		}

		/// <summary>
		/// Uses the string's character count as the token count, so for "&lt;=" up to two adjacent
		/// tokens are joined and compared case-sensitively.
		/// </summary>
		public virtual bool areNextAdjacentTokensEq(Token token, string s)
		{
			int length = s.Length;
			string tokensAsString = this.getNextAdjacent(token, length);
			return s.Equals(tokensAsString);
		}

		/// <summary>
		/// Counts following non-empty tokens while they are adjacent and returns true once
		/// nbrSearch are found. The first non-adjacent one gives false, for example when a blank
		/// precedes the second token and nbrSearch is 2.
		/// </summary>
		public virtual bool areNextTokensAdjacent(Token token, int nbrSearch)
		{
			int count = 0;
			int i = token.getIndex() + 1;
			while (i <= this.maxNbrOfTokens)
			{
				Token nextToken = this.tokenArrayList[i];
				if (nextToken.isNotEmpty())
				{
					if (nextToken.isAdjacent())
					{
						count++;
						if (count == nbrSearch)
						{
							return true;
						}
					}
					else
					{
						return false;
					}
				}
				i++;
			}
			return false;
		}

		/// <summary>
		/// Absorbs a run of adjacent "-" tokens into the token, e.g. "-" followed by two adjacent
		/// "-" becomes "---". An empty token stops the run because its text is not "-".
		/// </summary>
		public virtual void concatAllDashTokens(Token token)
		{
			int i = token.getIndex() + 1;
			Token nextToken = this.tokenArrayList[i];
			while (i <= this.maxNbrOfTokens && nextToken.eq("-") && nextToken.isAdjacent())
			{
				token.setText(token.getText() + nextToken.getText());
				nextToken.setToNull();
				i++;
				nextToken = this.tokenArrayList[i];
			}
		}

		/// <summary>
		/// Appends following tokens until the text reaches the matched string's length. A token
		/// that would overshoot is split: its head is appended and its tail stays in place. For
		/// example, with text "GROUP", match "GROUP BY" and next token "BYX", the gap " " is added,
		/// then "BY", and "X" remains.
		/// </summary>
		public virtual void concat(Token token, MatchResult result, ConcatMode gapSpaces)
		{
			string stringToMatch = result.getMatchedString();
			// One space between parts unless all tokens are adjacent.
			string gap = " ";
			if (gapSpaces == ConcatMode.ALL_ADJACENT_TOKENS)
			{
				gap = "";
			}

			string tokensAsString = token.getText();

			int indexOfTokensToMerge = token.getIndex() + 1;

			// Stops on a case-insensitive match, when the text is as long as the match, or at the
			// end of the scanned range.
			while (!tokensAsString.Equals(stringToMatch, StringComparison.OrdinalIgnoreCase) 
                && tokensAsString.Length < stringToMatch.Length 
                && indexOfTokensToMerge <= this.maxNbrOfTokens)
			{
				Token tempTokenToMerge = this.tokenArrayList[indexOfTokensToMerge];
				if (tempTokenToMerge.isNotEmpty())
				{
					// Positive when appending this token with its gap would pass the match length;
					// that many characters stay behind.
					int lengthOfWhatWeWantToMerge = tokensAsString.Length + gap.Length + tempTokenToMerge.getText().Length - stringToMatch.Length;

					if (lengthOfWhatWeWantToMerge > 0)
					{
						// Example: "ORDER", match "ORDER BY" (8), next "BY,": 5+1+3-8=1
						// overshoots, so 8-5-1=2 characters "BY" move over and "," stays in the
						// next token.
						int lengthToMerge = stringToMatch.Length - tokensAsString.Length - gap.Length;

						tokensAsString = tokensAsString + gap + tempTokenToMerge.getText().Substring(0, lengthToMerge);
						tempTokenToMerge.setText(tempTokenToMerge.getText().Substring(lengthToMerge));
					} else {
						tokensAsString = tokensAsString + gap + tempTokenToMerge.getText();
						tempTokenToMerge.setToNull();
					}
				}
				indexOfTokensToMerge++;
			}
			token.setText(tokensAsString);
		}

		/// <summary>
		/// Marks nbr tokens starting at t as one group: t is the start, following non-empty tokens
		/// become members, and the last one visited is the end. A count below 2 leaves the tokens
		/// untouched.
		/// </summary>
		public virtual void groupTokens(Token t, MatchResult mr)
		{
			short nbr = mr.getNbrOfTokensToConcat();
			if (nbr < 2)
			{
				return;
			}
			if (TokenDebug.isDebug())
			{
				t.dbg.addStack(nbr + " tokens");
			}
			t.setGr(new TokenGroup(t));
			t.group.setNbrOfTokensInGroup(nbr);
			// Group length starts with t's text length and grows by each member's length including
			// blanks; for "GROUP", then "BY" with one blank, it is 5+3=8.
			t.group.setGroupLength((short)t.getText().Length);
			t.roleToken.setStartTokenGroup();
			nbr--;
			int ix = t.getIndex() + 1;

			Token y = this.tokenArrayList[ix];
			while (nbr >= 1 && ix <= this.maxNbrOfTokens)
			{
				y = this.tokenArrayList[ix];
				if (y.isNotEmpty())
				{
					y.setGr(t.group);
					// Members get at least one blank so the grouped words stay separated.
					y.spa.setNbrOfBlanksMin(1);
					t.group.addGroupLength(y.getLengthWithBlanks());

					y.roleToken.setInTokenGroup();
					nbr--;
				}
				ix++;
			}
			// y is the last non-empty member reached, or the token right after t if the loop found
			// none.
			y.roleToken.setEndTokenGroup();
			// When the matched regex ends in a trailing word pattern, the last member is marked as
			// a name and its lowercase text becomes the group name.
			if (mr.getMatchedRegex().getRegexString().EndsWith("\\S+", StringComparison.Ordinal)
                || mr.getMatchedRegex().getRegexString().EndsWith("[^\\s\\(]+", StringComparison.Ordinal))
			{
				y.roleToken.setName(true);
				t.group.setName(y.getTextLower());
			}
		}

		/// <summary>
		/// Must run after all tokens are added. Example: 5 tokens added get indices 0 to 4 with max
		/// 4. After this call max is 3 and the cursor is one lower, so scans cover 1..3.
		/// </summary>
		public virtual void finaliseTokenList()
		{
			foreach (Token ti in this.tokenArrayList)
			{
				ti.spa.setNbrOfBlanks(ti.inp.getNbrOfBlanks());
			}

			//step back so that indices = array position
			this.maxNbrOfTokens--;
			this.loopIndex--;
			// Indent of the first line is taken from the input blanks of the token at index 1.
			this.indentSpaces1stLine = this.getToken(1).inp.getNbrOfBlanks();
		}

		public virtual Token getFirstBeforeBracket(Token token)
		{
			return this.getLastNonEmpty(token.getBracket().getStartToken());
		}

		public virtual Token getFirstNoCommentBeforeBracket(Token token)
		{
			return this.getLastNoComment(token.getBracket().getStartToken());
		}

		/// <summary>
		/// Backward searches like this one check indices from token-1 down to 1 and return t0 if
		/// nothing qualifies.
		/// </summary>
		public virtual Token getLastKeywordToken(Token token)
		{
			int ix = token.getIndex();
			while (ix > 1)
			{
				ix--;
				Token ti = this.tokenArrayList[ix];
				if (ti.isEmpty())
				{
					continue;
				}
				if (ti.isKeyword())
				{
					return ti;
				}
			}
			return this.getZero().t0;
		}

		/// <summary>
		/// Sums lengths from the token before this one back to the first token of its line. The
		/// line-start token counts without its leading blanks. Example: "SELECT" with a linebreak,
		/// then "a" with 1 blank, then this token: 2+6=8.
		/// </summary>
		public virtual int getLengthofTokensAhead(Token token)
		{
			int ix = token.getIndex();
			int totalLength = 0;
			while (ix > 1)
			{
				ix--;
				Token ti = this.tokenArrayList[ix];
				if (ti.isEmpty())
				{
					continue;
				}
				if (ti.lbr.getNbrOfLinebreaksBeforeT() > 0)
				{
					totalLength += ti.getLengthWithoutBlanks();
					return totalLength;
				}
				totalLength += ti.getLengthWithBlanks();
			}
			return totalLength;
		}

		/// <summary>
		/// If no earlier token starts a line, the result is the token at index 1, even when that
		/// token is empty; a token at index 1 or 0 is returned itself.
		/// </summary>
		public virtual Token getFirstTokenOfLine(Token token)
		{
			int ix = token.getIndex();
			Token ti = this.tokenArrayList[ix];
			while (ix > 1)
			{
				ix--;
				ti = this.tokenArrayList[ix];
				if (ti.isEmpty())
				{
					continue;
				}
				if (ti.lbr.getNbrOfLinebreaksBeforeT() > 0)
				{
					return ti;
				}
			}
			return ti;
		}

		public virtual Token getLastKeywordToken(Token token, KN kn)
		{
			int ix = token.getIndex();
			while (ix > 1)
			{
				ix--;
				Token ti = this.tokenArrayList[ix];
				if (ti.isEmpty())
				{
					continue;
				}
				if (ti.eq(kn))
				{
					return ti;
				}
			}
			return this.getZero().t0;
		}

		/// <summary>
		/// After finaliseTokenList this is the last scanned token, not the last one added.
		/// </summary>
		public virtual Token getMaxToken()
		{
			return this.tokenArrayList[this.maxNbrOfTokens];
		}

		public virtual BracketList getBracketlist()
		{
			return this.bracketlist;
		}

		public virtual int getMaxNbrOfTokens()
		{
			return this.maxNbrOfTokens;
		}

		public virtual SQLList getSqllist()
		{
			return this.sqllist;
		}

		/// <summary>
		/// Splits the snippet on blanks, and an underscore inside a word stands for a space within
		/// one token, so "GROUP_BY" matches the token text "group by". Each non-empty token is
		/// tried as the start. Position 0 resolves to the start itself (see getNextNonEmpty with a
		/// count), and later words to the following non-empty tokens. tokenTogetIndex is 1-based,
		/// so 3 in "SELECT a FROM" returns the FROM token.
		/// </summary>
		public virtual Token getT(string sqlSnippet, int tokenTogetIndex)
		{
			string sbToken = "";
			IList<string> tokens = StringUtil.Split(sqlSnippet.Trim(), " \\s*");
			if (tokenTogetIndex > tokens.Count)
			{
				throw new InvalidOperationException("index specified > number of strings");
			}
			int wordCount = 0;
			// Overwrites the shared cursor, so this must not be called inside a hasMoreTokens
			// loop.
			for (this.loopIndex = 1; this.loopIndex <= this.maxNbrOfTokens; ++this.loopIndex)
			{
				Token ti = this.getToken(this.loopIndex);
				if (ti.isEmpty())
				{
					continue;
				}
				wordCount = 0;
				bool flag = true;
				foreach (string s1 in tokens)
				{
					sbToken = s1.Replace('_', ' ');
					if (!this.getNextNonEmpty(ti, wordCount).getTextLower().Equals(sbToken, StringComparison.OrdinalIgnoreCase))
					{
						flag = false;
					}
					wordCount++;
				}

				if (flag)
				{
					return this.getNextNonEmpty(ti, tokenTogetIndex - 1);
				}
			}
			throw new InvalidOperationException("No Token matches the string: " + sbToken + " maxNbrOfTokens:" + this.maxNbrOfTokens + " ixword:" + wordCount);
		}

		public virtual Token getToken(int pos)
		{
			// Clamps to 0..max+1, so after finaliseTokenList a position past the end, such as 10
			// with max 3, returns the token at index 4.
			int i = Math.Max(0, Math.Min(pos, this.maxNbrOfTokens + 1));
			return this.tokenArrayList[i];
		}

		private Token getCurrent()
		{
			return this.tokenArrayList[this.loopIndex];
		}

		protected internal virtual Token getLastNonEmpty(Token token)
		{
			int ix = token.getIndex();
			while (ix > 1)
			{
				ix--;
				Token ti = this.tokenArrayList[ix];
				if (ti.isNotEmpty())
				{
					return ti;
				}
			}
			return this.getZero().t0;
		}

		/// <summary>
		/// Looks ahead on the same line only: the first following token with a linebreak ends the
		/// search with false.
		/// </summary>
		public virtual bool checkIfIndent2CursorLaterOnSameLine(Token token)
		{
			int i = token.getIndex() + 1;
			while (i <= this.maxNbrOfTokens)
			{
				Token nextToken = this.tokenArrayList[i];
				if (nextToken.isEmpty())
				{
					i++;
					continue;
				}
				if (nextToken.hasLinebreak())
				{
					return false;
				}
				if (nextToken.ind.isIndent2Cursor())
				{
					return true;
				}
				i++;
			}
			return false;
		}

		public virtual Token getLastNonFrozenZone(Token token)
		{
			int ix = token.getIndex();
			while (ix > 1)
			{
				ix--;
				Token ti = this.tokenArrayList[ix];
				if (ti.isEmpty())
				{
					continue;
				}
				if (!ti.roleToken.isInFrozenZone())
				{
					return ti;
				}
			}
			return this.getZero().t0;
		}

		/// <summary>
		/// Treats a token group as its start token: members that are not first are skipped.
		/// </summary>
		public virtual Token getLastLogical(Token token)
		{
			int ix = token.getIndex();
			while (ix > 1)
			{
				ix--;
				Token ti = this.tokenArrayList[ix];
				if (ti.isEmpty())
				{
					continue;
				}
				if (!ti.roleToken.isInTokenGroup())
				{
					return ti;
				}
				if (ti.roleToken.isStartTokenGroup())
				{
					return ti;
				}
			}
			return this.getZero().t0;
		}

		/// <summary>
		/// Returns the next token outside comments, counting a group only by its start token.
		/// </summary>
		public virtual Token getNextNonEmptyNonComment(Token token)
		{
			int i = token.getIndex() + 1;
			while (i <= this.maxNbrOfTokens)
			{
				Token nextToken = this.tokenArrayList[i];
				if (nextToken.isEmpty())
				{
					i++;
					continue;
				}
				if (!nextToken.roleToken.isInComment())
				{
					if (!nextToken.roleToken.isInTokenGroup())
					{
						return nextToken;
					}
					if (nextToken.roleToken.isStartTokenGroup())
					{
						return nextToken;
					}
				}
				i++;
			}
			return this.getZero().t0;
		}

		/// <summary>
		/// Includes the token itself. An SP or DDL end found below it stops the search with t0, but
		/// the token's own end role does not.
		/// </summary>
		public virtual Token searchLastTokenWithKwg(Token token, params KG[] varKwg)
		{
			int i = token.getIndex();
			while (i >= 1)
			{
				Token tempToken = this.tokenArrayList[i];
				if (tempToken.isNotEmpty())
				{
					if (i < token.getIndex() && (tempToken.roleStmt.isEndSP() || tempToken.roleStmt.isEndDDL()))
					{
						return this.getZero().t0;
					}
					foreach (KG kwg in varKwg)
					{
						if (tempToken.isAlso(kwg))
						{
							return tempToken;
						}
					}
				}
				i--;
			}
			return this.getZero().t0;
		}

		public virtual Token getLastNoBracketNoComment(Token token)
		{
			int ix = token.getIndex();
			while (ix > 1)
			{
				ix--;
				Token ti = this.tokenArrayList[ix];
				if (ti.isEmpty())
				{
					continue;
				}
				if (!ti.roleToken.isInComment() && !ti.eq("("))
				{
					return ti;
				}
			}
			return this.getZero().t0;
		}

		public virtual Token getLastNoComment(Token token)
		{
			int ix = token.getIndex();
			while (ix > 1)
			{
				ix--;
				Token ti = this.tokenArrayList[ix];
				if (ti.isEmpty())
				{
					continue;
				}
				if (!ti.roleToken.isInComment())
				{
					return ti;
				}
			}
			return this.getZero().t0;
		}

		/// <summary>
		/// nbrToFind 2 returns the second non-comment token before this one; 0 or a count that is
		/// never reached gives t0.
		/// </summary>
		public virtual Token getLastNoComment(Token token, int nbrToFind)
		{
			int ix = token.getIndex();
			int count = 0;
			while (ix > 1)
			{
				ix--;
				Token ti = this.tokenArrayList[ix];
				if (ti.isEmpty())
				{
					continue;
				}
				if (!ti.roleToken.isInComment())
				{
					count++;
					if (count == nbrToFind)
					{
						return ti;
					}
				}
			}
			return this.getZero().t0;
		}

		protected internal virtual Token getNextNonEmpty(Token token)
		{
			int i = token.getIndex() + 1;
			while (i <= this.maxNbrOfTokens)
			{
				Token nextToken = this.tokenArrayList[i];
				if (nextToken.isNotEmpty())
				{
					return nextToken;
				}
				i++;
			}
			return this.getZero().t0;
		}

		/// <summary>
		/// When fewer than nbrSearch tokens follow, or nbrSearch is 0 or less, this returns the
		/// token at the cursor instead of t0. getT sets the cursor to the start token and relies on
		/// this for position 0.
		/// </summary>
		public virtual Token getNextNonEmpty(Token token, int nbrSearch)
		{
			int count = 0;
			int i = token.getIndex() + 1;
			while (i <= this.maxNbrOfTokens)
			{
				Token nextToken = this.tokenArrayList[i];
				if (nextToken.isEmpty())
				{
					i++;
					continue;
				}
				count++;
				if (count == nbrSearch)
				{
					return nextToken;
				}
				i++;
			}
			return this.getCurrent();
		}

		/// <summary>
		/// Joins up to nbrOfTokens texts and stops early at the first non-empty token that is not
		/// adjacent.
		/// </summary>
		protected internal virtual string getNextAdjacent(Token token, int nbrOfTokens)
		{
			if (nbrOfTokens <= 0)
			{
				return "";
			}
			string sb = this.tokenArrayList[this.loopIndex].getText();
			int indexOfTokensToMerge = token.getIndex() + 1;
			int i = 1;
			while (i < nbrOfTokens && indexOfTokensToMerge <= this.maxNbrOfTokens)
			{
				Token tempTokenToMerge = this.tokenArrayList[indexOfTokensToMerge];
				if (tempTokenToMerge.isNotEmpty())
				{
					if (tempTokenToMerge.isNotAdjacent())
					{
						return sb;
					}
					sb += tempTokenToMerge.getText();
					i++;
				}
				indexOfTokensToMerge++;
			}
			return sb;
		}

		/// <summary>
		/// Builds the joined text without changing any token. Example: "a", ".", "b" with 3 gives
		/// "a.b" without blanks and "a . b" with one blank. In ALL_ADJACENT_TOKENS mode the
		/// adjacency test runs before the empty test, so it applies to empty tokens as well.
		/// </summary>
		public virtual string getNextNonEmpty(Token token, int nbrToConcat, ConcatMode concatMode)
		{
			if (nbrToConcat <= 0)
			{
				return "";
			}
			if (nbrToConcat == 1)
			{
				return token.getText();
			}
			StringBuilder sb = new StringBuilder().Append(token.getText());
			int indexOfTokensToMerge = token.getIndex() + 1;
			int i = 1;
			while (i < nbrToConcat)
			{
				if (indexOfTokensToMerge > this.maxNbrOfTokens)
				{
					return sb.ToString();
				}
				Token tempTokenToMerge = this.tokenArrayList[indexOfTokensToMerge];
				if (concatMode == ConcatMode.ALL_ADJACENT_TOKENS && tempTokenToMerge.isNotAdjacent())
				{
					return sb.ToString();
				}

				if (tempTokenToMerge.isNotEmpty())
				{
					switch (concatMode)
					{
						case ConcatMode.FIX_TOKENNBR_WITH_ONE_BLANK:
							sb.Append(" ");
							break;

						case ConcatMode.FIX_TOKENNBR_WITHOUT_BLANKS:
						case ConcatMode.ALL_ADJACENT_TOKENS:
							break;

						case ConcatMode.FIX_TOKENNBR_WITH_THEIRBLANKS:
							sb.Append(StringUtil.repeat(' ', tempTokenToMerge.spa.getTotalNbrOfBlanks()));
							break;

						default:
							throw new NotSupportedException("Not supported yet.");
					}
					sb.Append(tempTokenToMerge.getText());
					i++;
				}
				indexOfTokensToMerge++;
			}
			return sb.ToString();
		}

		public virtual Token getNextNoBracketNoComment(Token token)
		{
			int i = token.getIndex() + 1;
			while (i <= this.maxNbrOfTokens)
			{
				Token nextToken = this.tokenArrayList[i];
				if (nextToken.isEmpty())
				{
					i++;
					continue;
				}
				if (!nextToken.roleToken.isInComment() && !nextToken.eq("("))
				{
					return nextToken;
				}
				i++;
			}
			return this.getZero().t0;
		}

		/// <summary>
		/// Finds the next "(" in a format zone. A delimiter or any statement or structure boundary
		/// ends the search with the empty bracket b0.
		/// </summary>
		public virtual Bracket getNextBracketInSameStmt(Token token)
		{
			int i = token.getIndex() + 1;
			while (i <= this.maxNbrOfTokens)
			{
				Token nextToken = this.tokenArrayList[i];
				if (nextToken.isEmpty())
				{
					i++;
					continue;
				}

				if (nextToken.roleToken.isInFormatZone() && nextToken.eq("("))
				{
					return nextToken.getBracket();
				}

				if (nextToken.roleToken.isDelimiter())
				{
					return this.getZero().b0;
				}

                if (nextToken.roleStmt.isStartSP()
                        || nextToken.roleStmt.isEndSP()
                        || nextToken.roleStmt.isStartSQL()
                        || nextToken.roleStmt.isEndSQL()
                        || nextToken.roleStmt.isStartDDL()
                        || nextToken.roleStmt.isEndDDL()
                        || nextToken.eq(KG.DDL_STRUCTURE, KG.SP_HEADER_STRUCTURE))
				{
					return this.getZero().b0;
				}
				i++;
			}
			return this.getZero().b0;
		}

		/// <summary>
		/// Counts commas in format zones at the token's bracket level until an SP end. Commas in
		/// nested brackets differ in level and are not counted. The SP end check runs even for
		/// empty tokens.
		/// </summary>
		public virtual int countNbrCommasSPStatement(Token token)
		{
			int nbr = 0;
			int i = token.getIndex() + 1;
			while (i <= this.maxNbrOfTokens)
			{
				Token nextToken = this.tokenArrayList[i];
				if (nextToken.roleStmt.isEndSP())
				{
					return nbr;
				}
				if (nextToken.isEmpty())
				{
					i++;
					continue;
				}

				if (nextToken.roleToken.isNotInFormatZone() || nextToken.getBracketLevel() != token.getBracketLevel())
				{
					i++;
					continue;
				}
				if (nextToken.eq(","))
				{
					nbr++;
				}
				i++;
			}
			return nbr;
		}

		public virtual Token getNextNoComment(Token token)
		{
			int i = token.getIndex() + 1;
			while (i <= this.maxNbrOfTokens)
			{
				Token nextToken = this.tokenArrayList[i];
				if (nextToken.isEmpty())
				{
					i++;
					continue;
				}
				if (!nextToken.roleToken.isInComment())
				{
					return nextToken;
				}
				i++;
			}
			return this.getZero().t0;
		}

		public virtual Token getNextNoCommentNoGroup(Token token)
		{
			int i = token.getIndex() + 1;
			while (i <= this.maxNbrOfTokens)
			{
				Token nextToken = this.tokenArrayList[i];
				if (nextToken.isNotEmpty() && !nextToken.roleToken.isInComment())
				{
					if (!nextToken.roleToken.isInTokenGroup())
					{
						return nextToken;
					}
					if (nextToken.roleToken.isStartTokenGroup())
					{
						return nextToken;
					}
				}
				i++;
			}
			return this.getZero().t0;
		}

		/// <summary>
		/// Starts at t itself, so t is returned when it is an SQL master keyword.
		/// </summary>
		public virtual Token getNextSQLMasterKeyword(Token t)
		{
			int i = t.getIndex();
			while (i <= this.maxNbrOfTokens)
			{
				Token nextToken = this.tokenArrayList[i];
				if (nextToken.isEmpty())
				{
					i++;
					continue;
				}
				if (nextToken.eq( KG.SQL_MASTER ))
				{
					return nextToken;
				}
				i++;
			}
			return this.getZero().t0;
		}

		/// <summary>
		/// The start token comes first, then the tokens after it. Collection stops at the first
		/// ")", so nested brackets are not balanced.
		/// </summary>
		public virtual IList<Token> getTokensinBrackets(Token token)
		{
			IList<Token> tokens = new List<Token>();
			tokens.Add(token);
			int i = token.getIndex() + 1;
			while (i <= this.maxNbrOfTokens)
			{
				Token nextToken = this.tokenArrayList[i];
				if (nextToken.isNotEmpty())
				{
					tokens.Add(nextToken);
					if (nextToken.eq(")"))
					{
						return tokens;
					}
				}
				i++;
			}
			return tokens;
		}

		/// <summary>
		/// Records the found position in hasMoreIndex as a side effect; each getNextAfterHasMore
		/// call depends on the latest call here.
		/// </summary>
		public virtual bool hasMoreTokens()
		{

			for (int i = this.loopIndex + 1; i <= this.maxNbrOfTokens; i++)
			{
				if (this.tokenArrayList[i].isNotEmpty())
				{
					this.hasMoreIndex = i;
					return true;
				}
			}
			this.hasMoreIndex = 0;
			return false;
		}

		public virtual bool hasNoMoreTokens()
		{
			return !this.hasMoreTokens();
		}

		public virtual void increaseNbrOfBracketsRemoved()
		{
			this.nbrOfBracketsRemoved++;
		}

		public virtual void increaseNbrOfHostVariableReplaced()
		{
			this.nbrOfHostVariableReplaced++;
		}

		public virtual void increaseNbrOfLiteralsReplaced()
		{
			this.nbrOfLiteralsReplaced++;
		}

		public virtual bool isLineCommentReplaced()
		{
			return this.lineCommentReplaced;
		}

		public virtual void setLineCommentReplaced(bool b)
		{
			this.lineCommentReplaced = b;
		}

		/// <summary>
		/// Takes the token found by hasMoreTokens and, if a skip rule hits, walks forward to the
		/// next non-empty token that no rule skips. When every remaining token is skipped it
		/// returns t0 and leaves the cursor past max, so the next hasMoreTokens returns false.
		/// </summary>
		public virtual Token getNextAfterHasMore(params Skip[] skipRules)
		{
			this.loopIndex = this.hasMoreIndex;
			Token ti = this.tokenArrayList[this.loopIndex];

			if (!this.skipToken(skipRules, ti))
			{
				return ti;
			}

			this.loopIndex++;
			while (this.loopIndex <= this.maxNbrOfTokens)
			{
				ti = this.tokenArrayList[this.loopIndex];
				if (ti.isNotEmpty())
				{
					if (!this.skipToken(skipRules, ti))
					{
						return ti;
					}
				}
				this.loopIndex++;
			}
			return this.getZero().t0;
		}

        /// <summary>
        /// The activate passes give the sentinel and each non-empty token from 1 to max a fresh
        /// role object and leave the cursor at max+1. Tokens emptied earlier get none.
        /// </summary>
        public virtual void activateTokenRoleToken()
        {
            this.zero.t0.roleToken = new TokenRoleToken(this.zero.t0);
            this.loopIndex = 1;
            while (this.loopIndex <= this.maxNbrOfTokens)
            {
                Token ti = this.tokenArrayList[this.loopIndex];
                if (ti.isNotEmpty())
                {
                    ti.roleToken = new TokenRoleToken(ti);
                }
                this.loopIndex++;
            }
        }

		public virtual void activateLinebreakIndent()
		{
			this.zero.t0.lbr = new TokenLinebreak(this.zero.t0);
            this.zero.t0.ind = new TokenPrimaryIndent(this.zero.t0);
            this.loopIndex = 1;
			while (this.loopIndex <= this.maxNbrOfTokens)
			{
				Token ti = this.tokenArrayList[this.loopIndex];
				if (ti.isNotEmpty())
				{
					ti.lbr = new TokenLinebreak(ti);
    				ti.ind = new TokenPrimaryIndent(ti);
                }
				this.loopIndex++;
			}
		}

		/// <summary>
		/// Also points each token's SQL, DDL and SP links at the sentinels until later passes
		/// assign real ones.
		/// </summary>
		public virtual void activateTokenRoleSqlSp()
		{
			this.zero.t0.roleStmt = new TokenRoleStatement(this.zero.t0);
			this.loopIndex = 1;
			while (this.loopIndex <= this.maxNbrOfTokens)
			{
				Token ti = this.tokenArrayList[this.loopIndex];
				if (ti.isNotEmpty())
				{
					ti.roleStmt = new TokenRoleStatement(ti);
					ti.setSQL(this.zero.sql0);
					ti.setDDL(this.zero.t0);
					ti.setSPS(this.zero.t0);
				}
				this.loopIndex++;
			}
		}

		public virtual void activateTokenRoleSQLStruct()
		{
			this.zero.t0.roleStruct = new TokenRoleStructure(this.zero.t0);
			this.loopIndex = 1;
			while (this.loopIndex <= this.maxNbrOfTokens)
			{
				Token ti = this.tokenArrayList[this.loopIndex];
				if (ti.isNotEmpty())
				{
					ti.roleStruct = new TokenRoleStructure(ti);
				}
				this.loopIndex++;
			}
		}

		public virtual void activateTokenAlign()
		{
			this.zero.t0.ali = new TokenAlign(this.zero.t0);
			this.loopIndex = 1;
			while (this.loopIndex <= this.maxNbrOfTokens)
			{
				Token ti = this.tokenArrayList[this.loopIndex];
				if (ti.isNotEmpty())
				{
					ti.ali = new TokenAlign(ti);
				}
				this.loopIndex++;
			}
		}

		/// <summary>
		/// Returns true as soon as any rule matches. An empty rule set never skips, and an unknown
		/// rule throws. The rules read roleToken and roleStmt, which activateTokenRoleToken and
		/// activateTokenRoleSqlSp fill in.
		/// </summary>
		private bool skipToken(Skip[] skipRules, Token ti)
		{

			foreach (Skip skipRule in skipRules)
			{
				switch (skipRule)
				{
					case Skip.NIFZ:
						if (ti.roleToken.isNotInFormatZone())
						{
							return true;
						}
						break;
					case Skip.IS_DDL_MASTER_KEYWORD:
						if (ti.isAlso(KG.DDL_MASTER ))
						{
							return true;
						}
						break;
					case Skip.IS_DDL_STRUCT_KEYWORD:
						if (ti.isAlso(KG.DDL_STRUCTURE ))
						{
							return true;
						}
						break;
					case Skip.IS_SP_HEADER:
						if (ti.isAlso(KG.SP_HEADER ))
						{
							return true;
						}
						break;
					case Skip.IS_SQL_MASTER_KEYWORD:
						if (ti.isAlso( KG.SQL_MASTER ))
						{
							return true;
						}
						break;
					case Skip.IS_SQL_STRUCTURE_KEYWORD:
						if (ti.isAlso( KG.SQL_STRUCTURE ))
						{
							return true;
						}
						break;
					case Skip.IS_IN_TOKEN_GROUP:
						if (ti.roleToken.isInTokenGroup())
						{
							return true;
						}
						break;
					case Skip.IS_IN_COMMENT:
						if (ti.roleToken.isInComment())
						{
							return true;
						}
						break;
					case Skip.IS_IN_SP:
						if (ti.roleStmt.isInSP())
						{
							return true;
						}
						break;
					case Skip.IS_IN_SQL:
						if (ti.roleStmt.isInSQL())
						{
							return true;
						}
						break;
					case Skip.IS_NOT_IN_DDL:
						if (!ti.roleStmt.isInDDL())
						{
							return true;
						}
						break;
					case Skip.IS_NOT_IN_SQL_SEMICOLON:
						if (!ti.roleStmt.isInSQLSemicolon())
						{
							return true;
						}
						break;
					case Skip.IS_IN_SQL_SEMICOLON:
						if (ti.roleStmt.isInSQLSemicolon())
						{
							return true;
						}
						break;
					case Skip.IS_IN_DDL:
						if (ti.roleStmt.isInDDL())
						{
							return true;
						}
						break;
					case Skip.IS_DDL:
						if (ti.roleStmt.isInDDLAndNotInSQL())
						{
							return true;
						}
						break;
					case Skip.IS_SQL:
						if (ti.roleStmt.isSQL())
						{
							return true;
						}
						break;
					case Skip.IS_SP:
						if (ti.roleStmt.isSP())
						{
							return true;
						}
						break;
					case Skip.IS_IN_FROZEN_ZONE:
						if (ti.roleToken.isInFrozenZone())
						{
							return true;
						}
						break;
					case Skip.IS_NOT_IN_SQL:
						if (ti.roleStmt.isNotInSQL())
						{
							return true;
						}
						break;
					case Skip.IS_NOT_IN_SP:
						if (ti.roleStmt.isNotInSP())
						{
							return true;
						}
						break;
					case Skip.IS_NOT_KEYWORD:
						if (!ti.isKeyword())
						{
							return true;
						}
						break;
					case Skip.IS_KEYWORD:
						if (ti.isKeyword())
						{
							return true;
						}
						break;
					case Skip.NOT_1ST_IN_GROUP:
						if (ti.roleToken.isInTokenGroupNotFirst())
						{
							return true;
						}
						break;
					default:
						throw new NotSupportedException();
				}
			}
			return false;
		}

		/// <summary>
		/// Sets the cursor to 0 so the next hasMoreTokens scan starts at index 1.
		/// </summary>
		public virtual void resetLoopIndex()
		{
			this.loopIndex = 0;
		}

		public virtual IList<Token> getTokenArrayList()
		{
			return this.tokenArrayList;
		}

		public virtual Zero getZero()
		{
			return this.zero;
		}

		public virtual void setZero(Zero z)
		{
			this.zero = z;
		}

		public virtual OptionsApi getGui()
		{
			return this.gui;
		}

		public virtual void setGui(OptionsApi c)
		{
			this.gui = c;
		}

		public virtual LineList getLinelist()
		{
			return this.linelist;
		}

		public virtual int getIndentSpaces1stLine()
		{
			return this.indentSpaces1stLine;
		}

		public virtual void setIndentSpaces1stLine(int indentSpaces1stLine)
		{
			this.indentSpaces1stLine = indentSpaces1stLine;
		}

		/// <summary>
		/// Builds a new OutputSQL over this list on each call.
		/// </summary>
		public virtual string getFormattedSQLinString()
		{
			return new OutputSQL(this).getFormattedSQLinString();
		}
	}
}
