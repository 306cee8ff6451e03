/*
 * Recognises the header and block structure of stored procedures, functions, packages and
 * anonymous blocks token by token, with rules chosen per database. initParser must run first: it
 * stores the token list, builds the shared regex rules and picks a dialect subclass whose
 * constructor adds its own rules, all kept in static fields. parse is then called once per token
 * with the current structure stack. It matches the token against the rules, pushes header tokens
 * onto the stack, and lets the dialect decide through Structure calls which keywords open, sit
 * inside or close the structure on top. The asFound and beginFound flags carry state across calls
 * for the header currently on top.
 */
namespace com.velvotec.api.parser.keyword
{
	
	using com.velvotec.api.enums;
	using MatchRulesRegex = com.velvotec.api.parser.regex.MatchRulesRegex;
	using TokenList = com.velvotec.api.tokens.token.TokenList;
	using Token = com.velvotec.api.tokens.token.Token;
	
	public class SPHeaderStructure
	{
		protected internal const KG KWG = KG.SP_HEADER_STRUCTURE;
		/// <summary>
		/// Shared by the base class and every dialect subclass; subclass constructors append to it,
		/// so it must already exist when a dialect is constructed.
		/// </summary>
		protected internal static MatchRulesRegex rexList;
		protected internal static TokenList tokenlist;
		protected internal static SPHeaderStructure parser;
		
		/// <summary>
		/// Stack of open structures passed in by the caller; header tokens are pushed onto it here.
		/// </summary>
		protected internal static System.Collections.Generic.IList<Token> structStack;
		protected internal static Token currentStackToken;
		protected internal static Token token;
		
		/// <summary>
		/// Database the current rules were built for, compared on each initParser call.
		/// </summary>
		protected internal static DB saveCurrentDB;
		/// <summary>
		/// Reset whenever a new header is pushed and set once a BEGIN or AS has been matched for
		/// it; the || short-circuits below then skip further checks for that keyword.
		/// </summary>
		protected internal static System.Boolean beginFound;
		protected internal static System.Boolean asFound;
		
		public static void  initParser(TokenList tl)
		{
			tokenlist = tl;
			OptionsApi gui = tokenlist.getGui();
			
			// When gui.ist(saveCurrentDB) holds, the rules and parser from the previous call are
			// kept and nothing is rebuilt. On the first call saveCurrentDB is still null.
			if (gui.ist(saveCurrentDB))
				return ;
			
			// setGeneralMatchRules must run before a dialect is constructed, because the dialect
			// constructors add to rexList.
			saveCurrentDB = gui.getDb();
			setGeneralMatchRules();
			
			// ANYSQL and ORACLE both use Oracle, while AZURE, SNOWFLAKE and SQLSERVER share
			// SQLServer; any other database gets the base class, which only pushes header tokens.
			switch (saveCurrentDB.innerEnumValue) {
			
				case com.velvotec.api.enums.DB.InnerEnum.ANYSQL:
					parser = new Oracle();
					break;
				
				case com.velvotec.api.enums.DB.InnerEnum.AZURE:
					parser = new SQLServer();
					break;
				
				case com.velvotec.api.enums.DB.InnerEnum.ORACLE:
					parser = new Oracle();
					break;
				
				case com.velvotec.api.enums.DB.InnerEnum.HSQLDB:
					parser = new HyperSQL();
					break;
				
				case com.velvotec.api.enums.DB.InnerEnum.INFORMIX:
					parser = new Informix();
					break;
				
				case com.velvotec.api.enums.DB.InnerEnum.SNOWFLAKE:
					parser = new SQLServer();
					break;
				
				case com.velvotec.api.enums.DB.InnerEnum.SQLSERVER:
					parser = new SQLServer();
					break;
				
				default: 
					parser = new SPHeaderStructure();
					break;
				
			}
			
			// Sorting happens after the dialect constructor, so its added rules are ordered
			// together with the general ones.
			rexList.getRegexList().Sort();
		}
		
		protected internal static void  setGeneralMatchRules()
		{
			// A new list replaces the old one, so rules added by a previously chosen dialect do
			// not carry over.
			rexList = new MatchRulesRegex(KG.SP_HEADER_STRUCTURE);
			// Both IS and AS map to KN.AS; the trailing $ anchors each pattern at the end of the
			// text.
			rexList.addStructRegex("is$", KN.AS);
			rexList.addStructRegex("as$", KN.AS);
			rexList.addStructRegex("begin$", KN.BEGIN);
			rexList.addStructRegex("end$", KN.END);
		}
		
