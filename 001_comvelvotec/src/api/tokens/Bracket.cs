/*
 * Holds the formatting state of one bracket pair. The state covers its start token, nesting level,
 * two comma counters, line-break-before/after and primary-indent flags, and a set of flags saying
 * what the bracket surrounds (CASE, condition, SQL, parameter lists, insert values, CTE columns
 * and so on). Instances are built through BracketList via the protected internal constructor, and
 * the owning list answers getNextBracket and getIndex. When TokenDebug is on, most setters push
 * the new value onto the start token's debug stack so each change can be traced.
 * setPrimaryIndentIncreaseBefore, setPrimaryIndentIncrease, setSurroundsCTECols,
 * setSurroundsFunctionList and incrementNbrCommas do not log.
 */
using com.velvotec.api.beautifier;
using com.velvotec.api.tokens.token;
using com.velvotec.utilities.java;

namespace com.velvotec.api.tokens
{
	public class Bracket
	{
		private Bracket()
		{
		}

		/// <summary>
		/// The owning list is kept so the bracket can find its own position and its successor. The
		/// level is the nesting depth that BracketList.addBracket has just computed.
		/// </summary>
		protected internal Bracket(BracketList bl, Token t, int i)
		{
			this.bracketlist = bl;
			this.startToken = t;
			this.level = i;
		}


		public virtual bool isPrimaryIndentIncreaseAfter()
		{
			return this.primaryIndentIncreaseAfter;
		}

		public virtual void setPrimaryIndentIncreaseAfter(bool b)
		{
            if (TokenDebug.isDebug())
            {
                this.startToken.dbg.addStack(b);
			}
			this.primaryIndentIncreaseAfter = b;
		}


		public virtual bool hasLbb()
		{
			return this.lbb;
		}

        public virtual bool hasLba()
		{
			return this.lba;
		}

		/// <summary>
		/// b is the line-break-before flag and a is the line-break-after flag. The debug entry
		/// joins both as text, e.g. b=true, a=false records "truefalse".
		/// </summary>
		public virtual void setLB(bool b, bool a)
		{
            if (TokenDebug.isDebug())
            {
                this.startToken.dbg.addStack((b ? "true" : "false") + (a ? "true" : "false"));
            }
            this.lbb = b;
			this.lba = a;
		}

	

		public virtual Bracket getNextBracket()
		{
            return this.bracketlist.getNextBracket(this);
		}

		/// <summary>
		/// A bracket without a start token falls back to the list's root token t0 instead of
		/// returning null.
		/// </summary>
		public virtual Token getStartToken()
		{
			if (this.startToken == null)
			{
				return this.bracketlist.getT0();
			}
			else
			{
				return this.startToken;
			}
		}

		/// <summary>
		/// The position comes from a linear IndexOf over the owning list on every call, so it is -1
		/// when the bracket is not in that list.
		/// </summary>
		public virtual int getIndex()
		{
			return this.getBracketlist().getIndex(this);
		}

		public virtual bool isSurroundsInsertValues()
		{
			return this.surroundsInsertValues;
		}

		public virtual void setSurroundsInsertValues(bool b)
		{
            if (TokenDebug.isDebug())
            {
                this.startToken.dbg.addStack(b);
			}
			this.surroundsInsertValues = b;
		}


		public virtual int getLevel()
		{
			return this.level;
		}


		/// <summary>
		/// nowNbrCommas is a running counter kept apart from nbrCommas; it can be incremented and
		/// also overwritten with setNowNbrCommas.
		/// </summary>
		public virtual int getNowNbrCommas()
		{
			return this.nowNbrCommas;
		}

		/// <summary>
		/// The debug entry shows the new count, e.g. "+1=3" after the third increment.
		/// </summary>
		public virtual void increaseNowNbrCommas()
		{
			this.nowNbrCommas++;
            if (TokenDebug.isDebug())
            {
                this.startToken.dbg.addStack("+1=" + this.nowNbrCommas);
			}
		}

		/// <summary>
		/// The debug entry shows the old and new value, e.g. resetting from 2 records "2-&gt;0".
		/// </summary>
		public virtual void setNowNbrCommas(int i)
		{
			int b4 = 	this.nowNbrCommas;
			this.nowNbrCommas = i;
            if (TokenDebug.isDebug())
            {
                this.startToken.dbg.addStack(b4 + "->" + this.nowNbrCommas);
			}
		}

		public virtual bool isSurroundsAnalytic()
		{
			return this.surroundsAnalytic;
		}

		public virtual void setSurroundsAnalytic(bool b)
		{
            if (TokenDebug.isDebug())
            {
                this.startToken.dbg.addStack(b);
			}
			this.surroundsAnalytic = b;
		}


