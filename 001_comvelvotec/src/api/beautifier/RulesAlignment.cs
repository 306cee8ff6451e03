/*
 * Aligns tokens vertically across lines in two phases. First, each token outside a frozen zone may
 * be tagged with an alignment group, depending on the enabled options and the token's statement
 * role. Then blanks are added until tokens with the same alignment key and bracket level sit in
 * the same column as the matching token in earlier lines. The static fields hold the token list,
 * its lines and its options for the current run. Every alignGroup method skips a token whose group
 * is already set, so the order of calls in assignToken2AlignGroup decides which group a token
 * gets. Alignment reruns full passes while shifting earlier lines disturbs other aligned tokens,
 * up to a cap.
 */
using System;

using com.velvotec.utilities.java;
using com.velvotec.api.tokens.token;
using com.velvotec.api.options;
using com.velvotec.api.tokens;
using com.velvotec.api.enums;

namespace com.velvotec.api.beautifier
{
	public class RulesAlignment
	{
		private RulesAlignment()
		{
		}
		/// <summary>
		/// Shared by every method here; only init sets them, so each call to align replaces the
		/// state left by the previous token list.
		/// </summary>
		private static OptionsApi gui;
		private static LineList lineList;
		private static TokenList tokenlist;
		private static void init(TokenList tl)
		{
			tokenlist = tl;
			gui = tokenlist.getGui();
			lineList = tokenlist.getLinelist();
		}		

// ALIGNMENT = 1ST PHASE
// APPLY RULES TO EACH TOKEN RELATING TO TOKEN ALIGNMENT
		public static void align(TokenList tl)
		{
			// init must run first because every later step reads the static fields; groups are
			// assigned before any blanks are computed.
			init(tl);
			tokenlist.activateTokenAlign();
			assignToken2AlignGroup();
			applyAlignmentRules();
		}

		/// <summary>
		/// Tokens are visited line by line; comment tokens can only become line-comment groups.
		/// Call order sets priority: "=:" outside SQL appears in both the SPEQUAL and SPOPERATOR
		/// lists, but SPEqual runs first, so it gets SPEQUAL when SP_ALI_EQUAL is on and SPOPERATOR
		/// only otherwise.
		/// </summary>
		private static void assignToken2AlignGroup()
		{
			foreach (var line in lineList.getListOfLines())
			{
				foreach (var token in line.getLineTokenList())
				{
					if (token.roleToken.isInFrozenZone()) {} // ignore frozen zone
					else if (!token.roleToken.isInComment())
					{
// LOOP BY TOKEN
// - FOR SQL-TOKENS USED TO ALIGN SQL EQUAL SIGNS - 						
						alignGroupSQLEqual(token);
// - FOR SP-TOKENS USED TO ALIGN SP EQUAL SIGNS - 
						alignGroupSPEqual(token);
// - AS TOKENS - 
						alignGroupAS(token);
// - ALIGN DECLARATION TOKENS - 
						alignGroupDeclar(token);
// - ALIGN +-*/ TOKENS - 
						alignGroupSPOperators(token);	
// - ALIGN := => ASSIGNMENT SIGNS - 
						alignGroupSPAssocOperator(token);						
// - ALIGN := OPERATORS - 
						alignGroupSPOperator(token);
// - ALIGN XMLPATH PATH - 
						alignGroupXMLPath(token);
// - ALIGN XMLPATH Concats - 
						alignGroupConcats(token);
// - ALIGN JOIN ON - 
						alignGroupJoinOn(token);
// - ALIGN COMMAS - 
						alignGroupCommas(token);
					}
					else
					{
// LOOP BY TOKEN
// - LINE COMMENTS - 						
						alignGroupLineComments(token);
					}
				}
			}
		}

////////////////
// SET THE ALIGNMENT GROUP

