/*
 * Sets line breaks and indentation on the tokens of stored-procedure code, one token at a time,
 * according to option flags. init stores the token list and its options in static fields, picks a
 * dialect subclass by the configured database and returns it. That object's applyGui is then
 * called for each token, and every rule reads the shared static state, so init must run first.
 * applyGui carries comma counters forward from the previous non-empty token, then tries rule
 * methods in a fixed order, and the first rule that returns true ends the handling of that token.
 * Each dialect subclass runs the base rules first; Informix, DB2, MySQL and Oracle add their own
 * rules only for tokens the base left unhandled, while SQLServer and Teradata go on regardless.
 */
using com.velvotec.api.enums;
using com.velvotec.api.enums;
using com.velvotec.api.options;
using com.velvotec.api.parser.regex;
using com.velvotec.api.tokens;
using com.velvotec.api.tokens.token;

namespace com.velvotec.api.beautifier
{
    public class BeautifierSP
    {
        /// <summary>
        /// Options read by every rule; set only by init and shared by all instances, including the
        /// dialect subclasses.
        /// </summary>
        protected internal static OptionsApi gui;
        /// <summary>
        /// Token list passed to init; the DB2, MySQL and SQLServer rules use it to look back past
        /// comments or to merge tokens.
        /// </summary>
        protected internal static TokenList tokenlist;

        /// <summary>
        /// The instance last created by init; each call replaces it.
        /// </summary>
        protected internal static BeautifierSP beautifier;

        /// <summary>
        /// Stores the token list and its options, then picks the rule set by the options' database:
        /// ANYSQL shares the Oracle rules, SNOWFLAKE shares the SQLServer rules, and any unlisted
        /// value gets the plain base rules.
        /// </summary>
        protected internal static BeautifierSP init(TokenList tl)
        {
            tokenlist = tl;
            gui = tl.getGui();
            // Example: with the database set to SNOWFLAKE a SQLServer instance is returned, so
            // statement-level commas are marked by its beautifyCommaIndent.
            switch (gui.getDb().innerEnumValue)
            {
                case com.velvotec.api.enums.DB.InnerEnum.ANYSQL: beautifier = new Oracle(); break;
                case com.velvotec.api.enums.DB.InnerEnum.DB2: beautifier = new DB2(); break;
                case com.velvotec.api.enums.DB.InnerEnum.INFORMIX: beautifier = new Informix(); break;
                case com.velvotec.api.enums.DB.InnerEnum.MYSQL: beautifier = new MySQL(); break;
                case com.velvotec.api.enums.DB.InnerEnum.ORACLE: beautifier = new Oracle(); break;
                case com.velvotec.api.enums.DB.InnerEnum.SNOWFLAKE: beautifier = new SQLServer(); break;
                case com.velvotec.api.enums.DB.InnerEnum.SQLSERVER: beautifier = new SQLServer(); break;
                case com.velvotec.api.enums.DB.InnerEnum.TERADATA: beautifier = new Teradata(); break;
                default: beautifier = new BeautifierSP(); break;
            }
            return beautifier;
        }

