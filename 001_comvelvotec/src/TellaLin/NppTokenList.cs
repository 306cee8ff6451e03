/*
 * Keeps a growing list of NppToken objects in the order they were added. Each color group is
 * stored as its ordinal. Lookups return null on an empty list instead of throwing.
 */
using System.Collections.Generic;
using com.velvotec.api.enums;

namespace TellaLin
{
    public class NppTokenList
    {
        private readonly List<NppToken> tokenList;

        public NppTokenList()
        {
            tokenList = new List<NppToken>();
        }

        public virtual void addToken(string text, TokenColorGroup color)
        {
            tokenList.Add(new NppToken(text, color.getOrdinal()));
        }

        public virtual NppToken getToken(int i)
        {
            if (tokenList == null || tokenList.Count == 0)
            {
                return null;
            }
            // An index past the end is clamped to the last token. With three tokens, getToken(5)
            // returns the token at index 2.
            if (i >= tokenList.Count){
                return tokenList[tokenList.Count - 1];
            }
            return tokenList[i];
        }

        public virtual List<NppToken> getTokenList()
        {
            return tokenList;
        }

        public virtual NppToken getLastAddedToken()
        {
            if (tokenList.Count == 0)
            {
                return null;
            }
            return tokenList[tokenList.Count - 1];
        }

        public virtual int getLastAddedTokenIndex()
        {
            // Returns -1 on an empty list, which matches getLastAddedToken returning null.
            return tokenList.Count - 1;
        }
    }
}