		public virtual bool isForXML()
		{
			return this.forXML;
		}

		public virtual void setForXML(bool b)
		{
            if (TokenDebug.isDebug())
            {
                this.startToken.dbg.addStack(b);
			}
			this.forXML = b;
		}


		public virtual bool isPrimaryIndentToCursor()
		{
			return this.primaryIndentToCursor;
		}

		/// <summary>
		/// This flag can only be switched on; no method here clears it again.
		/// </summary>
		public virtual void setPrimaryIndentToCursor()
		{
            if (TokenDebug.isDebug())
            {
                this.startToken.dbg.addStack(true);
			}
			this.primaryIndentToCursor = true;
		}

		public virtual bool isSurroundsCase()
		{
			return this.surroundsCase;
		}

		public virtual void setSurroundsCase(bool b)
		{
            if (TokenDebug.isDebug())
            {
                this.startToken.dbg.addStack(b);
			}
			this.surroundsCase = b;
		}


		public virtual bool isSurroundsCondition()
		{
			return this.surroundsCondition;
		}

		public virtual void setSurroundsCondition(bool b)
		{
            if (TokenDebug.isDebug())
            {
                this.startToken.dbg.addStack(b);
			}
			this.surroundsCondition = b;
		}

		public virtual bool isSurroundsSPParms()
		{
			return this.surroundsSPParms;
		}

		public virtual bool isSurroundsDDLCreateParms()
		{
			return this.surroundsDDLCreateParms;
		}

		public virtual void setSurroundsSPParms(bool b)
		{
            if (TokenDebug.isDebug())
            {
                this.startToken.dbg.addStack(b);
			}
			this.surroundsSPParms = b;
		}

		public virtual void setSurroundsDDLCreateParms(bool b)
		{
            if (TokenDebug.isDebug())
            {
                this.startToken.dbg.addStack(b);
			}
			this.surroundsDDLCreateParms = b;
		}

		public virtual bool isSurroundsSQL()
		{
			return this.surroundsSQL;
		}

		public virtual void setSurroundsSQL(bool b)
		{
            if (TokenDebug.isDebug())
            {
                this.startToken.dbg.addStack(b);
			}
			this.surroundsSQL = b;
		}

		public virtual BracketList getBracketlist()
		{
			return this.bracketlist;
		}

		public virtual bool isSurroundsCommaList()
		{
			return this.surroundsCommaList;
		}

		public virtual void setSurroundsCommaList(bool b)
		{
            if (TokenDebug.isDebug())
            {
                this.startToken.dbg.addStack(b);
			}
			this.surroundsCommaList = b;
		}

		public virtual bool isPrimaryIndentIncreaseBefore()
		{
			return this.primaryIndentIncreaseBefore;
		}

		public virtual void setPrimaryIndentIncreaseBefore(bool b)
		{
			this.primaryIndentIncreaseBefore = b;
		}

		/// <summary>
		/// Sets both primary-indent flags in one call, b for before and a for after, without a
		/// debug entry.
		/// </summary>
		public virtual void setPrimaryIndentIncrease(bool b, bool a)
		{
			this.primaryIndentIncreaseBefore = b;
			this.primaryIndentIncreaseAfter = a;
		}

		public virtual bool isSurroundsCTECols()
		{
			return this.surroundsCTECols;
		}

		public virtual void setSurroundsCTECols(bool b)
		{
			this.surroundsCTECols = b;
		}

		public virtual int getNbrCommas()
		{
			return this.nbrCommas;
		}

		/// <summary>
		/// nbrCommas only ever grows here; nothing in this class resets it.
		/// </summary>
		public virtual void incrementNbrCommas()
		{
			this.nbrCommas++;
		}

	

		public virtual bool isSurroundsFunctionList()
		{
			return this.surroundsFunctionList;
		}

		public virtual void setSurroundsFunctionList(bool b)
		{
			this.surroundsFunctionList = b;
		}

		private Token startToken;
		private int level;


		private int nowNbrCommas;
		private int nbrCommas;
		private bool forXML;
		private bool primaryIndentToCursor;
		private bool primaryIndentIncreaseAfter;
		private bool primaryIndentIncreaseBefore;
		private bool lbb;
		private bool lba;
		private bool surroundsAnalytic;
		private bool surroundsCase;
		private bool surroundsInsertValues;
		private bool surroundsFunctionList;
		private bool surroundsCTECols;
		private bool surroundsCondition;
		private bool surroundsSPParms;
		private bool surroundsDDLCreateParms;
		private bool surroundsSQL; // used for No Keyword LB min 1 LB after subquery
		private bool surroundsCommaList;
		private BracketList bracketlist;
	}
}