		public virtual void  parse(System.Collections.Generic.IList<Token> ss, Token t)
		{
			structStack = ss;
			// The top is read before checkSPHeaderStructure may push the current token, so a
			// header pushed in this call becomes currentStackToken only from the next call on. The
			// stack must not be empty.
			currentStackToken = structStack[structStack.Count - 1];
			token = t;

            // Matching comes first so the isAlso checks below see the kinds assigned by the rules.
            rexList.match(token);
			
            //main structure that all dbs own
            checkSPHeaderStructure();
			
            //oracle can unnamed Blocks
            checkAnonymousStructure();
		}
		
		/// <summary>
		/// Empty in the base class; only Oracle overrides it.
		/// </summary>
		protected internal virtual void  checkAnonymousStructure()
		{
		}
		
		
		protected internal virtual void  checkSPHeaderStructure()
		{
			// Pushing a new header starts a fresh search for its AS and BEGIN.
			if (token.isAlso(KG.SP_HEADER))
			{
				structStack.Add(token);
				asFound = false;
				beginFound = false;
			}
		}
		
		/// <summary>
		/// Adds HyperSQL routine characteristic clauses such as LANGUAGE, SPECIFIC and SQL data
		/// access.
		/// </summary>
		protected internal sealed class HyperSQL:SPHeaderStructure
		{
			public HyperSQL()
			{
				rexList.addStructRegex("language", KN.LANGUAGE);
				rexList.addStructRegex("specific", KN.SPECIFIC);
				rexList.addStructRegex("external +name", KN.EXTERNAL_NAME);
			
				rexList.addStructRegex("modifies +sql +data$", KN.MODIFIES_SQL_DATA);
				rexList.addStructRegex("no +sql$", KN.NO_SQL);
			}
			
