namespace com.velvotec.api.enums.gui
{
    /// <summary>
    /// Indent of the lines under a SQL master keyword (option GEN_SQL_AUTO_IND): NONE uses the
    /// spaces per level, SMALL and BIG line up after the short or long structure keyword.
    /// The option stores getText(); the ordinal is the index in the panel's combo box.
    /// </summary>
    public sealed class SQLAutoIndent
    {
        public static readonly SQLAutoIndent NONE  = new SQLAutoIndent(InnerEnum.NONE, "NONE", "Spaces per level");
        public static readonly SQLAutoIndent SMALL = new SQLAutoIndent(InnerEnum.SMALL, "SMALL", "Small axis");
        public static readonly SQLAutoIndent BIG   = new SQLAutoIndent(InnerEnum.BIG, "BIG", "Large axis");

        private static readonly SQLAutoIndent[] valueArray = { NONE, SMALL, BIG };

        public enum InnerEnum
        {
            NONE, SMALL, BIG
        }

        public readonly InnerEnum innerEnumValue;
        private readonly string text;
        private readonly string guiText;

        private SQLAutoIndent(InnerEnum innerEnum, string text, string guiText)
        {
            this.innerEnumValue = innerEnum;
            this.text = text;
            this.guiText = guiText;
        }

        public static SQLAutoIndent[] values()
        {
            return (SQLAutoIndent[])valueArray.Clone();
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
        public static SQLAutoIndent getFromString(string text)
        {
            return System.Array.Find(valueArray, v => v.text == text);
        }

        public static bool checkFromStringOK(string text)
        {
            return getFromString(text) != null;
        }

        /// <summary>
        /// The ordinal of the instance stored as this text, -1 for an unknown text.
        /// </summary>
        public static int getOrdinalFromString(string text)
        {
            return System.Array.FindIndex(valueArray, v => v.text == text);
        }
    }
}
