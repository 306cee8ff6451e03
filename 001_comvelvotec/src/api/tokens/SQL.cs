/*
 * Holds the formatter's data for one SQL statement: its master keyword token, end token, bracket
 * level, length, two structure widths and the root SQL it belongs to. Each SQL is created by and
 * kept in an SQLList, which supplies its index and the Zero sentinels. Getters for a null master
 * keyword, end token or root SQL fall back to the list's sentinel token t0 or sentinel sql0, so
 * callers never get null from them. With debug tracing on, most setters log on the master keyword
 * token, so SQLList.addSql sets that token before the level, end token and root.
 */
using System;
using com.velvotec.api.enums;
using com.velvotec.api.enums.gui;
using com.velvotec.utilities.java;

namespace com.velvotec.api.tokens
{
	/// <summary>
	/// This class represents one sql statement,
	/// i.e. a sql stmt stretches from a keyword until
	/// the next keyword or to the end of the file.
	/// </summary>
	public class SQL
	{

		/// <summary>
		/// Clause flags for this statement, such as whether parsing is in the select list or the
		/// where part.
		/// </summary>
		public SQLNow now = new SQLNow();
		private int length;
		/// <summary>
		/// Both structure widths only grow, see their setters, and feed getAutoIndent.
		/// </summary>
		private int structureLengthLong;
		private int structureLengthSmall;
		private int level;
		private com.velvotec.api.tokens.token.Token masterKeywordToken;
		private com.velvotec.api.tokens.token.Token endToken;

		/// <summary>
		/// The statement whose span this one falls inside; a statement that starts a new span is
		/// its own root.
		/// </summary>
		private SQL rootSql;
		private SQLList sqllist;

		private SQL()
		{

		}

		public SQL(SQLList s)
		{
			this.sqllist = s;
			this.now = new SQLNow();
		}

		public virtual int getLength()
		{
			return this.length;
		}

		public virtual bool isEqualRootSQL()
		{
			return this == getRootSQL();
		}

		public virtual bool isNotRootSQL()
		{
			return this != getRootSQL();
		}

		/// <summary>
		/// Logs on masterKeywordToken, so that token must be set first when debug tracing is on.
		/// </summary>
		public virtual void setLength(int i)
		{
			if (TokenDebug.isDebug())
				masterKeywordToken.dbg.addStack(i);
			this.length = i;
		}

		public virtual void increaseLength(int i)
		{
			this.length += i;
			if (TokenDebug.isDebug())
				masterKeywordToken.dbg.addStack("+" + i + "=" + length);
		}

		public virtual int getLevel()
		{
			return this.level;
		}

		public virtual void setLevel(int i)
		{
			if (TokenDebug.isDebug())
				masterKeywordToken.dbg.addStack(i);
			this.level = i;
		}

		/// <summary>
		/// An unset root resolves to the list's sentinel sql0 rather than to this statement.
		/// </summary>
		public virtual SQL getRootSQL()
		{
			if (this.rootSql == null)
			{
				return getSQL0();
			}
			else
				return this.rootSql;
		}

		public virtual void setRootSql(SQL sql)
		{
			if (TokenDebug.isDebug())
				masterKeywordToken.dbg.addStack("SQLix:" + sql.getIndex());
			this.rootSql = sql;
		}

		/// <returns> index starting with 1 to nbr of statements in this sql. First statement has the index 1. 
		/// </returns>
		public virtual int getIndex()
		{
			// Position comes from IndexOf in the owning list, where the sentinel sql0 is added
			// first and so sits at 0.
			return this.sqllist.getSqlTokenList().IndexOf(this);
		}

		private com.velvotec.api.tokens.token.Token getT0()
		{

			return this.sqllist.getZero().t0;

		}

		private SQL getSQL0()
		{
			return this.sqllist.getZero().sql0;
		}

		/// <summary>
		/// An unset end token resolves to the sentinel t0.
		/// </summary>
		public virtual com.velvotec.api.tokens.token.Token getEndToken()
		{
			if (this.endToken == null)
			{
				return getT0();
			}
			else
				return this.endToken;
		}

		public virtual void setEndToken(com.velvotec.api.tokens.token.Token t)
		{
			if (TokenDebug.isDebug())
				masterKeywordToken.dbg.addStack("Tokenix:" + t.getIndex());
			this.endToken = t;
		}

		/// <returns>  Token which is the first token in this sql statement
		///          that has a keyword . 
		/// </returns>
		public virtual com.velvotec.api.tokens.token.Token getMasterKeyword()
		{
			if (this.masterKeywordToken == null)
				return getT0();
			return this.masterKeywordToken;
		}

		public virtual void setMasterKeywordToken(com.velvotec.api.tokens.token.Token t)
		{
			// Assigned before logging, so the new token is the one the trace is written on.
			this.masterKeywordToken = t;
			if (TokenDebug.isDebug())
				masterKeywordToken.dbg.addStack("Tokenix:" + t.getIndex());
		}

		public override string ToString()
		{
			return this.masterKeywordToken == null ? "null" : "SQL ix:" + getIndex() + " : Keyword : " + this.masterKeywordToken.getText() + " :RootSQL Token ix: " + this.rootSql.getMasterKeyword().getIndex() + " : " + this.rootSql.getMasterKeyword().getText() + " : Keyword :";
		}

		public virtual int getStructureLengthLong()
		{
			return structureLengthLong;
		}

		public virtual void setStructureLengthLong(int i)
		{
			// Keeps the largest width seen: with 5 stored, passing 3 leaves 5 and passing 8 stores
			// 8.
			this.structureLengthLong = System.Math.Max(i, structureLengthLong);
		}

		public virtual int getStructureLengthSmall()
		{
			return structureLengthSmall;
		}

		public virtual void setStructureLengthSmall(int i)
		{
			this.structureLengthSmall = System.Math.Max(i, structureLengthSmall);
		}

		/// <summary>
		/// Returns the indent width for a token inside a statement, in spaces.
		/// </summary>
		public virtual int getAutoIndent(com.velvotec.api.tokens.token.Token token)
		{
			OptionsApi gui = token.getTokenlist().getGui();
			if (token.roleStmt.isInSQL())
			{
				// Only tokens on the same primary indent as the statement's master keyword use the
				// option; every other token gets the plain spaces per level.
				if (token.getSQL().getMasterKeyword().ind.getPrimaryIndent() == token.ind.getPrimaryIndent())
				{
					SQLAutoIndent autoIndent = SQLAutoIndent.getFromString(gui.get(options.Option.GEN_SQL_AUTO_IND));
					switch (autoIndent.innerEnumValue)
					{
					case SQLAutoIndent.InnerEnum.NONE:
						return gui.getSpacesPerLvl();
					case SQLAutoIndent.InnerEnum.BIG:
						// One more than the widest structure, so with a width of 6 the token is
						// indented by 7.
						return token.getSQL().getStructureLengthLong() + 1;
					case SQLAutoIndent.InnerEnum.SMALL:
						return token.getSQL().getStructureLengthSmall() + 1;
					default:
						return gui.getSpacesPerLvl();
					}
				}
			}
			return gui.getSpacesPerLvl();
		}
	}

}
