/*
 * Marks one token's place in a structure identified by a keyword name: which KN it belongs to,
 * whether it starts, is inside or ends that structure, and whether it sits at the same bracket
 * level as the master keyword. Each setter replaces the stored keyword with the one given, so a
 * token carries one structure at a time.
 */
namespace com.velvotec.api.tokens.token
{
    using com.velvotec.api.enums;
    using com.velvotec.utilities.java;

     
    public class TokenRoleStructure
    {
        private KN structKeyword;
        private Status inStructure;
        private bool sameBrLevelAsMasterKeyword = false;
        private readonly Token token;
        internal TokenRoleStructure(in Token t)
        {
            this.token = t;
            this.inStructure = Status.OUTSIDE;
        }
        public virtual KN getStructKeyword()
        {
            return structKeyword;
        }

        public virtual void setStartStructure(KN kn)
        {
            if (TokenDebug.isDebug())
            {
                this.token.dbg.addStack(kn);
            }
            this.structKeyword = kn;
            this.inStructure = Status.START;
        }
        public virtual void setInStructure(KN kn)
        {
            if (TokenDebug.isDebug())
            {
                this.token.dbg.addStack(kn);
            }
            this.structKeyword = kn;
            this.inStructure = Status.INSIDE;
        }
        public virtual void setSameBrLvlAsMasterKeyword()
        {
            if (TokenDebug.isDebug())
            {
                this.token.dbg.addStack("");
            }
            // Once set, nothing in this class turns the flag off again.
            this.sameBrLevelAsMasterKeyword = true;
        }
         
        public virtual bool isSameBrLvlAsMasterKeyword()
        {
            return this.sameBrLevelAsMasterKeyword;
        }
        /// <summary>
        /// Both boundary queries first require the stored keyword to equal the requested one, so a
        /// START recorded for another keyword reads as false.
        /// </summary>
        public virtual bool isEndStructure(KN kn)
        {
            if (getStructKeyword() != kn)
            {
                return false;
            }
            return this.inStructure == Status.END || this.inStructure == Status.START_AND_END;
        }
        public virtual bool isStartStructure(KN kn)
        {
            if (getStructKeyword() != kn)
            {
                return false;
            }
            return this.inStructure == Status.START || this.inStructure == Status.START_AND_END;
        }
        public virtual void setEndStructure(KN kn)
        {
            if (TokenDebug.isDebug())
            {
                this.token.dbg.addStack(kn);
            }
            this.structKeyword = kn;
            // Only START turns into START_AND_END; any other value, including a second call on
            // START_AND_END, becomes END.
            if (this.inStructure == Status.START)
            {
                this.inStructure = Status.START_AND_END;
            }
            else
            {
                this.inStructure = Status.END;
            }
        }
        /// <summary>
        /// Compares only the keyword and ignores the status, so START, INSIDE and END tokens all
        /// count.
        /// </summary>
        public virtual bool isInStructure(KN kn)
        {
            return getStructKeyword() == kn;
        }
        /// <summary>
        /// Returns true on the first match; an empty argument list gives false.
        /// </summary>
        public virtual bool isInStructure(params KN[] values)
        {
            foreach (KN kn in values)
            {
                if (isInStructure(kn))
                {
                    return true;
                }
            }
            return false;
        }

        public virtual bool isInStructOnSameLvlAsMasterKeyword(KN kn)
        {
            return isSameBrLvlAsMasterKeyword() && isInStructure(kn);
        }
    }
}
