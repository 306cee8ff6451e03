using com.velvotec.api.beautifier;
using com.velvotec.api.enums;
using com.velvotec.api.options;
using com.velvotec.api.parser;
using com.velvotec.api.parser.anchor;
using com.velvotec.api.parser.keyword;
using com.velvotec.api.tokens;
using com.velvotec.api.tokens.token;
using com.velvotec.utilities.java;

namespace com.velvotec.api
{

/** not color, no case lower / upper
	*
	* DML: SELECT, INSERT, UPDATE, DELETE, MERGE, TRUNCATE
	* 
	*   datatypes
	*   temp tables TT
	*   aliases AT
	*   functions STF
	*   system stored procedures SSP
	*   
	* 
	* SQL clauses SC
	* 
	*    SELECT statementlist, aliases, system stored procedures (SP, not in def)
	*    UNION
	* 
	*    INSERT
	*    INSERT INTO
	*    SET
	*    DEFAULT VALUES
	*    
	*    UPDATE
	*    DELETE
	*    
	*    TRUNCATE TABLE
	*    
	*    MERGE INTO, aliases
	* 
	* 
	* SQL keywords KW
	*  
	*  SQL  subquery
	*         WHERE
	*         GROUP BY with ROLLUP, CUBE, GROUPING SETS
	*         HAVING
	*         ORDER BY
	*  
	*  SQL  RB
	*  UNION
	*  EXCEPT
	*  INTERSECT
	*  JOIN LJ
	*    INNER
	*    LEFT [OUTER]
	*    RIGHT [OUTER]
	*    FULL [OUTER]
	*    CROSS
	*    ON
	*    APPLY
	*    
	*  CTE Common Table Expression	
	*     WITH cte (col) AS (
	*       SELECT
	*     ),
	*     cte AS (
	*       SELECT
	*        FROM cte
	*      ),
	*     SELECT
	*     FROM
	*     
	*  above in 'SQL clauses' but inside select
	*    TOP (20) PERCENT
	*    INTO  
	*    FROM
	*    
	*  CASE WHEN 
	*
	* _*/
	public class SQLFormatter
	{


		public const string RELEASE = "6.25.09.28";

		public const string RELEASEDATE ="2025-09-28";






		/** Class has to be created with constructor with OptionAPI Class
		*  - e.g. OptionsGUIAPIDefault, OptionsGUIAPITest1, or OptionsGUIAPIDelivery etc.
		*  if created with OptionsGUIAPIDefault, then all options are set to Deliver options.
		*/
		public SQLFormatter(OptionsApi c)
		{
			
			this.gui = c;
		}

		public SQLFormatter()
		{
			
			this.gui = new OptionsApi();


		}




		/** for unittesting
		*/
		public virtual TokenList formatSQL(string unformattedStatement, bool b)
		{
			if (b)
			{
				TokenDebug.setDebugOn();
			}

			return formatSQL(unformattedStatement);
		}