		private static void alignGroupConcats( Token token)
		{
			if (token.ali.isAgAlreadySet()){}
			else if (token.isAlso(KN.CONCAT) 
				&& gui.ist(Option.ALI_CONCAT) && gui.ist(Option.LBA_CONCAT))
			{
				token.ali.setAG(AlignmentGroup.CONCATS);
			}
		}

		private static void alignGroupJoinOn(Token token)
		{
			if (token.ali.isAgAlreadySet()){}
			else
			{
				// JOIN ON is grouped unless LBB_JOIN_ON is set.
				if (token.isAlso(KN.JOIN_ON) && !gui.ist(Option.LBB_JOIN_ON))
				{
					token.ali.setAG(AlignmentGroup.JOINON);
				}
				// An AND/OR inside a join condition joins the JOINON group so it lines up with ON,
				// but only when ALI_JOINON_AND_TO_ON is on and neither LBB_JOIN_ON nor LBA_JOIN_ON
				// is set.
				if (token.isAlso(KN.JOIN_ON_ANDOR))
				{
					if (token.isAlso(KN.AND_OR_STRUCT))
					{
						if (gui.ist(Option.ALI_JOINON_AND_TO_ON) && gui.istnot(Option.LBB_JOIN_ON) && gui.istnot(Option.LBA_JOIN_ON))
						{
								token.ali.setAG(AlignmentGroup.JOINON);
						}
					}
				}
			}
		}

		private static void alignGroupCommas(Token token)
		{
		    // The comma counter of the token's bracket restarts at "(" and at every token that
		    // begins a new line, so the counter holds commas since the start of the current line
		    // within that bracket.
		    if (token.eq("(") || token.lbr.getNbrOfLinebreaksBeforeT() > 0)
			{
				token.getBracket().setNowNbrCommas(0);
			}
			if (token.ali.isAgAlreadySet()){}
			else if (!token.eq(","))
			{
			}
			else if (token.lbr.getNbrOfLinebreaksBeforeT() > 0) {}
			else
			{
				var brOwn = token.getBracket();				
				if (brOwn.isSurroundsFunctionList())
				{
					var funcName = brOwn.getStartToken().getLastNoBracketNoComment(); // without comments
// ignore functions whose comma alignment is switched off
					if ((funcName.isAlso(KN.MY_SQLFUNCTION_GROUP1) && !gui.ist(Option.ALI_COMMA_FUNCTIONLIST)) ||
						(funcName.isAlso(KN.MY_SQLFUNCTION_GROUP2) && !gui.ist(Option.ALI_COMMA_FUNCTIONLIST2)) ||
						(funcName.isAlso(KN.MY_SQLFUNCTION_GROUP3) && !gui.ist(Option.ALI_COMMA_FUNCTIONLIST3)))
					{return; }
					// Counted only after the option check, so commas of function groups with
					// alignment switched off never advance the counter.
					brOwn.increaseNowNbrCommas();
					// The index joins commas-per-line and the running comma number; values 3 and 2
					// give "3|2".
					token.ali.setIndex(Convert.ToString(token.now.getCommasPerLine()) + "|" + Convert.ToString(brOwn.getNowNbrCommas()));
					token.ali.setAG(AlignmentGroup.COMMAS_FUNC);
				}
				else if (gui.ist(Option.ALI_COMMA )
				        && token.commaInBracketCanGetLinebreak())
				{
					// Commas outside function lists are grouped only when ALI_COMMA is on and the
					// comma may receive a line break.
					token.ali.setAG(AlignmentGroup.COMMAS_LIST);
					token.ali.setIndex(token.now.getCommasPerLine());
				}
			}
		}

