/*
 * Tags SQL clause keywords in a token list with structure names, marks which tokens belong to each
 * clause, and then renames AND/OR by the clause that holds them. initParser must run first. It
 * stores the token list, rebuilds the three shared regex rule lists, and picks a dialect subclass
 * whose constructor adds its own rules before the lists are sorted. parseAndAssign then runs its
 * passes in a fixed order: keywords, clause membership, ON/THEN sub-keywords, membership for
 * those, and AND/OR. All state is static, so every instance and subclass reads and writes the same
 * rule lists, token list and chosen parser.
 */
using com.velvotec.api.enums;
using com.velvotec.api.options;
using com.velvotec.api.parser.regex;
using com.velvotec.api.tokens;
using com.velvotec.api.tokens.token;

namespace com.velvotec.api.parser.keyword
{

	public class SQLStructure
	{

		protected internal const KG KWG = KG.SQL_STRUCTURE;

		protected internal static TokenList tokenlist;
		/// <summary>
		/// These initial lists are replaced by setGeneralMatchRules on each rebuild in initParser,
		/// so dialect rules only ever go into the fresh lists.
		/// </summary>
		protected internal static MatchRulesRegex rexList = new MatchRulesRegex(KG.SQL_STRUCTURE);
		protected internal static MatchRulesRegex rexListJoin = new MatchRulesRegex(KG.SQL_STRUCTURE);
		protected internal static MatchRulesRegex rexListMerge = new MatchRulesRegex(KG.SQL_STRUCTURE);

		/// <summary>
		/// Remembers the database the rule lists were last built for, so that initParser can skip
		/// the rebuild; it is null until the first call.
		/// </summary>
		private static DB saveCurrentDB = null;
		/// <summary>
		/// The dialect instance picked by initParser; parse calls parseContext through it, so
		/// dialect overrides apply even when the pass is started from static code.
		/// </summary>
		private static SQLStructure parser;

		protected internal class Oracle : SQLStructure
		{
			/// <summary>
			/// Runs after setGeneralMatchRules has created new lists, so these rules are added on
			/// top of the general ones for the same build.
			/// </summary>
			protected internal Oracle()
			{
				rexList.add("with +read +only$", KN.UNDEF, 1, null, null, null);
				rexList.add("order +siblings +by$", KN.ORDER_BY, 1, 1, 0, 1);
			}
			protected internal override bool parseContext(Token t)
			{
			// The base rules for VALUES and INTO are tried first; the INSERT FIRST/ALL branches
			// below only see tokens the base did not claim.
			if (base.parseContext(t))
			{
				return true;
			}
			else if (t.eqLc("when") && t.roleStmt.isInSQLMasterKeywordSameLvl(KN.INSERT_FIRST, KN.INSERT_ALL))
			{
				t.key.addMatchedKeyword(KG.SQL_STRUCTURE, KN.INSERT_WHEN, 1, null, null, 1);
				return true;
			}
			else if (t.eqLc("else") && t.roleStmt.isInSQLMasterKeywordSameLvl(KN.INSERT_FIRST, KN.INSERT_ALL))
			{
				t.key.addMatchedKeyword(KG.SQL_STRUCTURE, KN.INSERT_ELSE, 1, 1, null, 1);
				return true;
			}
			else if (t.eqLc("into") && t.roleStmt.isInSQLMasterKeywordSameLvl(KN.INSERT_FIRST, KN.INSERT_ALL))
			{
				// INTO in a multi-table insert gets an action that marks the next bracket of the
				// same statement as a token list.
				t.key.addMatchedKeyword(KG.SQL_STRUCTURE, KN.INSERT_INTO, 1, null, null, null, new Action[]{Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST});
				return true;
			}
			else if (t.eqLc("values") && t.roleStmt.isInSQLMasterKeywordSameLvl(KN.INSERT_FIRST, KN.INSERT_ALL))
			{
				// VALUES in INSERT FIRST/ALL is tagged as insert values, as in a plain INSERT.
				t.key.addMatchedKeyword(KG.SQL_STRUCTURE, KN.INSERT_VALUES, 1, null, null, null, new Action[]{Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST});
				return true;
			}
			else
			{
				return false;
			}
			}
		}

