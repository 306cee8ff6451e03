using com.velvotec.api.enums;
using com.velvotec.api.options;
using com.velvotec.api.tokens.token;

namespace com.velvotec.api.parser.keyword
{
    /// <summary>
    /// Recognises the variable types named in the VARIABLETYPES option, so declarations can be
    /// aligned on them. It does not format them.
    /// </summary>
    public class VarType
    {
        protected internal const KG KWG = KG.VAR_TYPE;

        protected internal static TokenList tokenlist;

        public static void initParser(TokenList tl)
        {
            tokenlist = tl;
        }

        public static void parse(params Skip[] values)
        {
            // The list is separated by '#' and read once per pass, lower-cased to match
            // getTextLower; an empty option names no type.
            string typeList = tokenlist.getGui().get(Option.VARIABLETYPES).ToLower();
            if (typeList.Equals(""))
            {
                return;
            }
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore(values);
                // Wrapping both sides in '#' matches only whole entries.
                if (token.isNotEmpty() && ("#" + typeList + "#").Contains("#" + token.getTextLower() + "#"))
                {
                    token.key.addMatchedKeyword(KWG);
                }
            }
        }
    }
}