		private static void alignGroupAS(Token token)
		{
		    // AS alignment needs ALI_AS, a token in SQL outside a small SQL or CASE, and commas
		    // that break lines before or after.
		    if (token.ali.isAgAlreadySet()){}
			else if (!gui.ist(Option.ALI_AS)){}
			else if (token.roleStmt.isInSmallSQLorCASE())
			{
			}
			else if (!token.roleStmt.isInSQL())
			{
				// noop
			}
			else if (!(gui.ist(Option.LBA_COMMA) || gui.ist(Option.LBB_COMMA)))	
			{ 
			} 
			else 
			{
				var t1 = token.getLastNonEmpty();
				/* get token before the open bracket of function() */
				var firstTokenBEBR = tokenlist.getFirstNoCommentBeforeBracket(token);				
				// An "as" in a WITH CTE, or inside a cast(...) call, is not aligned.
				if (token.eqLc("as")) 
				{
					if (token.getSQL().getMasterKeyword().eq(KN.WITH_CTE)) {return;}
					
					if (firstTokenBEBR.eqLc("cast")) {return;}

				}
				
				// Tokens with their own line break are skipped, and so is a token that follows a
				// ")" carrying a line break.
				if (token.hasLinebreak()) {return;}
				
				if (t1.eq(")") && t1.hasLinebreak())
				{
					return;
				}
				
				// An explicit "as" and a bare alias share the AS group; an alias directly after
				// "as" is not grouped, because the "as" already carries the column.
				if (token.eqLc("as") || (token.roleToken.isAlias() && !t1.eqLc("as")))
				{
					token.ali.setAG(AlignmentGroup.AS);
					token.ali.setIndex(token.now.getCommasPerLine());
				}
			}
		}
		private static void alignGroupSPEqual(Token token)
		{
		    // Comparison signs in procedural code, only outside SQL.
		    if (token.roleStmt.isInSQL()){}
			else if (token.ali.isAgAlreadySet()){}
			else if (gui.ist(Option.SP_ALI_EQUAL))
			{
				if (token.eqIgnoreCase("=", ">", "<", "<=", ">=", "!=", "<>", "=*", "=:", "*="))
				{
					token.ali.setAG(AlignmentGroup.SPEQUAL);
				}
			}
		}
		private static void alignGroupSQLEqual( Token token)
		{
			// Comparison signs in SQL outside procedural code, including "is null", "is not null",
			// "like" and "not like"; small SQL and CASE are excluded.
			if (token.roleStmt.isInSP()){}				
			else if (token.ali.isAgAlreadySet()){}
			else if (!(gui.ist(Option.ALI_EQUAL)))
			{
			}
			else if (token.checkIfIndent2CursorLaterOnSameLine())
			{
				return;
			}
			else if (token.roleStmt.isInSmallSQLorCASE())
			{
			}
			else if (token.eqIgnoreCase("=", ">", "<", "<=", ">=", ":=", "!=", "<>", "=*", "=:", "*=", "is null", "is not null","like","not like"))
			{
				token.ali.setAG(AlignmentGroup.SQLEQUAL);
			}
		}
		private static void alignGroupDeclar(Token token)
		{
			if (token.ali.isAgAlreadySet()){}
			else
			{
				var tNext = token.getNextNonEmpty();
				var tLast = tokenlist.getLastNoComment(token);
				if (gui.ist(Option.ALI_DECLARATION))
				{
					// A variable type, or "exception" followed by one of the configured
					// delimiters, is grouped in procedural code or in DDL outside SQL. On Oracle,
					// procedural code is excluded when the previous token is "in", "out" or
					// "inout".
					if (token.isAlso(KG.VAR_TYPE) || (token.eqLc("exception") && isDelimiter(tNext).Value)) 
					{
						if ((token.roleStmt.isInSP() && !(gui.ist(DB.ORACLE) 
							&& tLast.eqLc("in","out","inout"))) 
							|| token.roleStmt.isInDDLAndNotInSQL())
						{
							token.ali.setAG(AlignmentGroup.DECLARE);
						}
					}
				}
			}
		}
		
