/*
 * Alignment data for one token: the alignment group it belongs to and an index string. getKey
 * joins the two, so group text followed by index 3 gives that text plus "3". An unset group adds
 * nothing to the key, since C# treats null as empty in string concatenation.
 */
using com.velvotec.api.enums;
using com.velvotec.utilities.java;

namespace com.velvotec.api.tokens.token
{
	public class TokenAlign
	{
		private AlignmentGroup ag;
		private string index;
		private readonly Token token;

		internal TokenAlign(in Token t)
		{
			this.token = t;
		}

		public virtual bool isAgAlreadySet()
		{
			return ag != null;
		}

		public virtual AlignmentGroup getAG()
		{
			return ag;
		}

		public virtual void setAG(AlignmentGroup a)
		{
			if (TokenDebug.isDebug())
				token.dbg.addStack(a);
			ag = a;
		}

		public virtual string getKey()
		{
			return ag + index;
		}

		public virtual void setIndex(int i)
		{
			if (TokenDebug.isDebug())
				token.dbg.addStack(i);
			index = System.Convert.ToString(i);
		}

		public virtual void setIndex(string s)
		{
			if (TokenDebug.isDebug())
				token.dbg.addStack(s);
			index = s;
		}
	}
}
