/*
 * Works out the primary indent of each token as a set of static rules. init must run first: it
 * stores the token list and its options in static fields that every other method reads. applyFinal
 * tries rules in a fixed order and stops at the first one that returns true. The order is: return
 * to the start of a SQL Server stored-procedure statement, align and lock after the end of a DDL
 * or SQL statement, keep an indent that is already aligned and locked, then indent to the cursor.
 * If none of these applies, the indent is calculated from the nearest non-frozen token plus indent
 * levels.
 */
using com.velvotec.api.tokens.token;
using com.velvotec.api.tokens;
using com.velvotec.api.enums.gui;
using com.velvotec.api.enums;
using com.velvotec.api.options;


namespace com.velvotec.api.beautifier
{

    public class RulesIndention
    {

        /// <summary>
        /// Shared by all methods and null until init runs, so no rule may be called before init.
        /// </summary>
        static TokenList tokenlist;
        static OptionsApi gui;

        private RulesIndention() { }

        public static void init(TokenList tl)
        {
            tokenlist = tl;
            gui = tokenlist.getGui();
        }

        public static void applyFinal(Token token)
        {
            if (alignTokenAfterEndSP(token))
                return;

            if (alignTokenAfterEndSQLDDL(token))
                return;

            // A token aligned and locked earlier keeps its indent, because the cursor and
            // calculated rules below would overwrite it.
            if (token.ind.isAlignedAndLockedIndent())
                return;

            if (indentToken2Cursor(token))
                return;

            applyCalculatedIndents(token);
        }

        private static void applyCalculatedIndents(Token token)
        {
            // Starts from the primary indent of the last token outside a frozen zone, as returned
            // by the token list.
            Token lastnonempty = tokenlist.getLastNonFrozenZone(token);
            token.ind.setPrimaryIndent(lastnonempty.ind.getPrimaryIndent());

            int a = lastnonempty.ind.getIndentLevelsAfterT();
            int b = token.ind.getIndentLevelsBeforeT();
            int tlevel;

            // Zero counts as non-negative here. Levels with the same sign take the larger value:
            // a=1 and b=2 give 2, not 3. Opposite signs add: a=1 and b=-1 give 0, so a dedent
            // before this token cancels an indent after the previous one.
            if (a < 0 == b < 0)
                tlevel = System.Math.Max(a, b);
            else
                tlevel = a + b;

            // Levels are scaled by the auto-indent width of the token's SQL, so 2 levels with a
            // width of 4 add 8 columns.
            token.ind.addPrimaryIndent(tlevel * token.getSQL().getAutoIndent(token));
        }