		private static void alignGroupLineComments(Token token)
		{
			if (token.ali.isAgAlreadySet()){}
			else if (gui.ist(Option.ALI_COMMENT))
			{
				// Only a line comment that starts on a line after code, with no line break before
				// it, is grouped.
				if (!token.roleToken.isInParaComment() && token.lbr.getNbrOfLinebreaksBeforeT() == 0)
				{
					if (token.roleToken.isStartLineComment() && token.inp.getNbrOfLinebreaks() == 0)
					{
						if (token.roleToken.isStartLineComment())
						{
							token.ali.setAG(AlignmentGroup.LINECOMMENTS);
						}
					}
				}
			}
		}
		private static void alignGroupSPOperators(Token token)
		{
		    if (token.ali.isAgAlreadySet()){}
			else if (!gui.ist(Option.ALI_OPERATOR)){}
			else if ((token.roleStmt.isInSP() 
			          || (token.roleStmt.isInSQL() && !token.roleStmt.isInSmallSQLorCASE())))
			{
				// Arithmetic operators and "in" are grouped in procedural code, or in SQL outside
				// small SQL and CASE.
				if (token.eq("+") || token.eq("-") || token.eq("*") || token.eq("**") || token.eq("/") || token.eqLc("in"))
				{
					token.ali.setAG(AlignmentGroup.SPOPERATORS);
				}
			}
		}
		private static void alignGroupSPAssocOperator(Token token)
		{
		    if (token.ali.isAgAlreadySet()){}
			else if (token.roleStmt.isInSQL())
			{
			}
			else if (!gui.ist(Option.ALI_ASSOCIATIONOPERATOR)){}
			else if (token.commaInBracketCanGetLinebreak())
			{
				// "=>" is grouped outside SQL when ALI_ASSOCIATIONOPERATOR is on and
				// commaInBracketCanGetLinebreak holds.
				if (token.eq("=>"))
				{
					token.ali.setAG(AlignmentGroup.SPASSOCOPERATOR);
				}
			}
		}
		private static void alignGroupSPOperator(Token token)
		{
		    if (token.ali.isAgAlreadySet()){}
			else if (token.roleStmt.isInSQL())
			{
				// noop
			}
			else if (gui.ist(Option.SP_ALI_ASSIGNMENT))
			{
				// Assignment-style operators outside SQL, gated by SP_ALI_ASSIGNMENT.
				if (token.eqIgnoreCase(":=", "=*", "=:", "*="))
				{
					token.ali.setAG(AlignmentGroup.SPOPERATOR);
				}
			}
		}
		private static void alignGroupXMLPath( Token token)
		{
			if (token.ali.isAgAlreadySet()){}
			else
			{
			    Bracket bo = token.getBracket();
				if (gui.ist(Option.ALI_DECLARATION))
				{
					// Only "defaultAppPath" inside a FOR XML bracket, in SQL outside small SQL and
					// CASE; the gate is ALI_DECLARATION.
					if (bo.isForXML() && token.eqLc("defaultAppPath"))
					{
						if (token.roleStmt.isInSQL() && !token.roleStmt.isInSmallSQLorCASE())						
						{
							token.ali.setAG(AlignmentGroup.XMLPATH);
						}
					}
				}
			}
		}

//
////
//// ALIGN
////
		
private static int cntRealign;

