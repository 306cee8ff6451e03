using com.velvotec.utilities.java;

namespace com.velvotec.api.tokens.token
{
	public partial class Token
	{
		/// <summary>
		/// Binds the token to its list and gives it a fresh part for every aspect. The debug part
		/// comes first, since the other setters record on it. The role, line-break, indent and
		/// align parts are built again by the TokenList activate passes.
		/// </summary>
		private void initToken(TokenList tl)
		{
			this.tokenlist = tl;
			this.dbg = new TokenDebug();
			this.inp = new TokenInput(this);
			this.spa = new TokenSpace(this);
			this.now = new TokenNow(this);
			this.color = new TokenColor(this);
			this.key = new TokenKeyword(this);
			this.roleToken = new TokenRoleToken(this);
			this.roleStmt = new TokenRoleStatement(this);
			this.roleStruct = new TokenRoleStructure(this);
			this.lbr = new TokenLinebreak(this);
			this.ind = new TokenPrimaryIndent(this);
			this.ali = new TokenAlign(this);
		}
	}
}
