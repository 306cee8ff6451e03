/*
 * Sets the blanks before tokens and the extra indent of tokens that start a line, following the
 * options of the OptionsApi taken from the current token list. init must run first, because it
 * stores that list and its options in static fields that every rule reads, so only one list is
 * served at a time. applyGuiSpacesRules handles general spacing around delimiters, brackets,
 * commas and operators, and it also writes the blanks of the next non-empty token. applyFinal then
 * runs a fixed chain of alignment rules on one token. Each rule returns early unless the token
 * lies in its statement kind (SQL, DDL or stored procedure) and in the line position it targets.
 */
using System;
using com.velvotec.api.enums;
using com.velvotec.api.enums.gui;
using com.velvotec.api.options;
using com.velvotec.api.tokens;
using com.velvotec.api.tokens.token;

namespace com.velvotec.api.beautifier
{
    using Option = com.velvotec.api.options.Option;

    /*
     * Purpose: Aligns spaces in regard to spaces, blanks and alignment.   
     */
    public class RulesSpaces
    {
        /// <summary>
        /// Both fields are null until init assigns them. Any rule that reaches an option check
        /// before that would fail.
        /// </summary>
        private static OptionsApi gui;
        private static com.velvotec.api.tokens.token.TokenList tokenlist;

        /// <summary>
        /// The constructor is private because all members are static, so no instance is created.
        /// </summary>
        private RulesSpaces()
        {
        }

        /// <summary>
        /// Call this before any rule. The options come from the given list, so passing a new list
        /// also switches the options.
        /// </summary>
        public static void init(com.velvotec.api.tokens.token.TokenList tl)
        {
            tokenlist = tl;
            gui = tokenlist.getGui();
        }

        /// <summary>
        /// The rules run in this fixed order on the same token. Where several set the token's blank
        /// count, the later call decides, and the parameter rule at the end adds its blanks on top
        /// of what is already there.
        /// </summary>
        public static void applyFinal(Token token) 
        {
            rightJustifyKeywordSQL(token);
            shiftCommaLeftSQL(token);
            shiftCommaLeftDDL(token);
            shiftCommaLeftSP(token);
            shiftTokenAfterSQLMasterOrStructureKeyword(token);
            shiftTokenAfterBracketForSQL(token);
            shift2ndTokenOfLineForSQL(token); 
            shift2ndTokenOfLineForDDL(token);
            shift2ndTokenOfLineForSP(token);
            countCommasInBracketAndShift2ndTokenOfLineForParms(token);
        }

        /// <summary>
        /// For SQL master and structure keywords that start a line, this adds extra indent so the
        /// keyword ends one column before the statement's auto indent. AND/OR tokens of WHERE,
        /// HAVING, JOIN ON and MERGE get a similar shift, but only when their own indent option is
        /// off.
        /// </summary>
        private static void rightJustifyKeywordSQL(Token token)
        {
            if (!token.roleStmt.isInSQL()) return;
            if (token.roleStmt.isInSmallSQL()) return;
            if (token.roleToken.isNotInFormatZone()) return;
            if (token.lbr.getNbrOfLinebreaksBeforeT() == 0) return;
            //
            if (gui.ist(Option.ALI_RIGHTKEYWORD)
                    && token.isAlso(KG.SQL_MASTER, KG.SQL_STRUCTURE)) {
                int keywordLength;
                if (token.roleToken.isStartTokenGroup()
                        && gui.get(Option.GEN_SQL_AUTO_IND).Equals("BIG")) {
                    keywordLength = token.group.getGroupLength();
                } else {
                    keywordLength = token.getText().Length;
                }
                if (token.isAlso(KN.SELECT)
                        && !gui.ist(Option.LBA_SELECTBRACKET)
                        && token.key.isSurroundedByBracket()) {
                    // Special handling: the bracket in front of SELECT is counted as well
                    keywordLength++;
                    // Because the bracket's column is counted in keywordLength, the blanks before
                    // SELECT are cleared.
                    token.spa.setNbrOfBlanks(0);
                }
                int indent = token.getSQL().getAutoIndent(token);
                // A keyword at least as long as the indent keeps its place.
                if (keywordLength >= indent) return;
                // For example, an auto indent of 7 and a keyword of length 4 give an extra indent
                // of 7 - 4 - 1 = 2.
                token.ind.setNbrOfExtraIndent(indent-keywordLength-1);
                return;
            }

            if (gui.ist(Option.ALI_RIGHTKEYWORD)
                     && token.isAlso(KN.AND_OR_STRUCT)) {
                if ((token.isAlso(KN.AND_OR_WHERE) && gui.istnot(Option.IND_WHERE_AND))
                        || (token.isAlso(KN.AND_OR_HAVING) && gui.istnot(Option.IND_HAVING_AND))
                        || (token.isAlso(KN.JOIN_ON_ANDOR) && gui.istnot(Option.IND_JOINON_AND) && gui.istnot(Option.ALI_JOINON_AND_TO_ON))
                        || (token.isAlso(KN.MERGE_WHEN_ANDOR) && gui.istnot(Option.IND_MERGEON_AND))
                        || (token.isAlso(KN.MERGE_ON_ANDOR) && gui.istnot(Option.IND_MERGEON_AND))) {
                    // For example, an auto indent of 7 and the 3-character AND give 7 - 3 - 1 = 3.
                    // This branch has no length check before the shift is set.
                    int shift = token.getSQL().getAutoIndent(token)
                            - token.getText().Length - 1;
                    token.ind.setNbrOfExtraIndent(shift);
                }
            }
        }
       

