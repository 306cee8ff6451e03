namespace com.velvotec.api.enums.gui
{
    /// <summary>
    /// Language numbers sent to Notepad++ with NPPM_SETCURRENTLANGTYPE.
    /// </summary>
    public enum eLangs_npp
    {
        /// <summary>Notepad++'s built-in SQL language (LangType L_SQL).</summary>
        L_SQL = 17,

        /// <summary>
        /// The VelvoTec colour mode's own language: not a built-in LangType but a number past the
        /// built-in ones, where Notepad++ numbers external (plug-in lexer) languages.
        /// </summary>
        L_SQLSF34 = 120
    }
}