		protected internal class DB2 : SQLStructure
		{
			protected internal DB2()
			{
				rexList.add("for +read +only$", KN.UNDEF, 1, null, null, null);
				rexList.add("with +ur$", KN.UNDEF, 1, 0, 0, 1);
				rexList.add("fetch +first$", KN.UNDEF, 1, 0, null, null);
			}
		}

		protected internal class SQLServer : SQLStructure
		{
			protected internal SQLServer()
			{
				rexListMerge.add("output$", KN.MERGE_OUTPUT, 1, null, 1, null);
			}
			protected internal override bool parseContext(Token token)
			{
			// Adds MERGE INTO on top of the base context rules; this branch is only reached when
			// the base rules do not match.
			if (base.parseContext(token))
			{
				return true;
			}
			else if (token.eqLc("into") && token.roleStmt.isInSQLMasterKeywordSameLvl(KN.MERGE))
			{
				token.key.addMatchedKeyword(KG.SQL_STRUCTURE, KN.MERGE_INTO, 1, 1, null, 1);
				return true;
			}
			else
			{
				return false;
			}
			}
		}

		protected internal class Snowflake : SQLStructure
		{
			protected internal Snowflake()
			{

				// Snowflake reuses the SQL Server MERGE OUTPUT rule and the MERGE INTO context
				// rule, and adds QUALIFY as a general clause keyword.
				rexList.add("qualify$", KN.UNDEF, 1, 1, null, 1);

				rexListMerge.add("output$", KN.MERGE_OUTPUT, 1, null, 1, null);
			}
			protected internal override bool parseContext(Token token)
			{
			if (base.parseContext(token))
			{
				return true;
			}
			else if (token.eqLc("into") && token.roleStmt.isInSQLMasterKeywordSameLvl(KN.MERGE))
			{
				token.key.addMatchedKeyword(KG.SQL_STRUCTURE, KN.MERGE_INTO, 1, 1, null, 1);
				return true;
			}
			else
			{
				return false;
			}
			}
		}

		protected internal class Informix : SQLStructure
		{
			protected internal Informix()
			{
				rexList.add("order +siblings +by", KN.ORDER_BY, 1, 1, 0, 1);

				rexList.add("queryno@");

				// Join rules are tried at any bracket level, unlike rexList rules, which only
				// apply at the master keyword's level (see parseStructureKeywords).
				rexListJoin.add("exception +join");
				rexListJoin.add("left +exception +join");
				rexListJoin.add("right +exception +join");
			}
		}

		protected internal class Teradata : SQLStructure
		{
			protected internal Teradata()
			{
				rexList.add("qualify$", KN.UNDEF, 1, 0, 0, 1);
				rexList.add("sample$", KN.UNDEF, 1, 0, 0, 1);
				rexList.add("with$", KN.UNDEF, 1, 0, 0, 1);
			}
		}

		public static void initParser(TokenList tl)
		{
			// The token list is stored on every call, even when the rule lists are reused.
			tokenlist = tl;
			OptionsApi options = tokenlist.getGui();
			// Returns early when options.ist accepts the saved database, leaving the existing
			// lists and parser in place; the token list above is still switched.
			if (options.ist(saveCurrentDB))
			{
				return;
			}
			saveCurrentDB = options.getDb();
			// The new empty lists must exist before a dialect constructor runs, because each
			// constructor adds to these static lists.
			setGeneralMatchRules();

			switch (saveCurrentDB.innerEnumValue)
			{
				// ANYSQL uses the Oracle rules and context handling.
				case DB.InnerEnum.ANYSQL:
					parser = new Oracle();
					break;
				case DB.InnerEnum.AZURE:
					parser = new SQLServer();
					break;
				case DB.InnerEnum.DB2:
					parser = new DB2();
					break;
				case DB.InnerEnum.INFORMIX:
					parser = new Informix();
					break;
				case DB.InnerEnum.ORACLE:
					parser = new Oracle();
					break;
			case DB.InnerEnum.SNOWFLAKE:
				parser = new Snowflake();
				break;
				case DB.InnerEnum.SQLSERVER:
					parser = new SQLServer();
					break;
				case DB.InnerEnum.TERADATA:
					parser = new Teradata();
					break;
				default:
					parser = new SQLStructure();
					break;
			}
			// Sorting happens after the dialect rules are added, so general and dialect rules are
			// ordered together within each list.
			rexList.getRegexList().Sort();
			rexListJoin.getRegexList().Sort();
			rexListMerge.getRegexList().Sort();
		}

