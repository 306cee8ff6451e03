/*
 * Marks which tokens belong to SQL statements, groups them into SQL objects, and measures
 * statements and CASE expressions so that short ones can be flagged as small. init must run first:
 * it stores the token list in a static field and picks the dialect parser, which is the Oracle
 * subclass for Oracle and ANYSQL. The static passes parseStartSQL, parseStartEndRootSQL,
 * parseEndSQL and parseInSQLSemicolon each reset the shared list's loop index, walk it with their
 * own skip filters and set roles on tokens. parseInSQL then spreads the in-SQL role, builds the
 * SQL objects and computes lengths and small flags. The static sqlStack is shared, and several
 * passes recreate it.
 */
using System.Collections.Generic;
using com.velvotec.api.enums;
using com.velvotec.api.options;
using com.velvotec.api.tokens;
using com.velvotec.api.tokens.token;



namespace com.velvotec.api.parser.anchor
{
    /**
     * This class identifies the essential tokens which belong to 
     * an SQL statement. Typically this is from the initial keyword 
     * till the first semicolon.
     * An SQL statement may contain other SQL statements, e.g. The subquery 
     * in a where-condition.
     * But all SQL statements have in common, that they start with a keyword 
     * and end with a semicolon.
     * The SQL class identifies these boundaries as the first step of 
     * parsing an SQL-file.
     * It then assigns the length to the statements and CASE expressions 
     * and marks the small ones.
     */

    public class InSQL
    {

        /// <summary>
        /// Shared by every pass. Each pass resets its loop index before walking, so two passes must
        /// never run interleaved.
        /// </summary>
        protected internal static TokenList tokenlist;
        /// <summary>
        /// The instance methods parseInSQLStmt, parseEndSQL and parseEndRootSQL are called through
        /// this object, so the Oracle overrides take effect only after init.
        /// </summary>
        public static InSQL parser;
        /// <summary>
        /// Holds the start tokens of the statements that are open, with the innermost last. The
        /// instance end hooks read and pop it, so they are only valid during the passes that
        /// rebuild it.
        /// </summary>
        protected internal static IList<Token> sqlStack;


        public static void init( TokenList tl )
        {
            tokenlist = tl;
            switch( tl.getGui().getDb().innerEnumValue )
            {
                case DB.InnerEnum.ANYSQL:
                    parser = new InSQL.Oracle();
                    break;
                case DB.InnerEnum.ORACLE:
                    parser = new InSQL.Oracle();
                    break;
                default:
                    parser = new InSQL();
                    break;
            }
        }


        /// <summary>
        /// Order matters. In-SQL roles must be complete before tokens are assigned to SQL objects,
        /// and lengths must exist before the small flags are chosen. calcLengthCASE also stores the
        /// length that determineSmallCASE reads.
        /// </summary>
        public static void parseInSQL()
        {
            parser.parseInSQLStmt();
            buildListAndAssignTokens();
            calcLengthSQL();
            determineSmallSQL();
            calcLengthCASE();
            determineSmallCASE();
        }

        
        
        /// <summary>
        /// Each in-SQL token gets the SQL of the innermost open start token. In "SELECT x FROM t
        /// WHERE a IN (SELECT b FROM u)", the inner tokens go to the inner SQL. Once the inner end
        /// token is popped, the following tokens go back to the outer SQL.
        /// </summary>
        private static void buildListAndAssignTokens()
        {
            SQLList sqlList = tokenlist.getSqllist();
            tokenlist.resetLoopIndex();

            sqlStack = new List<Token>();

            while( tokenlist.hasMoreTokens() )
            {
                Token token = tokenlist.getNextAfterHasMore();
                if( !token.roleStmt.isInSQL() )
                {
                    // Tokens outside SQL get the default sql0 of the zero token.
                    token.setSQL( tokenlist.getZero().sql0 );
                    // Resets statement nested-ness in case code finished with typo
                    if( sqlStack.Count > 0 )
                    {
                        sqlStack.Clear();
                    }
                    continue;
                }

                if( token.roleStmt.isStartSQL() )
                {
                    sqlStack.Add( token );
                    // The new SQL is registered in the list and flagged as root when its start
                    // token began a root statement.
                    SQL sql = sqlList.addSql( token, token.roleStmt.isStartRootSQL() );
                    token.setSQL( sql );
                }
                // An in-SQL token with no open start is only logged. No SQL is assigned to it
                // here.
                if( sqlStack.Count == 0 )
                {
                    token.logIllegalStateException( "sqlstack empty. Illegal situation");
                    continue;
                }
                token.setSQL( sqlStack[sqlStack.Count-1].getSQL() );


                if (token.roleStmt.isEndSQL())
                {
                    sqlStack.RemoveAt( sqlStack.Count-1 );
                }
            }

            // Runs only after every token has its SQL.
            tokenlist.getSqllist().finaliseSQLList();
        }


