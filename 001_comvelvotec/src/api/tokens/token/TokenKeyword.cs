using System.Collections.Generic;
using MatchAction = com.velvotec.api.parser.regex.MatchAction;
using MatchResult = com.velvotec.api.parser.regex.MatchResult;
using MatchedKeyword = com.velvotec.api.parser.regex.MatchedKeyword;
using Action = com.velvotec.api.enums.Action;
using KG = com.velvotec.api.enums.KG;
using KN = com.velvotec.api.enums.KN;
using TokenDebug = com.velvotec.utilities.java.TokenDebug;

namespace com.velvotec.api.tokens.token
{

	public class TokenKeyword
	{

        private readonly Token token;
		private bool surroundedByBracket;
		private MatchedKeyword matchedKeyword;
		private MatchedKeyword tempMatchedKeyword;
		private Token alignToken;
		private Token endToken;
		private int alignIncrement;
        private int lengthKeyStatement;

		/// <summary>
		/// List containing all matched Keywords
		/// </summary>
		private IList<MatchedKeyword> matchedKeywords = new List<MatchedKeyword>();

		/// <summary>
		/// The governing and temporary keywords start as placeholders built for this token, so
		/// getKG, getKN and the eq checks never see null before the first keyword is added.
		/// </summary>
		public TokenKeyword(in Token t)
		{
            this.token = t;
			matchedKeyword = new MatchedKeyword(this.token);
			tempMatchedKeyword = new MatchedKeyword(this.token);
		}

        /// <summary>
        /// The MatchResult is kept only in test mode. Outside it, getKeywordMatchResult and
        /// getMatchedResults return whatever a fresh MatchedKeyword holds.
        /// </summary>
        public virtual void addMatchedKeyword(MatchResult matchResult)
        {
            // Only group, name and actions are copied into a new MatchedKeyword. The MatchResult
            // itself is never stored as a list entry.
            MatchedKeyword MK = new MatchedKeyword(this.token);
            if (TokenDebug.isTesting())
            {
                MK.setMatchResult(matchResult);
            }
            MK.setGroup(matchResult.getKeywordGroup());
            MK.setKName(matchResult.getKeywordName());
            MK.setMatchActions(matchResult.getMatchActions());
            this.addMatchedKeyword(MK);
        }

        /// <summary>
        /// Add an MatchedKeyword object.
        /// </summary>
        /// <param name="mk"> is the MatchedKeyword which should be added. </param>
        public virtual void addMatchedKeyword(MatchedKeyword mk)
		{

			// temporary keywords
			if (mk.eq(KG.STRUCTURE_TEMP))
			{
				// A temporary keyword overwrites the previous one, stays out of matchedKeywords
				// and never changes the governing keyword.
				if (TokenDebug.isDebug())
				{
                    token.dbg.addStack("AddTempKW:" + mk.getGroup().ToString() + ":" + mk.getKName().ToString());
				}
				this.tempMatchedKeyword = mk;
			}
            else if (token.isAlso(mk.getGroup(), mk.getKName()))
            {
                // matchedKeyword doubled so do nothing
                if (TokenDebug.isDebug())
                {
                    token.dbg.addStack(mk.getGroup().ToString() + ":" + mk.getKName().ToString() + " already exists.");
                }
            }
            else
            {
                // A new entry is appended and the governing keyword is picked again. A pair the
                // token already reports through isAlso is not added twice.
                if (TokenDebug.isDebug())
                {
                    token.dbg.addStack("AddMatchedKW:" + mk.getGroup().ToString() + ":" + mk.getKName().ToString());
                }
                this.matchedKeywords.Add(mk);
                identifyMatchedKeyword();
            }
		}

        /// <summary>
        /// Picks the governing keyword. KG values are walked in the order Enum.GetValues returns
        /// them, which is ascending by underlying value, and the first group with any entry wins.
        /// Within that group the earliest added entry wins. With groups [B, A], where A comes first
        /// in KG, A governs. An empty list leaves the current keyword unchanged.
        /// </summary>
        private void identifyMatchedKeyword()
        {
            foreach (KG kwg in (KG[])System.Enum.GetValues(typeof(KG)))
            {
                foreach (MatchedKeyword matchedKeyword in matchedKeywords)
                {
                    if (matchedKeyword.getGroup() == kwg)
                    {
                        this.matchedKeyword = matchedKeyword;
                        if (TokenDebug.isDebug())
                        {
                            token.dbg.addStack("[KG]:[KN]:" + getAllKeywordGroupsInString() + ":" + getAllKNamesInString());
                            token.dbg.addStack("KG:KN    :" + this.matchedKeyword.getGroup().ToString() + ":" + this.matchedKeyword.getKName().ToString());
                        }
                        return;
                    }
                }
            }
        }