		/// <summary>
		/// Passes repeat while alignAllLines reports that a realign is needed, counted in
		/// cntRealign. If the cap of about 10000 passes is reached, every aligned token outside
		/// frozen zones has its alignment blanks reset to 0.
		/// </summary>
		private static void applyAlignmentRules()
		{
			var repeatAlign = true;
			cntRealign = 0;
			while (repeatAlign && cntRealign <= 10000) 
			{
				cntRealign++;
				repeatAlign = alignAllLines();
			}
			if (cntRealign >= 10000)
			{
				foreach (var line in lineList.getListOfLines())
				{
					foreach (var token in line.getLineTokenList())
					{
						if (token.ali.getAG() != null && !token.roleToken.isInFrozenZone())
						{
							token.spa.setNbrOfBlanksAlign(0);
						}
					}
				}						
			}
		}
		
		
		/// <summary>
		/// Returns true on the first token whose alignment disturbed earlier lines, so the next
		/// pass starts again from the first line with the updated blanks.
		/// </summary>
		private static bool alignAllLines()
		{
			foreach (var line in lineList.getListOfLines())
			{
				foreach (var token in line.getLineTokenList())
				{
					if (token.ali.getAG() != null && !token.roleToken.isInFrozenZone())
					{							
						var reAlignNeeded = alignTokenAndPrevLines(token);
						if (reAlignNeeded)
						{
							if (TokenDebug.isDebug()) {token.dbg.addStack("reAlignNeeded");}
							return true;
						}			
					}
				}
			}
			return false;
		}

		private static bool alignTokenAndPrevLines(Token token)
		{
			if (TokenDebug.isDebug())
			{
				token.dbg.addStack("align: "+ token.getIndex().ToString() + token.getText());           
            }
            
            var line = token.getLine();
            var key = token.ali.getKey();
		
			// Only the first token with this key at this bracket level in its line is aligned
			// against earlier lines.
			if (line.getFirstTokenWithAlignmentGroup(key, token.getBracketLevel()) != token) {return false;}
			
// ALIGN TOKEN AS
			var agOfToken = token.ali.getAG();
			if (agOfToken == AlignmentGroup.AS && gui.ist(Option.ALI_ASPOSITION))
			{
				// Absolute AS column: with ALI_ASPOSITIONVALUE 40 and the token at 25 without
				// alignment, 15 blanks are set; a token already past 40 keeps 1 blank.
				var nbrBlanksToPosition = gui.getInt(Option.ALI_ASPOSITIONVALUE) - line.getLinePosWithoutAlignment(token);
				token.spa.setNbrOfBlanksAlign(Math.Max(1, nbrBlanksToPosition));
				return false;
			}

			var lineBefore = getPreviousAlignmentLine(token, line);
			if (lineBefore == null) {return false;}
			
			var tOfLineBefore = lineBefore.getFirstTokenWithAlignmentGroup(key, token.getBracketLevel());
			if (tOfLineBefore == null) {return false;}
  									          
			// Negative means this token lies left of the earlier one and is padded here: at column
			// 20 against 24 gives -4, so 4 blanks are added. Positive means the earlier lines must
			// move right.
			int nbrMissingBlanks = line.getLinePosWithAlignment(token) - lineBefore.getLinePosWithAlignment(tOfLineBefore);

			if (nbrMissingBlanks == 0){return false;}
			if (nbrMissingBlanks < 0)
			{
				token.spa.addNbrOfBlanksAlign(-1 * nbrMissingBlanks);
				return false; // received no new alignment
			}
			else
			{					
				return addNbrMissingBlanksPrecedingLines(token, line, nbrMissingBlanks);
			}
		}
		
		/// <summary>
		/// Usually the immediately previous line. For ALIAS, AS and COMMAS_LIST tokens inside a
		/// SELECT, it walks up past lines without a matching token. It returns null when the
		/// matching token found belongs to another SQL statement or lies outside a SELECT, so two
		/// separate selects are not aligned together.
		/// </summary>
		private static Line getPreviousAlignmentLine(Token token,Line line)
		{
			var lineBefore = line.getPreviousLine();
			
			// To stop alignment in two select statements
			if (lineBefore != null && token.roleStruct.isInStructure(KN.SELECT))
			{
				if (token.ali.getAG() == AlignmentGroup.ALIAS || token.ali.getAG() == AlignmentGroup.AS ||
				    token.ali.getAG() == AlignmentGroup.COMMAS_LIST)
				{
					var loopAlign = false;
					while (!loopAlign)
					{
						var firstOfLineBefore = lineBefore.getFirstTokenWithAlignmentGroup(token.ali.getKey(), token.getBracketLevel());
						if (firstOfLineBefore == null) // go up
						{
							lineBefore = lineBefore.getPreviousLine();
							if (lineBefore == null) {return null;}
						}
						else if (!firstOfLineBefore.getSQL().Equals(token.getSQL()) 
						         || !firstOfLineBefore.roleStruct.isInStructure(KN.SELECT))
						{																
							return null; // no token in SQL found above in SELECT STRUCTURE
						}
						else
						{
							loopAlign = true; // found before line in same select structure
						}
					}
				}
			}
			return lineBefore;			
		}