        /// <summary>
        /// Decides whether the token ends the innermost open statement: a delimiter or the last
        /// token always does, and otherwise the next token decides.
        /// </summary>
        protected internal virtual void parseEndSQL( Token token )
        {
            if( token.roleToken.isDelimiter() )
            {
                token.roleStmt.setEndSQL();
            }
            else if( token.isLastToken() )
            {
                token.roleStmt.setEndSQL();
            }
            else
            {
                parseEndSQLTokenNext(token);
            }
        }

        private void parseEndSQLTokenNext( Token token )
        {
            Token next = tokenlist.getNextNonEmptyNonComment(token);
            // A closing bracket that wraps a subquery ends the inner statement at the token before
            // it.
            if( next.eq(")") && next.getBracket().isSurroundsSQL() )
            {
                token.roleStmt.setEndSQL();
                return;
            }
            if( next.eq(KG.SP_HEADER_STRUCTURE) )
            {
                // There is no return here, but the checks below can only set the end again or
                // return, so the result stands.
                token.roleStmt.setEndSQL();
            }
            if( next.eq(KG.SP_STMT_STARTER) )
            {
                token.roleStmt.setEndSQL();
                return;
            }
            // The stack is non-empty here because parseEndSQL calls this hook only while a
            // statement is open.
            Token startSQL = sqlStack[ sqlStack.Count-1 ];
            if( startSQL.isAlso(KN.MERGE) )
            {
                // While the innermost statement is a MERGE, no following token ends it.
                return;
            }
            // A new statement starting next ends the current one, except after "(": in "IN (
            // SELECT", the bracket does not end the outer statement.
            if( next.roleStmt.isStartSQL() && !token.eq("(") )
            {
                token.roleStmt.setEndSQL();
            }
            else if( next.roleStmt.isStartDDL() )
            {
                token.roleStmt.setEndSQL();
            }
            else if( next.isAlso(KN.MERGE_WHEN,KN.MERGE_OUTPUT) )
            {
                // The innermost statement is not a MERGE here, so WHEN or OUTPUT ends an inner
                // INSERT or UPDATE only when the outermost statement is a MERGE.
                Token start = sqlStack[0];
                if( start.isAlso(KN.MERGE) )
                {
                    token.roleStmt.setEndSQL();
                }
                else
                {
                    // inner UPDATE or INSERT of merge, not the end
                    ;
                }
            }
        }

        



        /// <summary>
        /// Statements whose master keyword is UNION are never marked. The test is strict: with a
        /// width of 60, a length of 59 is small and a length of 60 is not.
        /// </summary>
        private static void determineSmallSQL()
        {
            tokenlist.resetLoopIndex();
            while( tokenlist.hasMoreTokens() )
            {
                Token token = tokenlist.getNextAfterHasMore(Skip.IS_NOT_IN_SQL);

                SQL sql = token.getSQL();
                if( sql.getMasterKeyword().isAlso(KN.UNION) )
                {
                    continue;
                }
                if( sql.getLength() < tokenlist.getGui().getInt(Option.LB_WIDTH_SMALL_SQL) )
                {
                    if( token.roleStmt.isInSQL() )
                    {
                        token.roleStmt.setInSmallSQL();
                    }
                }
            }
        }
        


        /// <summary>
        /// Handles one CASE at a time. A nested CASE does not restart tracking, so its tokens
        /// follow the outer CASE's flag. Unlike the SQL test, the limit is inclusive, and a length
        /// of zero is never small.
        /// </summary>
        private static void determineSmallCASE()
        {
            tokenlist.resetLoopIndex();

            bool startTokenSeen = false;
            bool smallCase = false;
            Token startTokenCase, endTokenCase = null;
            while( tokenlist.hasMoreTokens() )
            {
                Token token = tokenlist.getNextAfterHasMore(Skip.IS_NOT_IN_SQL);

                if( !startTokenSeen && token.eq(KN.CASE) )
                {
                    startTokenSeen = true;
                    startTokenCase = token;
                    endTokenCase = startTokenCase.key.getEndToken();
                    int len = startTokenCase.key.getLengthKeyStatement();
                    if( len > 0 && len <= tokenlist.getGui().getInt(Option.LB_WIDTH_SMALL_CASE) )
                    {
                        smallCase = true;
                    }
                }

                if( startTokenSeen )
                {
                    if( smallCase )
                    {
                        token.roleStmt.setInSmallCASE();
                    }
                    if( token == endTokenCase )
                    {
                        startTokenSeen = false;
                        smallCase = false;
                    }
                }
            }
        }
        

        



