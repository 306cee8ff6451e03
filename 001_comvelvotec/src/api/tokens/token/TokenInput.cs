/*
 * Counts of input blanks and linebreaks recorded for one token while the SQL is read. The add
 * methods accumulate, so adding 2 and then 3 blanks gives 5 and traces "+3=5". Only blanks can be
 * overwritten through setNbrOfBlanks; linebreaks can only be added to.
 */
using com.velvotec.utilities.java;

namespace com.velvotec.api.tokens.token
{
	public class TokenInput
	{

		private int nbrOfBlanks;
		private int nbrOfLinebreaks;
		private readonly Token token;

		public TokenInput(Token t)
		{
			this.token = t;
		}


		public virtual void addNbrOfBlanksInputSQL(int i)
		{
			this.nbrOfBlanks += i;
			if (TokenDebug.isDebug())
				this.token.dbg.addStack("+" + i + "=" + nbrOfBlanks);
		}

		public virtual void setNbrOfBlanks(int i)
		{
			if (TokenDebug.isDebug())
				this.token.dbg.addStack(i);
			this.nbrOfBlanks = i;
		}

		public virtual void addNbrOfLinebreaksInputSQL(int i)
		{
			nbrOfLinebreaks += i;
			if (TokenDebug.isDebug())
				this.token.dbg.addStack("+" + i + "=" + nbrOfLinebreaks);
		}

		public virtual int getNbrOfBlanks()
		{
			return nbrOfBlanks;
		}

		public virtual int getNbrOfLinebreaks()
		{
			return nbrOfLinebreaks;
		}
	}
}