        /// <summary>
        /// Affects only commas that start a line inside SQL that is being formatted. A structural
        /// comma stays put when commas go to the left border.
        /// </summary>
        private static void shiftCommaLeftSQL(Token token)
        {
            if (!token.roleStmt.isInSQL()) return;
            if (token.roleToken.isNotInFormatZone()) return;
            if (token.lbr.getNbrOfLinebreaksBeforeT() == 0) return;
            //
            if (token.isAlso(KN.COMMA_STRUCT)
                    && gui.ist(Option.ALI_MOVE_COMMALEFTBORDER)) {
                // No change.
                return;
            }
            if (token.eq(",")) {
                if (gui.ist(Option.ALI_MOVE_COMMALEFT)) {
                    // The two options are checked separately, so if both are on the comma moves
                    // left by 3.
                    token.ind.reduceNbrOfExtraIndent(2);
                }
                if (gui.ist(Option.ALI_MOVE_COMMALEFTONE)) {
                    token.ind.reduceNbrOfExtraIndent(1);
                }
            }
        }

        /// <summary>
        /// This is the DDL counterpart of shiftCommaLeftSQL and uses the DDL-specific options.
        /// </summary>
        private static void shiftCommaLeftDDL(Token token)
        {
            if (!token.roleStmt.isInDDL()) return;
            if (token.roleToken.isNotInFormatZone()) return;
            if (token.lbr.getNbrOfLinebreaksBeforeT() == 0) return;
            //
            if (token.eq(",")) {
                if (gui.ist(Option.ALI_MOVE_COMMALEFT_DDL)) {
                    token.ind.reduceNbrOfExtraIndent(2);
                }
                if (gui.ist(Option.ALI_MOVE_COMMALEFTONE_DDL)) {
                    token.ind.reduceNbrOfExtraIndent(1);
                }
            }
        }


        private static void shiftCommaLeftSP(Token token)
        {
            if (!token.roleStmt.isInSP()) return; // not in store procedure
            if (token.roleToken.isNotInFormatZone()) return;
            if (token.lbr.getNbrOfLinebreaksBeforeT() == 0) return;
            //
            if (token.eq(",")) {
                // A comma can be reduced by both blocks when it both starts a stored procedure
                // statement and sits in the parameter bracket.
                if (token.getSPS().roleStmt.isStartSP()) {
                    if (gui.ist(Option.SP_ALI_MOVE_COMMALEFT_STMT)) {
                        token.ind.reduceNbrOfExtraIndent(2);
                    }
                    if (gui.ist(Option.SP_ALI_MOVE_COMMALEFTONE_STMT)) {
                        token.ind.reduceNbrOfExtraIndent(1);
                    }
                }
                //
                if (token.getBracket().isSurroundsSPParms()) {
                    if (gui.ist(Option.SP_ALI_MOVE_COMMALEFT_PARM)) {
                        token.ind.reduceNbrOfExtraIndent(2);
                    }
                    if (gui.ist(Option.SP_ALI_MOVE_COMMALEFTONE_PARM)) {
                        token.ind.reduceNbrOfExtraIndent(1);
                    }
                }
            }
        }


