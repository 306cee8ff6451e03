/*
 * Rewrites token text for letter case and for escaping. For case, a statement-wide upper or lower
 * setting wins inside the format zone; otherwise keywords follow the keyword setting and all other
 * tokens follow the non-keyword setting, which includes camel case. init must be called before the
 * parameterless overload, because the options and the token list are held in static fields.
 * applyEscapeCharRules is called per token and handles double quotes, single quotes in literals,
 * and host variables.
 */
using System;

using com.velvotec.api.enums;
using com.velvotec.api.enums.gui;
using com.velvotec.api.tokens.token;
using com.velvotec.api.options;
using com.velvotec.utilities.java;
using com.velvotec.api.tokens;

namespace com.velvotec.api.beautifier
{
    public class RulesCase
    {
        private RulesCase()
        {
        }
        private static OptionsApi gui;
        private static TokenList tokenlist;
        public static void init(TokenList tl)
        {
            tokenlist = tl;
            gui = tl.getGui();
        }
        
        public static void applyGuiLowerUpperCase(Token token)
        {
            // Tokens outside the format zone keep their text unchanged.
            if (!token.roleToken.isInFormatZone()) {} // do nothing
            else if (gui.ist(CaseStatement.UPPER)) // statement first = all upper
            {
                token.setTextUpperCase();
            }
            else if (gui.ist(CaseStatement.LOWER)) // statement first = all lower
            {
                token.setTextLowerCase();
            }
            else if (token.isKeyword()) // keyword = first, element = second setting
            {
                if (gui.ist(CaseKeyword.UPPER))
                {
                    token.setTextUpperCase();
                }
                if (gui.ist(CaseKeyword.LOWER))
                {
                    token.setTextLowerCase();
                }
            }
            else // element
            {
                if (gui.ist(CaseNonKeyword.UPPER))
                {
                    token.setTextUpperCase();
                }
                if (gui.ist(CaseNonKeyword.LOWER))
                {
                    token.setTextLowerCase();
                }
                if (gui.ist(CaseNonKeyword.CAMEL))
                {
                    // Each piece gets an upper-case first letter and a lower-case rest, so a piece
                    // "cUSTOMER" becomes "Customer"; empty pieces are dropped.
                    var st = new StringTokenizerUtil(token.getText(), "\" . _", true); // delimiters: quote, blank, dot, underscore
                    string camel = "";
                    while (st.hasMoreTokens())
                    {
                        string t = st.nextToken();
                        if (t.Length > 0)
                        {
                            camel += t.Substring(0, 1).ToUpper() + t.Substring(1).ToLower();
                        }
                    }
                    token.setText(camel);
                }
            }
        }
        
        public static void applyEscapeCharRules(Token token)
        {
            // The token that closes a quoted name holds the whole name by now; its quotes are
            // doubled for VB style, backslash-escaped otherwise, and left unchanged for plain SQL.
            if (token.roleToken.isInDoubleQuotes() && token.roleToken.isEndDoubleQuotes()) 
            // double quotes in a string VB/C the end character
            {
                if(gui.ist(FormatLanguage.VBSTRING5))
                {
                    token.replaceCharsInText("\"", "\"\""); // VB-Style
                }
                else if(!gui.ist(FormatLanguage.SQL))
                {
                    token.replaceCharsInText("\"", "\\\""); // c-style
                }
            }
            // Single quotes inside literals are doubled, and the token list counts each literal
            // changed this way.
            if (gui.ist(Option.EDIT_REPL_SINGLEQUOTE) && token.roleToken.isInLiteral()) 
            { 
                token.replaceCharsInText("'", "''"); 
                token.getTokenlist().increaseNbrOfLiteralsReplaced();
            }
            if (gui.ist(Option.EDIT_REPL_HOSTVARIABLE)) // Replace : with ?
            {
                if (!token.roleToken.isInComment()) // ignore comments
                {
                    if (token.getText().StartsWith(":", StringComparison.Ordinal))
                    {
                        token.getTokenlist().increaseNbrOfHostVariableReplaced();
                        if (gui.ist(Option.COMMENTHOSTVARIABLE))
                        {
                            token.setText("? /* " + token.getText() + " */");
                        }
                        else
                        {
                            token.setText("?");
                        }
                    }
                }
            }
        }

        public static void applyGuiLowerUpperCase()
        {
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens()) // loop per token
            {
                // Tokens are skipped according to the given Skip values, including tokens in
                // frozen zones.
                var token = tokenlist.getNextAfterHasMore(Skip.NIFZ, Skip.IS_IN_FROZEN_ZONE);
                applyGuiLowerUpperCase(token);
            }
        }
    }
}
