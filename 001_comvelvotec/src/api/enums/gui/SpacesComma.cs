/*
 * Four fixed comma-spacing choices, each pairing a stored key with a display label; one shared
 * array holds them, and the lookups compare keys against it, so each choice exists as a single
 * instance.
 */
namespace com.velvotec.api.enums.gui
{
    /// <summary>
    /// Spaces at commas (option WHSP_COMMA).
    /// The option stores getText(); the panel's combo box shows getGuiText().
    /// </summary>
    public sealed class SpacesComma
    {
        public static readonly SpacesComma NOAROUND  = new SpacesComma("NOAROUND", "No space");
        public static readonly SpacesComma ONEBEFORE = new SpacesComma("ONEBEFORE", "One space before");
        public static readonly SpacesComma ONEAFTER  = new SpacesComma("ONEAFTER", "One space after");
        public static readonly SpacesComma ONEAROUND = new SpacesComma("ONEAROUND", "One space around");

        /// <summary>
        /// The order here is the order values() hands out; a new choice must also be added here, or
        /// getFromString will not find it.
        /// </summary>
        private static readonly SpacesComma[] valueArray = { NOAROUND, ONEBEFORE, ONEAFTER, ONEAROUND };

        private readonly string text;
        private readonly string guiText;

        private SpacesComma(string text, string guiText)
        {
            this.text = text;
            this.guiText = guiText;
        }

        public static SpacesComma[] values()
        {
            // Returns a copy, so callers cannot reorder or replace entries in the shared array.
            return (SpacesComma[])valueArray.Clone();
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
        public static SpacesComma getFromString(string text)
        {
            // The comparison is exact and case-sensitive, so "noaround" gives null.
            return System.Array.Find(valueArray, v => v.text == text);
        }

        public static bool checkFromStringOK(string text)
        {
            return getFromString(text) != null;
        }
    }
}