		private static void setGeneralMatchRules()
		{
			rexList = new MatchRulesRegex(KG.SQL_STRUCTURE);
			rexListJoin = new MatchRulesRegex(KG.SQL_STRUCTURE);
			rexListMerge = new MatchRulesRegex(KG.SQL_STRUCTURE);

			// In these patterns " +" allows one or more blanks between words and "$" anchors the
			// end, so "where +not +exists$" also matches text with several spaces between the
			// words.
			rexList.add("where$", KN.WHERE, 1, 1, null, 1);
			rexList.add("where +exists$", KN.WHERE, 1, 1, null, 1);
			rexList.add("where +not +exists$", KN.WHERE, 1, 1, null, 1);

			rexList.add("from$", KN.FROM, 1, 1, null, 1);
			rexList.add("having$", KN.HAVING, 1, 1, null, 1);
			rexList.add("using$", KN.USING, 1, 1, 0, 1);

			rexList.add("group +by$", KN.GROUP_BY, 1, 1, 0, 1);
			rexList.add("order +by$", KN.ORDER_BY, 1, 1, 0, 1);

			rexList.add("pivot$", KN.PIVOT, 1, 1, null, 1);
			rexList.add("limit$", KN.UNDEF, 1, 0, 0, 0);

			rexList.add("for +update$", KN.UNDEF, 1, null, null, null);

			// SET is tagged for UPDATE here; assign2Structure later tracks its clause through
			// SET_IN_UPDATE.
			rexList.add("set$", KN.SET_IN_UPDATE, 1, null, null, 1);

			// MERGE rules are not applied by parseAndAssign; only parseMergeStructureKeywords uses
			// this list.
			rexListMerge.add("when +matched$", KN.MERGE_WHEN, 1, 1, 1, 1);
			rexListMerge.add("when +not +matched$", KN.MERGE_WHEN, 1, 1, 1, 1);
			rexListMerge.add("when +not +matched +by +target$", KN.MERGE_WHEN, 1, 1, 1, 1);
			rexListMerge.add("when +not +matched +by +source$", KN.MERGE_WHEN, 1, 1, 1, 1);

			rexListJoin.add("left +join", KN.JOIN, 1, 0, 0, 1);
			rexListJoin.add("left +outer +join", KN.JOIN, 1, 0, 0, 1);
			rexListJoin.add("right +join", KN.JOIN, 1, 0, 0, 1);
			rexListJoin.add("right +outer +join", KN.JOIN, 1, 0, 0, 1);
			rexListJoin.add("full +join", KN.JOIN, 1, 0, 0, 1);
			rexListJoin.add("full +(inner|outer) +join", KN.JOIN, 1, 0, 0, 1);
			rexListJoin.add("inner +join$", KN.JOIN, 1, 0, 0, 1);
			rexListJoin.add("outer +join$", KN.JOIN, 1, 0, 0, 1);
			rexListJoin.add("cross +apply$", KN.JOIN, 1, 0, 0, 1);
			rexListJoin.add("outer +apply$", KN.JOIN, 1, 0, 0, 1);
			rexListJoin.add("cross +join$", KN.JOIN, 1, 0, 0, 1);
			rexListJoin.add("join$", KN.JOIN, 1, 0, 0, 1);
		}