        /**
         * 
         * @param token
         */
        public static void applyGuiSpacesRules(
                Token token)
        {
            // A token preceded by at least one line break is first in its line. Its position then
            // comes from indentation, so the rules below never add blanks before it.
            bool isToken1stInLine = token.lbr.getNbrOfLinebreaksBeforeT() > 0;

            // Remove space at left ...
            if (!token.roleToken.isInParaComment() 
                    || (token.roleToken.isInParaComment() && gui.ist(Option.ALI_LEFTPARACOMMENT))) {
                if (isToken1stInLine) {
                    token.spa.setNbrOfBlanks(0);
                }
            }
            
            // Runs of blanks collapse to one. This also applies to the token that opens a
            // non-format zone, because the zone check below has not returned yet.
            if (gui.ist(Option.EDIT_DEL_SPACES)
                    && token.spa.getTotalNbrOfBlanks() > 1) {
                if (token.roleToken.isInFormatZone() || token.roleToken.isStartNonFormatZone()) {
                    token.spa.setNbrOfBlanks(1);
                }
            }

            // Everything after this point applies only in format zones.
            if (token.roleToken.isNotInFormatZone()) {
                return;
            }

            if (token.roleToken.isDelimiter()) { // ;
                // MySQL keeps the blanks before the delimiter. Other databases get none.
                if (gui.istnot(DB.MYSQL)) {
                    token.spa.setNbrOfBlanks(0);
                }
                return;
            }

            // Bracket is checked before comma, equal
            if (token.eq("(")) {
                // Each bracket option writes two values: the blanks before the bracket and the
                // blanks before the next non-empty token, which lies inside the bracket.
                Token nextCode = token.getNextNonEmpty();
                if (gui.ist(SpacesBracket.NOAROUND)) {
                    nextCode.spa.setNbrOfBlanks(0);
                    token.spa.setNbrOfBlanks(0);
                }
                if (gui.ist(SpacesBracket.ONEINSIDE)) {
                    nextCode.spa.setNbrOfBlanks(1);
                    token.spa.setNbrOfBlanks(0);
                }
                if (gui.ist(SpacesBracket.ONEOUTSIDE)) {
                    nextCode.spa.setNbrOfBlanks(0);
                    // A bracket that starts a line keeps the blanks its indent gives it.
                    if (!isToken1stInLine) {
                        token.spa.setNbrOfBlanks(1);
                    }
                }
                if (gui.ist(SpacesBracket.ONEAROUND)) {
                    nextCode.spa.setNbrOfBlanks(1);
                    if (!isToken1stInLine) {
                        token.spa.setNbrOfBlanks(1);
                    }
                }
                // When the token before the bracket is IF, setNbrOfBlanksMax(1) is applied on top
                // of the option handling above.
                Token lastToken = token.getLastNonEmpty();
                if (lastToken.isAlso(KN.IF)) {
                    token.spa.setNbrOfBlanksMax(1);
                }
                return;
            }

            // Bracket is checked before comma, equal
            if (token.eq(")")) {
                // For a closing bracket the next token lies outside it. So ONEOUTSIDE puts no
                // blank before the bracket and one blank after it.
                Token nextCode = token.getNextNonEmpty();
                if (gui.ist(SpacesBracket.NOAROUND)) {
                    nextCode.spa.setNbrOfBlanks(0);
                    token.spa.setNbrOfBlanks(0);
                }
                // ONEINSIDE leaves the following token alone and only adds one blank before the
                // bracket, unless the bracket starts the line.
                if (gui.ist(SpacesBracket.ONEINSIDE)) {
                    if (!isToken1stInLine) {
                        token.spa.setNbrOfBlanks(1);
                    }
                }
                if (gui.ist(SpacesBracket.ONEOUTSIDE)) {
                    token.spa.setNbrOfBlanks(0);
                    nextCode.spa.setNbrOfBlanks(1);
                }
                if (gui.ist(SpacesBracket.ONEAROUND)) {
                    nextCode.spa.setNbrOfBlanks(1);
                    if (!isToken1stInLine) {
                        token.spa.setNbrOfBlanks(1);
                    }
                }
                return;
            }

            // Comma is checked before equal
            if (token.eq(",")) {
                // The comma options follow the same pattern as the brackets. Blanks after the
                // comma are written on the next non-empty token.
                Token nextToken = token.getNextNonEmpty();
                if (gui.ist(SpacesComma.NOAROUND)) {
                    nextToken.spa.setNbrOfBlanks(0);
                    token.spa.setNbrOfBlanks(0);
                }
                if (gui.ist(SpacesComma.ONEAFTER)) {
                    nextToken.spa.setNbrOfBlanks(1);
                    token.spa.setNbrOfBlanks(0);
                }
                if (gui.ist(SpacesComma.ONEBEFORE)) {
                    nextToken.spa.setNbrOfBlanks(0);
                    if (!isToken1stInLine) {
                        token.spa.setNbrOfBlanks(1);
                    }
                }
                if (gui.ist(SpacesComma.ONEAROUND)) {
                    nextToken.spa.setNbrOfBlanks(1);
                    if (!isToken1stInLine) {
                        token.spa.setNbrOfBlanks(1);
                    }
                }
                return;
            }

            // Operators get spacing only when the previous non-empty token is not SELECT, so a *
            // right after SELECT keeps its blanks. Note that ":=" appears twice in the list.
            if (token.getLastNonEmpty().notAlso(KN.SELECT) 
                    && token.eqIgnoreCase(new string[] { "=", ">", "<", "<=", ">=", ":=", "!=", "<>", "=*", ":=", "=:", "*=", "+", "-", "*", "**", "/" })) {
                if (gui.ist(SpacesEqual.NOAROUND)) {
                    Token nextToken = token.getNextNonEmpty();
                    nextToken.spa.setNbrOfBlanks(0);
                    token.spa.setNbrOfBlanks(0);
                }
                if (gui.ist(SpacesEqual.ONEAROUND)) {
                    Token nextToken = token.getNextNonEmpty();
                    nextToken.spa.setNbrOfBlanks(1);
                    token.spa.setNbrOfBlanks(1);
                }
            }
        }


