/*
 * Turns unformatted SQL text into a TokenList. The text is cut into pieces on single characters,
 * some fixed and some taken from options. Blanks and line breaks are counted on the pending token,
 * and every other piece becomes that token's text. When the source is marked enclosed, pieces are
 * skipped until the enclosing character appears, and an unescaped second one closes the section.
 * createTokenList retries once with that option switched off if the first pass yields no tokens.
 */
using System;
using com.velvotec.api.enums;
using com.velvotec.api.options;
using com.velvotec.api.tokens.token;
using com.velvotec.utilities.java;

//InputSQL
namespace com.velvotec.api
{
    /**
     * this class contains the static method createTokenList to create a new TokenList containing all
     * SQL tokens of the original SQL text.
     */
    public class InputSQL
    {
        private InputSQL()
        {
        }

        private static String getTokenizerStrings(OptionsApi gui)
        {
            // Every character of this string, including each character of the option values,
            // becomes its own delimiter in StringTokenizerUtil. The repeated blanks are harmless,
            // "\\" is a single backslash, and '\x000c' is the form feed matched as "\f" below.
            String s = "[]|+-`/*:\"" + gui.get(Option.DELIMITER1) + gui.get(Option.DELIMITER2) + gui.get(Option.DELIMITER3) +
                       ",()!<>= \\ \n \t " + '\x000c' + " \r \b" + gui.get(Option.SRCE_QUOTECHAR) + gui.get(Option.SRCE_IS_ENCLOSED_CHAR);

            if (gui.ist(DB.POSTGRESQL))
            {
                // for $$ text in postgresql
            }

            return s;
        }


        /// <summary>
        /// Main method which extracts all the tokens inside the unformatted SQL Text in a queue.
        /// </summary>
        /// <param name="unformattedStatement"></param>
        /// <param name="gui"></param>
        /// <returns></returns>
        public static TokenList createTokenList(String unformattedStatement, OptionsApi gui)
        {
            var tokenlist = new TokenList(gui);

            extractSQL(unformattedStatement, gui, tokenlist);
            // The retry discards the first list. The SRCE_IS_ENCLOSED change stays on the passed
            // options object after the call returns.
            if (tokenlist.getMaxNbrOfTokens() == 0)
            {
                tokenlist = new TokenList(gui); // make sure that the created tokenlist is empty
                gui.set(Option.SRCE_IS_ENCLOSED, false); // sometimes the encloded SQL does not start with CDATA
                extractSQL(unformattedStatement, gui, tokenlist);
            }

            return tokenlist;
        }

        private static void extractSQL(String unformattedStatement, OptionsApi gui, TokenList tokenlist)
        {
            var st = new StringTokenizerUtil(unformattedStatement, getTokenizerStrings(gui), true);

            // With the enclosed option off, every piece is read from the start. With it on, pieces
            // are dropped up to and including the first enclosing character.
            bool inIsEnclosedText = !gui.ist(Option.SRCE_IS_ENCLOSED);

            // The first token starts empty, so blanks and line breaks before the first text are
            // counted on it. Each text piece is then stored in the current token and a fresh one
            // is fetched, so whitespace is always counted on the token that follows it.
            Token token = tokenlist.addToken("");
            while (st.hasMoreTokens())
            {
                String part = st.nextToken();

                if (!inIsEnclosedText)
                {
                    inIsEnclosedText = part.Equals(gui.get(Option.SRCE_IS_ENCLOSED_CHAR));
                }
                else
                {
                    // An enclosing character ends the section unless getLastNonEmpty on the
                    // current token is a backslash. It counts as one line break, and pieces after
                    // it are skipped again until another enclosing character appears.
                    if (gui.ist(Option.SRCE_IS_ENCLOSED)
                        && part.Equals(gui.get(Option.SRCE_IS_ENCLOSED_CHAR))
                        && !token.getLastNonEmpty().eq("\\")
                    )
                    {
                        inIsEnclosedText = false; // CSV 2. $$
                        token.inp.addNbrOfLinebreaksInputSQL(1);
                        token.inp.setNbrOfBlanks(0);
                    }
                    else
                    {
                        switch (part)
                        {
                            // Regex.Split yields empty strings between two adjacent delimiters.
                            // They add nothing.
                            case "":
                                break;
                            case " ":
                                token.inp.addNbrOfBlanksInputSQL(1);
                                break;
                            case "\f":
                                token.inp.addNbrOfBlanksInputSQL(1);
                                break;
                            case "\b":
                                token.inp.addNbrOfBlanksInputSQL(1);
                                break;
                            // With the separator "\r\n", the "\n" of each pair already adds the
                            // break, so a "\r" counts only when the separator is "\r" itself.
                            case "\r":
                                // if line separator = "\n" then the \r from the \r\n
                                // is ignored and not printed.
                                if (gui.getLineSeparator().Equals("\r"))
                                {
                                    token.inp.addNbrOfLinebreaksInputSQL(1);
                                    token.inp.setNbrOfBlanks(0);
                                }

                                break;
                            case "\n":
                                token.inp.addNbrOfLinebreaksInputSQL(1);
                                // Blanks are reset at each break, so only the blanks after the
                                // last break are kept for the next token.
                                token.inp.setNbrOfBlanks(0);
                                break;
                            // Delimiters such as "(" or "," arrive as separate pieces and become
                            // tokens of their own here.
                            default:
                                token.initText(part);
                                token = tokenlist.getNewTokenFromList();
                                break;
                        }
                    }
                }
            } //while
            // This runs once after the loop, even when no text piece was found.
            tokenlist.finaliseTokenList();
        }
    }
}
