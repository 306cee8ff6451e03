using System.Collections.Generic;
using com.velvotec.api.enums;
using com.velvotec.api.tokens.token;
using com.velvotec.utilities.java;

namespace com.velvotec.api.tokens
{

	using Collections = System.Collections.Generic;

	public class SQLList
	{
		private Zero zero;
		private readonly IList<SQL> sqlTokenList;

		public SQLList(TokenList tl)
		{
			this.zero = tl.getZero();
			this.sqlTokenList = new Collections.List<SQL>();

			// The root statement sql0 is built on the empty token t0 and marks itself as its own
			// root. It is always entry 0.
			this.zero.sql0 = addSql(zero.t0, true);
		}

		/// <param name="isStartRootSql"> true : start new SQL with new StartSql
		///                   false: continue last SQL with current StartSql </param>
		///             
		public SQL addSql(Token token, bool isStartRootSql)
		{
			if (TokenDebug.isDebug())
				token.dbg.addStack("tix:" + token.getIndex() + " " + isStartRootSql);

			SQL sql = new SQL(this);
			this.sqlTokenList.Add(sql);

			sql.setMasterKeywordToken(token);
			// The statement's level is copied from its keyword's bracket level once, at creation.
			sql.setLevel(token.getBracket().getLevel());
			sql.setEndToken(token.getTokenlist().getMaxToken());

			if (isStartRootSql)
				sql.setRootSql(sql);
			else
				sql.setRootSql(getRootSQL(sql));

			return sql;
		}

		/// <summary>
		/// return sql as its own rootSql if
		/// endTokenIndex (rootSql of previous sql) < firstTokenIndex (sql),
		/// else the rootSql of the previous sql.
		/// </summary>
		private SQL getRootSQL(SQL sql)
		{
			SQL lastSql = sql.getIndex() > 0 ? getSqlTokenList()[sql.getIndex() - 1] : getSqlTokenList()[0];
			if (lastSql.getRootSQL().getEndToken().getIndex() < sql.getMasterKeyword().getIndex())
			{
				return sql;
			}
			else
				return lastSql.getRootSQL();
		}

		/// <summary>
		/// Appends sql0 again as a closing entry, so sql0 then appears twice in the list.
		/// </summary>
		public virtual void finaliseSQLList()
		{
			//add extra level close bracket sql
			getSqlTokenList().Add(getSqlTokenList()[0]);
		}

		public virtual IList<SQL> getSqlTokenList()
		{
			return sqlTokenList;
		}

		public virtual Zero getZero()
		{
			return zero;
		}

	}

}
