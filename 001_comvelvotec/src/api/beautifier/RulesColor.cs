/*
 * Gives each token a colour group. Nothing is done when COLOR_SQL is off or NOFORMATWHOLESQL is
 * on. Each token first receives the default group. Comments and literals get fixed groups, and
 * tokens inside a token group take the colour of the group's first token. All other tokens are
 * coloured by statement kind and keyword class, and brackets by nesting level.
 */
using com.velvotec.api.enums;
using com.velvotec.api.tokens.token;
using com.velvotec.api.tokens;
using com.velvotec.api.options;

namespace com.velvotec.api.beautifier
{
    public class RulesColor
    {
        private RulesColor()
        {
        }
        /// <summary>
        /// Bracket colours cycle through 8 groups: level 10 gives group 2.
        /// </summary>
        private static sbyte nbrBracketColors = 8;
        private static OptionsApi gui;
        private static TokenList tokenlist;
        public static void init(TokenList tl)
        {
            tokenlist = tl;
            gui = tl.getGui();
        }
        public static void applyColorRules()
        {
            if (!gui.ist(Option.COLOR_SQL) || gui.ist(Option.NOFORMATWHOLESQL)) {return;};
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens()) // loop per token
            {
                var token = tokenlist.getNextAfterHasMore();
                applyColorRules(token);
            }
        }
        public static void applyColorRules(Token token)
        {
            // The default is set first, so a token leaving early still has a group.
            token.color.setColorGroup(TokenColorGroup.DEFAULT_04);
            if (token.roleToken.isInLineComment())
            {
                token.color.setColorGroup(TokenColorGroup.LINECOMMENT_03);
            }
            else if (token.roleToken.isInParaComment())
            {
                token.color.setColorGroup(TokenColorGroup.BLOCKCOMMENT_05);
            }
            else if (token.roleToken.isInLiteral())
            {
                token.color.setColorGroup(TokenColorGroup.GROUPLITERAL_07);
            }
            else if (token.roleToken.isInTokenGroupNotFirst() && !token.roleToken.isName())
            {
                // Copies the group the first token holds at this moment, so a multi-token group
                // shows one colour; names keep their own colour.
                token.color.setColorGroup(token.group.getFirstToken().color.getColorGroup());
            }
            else
            {
                // Tokens outside the format zone or in a frozen zone keep the default or comment
                // colour set above.
                if (token.roleToken.isNotInFormatZone() || token.roleToken.isInFrozenZone()){return;} // do nothing
                // The SP, DDL and SQL checks are separate ifs, so a later matching check overrides
                // an earlier one. If the later check matches nothing, the earlier colour stays.
                if (token.roleStmt.isInSP())
                {
                    applyColorSPToken(token);
                }
                if (token.roleStmt.isInDDL()) // according to token name or keyword
                {
                    applyColorDDLToken(token);
                }
                if (token.roleStmt.isInSQL()) // according to token name or keyword
                {
                    applyColorSqlToken(token);
                }
                // Bracket colours are set last and override any keyword colour.
                if (token.eq("("))
                {
                    token.color.setColorGroup((sbyte) ( token.getBracketLevel() % nbrBracketColors));
                }
                if (token.eq(")"))
                {
                    token.color.setColorGroup((sbyte) ( token.getBracketLevel() % nbrBracketColors));
                }
            }
        }
        private static void applyColorSPToken(Token token)
        {
            if (token.isAlso(KG.SP_HEADER))
            {
                token.color.setColorGroup(TokenColorGroup.MASTERKEYWORD_06);
            }
            else if (token.isAlso(KG.SP_STMT_STARTER))
            {
                token.color.setColorGroup(TokenColorGroup.RESERVEDWORD_02);
            }
            else if (token.isKeyword())
            {
                token.color.setColorGroup(TokenColorGroup.RESERVEDWORD_02);
            }
        }
        private static void applyColorDDLToken(Token token)
        {
            if (token.isAlso(KG.DDL_MASTER))
            {
                token.color.setColorGroup(TokenColorGroup.MASTERKEYWORD_06);
            }
            else if (token.isAlso(KG.DDL_STRUCTURE))
            {
                token.color.setColorGroup(TokenColorGroup.STRUCTUREKEYWORD_08);
            }
            else if (token.isKeyword())
            {
                token.color.setColorGroup(TokenColorGroup.RESERVEDWORD_02);
            }
        }
        private static void applyColorSqlToken(Token token)
        {
            // SQL master keywords and JOIN share the master colour. The parts of a CASE expression
            // get their own colour ahead of the generic keyword fallback.
            if (token.isAlso(KG.SQL_MASTER) || token.isAlso(KN.JOIN))
            {
                token.color.setColorGroup(TokenColorGroup.MASTERKEYWORD_06);
            }
            else if (token.eq(KG.SQL_STRUCTURE))
            {
                token.color.setColorGroup(TokenColorGroup.STRUCTUREKEYWORD_08);
            }
            else if (token.eq(KG.SQL_FUNCTION, KG.MY_SQL_FUNCTION))
            {
                token.color.setColorGroup(TokenColorGroup.RESERVEDWORD_02);
            }
            else if (token.isAlso(KN.CASE, KN.WHEN_CASE, KN.THEN_CASE, KN.ELSE_CASE, KN.END_CASE))
            {
                token.color.setColorGroup(TokenColorGroup.CASE_11);
            }
            else if (token.isKeyword())
            {
                token.color.setColorGroup(TokenColorGroup.RESERVEDWORD_02);
            }
        }
    }
}
