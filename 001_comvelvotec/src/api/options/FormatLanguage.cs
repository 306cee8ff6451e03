using System;

namespace com.velvotec.api.options
{
    /// <summary>
    /// Output language of the formatted SQL (option OUTPUT_LANGUAGE, stored as getText()).
    /// OptionsApi writes getSqlStart(), then per line getLineStart() + the line + getLineEnd(),
    /// then getSqlEnd(); it puts the variable name (MY_VARIABLENAME) for "{my-var}" in the start
    /// texts and adds the line break after the start text and, for CUSTOM, before the end text.
    /// CUSTOM ("My Output Format") only breaks the lines.
    /// </summary>
    public sealed class FormatLanguage
    {
        private static readonly string NL = Environment.NewLine;

        public static readonly FormatLanguage SQL = new FormatLanguage("SQL", "SQL", "", "", NL, "");

        /// <summary>
        /// Each line becomes a Visual Basic string appended to the variable:
        /// sql = sql &amp; "SELECT a" &amp; vbCrLf
        /// </summary>
        public static readonly FormatLanguage VBSTRING5 = new FormatLanguage("VBSTRING5", "VB String",
            "{my-var} = \"\"", "{my-var} = {my-var} & \"", "\" & vbCrLf" + NL, "");

        public static readonly FormatLanguage CUSTOM = new FormatLanguage("CUSTOM", "My Output Format", "", "", NL, "");

        private static readonly FormatLanguage[] valueArray = { SQL, VBSTRING5, CUSTOM };

        private readonly string text;
        private readonly string guiText;
        private readonly string sqlStart;
        private readonly string lineStart;
        private readonly string lineEnd;
        private readonly string sqlEnd;

        private FormatLanguage(string text, string guiText, string sqlStart, string lineStart, string lineEnd,
            string sqlEnd)
        {
            this.text = text;
            this.guiText = guiText;
            this.sqlStart = sqlStart;
            this.lineStart = lineStart;
            this.lineEnd = lineEnd;
            this.sqlEnd = sqlEnd;
        }

        public static FormatLanguage[] values()
        {
            return (FormatLanguage[])valueArray.Clone();
        }

        public string getText()
        {
            return text;
        }

        public string getGuiText()
        {
            return guiText;
        }

        public string getSqlStart()
        {
            return sqlStart;
        }

        public string getLineStart()
        {
            return lineStart;
        }

        public string getLineEnd()
        {
            return lineEnd;
        }

        public string getSqlEnd()
        {
            return sqlEnd;
        }

        /// <summary>
        /// The instance stored as this text, null for an unknown text.
        /// </summary>
        public static FormatLanguage getFromText(string text)
        {
            return Array.Find(valueArray, v => v.text == text);
        }

        /// <summary>
        /// Takes the GUI text or the stored text, since OptionsApi.ist(FormatLanguage) reads the
        /// stored option with it; null for an unknown text.
        /// </summary>
        public static FormatLanguage getFromGuiText(string guiText)
        {
            return Array.Find(valueArray, v => v.guiText == guiText) ?? getFromText(guiText);
        }

        /// <summary>
        /// The stored text for a GUI text; an unknown text is given back unchanged.
        /// </summary>
        public static string getTextFromGuiText(string guiText)
        {
            return getFromGuiText(guiText)?.getText() ?? guiText;
        }

        public static bool checkFromStringOK(string text)
        {
            return getFromText(text) != null;
        }
    }
}
