/*
 * Sets line breaks and indentation for tokens in DDL statements. Beautifier.init calls init, which
 * stores the token list and options in static fields and returns one base instance. applyGui is
 * then called per token and tries, in order, flow-control alignment, concatenation, opening and
 * closing brackets and commas, returning true as soon as one rule handles the token. The nested
 * Informix subclass runs these rules first and adds its own for BEGIN and IS/AS. Comma counts per
 * line and per bracket are kept on the tokens and carried forward from one token to the next.
 */
using com.velvotec.api.enums;
using com.velvotec.api.options;
using com.velvotec.api.tokens;
using com.velvotec.api.tokens.token;

namespace com.velvotec.api.beautifier
{
    public class BeautifierDDL
    {
        protected internal static OptionsApi gui;

        protected internal static TokenList tokenlist;

        protected internal static BeautifierDDL beautifier;

        /// <summary>
        /// Returns a base BeautifierDDL, not the Informix subclass; the fields it sets are static
        /// and shared by all instances.
        /// </summary>
        protected internal static BeautifierDDL init(TokenList tl)
        {
            tokenlist = tl;
            gui = tl.getGui();
            beautifier = new BeautifierDDL();
            return beautifier;
        }
        public sealed class Informix : BeautifierDDL
        {
            /// <summary>
            /// Runs its own rules only when the base rules did not handle the token; tokens outside
            /// the format zone are reported handled so nothing else formats them.
            /// </summary>
            protected internal override bool applyGui(Token token)
            {
                if (base.applyGui(token))
                {
                    return true;
                }
                if (token.roleToken.isNotInFormatZone())
                {
                    return true;
                }
                if (token.eq(",") && token.commaInBracketCanGetLinebreak())
                {
                    token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_COMMA) ? 1 : 0, gui.ist(Option.LBA_COMMA) ? 1 : 0);
                    return true;
                }
                if (token.isAlso(KN.BEGIN))
                {
                    token.lbr.setNbrOfLinebreaks(1, 1);
                    token.ind.setIndent(null, 1);
                    return true;
                }
                // IS or AS followed by NULL or NOT is left as is; otherwise it gets one break
                // before and after, with indent -1 before and +1 after.
                if (token.eqLc("is", "as"))
                {
                    Token val = token.getNextNonEmpty();
                    if (val.eqLc("null", "not"))
                    {
                        return true;
                    }
                    token.lbr.setNbrOfLinebreaks(1, 1);
                    token.ind.setIndent(-1, 1);
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Every delimiter counts as handled, but only one whose align token is a DDL master is
        /// formatted. It is aligned to that token, gets a break before per LBB_SEMIKOLON, and gets
        /// 2 breaks after with LBA_SEMIKOLON_DOUBLE, else 1.
        /// </summary>
        private static bool beautifyDelimiter(Token token)
        {
            if (!token.roleToken.isDelimiter()) { return false; }
            if (token.key.hasAlignToken() && token.key.getAlignToken().eq(KG.DDL_MASTER))
            {
                token.ind.alignAndLock(token.key.getAlignToken(), 0, 0);
                token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_SEMIKOLON) ? 1 : 0, gui.ist(Option.LBA_SEMIKOLON_DOUBLE) ? 2 : 1);
            }

            return true;
        }

