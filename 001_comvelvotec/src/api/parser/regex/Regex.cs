/*
 * Wraps one keyword pattern with its keyword group, name and MatchAction, plus cheap data for
 * prefiltering: the lowercased first word and the number of space-separated words. initRexString
 * derives these, anchors the pattern with ^ and compiles it into a RegexUtil. match checks the
 * token against the first word, asks the token list for the text to test, runs the pattern and
 * turns a hit into a MatchResult. CompareTo orders rules by first word and then by word count, and
 * MatchRulesRegex.match uses that order to stop scanning early.
 */
using System;
using com.velvotec.api.enums;
using com.velvotec.api.tokens.token;
using com.velvotec.utilities.java;
using RegexUtil = com.velvotec.utilities.java.RegexUtil;

namespace com.velvotec.api.parser.regex
{
    public sealed class Regex : IComparable<Regex>
    {
        private readonly KN keywordName;
        private string firstStringToTest = "";
        private RegexFirstStringAction actionFirstString;
        private ConcatMode concatMode;
        private KG keywordGroup;
        private MatchAction matchActions;
        private short nbrofTokensForMatching;
        private string regexString = "";
        private RegexUtil rexUtil;

        public RegexFirstStringAction getActionFirstString()
        {
            return actionFirstString;
        }

        public Regex(string regexString)
        {
            initRexString(regexString);
            keywordGroup = KG.NONE;
            keywordName = KN.NONE;
        }

        public Regex(string regexString, KG kg, KN kn)
        {
            initRexString(regexString);
            keywordGroup = kg;
            keywordName = kn;
        }

        public Regex(string regexString, KG kg, KN kn, MatchAction ma)
        {
            initRexString(regexString);
            keywordGroup = kg;
            keywordName = kn;
            matchActions = ma;
        }

        public Regex(KG kg, KN kn, string regexString)
        {
            initRexString(regexString);
            keywordGroup = kg;
            keywordName = kn;
        }

        public KN getKName()
        {
            return keywordName;
        }

        /// <summary>
        /// Creates an empty MatchAction on first use, so callers can set values on a rule that was
        /// built without one.
        /// </summary>
        public MatchAction getMatchActionsForUpdate()
        {
            if (getMatchActions() == null)
            {
                matchActions = new MatchAction();
            }

            return getMatchActions();
        }

        public Regex setMatchActions(MatchAction m)
        {
            matchActions = m;
            return this;
        }

        private void initRexString(string regexFromDict)
        {
            // A blank pattern yields zero words and an empty first string, which makes
            // regexCouldApplyToToken accept any token.
            if (regexFromDict.Trim() == "")
            {
                setNbrofTokensForMatching(0);
                setFirstStringToTest("");
            }
            else
            {
                // Example: "order by" gives 2 words and the first string "order".
                var splitted = StringHelper.Split(regexFromDict, " ", true);
                setNbrofTokensForMatching(splitted.Length);
                setFirstStringToTest(splitted[0]);
            }

            //get first word from regex as fast String for first test
            if (nbrofTokensForMatching == 1)
            //with case is rex String "order $" is not first Word = "order" but from TokenContainer "order " ! (without $ !)
            {
                // Example: "order$" becomes the first string "order", so the exact comparison with
                // the token text can succeed.
                if (firstStringToTest[firstStringToTest.Length - 1] == '$') //if $ then remove
                {
                    setFirstStringToTest(firstStringToTest.Substring(0, firstStringToTest.Length - 1));
                }
            }


            //if regex starts with a bracket then the bracket is removed an all matching is done from the beginning of the token like "end" in "ends
            var firstBracket = firstStringToTest.IndexOf("(", StringComparison.Ordinal);
            // Example: "end(s)?" gives the first string "end" with STARTWITH, so both "end" and
            // "ends" pass the prefilter. A bracket at index 0 does not count, and EQUAL is kept.
            if (firstBracket > 0)
            {
                setFirstStringToTest(firstStringToTest.Substring(0, firstBracket));
                actionFirstString = RegexFirstStringAction.STARTWITH;
            }
            else
            {
                actionFirstString = RegexFirstStringAction.EQUAL;
            }

            // The ^ anchors the pattern to the start of the string being tested.
            regexString = "^" + regexFromDict;
            rexUtil = new RegexUtil(regexString);

            // Default mode, under which match counts matched tokens from the words in the matched
            // text.
            concatMode = ConcatMode.FIX_TOKENNBR_WITH_ONE_BLANK;
        }

