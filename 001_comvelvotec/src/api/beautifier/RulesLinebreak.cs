/*
 * Sets the number of line breaks before and after each token. init stores the token list and
 * options in static fields used by every method. copyLinebreakFromInput and setLinebreak1LineSQL
 * are whole-list passes; each resets the list's loop index and walks every token. applyFinal
 * adjusts one token for comments, for the previous token's breaks-after, for small SQL and for the
 * empty-lines option. checkMaxLineLength moves a token to a new line when the line would pass the
 * page width.
 */
using System;
using System.Collections.Generic;

using com.velvotec.api.parser.keyword;
using com.velvotec.api.tokens.token;
using com.velvotec.api.tokens;
using com.velvotec.api.enums.gui;
using com.velvotec.api.enums;
using com.velvotec.api.options;

using static com.velvotec.api.beautifier.RulesSpaces;


namespace com.velvotec.api.beautifier
{

    public class RulesLinebreak
    {

        static OptionsApi gui;


        static TokenList tokenlist;

        private RulesLinebreak() { }

        public static void init(TokenList tl)
        {
            gui = tl.getGui();
            tokenlist = tl;
        }

        public static void copyLinebreakFromInput()
        {
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore();
                // Breaks before the token come straight from the input, and breaks after it are
                // set to zero.
                token.lbr.setNbrOfLinebreaks(token.inp.getNbrOfLinebreaks(), 0);
            }
        }