        /// <summary>
        /// For a SQL token on the same line right after an opening bracket, this moves the token
        /// one indent level past the bracket when the option for that bracket kind requests it.
        /// Otherwise nothing changes.
        /// </summary>
        private static void shiftTokenAfterBracketForSQL(
                Token token)
        {
            if (!token.roleStmt.isInSQL()) return;
            if (token.roleStmt.isInSmallSQL()) return;
            if (token.roleToken.isInComment()) return;
            if (token.lbr.getNbrOfLinebreaksBeforeT() > 0) return;
            //
            Token lastToken = token.getLastLogical();
            // For example, with 4 spaces per level and the 1-character bracket, ind is 3, so the
            // token starts four columns after the bracket's start.
            int ind = gui.getSpacesPerLvl()
                    - lastToken.getText().Length;

            if (lastToken.eq("(")) {
                if (token.isAlso(KN.CASE)
                        && gui.ist(Option.LBB_OPENCASEBRACKET) && !gui.ist(Option.LBB_CASE)
                        && !gui.ist(Option.LBA_OPENCASEBRACKET) && gui.ist(Option.IND_CASEBRACKET)) {
                    token.spa.setNbrOfBlanks(ind);
                } else if (token.isAlso(KN.SELECT)
                        && !gui.ist(Option.LBA_SELECTBRACKET)
                        && gui.ist(Option.IND_AFT_SELECTBR)) {
                    token.spa.setNbrOfBlanks(ind);
                } else {
                    Bracket bracket = lastToken.getBracket();
                    if (bracket.isSurroundsCondition()
                            && gui.ist(Option.IND_AFT_CONDITIONBR)
                            && !gui.ist(Option.LBA_CONDITIONBRACKET)) {
                        token.spa.setNbrOfBlanks(ind);
                    } else if (bracket.isSurroundsInsertValues()
                            && gui.ist(Option.IND_INSERTBRACKET)
                            && !gui.ist(Option.LBA_OPENINSERTBRACKET)) {
                        // INSERT INTO A (A,A) VALUES (A,A)
                        token.spa.setNbrOfBlanks(ind);
                    } else if (bracket.isSurroundsAnalytic()
                            && gui.ist(Option.IND_ANALYTICBRACKETINSIDE)
                            && !gui.ist(Option.LBA_OPENANALYTICBRACKET)) {
                        // OVER (PARTITION BY A ORDER BY A)
                        token.spa.setNbrOfBlanks(ind);
                    } else if (bracket.isSurroundsFunctionList()
                            && bracket.isPrimaryIndentIncreaseAfter()
                            && !bracket.hasLba()) {

                        // When bracket.hasLbb() is true, one blank fewer is used, for example 3
                        // instead of 4.
                        if (bracket.hasLbb()) {
                            token.spa.setNbrOfBlanks(gui.getSpacesPerLvl()
                                    - 1);
                        } else {
                            token.spa.setNbrOfBlanks(
                                    gui.getSpacesPerLvl());
                        }
                    } else {
                        // No change.
                    }
                }
            }
        }


