/*
 * Represents one output line: its tokens in order, the primary indent in blanks, a running length
 * and the line's index. addToken attaches a token to this line and adds its length with blanks,
 * while LineList sets the index, indent and starting length when it creates the line.
 * getLineAsString rebuilds the text as the indent followed by each token's total blanks and text.
 * The position helpers sum the same parts up to a given token.
 */
using com.velvotec.api.parser.keyword;
using com.velvotec.api.tokens.token;
using com.velvotec.utilities.java;
using System;
using System.Collections.Generic;

namespace com.velvotec.api.tokens
{
	
	public class Line
	{
		private int primaryIndentTotal;
		private int length;
		private int index;
		private LineList linelist;


        private Line()
		{
		}
		public Line(LineList ll)
		{
			this.linelist = ll;
		}

		private readonly IList<Token> lineTokenList = new List<Token>();



		public virtual int getPrimaryIndentTotal()
		{
			return this.primaryIndentTotal;
		}

		public virtual string getLineAsString()
		{
			// Example: indent 4, "SELECT" with 0 blanks and "a" with 1 blank gives "    SELECT a".
			string str = StringUtil.repeat(' ', this.primaryIndentTotal);

			foreach (var t in lineTokenList)
			{
				str += StringUtil.repeat(' ', t.spa.getTotalNbrOfBlanks()) + t.getText();
			}
			return str;
		}

		public virtual void setPrimaryIndentTotal(int i)
		{
			this.primaryIndentTotal = i;
		}

		public virtual bool isNotEmpty()
		{
			return this.lineTokenList.Count > 0;
		}

		/// <summary>
		/// Returns the blanks that preceded the line's first token in the input SQL, or 0 for an
		/// empty line.
		/// </summary>
		public virtual int getFirstTokenNbrOfBlanksInputSQL()
		{
			if (this.lineTokenList.Count == 0)
			{
				return 0;
			}
			return this.lineTokenList[0].inp.getNbrOfBlanks();
		}

		public virtual Token getFirstToken()
		{
			if (this.lineTokenList.Count == 0)
			{
				return null;
			}
			return this.lineTokenList[0];
		}

		/// <summary>
		/// Returns the previous non-empty token only when it sits on this same line; for the first
		/// token of a line the result is null.
		/// </summary>
		public virtual Token getPreviousTokenInLine(Token t)
		{
			var tprev = t.getLastNonEmpty();
			if (tprev.line == t.line)
			{
				return tprev;
			}
			return null;
		}
		public virtual Token getLastTokenOfLine()
		{
			if (this.lineTokenList.Count == 0)
			{
				return null;
			}
			return this.lineTokenList[this.lineTokenList.Count - 1];
		}

		public virtual int getLength()
		{
			return this.length;
		}

		public virtual void setLength(int i)
		{
            if (TokenDebug.isDebug())
            {
                if (this.lineTokenList.Count > 0)
                {
                    var t =
                        this.lineTokenList[this.lineTokenList.Count - 1];
                    t.dbg.addStack(i);
                }
			}

            this.length = i;
		}

		public virtual void increaseLength(int i)
		{
            if (TokenDebug.isDebug())
            {
                if (this.lineTokenList.Count > 0)
                {
                    var t =
                        this.lineTokenList[this.lineTokenList.Count - 1];
                    t.dbg.addStack(i);
                }
            }

            this.length += i;
		}


		public virtual IList<Token> getLineTokenList()
		{
			return this.lineTokenList;
		}

		/// <summary>
		/// Adds the indent and each earlier token's length with blanks, then only the target's own
		/// blanks from spa.getNbrOfBlanks. Example: indent 2, one earlier token of length 7, target
		/// with 1 blank gives 10. A token not in the line is logged and the whole line sum is
		/// returned.
		/// </summary>
		public virtual int getLinePosWithoutAlignment(Token token)
		{
			int acc = this.primaryIndentTotal;
			foreach (var t in this.lineTokenList)
			{
				if (t == token)
				{
					acc += t.spa.getNbrOfBlanks();
					return acc;
				}
				else
				{
					acc += t.getLengthWithBlanks();
				}
			}
			token.logIllegalStateException(
					"AlignToken must be found in Line");
			return acc;
		}

		/// <summary>
		/// Same walk as getLinePosWithoutAlignment, but the target contributes
		/// spa.getTotalNbrOfBlanks instead of its own blanks.
		/// </summary>
		public virtual int getLinePosWithAlignment(Token token)
		{
			int acc = this.primaryIndentTotal;
			foreach (var t in this.lineTokenList)
			{
				if (t == token)
				{
					acc += t.spa.getTotalNbrOfBlanks();
					return acc;
				}
				else
				{
					acc += t.getLengthWithBlanks();
				}
			}
			token.logIllegalStateException(
					"AlignToken must be found in Line");
			return acc;
		}

		/// <summary>
		/// The token's line is set first so that line-based lookups such as getPreviousTokenInLine
		/// see this line. The running length then grows by the token's length with blanks.
		/// </summary>
		public virtual void addToken(Token token)
		{
			token.setLine(this);
			this.lineTokenList.Add(token);
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(token.getText());
            }
            this.increaseLength(token.getLengthWithBlanks());
		}



		/// <summary>
		/// Matches the first token whose alignment key equals agKey and whose group either has
		/// bracket limit "Y" or sits at bracket level brLevel. Returns null if no token qualifies.
		/// </summary>
		public virtual Token getFirstTokenWithAlignmentGroup(String agKey, int brLevel)
		{
			foreach (var t in lineTokenList)
			{
				if (t.ali.getKey().Equals(agKey))
				{
					if ((t.ali.getAG().getBracketLimit().Equals(
							"Y")) || (t.getBracketLevel( ) == brLevel))
					{
						return t;
					}
				}
			}
			return null;

		}

		

		public virtual Line getPreviousLine()
		{
            return this.linelist.getPreviousLine(this);
        }

		public virtual int getIndex()
		{
			return this.index;
		}

		/// <summary>
		/// The index must equal the line's position in LineList's list; LineList.addToken throws
		/// when they differ.
		/// </summary>
		public virtual void setIndex(int i)
		{
			if (this.lineTokenList.Count > 0)
			{
				Token t = this.lineTokenList[this.lineTokenList.Count - 1];
                if (TokenDebug.isDebug())
                {
                    t.dbg.addStack(i);
				}
			}

			this.index = i;
		}


	}
}