        /// <summary>
        /// Bracket kinds are checked in order: around SQL, around CREATE parameters, around a CASE,
        /// and otherwise the bracket's own before and after flags. A create-parameter bracket
        /// aligns to the DDL start token, one level further with IND_CREATEBRACKETOUTSIDE.
        /// </summary>
        private static bool beautifyOpenBracket(Token token)
        {
            if (token.notEq("("))
            {
                return false;
            }
            Bracket br = token.getBracket();
           
            if (br.isSurroundsSQL())
            {
                token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_SELECTBRACKET) ? 1 : 0, gui.ist(Option.LBA_SELECTBRACKET) ? 1 : 0);
                token.ind.setIndent(0, gui.ist(Option.IND_AFT_SELECTBR) ? 1 : 0);
                return true;
            }
            if (br.isSurroundsDDLCreateParms())
            {
                token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_OPENCREATEBRACKET) ? 1 : 0, gui.ist(Option.LBA_OPENCREATEBRACKET) ? 1 : 0);
                token.ind.alignAndLock(token.getDDL(), (gui.ist(Option.IND_CREATEBRACKETOUTSIDE) ? 1 : 0), 0);

                if (gui.ist(Option.IND_CREATEBRACKETINSIDE))
                {
                    token.ind.setIndent(null, 1);
                }
                return true;
            }
            if (br.isSurroundsCase())
            {
                Beautifier.beautifyLinebreakCase(token);
                if (gui.ist(Option.IND_CASEBRACKET))
                {
                    token.ind.setIndent(null, 1);
                }
                // With a forced break before and no comma before it, the bracket also gets one
                // level before itself.
                if (gui.ist(Option.LBB_OPENCASEBRACKET) && !token.getLastNonEmpty().eq(","))
                {
                    token.ind.setIndent(1, null);
                }
                return true;
            }
            token.ind.setIndent(br.isPrimaryIndentIncreaseBefore() ? 1 : 0, br.isPrimaryIndentIncreaseAfter() ? 1 : 0);
            token.lbr.setNbrOfLinebreaks(br.hasLbb() ? 1 : 0, br.hasLba() ? 1 : 0);
            return true;
        }

        protected internal virtual void beautifyCommaIndent(Token tComma)
        {
        }

        /// <summary>
        /// Only commas allowed to break are counted; both the per-line and the bracket counters are
        /// raised before the DDL comma options set the breaks.
        /// </summary>
        protected internal virtual void beautifyCommaLinebreak(Token tComma)
        {
            if (!tComma.commaInBracketCanGetLinebreak())
            {
                return;
            }

            tComma.now.increaseCommasPerLine();
            Bracket br = tComma.getBracket();
            br.increaseNowNbrCommas();

            tComma.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_COMMA_DDL) ? 1 : 0, gui.ist(Option.LBA_COMMA_DDL) ? 1 : 0);
        }

        /// <summary>
        /// Copies the comma count from the previous non-empty token and resets it when this token
        /// has a line break, so the count is per line. applyGui calls it before the zone check, so
        /// the count stays continuous across unformatted tokens.
        /// </summary>
        private static void initCommaCounter(Token token)
        {
            Token lnnt = token.getLastNonEmpty();
            token.now.setCommasPerLine(lnnt.now.getCommasPerLine());
            if (token.hasLinebreak())
            {
                token.now.resetCommasPerLine();
            }
        }

        protected internal virtual bool applyGui(Token token)
        {
            initCommaCounter(token);
            if (token.roleToken.isNotInFormatZone())
            {
                return false;
            }

            // A previous token with -1 after forbids a break before this one.
            if (token.getLastNonEmpty().lbr.getNbrOfLinebreaksAfterT() == -1)
            {
                token.lbr.setNbrOfLinebreaksBeforeT(0);
            }

            // DDL master tokens are reported handled without changes here.
            if (token.isAlso(KG.DDL_MASTER))
            {
                return true;
            }

            if (beautifyFlowControl(token))
            {
                return true;
            }

            if (Beautifier.beautifyConcat(token))
            {
                return true;
            }

            if (beautifyOpenBracket(token))
            {
                return true;
            }

            if (beautifyCloseBracket(token))
            {
                return true;
            }

            if (token.eq(","))
            {
                beautifyCommaLinebreak(token);
                beautifyCommaIndent(token);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies only to tokens with an align token. Reference tokens are handled without
        /// changes, delimiters go next, and any other token is aligned to its align token with the
        /// key's increment.
        /// </summary>
        private bool beautifyFlowControl(Token token)
        {
            if (!token.key.hasAlignToken())
            {
                return false;
            }
            //Ausnahme typical IF BEGIN
            if (token.key.isAlignTokenReference())
            {
                return true;
            }
            if (beautifyDelimiter(token))
            {
                return true;
            }
            if (token.key.hasAlignTokenButIsNotAlignTokenReference())
            {
                token.ind.alignAndLock(token.key.getAlignToken(), token.key.getAlignIncrement(), 0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every closing bracket is first aligned to its opening token with no offset; the kind
        /// checks below then set its breaks.
        /// </summary>
        private bool beautifyCloseBracket(Token token)
        {
            if (token.notEq(")"))
            {
                return false;
            }
            Bracket br = token.getBracket();
            token.ind.alignAndLock(br.getStartToken(), 0, 0);

            if (br.isSurroundsSQL())
            {
                token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_CLOSESELECTBRACKET) ? 1 : 0, gui.ist(Option.LBA_CLOSESELECTBRACKET) ? 1 : 0);
                return true;
            }
            if (br.isSurroundsDDLCreateParms())
            {
                token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_CLOSECREATEBRACKET) ? 1 : 0, gui.ist(Option.LBA_CLOSECREATEBRACKET) ? 1 : 0);
                // With IND_CREATEBRACKETOUTSIDE the level after the closing create bracket drops
                // by one.
                if (gui.ist(Option.IND_CREATEBRACKETOUTSIDE))
                {
                    token.ind.setIndent(null, -1);
                }
                return true;
            }
            if (br.isSurroundsCase())
            {
                token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_CLOSECASEBRACKET) ? 1 : 0, gui.ist(Option.LBA_CLOSECASEBRACKET) ? 1 : 0);
                return true;
            }
            token.lbr.setNbrOfLinebreaks(br.hasLbb() ? 1 : 0, br.hasLba() ? 1 : 0);
            if (br.isPrimaryIndentIncreaseBefore())
            {
                // This removes the level the opening bracket added before itself; the level after
                // it is dropped by aligning to the opening bracket.
                token.ind.setIndent(null, -1);
            }
            return true;
        }
    }
}
