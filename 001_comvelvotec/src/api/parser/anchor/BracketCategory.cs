using com.velvotec.api.enums;
using com.velvotec.api.options;
using com.velvotec.api.parser.regex;
using com.velvotec.api.tokens;
using com.velvotec.api.tokens.token;

namespace com.velvotec.api.parser.anchor
{
	/// <summary>
	/// Static state shared by all passes: init must run before any parse method, and a new init
	/// replaces the list, options and dialect parser for every caller.
	/// </summary>
	public class BracketCategory
	{
		protected internal static TokenList tokenlist;
		private static BracketCategory parser;
		private static OptionsApi gui;

		public static void init(TokenList tl)
		{
			tokenlist = tl;
			gui = tl.getGui();

			// ANYSQL uses the Oracle rules too; any other dialect gets the base class, whose SP
			// and token-in-bracket hooks do nothing.
			switch (gui.getDb().innerEnumValue)
			{
				case DB.InnerEnum.ANYSQL:
					parser = new Oracle();
					break;
				case DB.InnerEnum.MYSQL:
					parser = new MySQL();
					break;
				case DB.InnerEnum.ORACLE:
					parser = new Oracle();
					break;
				default:
					parser = new BracketCategory();
					break;
			}
		}

		public static void parseBrSurroundsSQL(params Skip[] values)
		{
			tokenlist.resetLoopIndex();
			while (tokenlist.hasMoreTokens())
			{
				Token token = tokenlist.getNextAfterHasMore(values);

				Bracket b = token.getBracket();

				// A zero bracket index is skipped without further checks.
				if (b.getIndex() == 0) //check index zero for speed
				{
					continue;
				}

				if (token.isAlso(KG.SQL_MASTER) || token.isAlso(KN.WITH_CTE))
				{
					// Only a header or CTE keyword directly after "(" marks that bracket as
					// holding a subquery; parseOpenBracketInSQL later returns early for such
					// brackets.
					if (tokenlist.getLastNoComment(token).eq("(")) //required for with cte start
					{
						b.setSurroundsSQL(true);
						b.setSurroundsCommaList(true);
						token.key.setSurroundedByBracket(true);
					}
				}
			}
		}


		public static void parseBracketCategorySQL(params Skip[] skipValues)
		{
			tokenlist.resetLoopIndex();
			while (tokenlist.hasMoreTokens())
			{
				Token token = tokenlist.getNextAfterHasMore(skipValues);

				// Open brackets are categorised by the dialect parser; every other token goes to
				// the token hook, which only Oracle uses for "=>".
				if (token.eq("("))
				{
					parser.parseOpenBracketInSQL(token);
					continue;
				}
				parser.parseTokenInBracket(token);
			}
		}

		protected internal virtual void parseTokenInBracket(Token token)
		{ }

		public static void parseBracketCategorySP(params Skip[] skipValues)
		{
			tokenlist.resetLoopIndex();
			while (tokenlist.hasMoreTokens())
			{
				Token token = tokenlist.getNextAfterHasMore(skipValues);
				parser.parseBracketCategorySP(token);
			}
		}

		public static void parseBracketCategoryDDL(params Skip[] skipValues)
		{
			tokenlist.resetLoopIndex();
			while (tokenlist.hasMoreTokens())
			{
				Token token = tokenlist.getNextAfterHasMore(skipValues);
				parser.parseBracketCategoryDDL(token);
			}
		}

		public static void parseBracketCategoryFromRegexAction(params Skip[] skipValues)
		{
			tokenlist.resetLoopIndex();
			while (tokenlist.hasMoreTokens())
			{
				Token token = tokenlist.getNextAfterHasMore(skipValues);

				MatchAction ma = token.key.getKeywordMatchActions();
				if (ma == null)
				{
					continue;
				}

				// Both actions can be present on one keyword, and each looks up the next bracket
				// in the statement again.
				if (ma.getActions().Contains(Action.NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST))
				{
					//if br contains no commas: no need to set LB or to set SurroundsCommaList. In this case the bracket can be resolved just as well in a TokenListCalc(no context needed)
					//hence we only concentrate here on the multi line br
					//commalist: because we do not check for commas
					//spparml : since commalist
					Bracket brKeyword = tokenlist.getNextBracketInSameStmt(token);
					brKeyword.setSurroundsSPParms(true);
					brKeyword.setSurroundsCommaList(true);
					brKeyword.setPrimaryIndentIncreaseBefore(true);
					brKeyword.setPrimaryIndentIncreaseAfter(true);

					// A line break is forced only when the bracket has at least one comma; with no
					// commas the bracket keeps its flags but stays on one line.
					if (brKeyword.getNbrCommas() > 0)
					{
						brKeyword.setLB(true, true);
					}
				}

				if (ma.getActions().Contains(Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST))
				{
					Bracket brKeyword = tokenlist.getNextBracketInSameStmt(token);
					brKeyword.setSurroundsCommaList(true);
					brKeyword.setPrimaryIndentIncreaseBefore(true);
					brKeyword.setPrimaryIndentIncreaseAfter(true);

					if (brKeyword.getNbrCommas() > 0)
					{
						brKeyword.setLB(true, true);
					}
				}
			}
		}

