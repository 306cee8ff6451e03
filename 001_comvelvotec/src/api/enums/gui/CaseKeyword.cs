namespace com.velvotec.api.enums.gui
{
    /// <summary>
    /// Case of keywords (option CASE_KEYWORDS).
    /// The option stores getText(); the panel's combo box shows getGuiText().
    /// </summary>
    public sealed class CaseKeyword
    {
        public static readonly CaseKeyword UPPER = new CaseKeyword("UPPER", "UPPER CASE");
        public static readonly CaseKeyword LOWER = new CaseKeyword("LOWER", "lower case");

        private static readonly CaseKeyword[] valueArray = { UPPER, LOWER };

        private readonly string text;
        private readonly string guiText;

        private CaseKeyword(string text, string guiText)
        {
            this.text = text;
            this.guiText = guiText;
        }

        public static CaseKeyword[] values()
        {
            return (CaseKeyword[])valueArray.Clone();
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
        public static CaseKeyword getFromString(string text)
        {
            return System.Array.Find(valueArray, v => v.text == text);
        }

        public static bool checkFromStringOK(string text)
        {
            return getFromString(text) != null;
        }
    }
}
