using System;
using System.Text;
using com.velvotec.api.enums;
using com.velvotec.utilities.java;
using com.velvotec.api.options;
using com.velvotec.api.tokens;
using com.velvotec.api.tokens.token;

// OutputSQL

namespace com.velvotec.api
{
    public class OutputSQL // replaced BlackBox
    {
        /// <summary>
        /// Controller object for output SQL
        /// </summary>

        public TokenList tokenlist;

        // generate variables
        private OptionsApi gui;

        // generate Sql
        private StringBuilder sqlBlackFormatted; //200K StringBuilder not synchronized


        /// <summary>
        /// Upper bound on padding written at once; larger counts are clipped to this many blanks.
        /// </summary>
        private const int MAXBLANKS = 400;

        public OutputSQL(TokenList tl)
        {
            tokenlist = tl;
            gui = tokenlist.getGui();
            // The blank table is static but rebuilt by every constructor with the same contents.
            initBlankArray();
        }

        /// <summary>
        /// blanks[n] holds n spaces, for n from 0 to MAXBLANKS.
        /// </summary>
        private static String[] blanks = new String[MAXBLANKS+1];

        public virtual string getFormattedSQLinString()
        {
            sqlBlackFormatted = new StringBuilder();
            exportLineList();
            return sqlBlackFormatted.ToString();
        }

        /// <summary>
        /// export into sqlOutput whole LineList per line
        /// </summary>
        public virtual void exportLineList()
        {
            LineList lineList = tokenlist.getLinelist();
            if (lineList.isEmpty())
            {
                return;
            }

            // The first line is fetched before the loop; each pass writes that line and then
            // fetches the next one.
            lineList.resetLoopIndex();
            Line line = lineList.getNextLineInLoop();

            exportString(gui.getSqlStart());

            while (lineList.hasMoreLines())
            {
                // each line
                exportString(gui.getSqlLineStart());

                // indentation of first token and all subsequent lines
                insertIndention(line);

                // first line of output
                foreach (Token token in line.getLineTokenList())
                {
                    //all tokens after first
                    if (token.isPrintToken())
                    {
                        insertPrecedingBlanks(token);
                        exportToken(token);
                    }
                } //for

                line = lineList.getNextLineInLoop();
                // For plain SQL the line end is written between lines only, not after the last
                // one; other languages end every line.
                if (gui.ist(FormatLanguage.SQL))
                {
                    if (lineList.hasMoreLines())
                    {
                        exportString(gui.getSqlLineEnd());
                    }
                }
                else
                {
                    exportString(gui.getSqlLineEnd());
                }
            } //while

            // The end text follows the last line, plus an extra line break for custom languages
            // when LBB_LASTLINESUFFIX is set.
            exportString(gui.getSqlEnd()); // JSON and ; at the end
        } // end method exportLineList

        private void initBlankArray()
        {
            blanks[0] = "";
            for (int i = 1; i <= MAXBLANKS; i++)
            {
                blanks[i] = blanks[i - 1] + ' ';
            }
        }

        /// <summary>
        /// save time by avoiding append-ing a blank space
        /// </summary>
        /// <param name="text"></param>
        public virtual void exportString(String text)
        {
            if (text.Equals(""))
            {
                return;
            }

            sqlBlackFormatted.Append(text);
        }

        /// <summary>
        /// per token
        /// </summary>
        /// <param name="t"></param>
        public virtual void exportToken(Token t)
        {
            if (t.getText().Equals(""))
            {
                return;
            }

            exportString(t.getText());
        }

        /// <summary>
        /// get the indentation of the line
        /// </summary>
        /// <param name="line"></param>
        protected virtual void insertIndention(Line line)
        {
            // insert additional indentation for the first line of the SQL statement only
            // check if IND_AUTO_1STLINE is disabled
            var spacesIni = gui.getInt(Option.IND_INITIALVALUE);
            // The initial indent applies to each line, plus the first line's indent when
            // IND_AUTO_1STLINE is set.
            if (gui.ist(Option.IND_AUTO_1STLINE))
            {
                spacesIni += tokenlist.getIndentSpaces1stLine();
            }

            // ONLY calculate the primaryIndent value for the tokens in this line
            int primaryIndentSpaces = line.getPrimaryIndentTotal();

            // With 4 spaces per level and a total of 10, tabs mode writes 2 tabs and 2 spaces.
            int spacesTotal = primaryIndentSpaces + spacesIni;

            // Option USE_TABS = "EDITOR", SIZE = "TABLE SIZE" tabsize
            if (gui.ist(Option.EDIT_USE_TABS_INDENT) && gui.getSpacesPerLvl() > 0)
            {
                //format spaces into tabs
                int tabs = spacesTotal / gui.getSpacesPerLvl();
                // The remainder is below getSpacesPerLvl, so this index stays in range only while
                // spaces per level does not exceed MAXBLANKS.
                int spaces = spacesTotal - tabs * gui.getSpacesPerLvl();


                // first print tabs
                exportString(StringUtil.repeat("\t", tabs));

                // second fill by spaces
                exportString(blanks[spaces]);
            }
            else
            {
                exportString(blanks[System.Math.Min(MAXBLANKS,spacesIni)]);
                // lineindentation has already been multiplied with the specified number of spaces
                exportString(blanks[System.Math.Min(MAXBLANKS,primaryIndentSpaces)]);
            }
        } // insertIndention

        /// <summary>
        /// place blanks to before each token
        ///</summary>
        protected virtual void insertPrecedingBlanks(Token token)
        {
            // Total blanks to put before the token; with COLOR_WHITESPACES the blanks from the
            // input and the added ones are written separately.
            int totalBlanks = token.spa.getTotalNbrOfBlanks();
            if (gui.ist(Option.COLOR_WHITESPACES))
            {
                // if it already exists add-on to already existing value
                int diffBlanks = totalBlanks - token.inp.getNbrOfBlanks();
                if (diffBlanks > 0 && gui.ist(Option.COLOR_WHITESPACES))
                {
                    // input blanks are generally colored = special
                    exportString(blanks[System.Math.Min(MAXBLANKS, token.inp.getNbrOfBlanks())]);
                    // Written as a separate string so the added blanks can be told apart from
                    // those already in the input.
                    exportString(blanks[System.Math.Min(MAXBLANKS, diffBlanks)]);
                    return;
                }
            }

            if (totalBlanks > 0)
            {
                exportString(blanks[System.Math.Min(MAXBLANKS, totalBlanks)]);
            }
        } //insertPrecedingBlanks
    }
}