        // all in one SQL
        private static void calcLengthSQL()
        {
            // Each token adds its length without blanks plus one. "SELECT a FROM t ;" gives
            // 7+2+5+2+2 = 18.
            tokenlist.resetLoopIndex();
            while( tokenlist.hasMoreTokens() )
            {
                Token token = tokenlist.getNextAfterHasMore(Skip.IS_NOT_IN_SQL);

                SQL sql = token.getSQL();
                if( token.roleStmt.isStartSQL() )
                {
                    // A start token resets the length, so only the tokens of this statement are
                    // counted from here.
                    sql.setLength(0);
                }
                sql.increaseLength(token.getLengthWithoutBlanks()+1);

                if( token.roleStmt.isEndSQL() )
                {
                    // When a nested statement ends, its whole length is added to its root, so a
                    // root's length includes its subqueries.
                    if( sql.isNotRootSQL() )
                    {
                        token.getItsRootSql().increaseLength( sql.getLength() );
                    }
                }
            }
        }
        



        /// <summary>
        /// Counts the tokens from a CASE through its key's end token, both included, and stores the
        /// total on the CASE key. A CASE nested inside an open one gets no length from this pass.
        /// </summary>
        private static void calcLengthCASE()
        {
            tokenlist.resetLoopIndex();

            bool startTokenSeen = false;
            int caseLength = 0;
            Token startTokenCase = null, endTokenCase = null;
            while( tokenlist.hasMoreTokens() )
            {
                Token token = tokenlist.getNextAfterHasMore(Skip.IS_NOT_IN_SQL);
                if( !startTokenSeen && token.eq(KN.CASE) )
                {
                    startTokenSeen = true;
                    startTokenCase = token;
                    endTokenCase = startTokenCase.key.getEndToken();
                    caseLength = 0;
                }
                if( startTokenSeen )
                {
                    caseLength += token.getLengthWithoutBlanks()+1;
                }
                if( startTokenSeen && token == endTokenCase )
                {
                    startTokenSeen = false;
                    startTokenCase.key.setLengthKeyStatement( caseLength );
                }
            }
        }
        






        /// <summary>
        /// Pushes start tokens, asks the dialect hook about each token while a statement is open,
        /// and pops when the hook marked an end. A start token itself is also checked.
        /// </summary>
        public static void parseEndSQL( params Skip[] values )
        {
            sqlStack = new List<Token>();
            tokenlist.resetLoopIndex();
            while( tokenlist.hasMoreTokens() )
            {
                Token token = tokenlist.getNextAfterHasMore(values);
                if( token.roleStmt.isStartSQL() )
                {
                    sqlStack.Add( token );
                }
                if( sqlStack.Count > 0 )
                {
                    parser.parseEndSQL(token);
                    if( token.roleStmt.isEndSQL() )
                    {
                        sqlStack.RemoveAt( sqlStack.Count-1 );
                    }
                }
            }
        }


        /// <summary>
        /// Marks tokens from a start through a delimiter or the last token. It also stops at a ")"
        /// at or below the bracket level of the first start, so a subquery's closing bracket is
        /// marked and stops the run. Nested starts keep the outer level.
        /// </summary>
        public static void parseInSQLSemicolon( params Skip[] values )
        {
            bool inSQL = false;
            int bracketLevel = 0;
            tokenlist.resetLoopIndex();
            while( tokenlist.hasMoreTokens() )
            {
                Token token = tokenlist.getNextAfterHasMore(values);
                if( token.roleStmt.isStartSQL() )
                {
                    if( !inSQL )
                    {
                        bracketLevel = token.getBracketLevel();
                    }
                    inSQL = true;
                }
                if( inSQL )
                {
                    token.roleStmt.setInSQLSemicolon();
                    if( token.roleToken.isDelimiter() || token.isLastToken() )
                    {
                        inSQL = false;
                    }
                    if( token.eq(")") && token.getBracketLevel() <= bracketLevel )
                    {
                        inSQL = false;
                    }
                }
            }
        }
        
        