        /*
         * Shifts the second token of a line in SQL behind the first token of that line.
         *  
         * @param token
         * second token of the line
         */
        private static void shift2ndTokenOfLineForSQL(
                Token token)
        {
            if (!token.roleStmt.isInSQL()) return;
            if (token.roleStmt.isInSmallSQL()) return;
            if (token.roleToken.isInComment()) return;
            if (token.lbr.getNbrOfLinebreaksBeforeT() > 0) return;
            //
            Token lastToken = token.getLastLogical();
            // Continues only when the previous logical token began its line, which makes this
            // token the second on it.
            if (lastToken.lbr.getNbrOfLinebreaksBeforeT() == 0) return; 
            //
            int ind = gui.getSpacesPerLvl()
                    - lastToken.getText().Length;

            if (lastToken.isAlso(KN.CONCAT)) {
                if (gui.ist(Option.LBA_CONCAT)) {
                    token.spa.setNbrOfBlanks(
                            gui.getSpacesPerLvl());
                    return;
                }
                if (gui.ist(Option.LBB_CONCAT)) {
                    token.spa.setNbrOfBlanks(ind);
                    return;
                }
            }
            // Only when keywords are not right-aligned does the token after a leading AND/OR get a
            // gap computed from its primary indent.
            if (!gui.ist(Option.ALI_RIGHTKEYWORD)) {
                if (lastToken.isAlso(KN.AND_OR_STRUCT)) {
                    calc2ndTokenGap(token, lastToken);
                    return;
                }
            }

            if (lastToken.eq(",")) {
                if (lastToken.isAlso(KN.COMMA_STRUCT)) {
                    // With indent-to-cursor, the primary indent also grows by ind - 1, alongside
                    // setting ind blanks.
                    if (token.ind.isIndent2Cursor()) {
                        token.ind.addPrimaryIndent(ind - 1);
                        token.spa.setNbrOfBlanks(ind);
                    } else {
                        calc2ndTokenGap(token, lastToken);
                    }
                    return;
                } else {
                    // For a non-structural comma, moving the comma left by one or putting no blank
                    // after it places the token directly behind the comma. An indent-to-cursor is
                    // then pulled back one column.
                    if (gui.ist(Option.ALI_MOVE_COMMALEFTONE) || gui.ist(SpacesComma.ONEBEFORE)
                            || gui.ist(SpacesComma.NOAROUND)) {
                        token.spa.setNbrOfBlanks(0);
                        if (token.ind.isIndent2Cursor()) {
                            token.ind.addPrimaryIndent(-1);
                        }
                        return;
                    }
                    if (gui.ist(Option.ALI_MOVE_COMMALEFT) || gui.ist(SpacesComma.ONEAFTER)
                            || gui.ist(SpacesComma.ONEAROUND)) {
                        token.spa.setNbrOfBlanks(1);
                    }
                }
            }

            if ((lastToken.isAlso(KN.WHEN_CASE)
                    && gui.ist(Option.LBB_CASE_WHEN))
                    || (lastToken.isAlso(KN.THEN_CASE)
                            && gui.ist(Option.LBB_CASE_THEN))
                    || (lastToken.isAlso(KN.ELSE_CASE)
                            && gui.ist(Option.LBB_CASE_ELSE))) {
                // At least one blank is kept, because a previous token as long as the level or
                // longer makes ind zero or negative.
                token.spa.setNbrOfBlanks(System.Math.Max(1, ind));
                return;
            }
        }

        private static void shift2ndTokenOfLineForDDL(
                Token token)
        {
            if (!token.roleStmt.isInDDL()) return;
            if (token.roleToken.isInComment()) return;
            //
            if (token.lbr.getNbrOfLinebreaksBeforeT() > 0) return;
            //
            Token lastToken = token.getLastLogical();
            // Applies only when the comma itself started the line.
            if (lastToken.eq(",")
                    && lastToken.lbr.getNbrOfLinebreaksBeforeT() > 0) {
                if (gui.ist(Option.ALI_MOVE_COMMALEFTONE_DDL)
                        || gui.ist(SpacesComma.ONEBEFORE)
                        || gui.ist(SpacesComma.NOAROUND)) {
                    // The first option group wins: the else-if is reached only when none of the
                    // zero-blank options is set.
                    token.spa.setNbrOfBlanks(0);
                } else if (gui.ist(Option.ALI_MOVE_COMMALEFT_DDL)
                        || gui.ist(SpacesComma.ONEAFTER)
                        || gui.ist(SpacesComma.ONEAROUND)) {
                    token.spa.setNbrOfBlanks(1);
                }
            }
        }

