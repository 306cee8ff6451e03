/*
 * Holds one token's indentation: a primary indent in spaces, extra indent spaces on top of it, and
 * indent levels to apply before and after the token. alignAndLock copies an anchor token's primary
 * indent plus a shift and then locks it. While it is locked, setPrimaryIndent and addPrimaryIndent
 * do nothing and only moveWhenAlignedAndLocked can still shift the value. getIndentTotal adds the
 * extra spaces to the primary indent, and TokenNow uses that total as the start length of a new
 * line.
 */
namespace com.velvotec.api.tokens.token
{
    using com.velvotec.utilities.java;
    public class TokenPrimaryIndent
    {
        /// <summary>
        /// Public and only set to true within this class; once true it freezes the primary indent
        /// against the ordinary setters.
        /// </summary>
        public bool alignedAndLockedIndent = false;
        private bool indent2Cursor = false;

        private int indentLevelsBeforeT = 0;
        private int addIndentLevelsAfterT = 0;
        private int primaryIndent = 0;
        private readonly Token token;
        private int nbrOfExtraIndentSpaces = 0;
        internal TokenPrimaryIndent(in Token t)
        {
            this.token = t;
        }
        /// <summary>
        /// Does nothing unless locked; converts levels to spaces with the GUI's spaces per level,
        /// so 2 levels at 4 spaces add 8, and a negative count moves left.
        /// </summary>
        public virtual void moveWhenAlignedAndLocked(int nbrIndentLevels)
        {
            if (!alignedAndLockedIndent)
            {
                return;
            }
            primaryIndent += nbrIndentLevels * token.getTokenlist().getGui().getSpacesPerLvl();
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack("+" + nbrIndentLevels + "=" + primaryIndent);
            }
        }
         
        public virtual int getIndentLevelsAfterT()
        {
            return addIndentLevelsAfterT;
        }
        public virtual void setIndent2CursorPerformed()
        {
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack("");
            }
            indent2Cursor = true;
        }

        public virtual bool isIndent2Cursor()
        {
            return indent2Cursor;
        }
        /// <summary>
        /// A null argument leaves the stored level unchanged, which lets setIndent update only one
        /// of the two values.
        /// </summary>
        public virtual void setIndentLevelsAfterT(int? i)
        {
            if ( ! i.HasValue)
            {
                return;
            }
            if (TokenDebug.isDebug())
            {
                this.token.dbg.addStack(i.ToString()??"");
            }
            this.addIndentLevelsAfterT = i.Value;
        }

         
        public virtual int getIndentLevelsBeforeT()
        {
            return indentLevelsBeforeT;
        }

        private void setIndentLevelsBeforeT(int? i)
        {
            if (i.HasValue)
            {
                if (TokenDebug.isDebug())
                {
                    this.token.dbg.addStack(i.ToString()??"");
                }
                this.indentLevelsBeforeT = i.Value;
            }
        }

        public virtual void setIndent(int? indentLevelsBeforeT, int? indentLevelsAfterT)
        {
            setIndentLevelsBeforeT(indentLevelsBeforeT);
            setIndentLevelsAfterT(indentLevelsAfterT);
        }

        /// <summary>
        /// Adds indent levels after the token only, like setIndent(null, additional).
        /// </summary>
        public virtual void setIndent(int additional)
        {
            setIndent(null, additional);
        }

        public virtual void setPrimaryIndent(int i)
        {
            if (alignedAndLockedIndent)
            {
                return;
            }
            // Negative values are clamped to 0 here, but addPrimaryIndent adds without clamping.
            if (i < 0)
            {
                i = 0;
            }
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(i);
            }
            primaryIndent = i;
        }

         
        public virtual int getPrimaryIndent()
        {
            return primaryIndent;
        }
         
        public virtual void addPrimaryIndent(int i)
        {
            if (alignedAndLockedIndent)
            {
                return;
            }
            primaryIndent += i;
             
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack("+" + i + "=" + primaryIndent);
            }
        }

       
        public virtual bool isAlignedAndLockedIndent()
        {
            return alignedAndLockedIndent;
        }
         
        public virtual void alignAndLock(Token tAnchor, int shiftLevel, int shiftChar)
        {
            // A second call on a locked token keeps the first alignment and only notes the attempt
            // in the debug trace.
            if (alignedAndLockedIndent)
            {
                if (TokenDebug.isDebug())
                {
                    token.dbg.addStack(" already locked!!");
                }
                return;
            }
            // Cleared directly rather than through setIndentLevelsBeforeT, so this reset appears
            // in no debug trace.
            this.indentLevelsBeforeT = 0;
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack("tAnchor ix: " + tAnchor.getIndex());
                token.dbg.addStack("tAnchor   : " + tAnchor.getTextLower());
                token.dbg.addStack("shiftLvl  : " + shiftLevel);
                token.dbg.addStack("shiftChar : " + shiftChar);
            }
            // Example: anchor primary indent 8, shiftLevel 1 at 4 spaces per level and shiftChar 2
            // give 8 + 4 + 2 = 14. Only the anchor's primary indent is used, not its extra spaces.
            primaryIndent = tAnchor.ind.getPrimaryIndent() + shiftLevel * token.getTokenlist().getGui().getSpacesPerLvl() + shiftChar;
             
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack("primaryInd: " + primaryIndent);
            }
            alignedAndLockedIndent = true;
        }

        /// <summary>
        /// Aligns to the anchor's primary indent with no shift.
        /// </summary>
        public virtual void alignAndLock(Token tAnchor)
        {
            alignAndLock(tAnchor, 0, 0);
        }

        /// <summary>
        /// No clamp here, so repeated reductions can take the extra spaces below 0, whereas
        /// setNbrOfExtraIndent clamps at 0.
        /// </summary>
        public virtual void reduceNbrOfExtraIndent(int i)
        {
            this.nbrOfExtraIndentSpaces -= i;
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack("-" + i + "=" + nbrOfExtraIndentSpaces);
            }
        }
         
        public virtual void setNbrOfExtraIndent(int i)
        {
            if (i < 0)
            {
                i = 0;
            }
            if (TokenDebug.isDebug())
            {
                token.dbg.addStack(i);
            }
            nbrOfExtraIndentSpaces = i;
        }

        /// <summary>
        /// Total indent in spaces, e.g. a primary indent of 12 plus 3 extra spaces gives 15.
        /// </summary>
        public virtual int getIndentTotal()
        {
            return primaryIndent + nbrOfExtraIndentSpaces;
        }
    }
}