        /// <summary>
        /// Start and end tokens are skipped because their roles were set by earlier passes. Every
        /// other token copies the in-SQL role from the token returned by getLastNonEmpty, unless
        /// that token ended a root statement.
        /// </summary>
        private void parseInSQLStmt()
        {
            tokenlist.resetLoopIndex();
            while( tokenlist.hasMoreTokens() )
            {
                Token token = tokenlist.getNextAfterHasMore();
                if( token.roleStmt.isStartSQL() )
                {
                    continue; // SQL has already been set previously
                }
                if( token.roleStmt.isEndSQL() )
                {
                    continue;
                }
                Token tokenLast = token.getLastNonEmpty();
                if( tokenLast.roleStmt.isEndRootSQL() )
                {
                    continue;
                }
                if( tokenLast.roleStmt.isInSQL() )
                {
                    token.roleStmt.setInSQL();
                }
            }
        }
        


        /// <summary>
        /// A start pushed onto an empty stack becomes a root. Each end token goes to the dialect
        /// hook, which decides about the root end.
        /// </summary>
        public static void parseStartEndRootSQL( params Skip[] values )
        {
            sqlStack = new List<Token>();
            tokenlist.resetLoopIndex();
            while( tokenlist.hasMoreTokens() )
            {
                Token token = tokenlist.getNextAfterHasMore(values);
                if( token.roleStmt.isStartSQL() )
                {
                    parseStartRootSQL( token, sqlStack );
                }
                if( token.roleStmt.isEndSQL() )
                {
                    parser.parseEndRootSQL(token);
                }
            }
        }
        



        /// <summary>
        /// Every token in the SQL_MASTER keyword group becomes a statement start.
        /// </summary>
        public static void parseStartSQL( params Skip[] skipValues )
        {
            tokenlist.resetLoopIndex();
            while( tokenlist.hasMoreTokens() )
            {
                Token token = tokenlist.getNextAfterHasMore(skipValues);
                if( token.isAlso(KG.SQL_MASTER) )
                {
                    token.roleStmt.setStartSQL();
                }
            }
        }




        /// <summary>
        /// Pops the innermost start, and a pop on an empty stack is skipped. An empty stack makes
        /// this token the root end. A delimiter or the last token also ends the root and clears the
        /// stack, so unbalanced nesting does not carry into the next statement.
        /// </summary>
        protected internal virtual void parseEndRootSQL( Token token )
        {
            if( sqlStack.Count > 0 )
            {
                sqlStack.RemoveAt(sqlStack.Count-1);
            }
            if( sqlStack.Count == 0 )
            {
                token.roleStmt.setEndRootSQL(sqlStack);
            }
            else if( token.isLastToken() )
            {
                token.roleStmt.setEndRootSQL(sqlStack);
                sqlStack.Clear();
            }
            else if( token.roleToken.isDelimiter() )
            {
                token.roleStmt.setEndRootSQL( sqlStack );
                sqlStack.Clear();
            }
        }




        /// <summary>
        /// Only the start that finds the stack empty is marked as root.
        /// </summary>
        private static void parseStartRootSQL(Token token, IList<Token> sqlStack)
        {
            sqlStack.Add( token );
            if( sqlStack.Count == 1 )
            {
                token.roleStmt.setStartRootSQL();
            }
        }

        





        /// <summary>
        /// Adds one more terminator: "run" or "/" at the zero token's b0 bracket, with at least one
        /// line break before it, ends the root statement.
        /// </summary>
        public class Oracle : InSQL
        {
            protected internal override void parseEndRootSQL( Token token )
            {
                base.parseEndRootSQL( token );

                // The base rules already ended the root, so there is nothing more to check.
                if( token.roleStmt.isEndRootSQL() )
                {
                    return;
                }
                Token next = tokenlist.getNextNoComment(token);

                // if end run in a new line, SQL is ended. Or if newline '/' ended.
                if( next.eqLc("run","/") )
                {
                    if( next.getBracket() == tokenlist.getZero().b0 )
                    {
                        // A "run" or "/" on the same line as the token does not end the statement.
                        if( next.inp.getNbrOfLinebreaks() > 0 )
                        {
                            // The end token of the SQL is set explicitly, then the root end is
                            // marked and the stack cleared, as in the base delimiter case.
                            token.getSQL().setEndToken( token );
                            token.roleStmt.setEndRootSQL( sqlStack );
                            sqlStack.Clear();
                        }
                    }
                }
            }
        }
    }
}
