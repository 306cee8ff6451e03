/*
 * Holds one token's text and integer color, with its length and start position kept twice, once
 * for ANSI and once for UTF-8, plus three flags that record whether alignment spaces, indent
 * spaces or a line break were added. The constructor sets only text and color, so lengths and
 * positions stay 0 and flags stay false until their setters run. Readers get length and position
 * through getLength and getPosition, which pick the ANSI or UTF-8 value from an encoding code.
 */
namespace TellaLin
{
    using com.velvotec.api.enums;

    /*
     * NppToken contains simple data only, but no Indent, Line, ... 
     */
    public class NppToken
    {
        private string text;
        private int color;
        /// <summary>
        /// Lengths are short and are set through short parameters, so they range up to 32767.
        /// Positions are int.
        /// </summary>
        private short lengthANSI;
        private short lengthUTF8;
        private int positionUTF8;
        private int positionANSI;
        private bool addedAlignmnetSpaces;
        private bool addedIndentSpaces;
        private bool addedLinebreak;

        public NppToken(string t, int c)
        {
            text = t;
            color = c;
        }

        public virtual string getText()
        {
            return text;
        }

        public virtual void setText(string s)
        {
            text = s;
        }

        public virtual int getColor()
        {
            return color;
        }

        /// <summary>
        /// The sbyte argument widens to int, so this setter takes only -128 to 127, while the
        /// constructor accepts any int color.
        /// </summary>
        public virtual void setColor(sbyte b)
        {
            color = b;
        }

        private int getLengthANSI()
        {
            return lengthANSI;
        }

        public virtual int getLength(int bufferEncoding)
        {
            // Encoding code 0 selects the ANSI value. Any other code, such as 1, selects the UTF-8
            // value.
            if (bufferEncoding == 0)
            {
                return lengthANSI;
            }
            return lengthUTF8;
        }

        public virtual int getPosition(int bufferEncoding)
        {
            // Uses the same encoding rule as getLength: 0 gives the ANSI position and anything
            // else gives the UTF-8 position.
            if (bufferEncoding == 0)
            {
                return positionANSI;
            }
            return positionUTF8;
        }

        public virtual void setLengthANSI(short i)
        {
            lengthANSI = i;
        }

        private int getLengthUTF8()
        {
            return lengthUTF8;
        }

        public virtual void setLengthUTF8(short i)
        {
            lengthUTF8 = i;
        }

        private int getPositionUTF8()
        {
            return positionUTF8;
        }

        public virtual void setPositionUTF8(int i)
        {
            positionUTF8 = i;
        }

        private int getPositionANSI()
        {
            return positionANSI;
        }

        public virtual void setPositionANSI(int i)
        {
            positionANSI = i;
        }

        public virtual bool isAddedAlignmnetSpaces()
        {
            return addedAlignmnetSpaces;
        }

        public virtual void setAddedAlignmnetSpaces(bool b)
        {
            addedAlignmnetSpaces = b;
        }

        public virtual bool isAddedIndentSpaces()
        {
            return addedIndentSpaces;
        }

        public virtual void setAddedIndentSpaces(bool b)
        {
            addedIndentSpaces = b;
        }

        public virtual bool isAddedLinebreak()
        {
            return addedLinebreak;
        }

        public virtual void setAddedLinebreak(bool b)
        {
            addedLinebreak = b;
        }
    }
}
