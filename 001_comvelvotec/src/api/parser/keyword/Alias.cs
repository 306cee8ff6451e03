/*
 * Marks tokens that act as aliases inside SELECT and FROM structures of the token list given to
 * init. init must run before parse because both use the static tokenlist. parse walks every token
 * and drops these: tokens not on the same level as a SELECT or FROM master keyword, the opening
 * keyword itself, tokens without an ASCII letter, and tokens that follow the opening keyword or a
 * comma. It calls setAlias only when the next token is a comma, the token ends the structure, or
 * the previous token is "as".
 */
using com.velvotec.api.enums;
using com.velvotec.api.tokens.token;
using com.velvotec.utilities.java;

namespace com.velvotec.api.parser.keyword
{
    public class Alias
    {
        protected internal static TokenList tokenlist;

        public static void init(TokenList tl)
        {
            tokenlist = tl;
        }

        private static RegexUtil rex = new RegexUtil(".*[a-zA-Z].*");

        public static void parse(params Skip[] values)
        {
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token t = tokenlist.getNextAfterHasMore(values);

                if (!t.roleStruct.isInStructOnSameLvlAsMasterKeyword(KN.SELECT) &&
                    !t.roleStruct.isInStructOnSameLvlAsMasterKeyword(KN.FROM))
                {
                    continue;
                }

                if (t.roleStruct.isStartStructure(KN.SELECT) || t.roleStruct.isStartStructure(KN.FROM))
                {
                    continue;
                }

                // Requires at least one ASCII letter anywhere in the text, so tokens like 1 or *
                // are never marked.
                rex.match(t.getText());
                if (!rex.matchFound())
                {
                    continue;
                }

                Token tPrev = tokenlist.getLastNoComment(t);
                if (tPrev.roleStruct.isStartStructure(KN.SELECT) || tPrev.roleStruct.isStartStructure(KN.FROM))
                {
                    continue; //eg order in window function
                }

                if (tPrev.roleToken.isInTokenGroupNotFirst() &&
                    tPrev.group.getFirstToken().roleStruct.isStartStructure(KN.SELECT))
                {
                    continue;
                }

                // A token after a comma starts a new list item, as c in "a b, c", so it is an
                // expression rather than an alias.
                if (tPrev.eq(","))
                {
                    continue;
                }

                // Example: in "select a b, c from t", b passes because its next token is a comma,
                // while a was already dropped because its previous token starts SELECT.
                if (!tokenlist.getNextNoComment(t).eq(",")
                    && !t.roleStruct.isEndStructure(KN.SELECT)
                    && !t.roleStruct.isEndStructure(KN.FROM) && !tPrev.eqLc("as"))
                {
                    continue;
                }

                t.roleToken.setAlias();
            }
        }
    }
}
