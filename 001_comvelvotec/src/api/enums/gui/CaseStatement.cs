namespace com.velvotec.api.enums.gui
{
    /// <summary>
    /// Case of the whole statement (option CASE_STATEMENT). UPPER and LOWER override the
    /// keyword and non-keyword settings; NONE (the panel's first entry) leaves them in force.
    /// The option stores getText(); the panel's combo box shows getGuiText().
    /// </summary>
    public sealed class CaseStatement
    {
        public static readonly CaseStatement NONE  = new CaseStatement("NONE", "As set for keywords and names");
        public static readonly CaseStatement UPPER = new CaseStatement("UPPER", "ALL UPPER CASE");
        public static readonly CaseStatement LOWER = new CaseStatement("LOWER", "all lower case");

        private static readonly CaseStatement[] valueArray = { NONE, UPPER, LOWER };

        private readonly string text;
        private readonly string guiText;

        private CaseStatement(string text, string guiText)
        {
            this.text = text;
            this.guiText = guiText;
        }

        public static CaseStatement[] values()
        {
            return (CaseStatement[])valueArray.Clone();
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
        public static CaseStatement getFromString(string text)
        {
            return System.Array.Find(valueArray, v => v.text == text);
        }

        public static bool checkFromStringOK(string text)
        {
            return getFromString(text) != null;
        }
    }
}