        public static void setLinebreak1LineSQL()
        {
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore();
                // Runs for every token; the method itself leaves comments and non-SQL tokens
                // unchanged.
                remove1LineSQLLinebreak(token);

                // Tokens that are not in SQL are skipped, so every SQL statement is collapsed onto
                // one line.
                if (!token.roleStmt.isInSQL())
                    continue;

                // Adds the single-line spacing from RulesSpaces to each SQL token once its breaks
                // are gone.
                RulesSpaces.add1LineSQLSpace(token);
            }
        }


        public static void applyFinal(Token token)
        {
            setLinebreakComment(token);
            // The previous non-empty token's breaks-after are handed to this token's
            // breaks-before, so a break requested after one token appears before the next.
            token.lbr.setNbrOfLinebreaksBeforeTMax(token.getLastNonEmpty().lbr.getNbrOfLinebreaksAfterT());

            // Small SQL breaks are removed before the empty-line rule runs. That rule returns
            // early when there is no break, so removed breaks are not brought back.
            removeSmallSQLLinebreak(token);

            applyGuiKeepEmptyLines(token);
            if (token.getIndex() == 1)
                token.lbr.setNbrOfLinebreaks(1);
        }

        private static void setLinebreakComment(Token token)
        {
            if (token.roleToken.isStartComment())
            {
                // Runs before the breaks-after are handed on, so the previous token's breaks-after
                // no longer push a break in front of the comment.
                token.getLastNonEmpty().lbr.setNbrOfLinebreaksAfterT(0);
                setLinebreakStartComment(token);
            }

            if (token.getLastNonEmpty().roleToken.isEndComment())
            {
                setLinebreakEndComment(token);
            }
        }

        private static void setLinebreakStartComment(Token token)
        {
            if (token.roleToken.isStartParaComment())
            {
                if (gui.ist(Option.LBB_BLOCKCOMMENT))
                {
                    token.lbr.setNbrOfLinebreaks(1);
                    return;
                }
            }

            // A line comment keeps its own line if the input had a break before it; otherwise
            // LBB_LINECOMMENT chooses between 1 and 0.
            if (token.roleToken.isStartLineComment())
            {
                if (token.inp.getNbrOfLinebreaks() > 0)
                    token.lbr.setNbrOfLinebreaks(1);
                else
                    token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_LINECOMMENT) ? 1 : 0);
            }
        }

        private static void setLinebreakEndComment(Token token)
        {
            Token endcomment = token.getLastNonEmpty();
            // A "--" line comment runs to the end of its line, so one break is requested before
            // the next token.
            if (endcomment.roleToken.isEndLineComment())
                token.lbr.setNbrOfLinebreaksBeforeTMax(1);


            if (endcomment.roleToken.isEndParaComment())
            {
                // After a block comment the input breaks are kept: all of them with
                // EmptyLines.ALL, otherwise one.
                if (token.inp.getNbrOfLinebreaks() > 0)
                {
                    if (gui.ist(EmptyLines.ALL))
                        token.lbr.setNbrOfLinebreaks(token.inp.getNbrOfLinebreaks());
                    else
                        token.lbr.setNbrOfLinebreaks(1);
                }

                if (gui.ist(Option.LBB_BLOCKCOMMENT))
                    token.lbr.setNbrOfLinebreaksBeforeTMax(1);
            }
        }

        private static void applyGuiKeepEmptyLines(Token token)
        {
            // The value is the break before this token. Tokens on the same line never get empty lines.
            int nbrlb_BeforeT = token.lbr.getNbrOfLinebreaksBeforeT();
            if (nbrlb_BeforeT <= 0)
                return;

            // Only input counts larger than the current break change anything. ALL keeps the input
            // count, so a computed 1 with input 3 gives 3. ONE caps at 2, which is one empty line,
            // so input 3 gives 2.
            if (gui.ist(EmptyLines.ALL))
            {
                if (token.inp.getNbrOfLinebreaks() > nbrlb_BeforeT)
                    token.lbr.setNbrOfLinebreaks(token.inp.getNbrOfLinebreaks());

            }
            else if (gui.ist(EmptyLines.ONE))
            {
                if (token.inp.getNbrOfLinebreaks() > nbrlb_BeforeT)
                    token.lbr.setNbrOfLinebreaks(2);
            }
        }

        public static void checkMaxLineLength(Token token)
        {
            token.now.calcLineLength();
            int linelength = token.now.getLineLength();
            Token nexttoken = token.getNextNonEmpty();

            // Looks ahead so that a bracket or function call is not left hanging at the line end.
            // After "(" the next token and its blanks are counted. For a SQL function followed by
            // "(", every token in the brackets is counted with its blanks.
            if (token.eq("("))
                linelength = linelength + nexttoken.getText().Length + nexttoken.spa.getTotalNbrOfBlanks();

            if (token.isAlso(KG.SQL_FUNCTION) && nexttoken.eq("("))
            {
                IList<Token> bracketTokens = token.getTokenlist().getTokensinBrackets(nexttoken);
                foreach (Token ttoken in bracketTokens)
                {
                    linelength += ttoken.getLengthWithBlanks();
                }
            }

            // With a page width of 80, a line length of 75 and 8 more columns of look-ahead, 83
            // exceeds 80. A token not already on a new line then gets one break and no blanks, and
            // its length is recalculated.
            if (linelength > gui.getInt(Option.LB_PAGEWIDTH))
            {
                if (token.lbr.getNbrOfLinebreaksBeforeT() == 0)
                {
                    token.lbr.setNbrOfLinebreaks(1);
                    token.spa.setNbrOfBlanks(0);
                    token.now.calcLineLength();
                }
                // A line-comment part moved onto a new line gets a "-- " prefix so it stays a
                // comment.
                if (token.roleToken.isInLineComment() && !token.getText().StartsWith("--", StringComparison.Ordinal))
                {
                    token.setText("-- " + token.getText());
                    token.now.calcLineLength();
                }
            }
        }


        private static void removeSmallSQLLinebreak(Token token)
        {
            if (token.roleToken.isInComment())
                return;

            if (token.lbr.getNbrOfLinebreaksBeforeT() == 0)
                return;

            // && binds tighter, so this means: in small SQL, or in a small CASE other than the
            // CASE token itself. Breaks are kept for a SQL start whose previous token is outside
            // small SQL, and for tokens right after the end of a comment.
            if (token.roleStmt.isInSmallSQL() || token.roleStmt.isInSmallCASE() && !token.eq(KN.CASE))
            {
                Token lastnonempty = token.getLastNonEmpty();
                if (!token.roleStmt.isStartSQL() || token.roleStmt.isStartSQL() && lastnonempty.roleStmt.isInSmallSQL())
                    if (!token.getLastNonEmpty().roleToken.isEndComment())
                        token.lbr.setNbrOfLinebreaks(0);
            }
        }

        public static void remove1LineSQLLinebreak(Token token)
        {
            if (token.roleToken.isInComment())
                return;

            // Clears both the breaks before and the breaks after.
            if (token.roleStmt.isInSQL())
                token.lbr.setNbrOfLinebreaks(0, 0);
        }

    }
}