		public static void parseAndAssign(params Skip[] skips)
		{

			// Activates the SQL structure role on the token list before any pass reads token
			// roles.
			tokenlist.activateTokenRoleSQLStruct();

			parseStructureKeywords(skips);

			// Clause membership must exist before the ON/THEN pass, because
			// parseSubStructureKeywords checks isInStructure for JOIN, MERGE_USING and MERGE_WHEN.
			assign2Structure();

			parseSubStructureKeywords();

			// JOIN_ON, JOIN_USING and MERGE_USING_ON are assigned only after the sub-keyword pass
			// has tagged them, and JOIN_USING also needs the rename done in parse.
			assign2Structure(KN.JOIN_ON);
			assign2Structure(KN.JOIN_USING);
			assign2Structure(KN.MERGE_USING_ON);

			// The AND/OR pass runs last, because it reads membership in WHERE, HAVING, JOIN_ON,
			// MERGE_USING_ON and MERGE_WHEN.
			parseStructureKeywords_AND_OR();
		}

		private static void parseStructureKeywords(params Skip[] skips)
		{

			// Every pass rewinds the token list's shared loop index, so passes must run one after
			// another and never nested.
			tokenlist.resetLoopIndex();
			while (tokenlist.hasMoreTokens())
			{
				Token t = tokenlist.getNextAfterHasMore(skips);
				// General clause rules apply only at the master keyword's bracket level; the join
				// rules are tried at any level and only when no general rule matched.
				bool isMatch = parser.parse(t, rexList, true);
				if (!isMatch)
				{
					parser.parse(t, rexListJoin, false);
				}
			}
		}

		private static void parseStructureKeywords_AND_OR()
		{

			tokenlist.resetLoopIndex();
			while (tokenlist.hasMoreTokens())
			{
				Token t = tokenlist.getNextAfterHasMore();
				parser.parseStructureKeywords_AND_OR(t);
			}
		}

		public static void calcFlexibleIndentLengthSQL(params Skip[] skips)
		{

			tokenlist.resetLoopIndex();
			while (tokenlist.hasMoreTokens())
			{
				Token t = tokenlist.getNextAfterHasMore(skips);
				SQL sql = t.getSQL();
				if (t.isAlso(KG.SQL_MASTER, KG.SQL_STRUCTURE))
				{
					// The short length is always the token's own length without blanks.
					sql.setStructureLengthSmall(t.getLengthWithoutBlanks());
					if (t.roleToken.isStartTokenGroup())
					{
						// The first token of a group records the whole group's length as the long
						// length; later group members only set the short length.
						sql.setStructureLengthLong(t.group.getGroupLength());
					}
					if (!t.roleToken.isInTokenGroup())
					{
						sql.setStructureLengthLong(t.getLengthWithoutBlanks());
					}
				}
			}
		}

		/// <summary>
		/// Runs one full pass per keyword name in this order; each pass tracks a single clause kind
		/// through sql.now.
		/// </summary>
		private static void assign2Structure()
		{
			assign2Structure(KN.SELECT);
			assign2Structure(KN.FROM);
			assign2Structure(KN.WHERE);
			assign2Structure(KN.HAVING);
			assign2Structure(KN.GROUP_BY);
			assign2Structure(KN.ORDER_BY);
			assign2Structure(KN.JOIN);

			assign2Structure(KN.MERGE_USING);
			assign2Structure(KN.MERGE_WHEN);
			assign2Structure(KN.MERGE_OUTPUT);

			assign2Structure(KN.USING);

			assign2Structure(KN.UPDATE);
			assign2Structure(KN.SET_IN_UPDATE);
		}