        /// <summary>
        /// An AND/OR keyword gets a break before and after according to LBB_AND and LBA_AND, each
        /// flag giving 1 or 0, and no indent change.
        /// </summary>
        private static bool beautifyAndOr(Token token)
        {
            if (token.eq(KN.AND_OR))
            {
                token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_AND) ? 1 : 0, gui.ist(Option.LBA_AND) ? 1 : 0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any delimiter token gets one break after it and -1 as its count before.
        /// </summary>
        private static bool beautifyDelimiter(Token token)
        {
            if (!token.roleToken.isDelimiter())
            {
                return false;
            }
            token.lbr.setNbrOfLinebreaks(-1, 1);
            return true;
        }

        /// <summary>
        /// Handles an opening bracket by what it surrounds, tested in order: a subquery, a
        /// condition, procedure parameters, a CASE expression, and otherwise the bracket's own
        /// flags. Returns false only for tokens that are not "(".
        /// </summary>
        private static bool beautifyOpenBracketSP(Token token)
        {
            if (token.notEq("("))
            {
                return false;
            }
            Bracket bracket = token.getBracket();

            if (bracket.isSurroundsSQL())
            {
                // Subquery bracket: break counts and the indent after come from the select-bracket
                // options, and the indent before is set to 0.
                token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_SELECTBRACKET) ? 1 : 0, gui.ist(Option.LBA_SELECTBRACKET) ? 1 : 0);
                token.ind.setIndent(0, gui.ist(Option.IND_AFT_SELECTBR) ? 1 : 0);
                return true;
            }
            if (bracket.isSurroundsCondition())
            {
                // Condition bracket: the break after comes from SP_LBA_OPENCONDITIONBR either way.
                // The break before is set only outside CASE, and with that option off no
                // break-before value is set when the previous token is AND or OR, so the count
                // given to that keyword decides the layout.
                if (gui.ist(Option.SP_IND_CONDITIONBR))
                {
                    token.ind.setIndent(null, 1);
                }
                if (gui.ist(Option.SP_LBA_OPENCONDITIONBR))
                {
                    token.lbr.setNbrOfLinebreaks(null, 1);
                }
                if (!gui.ist(Option.SP_LBA_OPENCONDITIONBR))
                {
                    token.lbr.setNbrOfLinebreaks(null, 0);
                }
                if (!token.roleToken.isInCase())
                {
                    if (gui.ist(Option.SP_LBB_OPENCONDITIONBR))
                    {
                        token.lbr.setNbrOfLinebreaks(1, null);
                    }
                    if (!gui.ist(Option.SP_LBB_OPENCONDITIONBR))
                    {
                        if (!token.getLastNonEmpty().eqLc("and", "or"))
                        {
                            token.lbr.setNbrOfLinebreaks(0, null);
                        }
                    }
                }
                // Inside a CASE with LBB_CASE_WHEN off, both counts are forced to zero, replacing
                // the break after chosen above.
                if (token.roleToken.isInCase())
                {
                    if (!gui.ist(Option.LBB_CASE_WHEN))
                    {
                        token.lbr.setNbrOfLinebreaks(0, 0);
                    }
                }
                return true;
            }
            if (bracket.isSurroundsSPParms())
            {
                // Break options apply only when the parameter list has at least one comma; for a
                // list without commas no break counts are set here. The bracket is then aligned to
                // the statement start from getSPS with an increment of 1.
                if (bracket.getNbrCommas() > 0)
                {
                    token.lbr.setNbrOfLinebreaks(gui.ist(Option.SP_LBB_OPENPARMBRACKET) ? 1 : 0, gui.ist(Option.SP_LBA_OPENPARMBRACKET) ? 1 : 0);
                }
                token.ind.alignAndLock(token.getSPS(), 1, 0);
                if (gui.ist(Option.SP_IND_PARMBRACKET))
                {
                    token.ind.setIndent(null, 1);
                }
                return true;
            }
            // CASE bracket: the shared CASE line-break rule runs first; with LBB_OPENCASEBRACKET
            // on the indent before is raised by one, unless the bracket directly follows a comma.
            if (bracket.isSurroundsCase())
            {
                Beautifier.beautifyLinebreakCase(token);
                if (gui.ist(Option.IND_CASEBRACKET))
                {
                    token.ind.setIndent(null, 1);
                }
                if (gui.ist(Option.LBB_OPENCASEBRACKET) && !token.getLastNonEmpty().eq(","))
                {
                    token.ind.setIndent(1, null);
                }
                return true;
            }
            // Any other bracket takes its indent and break counts from the bracket's own flags,
            // each flag mapping to 1 or 0.
            token.ind.setIndent(bracket.isPrimaryIndentIncreaseBefore() ? 1 : 0, bracket.isPrimaryIndentIncreaseAfter() ? 1 : 0);
            token.lbr.setNbrOfLinebreaks(bracket.hasLbb() ? 1 : 0, bracket.hasLba() ? 1 : 0);
            return true;


        }

