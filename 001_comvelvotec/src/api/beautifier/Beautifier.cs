/*
 * Formats a token list: init stores the shared token list and its options in static fields, builds
 * the SQL, SP and DDL beautifiers and sets up the rule classes, so it must run before any other
 * method. beautifyLineBreaksAndIndention walks every token. For each one it either keeps the input
 * line breaks, finishes a grouped token, or runs the keyword regex rules, the statement
 * beautifiers and then the final line break, space and indent rules. beautifyPrimaryIndention is a
 * separate pass, run only for SQL Server, that indents lines under IF, WHILE and ELSE IF. The
 * protected helpers for CASE, concatenation and commas are shared with the statement beautifiers.
 */
using com.velvotec.api.enums;
using System.Text.RegularExpressions;
using com.velvotec.api.options;
using com.velvotec.api.tokens;
using com.velvotec.api.tokens.token;

namespace com.velvotec.api.beautifier
{
    /**
     * Beautifier
     */
    public class Beautifier
    {
        /// <summary>
        /// Built by init; the per-token pass dispatches to them by the token's statement role.
        /// </summary>
        private static BeautifierSQL beautifierSQL;
        private static BeautifierSP beautifierSP;
        private static BeautifierDDL beautifierDDL;

        /// <summary>
        /// Read by every helper here, including those the statement beautifiers call, so it is null
        /// until init runs.
        /// </summary>
        protected internal static OptionsApi gui;

        protected internal static TokenList tokenlist;

        /// <summary>
        /// The three statement beautifiers and all rule classes receive the same list, and
        /// line-break indent is activated on it before the rule classes are set up.
        /// </summary>
        public static void init(TokenList tl)
        {
            tokenlist = tl;
            gui = tokenlist.getGui();
            beautifierSQL = BeautifierSQL.init(tokenlist);
            beautifierDDL = BeautifierDDL.init(tokenlist);
            beautifierSP = BeautifierSP.init(tokenlist);
            tokenlist.activateLinebreakIndent();
            RulesLinebreak.init(tokenlist);
            RulesIndention.init(tokenlist);
            RulesSpaces.init(tokenlist);
            RulesCase.init(tokenlist);
            RulesColor.init(tokenlist);
        }

        public static void applyEscapeCharRules()
        {
            // Resets the list's single loop cursor; the passes here all use that cursor, so they
            // must run one after another.
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore();
                RulesCase.applyEscapeCharRules(token);
            }
        }

