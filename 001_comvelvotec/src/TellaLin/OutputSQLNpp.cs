using com.velvotec.api;
using com.velvotec.api.enums;
using com.velvotec.api.tokens;
using com.velvotec.api.tokens.token;

namespace TellaLin
{
    /// <summary>
    /// Writes the formatted SQL as editor tokens: every piece of text that OutputSQL writes
    /// becomes one token, so the texts concatenate to getFormattedSQLinString().
    /// </summary>
    public class OutputSQLNpp : OutputSQL
    {
        private NppTokenList nppTokenList = new NppTokenList();

        public OutputSQLNpp(TokenList tl) : base(tl)
        {
        }

        public virtual NppTokenList getFormattedSQLinNppTokenList()
        {
            nppTokenList = new NppTokenList();
            getFormattedSQLinString();
            return nppTokenList;
        }

        /// <summary>
        /// Text around the tokens takes the default colour; a line end is a line break the
        /// output adds.
        /// </summary>
        public override void exportString(string text)
        {
            if (text.Equals(""))
            {
                return;
            }
            base.exportString(text);
            nppTokenList.addToken(text, TokenColorGroup.DEFAULT_04);
            nppTokenList.getLastAddedToken().setAddedLinebreak(text.Equals(tokenlist.getGui().getSqlLineEnd()));
        }

        public override void exportToken(Token t)
        {
            if (t.getText().Equals(""))
            {
                return;
            }
            base.exportString(t.getText());
            nppTokenList.addToken(t.getText(), t.color.getColorGroup());
        }

        protected override void insertIndention(Line line)
        {
            int first = nppTokenList.getLastAddedTokenIndex() + 1;
            base.insertIndention(line);
            for (int i = first; i <= nppTokenList.getLastAddedTokenIndex(); i++)
            {
                nppTokenList.getToken(i).setAddedIndentSpaces(true);
            }
        }

        /// <summary>
        /// The last blanks written hold those the formatter added to the input's, when it added
        /// any.
        /// </summary>
        protected override void insertPrecedingBlanks(Token token)
        {
            int last = nppTokenList.getLastAddedTokenIndex();
            base.insertPrecedingBlanks(token);
            if (nppTokenList.getLastAddedTokenIndex() > last && token.spa.getTotalNbrOfBlanks() > token.inp.getNbrOfBlanks())
            {
                nppTokenList.getLastAddedToken().setAddedAlignmnetSpaces(true);
            }
        }
    }
}
