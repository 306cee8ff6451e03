namespace com.velvotec.api.enums
{
    /// <summary>
    /// Colour group of a token. getOrdinal() is the Scintilla style number in the name (the
    /// plug-in styles text with it); getFromOrdinal takes that number, so the bracket colours
    /// (bracket level modulo 8, RulesColor) cycle through the styles 0 to 7.
    /// </summary>
    public sealed class TokenColorGroup
    {
        public static readonly TokenColorGroup BRACKET_00          = new TokenColorGroup(0);
        public static readonly TokenColorGroup BRACKET_01          = new TokenColorGroup(1);
        public static readonly TokenColorGroup RESERVEDWORD_02     = new TokenColorGroup(2);
        public static readonly TokenColorGroup LINECOMMENT_03      = new TokenColorGroup(3);
        public static readonly TokenColorGroup DEFAULT_04          = new TokenColorGroup(4);
        public static readonly TokenColorGroup BLOCKCOMMENT_05     = new TokenColorGroup(5);
        public static readonly TokenColorGroup MASTERKEYWORD_06    = new TokenColorGroup(6);
        public static readonly TokenColorGroup GROUPLITERAL_07     = new TokenColorGroup(7);
        public static readonly TokenColorGroup STRUCTUREKEYWORD_08 = new TokenColorGroup(8);
        public static readonly TokenColorGroup CASE_11             = new TokenColorGroup(11);

        private static readonly TokenColorGroup[] valueArray =
        {
            BRACKET_00, BRACKET_01, RESERVEDWORD_02, LINECOMMENT_03, DEFAULT_04, BLOCKCOMMENT_05,
            MASTERKEYWORD_06, GROUPLITERAL_07, STRUCTUREKEYWORD_08, CASE_11
        };

        private readonly int style;

        private TokenColorGroup(int style)
        {
            this.style = style;
        }

        public int getOrdinal()
        {
            return style;
        }

        public static TokenColorGroup getFromOrdinal(int i)
        {
            return System.Array.Find(valueArray, group => group.style == i);
        }
    }
}