		/** formatSQL()
		 *
		 *
		 *  This is the main class. Creates the TokenList and
		 *  call the parser and the beautifier classes,
		 *  which identify the tokens and add format informations.
		 *  Afterwards it calls the Output class which creates the output string.
		 *
		 *  The result is a temp table with format informations.
		 *
		 *
		 *  */
		public virtual TokenList formatSQL(string unformattedStatement)
		{


			// Every call starts from a fresh token list built from the input, so a formatter
			// instance keeps only the result of its last call.
			this.tokenlist = InputSQL.createTokenList(unformattedStatement, gui);

			// With whole-statement formatting off, the input line breaks are copied and no parser
			// pass runs, so keywords, brackets and aliases stay unrecognised.
			if (gui.ist(Option.NOFORMATWHOLESQL))
			{

				Beautifier.init(tokenlist);
				RulesLinebreak.copyLinebreakFromInput();
				tokenlist.createLineList();

				return tokenlist;
			}

			// Every parser class takes the token list through static state, so they must be
			// reinitialised here before any pass; otherwise they would still point at the previous
			// statement.
			initClassesWithTokenList();

			// Comments are replaced and bracket comma counts gathered before any keyword pass,
			// because the later passes skip comment tokens and read the bracket data.
			ParserPreparer.prepareTokenlistForParsing();
			ParserPreparer.replaceLineComment();
			ParserPreparer.replaceParaComment();
			ParserPreparer.suppressComment();
			ParserPreparer.assignTokenToBracketAndCountCommasInBracket();
			ParserPreparer.removeUnnecessaryBrackets(Skip.NIFZ);


			// DDL runs before SQL so that the later SQL, stored procedure and structure passes can
			// skip tokens already marked as inside DDL.
			DDLMaster.parse(Skip.IS_IN_COMMENT, Skip.NOT_1ST_IN_GROUP);


			InDDL.parseStartDDL(Skip.IS_IN_COMMENT, Skip.NOT_1ST_IN_GROUP);
			InDDL.parseEndDDL(Skip.NIFZ);
			InDDL.parseInDDL();


			// sets Bracket.setSurroundsDDLCreateParms
			Structure.parse_DDL_Structure(Skip.IS_NOT_IN_DDL, Skip.NIFZ, Skip.NOT_1ST_IN_GROUP);


			// SQL master keywords must be known before the CASE structure pass, which skips them.
			SQLMaster.parse(Skip.NIFZ, Skip.IS_IN_TOKEN_GROUP);


			InSQL.parseStartSQL(Skip.NIFZ, Skip.NOT_1ST_IN_GROUP);
			InSQL.parseInSQLSemicolon(Skip.NIFZ);


			// SQLStructure designates structure keywords as SQLStructkw structk1 in 1st pass
			SQLStructure.parseMergeStructureKeywords(Skip.IS_NOT_IN_SQL_SEMICOLON, Skip.IS_IN_COMMENT, Skip.NOT_1ST_IN_GROUP);


			// sets Bracket.setSurroundsCase and Bracket.setSurroundsCondition
			Structure.parse_SQL_CASE_Structure(Skip.IS_SQL_MASTER_KEYWORD, Skip.IS_SQL_STRUCTURE_KEYWORD, Skip.IS_NOT_IN_SQL_SEMICOLON, Skip.IS_IN_COMMENT, Skip.NOT_1ST_IN_GROUP);


			// The stored procedure header is parsed before its statements, and SET is only classed
			// as SQL in the second pass after both are done.
			SPHeader.parse(Skip.IS_IN_DDL, Skip.NIFZ, Skip.NOT_1ST_IN_GROUP);
			SPStatement.parse(Skip.NIFZ, Skip.IS_SP_HEADER, Skip.IS_IN_TOKEN_GROUP);

			SPStatement.parse2ndPass_SETisSQL(Skip.IS_IN_COMMENT, Skip.NOT_1ST_IN_GROUP);


			// sets Bracket.surroundingSPParms
			Structure.parse_SPH_SPS_Structure(Skip.IS_SQL_MASTER_KEYWORD, Skip.IS_SQL_STRUCTURE_KEYWORD, Skip.IS_IN_COMMENT, Skip.NOT_1ST_IN_GROUP);
			SPSFlowControl.parse2ndPass_CASE_IF_BEGIN_END_isSQL(Skip.IS_IN_COMMENT, Skip.NOT_1ST_IN_GROUP);


			// The stored procedure start is found before the SQL end and root, while its end and
			// body come after them, because each pass skips tokens already marked as SQL or DDL.
			InSP.parseStartSP(Skip.IS_IN_COMMENT, Skip.IS_IN_SQL, Skip.IS_IN_DDL);


			// Brackets that surround SQL are marked before the SQL end is parsed.
			BracketCategory.parseBrSurroundsSQL(Skip.NIFZ);

			InSQL.parseEndSQL(Skip.IS_IN_COMMENT, Skip.NOT_1ST_IN_GROUP);
			InSQL.parseStartEndRootSQL(Skip.NIFZ);
			InSQL.parseInSQL();


			InSP.parseEndSP(Skip.IS_IN_COMMENT, Skip.IS_IN_DDL, Skip.IS_IN_SQL);
			InSP.parseInSP(Skip.IS_IN_DDL, Skip.IS_IN_SQL);


			SQLStructure.parseAndAssign(Skip.IS_IN_SP, Skip.NIFZ, Skip.IS_IN_TOKEN_GROUP);

			// Flexible indent lengths need the structure keywords assigned by the previous pass.
			SQLStructure.calcFlexibleIndentLengthSQL(Skip.IS_NOT_IN_SQL);

			Alias.parse(Skip.IS_NOT_IN_SQL, Skip.IS_IN_COMMENT);


			SQLFunction.parse(Skip.IS_NOT_IN_SQL, Skip.NIFZ, Skip.IS_IN_TOKEN_GROUP);


			VarType.parse(Skip.NIFZ, Skip.IS_IN_TOKEN_GROUP);


			ReservedWord.parse(Skip.NIFZ, Skip.NOT_1ST_IN_GROUP);


			// Bracket categories come from regex actions first, then from SQL, DDL and stored
			// procedure context; reserved words inside brackets are parsed only after that.
			BracketCategory.parseBracketCategoryFromRegexAction(Skip.NIFZ, Skip.NOT_1ST_IN_GROUP, Skip.IS_NOT_KEYWORD);
			BracketCategory.parseBracketCategorySQL(Skip.NIFZ, Skip.IS_IN_SP);
			BracketCategory.parseBracketCategoryDDL(Skip.NIFZ);
			BracketCategory.parseBracketCategorySP(Skip.NIFZ);


			ReservedWord.parseInBrackets(Skip.NIFZ, Skip.NOT_1ST_IN_GROUP);



			// The beautifier is initialised only after every parser pass, since its rules read the
			// parse flags.
			Beautifier.init(tokenlist);

			ParserPreparer.concatenateDecimaNumber();


			// One-line output sets line breaks only; indentation, escape rules, case, colour and
			// alignment are skipped.
			if (gui.ist(Option.LB_ONELINESQL))
			{
				RulesLinebreak.setLinebreak1LineSQL();
				tokenlist.createLineList();
			}
			else
			{
				Beautifier.beautifyLineBreaksAndIndention();
				Beautifier.beautifyPrimaryIndention();
				Beautifier.applyEscapeCharRules();


				RulesCase.applyGuiLowerUpperCase();
				RulesColor.applyColorRules();
				// The line list must exist before alignment, because alignment measures positions
				// within lines.
				tokenlist.createLineList();
				RulesAlignment.align(tokenlist);

			}
			return this.tokenlist;

		}

