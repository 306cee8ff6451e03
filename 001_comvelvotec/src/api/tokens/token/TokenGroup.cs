namespace com.velvotec.api.tokens.token
{
	public class TokenGroup
	{

		/// <summary>
		/// Lengths are stored as short. addGroupLength casts its argument to short, so totals above
		/// 32767 wrap to negative values.
		/// </summary>
		private short groupLength; // if two tokens are grouped together, this is the combined length
		private short nbrOfTokensInGroup;
		private Token firstToken;

		/// <summary>
		/// A group is recognised only when every row has a name, or every row has null.
		/// </summary>
		private string name; // name is in the mySql grammerparser. all row in group need a name or null in order to be recognized as a group

		public TokenGroup(Token t)
		{
			firstToken = t;
		}

		public virtual short getGroupLength()
		{
			return groupLength;
		}

		public virtual void setGroupLength(short s)
		{
			if (utilities.java.TokenDebug.isDebug())
				firstToken.dbg.addStack(s);
			groupLength = s;
		}

		public virtual void addGroupLength(int i)
		{
			groupLength += (short) i;
			if (utilities.java.TokenDebug.isDebug())
				firstToken.dbg.addStack("+" + i + "=" + groupLength);
		}

		public virtual short getNbrOfTokensInGroup()
		{
			return nbrOfTokensInGroup;
		}

		public virtual void setNbrOfTokensInGroup(short s)
		{
			if (utilities.java.TokenDebug.isDebug())
				firstToken.dbg.addStack(s);
			nbrOfTokensInGroup = s;
		}

		public virtual Token getFirstToken()
		{
			return firstToken;
		}

		public virtual string getName()
		{
			return name;
		}

		public virtual void setName(string s)
		{
			if (utilities.java.TokenDebug.isDebug())
				firstToken.dbg.addStack(s);
			this.name = s;
		}
	}
}
