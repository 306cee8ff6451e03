namespace com.velvotec.api.enums.gui
{
    /// <summary>
    /// Empty lines of the input that are kept (option EDIT_DELETE_EMPTYLINES).
    /// The option stores getText(); the panel's combo box shows getGuiText().
    /// </summary>
    public sealed class EmptyLines
    {
        public static readonly EmptyLines ONE = new EmptyLines("ONE", "Keep one empty line");
        public static readonly EmptyLines ALL = new EmptyLines("ALL", "Keep all empty lines");

        private static readonly EmptyLines[] valueArray = { ONE, ALL };

        private readonly string text;
        private readonly string guiText;

        private EmptyLines(string text, string guiText)
        {
            this.text = text;
            this.guiText = guiText;
        }

        public static EmptyLines[] values()
        {
            return (EmptyLines[])valueArray.Clone();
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
        public static EmptyLines getFromString(string text)
        {
            return System.Array.Find(valueArray, v => v.text == text);
        }

        public static bool checkFromStringOK(string text)
        {
            return getFromString(text) != null;
        }
    }
}