        public static void beautifyLineBreaksAndIndention()
        {
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore();
                beautifyLineBreaksAndIndention(token);
            }
        }

        /// <summary>
        /// Decides one token's line breaks, indent and spaces in a fixed order. The statement
        /// beautifiers set values first, the back-referencing regex rules run after them, and the
        /// final rules and the line length check run last on the settled values.
        /// </summary>
        public static void beautifyLineBreaksAndIndention(Token token)
        {
            // A frozen token keeps exactly the line breaks before it that it had in the input,
            // gets 0 after, and skips every other rule.
            if (token.roleToken.isInFrozenZone())
            {
                token.lbr.setNbrOfLinebreaks(token.inp.getNbrOfLinebreaks(), 0);
                return;
            }
            //Ausnahme
            replaceHardcodedLinebreaks(token);
          
            // CON Continue
            if (token.roleToken.isInTokenGroupNotFirst())
            {
                // A later token of a group takes over the actions of the group's previous token
                // and skips the keyword and statement rules; only the line length check still
                // runs.
                token.moveActionsFromLastForTokenInGroup();
                
                // An SP end token inside a group takes the primary indent of its SP statement
                // start.
                if (token.roleStmt.isEndSP()){
                   token.ind.setPrimaryIndent(token.getSPS().ind.getPrimaryIndent());
                }
                
                if (token.getLastNonEmpty().eq(KN.WITH_CTE))
                {
                    token.ind.alignAndLock(token.getLastNonEmpty(), 0, 5);
                }
                RulesLinebreak.checkMaxLineLength(token);
                return;
            }

            //Primary Beautifing for single Keyword
            if (token.isKeyword())
            {
                RulesRegex.applyRegexActionsDefault(token);
                RulesRegex.applyRegexAction(token);
            }

            //Stmt Beautifing
            if (token.roleStmt.isSQL())
            {
                beautifierSQL.applyGui(token);
            }

            if (token.roleStmt.isSP())
            {
                beautifierSP.applyGui(token);
            }
            // && binds tighter than ||, so a semicolon inside a DDL statement also reaches the DDL
            // rules even when it is inside SQL.
            if (token.roleStmt.isInDDLAndNotInSQL() || token.eq(KN.SEMICOLON) && token.roleStmt.isInDDL())
            {
                beautifierDDL.applyGui(token);
            }

            //Ausnahme
            //Regex referencing
            if (token.isKeyword())
            {
                // Runs after the statement beautifiers, so these regex actions see what those set.
                RulesRegex.applyRegexActionReferBack(token);
            }

            //Spaces and Linebreaks Beautifing
            RulesLinebreak.applyFinal(token);
            // Option-driven spaces go between the final line break and indent rules;
            // checkMaxLineLength comes last so it sees the final layout.
            RulesSpaces.applyGuiSpacesRules(token);
            RulesIndention.applyFinal(token);
            RulesSpaces.applyFinal(token);
            RulesLinebreak.checkMaxLineLength(token);
        }

        /// <summary>
        /// t1 is the last non-comment token that starts a line, beginning at token 0. When its SP
        /// statement is IF, WHILE or ELSE IF, the next line-starting token gets one more level of
        /// spaces. Comment lines never become t1, so a comment between IF and its body does not
        /// stop the indent. BEGIN and END_BEGIN get no extra level and become t1 themselves.
        /// </summary>
        public static void beautifyPrimaryIndention()
        {
            if (gui.istnot(DB.SQLSERVER))
            {
                return;
            }
            tokenlist.resetLoopIndex();
            Token t1 = tokenlist.getToken(0);
            while (tokenlist.hasMoreTokens())
            {
                Token t2 = tokenlist.getNextAfterHasMore();
                // Only tokens that start a new line are considered.
                if (t2.lbr.getNbrOfLinebreaksBeforeT() <= 0)
                {
                    continue;
                }
                if (t2.roleToken.isInFrozenZone())
                {
                    continue;
                }

                if (t2.eq(KN.BEGIN, KN.END_BEGIN))
                {
                    t1 = t2;
                    continue;
                }
                if (t1.getSPS().eq(KN.IF, KN.WHILE) || t1.getSPS().eq(KN.ELSE_IF))
                {
                    t2.ind.addPrimaryIndent(gui.getSpacesPerLvl());
                }
                if (!t2.roleToken.isInComment())
                {
                    t1 = t2;
                }
            }
        }

        /// <summary>
        /// Returns true for any concatenation operator, even when neither option adds a break, so
        /// callers stop applying other rules to it.
        /// </summary>
        protected internal static bool beautifyConcat(Token token)
        {
            if (!token.isAlso(KN.CONCAT))
            {
                return false;
            }
            if (gui.ist(Option.LBA_CONCAT))
            {
                token.lbr.setNbrOfLinebreaks(null, 1);
            }
            if (gui.ist(Option.LBB_CONCAT))
            {
                token.lbr.setNbrOfLinebreaks(1, null);
            }
            return true;
        }

        /// <summary>
        /// Each CASE part returns true once handled. An option that is off gives 0 breaks before
        /// but -1 after, and -1 after makes the next token's break before 0 in the DDL rules. THEN
        /// and ELSE add their own indent option to the WHEN one: with IND_CASE_WHEN and
        /// IND_CASE_THEN on, THEN aligns to its align token with increment 2.
        /// </summary>
        protected internal static bool beautifyCase(Token token)
        {
            if (token.eq(KN.CASE))
            {
                // CASE right after an opening bracket stays on the bracket's line.
                if (token.getLastNonEmpty().eq("("))
                {
                    token.lbr.setNbrOfLinebreaks(0, null);
                }
                else
                {
                    token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_CASE) ? 1 : 0, null);
                }
                token.lbr.setNbrOfLinebreaks(null, gui.ist(Option.LBA_CASE) ? 1 : -1);
                token.ind.setIndent(null, 1);
                return true;
            }
            if (token.isAlso(KN.WHEN_CASE))
            {
                token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_CASE_WHEN) ? 1 : 0, gui.ist(Option.LBA_CASE_WHEN) ? 1 : -1);
                token.ind.alignAndLock(token.key.getAlignToken(), gui.ist(Option.IND_CASE_WHEN) ? 1 : 0, 0);
                token.ind.setIndentLevelsAfterT(1);
                return true;
            }
            if (token.isAlso(KN.THEN_CASE))
            {
                token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_CASE_THEN) ? 1 : 0, gui.ist(Option.LBA_CASE_THEN) ? 1 : -1);
                int increment = (gui.ist(Option.IND_CASE_WHEN) ? 1 : 0);
                increment += (gui.ist(Option.IND_CASE_THEN) ? 1 : 0);

                token.ind.alignAndLock(token.key.getAlignToken(), increment, 0);
                token.ind.setIndentLevelsAfterT(1);
                return true;
            }
            if (token.isAlso(KN.ELSE_CASE))
            {
                token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_CASE_ELSE) ? 1 : 0, gui.ist(Option.LBA_CASE_ELSE) ? 1 : -1);
                int increment = (gui.ist(Option.IND_CASE_WHEN) ? 1 : 0);
                increment += (gui.ist(Option.IND_CASE_ELSE) ? 1 : 0);

                token.ind.alignAndLock(token.key.getAlignToken(), increment, 0);
                token.ind.setIndentLevelsAfterT(1);
                return true;
            }
            if (token.isAlso(KN.AND_OR_CASE))
            {
                // The AND of BETWEEN ... AND is not a CASE connective; returning false leaves it
                // to other rules.
                if (token.eqLc("and") && tokenlist.getLastKeywordToken(token).eqLc("between"))
                {
                    return false;
                }
                token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_CASE_ANDOR) ? 1 : 0, gui.ist(Option.LBA_CASE_ANDOR) ? 1 : -1);
                return true;
            }
            if (token.isAlso(KN.END_CASE))
            {
                token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_CASE_END) ? 1 : 0, null);
                token.ind.alignAndLock(token.key.getAlignToken(), 0, 0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Breaks at the comma where the bracket's count reaches maxL1, then at every maxLn-th
        /// count after it. With maxL1 3 and maxLn 2, counts 1 and 2 return early, 3 gives rest 0
        /// and a break, 4 gives temp 1 and no break, and 5 gives temp 2 and a break.
        /// </summary>
        protected internal static void setCommaLinebreakFuncList(Token token, int maxL1, int maxLn)
        {
            Bracket br = token.getBracket();
            int now = br.getNowNbrCommas();
            int rest = maxL1 - now;
            if (rest > 0)
            {
                return;
            }
            if (rest == 0)
            {
                token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_COMMA) ? 1 : 0, gui.ist(Option.LBA_COMMA) ? 1 : 0);
            }
            else
            {
                int temp = now - maxL1;
                if (temp % maxLn == 0)
                {
                    token.lbr.setNbrOfLinebreaks(gui.ist(Option.LBB_COMMA) ? 1 : 0, gui.ist(Option.LBA_COMMA) ? 1 : 0);
                }
            }
        }

        /// <summary>
        /// Handles the opening bracket of a CASE. The break after follows LBA_OPENCASEBRACKET. The
        /// break before is then left alone after an SQL structure keyword and forced to 1 by
        /// LBB_OPENCASEBRACKET. Otherwise it is 0 unless the previous non-comment token is a comma
        /// and LBA_COMMA is on.
        /// </summary>
        protected internal static void beautifyLinebreakCase(Token token)
        {
            // A comma with no break after always pulls the bracket onto its line, even ahead of
            // the SQL structure check.
            if (!gui.ist(Option.LBA_COMMA) && tokenlist.getLastNoComment(token).eq(","))
            {
                token.lbr.setNbrOfLinebreaks(0, null);
            }
            token.lbr.setNbrOfLinebreaks(null, gui.ist(Option.LBA_OPENCASEBRACKET) ? 1 : 0);
            if (token.getLastNonEmpty().isAlso(KG.SQL_STRUCTURE))
            {
                return; //// foo(case when ..) and  foo(select..)
            }
            if (gui.ist(Option.LBB_OPENCASEBRACKET))
            {
                token.lbr.setNbrOfLinebreaks(1, null);
                return;
            }
            if (!tokenlist.getLastNoComment(token).eq(","))
            {
                token.lbr.setNbrOfLinebreaks(0, null);
                return;
            }
            if (tokenlist.getLastNoComment(token).eq(",") && !gui.ist(Option.LBA_COMMA) )
            {
                token.lbr.setNbrOfLinebreaks(0, null);
            }
        }

        /// <summary>
        /// Acts only on tokens that had line breaks in the input. Line comment starts, tokens in a
        /// para comment and literals starting inside a FOR XML bracket keep one break before them.
        /// </summary>
        private static void replaceHardcodedLinebreaks(Token token)
        {
            if (token.inp.getNbrOfLinebreaks() == 0)
            {
                return;
            }

            if (token.roleToken.isStartLineComment())
            {
                token.lbr.setNbrOfLinebreaks(1, null);
            }
            if (token.roleToken.isInParaComment())
            {
                token.lbr.setNbrOfLinebreaks(1, null);
            }
            if (token.roleToken.isStartLiteral() && token.getBracket().isForXML())
            {
                token.lbr.setNbrOfLinebreaks(1, null);
            }
        }
    }
}