        private static void shift2ndTokenOfLineForSP(
                Token token)
        {
            if (!token.roleStmt.isInSP()) return;
            if (token.roleToken.isInComment()) return;
            if (token.lbr.getNbrOfLinebreaksBeforeT() > 0) return;
            //
            Token lastToken = token.getLastLogical();
            if (lastToken.lbr.getNbrOfLinebreaksBeforeT() == 0) return;
            //
            if (lastToken.eq(",")) {
                // The token's bracket decides which options apply: the parameter options inside a
                // bracket that surrounds procedure parameters, the statement options otherwise.
                Bracket br = token.getBracket();
                if (br.isSurroundsSPParms()) {
                    if (gui.ist(Option.SP_ALI_MOVE_COMMALEFTONE_PARM)
                            || gui.ist(SpacesComma.ONEBEFORE)
                            || gui.ist(SpacesComma.NOAROUND)) {
                        token.spa.setNbrOfBlanks(0);
                    } else if (gui.ist(Option.SP_ALI_MOVE_COMMALEFT_PARM)
                            || gui.ist(SpacesComma.ONEAFTER)
                            || gui.ist(SpacesComma.ONEAROUND)) {
                        token.spa.setNbrOfBlanks(1);
                    }
                } else {
                    if (gui.ist(Option.SP_ALI_MOVE_COMMALEFTONE_STMT)
                            || gui.ist(SpacesComma.ONEBEFORE)
                            || gui.ist(SpacesComma.NOAROUND)) {
                        token.spa.setNbrOfBlanks(0);
                    } else if (gui.ist(Option.SP_ALI_MOVE_COMMALEFT_STMT)
                            || gui.ist(SpacesComma.ONEAFTER)
                            || gui.ist(SpacesComma.ONEAROUND)) {
                        token.spa.setNbrOfBlanks(1);
                    }
                }
            }
        }

        /// <summary>
        /// Computes the blanks that bring the token to its primary indent from where the previous
        /// token begins and how long it is. For example, a primary indent of 12, a previous total
        /// indent of 2, a previous length with blanks of 5 and 1 blank give 12 - 2 - 5 - 1 = 4. Any
        /// result of 1 or less gives one blank.
        /// </summary>
        private static void calc2ndTokenGap(
                Token token, Token tokenLast)
        {
            int d = token.ind.getPrimaryIndent()
                    - tokenLast.ind.getIndentTotal()
                    - tokenLast.getLengthWithBlanks()
                    - tokenLast.spa.getTotalNbrOfBlanks();
            if (d > 1) {
                token.spa.setNbrOfBlanks(d); 
                return;
            }
            token.spa.setNbrOfBlanks(1);
        }