		/// <summary>
		/// Case 1 copies membership from the previous non-empty token, so the words of a multi-word
		/// keyword such as ORDER BY share one clause. Case 2 marks tokens inside an open clause.
		/// Case 3 opens a clause at a token tagged with kn. Case 2 is checked before case 3 opens
		/// the clause, so the start token itself gets only the start mark. For example, with kn
		/// WHERE in "select a from t where x = 1 order by a", WHERE starts the clause, and x, = and
		/// 1 are marked inside it.
		/// </summary>
		private static void assign2Structure(KN kn)
		{
			tokenlist.resetLoopIndex();
			// - auf Statementebene
			while (tokenlist.hasMoreTokens())
			{
				Token t = tokenlist.getNextAfterHasMore();
				SQL sql = t.getSQL();
				// case1: gruppenkopf jeder token muss mit start_structure belegt werden
				if (t.roleToken.isInTokenGroupNotFirst())
				{
					Token prevToken = t.getLastNonEmpty();
					if (prevToken.roleStruct.isInStructure(kn))
					{
						t.roleStruct.setInStructure(kn);
						if (prevToken.roleStruct.isSameBrLvlAsMasterKeyword())
						{
							t.roleStruct.setSameBrLvlAsMasterKeyword();
						}
					}
				}
				else
				{
					// case2:
					if (sql.now.isInStructure())
					{
						t.roleStruct.setInStructure(kn);
						if (t.getBracketLevel() == sql.getMasterKeyword().getBracketLevel())
						{
							t.roleStruct.setSameBrLvlAsMasterKeyword();
						}
					}

					// case3:
					if (!sql.now.isInStructure()) // no else, because zeilenumbruch in structure
					{
						if (t.isAlso(kn))
						{ // t.key.getName() s undef bei followup
							t.roleStruct.setStartStructure(kn);
							sql.now.setInStructure(t, kn, true);
							if (t.getBracketLevel() == sql.getMasterKeyword().getBracketLevel())
							{
								t.roleStruct.setSameBrLvlAsMasterKeyword();
							}
						}
					}
					// end structure
					if (!t.roleToken.isInComment())
					{ // end structure at comment does not work without look head
						// Tokens inside a comment never close the clause.
						parseEndStructure(sql, t, kn);
					}
				}
			}
		}

		/// <summary>
		/// Closes the open clause at this token when the token ends the statement, when the next
		/// non-comment token is the zero token's t0, when it is another structure keyword, or when
		/// it closes the SQL bracket. In the example above, the clause closes at 1 once ORDER
		/// carries SQL_STRUCTURE. nextToken is fetched before the open-clause check, because the
		/// nested-statement case below needs it even when this statement has no open clause.
		/// </summary>
		private static void parseEndStructure(SQL sql, Token token, KN kn)
		{

			if (sql.now.isInStructure())
			{
				if (token.roleStmt.isEndSQL())
				{
					token.roleStruct.setEndStructure(kn);
					sql.now.setInStructure(token, kn, false);
					return;
				}
			}

			Token nextToken = tokenlist.getNextNoComment(token);
			if (sql.now.isInStructure())
			{
				if (nextToken == tokenlist.getZero().t0)
				{
					token.roleStruct.setEndStructure(kn);
					sql.now.setInStructure(token, kn, false);
					return;
				}
				if (nextToken.isAlso(KG.SQL_STRUCTURE))
				{
					token.roleStruct.setEndStructure(kn);
					sql.now.setInStructure(token, kn, false);
					return;
				}

				if (nextToken.isCloseSQLBracket())
				{
					token.roleStruct.setEndStructure(kn);
					sql.now.setInStructure(token, kn, false);
					return;
				}
			}
			// wenn token das ende eines Statements bildet %% aber folgt das Statement wieder das im Struct ist
			if (token.roleStmt.isEndSQL())
			{
				SQL nextSQL = nextToken.getSQL();
				// This covers a token that ends an inner statement while the next token belongs to
				// an enclosing statement with a lower level and an open clause. That clause is
				// closed here only if the next token also ends its own statement.
				if (sql.getLevel() > nextSQL.getLevel() && nextSQL.now.isInStructure())
				{
					if (nextToken.roleStmt.isEndSQL())
					{ // es folgt noch ein weiteres ende statement
						token.roleStruct.setEndStructure(kn);
						nextSQL.now.setInStructure(token, kn, false);
					}
				}
			}
		}


