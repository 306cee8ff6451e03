/*
 * Tracks which clause of a statement parsing is in, such as from, join, join on, group by, order
 * by, select list or where, plus whether it is inside a structure. Each flag is a plain boolean
 * that starts false and changes only through its setter. Each SQL owns one instance in its now
 * field.
 */
using com.velvotec.api.tokens.token;
using com.velvotec.api.enums;
using com.velvotec.utilities.java;

namespace com.velvotec.api.tokens
{
	/// <summary>
	/// Token can be several things, e.g. both select and from 
	/// This class keeps state within parsed SQL.
	/// i.e. if token is in selectlist etc.
	/// </summary>
	public class SQLNow
	{
		/// <summary>
		/// Unlike the other flags, this one is changed only through setInStructure, which also
		/// traces the change.
		/// </summary>
		private bool inStructure;
		private bool inFrom;
		private bool inGroupBy;
		private bool inJoin;
		private bool inJoinOn;
		private bool inOrderBy;
		private bool inSelectList;
		private bool inWhere;

		public SQLNow()
		{

		}

		public virtual bool isInFrom()
		{
			return inFrom;
		}

		public virtual bool isInGroupBy()
		{
			return inGroupBy;
		}

		public virtual bool isInJoin()
		{
			return this.inJoin;
		}

		public virtual bool isInJoinOn()
		{
			return this.inJoinOn;
		}

		public virtual bool isInOrderBy()
		{
			return this.inOrderBy;
		}

		public virtual bool isInSelectList()
		{
			return this.inSelectList;
		}

		public virtual bool isInWhere()
		{
			return this.inWhere;
		}

		public virtual void setInFrom(bool b)
		{
			inFrom = b;
		}

		public virtual void setInGroupBy(bool b)
		{
			inGroupBy = b;
		}

		public virtual void setInJoin(bool b)
		{
			inJoin = b;
		}

		public virtual void setInJoinOn(bool b)
		{
			inJoinOn = b;
		}

		public virtual void setInOrderBy(bool b)
		{
			inOrderBy = b;
		}

		public virtual void setInSelectList(bool b)
		{
			inSelectList = b;
		}

		public virtual void setInWhere(bool b)
		{
			inWhere = b;
		}

		public virtual bool isInStructure()
		{
			return inStructure;
		}

		/// <summary>
		/// The token and keyword name are used only for the debug trace; only the boolean changes
		/// state.
		/// </summary>
		public virtual void setInStructure(token.Token token, KN kn, bool b)
		{
			if (TokenDebug.isDebug())
				token.dbg.addStack(kn + ":" + b);
			inStructure = b;
		}
	}
}