		/// <summary>
		/// Add an MatchedKeyword object. (KN = UNDEF)
		/// </summary>
		/// <param name="kwg">         is the Keyword group. </param>
		public virtual void addMatchedKeyword(KG kwg)
		{
			addMatchedKeyword(kwg, KN.UNDEF);
		}

		/// <summary>
		/// Add an MatchedKeyword object.
		/// </summary>
		/// <param name="kwg">         is the Keyword group. </param>
		/// <param name="kwn">         is the Keyword name. </param>
		public virtual void addMatchedKeyword(KG kwg, KN kwn)
		{
            MatchedKeyword MK = new MatchedKeyword(this.token);
            MK.setGroup(kwg);
            MK.setKName(kwn);
            MK.setMatchResult(null);
            MK.setMatchActions(null);
            this.addMatchedKeyword(MK);
		}

		/// <summary>
		/// Add an MatchedKeyword object with only the number of linebreaks before the Keyword.
		/// </summary>
		public virtual void addMatchedKeyword(KG kwg, KN kwn, int lbBefore)
		{
			addMatchedKeyword(kwg, kwn, lbBefore, null, null, null);
		}

		/// <summary>
		/// Add an MatchedKeyword object.
		/// </summary>
		/// <param name="kwg">         is the Keyword group. </param>
		/// <param name="kwn">         is the Keyword name. </param>
		/// <param name="ma">          is the associated MatchAction object. </param>
		/// <returns> the added MatchedKeyword </returns>
		public virtual MatchedKeyword addMatchedKeyword(KG kwg, KN kwn, MatchAction ma)
		{
            MatchedKeyword MK = new MatchedKeyword(this.token);
            MK.setGroup(kwg);
            MK.setKName(kwn);
            MK.setMatchResult(null);
            MK.setMatchActions(ma);
            this.addMatchedKeyword(MK);
			return MK;
		}

		/// <summary>
		/// Replace the first MatchedKeyword with the given Keyword name, or add a new one if none exists.
		/// </summary>
		/// <param name="knOld">       is the Keyword name to replace. </param>
		/// <param name="kwgNew">      is the new Keyword group. </param>
		/// <param name="knNew">       is the new Keyword name. </param>
		public virtual void replace(KN knOld, KG kwgNew, KN knNew)
		{
			// Only the first entry with that name is rewritten, and its actions and result are
			// cleared. It becomes the governing keyword directly, skipping the KG priority walk,
			// so a lower-priority group can govern until the next add.
			foreach (MatchedKeyword MK in this.matchedKeywords)
			{
                if (MK.getKName() == knOld)
				{
					MK.setGroup(kwgNew);
					MK.setKName(knNew);
                    MK.setMatchActions(null);
					MK.setMatchResult(null);
                    matchedKeyword = MK;
                    if (TokenDebug.isDebug())
                    {
                        token.dbg.addStack("[KG]:[KN]:" + getAllKeywordGroupsInString() + ":" + getAllKNamesInString());
                        token.dbg.addStack("KG:KN    :" + matchedKeyword.getGroup().ToString() + ":" + matchedKeyword.getKName().ToString());
                    }
                    return;
				}
			}
			// No entry matched, so the new pair is added through the normal path, which does run
			// the priority walk.
			addMatchedKeyword(kwgNew, knNew);
		}

		/// <summary>
		/// Replace the first MatchedKeyword with the given Keyword group and name, or add a new one if none exists.
		/// </summary>
		/// <param name="kwgOld">      is the Keyword group to replace. </param>
		/// <param name="knOld">       is the Keyword name to replace. </param>
		/// <param name="kwgNew">      is the new Keyword group. </param>
		/// <param name="knNew">       is the new Keyword name. </param>
		public virtual void replace(KG kwgOld, KN knOld, KG kwgNew, KN knNew)
		{
			// Same as the name-only overload, but both group and name must match.
			foreach (MatchedKeyword MK in this.matchedKeywords)
			{
				if (MK.getGroup() == kwgOld && MK.getKName() == knOld)
				{
					MK.setGroup(kwgNew);
					MK.setKName(knNew);
					MK.setMatchActions(null);
					MK.setMatchResult(null);
                    matchedKeyword = MK;
                    if (TokenDebug.isDebug())
                    {
                        token.dbg.addStack("[KG]:[KN]:" + getAllKeywordGroupsInString() + ":" + getAllKNamesInString());
                        token.dbg.addStack("KG:KN    :" + matchedKeyword.getGroup().ToString() + ":" + matchedKeyword.getKName().ToString());
                    }
                    return;
                }
			}
			addMatchedKeyword(kwgNew, knNew);
		}