		private static void parseSubStructureKeywords()
		{
			tokenlist.resetLoopIndex();
			while (tokenlist.hasMoreTokens())
			{
				Token t = tokenlist.getNextAfterHasMore();
				parseSubStructureKeywords(t);
			}
		}

		public static void parseMergeStructureKeywords(params Skip[] skipValues)
		{
			tokenlist.resetLoopIndex();
			bool inSQLMERGE = false;
			// Holds the bracket level of the MERGE start token; only tokens at exactly this level
			// are matched against the MERGE rules.
			int brlvl_merge_sql = 0;
			while (tokenlist.hasMoreTokens())
			{
				Token t = tokenlist.getNextAfterHasMore(skipValues);
				if (!inSQLMERGE)
				{
					if (t.roleStmt.isStartSQL())
					{
						if (t.eq(KN.MERGE))
						{
							brlvl_merge_sql = t.getBracketLevel();
							inSQLMERGE = true;
						}
					}
				}
				// Leaves the MERGE as soon as a token is not inside a semicolon-terminated
				// statement or drops below the MERGE's bracket level. This check also runs on the
				// MERGE token that just entered.
				if (!t.roleStmt.isInSQLSemicolon() || t.getBracketLevel() < brlvl_merge_sql)
				{
					inSQLMERGE = false;
				}

				if (inSQLMERGE)
				{
					if (t.getBracketLevel() == brlvl_merge_sql)
					{
						rexListMerge.match(t);
					}
				}

			}
		}

		/// <summary>
		/// Only "and" and "or" are handled. The checks are separate ifs, so a token inside several
		/// clauses gets each matching rename tried in turn. AND_OR_STRUCT is added only at the
		/// master keyword's level, and only when the options allow it.
		/// </summary>
		private void parseStructureKeywords_AND_OR(Token token)
		{
			if (!token.eqIgnoreCase("or", "and"))
			{
				return;
			}
			OptionsApi options = tokenlist.getGui();

			if (token.roleStruct.isInStructure(KN.WHERE))
			{
				token.key.replace(KN.AND_OR_CASE, KG.RESERVED_WORD, KN.AND_OR_WHERE);
				if (token.isSameLevelAsMasterSQLKeyword() && options.ist(Option.LBB_WHERE_AND) && !options.ist(Option.IND_WHERE_AND))
				{
					token.key.addMatchedKeyword(KG.RESERVED_WORD, KN.AND_OR_STRUCT);
				}
			}

			if (token.roleStruct.isInStructure(KN.HAVING))
			{
				token.key.replace(KN.AND_OR_CASE, KG.RESERVED_WORD, KN.AND_OR_HAVING);
				if (token.isSameLevelAsMasterSQLKeyword() && options.ist(Option.LBB_HAVING_AND) && !options.ist(Option.IND_HAVING_AND))
				{
					token.key.addMatchedKeyword(KG.RESERVED_WORD, KN.AND_OR_STRUCT);
				}
			}

			if (token.roleStruct.isInStructure(KN.JOIN_ON))
			{
				token.key.replace(KN.AND_OR_CASE, KG.RESERVED_WORD, KN.JOIN_ON_ANDOR);
				if (token.isSameLevelAsMasterSQLKeyword() && options.ist(Option.LBB_JOINON_AND) && !options.ist(Option.IND_JOINON_AND))
				{
					token.key.addMatchedKeyword(KG.RESERVED_WORD, KN.AND_OR_STRUCT);
				}
			}

			if (token.roleStruct.isInStructure(KN.MERGE_USING_ON))
			{
				token.key.replace(KN.AND_OR_CASE, KG.RESERVED_WORD, KN.MERGE_ON_ANDOR);
				if (token.isSameLevelAsMasterSQLKeyword() && options.ist(Option.LBB_MERGEON_AND) && !options.ist(Option.IND_MERGEON_AND))
				{
					token.key.addMatchedKeyword(KG.RESERVED_WORD, KN.AND_OR_STRUCT);
				}
			}

			if (token.roleStruct.isInStructure(KN.MERGE_WHEN))
			{
				token.key.replace(KN.AND_OR_CASE, KG.RESERVED_WORD, KN.MERGE_WHEN_ANDOR);
				// Unlike the branches above, MERGE WHEN checks no line-break option; only the
				// IND_MERGEON_AND option is tested.
				if (token.isSameLevelAsMasterSQLKeyword() && !options.ist(Option.IND_MERGEON_AND))
				{
					token.key.addMatchedKeyword(KG.RESERVED_WORD, KN.AND_OR_STRUCT);
				}
			}
		}

