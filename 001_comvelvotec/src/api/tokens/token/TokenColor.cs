/*
 * Holds the color group of one token, starting at DEFAULT_04. The group can be set directly or by
 * a signed byte ordinal, which TokenColorGroup.getFromOrdinal turns into the group.
 */
using com.velvotec.api.enums;

namespace com.velvotec.api.tokens.token
{
	/// <summary>
	/// Holds the color group of one token.
	/// </summary>
	public class TokenColor
	{

		private TokenColorGroup colorGroup = TokenColorGroup.DEFAULT_04;
		private readonly Token token;

		public TokenColor(Token t)
		{
			this.token = t;
		}

		public virtual TokenColorGroup getColorGroup()
		{
			return colorGroup;
		}

		public virtual void setColorGroup(sbyte b)
		{
			colorGroup = TokenColorGroup.getFromOrdinal(b);
		}

		public virtual void setColorGroup(TokenColorGroup c)
		{
			colorGroup = c;
		}

	}
}
