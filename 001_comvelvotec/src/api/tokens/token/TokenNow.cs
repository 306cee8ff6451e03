/*
 * Keeps the running layout state of one token while a formatter walks the token list: the length
 * of the output line up to and including this token, comma counters, a split flag, literal
 * delimiters and a SET counter. calcLineLength chains each token's length onto the last non-empty
 * token's stored length, so tokens have to be calculated in list order. Each setter and counter
 * change also passes the new value to the token's debug stack when TokenDebug reports debug mode.
 */
namespace com.velvotec.api.tokens.token
{

    using com.velvotec.api.enums;
    using com.velvotec.utilities.java;
 
     
    public class TokenNow
    {

        private bool spStmtSplitByComma = false;
        private int commasPerLine = 0;
        private short nbrOfSetAfterUpdate = 0;
        private int lineLength = 0;
        /// <summary>
        /// Public, so a direct write to this field skips the debug trace that setSPHasNbrCommas
        /// adds.
        /// </summary>
        public int spHasNbrCommas = 0;
        private readonly Token token;
        private string literalStart = null;
        private string literalEnd = null;
        public TokenNow(Token t)
        {
            this.token = t;
        }
        public virtual void setSPHasNbrCommas(int i)
        {
            this.spHasNbrCommas = i;
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(i);
            }
        }
        public virtual int getSPHasNbrCommas()
        {
            return spHasNbrCommas;
        }

        public virtual string getLiteralStart()
        {
            return literalStart;
        }
        public virtual void setLiteralStart(string s)
        {
            if (TokenDebug.isDebug())
            {
                // A null delimiter is traced as an empty string, but the field itself still stores
                // null.
                if (s == null)
                {
                    token.dbg.addStack("");
                }
                else
                {
                    token.dbg.addStack(s);
                }
            }
            this.literalStart = s;
        }
        public virtual string getLiteralEnd()
        {
            return literalEnd;
        }
        public virtual void setLiteralEnd(string s)
        {
            if (TokenDebug.isDebug())
            {
                if (s == null)
                {
                    token.dbg.addStack("");
                }
                else
                {
                    token.dbg.addStack(s);
                }
            }
            this.literalEnd = s;
        }

        public virtual int getLineLength()
        {
            return lineLength;
        }
        /// <summary>
        /// Starts from the indent total when at least one line break comes before the token,
        /// otherwise from the previous non-empty token's line length, then adds this token's length
        /// with its blanks. Example: indent total 8 and a length of 5 give 13; with no break after
        /// a token whose line length was 30, the result is 35. A previous token that was not yet
        /// calculated contributes its initial 0.
        /// </summary>
        public virtual void calcLineLength()
        {
            if (token.lbr.getNbrOfLinebreaksBeforeT() > 0)
            {
                lineLength = token.ind.getIndentTotal();
            }
            else
            {
                lineLength = token.getLastNonEmpty().now.getLineLength();
            }
            lineLength += token.getLengthWithBlanks();
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack("=" + lineLength);
            }
             
        }

        public virtual int getCommasPerLine()
        {
            return commasPerLine;
        }
        public virtual void setCommasPerLine(int i)
        {
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(i);
            }
            commasPerLine = i;
        }

        /// <summary>
        /// Counts one more comma on the current line; resetCommasPerLine puts the count back to 0
        /// and setCommasPerLine writes an absolute value.
        /// </summary>
        public virtual void increaseCommasPerLine()
        {
            commasPerLine++;
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack("+1=" + commasPerLine);
            }
        }

        public virtual bool isSpStmtSplitByComma()
        {
            return spStmtSplitByComma;
        }
        public virtual void setSpStmtSplitByComma(bool b)
        {
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(b);
            }
            this.spStmtSplitByComma = b;
        }

        public virtual void resetCommasPerLine()
        {
            commasPerLine = 0;
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(commasPerLine);
            }
        }

        public virtual short getNbrOfSetAfterUpdate()
        {
            return nbrOfSetAfterUpdate;
        }

        public virtual void increaseNbrOfSetAfterUpdate()
        {
            nbrOfSetAfterUpdate++;
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack("+1=" + nbrOfSetAfterUpdate);
            }
        }
    }
}
