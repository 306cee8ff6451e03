namespace com.velvotec.api.enums.gui
{
    /// <summary>
    /// Spaces around comparison and arithmetic operators (option WHSP_EQUAL).
    /// The option stores getText(); the panel's combo box shows getGuiText().
    /// </summary>
    public sealed class SpacesEqual
    {
        public static readonly SpacesEqual NOAROUND  = new SpacesEqual("NOAROUND", "No space");
        public static readonly SpacesEqual ONEAROUND = new SpacesEqual("ONEAROUND", "One space around");

        private static readonly SpacesEqual[] valueArray = { NOAROUND, ONEAROUND };

        private readonly string text;
        private readonly string guiText;

        private SpacesEqual(string text, string guiText)
        {
            this.text = text;
            this.guiText = guiText;
        }

        public static SpacesEqual[] values()
        {
            return (SpacesEqual[])valueArray.Clone();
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
        public static SpacesEqual getFromString(string text)
        {
            return System.Array.Find(valueArray, v => v.text == text);
        }

        public static bool checkFromStringOK(string text)
        {
            return getFromString(text) != null;
        }
    }
}
