namespace com.velvotec.api.enums.gui
{
    /// <summary>
    /// Case of non-keywords such as names (option CASE_NONKEYWORDS); CAMEL capitalises
    /// each part of a name.
    /// The option stores getText(); the panel's combo box shows getGuiText().
    /// </summary>
    public sealed class CaseNonKeyword
    {
        public static readonly CaseNonKeyword UPPER = new CaseNonKeyword("UPPER", "UPPER CASE");
        public static readonly CaseNonKeyword LOWER = new CaseNonKeyword("LOWER", "lower case");
        public static readonly CaseNonKeyword CAMEL = new CaseNonKeyword("CAMEL", "Camel_Case");

        private static readonly CaseNonKeyword[] valueArray = { UPPER, LOWER, CAMEL };

        private readonly string text;
        private readonly string guiText;

        private CaseNonKeyword(string text, string guiText)
        {
            this.text = text;
            this.guiText = guiText;
        }

        public static CaseNonKeyword[] values()
        {
            return (CaseNonKeyword[])valueArray.Clone();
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
        public static CaseNonKeyword getFromString(string text)
        {
            return System.Array.Find(valueArray, v => v.text == text);
        }

        public static bool checkFromStringOK(string text)
        {
            return getFromString(text) != null;
        }
    }
}
