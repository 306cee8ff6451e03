/*
 * Collects Regex rules for one keyword group and tests a token against them. The add overloads
 * build a MatchAction from the line break and indent values, default the group to the one given to
 * the constructor and the name to KN.UNDEF, and append to regexList. match scans the list in
 * stored order and uses each rule's first word as a quick prefilter. On the first real match it
 * records the result on the token, groups the matched tokens and stops.
 */
using System.Collections.Generic;
using com.velvotec.api.enums;
using com.velvotec.api.tokens.token;
using com.velvotec.utilities.java;

namespace com.velvotec.api.parser.regex
{
    public class MatchRulesRegex
    {
        private readonly KG kwg;
        private readonly List<Regex> regexList = new List<Regex>();

        public MatchRulesRegex(KG kg)
        {
            kwg = kg;
        }

        public virtual Regex add(string regexString, int? lbB, int? lbA, int? indB, int? indA, params Action[] actions)
        {
            MatchAction m = new MatchAction(lbB, lbA, indB, indA, actions);

            return add(new Regex(regexString, kwg, KN.UNDEF, m));
        }

        public virtual Regex add(string regexString, KN kn, int? lbB, int? lbA, int? indB, int? indA,
            params Action[] actions)
        {
            MatchAction m = new MatchAction(lbB, lbA, indB, indA, actions);

            return add(new Regex(regexString, kwg, kn, m));
        }

        public virtual Regex add(string regexString, KG kg, KN kn, int? lbB, int? lbA, int? indB, int? indA,
            params Action[] actions)
        {
            MatchAction m = new MatchAction(lbB, lbA, indB, indA, actions);

            return add(new Regex(regexString, kg, kn, m));
        }

        public virtual Regex add(string regexString, KG kg, KN kn, params Action[] actions)
        {
            return add(new Regex(regexString, kg, kn, new MatchAction(actions)));
        }

        public virtual Regex add(string regexString, params Action[] actions)
        {
            return add(new Regex(regexString, kwg, KN.UNDEF, new MatchAction(actions)));
        }

        public virtual Regex add(string regexString, KN kn, params Action[] actions)
        {
            return add(new Regex(regexString, kwg, kn, new MatchAction(actions)));
        }

        /// <summary>
        /// Short forms that give only the line breaks before and after the keyword.
        /// </summary>
        public virtual Regex add(string regexString, int? lbB, int? lbA = null)
        {
            // Resolves to the overload taking four int? values, with both indents null and no
            // actions.
            return add(regexString, lbB, lbA, null, null);
        }

        public virtual Regex add(string regexString, KN kn, int? lbB, int? lbA)
        {
            return add(regexString, kn, lbB, lbA, null, null);
        }

        /// <summary>
        /// Struct rules carry no MatchAction; when one matches, match also records it as a reserved
        /// word.
        /// </summary>
        public virtual void addStructRegex(string regexString, KN kn)
        {
            add(new Regex(regexString, KG.STRUCTURE_TEMP, kn));
        }


        public virtual Regex add(Regex rex)
        {
            regexList.Add(rex);
            return rex;
        }

        public virtual List<Regex> getRegexList()
        {
            return regexList;
        }

        public virtual bool match(Token token)
        {
            var textLower = token.getTextLower();

            // The early return below relies on regexList being ordered by first string ascending,
            // as Regex.CompareTo defines.
            foreach (var rex in regexList)
            {
                // Rules with an empty first string skip the prefilter and always reach the full
                // regex test.
                if (rex.getFirstStringToTest() != "")
                {
                    // Example: for the token "select", a rule starting with "update" compares
                    // greater and ends the scan, while one starting with "from" compares less and
                    // is skipped.
                    var outcome = string.CompareOrdinal(rex.getFirstStringToTest(), textLower); //check first string and leave if not suitable
                    if (outcome > 0)
                    {
                        return false;
                    }

                    if (outcome < 0)
                    {
                        continue;
                    }
                }

                var m = rex.match(token);
                if (m == null)
                {
                    continue;
                }

                token.key.addMatchedKeyword(m);

                var kwg = m.getKeywordGroup();
                if (kwg == KG.STRUCTURE_TEMP)
                {
                    if (TokenDebug.isDebug())
                    {
                        token.dbg.addStack("addtempKW as:" + KG.RESERVED_WORD + ":" + m.getKeywordName());
                    }

                    // A STRUCTURE_TEMP match gets a second keyword entry as RESERVED_WORD with the
                    // same name.
                    token.key.addMatchedKeyword(KG.RESERVED_WORD, m.getKeywordName());
                }

                token.groupTokens(m);
                return true; //use first matching regex, leave after being applied
            }

            return false;
        }
    }
}
