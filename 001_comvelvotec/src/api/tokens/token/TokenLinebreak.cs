/*
 * Holds a token's line-break counts before and after it, plus a number of indent levels to reduce
 * after it. The nullable setters ignore null and keep the stored value, so callers can change one
 * side without touching the other. When debugging is on, each applied value is recorded on the
 * owning token's debug stack.
 */
using System;
using TokenDebug = com.velvotec.utilities.java.TokenDebug;

namespace com.velvotec.api.tokens.token
{

	public class TokenLinebreak
	{
		private int nbrOfLinebreaksAfterT;
		private int nbrOfLinebreaksBeforeT;
		private int reduceIndentLevelsAfterT;
        private Token token;

		internal TokenLinebreak(in Token t)
		{
            this.token = t;
		}

		public virtual int getNbrOfLinebreaksAfterT()
		{
			return nbrOfLinebreaksAfterT;
		}

		public virtual void setNbrOfLinebreaksAfterT(int? i)
		{
			if (i != null)
			{
                if (TokenDebug.isDebug())
                {
                    token.dbg.addStack(i);
                }
				nbrOfLinebreaksAfterT = (int) i;
			}
		}

		public virtual int getNbrOfLinebreaksBeforeT()
		{
			return nbrOfLinebreaksBeforeT;
		}

		public virtual void setNbrOfLinebreaksBeforeT(int? i)
		{
			if (i != null)
			{
                if (TokenDebug.isDebug())
                {
                    token.dbg.addStack(i);
                }
				nbrOfLinebreaksBeforeT = (int) i;
			}
		}

		public virtual void setNbrOfLinebreaksBeforeTMax(int i)
		{
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(i.ToString() + "/" + nbrOfLinebreaksBeforeT.ToString());
			}
			// Raises the break count before the token to at least i, e.g. stored 2 with i 1 stays
			// 2. A negative stored count is reset to 0 whatever i is.
			if(nbrOfLinebreaksBeforeT >= 0)
            {
                setNbrOfLinebreaksBeforeT(Math.Max(i, nbrOfLinebreaksBeforeT));
            } else
            {
                setNbrOfLinebreaksBeforeT(0);
            }
		}

		public virtual void setReduceIndentLevelsAfterT(int? i)
		{
			if (i != null)
			{
            if (TokenDebug.isDebug())
                {
                    this.token.dbg.addStack(i.ToString());
                }
                reduceIndentLevelsAfterT = (int) i;
			}
		}

		public virtual void setNbrOfLinebreaks(int? before, int? after)
		{
			// Either argument may be null to keep that side's current count.
			this.setNbrOfLinebreaksBeforeT(before);
			setNbrOfLinebreaksAfterT(after);
		}

		/// <summary>
		/// Sets only the breaks before the token; the count after it is kept.
		/// </summary>
		public virtual void setNbrOfLinebreaks(int before)
		{
			setNbrOfLinebreaks(before, null);
		}
	}
}