        /**
         * @see #shift2ndTokenOfLineForSQL(Token) 
         */
        private static void shiftTokenAfterSQLMasterOrStructureKeyword(
                Token token)
        {
            if (!token.roleStmt.isInSQL()) return;
            if (token.roleStmt.isInSmallSQL()) return;
            if (token.roleToken.isInComment()) return;
            if (token.lbr.getNbrOfLinebreaksBeforeT() > 0) return; 
            //
            Token lastToken = token.getLastLogical();
            if (!lastToken.isAlso(KG.SQL_MASTER, KG.SQL_STRUCTURE)) return;
            //
            if (gui.ist(Option.ALI_RIGHTKEYWORD)) return;
            //
            if (lastToken.roleStmt.isEndSQL()) return;
            if (lastToken.eq(KN.FROM) && gui.istnot(Option.LBB_FROM))
                return;
            if (lastToken.eq(KN.WHERE) && gui.istnot(Option.LBB_WHERE))
                return;
            if (lastToken.eq(KN.SET_IN_UPDATE) && gui.istnot(Option.LBB_SET_UPDATE))
                return;
            if (lastToken.eq(KN.HAVING) && gui.istnot(Option.LBB_HAVING))
                return;
            if (lastToken.eq(KN.SELECT_FETCH_INTO) && gui.istnot(Option.LBB_INTO))
                return;
            if (lastToken.eq(KN.GROUP_BY) && gui.istnot(Option.LBB_GROUPBY))
                return;
            if (lastToken.eq(KN.ORDER_BY) && gui.istnot(Option.LBB_ORDERBY))
                return;
            
            if (lastToken.eq(KN.JOIN) && gui.istnot(Option.LBB_JOIN))
                return;
            if (lastToken.eq(KN.JOIN_ON, KN.JOIN_USING)
                    && gui.istnot(Option.LBB_JOIN_ON))
                return;
            if (lastToken.eq(KN.MERGE_USING_ON)
                    && gui.istnot(Option.LBB_MERGE_ON))
                return;
            if (lastToken.eq(KN.MERGE_USING)
                    && gui.istnot(Option.LBB_MERGE_USING))
                return;

            int lastToken_Len;
            // A keyword that starts a token group is measured by the whole group's length.
            // Otherwise its length without blanks is used.
            if (lastToken.roleToken.isStartTokenGroup() ) {
                lastToken_Len = lastToken.group.getGroupLength();
            } else {
                lastToken_Len = lastToken.getLengthWithoutBlanks();
            }
            int lastToken_Ind = lastToken.ind.getPrimaryIndent();
            if (lastToken.eq(KN.SELECT)) {
                // For a bracketed SELECT that stays on the bracket's line while the bracket is
                // broken before, measuring starts at the opening bracket. Its indent is used, and
                // SELECT's blanks plus one column for the bracket are added to the length.
                if (lastToken.key.isSurroundedByBracket()
                        && !gui.ist(Option.LBA_SELECTBRACKET)
                        && gui.ist(Option.LBB_SELECTBRACKET)) {
                    Token selectBracketStartToken = lastToken.getBracket()
                            .getStartToken();
                    lastToken_Ind = selectBracketStartToken.ind.getPrimaryIndent();
                    lastToken_Len = lastToken_Len
                            + lastToken.spa.getTotalNbrOfBlanks() + 1;
                }
            }
            // For example, a primary indent of 7, a keyword indent of 0 and a length of 6 give 1
            // blank. Results below 1 are raised to 1.
            int ind = token.ind.getPrimaryIndent() - lastToken_Ind
                    - lastToken_Len;
            if (ind < 1) {
                token.spa.setNbrOfBlanks(1);
            } else {
                token.spa.setNbrOfBlanks(ind);
            }
        }

        /**
         * Scope SPS.  
         * Nearly the same as rule shift2ndTokenOfLineForSQL
         */
        private static void countCommasInBracketAndShift2ndTokenOfLineForParms(
                Token token)
        {
            Bracket bracket = token.getBracket();
            if (!bracket.isSurroundsSPParms()) return;
            if (bracket.getNbrCommas() == 0) return;
            //
            if (token.roleToken.isInComment()) return;
            if (token.lbr.getNbrOfLinebreaksBeforeT() > 0) return;
            //
            if (token.getLastNonEmpty().lbr.getNbrOfLinebreaksBeforeT() == 0) return;
            //
            if (token.eq("(")) {
                bracket.setNowNbrCommas(0);
                return;
            }
            if (token.eq(",")) {
                bracket.increaseNowNbrCommas();
                return;
            }
            token.spa.addNbrOfBlanks(extraSpaces2ndTokenParms(token));
        }

        /**
         * 
         * @param token
         * @return
         */
        private static int extraSpaces2ndTokenParms(
                Token token)
        {
            // Only a token whose last non-comment predecessor is the opening bracket gets extra
            // blanks. For example, 4 per level and 1 existing blank add 4 - 1 - 1 = 2. All other
            // tokens get 0.
            Token tokenLast = tokenlist.getLastNoComment(token);
            if (tokenLast.eq("(")) {
                if (gui.ist(Option.SP_IND_PARMBRACKET)) {
                    return gui.getSpacesPerLvl()
                            - token.spa.getTotalNbrOfBlanks() - 1;
                }
                return 0;
            }
            return 0;
        }

        public static void add1LineSQLSpace(
                Token token)
        {
            // Only the token after from is changed, through setNbrOfBlanksMax(1). No other token
            // is touched.
            if (token.eqLc("from")) {
                token.getNextNonEmpty().spa.setNbrOfBlanksMax(1);
            }
        }
    }
}
