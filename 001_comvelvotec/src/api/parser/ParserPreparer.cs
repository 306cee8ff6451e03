/*
 * Prepares a list of SQL tokens for parsing. It marks each token's role (literal, comment, frozen
 * zone, square-bracket block, double-quoted name, delimiter) and merges tokens that form one unit.
 * init stores the token list and its options in static fields and builds shared regex matchers, so
 * it must run before anything else here. prepareTokenlistForParsing runs a fixed chain of passes:
 * comment delimiters and escapes are joined first, roles are then flagged from each token's
 * predecessor, and flagged spans are then folded into their start token. Every pass walks the
 * shared list from its start through resetLoopIndex, hasMoreTokens and getNextAfterHasMore.
 */
using com.velvotec.api.enums;
using com.velvotec.api.options;
using com.velvotec.api.parser.regex;
using com.velvotec.api.tokens;
using com.velvotec.api.tokens.token;
using System;
using System.Collections.Generic;

namespace com.velvotec.api.parser {
    /// <summary>
    /// Holds only static state and static methods. All passes work on the one token list and
    /// options object that the last init call stored.
    /// </summary>
    public class ParserPreparer {
        /// <summary>
        /// Options object taken from the token list in init. It answers both option switches (ist,
        /// istnot) and the active database dialect (DB values), and supplies configured strings
        /// such as the quote character and delimiters.
        /// </summary>
        private static OptionsApi gui;
        /// <summary>
        /// The list every pass reads and changes in place. Merged tokens are not removed; they are
        /// emptied with setToNull.
        /// </summary>
        private static TokenList tokenlist;

        /// <summary>
        /// Built once in init and reused. concatenateSpecialToken changes the concat mode of the
        /// last three before each use, so their mode depends on the last call.
        /// </summary>
        private static Regex rexConcatHostVar, rexSelectCount, rexSignedPositiveInteger, rexSignedNegativeInteger;


        /// <summary>
        /// Must be called before any other method, because every other method reads gui and
        /// tokenlist. Calling it again rebinds the class to another list and rebuilds the matchers.
        /// </summary>
        public static void init(TokenList tl)
        {

            tokenlist = tl;
            gui = tl.getGui();

            // Host-variable matcher. It is only tried on tokens whose text starts with ":", looks
            // at up to 8 tokens, and joins all adjacent tokens that fit the pattern. For example,
            // ":" followed by "v1" becomes ":v1".
            rexConcatHostVar = new Regex(KG.NONE, KN.UNDEF, ":[- 0-9a-zA-Z=]+")
                .setFirstStringToTest(":")
                .setNbrofTokensForMatching(8)
                .setActionFirstString(RegexFirstStringAction.STARTWITH)
                .setConcatMode(ConcatMode.ALL_ADJACENT_TOKENS);

            // Matches the three tokens "(", "*", ")", so COUNT(*) keeps "(*)" as one token.
            rexSelectCount = new Regex(KG.NONE, KN.UNDEF, "\\(\\*\\)")
                .setFirstStringToTest("(")
                .setNbrofTokensForMatching(3);

            // Matches a "+" followed by digits over two tokens, so "+" and "5" can become "+5".
            // The negative matcher below does the same for "-".
            rexSignedPositiveInteger = new Regex(KG.NONE, KN.UNDEF, "[+][0-9]+")
                .setFirstStringToTest("+")
                .setNbrofTokensForMatching(2);

            rexSignedNegativeInteger = new Regex(KG.NONE, KN.UNDEF, "[-][0-9]+")
                .setFirstStringToTest("-")
                .setNbrofTokensForMatching(2);
        }