		private void initClassesWithTokenList()
		{
			Structure.initParser(this.tokenlist);
			SQLStructure.initParser(this.tokenlist);
			ParserPreparer.init(this.tokenlist);

			SQLMaster.initParser(this.tokenlist);
			DDLMaster.initParser(this.tokenlist);


			// SPHeader has to be set before SPStatement.SET, which has to be
			// set before Structure.parse_SPH_SPS_Structure
			SPHeader.initParser(this.tokenlist);
			// SPStatement is initialised right after SPHeader; the reason is given in the comment
			// above.
			SPStatement.initParser(this.tokenlist);

			InSQL.init(this.tokenlist);
			InDDL.init(this.tokenlist);
			InSP.init(this.tokenlist);
			Alias.init(this.tokenlist);
			SQLFunction.initParser(this.tokenlist);
			VarType.initParser(this.tokenlist);
			ReservedWord.initParser(this.tokenlist);
			DDLStructure.initParser(this.tokenlist);
			SPHeaderStructure.initParser(this.tokenlist);
			SPSFlowControl.initParser(this.tokenlist);
			SQLFlowControl.initParser(this.tokenlist);
			BracketCategory.init(this.tokenlist);
		}




		public virtual TokenList getTokenlist()
		{
			return this.tokenlist;
		}


		public virtual string getFormattedSQLinString()
		{
			// This reads the list from the last formatSQL call, so calling it before any format
			// has no token list to print.
			return (new OutputSQL(this.tokenlist)).getFormattedSQLinString();
		}





		private TokenList tokenlist;
		public OptionsApi gui;
	}
}