        /// <summary>
        /// Places the token relative to the current line length of the previous non-empty token. It
        /// returns true when a case applies, and most cases also mark the token as indented to the
        /// cursor. It returns false so that applyFinal falls back to the calculated indent.
        /// </summary>
        protected internal static bool indentToken2Cursor(Token token)
        {
            Token lastnonempty = token.getLastNonEmpty();

            // For SQL Server, when the last logical token is SET, EXECUTE or DECLARE, is this
            // token's statement start, and starts a stored procedure, the token goes one column
            // past the previous text. The statement start is marked too, which
            // alignTokenAfterEndSP checks later.
            if (gui.getDb() == DB.SQLSERVER) {
                Token lastlog = token.getLastLogical();
                if (lastlog.roleStmt.isStartSP() && (lastlog.eq(KN.SET_IN_SP) || lastlog.eq(KN.EXECUTE) || lastlog.eq(KN.DECLARE))) {
                    if (lastlog.Equals(token.getSPS())) {
                        token.ind.setPrimaryIndent(lastnonempty.now.getLineLength() + 1);
                        token.ind.setIndent2CursorPerformed();
                        token.getSPS().ind.setIndent2CursorPerformed();
                        return true;
                    }
                }
            }

            // Applies only when breaks before CASE are switched off, the CASE has no break before
            // it, and the previous token is neither a SQL structure keyword nor AND/OR.
            if (token.eq(KN.CASE) && gui.istnot(Option.LBB_CASE)
                && token.hasNoLinebreak()
                && !lastnonempty.isAlso(KG.SQL_STRUCTURE) && !lastnonempty.isAlso(KN.AND_OR_STRUCT))
            {
                // CASE starts after the previous text and its own blanks (none in "(CASE").
                token.ind.setPrimaryIndent(lastnonempty.now.getLineLength() + token.spa.getTotalNbrOfBlanks());
                token.ind.setIndent2CursorPerformed();
                return true;
            }

            if (token.eq("("))
            {
                Bracket bra = token.getBracket();
                if (bra.isPrimaryIndentToCursor())
                {
                    // On a new line the bracket goes one column past the previous text. On the
                    // same line one more column is added in two cases: the input has no blank and
                    // ONEAROUND or ONEOUTSIDE is set, or the input has blanks and NONE is set.
                    int indent = lastnonempty.now.getLineLength() + 1;
                    if (token.hasNoLinebreak())
                    {
                        if (token.inp.getNbrOfBlanks() == 0)
                            if (gui.ist(SpacesBracket.ONEAROUND) || gui.ist(SpacesBracket.ONEOUTSIDE))
                                indent++;

                        if (token.inp.getNbrOfBlanks() > 0)
                            if (gui.ist(SpacesBracket.NONE))
                                indent++;
                    }
                    token.ind.setPrimaryIndent(indent);
                    token.ind.setIndent2CursorPerformed();
                    return true;
                }
            }

            if (lastnonempty.eq("("))
            {
                Bracket bra = token.getBracket();
                // The first token inside a cursor-aligned "(" starts at the bracket's line end,
                // plus its own blanks when it is on the same line. This is skipped when the
                // bracket asks for an increased indent after it.
                if (bra.isPrimaryIndentToCursor() && !bra.isPrimaryIndentIncreaseAfter())
                {
                    int indent = lastnonempty.now.getLineLength();
                    if (token.hasNoLinebreak())
                        indent += token.spa.getTotalNbrOfBlanks();

                    token.ind.setPrimaryIndent(indent);
                    token.ind.setIndent2CursorPerformed();
                    return true;
                }
            }

            // After the END of a CASE, if that CASE had no break before it and followed a comma,
            // the token takes the comma's primary indent. Unlike the other branches, it is not
            // marked as indented to the cursor.
            if (lastnonempty.isAlso(KN.END_CASE))
            {
                Token caseKeyword = lastnonempty.key.getAlignToken();
                Token beforeEndCase = caseKeyword.getLastNonEmpty();

                if (caseKeyword.lbr.getNbrOfLinebreaksBeforeT() == 0 && beforeEndCase.eq(","))
                {
                    token.ind.setPrimaryIndent(beforeEndCase.ind.getPrimaryIndent());
                    return true;
                }
            }

            Bracket lastbracket = lastnonempty.getBracket();
            // After the closing bracket of a cursor-aligned pair, the token goes back to the
            // indent of the token before the opening bracket.
            if (lastnonempty.eqInFormatZoneIgnoreCase(")") && lastbracket.isPrimaryIndentToCursor())
            {
                Token alignwith = tokenlist.getFirstBeforeBracket(lastnonempty);
                token.ind.setPrimaryIndent(alignwith.ind.getPrimaryIndent());
                token.ind.setIndent2CursorPerformed();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Inner tokens of a comment or literal are not handled; only a start token or a token
        /// outside them can be realigned.
        /// </summary>
        protected internal static bool alignTokenAfterEndSP(Token token)
        {
            if (token.roleToken.isInComment() && !token.roleToken.isStartComment())
                return false;

            if (token.roleToken.isInLiteral() && !token.roleToken.isStartLiteral())
                return false;

            if (gui.getDb() == DB.SQLSERVER)
            {
                Token lastnonempty = token.getLastNonEmpty();
                // After the end of a SQL Server stored-procedure statement whose start was
                // indented to the cursor, the next token returns to that start's indent.
                if (lastnonempty.roleStmt.isEndSP() && lastnonempty.getSPS().ind.isIndent2Cursor())
                {
                    token.ind.setPrimaryIndent(lastnonempty.getSPS().ind.getPrimaryIndent());
                    return true;
                }
            }

            return false;
        }

        protected internal static bool alignTokenAfterEndSQLDDL(Token token)
        {
            if (token.roleToken.isInComment() && !token.roleToken.isStartComment())
                return false;

            if (token.roleToken.isInLiteral() && !token.roleToken.isStartLiteral())
                return false;

            // The end of a DDL, root SQL and plain SQL are checked in that order, and each aligns
            // and locks the token, so applyFinal skips the remaining rules.
            Token lastnonempty = token.getLastNonEmpty();

            if (lastnonempty.roleStmt.isEndDDL())
            {
                token.ind.alignAndLock(lastnonempty.getDDL());
                return true;
            }

            if (lastnonempty.roleStmt.isEndRootSQL())
            {
                token.ind.alignAndLock(lastnonempty.getItsRootSql().getMasterKeyword());
                return true;
            }


            if (lastnonempty.roleStmt.isEndSQL())
            {
                if (lastnonempty.eqInFormatZoneIgnoreCase(")"))
                {
                    Bracket bra = lastnonempty.getBracket();
                    // When a SQL ends with the ")" of a bracket around a SQL, a new SQL statement
                    // aligns with the master keyword of the SQL before the bracket, and any other
                    // token aligns with the token before the bracket.
                    if (bra.isSurroundsSQL())
                    {
                        Token brabefore = tokenlist.getFirstBeforeBracket(lastnonempty);
                        if (token.roleStmt.isStartSQL())
                            token.ind.alignAndLock(brabefore.getSQL().getMasterKeyword());
                        else
                            token.ind.alignAndLock(brabefore);
                    }
                    else
                    {
                        token.ind.alignAndLock(lastnonempty.getSQL().getMasterKeyword());
                    }
                }
                else
                {
                    token.ind.alignAndLock(lastnonempty.getSQL().getMasterKeyword());
                }
                return true;
            }

            return false;
        }

    }
}