		protected internal virtual bool parse(Token token, MatchRulesRegex rules, bool sameLvlAsMasterKeyword)
		{

			// When level checking is on, a token at a different bracket level than its statement's
			// master keyword is rejected without trying rules or context.
			if (sameLvlAsMasterKeyword && !(token.getBracketLevel() == token.getMasterKeywordSQL().getBracketLevel()))
			{
				return false;
			}
			// Tokens already tagged as reserved words are never retagged as structure keywords.
			if (token.isAlso(KG.RESERVED_WORD))
			{
				return false;
			}

			bool isMatch = rules.match(token);
			if (isMatch)
			{
				// A matched USING is renamed by the statement that holds it: MERGE_USING under
				// MERGE, JOIN_USING under SELECT.
				if (token.eq(KN.USING))
				{
					if (token.roleStmt.isInSQLMasterKeywordSameLvl(KN.MERGE))
					{
						token.key.replace(KG.SQL_STRUCTURE, KN.USING, KG.SQL_STRUCTURE, KN.MERGE_USING);
						isMatch = true;
					}
					if (token.roleStmt.isInSQLMasterKeywordSameLvl(KN.SELECT))
					{
						token.key.replace(KG.SQL_STRUCTURE, KN.USING, KG.SQL_STRUCTURE, KN.JOIN_USING);
						isMatch = true;
					}
				}
			}

			if (!isMatch)
			{
				// Falls back to context rules through the static dialect instance, not through
				// this object.
				isMatch = parser.parseContext(token);
			}
			return isMatch;
		}

		protected internal virtual bool parseContext(Token token)
		{
			if (token.eqLc("values") && token.roleStmt.isInSQLMasterKeywordSameLvl(KN.INSERT))
			{
				token.key.addMatchedKeyword(KG.SQL_STRUCTURE, KN.INSERT_VALUES, 1, null, null, 1);
				return true;
			}
			else if (token.eqLc("values") && token.getLastNoBracketNoComment().eq(KN.MERGE_USING))
			{
				token.key.addMatchedKeyword(KG.RESERVED_WORD, KN.MERGE_VALUES, null, 1, null, 1);
				return true;
			}
			else if (token.eqLc("into") && token.roleStmt.isInSQLMasterKeywordSameLvl(KN.FETCH, KN.SELECT)) //?? INTO unter select_items
			{
				token.key.addMatchedKeyword(KG.SQL_STRUCTURE, KN.SELECT_FETCH_INTO, 1, null, null, 1);
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Relies on clause membership from assign2Structure: ON inside a JOIN or MERGE USING
		/// clause, and THEN inside MERGE WHEN, get their sub-keyword tags.
		/// </summary>
		protected internal static bool parseSubStructureKeywords(Token token)
		{

			if (token.eqLc("on") && token.roleStruct.isInStructure(KN.JOIN))
			{
				token.key.addMatchedKeyword(KG.SQL_STRUCTURE, KN.JOIN_ON);
				return true;
			}
			else if (token.eqLc("on") && token.roleStruct.isInStructure(KN.MERGE_USING))
			{
				token.key.addMatchedKeyword(KG.SQL_STRUCTURE, KN.MERGE_USING_ON);
				return true;
			}
			else if (token.eqLc("then") && token.roleStruct.isInStructure(KN.MERGE_WHEN))
			{
				token.key.addMatchedKeyword(KG.RESERVED_WORD, KN.MERGE_WHEN_THEN);
				return true;
			}
			else
			{
				return false;
			}
		}
	}

}
