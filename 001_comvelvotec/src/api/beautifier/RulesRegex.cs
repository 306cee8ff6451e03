/*
 * Applies keyword match actions to tokens. applyRegexActionsDefault sends a token in the format
 * zone to the default actions of one keyword parser, chosen by keyword group. applyRegexAction
 * writes the line breaks and indents of the token's match action, and applyRegexActionReferBack
 * writes only its indents. init does nothing.
 */
using com.velvotec.api.parser.keyword;
using com.velvotec.api.parser.regex;
using com.velvotec.api.tokens.token;
using com.velvotec.api.enums;
using com.velvotec.utilities.java;
using static com.velvotec.api.parser.keyword.SPHeader;
using static com.velvotec.api.parser.keyword.SPStatement;
using static com.velvotec.api.parser.keyword.SQLMaster;

namespace com.velvotec.api.beautifier
{
    public class RulesRegex
    {
        public static void init(TokenList tl)
        {
        }

        protected internal static void applyRegexActionsDefault(Token token)
        {
            if (token.roleToken.isNotInFormatZone())
                return;

            // The groups are checked in order DDL master, SQL master, stored-procedure statement
            // or header structure, then header; only the first match runs.
            if (token.isAlso(KG.DDL_MASTER))
                DDLMaster.applyRegexActionsDefault(token);

            else if (token.isAlso(KG.SQL_MASTER))
                SQLMaster.applyRegexActionsDefault(token);

            else if (token.isAlso(KG.SP_STMT_STARTER, KG.SP_HEADER_STRUCTURE))
                SPStatement.getParser().applyRegexActionsDefault(token);

            else if (token.isAlso(KG.SP_HEADER))
                SPHeader.applyRegexActionsDefault(token);
        }

        protected internal static void applyRegexAction(Token token)
        {
            MatchAction action = token.key.getKeywordMatchActions();
            // Tokens without a match action keep their breaks and indents.
            if (action == null)
                return;

            if (TokenDebug.isDebug())
                token.dbg.addStack("lb :" + action.getLbB() + ":" + action.getLbA());

            // Breaks before and after are taken from the action.
            token.lbr.setNbrOfLinebreaks(action.getLbB(), action.getLbA());

            // PRIMARY_INDENT_NULL aligns and locks the token to t0 of the list's zero entry in
            // place of relative indents.
            if (action.getActions().Contains(Action.PRIMARY_INDENT_NULL))
            {
                token.ind.alignAndLock(token.getTokenlist().getZero().t0);
            }
            else
            {
                if (TokenDebug.isDebug())
                    token.dbg.addStack("ind:" + action.getIndB() + ":" + action.getIndA());

                token.ind.setIndent(action.getIndB(), action.getIndA());
            }
        }

        /// <summary>
        /// Unlike applyRegexAction, leaves the line breaks and the PRIMARY_INDENT_NULL case
        /// untouched and sets only the indents before and after.
        /// </summary>
        protected internal static void applyRegexActionReferBack(Token token)
        {
            MatchAction action = token.key.getKeywordMatchActions();
            if (action == null)
                return;

            if (TokenDebug.isDebug())
                token.dbg.addStack("");

            token.ind.setIndent(action.getIndB(), action.getIndA());
        }

    }
}