		/// <summary>
		/// Add an MatchedKeyword object for column alignment.
		/// </summary>
		/// <param name="kwg">         is the Keyword group. </param>
		/// <param name="kwn">         is the Keyword name. </param>
		/// <param name="tStack">      is the starting Token for the column alignment. </param>
		/// <param name="alignIncrement"> is the indent increment. </param>
		public virtual void addAlignedKeyword(KG kwg, KN kwn, Token tStack, int alignIncrement)
		{
			// The keyword is added before the alignment reference is set. A duplicate or temporary
			// pair is not listed, but the align token and increment are still set.
			this.addMatchedKeyword(kwg, kwn);
			setAlignToken(tStack);
			setAlignIncrement(alignIncrement);
		}

		public virtual KG getKG()
		{
			return this.matchedKeyword.getGroup();
		}

		public virtual KN getKN()
		{
			return this.matchedKeyword.getKName();
		}

		public virtual string getAllKeywordGroupsInString()
		{
			string sKeywordGroups = "";
			foreach (MatchedKeyword MK in this.matchedKeywords)
			{
				sKeywordGroups += MK.getGroup().ToString() + " ";
			}
			return sKeywordGroups;
		}

        public string getAllKNamesInString()
        {
            string sKeywordNames = "";
            foreach (MatchedKeyword MK in this.matchedKeywords)
            {
                sKeywordNames += MK.getKName().ToString() + " ";
            }
            return sKeywordNames;
        }

		/// <summary>
		/// Add an MatchedKeyword object.
		/// </summary>
		/// <param name="kwg">         is the Keyword group. </param>
		/// <param name="kwn">         is the Keyword name. </param>
		/// <param name="lbBefore">    is the number of linebreaks before the Keyword. </param>
		/// <param name="lbAfter">     is the number of linebreaks after the Keyword. </param>
		/// <param name="indentBefore"> is the indent before the Keyword. </param>
		/// <param name="indentAfter"> is the indent after the Keyword. </param>
		/// <param name="values">      is the Action array. </param>
		public virtual void addMatchedKeyword(KG kwg, KN kwn, int? lbBefore, int? lbAfter, int? indentBefore, int? indentAfter, params Action[] values)
		{
            MatchedKeyword MK = new MatchedKeyword(this.token);
            MK.setGroup(kwg);
            MK.setKName(kwn);
            MK.setMatchActions(lbBefore, lbAfter, indentBefore, indentAfter, values);
            this.addMatchedKeyword(MK);
		}

