/*
 * Matches a token's lowercased text against a fixed word list for one keyword group. finish must
 * run after the list is filled and before match, because match reads only the hash set that finish
 * builds. Words added later are ignored until finish runs again.
 */
using System.Collections.Generic;
using com.velvotec.api.enums;
using com.velvotec.api.tokens.token;
using com.velvotec.utilities.java;
using ISet = System.Collections.Generic.ISet<object>;

namespace com.velvotec.api.parser.regex
{
    public class MatchRulesString
    {
        private readonly KG kwg;
        private readonly List<string> stringList = new List<string>();
        private ISet asSet;

        public MatchRulesString(KG kg)
        {
            kwg = kg;
        }

        public virtual List<string> getStringList()
        {
            return stringList;
        }

        public virtual void finish()
        {
            asSet = new HashSet<object>(stringList);
        }

        public virtual bool match(Token token)
        {
            // Entries only match if they are written exactly as getTextLower returns the token
            // text.
            if (asSet.Contains(token.getTextLower()))
            {
                if (TokenDebug.isDebug())
                {
                    token.dbg.addStack("List matched:" + kwg + ":" + token.getTextLower());
                }

                // Builds a one-token result with name UNDEF and an empty MatchAction; unlike
                // MatchRulesRegex, no token grouping follows.
                MatchResult mr = new MatchResult();
                mr.setMatchedString(token.getTextLower());
                mr.setNbrOfTokensToConcat(1);
                mr.setKeywordGroup(kwg);
                mr.setKeywordName(KN.UNDEF);
                mr.setMatchAction(new MatchAction());
                token.key.addMatchedKeyword(mr);

                return true;
            }

            return false;
        }
    }
}