		protected internal virtual void parseOpenBracketInSQL(Token tOpenBr)
		{
			Bracket br = tOpenBr.getBracket();
			// Brackets already flagged by parseBrSurroundsSQL keep that category, so that pass
			// must run first.
			if (br.isSurroundsSQL())
			{
				return; //mostly the case
			}

			Token lastNoComment = tOpenBr.getLastNoBracketNoComment();
			Token tMasterKeyword = tOpenBr.getMasterKeywordSQL();

			Bracket bMasterKeyword = tMasterKeyword.getBracket();

			if (tMasterKeyword.isAlso(KN.WITH_CTE))
			{
				// Only the bracket one level below the WITH keyword is the column list; deeper
				// brackets fall through to the checks below.
				if (bMasterKeyword.getLevel() == br.getLevel() - 1) //all cols only!!!
				{
					br.setSurroundsCTECols(true);
					br.setSurroundsCommaList(true);
					br.setPrimaryIndentIncreaseAfter(true);
					br.setLB(true, true);
				}
			}

			// Function groups are tested from most to least specific; the plain MY_SQL_FUNCTION
			// branch must stay last or it would catch the grouped functions.
			if (lastNoComment.isAlso(KG.MY_SQL_FUNCTION, KN.MY_SQLFUNCTION_GROUP1))
			{
				br.setSurroundsFunctionList(true);
				br.setSurroundsCommaList(true);
				br.setPrimaryIndentToCursor();
				br.setLB(gui.ist(Option.LBB_FUNCTIONLIST1_OPENBRACKET), gui.ist(Option.LBA_FUNCTIONLIST1_OPENBRACKET));
				br.setPrimaryIndentIncreaseAfter(gui.ist(Option.IND_FUNCTIONLIST1));
			}
			else if (lastNoComment.isAlso(KG.MY_SQL_FUNCTION, KN.MY_SQLFUNCTION_GROUP2))
			{
				br.setSurroundsFunctionList(true);
				br.setSurroundsCommaList(true);
				br.setPrimaryIndentToCursor();
				br.setLB(gui.ist(Option.LBB_FUNCTIONLIST2_OPENBRACKET), gui.ist(Option.LBA_FUNCTIONLIST2_OPENBRACKET));
				br.setPrimaryIndentIncreaseAfter(gui.ist(Option.IND_FUNCTIONLIST2));
			}
			else if (lastNoComment.isAlso(KG.MY_SQL_FUNCTION, KN.MY_SQLFUNCTION_GROUP3))
			{
				br.setSurroundsFunctionList(true);
				br.setSurroundsCommaList(true);
				br.setPrimaryIndentToCursor();
				br.setLB(gui.ist(Option.LBB_FUNCTIONLIST3_OPENBRACKET), gui.ist(Option.LBA_FUNCTIONLIST3_OPENBRACKET));
				br.setPrimaryIndentIncreaseAfter(gui.ist(Option.IND_FUNCTIONLIST3));
			}
			else if (lastNoComment.isAlso(KG.MY_SQL_FUNCTION)) //only LB if verbose mode is set
			{
				br.setSurroundsFunctionList(true);
				br.setSurroundsCommaList(true);
				br.setPrimaryIndentToCursor();
				br.setLB(false, false);
			}
			else if (lastNoComment.isAlso(KN.MERGE_USING) && tOpenBr.getNextNoBracketNoComment().isAlso(KN.MERGE_VALUES))
			{
				br.setSurroundsCommaList(true); //required for ValuesStyle: here *blank but multiline
				br.setPrimaryIndentIncreaseAfter(true);
				br.setLB(true, false); //no forcelb after
			}
			else
			{
				if (tMasterKeyword.isAlso(KN.INSERT))
				{
					// Only the bracket directly under INSERT is the values list; the early return
					// stops it being reclassified as a condition or CASE bracket.
					if (tMasterKeyword.getBracketLevel() == tOpenBr.getBracketLevel() - 1)
					{
						///Bracket after insert(astrisk level)
						//nested bracket array_constructs will end up with one comma, hence we force a LBA and LBB
						br.setSurroundsInsertValues(true);
						br.setSurroundsCommaList(true);
						br.setLB(true, true); //force LB for ValuesStyle
						return;
					}
				}

				// A bracket after a condition keyword is explicitly not a comma list, even if
				// another rule set that flag.
				if (lastNoComment.isAlso(KN.WHERE, KN.CASE, KN.HAVING, KN.AND_OR, KN.JOIN_ON, KN.MERGE_USING_ON, KN.NOT))
				{
					br.setSurroundsCondition(true);
					br.setSurroundsCommaList(false);
				}
				else
				{
					Token nextNoComment = tOpenBr.getNextNoBracketNoComment();
					// The token after the bracket is tested, so "(CASE" counts as a CASE bracket
					// whatever comes before it.
					if (nextNoComment.isAlso(KN.CASE))
					{
						br.setSurroundsCase(true);
						br.setPrimaryIndentIncreaseAfter(true); //set primaryindent increase
						br.setLB(true, true); //force LB                        
					}
					else if (lastNoComment.isAlso(KN.OVER))
					{
						br.setSurroundsAnalytic(true);

						//only for partition places it may be useful to put the parms in commalist
						//this becomes ugly in the noPartitionBy-form because the cursor in the parms-br would lend too much indent
						//NO: when parms get line-breaks, it is impossible to know the level of the parms.
						// "order by" always increased by primIndentation. Hence the exact position of the partition by exprs
						// needs context(in CmList)
						if (gui.ist(Option.LB_STACKANALYTIC) && gui.ist(Option.LBB_ANALYTICPARTITIONBY))
						{
							br.setSurroundsCommaList(true);
						}
					}
				}
			}
		}

