/*
 * Holds a list's sentinel token, SQL and bracket; construction adds the empty token t0.
 */
using com.velvotec.api.tokens.token;

namespace com.velvotec.api.tokens
{
	public class Zero
	{
		public Token t0;
		public SQL sql0;
		public Bracket b0;

		public Zero(TokenList tl)
		{
			this.t0 = tl.addToken("");
		}
	}
}
