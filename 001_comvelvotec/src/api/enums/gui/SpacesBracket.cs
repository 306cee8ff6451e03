namespace com.velvotec.api.enums.gui
{
    /// <summary>
    /// Spaces at brackets (option WHSP_BRACKET); NONE keeps the input's spaces.
    /// The option stores getText(); the panel's combo box shows getGuiText().
    /// </summary>
    public sealed class SpacesBracket
    {
        public static readonly SpacesBracket NONE       = new SpacesBracket("NONE", "As in input");
        public static readonly SpacesBracket NOAROUND   = new SpacesBracket("NOAROUND", "No space");
        public static readonly SpacesBracket ONEINSIDE  = new SpacesBracket("ONEINSIDE", "One space inside");
        public static readonly SpacesBracket ONEOUTSIDE = new SpacesBracket("ONEOUTSIDE", "One space outside");
        public static readonly SpacesBracket ONEAROUND  = new SpacesBracket("ONEAROUND", "One space around");

        private static readonly SpacesBracket[] valueArray = { NONE, NOAROUND, ONEINSIDE, ONEOUTSIDE, ONEAROUND };

        private readonly string text;
        private readonly string guiText;

        private SpacesBracket(string text, string guiText)
        {
            this.text = text;
            this.guiText = guiText;
        }

        public static SpacesBracket[] values()
        {
            return (SpacesBracket[])valueArray.Clone();
        }

        public string getText()
        {
            return text;
        }

        public string getGuiText()
        {
            return guiText;
        }

        /// <summary>
        /// The instance stored as this text, null for an unknown text.
        /// </summary>
        public static SpacesBracket getFromString(string text)
        {
            return System.Array.Find(valueArray, v => v.text == text);
        }

        public static bool checkFromStringOK(string text)
        {
            return getFromString(text) != null;
        }
    }
}