        /// <summary>
        /// Removes one redundant outer bracket pair each time a ")" is directly followed by another
        /// ")" and the matching "(" is directly preceded by "(". Comment tokens are ignored as
        /// neighbours. The check needs each ")" to carry its bracket, which
        /// assignTokenToBracketAndCountCommasInBracket sets, so that pass must run first. For
        /// "((a))", at the first ")" the next token is ")" and the "(" before the inner "(" is "(",
        /// so the outer "(" and the last ")" are emptied.
        /// </summary>
        public static void removeUnnecessaryBrackets(params Skip[] skipValues)
        {
            if (gui.ist(Option.EDIT_REMOVEBRACKETS))
            {
                // When a pair has just been removed, the same ")" is examined again without
                // advancing. This lets a further enclosing pair around it be found in the next
                // step.
                bool flagRepeat = false;
                tokenlist.resetLoopIndex();
                // Gives tokenNext a value before the loop. It is replaced on the first pass,
                // because flagRepeat starts false.
                Token tokenNext = tokenlist.getZero().t0;
                while (tokenlist.hasMoreTokens())
                {
                    if (!flagRepeat)
                    {
                        tokenNext = tokenlist.getNextAfterHasMore(skipValues);
                    }
                    else
                    {
                        flagRepeat = false;
                    }
                    if (tokenNext.isNotEq(")"))
                    {
                        continue;
                    }
                    Token tokenAfterClosingBracket = tokenlist.getNextNoComment(tokenNext);
                    if (tokenAfterClosingBracket.eq(")"))
                    {
                        // The bracket assigned to a ")" is the one it closes, so its start token
                        // is the matching inner "(".
                        Token tokenInnerOpenBr = tokenNext.getBracket().getStartToken();
                        Token tokenBeforeInnerOpenBr = tokenlist.getLastNoComment(tokenInnerOpenBr);
                        if (tokenBeforeInnerOpenBr.eq("("))
                        {
                            Token tokenOpenBr = tokenBeforeInnerOpenBr;
                            Token tokenCloseBr = tokenAfterClosingBracket;
                            // The spacing that stood before the removed "(" is moved onto the
                            // inner "(" that follows it, so the visible gap does not change.
                            tokenInnerOpenBr.spa.setNbrOfBlanksMax(tokenOpenBr.spa.getTotalNbrOfBlanks());
                            tokenOpenBr.setToNull();
                            tokenCloseBr.setToNull();
                            // Keeps a count on the list of how many pairs were removed.
                            tokenlist.increaseNbrOfBracketsRemoved();
                            flagRepeat = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Links every token to the bracket that is current when it is reached, and counts commas
        /// per bracket. A "(" opens a new bracket before it is assigned, and a ")" is assigned
        /// before the bracket is closed, so both brackets of a pair belong to the same bracket
        /// object. Only tokens in the format zone count, so brackets and commas inside literals or
        /// comments do not open, close or count. For "f(a,b)", the bracket opened at "(" gets a
        /// comma count of 1, and "a", ",", "b" and ")" all point to it.
        /// </summary>
        public static void assignTokenToBracketAndCountCommasInBracket()
        {
            BracketList brl = tokenlist.getBracketlist();
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore();
                if (token.eqInFormatZoneIgnoreCase(new string[] { "(" }))
                {
                    brl.addBracket(token);
                }
                token.setBracket(brl.getNowBr());
                if (token.eqInFormatZoneIgnoreCase(new string[] { "," }))
                {
                    brl.getNowBr().incrementNbrCommas();
                }
                if (token.eqInFormatZoneIgnoreCase(new string[] { ")" }))
                {
                    brl.closeBracket();
                }
            }
            // Called once after the whole list is walked, whatever the bracket depth is at that
            // point.
            brl.finaliseBracketList();
        }

        /// <summary>
        /// The order of passes matters. Multi-character comment marks and escapes must already be
        /// single tokens when literals and comments are detected. Roles must be flagged before the
        /// merging passes, which fold only flagged spans. Delimiters are looked for last, on the
        /// merged tokens.
        /// </summary>
        public static void prepareTokenlistForParsing()
        {
            // Activate some role flags
            tokenlist.activateTokenRoleToken();
            tokenlist.activateTokenRoleSqlSp();

            // concatenate tokens
            concatenateCommentDelimiter();
            // Running this before literal detection turns an escaped quote into a token that no
            // longer equals the quote character, so it neither opens nor closes a literal.
            concatenateEscapedCharacters();
            // Frozen zones are marked first; the later identify passes test isInFormatZone and the
            // frozen flags set here.
            identifyInFrozenZone();

            identifyInLiteralOrComment();
            identifyInBlock();
            identifyInDoubleQuotes();
            // Runs after the role flags exist, because they decide which tokens qualify, and
            // before the merging passes fold tokens into their start token.
            addSpaceForInputSQLLinebreak();
            concatenateSpecialTokens();
            concatenateLiteral();
            concatenateBlock();
            concatenateDoubleQuotes();
            // Comes after the literal, block and quote merges, so "[dbo]", "." and "[tab]" are
            // already whole tokens when the dotted name is joined.
            concatenateQuotedIdentifier();

            identifyDelimiter();
        }

        /// <summary>
        /// Gives one blank to each qualifying token that began a new input line but has no blanks,
        /// so the input line break is kept as at least one space. Tokens in a frozen zone are left
        /// as they are. Inside literals, comments, blocks and quotes, only the start tokens
        /// qualify, because the inner tokens are later folded into them.
        /// </summary>
        private static void addSpaceForInputSQLLinebreak()
        {
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore();
                if (!token.roleToken.isInFrozenZone())
                {
                    if (token.roleToken.isInFormatZone() || token.roleToken.isStartComment() || token.roleToken.isStartDoubleQuotes() || token.roleToken.isStartBlock() || token.roleToken.isStartLiteral())
                    {
                        if (token.inp.getNbrOfLinebreaks() > 0 && token.spa.getTotalNbrOfBlanks() == 0)
                        {
                            token.spa.setNbrOfBlanks(1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Folds each square-bracket block flagged by identifyInBlock into its "[" token. For "[my
        /// col]", the tokens "my", "col" and "]" are appended to "[" and emptied, and "[" receives
        /// the end-of-block flag. The end token is appended with the WHSP_NONE_SQUARE_BRACKET
        /// option as the second argument; inner tokens always pass false.
        /// </summary>
        private static void concatenateBlock()
        {
            // The zero token is only a placeholder until the first block start is seen.
            Token tokenBlock = tokenlist.getZero().t0;
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore();
                if (!token.roleToken.isInBlock())
                {
                    continue;
                }
                if (token.roleToken.isStartBlock())
                {
                    tokenBlock = token;
                    continue;
                }
                if (token.roleToken.isEndBlock())
                {
                    tokenBlock.concat(token, gui.ist(Option.WHSP_NONE_SQUARE_BRACKET));
                    tokenBlock.roleToken.setEndBlock();
                }
                else
                {
                    tokenBlock.concat(token, false);
                }
                token.setToNull();
                // Clears the block flags of the emptied token, so later passes such as
                // concatenateQuotedIdentifier no longer treat it as part of a block.
                token.roleToken.resetInBlockFlags();
            }
        }

        private static void concatenateCommentDelimiter()
        {
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore();
                Token tokenNext = token.getNextNonEmpty();
                if (tokenNext.isAdjacent())
                {
                    if (token.eq("/") && tokenNext.eq("/") || token.eq("/") && tokenNext.eq("*") || token.eq("*") && tokenNext.eq("/"))
                    {
                        tokenlist.concat(token, 2, ConcatMode.FIX_TOKENNBR_WITHOUT_BLANKS);
                    }
                    // This is not an else branch, but a token equal to "/" or "*" can never also
                    // equal "-". So at most one of the two joins applies to a token.
                    if (token.eq("-") && tokenNext.eq("-"))
                    {
                        tokenlist.concatAllDashTokens(token);
                    }
                }
            }
        }

        /// <summary>
        /// Folds each double-quoted span flagged by determineIsInDoubleQuotes into its opening
        /// quote token, closing quote included. The opening token then gets the end flag, so the
        /// merged token counts as a complete quoted name. Unlike concatenateBlock, every token,
        /// including the closing one, is appended with false.
        /// </summary>
        private static void concatenateDoubleQuotes()
        {
            Token tokenBlock = tokenlist.getZero().t0;
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore();
                if (!token.roleToken.isInDoubleQuotes())
                {
                    continue;
                }
                if (token.roleToken.isStartDoubleQuotes())
                {
                    tokenBlock = token;
                    continue;
                }
                tokenBlock.concat(token, false);
                if (token.roleToken.isEndDoubleQuotes())
                {
                    tokenBlock.roleToken.setEndDoubleQuotes();
                }
                token.setToNull();
                token.roleToken.resetDoubleQuoteFlags();
            }
        }

        /// <summary>
        /// Joins escape sequences into one token. Three adjacent tokens (quote character,
        /// backslash, quote character) become one. When SRCE_USE_ESCAPECHARACTER is on, a backslash
        /// and the adjacent token after it become one. For example, "\" followed by "n" becomes
        /// "\n". The three-token form is tested first, so it wins when both fit.
        /// </summary>
        private static void concatenateEscapedCharacters()
        {
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore();
                Token tokenNext = token.getNextNonEmpty();
                Token tokenNextSecond = tokenlist.getNextNonEmpty(token, 2);
                if (tokenlist.areNextTokensAdjacent(token, 2) && token.eq(gui.get(Option.SRCE_QUOTECHAR)) && tokenNext.eq("\\") && tokenNextSecond.eq(gui.get(Option.SRCE_QUOTECHAR)))
                {
                    tokenlist.concat(token, 3, ConcatMode.FIX_TOKENNBR_WITHOUT_BLANKS);
                }
                else if (tokenlist.areNextTokensAdjacent(token, 1) && gui.ist(Option.SRCE_USE_ESCAPECHARACTER) && token.eq("\\"))
                {
                    tokenlist.concat(token, 2, ConcatMode.FIX_TOKENNBR_WITHOUT_BLANKS);
                }
                else
                {
                    // do nothing
                }
            }
        }

        /// <summary>
        /// Folds each literal flagged in identifyInLiteralOrComment into its start token and moves
        /// the end flag onto that start token. The literal start is remembered in tokenLiteral, so
        /// every token reached before the next start token is appended to it.
        /// </summary>
        private static void concatenateLiteral()
        {
            Token tokenLiteral = tokenlist.getZero().t0;
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore();
                if (!token.roleToken.isInLiteral())
                {
                    continue;
                }
                if (token.roleToken.isStartLiteral())
                {
                    tokenLiteral = token;
                    continue;
                }
                // START XML FORMATTED
                // add LF at start (to XML formatted tokens) to keep them indented
                if (token.roleToken.isInLiteral() && token.getBracket().isForXML() && token.inp.getNbrOfLinebreaks() > 0)
                {
                    token.roleToken.setStartLiteral();
                    tokenLiteral = token;
                    continue;
                }
                // END XML FORMATTED
                tokenLiteral.concat(token, false);
                if (token.roleToken.isEndLiteral())
                {
                    tokenLiteral.roleToken.setEndLiteral();
                }

                // Unlike the block and quote passes, the literal flags of emptied tokens are not
                // cleared here.
                token.setToNull();
            }
        }

        // identify pattern: Number + "," + Number
        public static void concatenateDecimaNumber()
        {
            if (gui.ist(Option.GEN_DECIMALPOINT_IS_COMMA))
            {
                tokenlist.resetLoopIndex();
                while (tokenlist.hasMoreTokens())
                {
                    Token token = tokenlist.getNextAfterHasMore();
                    if (token.roleToken.isNotInFormatZone())
                    {
                        continue;
                    }
                    if (token.roleStruct.isInStructure(KN.ORDER_BY, KN.GROUP_BY) || token.roleToken.isInTokenGroup())
                    {
                        continue;
                    }
                    if (token.isNumericComma())
                    {
                        Token tokenLast = token.getLastNonEmpty();
                        Token tokenNext = token.getNextNonEmpty();
                        tokenLast.concat(token, false).concat(tokenNext, false);
                        token.setToNull();
                        tokenNext.setToNull();
                    }
                }
            }
        }

        /// <summary>
        /// Flags every token that equals, ignoring case, one of the three configured delimiters
        /// DELIMITER1 to DELIMITER3. The walk passes Skip.NIFZ to getNextAfterHasMore.
        /// </summary>
        private static void identifyDelimiter()
        {
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore(Skip.NIFZ);
                if (token.eqIgnoreCase(gui.get(Option.DELIMITER1), gui.get(Option.DELIMITER2), gui.get(Option.DELIMITER3)))
                {
                    token.roleToken.setDelimiter(true);
                }
            }
        }

        /// <summary>
        /// Extends each token with the adjacent tokens after it for as long as checkConcat allows.
        /// Dotted and colon-joined names therefore become one token. For "[dbo]", ".", "[tab]": "."
        /// is joined because it starts with ".", and "[tab]" is joined because "[dbo]." ends with
        /// ".". The result is one token, "[dbo].[tab]".
        /// </summary>
        private static void concatenateQuotedIdentifier()
        {
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore();
                bool flag = false;
                while (!flag)
                {
                    Token tokenNext = token.getNextNonEmpty();
                    // Reaching the zero token means the end of the list, and the whole pass stops
                    // there.
                    if (tokenNext == tokenlist.getZero().t0)
                    {
                        return;
                    }
                    if (tokenNext.isAdjacent())
                    {
                        if (checkConcat(tokenNext, token))
                        {
                            // When an absorbed token was a block, quoted name or literal, its
                            // flags are cleared. If the receiving token had no such role, it is
                            // given start, in and end flags, so the merged token still counts as
                            // one complete span of that kind.
                            if (tokenNext.roleToken.isInBlock())
                            {
                                tokenNext.roleToken.resetInBlockFlags();
                                if (!token.roleToken.isInBlock())
                                {
                                    token.roleToken.setStartBlock();
                                    token.roleToken.setInBlock();
                                    token.roleToken.setEndBlock();
                                }
                            }
                            if (tokenNext.roleToken.isInDoubleQuotes())
                            {
                                tokenNext.roleToken.resetDoubleQuoteFlags();
                                if (!token.roleToken.isInDoubleQuotes())
                                {
                                    token.roleToken.setStartDoubleQuotes();
                                    token.roleToken.setInDoubleQuotes();
                                    token.roleToken.setEndDoubleQuotes();
                                }
                            }
                            if (tokenNext.roleToken.isInLiteral())
                            {
                                tokenNext.roleToken.resetInLiteralFlags();
                                if (!token.roleToken.isInLiteral())
                                {
                                    token.roleToken.setStartLiteral();
                                    token.roleToken.setInLiteral();
                                    token.roleToken.setEndLiteral();
                                }
                            }
                            token.concat(tokenNext, false);
                            tokenNext.setToNull();
                        }
                        else
                        {
                            flag = true;
                        }
                    }
                    else
                    {
                        flag = true;
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether the next adjacent token is glued onto the current one. It says yes when
        /// the next token starts with "." (except after ")"), when the current token ends with ".",
        /// when the next token starts with ":" under the Informix dialect, or when the current
        /// token ends with ":". So "t" followed by ".col" joins, but ")" followed by ".col" does
        /// not.
        /// </summary>
        private static bool checkConcat(Token nextToken, Token token)
        {
            if (nextToken.getText().StartsWith(".", StringComparison.Ordinal) && !token.eq(")"))
            {
                return true;
            }

            if (token.getText().EndsWith(".", StringComparison.Ordinal))
            {
                return true;
            }

            if (gui.ist(DB.INFORMIX) && nextToken.getText().StartsWith(":", StringComparison.Ordinal))
            {
                return true;
            }
            if (token.getText().EndsWith(":", StringComparison.Ordinal))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles one token. Stray tabs are turned into spacing, and then, for format-zone tokens
        /// only, the first rule that matches merges multi-token operators and literals. Most
        /// branches return after merging, so at most one of them applies per token. The PostgreSQL
        /// branch is the exception: after it, control goes on to the host-variable check.
        /// </summary>
        private static void concatenateSpecialToken(Token token)
        {
            Token tokenNext = token.getNextNonEmpty();
            // handling of tab in comment or literal
            if (!token.roleToken.isInLiteral() && !token.roleToken.isInComment() && !token.roleToken.isEndComment() && !token.roleToken.isInFrozenZone())
            {
                // Outside literals, comments and frozen zones, a tab token is dropped. It is
                // counted as one blank on the next token, and any line breaks it carried are added
                // to that token's input counts.
                if (token.eq("\t"))
                {
                    tokenNext.spa.addNbrOfBlanks(1);
                    tokenNext.inp.addNbrOfBlanksInputSQL(1);
                    tokenNext.inp.addNbrOfLinebreaksInputSQL(token.inp.getNbrOfLinebreaks());
                    token.setToNull();
                    return;
                }
            }
            if (token.roleToken.isNotInFormatZone())
            {
                return;
            }
            // getNextNonEmpty with a count and mode gives the text of this token and the next one,
            // and that text is looked up here. For example, "<" and ">" give "<>", and both tokens
            // are merged with their blanks.
            IList<string> list = new List<string> { "**", "!=", "<>", "()", "=*", "||", "=>", ">=", "<=", "<<", ">>", "->", ":=" };
            if (list.Contains(tokenlist.getNextNonEmpty(token, 2, ConcatMode.FIX_TOKENNBR_WITH_THEIRBLANKS)))
            {
                tokenlist.concat(token, 2, ConcatMode.FIX_TOKENNBR_WITH_THEIRBLANKS);
            }
            else
            {
                Token tokenTwoNext = tokenlist.getNextNonEmpty(token, 2);
                // ":=" was handled by the list above. "=:" is only merged when the token after the
                // pair is not adjacent, so "=" followed by a host variable such as ":v" is not
                // split apart.
                if (tokenlist.areNextAdjacentTokensEq(token, "=:") && tokenTwoNext.isNotAdjacent())
                {
                    tokenlist.concat(token, 2, ConcatMode.FIX_TOKENNBR_WITHOUT_BLANKS);
                    return;
                }
                if (tokenNext.isAdjacent())
                {
                    // Joins a qualifier ending in "." with an adjacent "*", so "t." and "*" become
                    // "t.*".
                    if (token.getText().EndsWith(".", StringComparison.Ordinal) && tokenNext.eq("*"))
                    {
                        tokenlist.concat(token, 2, ConcatMode.FIX_TOKENNBR_WITHOUT_BLANKS);
                        return;
                    }
                }
                Regex rex = rexSignedNegativeInteger;
                // The matchers are shared, so the match mode is set before each use. The merge
                // itself then uses FIX_TOKENNBR_WITHOUT_BLANKS with the matcher's token count.
                rex.setConcatMode(ConcatMode.FIX_TOKENNBR_WITH_THEIRBLANKS);
                if (rex.match(token) != null)
                {
                    tokenlist.concat(token, 2, ConcatMode.FIX_TOKENNBR_WITHOUT_BLANKS);
                    return;
                }
                rex = rexSignedPositiveInteger;
                rex.setConcatMode(ConcatMode.FIX_TOKENNBR_WITH_THEIRBLANKS);
                if (rex.match(token) != null)
                {
                    tokenlist.concat(token, 2, ConcatMode.FIX_TOKENNBR_WITHOUT_BLANKS);
                    return;
                }
                rex = rexSelectCount;
                rex.setConcatMode(ConcatMode.FIX_TOKENNBR_WITHOUT_BLANKS);
                if (rex.match(token) != null)
                {
                    tokenlist.concat(token, 3, ConcatMode.FIX_TOKENNBR_WITHOUT_BLANKS);
                    return;
                }
                // Oracle's "(+)" outer-join marker becomes one token. Its matcher is built anew on
                // every call, not in init.
                if (gui.ist(DB.ORACLE))
                {
                    rex = new Regex(KG.NONE, KN.UNDEF, "\\(\\+\\)")
                        .setFirstStringToTest("(")
                        .setNbrofTokensForMatching(3)
                        .setConcatMode(ConcatMode.FIX_TOKENNBR_WITHOUT_BLANKS);
                    if (rex.match(token) != null)
                    {
                        tokenlist.concat(token, 3, ConcatMode.FIX_TOKENNBR_WITHOUT_BLANKS);
                        return;
                    }
                }
                if (gui.ist(DB.POSTGRESQL))
                {
                    if (tokenNext.isAdjacent())
                    {
                        // Adjacent "<" "@" and "@" ">" become "<@" and "@>". There is no return,
                        // so the token is still tried against the host-variable matcher.
                        if (token.eq("<") && tokenNext.eq("@") || token.eq("@") && tokenNext.eq(">"))
                        {
                            tokenlist.concat(token, 2, ConcatMode.FIX_TOKENNBR_WITHOUT_BLANKS);
                        }
                    }
                }
                if (gui.ist(DB.MSACCESS))
                {
                    // Under MS Access, a "#" followed by three digit groups, each pair separated
                    // by one character, and a closing "#" is merged over up to 8 tokens. The match
                    // result decides how many tokens are merged.
                    rex = new Regex(KG.NONE, KN.UNDEF, "#[0-9]+.[0-9]+.[0-9]+#")
                        .setFirstStringToTest("#")
                        .setNbrofTokensForMatching(8)
                        .setActionFirstString(RegexFirstStringAction.STARTWITH)
                        .setConcatMode(ConcatMode.ALL_ADJACENT_TOKENS);
                    MatchResult r = rex.match(token);
                    if (r != null)
                    {
                        tokenlist.concat(token, r, ConcatMode.ALL_ADJACENT_TOKENS);
                        return;
                    }
                }
                // Last rule, tried for every dialect. A token starting with ":" and the adjacent
                // tokens that fit the host-variable pattern are merged, using the match result.
                MatchResult result = rexConcatHostVar.match(token);
                if (result != null)
                {
                    tokenlist.concat(token, result, ConcatMode.ALL_ADJACENT_TOKENS);
                }
            }
        }

        private static void concatenateSpecialTokens()
        {
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore();
                concatenateSpecialToken(token);
            }
        }

        private static void determineFrozenZoneForParaComment(Token token)
        {
            if (gui.istnot(Option.IND_PARACOMMENT) && gui.istnot(Option.LBB_BLOCKCOMMENT))
            {
                if (token.roleToken.isInParaComment())
                {
                    token.roleToken.setInFrozenZone();
                }
                if (token.roleToken.isEndParaComment())
                {
                    token.roleToken.setEndFrozenZone();
                }
                if (token.roleToken.isStartParaComment())
                {
                    token.roleToken.setInFrozenZone();
                    token.roleToken.setStartFrozenZone();
                }
                if (token.isLastToken())
                {
                    token.roleToken.setEndFrozenZone();
                }
            }
        }

        /// <summary>
        /// Only active with NOFORMATBETWEEN. A zone starts at a "--" token directly followed by the
        /// NOFORMATSTART text; that "--" token is itself frozen. Each later token inherits the
        /// frozen flag from the previous one while that one has not ended the zone. The zone ends
        /// at the NOFORMATEND text, but only when the token before it is "--".
        /// </summary>
        private static void determineFrozenZoneNoFormat(Token token)
        {
            if (!gui.ist(Option.NOFORMATBETWEEN))
            {
                return;
            }
            Token tokenLast = token.getLastNonEmpty();
            Token tokenNext = token.getNextNonEmpty();
            if (tokenLast.roleToken.isInFrozenZone() && !tokenLast.roleToken.isEndFrozenZone())
            {
                token.roleToken.setInFrozenZone();
                if (token.eq(gui.get(Option.NOFORMATEND)))
                {
                    if (tokenLast.eq("--"))
                    {
                        token.roleToken.setEndFrozenZone();
                    }
                }
            }
            if (token.roleToken.isInFormatZone())
            {
                if (token.eq("--") && tokenNext.eq(gui.get(Option.NOFORMATSTART)))
                {
                    token.roleToken.setInFrozenZone();
                    token.roleToken.setStartFrozenZone();
                }
            }
            // Closes a zone still open at the end of the list, so no frozen zone is left without
            // an end token.
            if (token.isLastToken() && token.roleToken.isInFrozenZone())
            {
                token.roleToken.setEndFrozenZone();
            }
        }

        /// <summary>
        /// Only acts for SQL Server, MS Access and Snowflake, and ignores tokens in literals or
        /// comments. blockCnt is the nesting depth, passed in and returned so it carries from token
        /// to token. Tracing "[", "a", "[", "b", "]", "c", "]" gives the depths 1, 1, 2, 2, 1, 1,
        /// 0, and the final "]" ends the block. When the dialect does not match, the depth is
        /// returned unchanged.
        /// </summary>
        private static int determineIsInBlock(int pBlockCnt, Token token)
        {
            Token tokenLast = token.getLastNonEmpty();
            int blockCnt = pBlockCnt;
            if (gui.istnot(DB.SQLSERVER) && gui.istnot(DB.MSACCESS) && gui.istnot(DB.SNOWFLAKE))
            {
                return blockCnt;
            }
            if (token.roleToken.isInLiteral() || token.roleToken.isInComment())
            {
                return blockCnt;
            }
            if (tokenLast.roleToken.isInBlock() && !tokenLast.roleToken.isEndBlock())
            {
                token.roleToken.setInBlock();
                if (token.eq("["))
                {
                    blockCnt++;
                }
                if (token.eq("]"))
                {
                    blockCnt--;
                    if (blockCnt == 0)
                    {
                        token.roleToken.setEndBlock();
                    }
                }
            }
            // Checked after the continuation step, so a "[" directly after a finished block starts
            // a new block with depth 1.
            if (!token.roleToken.isInBlock())
            {
                if (token.eq("["))
                {
                    blockCnt = 1;
                    token.roleToken.setStartBlock();
                }
            }
            if (token.roleToken.isInBlock())
            {
                if (token.isLastToken())
                {
                    token.roleToken.setEndBlock();
                }
            }
            return blockCnt;
        }

        private static void parseEndComment(Token token)
        {
            Token tokenLast = token.getLastNonEmpty();
            Token tokenNext = token.getNextNonEmpty();
            if (tokenLast.roleToken.isInComment() && !tokenLast.roleToken.isEndComment())
            {
                if (token.roleToken.isInLineComment() && tokenNext.inp.getNbrOfLinebreaks() > 0)
                {
                    token.roleToken.setEndLineComment();
                }
                if (token.roleToken.isInParaComment() && token.eq("*/"))
                {
                    token.roleToken.setEndParaComment(true);
                }
                if (token.isLastToken())
                {
                    token.roleToken.setEndLineComment();
                    token.roleToken.setEndParaComment(true);
                }
            }
        }

        private static void parseStartComment(Token token)
        {
            if (token.getText().StartsWith("--", StringComparison.Ordinal) || token.eq("//") || gui.ist(DB.MYSQL) && token.getText().StartsWith("#", StringComparison.Ordinal) || gui.ist(DB.ORACLE) && token.inp.getNbrOfLinebreaks() > 0 && token.eqLc("rem", "remark", "prompt", "pro", "pause"))
            {
                token.roleToken.setStartLineComment();
            }
            if (token.eq("/*"))
            {
                token.roleToken.setStartParaComment(true);
            }
            Token tokenNext = token.getNextNonEmpty();
            if (token.roleToken.isInLineComment() && tokenNext.inp.getNbrOfLinebreaks() > 0)
            {
                token.roleToken.setEndLineComment();
            }
            if (token.roleToken.isStartLineComment())
            {
                if (tokenNext.inp.getNbrOfLinebreaks() > 0)
                {
                    token.roleToken.setEndLineComment();
                }
            }
        }

        /// <summary>
        /// Quoted-name detection. Inside an open span, a '"' or a backtick closes it. Outside any
        /// span, either one opens a span. With SRCE_USE_ESCAPECHARACTER on, the joined token '\"'
        /// also opens or closes a span, and its text is rewritten to '"'. The last token of the
        /// list closes a span that is still open.
        /// </summary>
        private static void determineIsInDoubleQuotes(Token token)
        {
            Token tokenLast = token.getLastNonEmpty();
            if (tokenLast.roleToken.isInDoubleQuotes() && !tokenLast.roleToken.isEndDoubleQuotes())
            {
                token.roleToken.setInDoubleQuotes();
                if (token.eq("\"") || token.eq("`"))
                {
                    token.roleToken.setEndDoubleQuotes();
                }
                if (token.eq("\\\"") && gui.ist(Option.SRCE_USE_ESCAPECHARACTER))
                {
                    token.roleToken.setEndDoubleQuotes();
                    token.setText("\"");
                }
            }
            // Checked after the closing step. A closing quote is already flagged as in a span
            // here, so it does not open a new one.
            if (!token.roleToken.isInDoubleQuotes())
            {
                if (token.eq("\"") || token.eq("`"))
                {
                    token.roleToken.setStartDoubleQuotes();
                }
                if (token.eq("\\\"") && gui.ist(Option.SRCE_USE_ESCAPECHARACTER))
                {
                    token.roleToken.setStartDoubleQuotes();
                    token.setText("\"");
                }
            }
            if (token.roleToken.isInDoubleQuotes())
            {
                if (token.isLastToken())
                {
                    token.roleToken.setEndDoubleQuotes();
                }
            }
        }

        // Oracle SQl quotes examples:
        // q'Joe's car was blue'
        // q'"Joe's car" was blue'
        // q'{Joe's car} was blue'
        // q'[Joe's car was] 5" tall'
        // q'<Joe's "car" was > blue'
        //
        // rules:
        //      'q' is CASE SENSITIVE
        //      <quote> is either: (<left quote> <content>* <right quote>) or (<content>* <left quote> <content>* <right quote>*) or (<quote> <content>* <quote>)

        //left quote = {, (, [
        //right quote = }, ), ]
        //content = any SQL token(s) except both quotes (but allows other brackets too)
        //le = any length
        //quote = any single character
        //SQL token = can include newlines etc.

        private static void concatDoubleLiteralOracle(Token token)
        {
            if (!token.eq(gui.get(Option.SRCE_QUOTECHAR)))
            {
                return;
            }
            if (token.now.getLiteralStart() != null)
            {
                return;
            }
            Token tokenNext = token.getNextNonEmpty();
            if (tokenNext.eqIgnoreCase(gui.get(Option.SRCE_QUOTECHAR)) && tokenNext.isAdjacent())
            {
                token.setText(token.getText() + tokenNext.getText());
                tokenNext.setToNull();
            }
            else
            {
                token.roleToken.setEndLiteral();
            }
        }

        /// <summary>
        /// Acts only on tokens already flagged as in a literal. In non-Oracle dialects, two
        /// adjacent quote characters are merged into one token. The following parseEndLiteral
        /// compares with the single quote character, so the merged pair does not end the literal.
        /// For "'it''s'", the middle "'" and "'" become "''", and only the final "'" closes.
        /// </summary>
        private static void concatDoubleLiteral(Token token)
        {
            Token tokenNext = token.getNextNonEmpty();
            if (!token.roleToken.isInLiteral())
            {
                return;
            }
            if (gui.ist(DB.ORACLE))
            {
                concatDoubleLiteralOracle(token);
            }
            else
            {
                if (token.eq(gui.get(Option.SRCE_QUOTECHAR)) && tokenNext.eq(gui.get(Option.SRCE_QUOTECHAR)) && tokenNext.isAdjacent())
                {
                    token.setText(token.getText() + tokenNext.getText());
                    tokenNext.setToNull();
                }
            }
        }

        /// <summary>
        /// Ends a literal at the last token of the list, or else at the quote character. Oracle
        /// q-quotes, which need their closing delimiter, are left to parseEndLiteralOracle.
        /// </summary>
        private static void parseEndLiteral(Token token)
        {
            if (!token.roleToken.isInLiteral())
            {
                return;
            }
            if (token.isLastToken())
            {
                token.roleToken.setEndLiteral();
                return;
            }
            if (gui.ist(DB.ORACLE))
            {
                parseEndLiteralOracle(token);
            }
            else
            {
                if (token.eq(gui.get(Option.SRCE_QUOTECHAR)))
                {
                    token.roleToken.setEndLiteral();
                }
            }
        }

        /// <summary>
        /// A quote ends a plain Oracle literal at once. When a q-quote delimiter is active, the
        /// quote ends the literal only if the previous token's text ends with the closing
        /// delimiter, and never directly after the start token. The delimiters are then cleared, so
        /// the next tokens, which copy them from their predecessor, no longer carry them. For
        /// q'{a}', the start becomes "'{", the next token "a}", and the following "'" ends the
        /// literal because "a}" ends with "}".
        /// </summary>
        private static void parseEndLiteralOracle(Token token)
        {
            Token tokenLast = token.getLastNonEmpty();
            if (!token.eq(gui.get(Option.SRCE_QUOTECHAR)))
            {
                return;
            }
            if (token.now.getLiteralStart() == null)
            {
                token.roleToken.setEndLiteral();
            }
            else
            {
                if (tokenLast.roleToken.isStartLiteral())
                {
                    return;
                }
                if (tokenLast.getText().EndsWith(token.now.getLiteralEnd(), StringComparison.Ordinal))
                {
                    token.roleToken.setEndLiteral();
                    token.now.setLiteralStart(null);
                    token.now.setLiteralEnd(null);
                }
            }
        }

        /// <summary>
        /// Every quote character outside a literal starts one. When it comes right after a "q"
        /// token and is adjacent on both sides, the first character of the next token becomes the
        /// opening delimiter. "{", "(", "[" and "&lt;" are closed by their mirror, and any other
        /// character by itself. That character is moved from the next token onto the quote token,
        /// and the next token is emptied if nothing is left.
        /// </summary>
        private static void parseStartLiteralOracle(Token token)
        {
            if (token.eq(gui.get(Option.SRCE_QUOTECHAR)))
            {
                Token tokenNext = token.getNextNonEmpty();
                Token tokenLast = token.getLastNonEmpty();
                token.roleToken.setStartLiteral();
                if (tokenLast.eqLc("q") && token.isAdjacent() && tokenNext.isAdjacent() && tokenNext.getText().Length > 0)
                {
                    token.now.setLiteralStart(tokenNext.getText().Substring(0, 1));
                    switch (token.now.getLiteralStart())
                    {
                        case ("{"):
                            token.now.setLiteralEnd("}");
                            break;
                        case ("("):
                            token.now.setLiteralEnd(")");
                            break;
                        case ("["):
                            token.now.setLiteralEnd("]");
                            break;
                        case ("<"):
                            token.now.setLiteralEnd(">");
                            break;
                        default:
                            token.now.setLiteralEnd(token.now.getLiteralStart());
                            break;
                    }
                    token.setText(token.getText() + tokenNext.getText().Substring(0, 1));
                    if (tokenNext.getText().Length > 1)
                    {
                        tokenNext.setText(tokenNext.getText().Substring(1));
                    }
                    else
                    {
                        tokenNext.setToNull();
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as parseStartLiteralOracle: a quote starts a literal, and after an adjacent
        /// "q" the next character is taken as the opening delimiter and its closing counterpart is
        /// stored.
        /// </summary>
        static void parseStartLiteralPostgreSQL(Token token)
        {
            if (token.eq(gui.get(Option.SRCE_QUOTECHAR)))
            {
                Token tokenNext = token.getNextNonEmpty();
                Token tokenLast = token.getLastNonEmpty();
                token.roleToken.setStartLiteral();
                if (tokenLast.eqLc("q") && token.isAdjacent() && tokenNext.isAdjacent() && tokenNext.getText().Length > 0)
                {
                    token.now.setLiteralStart(tokenNext.getText().Substring(0, 1));
                    switch (token.now.getLiteralStart())
                    {
                        case ("{"):
                            token.now.setLiteralEnd("}");
                            break;
                        case ("("):
                            token.now.setLiteralEnd(")");
                            break;
                        case ("["):
                            token.now.setLiteralEnd("]");
                            break;
                        case ("<"):
                            token.now.setLiteralEnd(">");
                            break;
                        default:
                            token.now.setLiteralEnd(token.now.getLiteralStart());
                            break;
                    }
                    token.setText(token.getText() + tokenNext.getText().Substring(0, 1));
                    if (tokenNext.getText().Length > 1)
                    {
                        tokenNext.setText(tokenNext.getText().Substring(1));
                    }
                    else
                    {
                        tokenNext.setToNull();
                    }
                }
            }
        }

        /// <summary>
        /// Skips tokens already in a literal. Under Oracle, q-quote detection is used; otherwise
        /// only the quote character starts a literal.
        /// </summary>
        private static void parseStartLiteral(Token token)
        {
            if (token.roleToken.isInLiteral())
            {
                return;
            }
            if (gui.ist(DB.ORACLE))
            {
                parseStartLiteralOracle(token);
            }
            else
            {
                if (token.eq(gui.get(Option.SRCE_QUOTECHAR)))
                {
                    token.roleToken.setStartLiteral();
                }
            }
        }

        /// <summary>
        /// Sets every comment token to print unless EDIT_DEL_COMMENT is on, and hides them all when
        /// it is on.
        /// </summary>
        public static void suppressComment()
        {
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore();
                if (token.roleToken.isInComment())
                {
                    token.setPrintToken(!gui.ist(Option.EDIT_DEL_COMMENT));
                }
            }
        }

        // -- comments need to be mapped to /* */ comments and this replaced tokenlist need to be formatted
        public static void replaceLineComment()
        {
            if (gui.ist(Option.EDIT_DEL_COMMENT))
            {
                return;
            }
            if (!gui.ist(Option.EDIT_REPL_COMMENT))
            {
                return;
            }
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore();
                if (!token.roleToken.isInLineComment())
                {
                    continue;
                }
                if (token.isFirstToken())
                {
                    continue;
                }
                if (token.roleToken.isStartLineComment())
                {
                    token.getTokenlist().setLineCommentReplaced(true);
                    token.setText("/*" + token.getText());
                }
                if (token.roleToken.isEndLineComment() && token.getTokenlist().isLineCommentReplaced())
                {
                    token.setText(token.getText() + "*/");
                    token.getTokenlist().setLineCommentReplaced(false);
                }
            }
        }

        // /* */ comments need to be mapped to -- comments and this replaced tokenlist need to be formatted
        public static void replaceParaComment()
        {
            if (gui.ist(Option.EDIT_DEL_COMMENT))
            {
                return;
            }
            if (!gui.ist(Option.EDIT_REPL_PARACOMMENT))
            {
                return;
            }
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore();
                if (!token.roleToken.isInParaComment())
                {
                    continue;
                }
                if (token.inp.getNbrOfLinebreaks() <= 0)
                {
                    continue;
                }
                if (token.isFirstToken())
                {
                    continue;
                }
                token.setText("--" + token.getText());
            }
        }

        /// <summary>
        /// A token is tested when it is in the format zone or when its predecessor is frozen. This
        /// way an open zone keeps spreading to each following token until it is ended.
        /// </summary>
        private static void identifyInFrozenZone()
        {
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore();
                if (token.roleToken.isInFormatZone() || token.getLastNonEmpty().roleToken.isInFrozenZone())
                {
                    determineFrozenZoneNoFormat(token);
                }
            }
        }

        /// <summary>
        /// Carries literal and comment state forward one token at a time, using the previous
        /// token's flags. A token after a literal start or inner token is marked as in the literal;
        /// otherwise it is checked for a line comment and then for a block comment. Only a token
        /// outside all of these can start a literal, and it can start a comment only in the format
        /// zone. Under Oracle, the q-quote delimiters are copied from the previous token first, so
        /// each token sees the delimiters of the literal it belongs to.
        /// </summary>
        private static void identifyInLiteralOrComment()
        {
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore();
                Token tokenLast = token.getLastNonEmpty();
                // for literals of type: q'{xxx}' need to remember the literalStart character {
                if (gui.ist(DB.ORACLE))
                {
                    token.now.setLiteralStart(tokenLast.now.getLiteralStart());
                    token.now.setLiteralEnd(tokenLast.now.getLiteralEnd());
                }

                if (tokenLast.roleToken.isStartOrInLiteral())
                {
                    token.roleToken.setInLiteral();
                    // The doubled-quote merge runs before the end check; see concatDoubleLiteral.
                    concatDoubleLiteral(token);
                    parseEndLiteral(token);
                }
                else if (tokenLast.roleToken.isStartOrInLineComment())
                {
                    token.roleToken.setInLineComment();
                    parseEndComment(token);
                }
                else if (tokenLast.roleToken.isStartOrInParaComment())
                {
                    token.roleToken.setInParaComment(true);
                    parseEndComment(token);
                    determineFrozenZoneForParaComment(token);
                }
                else
                {
                    parseStartLiteral(token);
                    if (token.roleToken.isInFormatZone())
                    {
                        parseStartComment(token);
                    }
                }
            }
        }

        /// <summary>
        /// blockCnt is kept across the whole walk and threaded through determineIsInBlock, so
        /// nesting depth survives from one token to the next. Tokens outside the format zone are
        /// only examined while a block from the previous token is still open.
        /// </summary>
        private static void identifyInBlock()
        {
            int blockCnt = 0;
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore();
                if (token.roleToken.isInFormatZone() || token.getLastNonEmpty().roleToken.isInBlock())
                {
                    blockCnt = determineIsInBlock(blockCnt, token);
                }
            }
        }

        /// <summary>
        /// Same gating as identifyInBlock: format-zone tokens, or tokens following an open quoted
        /// span, are passed to determineIsInDoubleQuotes.
        /// </summary>
        private static void identifyInDoubleQuotes()
        {
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                Token token = tokenlist.getNextAfterHasMore();
                if (token.roleToken.isInFormatZone() || token.getLastNonEmpty().roleToken.isInDoubleQuotes())
                {
                    determineIsInDoubleQuotes(token);
                }
            }
        }

        /// <summary>
        /// Private, so the static-only class is never instantiated.
        /// </summary>
        private ParserPreparer()
        {
        }
    }
}
