/*
 * Formats SQL through the base SQLFormatter and converts the result into an NppTokenList. It then
 * stamps every token with its length and start offset, counted both as string characters and as
 * UTF-8 bytes. The list is kept in a field, so getNppTokenList returns the latest result, or null
 * before the first format call.
 */
using com.velvotec.api;
using com.velvotec.api.tokens.token;
using System.Text;
using System.Windows.Forms;

namespace TellaLin
{
    public class SQLFormatterNpp : SQLFormatter
    {

        private NppTokenList nppTokenList = null;

        public SQLFormatterNpp(OptionsApi gui) : base(gui)
        {
        }


        public NppTokenList formatSQLNpp(string unformattedStatement, bool debug)
        {
            TokenList formattedSQL = base.formatSQL(unformattedStatement, debug);

            nppTokenList = new OutputSQLNpp(formattedSQL).getFormattedSQLinNppTokenList();

            calcLengtAndPosition();

            return nppTokenList;

        }

        private void calcLengtAndPosition()
        {
            int basePositionANSI = 0;
            int basePositionUTF8 = 0;
            foreach (NppToken token in nppTokenList.getTokenList())
            {
                string value = token.getText();
                int length = value.Length;
                int lengthUTF8 = Encoding.UTF8.GetByteCount(value);
                token.setLengthANSI((short)length);
                token.setLengthUTF8((short)lengthUTF8);
                token.setPositionANSI(basePositionANSI);
                token.setPositionUTF8(basePositionUTF8);
                // Offsets are running sums of the lengths before them; tokens "é" then "x" get
                // character positions 0,1 but UTF-8 positions 0,2.
                basePositionANSI += length;
                basePositionUTF8 += lengthUTF8;

            }
        }


        public virtual NppTokenList getNppTokenList()
        {
            return nppTokenList;
        }


    }
}
