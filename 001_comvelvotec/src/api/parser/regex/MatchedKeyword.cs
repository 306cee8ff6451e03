/*
 * Stores the keyword information a match leaves on one token: group, name, the MatchAction to
 * apply and the MatchResult. Group and name start as NONE until a setter runs, and the eq
 * overloads test them against one or several values. One setMatchActions overload takes an
 * existing MatchAction and ignores null. The other builds a fresh one from raw line break, indent
 * and action values. Both can write the values to the token's debug stack, with null shown as 0.
 */
using com.velvotec.api.enums;
using com.velvotec.api.tokens.token;
using com.velvotec.utilities.java;

namespace com.velvotec.api.parser.regex
{
    public class MatchedKeyword //holds additionalInfo on Keyword having a matching RegexKeywordToken
    {
        private readonly Token token;
        private MatchAction matchActions;
        private KG group;
        private KN name;
        private MatchResult matchResult;

        public MatchedKeyword(Token t)
        {
            token = t;
            group = KG.NONE;
            name = KN.NONE;
        }

        public virtual bool eq(KG kwg)
        {
            return group == kwg;
        }

        public virtual bool eq(KN kwn)
        {
            return name == kwn;
        }

        public virtual void setMatchActions(MatchAction ma)
        {
            // A null argument leaves the previous actions in place.
            if (ma != null)
            {
                matchActions = ma;
                if (TokenDebug.isDebug())
                {
                    // Example: lbB 1, indA 1 and indB null produce the entry "1:1:0:0".
                    getToken().dbg.addStack((!matchActions.getLbB().HasValue ? 0 : matchActions.getLbB()).ToString() + ":" +
                                            (!matchActions.getIndA().HasValue ? 0 : matchActions.getIndA()) + ":" +
                                            (!matchActions.getIndB().HasValue ? 0 : matchActions.getIndB()) + ":" +
                                            (!matchActions.getIndB().HasValue ? 0 : matchActions.getIndB()));
                }
            }
        }

        public virtual void setMatchActions(int? lbB, int? lbA, int? indB
            , int? indA, params Action[] values)
        {
            getToken().dbg.addStack((!lbB.HasValue ? 0 : lbB).ToString() + ":" +
                                    (!lbA.HasValue ? 0 : lbA) + ":" +
                                    (!indB.HasValue ? 0 : indB) + ":" +
                                    (!indA.HasValue ? 0 : indA) + ":[" +
                                    string.Join(", ", values) + "]");

            // Replaces any earlier MatchAction entirely; null arguments leave those fields unset
            // in the new object.
            matchActions = new MatchAction(lbB, lbA, indB, indA);

            // The values array itself becomes the action list, without a copy.
            matchActions.setActions(values);
            if (TokenDebug.isDebug())
            {
                getToken().dbg.addStack((!lbB.HasValue ? 0 : lbB).ToString() + ":" +
                                        (!indA.HasValue ? 0 : indA) + ":" +
                                        (!indB.HasValue ? 0 : indB) + ":" +
                                        (!indB.HasValue ? 0 : indB));
            }
        }

        public virtual MatchAction getMatchActions()
        {
            return matchActions;
        }

        /*  ------------------
         *
         * 	getter-setter
         *
         * 	------------------	
         */
        public virtual KN getKName()
        {
            return name;
        }

        public virtual void setKName(KN kn)
        {
            name = kn;
        }

        public virtual KG getGroup()
        {
            return group;
        }

        public virtual void setGroup(KG kwg)
        {
            group = kwg;
        }

        public virtual bool eq(params KN[] values)
        {
            // Returns true if the name equals any of the values, and false for an empty list.
            foreach (var c in values)
            {
                if (name == c)
                {
                    return true;
                }
            }

            return false;
        }

        public virtual bool eq(params KG[] values)
        {
            // Same test as the KN overload, applied to the group.
            foreach (var c in values)
            {
                if (group == c)
                {
                    return true;
                }
            }

            return false;
        }

        public virtual MatchResult getMatchResult()
        {
            return matchResult;
        }

        public virtual void setMatchResult(MatchResult m)
        {
            matchResult = m;
        }

        public virtual Token getToken()
        {
            return token;
        }
    }
}