		/// <summary>
		/// A token counts as a keyword if the governing entry has a group or name other than NONE.
		/// It also counts when its role marks it as a non-first member of a token group that is not
		/// a name.
		/// </summary>
		protected internal virtual bool isKeyword()
		{
			if (this.matchedKeyword.getGroup() != KG.NONE || this.matchedKeyword.getKName() != KN.NONE)
			{
				return true;
			}
            else if(token.roleToken.isInTokenGroupNotFirst() && !token.roleToken.isName())
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the actions of the first entry in insertion order with that group, or null if
		/// none has it. This entry can differ from the governing one.
		/// </summary>
		public virtual MatchAction getKeywordMatchActions(KG kwg)
		{
			foreach (MatchedKeyword MK in this.matchedKeywords)
			{
				if (MK.getGroup() == kwg)
				{
					return MK.getMatchActions();
				}
			}
			return null;
		}

		public virtual MatchAction getKeywordMatchActions()
		{
			return this.matchedKeyword.getMatchActions();
		}

		public virtual MatchResult getKeywordMatchResult()
		{
			return this.matchedKeyword.getMatchResult();
		}

		/// <summary>
		/// This is the live list, not a copy. Adding to it directly skips the duplicate check and
		/// the priority walk.
		/// </summary>
		public virtual IList<MatchedKeyword> getMatchedKeywords()
		{
			return this.matchedKeywords;
		}

		/// <summary>
		/// Holds one element per entry in insertion order, and elements can be null. Entries added
		/// through the KG/KN overloads, or outside test mode, carry no result.
		/// </summary>
		public virtual IList<MatchResult> getMatchedResults()
		{
			IList<MatchResult> results = new List<MatchResult>();
			foreach (MatchedKeyword MK in this.matchedKeywords)
			{
				results.Add(MK.getMatchResult());
			}
			return results;
		}
        
        protected internal virtual bool eq(KN value)
        {
            return this.matchedKeyword.eq(value);
        }

        /// <summary>
        /// Returns false when the governing name is NONE, whatever values are passed.
        /// </summary>
        protected internal virtual bool eq(params KN[] values)
        {
            if (this.matchedKeyword.eq(KN.NONE))
            {
                return false;
            }
            else
            {
                foreach (KN value in values)
                {
                    if (this.matchedKeyword.eq(value))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

		protected internal virtual bool eq(params KG[] values)
		{
            if (this.matchedKeyword.eq(KG.NONE))
            {
                return false;
            }
            else
            {
                foreach (KG value in values)
                {
                    if (this.matchedKeyword.eq(value))
                    {
                        return true;
                    }
                }
            }
			return false;
		}

        protected internal virtual bool eq(KG value)
        {
            return this.matchedKeyword.eq(value);
        }

        /// <summary>
        /// Checks every listed entry, not only the governing one. It still returns false while the
        /// governing group is NONE.
        /// </summary>
        protected internal virtual bool isAlso(params KG[] values)
        {
                if (this.matchedKeyword.eq(KG.NONE))
                {
                    return false;
                }
                else
                    foreach (KG value in values)
                    {
                        foreach(MatchedKeyword MK in this.matchedKeywords)
                        {
                            if (MK.eq(value))
                            {
                                return true;
                            }
                        }
                    }
                return false;
        }

        /// <summary>
        /// Group and name must match on the same entry. A group from one entry and a name from
        /// another do not count.
        /// </summary>
        protected internal virtual bool isAlso(KG kg, KN kn)
        {
            if (this.matchedKeyword.eq(KG.NONE))
            {
                return false;
            }
            else
            foreach (MatchedKeyword MK in this.matchedKeywords)
            {
                    if (MK.eq(kg) && MK.eq(kn))
                    {
                        return true;
                    }
            }
            return false;
        }

        protected internal virtual bool isAlso(params KN[] values)
        {
                if (this.matchedKeyword.eq(KN.NONE))
                {
                    return false;
                }
            else
                foreach (KN value in values)
                {
                    foreach (MatchedKeyword MK in this.matchedKeywords)
                    {
                        if (MK.eq(value))
                        {
                            return true;
                        }
                    }
                }
            return false;
        }

		public virtual bool isSurroundedByBracket()
		{
			return surroundedByBracket;
		}

		public virtual void setSurroundedByBracket(bool b)
		{
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(b);
            }
			surroundedByBracket = b;
		}

		public virtual Token getAlignToken()
		{
			return alignToken;
		}

		public virtual void setAlignIncrement(int i)
		{
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(i);
            }
			alignIncrement = i;
		}

		public virtual int getAlignIncrement()
		{
			return alignIncrement;
		}

		/// <summary>
		/// When debug is on, t must not be null because its text and index are read for the trace.
		/// </summary>
		public virtual void setAlignToken(Token t)
		{
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(t.getText() + " ix: " + t.getIndex().ToString());
			}
			alignToken = t;
		}

		public virtual bool hasAlignToken()
		{
			return this.alignToken != null;
		}

		/// <summary>
		/// True when this token aligns to another token. isAlignTokenReference covers a token that
		/// is its own reference.
		/// </summary>
		public virtual bool hasAlignTokenButIsNotAlignTokenReference()
		{
			return this.alignToken != null && this.alignToken != token;
		}

		public virtual bool isAlignTokenReference()
		{
			return this.alignToken == token && this.token != null;
		}

		public virtual MatchedKeyword getTempMatchedKeyword()
		{
			return this.tempMatchedKeyword;
		}

		public virtual MatchedKeyword getMatchedKeyword()
		{
			return this.matchedKeyword;
		}

		public virtual Token getEndToken()
		{
			return this.endToken;
		}

		/// <summary>
		/// When debug is on, t must not be null because its text and index are read for the trace.
		/// </summary>
		public virtual void setEndToken(Token t)
		{
			if (TokenDebug.isDebug())
			{
                token.dbg.addStack(t.getText() + " ix: " + t.getIndex().ToString());
            }
			this.endToken = t;
		}

        public virtual int getLengthKeyStatement()
        {
            return this.lengthKeyStatement;
        }

        public virtual void setLengthKeyStatement(int lengthKeyStatement)
        {
            this.lengthKeyStatement = lengthKeyStatement;
        }
    }
}
