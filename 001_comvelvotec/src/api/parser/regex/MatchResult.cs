/*
 * Carries one successful match from a rule to the token. It holds the matched text, the number of
 * tokens the match spans, the keyword group and name, the Regex that matched and the MatchAction
 * to apply. Regex.match and MatchRulesString.match fill it through the setters.
 */
using com.velvotec.api.enums;

namespace com.velvotec.api.parser.regex
{
    public class MatchResult
    {
        private MatchAction matchAction;
        private string matchedString = "";
        private Regex matchedRegex;
        private KG keywordGroup;
        private KN keywordName;
        private short nbrOfTokensToConcat;

        /// <summary>
        /// Defaults avoid nulls. A Regex built from a single blank has zero words and an empty
        /// first string, and the MatchAction has no settings or actions. nbrOfTokensToConcat stays
        /// 0 until it is set.
        /// </summary>
        public MatchResult()
        {
            matchedRegex = new Regex(" ");
            matchAction = new MatchAction();
        }

        public virtual string getMatchedString()
        {
            return matchedString;
        }

        public virtual void setMatchedString(string s)
        {
            matchedString = s;
        }

        public virtual short getNbrOfTokensToConcat()
        {
            return nbrOfTokensToConcat;
        }

        public virtual void setNbrOfTokensToConcat(short i)
        {
            nbrOfTokensToConcat = i;
        }

        public virtual Regex getMatchedRegex()
        {
            return matchedRegex;
        }

        public virtual void setMatchedRegex(Regex m)
        {
            matchedRegex = m;
        }

        public virtual KG getKeywordGroup()
        {
            return keywordGroup;
        }

        /// <summary>
        /// Only code in the same assembly or in subclasses can set the group.
        /// </summary>
        protected internal virtual void setKeywordGroup(KG kg)
        {
            keywordGroup = kg;
        }

        public virtual KN getKeywordName()
        {
            return keywordName;
        }

        public virtual void setKeywordName(KN kn)
        {
            keywordName = kn;
        }

        public virtual MatchAction getMatchActions()
        {
            return matchAction;
        }

        public virtual void setMatchAction(MatchAction ma)
        {
            matchAction = ma;
        }
    }
}
