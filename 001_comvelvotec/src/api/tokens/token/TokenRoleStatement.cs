/*
 * Records where one token stands relative to several kinds of statement: root SQL, SQL, SQL ended
 * by semicolon, DDL, stored procedure, and small SQL or CASE parts. Each kind has its own Status,
 * starting at OUTSIDE, and the setters move it to START, INSIDE, END or START_AND_END. The isStart
 * and isEnd queries look for one side of a boundary, while the isIn queries accept any of the four
 * values other than OUTSIDE. setEndRootSQL also closes SQL on this token by draining a stack of
 * open statement tokens.
 */
namespace com.velvotec.api.tokens.token
{
    using com.velvotec.api.enums;
    using com.velvotec.utilities.java;
    using System.Collections.Generic;

     
    public class TokenRoleStatement
    {
        private Status inDDL;
        private Status inSQL;
        private Status inSQLSemicolon;
        private Status inSP;
        /// <summary>
        /// This class only ever sets inSmallSQL, inSmallCASE and inSQLSemicolon to INSIDE; it has
        /// no start or end setters for them.
        /// </summary>
        private Status inSmallSQL;
        private Status inSmallCASE;
        private Status inRootSQL;
        private readonly Token token;
        /// <summary>
        /// Every status begins as OUTSIDE, so each isIn query is false until a setter runs.
        /// </summary>
        internal TokenRoleStatement(Token t)
        {
            this.token = t;
            inSmallSQL = Status.OUTSIDE;
            inSmallCASE = Status.OUTSIDE;
            inRootSQL = Status.OUTSIDE;
            inSP = Status.OUTSIDE;
            inSQL = Status.OUTSIDE;
            inSQLSemicolon = Status.OUTSIDE;
            inDDL = Status.OUTSIDE;
        }
        public virtual bool isEndRootSQL()
        {
            return inRootSQL == Status.END || inRootSQL == Status.START_AND_END;
        }
        public virtual bool isEndSQL()
        {
            return inSQL == Status.END || inSQL == Status.START_AND_END;
        }
        public virtual bool isEndDDL()
        {
            return inDDL == Status.END || inDDL == Status.START_AND_END;
        }
        public virtual bool isEndSP()
        {
            return inSP == Status.END || inSP == Status.START_AND_END;
        }

        /// <summary>
        /// START and END count as inside, so a token that opens or closes a statement belongs to
        /// it; OUTSIDE and any value not listed here count as outside.
        /// </summary>
        private bool isIn(Status ts)
        {
            return ts == Status.START || ts == Status.START_AND_END || ts == Status.INSIDE || ts == Status.END;
        }
        public virtual bool isInSPorDDL()
        {
            return isInSP() || isInDDL();
        }
        public virtual bool isInDDL()
        {
            return isIn(inDDL);
        }
        public virtual bool isInDDLAndNotInSQL()
        {
            return isIn(inDDL) && !isIn(inSQL);
        }
        /// <summary>
        /// Same result as isInSQL; likewise isSP matches isInSP.
        /// </summary>
        public virtual bool isSQL()
        {
            return isInSQL();
        }

        public virtual bool isSP()
        {
            return isIn(inSP);
        }
        public virtual bool isInSQL()
        {
            return isIn(inSQL);
        }
        public virtual bool isInSQLSemicolon()
        {
            return isIn(inSQLSemicolon);
        }
        public virtual bool isNotInSQL()
        {
            return !isInSQL();
        }
        public virtual bool isNotInDDL()
        {
            return !isIn(inDDL);
        }
        public virtual bool isInSP()
        {
            return isIn(inSP);
        }

        public virtual bool isNotInSP()
        {
            return !isIn(inSP);
        }

        public virtual bool isInSmallSQL()
        {
            return isIn(inSmallSQL);
        }
        public virtual bool isInSmallSQLorCASE()
        {
            return isIn(inSmallSQL) || isIn(inSmallCASE);
        }
        public virtual bool isInSmallCASE()
        {
            return isIn(inSmallCASE);
        }
        /// <summary>
        /// Reads the status written by setStartRootSQL and setEndRootSQL; START_AND_END means the
        /// root statement both starts and ends on this token.
        /// </summary>
        public virtual bool isStartRootSQL()
        {
            return inRootSQL == Status.START || inRootSQL == Status.START_AND_END;
        }
        public virtual bool isStartSQL()
        {
            return inSQL == Status.START || inSQL == Status.START_AND_END;
        }
        public virtual bool isStartDDL()
        {
            return inDDL == Status.START || inDDL == Status.START_AND_END;
        }
        public virtual bool isStartSP()
        {
            return inSP == Status.START || inSP == Status.START_AND_END;
        }