		protected internal virtual void parseBracketCategorySP(Token token)
		{
		}

		protected internal virtual void parseBracketCategoryDDL(Token token)
		{
			Bracket b = token.getBracket();

			// Only open brackets are categorised, whatever the dialect.
			if (!token.eq("("))
			{
				return; //applies to all dbs!
			}

			Token t = token.getDDL();
			if (t.isAlso(KN.CREATE_TABLE, KN.CREATE_INDEX))
			{
				// Only the bracket directly under CREATE TABLE or CREATE INDEX holds the create
				// parameters; nested type brackets such as "(10)" are left alone.
				if (t.getBracketLevel() == token.getBracketLevel() - 1)
				{
					b.setSurroundsCommaList(true);
					b.setSurroundsDDLCreateParms(true);
				}
			}
		}


		public class MySQL : BracketCategory
		{
			protected internal override void parseBracketCategorySP(Token token)
			{
				if (!token.eq("("))
				{
					return;
				}

				Token lastNoBracketNoComment = token.getLastNoBracketNoComment();
				Bracket b = token.getBracket();


				if (lastNoBracketNoComment.eqLc("object", "record")) //result for vars in package
				{
					b.setSurroundsCommaList(true);
				}
			}
		}




		public class Oracle : BracketCategory
		{
			protected internal override void parseOpenBracketInSQL(Token token)
			{
				// The base rules run first, so the XML flags add to whatever category the base
				// set.
				base.parseOpenBracketInSQL(token);

				Bracket br = token.getBracket();

				Token lastNoComment = token.getLastNoBracketNoComment();
				if (lastNoComment.eqLc("xmltable", "xmlexists"))
				{
					br.setForXML(true);
					br.setSurroundsCommaList(true);
				}
			}


			protected internal override void parseTokenInBracket(Token token)
			{
				// A named-argument arrow marks its enclosing bracket as a multi-line comma list;
				// every "=>" in the bracket sets the same flags again.
				if (token.eq("=>"))
				{
					Bracket br = token.getBracket();
					br.setSurroundsCommaList(true);
					br.setPrimaryIndentIncreaseAfter(true);
					br.setLB(true, true);
					br.setPrimaryIndentToCursor();
				}
			}



			protected internal override void parseBracketCategorySP(Token token)
			{
				Bracket br = token.getBracket();

				// Here "=>" is checked before the open-bracket test because it is not a bracket
				// token itself.
				if (token.eq("=>"))
				{
					br.setSurroundsSPParms(true);
					br.setSurroundsCommaList(true);
					br.setPrimaryIndentToCursor();
					return;
				}

				if (!token.eq("("))
				{
					return;
				}

				Token lastNoBracketNoComment = token.getLastNoBracketNoComment();

				if (lastNoBracketNoComment.eqLc("object", "record")) //result for vars in package
				{
					br.setSurroundsSPParms(true);
					br.setSurroundsCommaList(true);
					br.setPrimaryIndentIncreaseAfter(true);
				}
			}
		}
	}

}