			protected internal override void  checkSPHeaderStructure()
			{
				base.checkSPHeaderStructure();
				// Procedures accept MODIFIES SQL DATA and NO SQL; functions accept NO SQL,
				// LANGUAGE, SPECIFIC and EXTERNAL NAME.
				if (currentStackToken.isAlso(KN.CREATE_PROCEDURE))
				{
					Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.MODIFIES_SQL_DATA, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_n, 1);
					Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.NO_SQL, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_n, 1);
				}
				else if (currentStackToken.isAlso(KN.CREATE_FUNCTION))
				{
					Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.NO_SQL, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_n, 1);
					
					Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.LANGUAGE, com.velvotec.api.parser.regex.MatchAction.ma_1_n_n_n, 1);
					Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.SPECIFIC, com.velvotec.api.parser.regex.MatchAction.ma_1_n_n_n, 1);
					Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.EXTERNAL_NAME, com.velvotec.api.parser.regex.MatchAction.ma_1_n_n_n, 1);
				}
			}
		}
		
		protected internal sealed class SQLServer:SPHeaderStructure
		{
			public SQLServer()
			{
				rexList.addStructRegex("with$", KN.WITH);
				rexList.addStructRegex("returns$", KN.RETURNS);
				rexList.addStructRegex("go$", KN.GO);
			}
			
			
			protected internal override void  checkSPHeaderStructure()
			{
				base.checkSPHeaderStructure();
				if (currentStackToken.isAlso(KN.CREATE_PROCEDURE))
				{
					// Once AS has been found, checkIn is no longer called for AS under this
					// header; GO is the keyword that closes the structure.
					asFound = asFound || Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.AS, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_n, 0);
					Structure.checkEnd(KG.SP_HEADER_STRUCTURE, KN.GO);
				}
				else if (currentStackToken.isAlso(KN.ALTER_PROCEDURE))
				{
					if (!asFound)
					{
						if (token.eq(",") && token.getBracketLevel() == currentStackToken.getBracketLevel())
						{
                        }
                    }
					asFound = asFound || Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.AS, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_n, 0);
					Structure.checkEnd(KG.SP_HEADER_STRUCTURE, KN.GO);
				}
				else if (currentStackToken.isAlso(KN.CREATE_FUNCTION))
				{
					asFound = asFound || Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.AS, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_n, 0);
					// RETURNS uses a custom MatchAction built with
					// Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST instead of one of the predefined
					// ones.
					Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.RETURNS, 
                        new com.velvotec.api.parser.regex.MatchAction(1, null, null, null, com.velvotec.api.enums.Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST), 0);
					Structure.checkEnd(KG.SP_HEADER_STRUCTURE, KN.GO);
				}
				else if (currentStackToken.isAlso(KN.ALTER_FUNCTION))
				{
					asFound = asFound || Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.AS, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_n, 0);
					Structure.checkEnd(KG.SP_HEADER_STRUCTURE, KN.GO);
				}
			}
		}
		
		/// <summary>
		/// Covers packages, procedures, functions and unnamed DECLARE or BEGIN blocks, all closed
		/// by END.
		/// </summary>
		protected internal class Oracle:SPHeaderStructure
		{
			protected internal Oracle()
			{
				rexList.addStructRegex("declare$", KN.DECLARE);
				rexList.addStructRegex("exception$", KN.EXCEPTION);
				rexList.addStructRegex("return$", KN.RETURN);
				
			}
			
			protected internal override void  checkAnonymousStructure()
			{
				// With a single element on the stack, a DECLARE or BEGIN starts an unnamed block;
				// the flags are reset and the method returns, so no inner checks run for that
				// token.
				if (structStack.Count == 1)
				{
					bool decl = Structure.checkStart(KN.DECLARE, KG.SP_HEADER_STRUCTURE, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_1);
					bool begin = Structure.checkStart(KN.BEGIN, KG.SP_HEADER_STRUCTURE, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_1);
					
					if (begin || decl)
					{
						beginFound = false;
						asFound = false;
						return ;
					}
				}
				// Inside a DECLARE block the first BEGIN is recorded, EXCEPTION is accepted as an
				// inner part and END closes the block.
				if (currentStackToken.isAlso(KN.DECLARE))
				{
					beginFound = beginFound || Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.BEGIN, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_1, 0);
					Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.EXCEPTION, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_1, 0);
					Structure.checkEnd(KG.SP_HEADER_STRUCTURE, KN.END);
				}
				
				// A BEGIN block, whether opened directly or entered later, accepts EXCEPTION and
				// is closed by END.
				if (currentStackToken.isAlso(KN.BEGIN))
				{
					Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.EXCEPTION, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_1, 0);
					Structure.checkEnd(KG.SP_HEADER_STRUCTURE, KN.END);
				}
			}
			
			protected internal override void  checkSPHeaderStructure()
			{
				base.checkSPHeaderStructure();
				if (currentStackToken.isAlso(KN.CREATE_PACKAGE))
				{
					//PACKAGE Block begin end;
					asFound = asFound || Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.AS, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_1, 0);
					Structure.checkEnd(KG.SP_HEADER_STRUCTURE, KN.END);
				}
				
				else if (currentStackToken.isAlso(KN.CREATE_PROCEDURE))
				{
					//begin Proc
					beginFound = beginFound?beginFound:Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.BEGIN, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_1, 0);
					
					//as begin end, not as header
					asFound = asFound?asFound:Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.AS, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_1, 0);
					// A BEGIN also counts as the AS part. Example: for the token BEGIN, beginFound
					// becomes true, the AS check fails, and then asFound becomes true, so later
					// tokens skip the AS check.
					asFound = asFound || beginFound;
					
					Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.EXCEPTION, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_1, 0);
					Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.DECLARE, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_1, 0);
					Structure.checkEnd(KG.SP_HEADER_STRUCTURE, KN.END);
				}
				
				else if (currentStackToken.isAlso(KN.CREATE_FUNCTION))
				{
					// BEGIN is searched for only until it is found, and finding it also marks AS
					// as found.
					if (!beginFound)
					{
						beginFound = Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.BEGIN, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_1, 0);
						asFound = asFound || beginFound;
					}
					
					if (!asFound)
					{
						asFound = asFound || Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.AS, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_1, 0);
					}
					// RETURN is passed a null MatchAction and 1 as the last argument, unlike the
					// other checks here.
					Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.RETURN, null, 1);
					
					Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.EXCEPTION, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_1, 0);
					Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.DECLARE, com.velvotec.api.parser.regex.MatchAction.ma_1_1_n_1, 0);
					Structure.checkEnd(KG.SP_HEADER_STRUCTURE, KN.END);
				}
			}
		}
		
		/// <summary>
		/// Informix closes routines with END PROCEDURE or END FUNCTION instead of a bare END.
		/// </summary>
		protected internal class Informix:SPHeaderStructure
		{
			protected internal Informix()
			{
				// The " +" in these patterns allows one or more spaces between the two words.
				rexList.addStructRegex("end +procedure$", KN.PROCEDURE_END);
				rexList.addStructRegex("returning$", KN.RETURNING);
				rexList.addStructRegex("referencing$", KN.REFERENCING);
				rexList.addStructRegex("specific$", KN.SPECIFIC);
				rexList.addStructRegex("end +function$", KN.FUNCTION_END);
			}
			
			
			protected internal override void  checkSPHeaderStructure()
			{
				base.checkSPHeaderStructure();
				if (currentStackToken.isAlso(KN.CREATE_PROCEDURE))
				{
					//PROCEDURE
					Structure.checkEnd(KG.SP_HEADER_STRUCTURE, KN.PROCEDURE_END);
				}
				else if (currentStackToken.isAlso(KN.CREATE_FUNCTION))
				{
					//FUNCTION
					Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.RETURNING, null, 1);
					// REFERENCING and SPECIFIC use the same null MatchAction as RETURNING.
					Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.REFERENCING, null, 1);
					Structure.checkIn(KG.SP_HEADER_STRUCTURE, KN.SPECIFIC, null, 1);
					Structure.checkEnd(KG.SP_HEADER_STRUCTURE, KN.FUNCTION_END);
				}
			}
		}
	}
}