        /// <summary>
        /// Closes the root SQL on this token, then empties the given stack. Each SQL master keyword
        /// token popped marks this token as an SQL end, so nested SQL statements close together
        /// with the root. The caller's list is cleared.
        /// </summary>
        public virtual void setEndRootSQL(IList<Token> sqlStack)
        {
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(true);
            }
            // Only a START already on this token turns into START_AND_END; INSIDE, END and
            // START_AND_END all become END.
            if (inRootSQL == Status.START)
            {
                inRootSQL = Status.START_AND_END;
            }
            else
            {
                inRootSQL = Status.END;
            }
            // Pops from the end of the list, so the most recently pushed token comes off first;
            // tokens that are not SQL master keywords are dropped without effect. After one
            // setEndSQL, further calls keep the same status, so several nested master keywords
            // mark this token exactly as one would.
            while (sqlStack.Count > 0)
            {
                Token tSQLStack = sqlStack[sqlStack.Count - 1];
                sqlStack.RemoveAt(sqlStack.Count - 1);
                if (tSQLStack.isAlso(KG.SQL_MASTER))
                {
                    setEndSQL();
                }
            }
        }
        /// <summary>
        /// A token that already starts the SQL becomes START_AND_END, so a one-token statement
        /// reports both start and end; START_AND_END stays, and any other status, including
        /// OUTSIDE, becomes END.
        /// </summary>
        public virtual void setEndSQL()
        {
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(true);
            }
            if (inSQL == Status.START)
            {
                inSQL = Status.START_AND_END;
            }
            else if (inSQL != Status.START_AND_END)
            {
                inSQL = Status.END;
            }
        }
        public virtual void setEndDDL()
        {
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(true);
            }
            // Unlike setEndSQL, a second call on a token already at START_AND_END turns it into
            // END; setEndSP behaves the same way.
            if (inDDL == Status.START)
            {
                inDDL = Status.START_AND_END;
            }
            else
            {
                inDDL = Status.END;
            }
        }

        public virtual void setEndSP()
        {
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(true);
            }
            if (inSP == Status.START)
            {
                inSP = Status.START_AND_END;
            }
            else
            {
                inSP = Status.END;
            }
        }

        public virtual void setInSQL()
        {
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(true);
            }
            // Overwrites any previous value, including START or END, so calling it after a start
            // or end setter on the same token removes that boundary.
            inSQL = Status.INSIDE;
        }
        public virtual void setInSQLSemicolon()
        {
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(true);
            }
            inSQLSemicolon = Status.INSIDE;
        }
        public virtual void setInDDL()
        {
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(true);
            }
            inDDL = Status.INSIDE;
        }

        public virtual void setInSP()
        {
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(true);
            }
            inSP = Status.INSIDE;
        }

        public virtual void setInSmallSQL()
        {
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(true);
            }
            inSmallSQL = Status.INSIDE;
        }
        public virtual void setInSmallCASE()
        {
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(true);
            }
            inSmallCASE = Status.INSIDE;
        }
        public virtual void setStartRootSQL()
        {
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(true);
            }
            inRootSQL = Status.START;
        }
        public virtual void setStartSQL()
        {
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(true);
            }
            // Overwrites any status, so a token marked INSIDE or END before becomes a plain START.
            inSQL = Status.START;
        }
        public virtual void setStartDDL()
        {
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(true);
            }
            inDDL = Status.START;
        }

        public virtual void setStartSP()
        {
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(true);
            }
            inSP = Status.START;
        }

        public virtual bool isInSQLMasterKeywordSameLvl(params KN[] kn)
        {
            // Uses the token's SQL master keyword; the test is true only when that keyword matches
            // one of the given names and sits at the same bracket level as this token, so a token
            // nested one bracket deeper than its master keyword gets false.
            Token tt = token.getMasterKeywordSQL();
            if (tt.isAlso(kn) && tt.getBracketLevel() == token.getBracketLevel())
            {
                return true;
            }
            return false;
        }

        public virtual bool isInSPHeaderSameLvl(params KN[] kn)
        {
            // Same test as isInSQLMasterKeywordSameLvl, but against the token returned by getSPS.
            Token tt = token.getSPS();
            if (tt.isAlso(kn) && tt.getBracketLevel() == token.getBracketLevel())
            {
                return true;
            }
            return false;
        }
    }
}