        /// <summary>
        /// IF always starts a new line and indents what follows by one. THEN and ELSE are aligned
        /// to their keyword's align token and indent their body by one level. END IF starts a line
        /// and aligns back with no increment. An option that is off gives -1 rather than 0 for its
        /// break count. SQLServer overrides this rule.
        /// </summary>
        protected internal virtual bool beautifyIf(Token token)
        {
            if (token.eq(KN.IF))
            {
                token.lbr.setNbrOfLinebreaks(1, gui.ist(Option.LBA_IF) ? 1 : -1);
                token.ind.setIndent(null, 1);
                return true;
            }
            if (token.eq(KN.THEN_IF))
            {
                token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_IF_THEN) ? 1 : -1, gui.ist(Option.LBA_IF_THEN) ? 1 : -1);
                // With IND_IF_THEN on, THEN sits one level deeper than its align token; otherwise
                // it sits at the same level.
                token.ind.alignAndLock(token.key.getAlignToken(), gui.ist(Option.IND_IF_THEN) ? 1 : 0, 0);
                token.ind.setIndentLevelsAfterT(1);
                return true;
            }
            if (token.eq(KN.ELSE_IF))
            {
                token.lbr.setNbrOfLinebreaks(1, gui.ist(Option.LBA_IF_ELSE) ? 1 : -1);
                token.ind.alignAndLock(token.key.getAlignToken(), gui.ist(Option.IND_IF_ELSE) ? 1 : 0, 0);
                token.ind.setIndentLevelsAfterT(1);
                return true;
            }
            if (token.eq(KN.END_IF))
            {
                token.lbr.setNbrOfLinebreaks(1, null);
                token.ind.alignAndLock(token.key.getAlignToken(), 0, 0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Empty here; SQLServer and Teradata override it to mark a statement as split by commas.
        /// applyGui calls it right after beautifyCommaLinebreak.
        /// </summary>
        protected internal virtual void beautifyCommaIndent(Token tComma)
        {

        }
        /// <summary>
        /// Counts commas on the current line and in the bracket, then breaks around a comma in a
        /// parameter list once the count on its line reaches SP_LB_NBR_COMMASPERLINE. Example: with
        /// the option at 3, the first two commas on a line get no counts set here and the third
        /// gets the SP_LBB_COMMA and SP_LBA_COMMA counts. Outside a parameter bracket, commas whose
        /// statement start is a procedure-statement start use the statement comma options, with no
        /// threshold.
        /// </summary>
        protected internal virtual void beautifyCommaLinebreak(Token tComma)
        {
            // Commas that commaInBracketCanGetLinebreak rejects are neither counted nor given
            // breaks.
            if (!tComma.commaInBracketCanGetLinebreak())
            {
                return;
            }
            tComma.now.increaseCommasPerLine();

            Bracket bracket = tComma.getBracket();
            bracket.increaseNowNbrCommas();

            if (bracket.isSurroundsSPParms())
            {
                if (tComma.now.getCommasPerLine() >= gui.getInt(Option.SP_LB_NBR_COMMASPERLINE))
                {
                    tComma.lbr.setNbrOfLinebreaks(gui.ist(Option.SP_LBB_COMMA) ? 1 : 0, gui.ist(Option.SP_LBA_COMMA) ? 1 : 0);
                }
            }
            else if (tComma.getSPS().roleStmt.isStartSP())
            {
                tComma.lbr.setNbrOfLinebreaks(gui.ist(Option.SP_LBB_COMMA_STATEMENT) ? 1 : 0, gui.ist(Option.SP_LBA_COMMA_STATEMENT) ? 1 : 0);
            }
        }

        /// <summary>
        /// Copies the per-line comma count and the statement comma state from the previous
        /// non-empty token, so each token carries running values. The count restarts when this
        /// token has a line break or follows a comma that has one. A statement-start token begins
        /// fresh, with the split flag false and the comma total counted over its statement.
        /// </summary>
        private static void initCommaCounter(Token token)
        {
            Token tprev = token.getLastNonEmpty();
            token.now.setCommasPerLine(tprev.now.getCommasPerLine());
            if (token.hasLinebreak())
            {
                token.now.resetCommasPerLine();
            }
            if (tprev.eq(",") && tprev.hasLinebreak())
            {
                token.now.resetCommasPerLine();
            }
            if (token.roleStmt.isStartSP())
            {
                token.now.setSpStmtSplitByComma(false);
                token.now.setSPHasNbrCommas(token.countNbrCommasSPStatement());
            }
            else
            {
                token.now.setSpStmtSplitByComma(tprev.now.isSpStmtSplitByComma());
                token.now.setSPHasNbrCommas(tprev.now.getSPHasNbrCommas());
            }
        }

        /// <summary>
        /// BEGIN always gets breaks on both sides. If its key is itself the align reference, it is
        /// indented before according to IND_BEGIN_END and one level after; otherwise it is aligned
        /// to its align token with the key's increment.
        /// </summary>
        private static bool beautifyBegin(Token token)
        {
            if (token.eq(KN.BEGIN))
            {
                token.lbr.setNbrOfLinebreaks(1, 1);
                if (token.key.isAlignTokenReference())
                {
                    token.ind.setIndent(gui.ist(Option.IND_BEGIN_END) ? 1 : 0, 1);
                }
                else
                {
                    token.ind.alignAndLock(token.key.getAlignToken(), token.key.getAlignIncrement(), 0);
                }
                return true;
            }
            // The END that closes a BEGIN aligns with its align token and, with IND_BEGIN_END on,
            // lowers the level after it by one.
            if (token.isAlso(KN.END_BEGIN))
            {
                token.lbr.setNbrOfLinebreaks(1, 1);
                token.ind.alignAndLock(token.key.getAlignToken(), 0, 0);
                token.ind.setIndentLevelsAfterT(gui.ist(Option.IND_BEGIN_END) ? -1 : 0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the base rules for one token and returns true when one of them handled it; the
        /// dialect overrides use the result to decide whether their own rules still apply.
        /// Flow-control and aligned keywords come before AND/OR, concatenation, delimiters,
        /// brackets and commas, so a token taken by an earlier rule never reaches a later one.
        /// </summary>
        protected internal virtual bool applyGui(Token token)
        {
            // Runs before the format-zone check, so tokens outside the zone still carry the comma
            // counters forward.
            initCommaCounter(token);
            // Tokens outside the format zone count as handled, and no break or indent is set on
            // them.
            if (token.roleToken.isNotInFormatZone())
            {
                return true;
            }
            Token tprev = token.getLastNonEmpty();

            // If the previous token was given -1 breaks after it, as beautifyIf does when an after
            // option is off, this token gets zero breaks before it.
            if (tprev.lbr.getNbrOfLinebreaksAfterT() == -1)
            {
                token.lbr.setNbrOfLinebreaksBeforeT(0); // vorsichtshalber
            }
            if (token.roleStmt.isStartSP())
            {
                token.now.setSpStmtSplitByComma(false);
                token.now.setSPHasNbrCommas(token.countNbrCommasSPStatement());
            }
            // At the end of a statement marked as split by commas (the SQLServer and Teradata
            // beautifyCommaIndent set this flag), the end token is aligned to the statement start
            // and the comma state is cleared for the tokens that follow.
            if (token.roleStmt.isEndSP())
            {
                if (token.now.isSpStmtSplitByComma())
                {
                    token.ind.alignAndLock(token.getSPS(), 0, 0);
                    token.now.setSpStmtSplitByComma(false);
                    token.now.setSPHasNbrCommas(0);
                }
            }
            if (beautify_Structure_FlowControl(token))
            {
                return true;
            }
            // A keyword with an align token that is not itself the reference, and that the
            // flow-control rules did not take, is aligned to that token with the key's increment.
            if (token.key.hasAlignTokenButIsNotAlignTokenReference())
            {
                token.ind.alignAndLock(token.key.getAlignToken(), token.key.getAlignIncrement(), 0);
                return true;
            }
            if (beautifyAndOr(token))
            {
                return true;
            }
            if (Beautifier.beautifyConcat(token))
            {
                return true;
            }
            if (beautifyDelimiter(token))
            {
                return true;
            }
            if (beautifyOpenBracketSP(token))
            {
                return true;
            }
            if (beautifyCloseBracketSP(token))
            {
                return true;
            }
            // Commas reach this point only when no earlier rule took them; the break step runs
            // before the indent step, and the comma always counts as handled.
            if (token.eq(","))
            {
                beautifyCommaLinebreak(token);
                beautifyCommaIndent(token);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Applies only to keywords that have an align token. Statement starters try CASE, then IF,
        /// then BEGIN; beautifyIf is virtual, so a SQLServer instance uses its own version here. A
        /// procedure-header structure keyword gets one break before but still returns false, so
        /// applyGui goes on to its later rules.
        /// </summary>
        private bool beautify_Structure_FlowControl(Token token)
        {
            if (!token.key.hasAlignToken())
            {
                return false;
            }
            if (token.eq(KG.SP_STMT_STARTER))
            {
                if (Beautifier.beautifyCase(token))
                {
                    return true;
                }
                if (beautifyIf(token))
                {
                    return true;
                }
                if (beautifyBegin(token))
                {
                    return true;
                }
            }
            if (token.eq(KG.SP_HEADER_STRUCTURE))
            {
                token.lbr.setNbrOfLinebreaksBeforeT(1);
            }
            return false;
        }

        /// <summary>
        /// A closing bracket is first aligned with its opening token, then gets break counts by
        /// what the bracket surrounds, tested in the same order as in beautifyOpenBracketSP.
        /// </summary>
        private bool beautifyCloseBracketSP(Token token)
        {
            if (token.notEq(")"))
            {
                return false;
            }
            Bracket bracket = token.getBracket();

            token.ind.alignAndLock(bracket.getStartToken(), 0, 0);
            if (bracket.isSurroundsSQL()) // Select-Klammer
            {
                token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_CLOSESELECTBRACKET) ? 1 : 0, gui.ist(Option.LBA_CLOSESELECTBRACKET) ? 1 : 0);
                return true;
            }
            if (bracket.isSurroundsCondition())
            {
                token.lbr.setNbrOfLinebreaks(gui.ist(Option.SP_LBB_CLOSECONDITIONBR) ? 1 : 0, gui.ist(Option.SP_LBA_CLOSECONDITIONBR) ? 1 : 0);
                return true;
            }
            if (bracket.isSurroundsSPParms())
            {

                // Parameter list: one break before only when SP_LBB_CLOSEPARMBRACKET is on and the
                // list has commas, so a list without commas gets zero; the break after is set on
                // its own from SP_LBA_CLOSEPARMBRACKET.
                if (gui.ist(Option.SP_LBB_CLOSEPARMBRACKET))
                {
                    if (bracket.getNbrCommas() > 0)
                    {
                        token.lbr.setNbrOfLinebreaks(1, null);
                    }
                    else
                    {
                        token.lbr.setNbrOfLinebreaks(0, null);
                    }
                }
                else
                {
                    token.lbr.setNbrOfLinebreaks(0, null);
                }
                token.lbr.setNbrOfLinebreaks(null, gui.ist(Option.SP_LBA_CLOSEPARMBRACKET) ? 1 : 0);
                return true;
            }
            if (bracket.isSurroundsCase()) //CaseEnd
            {
                token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_CLOSECASEBRACKET) ? 1 : 0, gui.ist(Option.LBA_CLOSECASEBRACKET) ? 1 : 0);
                return true;
            }
            // Other brackets take break counts from the bracket flags; when the bracket's flag
            // raised the indent before its opening token, the level after the close is lowered by
            // one.
            token.lbr.setNbrOfLinebreaks(bracket.hasLbb() ? 1 : 0, bracket.hasLba() ? 1 : 0);
            if (bracket.isPrimaryIndentIncreaseBefore())
            {
                token.ind.setIndent(null, -1);
            }
            return true;
        }

        /// <summary>
        /// Informix: commas that may break use the general comma options, BEGIN opens an indented
        /// block on its own line, and IS or AS starts an indented body unless NULL or NOT follows.
        /// </summary>
        public sealed class Informix : BeautifierSP
        {
            protected internal override bool applyGui(Token token)
            {
                if (base.applyGui(token))
                {
                    return true;
                }
                if (token.eq(",") && token.commaInBracketCanGetLinebreak())
                { // Linebreaks between commaseparated parms of sp (Procedure)                    
                    token.lbr.setNbrOfLinebreaks(BeautifierSP.gui.ist(Option.LBB_COMMA) ? 1 : 0, BeautifierSP.gui.ist(Option.LBA_COMMA) ? 1 : 0);
                    return true;
                }
                if (token.isAlso(KN.BEGIN))
                {
                    token.lbr.setNbrOfLinebreaks(1, 1);
                    token.ind.setIndent(null, 1);
                    return true;
                }
                // IS or AS moves out one level before and in one level after. When the next token
                // is NULL or NOT nothing is set, but the token still counts as handled.
                if (token.eqLc("is", "as"))
                {
                    Token tNext = token.getNextNonEmpty();
                    if (!tNext.eqLc("null", "not"))
                    {
                        token.lbr.setNbrOfLinebreaks(1, 1);
                        token.ind.setIndent(-1, 1);
                    }
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// DB2: BEGIN gets breaks on both sides and one level in after it; unless the previous
        /// non-comment token is THEN, ELSE, ELSIF or ELSEIF, it is also moved out one level before.
        /// Example: THEN BEGIN keeps its level, while a BEGIN after any other token moves out by
        /// one. IS and AS follow the same rule as in Informix.
        /// </summary>
        public sealed class DB2 : BeautifierSP
        {
            protected internal override bool applyGui(Token token)
            {
                if (base.applyGui(token))
                {
                    return true;
                }
                if (token.eqLc("begin"))
                {
                    token.lbr.setNbrOfLinebreaks(1, 1);
                    token.ind.setIndent(null, 1);
                    if (!BeautifierSP.tokenlist.getLastNoComment(token).eqLc("then", "else", "elsif", "elseif"))
                    {
                        token.ind.setIndent(-1, null);
                    }
                    return true;
                }
                if (token.eqLc("is", "as"))
                {
                    Token tNext = token.getNextNonEmpty();
                    if (!tNext.eqLc("null", "not"))
                    {
                        token.lbr.setNbrOfLinebreaks(1, 1);
                        token.ind.setIndent(-1, 1);
                    }
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// MySQL: a "(" after OBJECT or RECORD, skipping brackets and comments, opens an indented
        /// block on its own line; any other "(" that reaches here is returned as handled with
        /// nothing set.
        /// </summary>
        public sealed class MySQL : BeautifierSP
        {
            protected internal override bool applyGui(Token token)
            {
                if (base.applyGui(token))
                {
                    return true;
                }
                Token tprev = token.getLastNoBracketNoComment();
                if (token.eq("("))
                {
                    if (tprev.eqLc("object", "record"))
                    {
                        token.lbr.setNbrOfLinebreaks(1, 1);
                        token.ind.setIndent(null, 1);
                    }
                    return true;
                }
                if (token.eqLc("begin"))
                {
                    token.lbr.setNbrOfLinebreaks(1, 1);
                    token.ind.setIndent(null, 1);
                    if (!BeautifierSP.tokenlist.getLastNoComment(token).eqLc("then", "else", "elsif", "elseif"))
                    {
                        token.ind.setIndent(-1, null);
                    }
                    return true;
                }
                // AS gets breaks on both sides, one level out before and one in after; IF only
                // gets a break before.
                if (token.isAlso(KN.AS))
                {
                    token.lbr.setNbrOfLinebreaks(1, 1);
                    token.ind.setIndent(-1, 1);
                    return true;
                }
                if (token.eqLc("if"))
                {
                    token.lbr.setNbrOfLinebreaks(1, null);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Oracle, also used for ANYSQL: a "-" whose next token has input line breaks gets one
        /// break after it.
        /// </summary>
        public sealed class Oracle : BeautifierSP
        {
            protected internal override bool applyGui(Token token)
            {
                if (base.applyGui(token))
                {
                    return true;
                }
                Token tnext = token.getNextNonEmpty();
                if (token.eq("-") && tnext.inp.getNbrOfLinebreaks() > 0)
                {
                    token.lbr.setNbrOfLinebreaks(null, 1);
                    return true;
                }
                else if (token.roleToken.isNotInFormatZone())
                {
                    return true;
                }
                else
                {
                    Token tlast = token.getLastNonEmpty();
                    // A token starting with "@" that does not follow SET, has input line breaks,
                    // and is followed by a token that also has them (or is the last token) gets
                    // breaks on both sides and one level out before it.
                    if (token.getText().StartsWith("@", System.StringComparison.Ordinal) && !tlast.eqLc("set"))
                    {
                        if (token.inp.getNbrOfLinebreaks() > 0)
                        {
                            if (tnext.inp.getNbrOfLinebreaks() > 0 || token.isLastToken())
                            {
                                token.lbr.setNbrOfLinebreaks(1, 1);
                                token.ind.setIndent(-1, null);
                                return true;
                            }
                        }
                    }
                    // DECLARE starts a block: breaks on both sides and one level in after it.
                    if (token.eqLc("declare"))
                    {
                        token.lbr.setNbrOfLinebreaks(1, 1);
                        token.ind.setIndent(null, 1);
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// SQLServer, also used for SNOWFLAKE: the base result is ignored, so these rules run for
        /// every token in the format zone and may set counts again on tokens the base already
        /// handled.
        /// </summary>
        public sealed class SQLServer : BeautifierSP
        {
            protected internal override bool applyGui(Token token)
            {
                base.applyGui(token);
                if (token.roleToken.isNotInFormatZone())
                {
                    return true;
                }
                if (token.isAlso(KG.SP_HEADER))
                {
                    token.lbr.setNbrOfLinebreaks(null, 1);
                    return true;
                }
                // Every statement starter counts as handled here, whether or not the IF rule
                // matched it.
                if (token.isAlso(KG.SP_STMT_STARTER))
                {
                    if (beautifyIf(token))
                    {
                        return true;
                    }
                    return true;
                }
                // A label is a word ending in a colon spread over two tokens, such as "retry"
                // followed by ":". A match merges the two tokens without blanks and aligns the
                // result to getZero().t0 with zero increment.
                var regex = new Regex(KG.NONE, KN.LABEL, @"\w+:$").setFirstStringToTest("").setNbrofTokensForMatching(2);
                regex.setConcatMode(ConcatMode.FIX_TOKENNBR_WITH_THEIRBLANKS);
                if (regex.match(token) != null)
                {
                    BeautifierSP.tokenlist.concat(token, 2, ConcatMode.FIX_TOKENNBR_WITHOUT_BLANKS);
                    token.ind.alignAndLock(BeautifierSP.tokenlist.getZero().t0, 0, 0);
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Only a comma at the same bracket level as its statement start, outside a procedure
            /// header, marks the statement as split by commas; applyGui reads this flag at the
            /// statement end to align that end with the start.
            /// </summary>
            protected internal override void beautifyCommaIndent(Token token)
            {
                Token tsp = token.getSPS();
                if (tsp.eq(KG.SP_HEADER))
                {
                    return;
                }
                if (token.getBracketLevel() == tsp.getBracketLevel())
                {
                    if (!token.now.isSpStmtSplitByComma()) // first comma of active statement
                    {
                        token.now.setSpStmtSplitByComma(true);
                    }
                }
            }

            /// <summary>
            /// IF, and ELSE unless it also belongs to CASE, get one break before and an after count
            /// from the options (0 when off, unlike the base rule's -1), and the level after stays
            /// unchanged; THEN and END IF are not handled here.
            /// </summary>
            protected internal override bool beautifyIf(Token token)
            {
                if (token.isAlso(KN.IF))
                {
                    token.lbr.setNbrOfLinebreaks(1, BeautifierSP.gui.ist(Option.LBA_IF) ? 1 : 0);
                    token.ind.setIndentLevelsAfterT(0);
                    return true;
                }
                if (token.isAlso(KN.ELSE_IF) && !token.isAlso(KN.ELSE_CASE))
                {
                    token.lbr.setNbrOfLinebreaks(1, BeautifierSP.gui.ist(Option.LBA_IF_ELSE) ? 1 : 0);
                    token.ind.setIndentLevelsAfterT(0);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Teradata: like SQLServer it ignores the base result; procedure-header keywords get one
        /// break after.
        /// </summary>
        public sealed class Teradata : BeautifierSP
        {
            protected internal override bool applyGui(Token token)
            {
                base.applyGui(token);
                if (token.roleToken.isNotInFormatZone())
                {
                    return true;
                }
                if (token.isAlso(KG.SP_HEADER))
                {
                    token.lbr.setNbrOfLinebreaks(null, 1);
                    return true;
                }
                return false;
            }


            /// <summary>
            /// Same split-by-comma marking as SQLServer, with an extra check that the token is a
            /// comma.
            /// </summary>
            protected internal override void beautifyCommaIndent(Token token)
            {
                if (token.eq(","))
                {
                    Token tsp = token.getSPS();
                    if (tsp.eq(KG.SP_HEADER))
                    {
                        return;
                    }
                    if (token.getBracketLevel() == tsp.getBracketLevel())
                    {
                        if (!token.now.isSpStmtSplitByComma()) // first comma of active statement
                        {
                            token.now.setSpStmtSplitByComma(true);
                        }
                    }
                }
            }
        }
    }
}