		private static bool addNbrMissingBlanksPrecedingLines(Token token, Line line, int nbrMissingBlanks)
		{
			var key = token.ali.getKey();
			int level = token.getBracketLevel();
			bool reAlignNeeded = false;
			Line lineBefore = getPreviousAlignmentLine(token, line);
			// The same lookup the caller already made, which returned a line holding a matching
			// token.
			Token tOfLineBefore = lineBefore.getFirstTokenWithAlignmentGroup(key, level);

			while (tOfLineBefore != null)
			{
				// The shift is limited by the free room up to LB_PAGEWIDTH: missing 6 with width
				// 80 and line length 77 adds only 3 blanks. A full line is not shifted.
				int freeBytesInLine = gui.getInt(Option.LB_PAGEWIDTH) - lineBefore.getLength();
				int nbrOfMissingBlanksRealign;
				if (freeBytesInLine > 0)
				{
					nbrOfMissingBlanksRealign = Math.Min(nbrMissingBlanks, freeBytesInLine);
                    tOfLineBefore.spa.addNbrOfBlanksAlign(nbrOfMissingBlanksRealign);

                    bool found = false;
                    bool resetLine = false;
                    int cnt = 0;
                    // The first aligned token after the shifted one absorbs the shift by shrinking
                    // its own blanks: shift 3 with 5 blanks leaves 2. If it holds fewer blanks
                    // than the shift, it and every later aligned token in that line drop to 0
                    // blanks and a realign is requested.
                    foreach (Token loopToken in lineBefore.getLineTokenList())
					{
						if (loopToken == tOfLineBefore)
						{
							found = true;
						}
						else if (found)
						{
							if (loopToken.ali.isAgAlreadySet())
							{
                                cnt++;
								if (cnt == 1)
								{
									if (loopToken.spa.getNbrOfBlanksAlign() < nbrOfMissingBlanksRealign)
									{
										reAlignNeeded = true;
										resetLine = true;
        								loopToken.spa.setNbrOfBlanksAlign(0);
									}
									else
									{
        								loopToken.spa.reduceNbrOfBlanksAlign(nbrOfMissingBlanksRealign);
									}
								}
								if (resetLine && cnt > 1)
								{
								    loopToken.spa.setNbrOfBlanksAlign(0);
                                }
							}
						}
					}
				}
				// Moves up through the lines and stops at the first line without a matching token
				// or at the top.
				lineBefore = getPreviousAlignmentLine(token, lineBefore);
				if (lineBefore == null)
				{
					return reAlignNeeded;
				}
				tOfLineBefore = lineBefore.getFirstTokenWithAlignmentGroup(key, level);
			}
			return reAlignNeeded;
		}

		private static bool? isDelimiter(Token t)
		{
			var txt = t.getText();
			// Case-insensitive match against the three configured statement delimiters.
			return txt.Equals(gui.get(Option.DELIMITER1), StringComparison.OrdinalIgnoreCase)
				|| txt.Equals(gui.get(Option.DELIMITER2), StringComparison.OrdinalIgnoreCase)
				|| txt.Equals(gui.get(Option.DELIMITER3), StringComparison.OrdinalIgnoreCase);
		}
	}
}
