using com.velvotec.api.tokens.token;
using System.Collections.Generic;

namespace com.velvotec.api.tokens
{
	/// <summary>
	/// Line 0 is created empty before any token is added, so real output lines start at index 1.
	/// </summary>
	public class LineList
	{
        public LineList()
		{
			this.listOfLines = new List<Line>();
			this.listOfLines.Add(new Line(this));
		}

		public virtual short getMaxNbrOfLines()
		{
			return this.maxNbrOfLines;
		}

		public virtual Line getPreviousLine(Line line)
		{
			int indx = this.listOfLines.IndexOf(line) - 1;
			if (indx < 0)
			{
				return null;
			}
			else
			{
				return this.listOfLines[indx];
			}
		}

		public virtual Line getCurrentLine()
		{
			return this.getListOfLines()[this.loopLineIndex];
		}

		public virtual Line getLine(int i)
		{
			// maxNbrOfLines is the highest valid index, not a count; for example, with lines 0 to
			// 3 it is 3.
			if (i < 0 || i > this.maxNbrOfLines)
			{
				throw new System.ArgumentException();
			}
			return this.getListOfLines()[i];
		}

		public virtual void resetLoopIndex()
		{
			this.setLoopLineIndex(0);
		}

		public virtual Line getNextLineInLoop()
		{
			this.loopLineIndex++;
			// Past the end the loop keeps returning the last line instead of throwing.
			if (this.loopLineIndex > this.maxNbrOfLines)
			{
				return this.getListOfLines()[this.maxNbrOfLines];
			}
			else
			{
				return this.getListOfLines()[this.loopLineIndex];
			}
		}

		public virtual bool hasMoreLines()
		{
			return this.loopLineIndex <= this.maxNbrOfLines ? true : false;
		}

		public virtual bool isEmpty()
		{
			return this.loopLineIndex < 1;
		}

		/** list of lines where smallest index = 0 = F-Count in Excel.
		 *
		 *  Liste enthält die Lines sortiert nach zeilen 0...n.
		 *  Eine line enthält alle Tokens, die in dieser line in der output SQL
		 *  vorkommen werden.
		 *
		 *  e.g. index 0 : SELECT, index 1: #als#id, #als#id2, etc.
		 *
		 *  length in Tokens, linesplits in number of lines of long comments
		 *  or concancated output, index zero-based (f-count -1).
		 *
		 	*/
		public virtual void addToken(Token token)
		{
			// Empty tokens never take a line and never add line breaks.
			if (token.isEmpty())
			{
				return;
			}

			int nbrOfLinebreaks = token.lbr.getNbrOfLinebreaksBeforeT();

			// The first token always opens line 1, even when it has no line break before it.
			if (this.loopLineIndex == 0 && nbrOfLinebreaks == 0)
			{
				/** SQL beginning has 0 indent;
				 */
				nbrOfLinebreaks = 1;
			}

			// Each line break before the token opens one new line, so two breaks leave one empty
			// line in between. The token goes into the last of these lines.
			for (short iAdd2Ln = 1; iAdd2Ln <= nbrOfLinebreaks; iAdd2Ln++)
			{
				this.loopLineIndex++;
				this.maxNbrOfLines = this.loopLineIndex;
				Line line = new Line(this);
				this.getListOfLines().Add(line);
				line.setIndex(this.loopLineIndex);
				var indentNowPrimaryTotal = token.ind.getIndentTotal();
				// A negative total indent is clamped to 0, because it becomes the count of leading
				// blanks.
				if (indentNowPrimaryTotal < 0)
				{
					indentNowPrimaryTotal = 0;
				}
				line.setPrimaryIndentTotal(indentNowPrimaryTotal);
				line.setLength(indentNowPrimaryTotal);

				// Each line's stored index must equal its position in the list, since getLine and
				// the loop access lines by index.
				if (!(line.getIndex() == this.getListOfLines().IndexOf(line)))
				{
					throw new System.NotSupportedException("Max List index error");
				}
			}

			Line line2 = this.getListOfLines()[this.loopLineIndex];
			line2.addToken(token);
		}

		public virtual IList<Line> getListOfLines()
		{
			return this.listOfLines;
		}

		public virtual void setLoopLineIndex(short s)
		{
			this.loopLineIndex = s;
		}


		private readonly IList<Line> listOfLines;
		private short maxNbrOfLines;
		private short loopLineIndex;
	}
}