        public MatchResult match(Token token)
        {
            if (!regexCouldApplyToToken(token))
            {
                //test beforehand if match of rex as the token starts exactly with firstString
                return null;
            }

            var tokenliste = token.getTokenlist();

            // The token list builds the test string from this token, the pattern's word count and
            // concatMode.
            var matchString = tokenliste.getNextNonEmpty(token, nbrofTokensForMatching, concatMode);

            rexUtil.match(matchString);

            if (rexUtil.matchFound())
            {
                if (TokenDebug.isDebug())
                {
                    token.dbg.addStack("StringToMatch: " + matchString);
                }

                var matching = rexUtil.getMatchedString().Trim();

                if (TokenDebug.isDebug())
                {
                    token.dbg.addStack("String matched: " + matching);
                    token.dbg.addStack("Regex  matched: " + getRegexString());
                }

                short nbrTokenMatching;
                // In ALL_ADJACENT_TOKENS mode the count comes from the pattern. Otherwise it comes
                // from the words in the trimmed match, so "order by" gives 2.
                if (concatMode == ConcatMode.ALL_ADJACENT_TOKENS)
                {
                    nbrTokenMatching = nbrofTokensForMatching;
                }
                else
                {
                    nbrTokenMatching = (short)StringHelper.Split(matching, " ", true).Length;
                }

                if (TokenDebug.isDebug())
                {
                    token.dbg.addStack(nbrTokenMatching + " tokens matched: ");
                }

                MatchResult mr = new MatchResult();
                mr.setMatchedString(matching);
                mr.setNbrOfTokensToConcat(nbrTokenMatching);
                mr.setKeywordGroup(keywordGroup);
                mr.setKeywordName(keywordName);
                mr.setMatchedRegex(this);
                // The result shares this rule's MatchAction rather than a copy, and it is null
                // when none was set.
                mr.setMatchAction(getMatchActions());
                return mr;
            }

            return null;
        }

        public Regex setActionFirstString(RegexFirstStringAction reg)
        {
            actionFirstString = reg;
            return this;
        }

        public string getRegexString()
        {
            return regexString;
        }

        public ConcatMode getConcatMode()
        {
            return concatMode;
        }

        public Regex setConcatMode(ConcatMode g)
        {
            concatMode = g;
            return this;
        }

        private bool regexCouldApplyToToken(Token token)
        {
            // An empty first string means no prefilter.
            if (firstStringToTest == "")
            { //no first check set (is for empty regex)
                return true;
            }

            var textLower = token.getTextLower();

            switch (getActionFirstString())
            {
                case RegexFirstStringAction.EQUAL:
                    return textLower == firstStringToTest;
                case RegexFirstStringAction.STARTWITH:
                    return textLower.StartsWith(firstStringToTest, StringComparison.Ordinal);
                case RegexFirstStringAction.ENDSWITH:
                    return textLower.EndsWith(firstStringToTest, StringComparison.Ordinal);
            }

            // Any other first-string action rejects the token.
            return false;
        }

        /// <summary>
        /// Orders ascending by first string using ordinal comparison, then by word count
        /// descending. Example: "order" with 2 words sorts before "order" with 1 word, and both
        /// sort after "from".
        /// </summary>
        public int CompareTo(Regex rexx)
        {
            //compare regexStringfirst ord then compare nbroftokens
            int comparestring = String.CompareOrdinal(rexx.firstStringToTest, firstStringToTest); //MUST bei String.CompareOrdinal else beginnt a with b !!
            if (comparestring == 0)
            {
                return rexx.nbrofTokensForMatching - this.nbrofTokensForMatching;
            }

            return -comparestring;
        }


        /*  ------------------
         *
         * 	getter-setter
         *
         * 	------------------	
         */


        public Regex setFirstStringToTest(string s)
        {
            // Lowercased so it compares directly with getTextLower.
            firstStringToTest = s.ToLower();
            return this;
        }

        public KG getKeywordGroup()
        {
            return keywordGroup;
        }


        public void setKeywordGroup(KG kwg)
        {
            keywordGroup = kwg;
        }

        public string getFirstStringToTest()
        {
            return firstStringToTest;
        }

        public Regex setNbrofTokensForMatching(int i)
        {
            // Narrowed to short, so counts beyond the short range wrap.
            nbrofTokensForMatching = (short)i;
            return this;
        }

        public MatchAction getMatchActions()
        {
            return matchActions;
        }
    }
}
