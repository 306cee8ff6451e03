namespace com.velvotec.api.enums
{
    /// <summary>
    /// How a regex rule joins tokens into the text it matches (TokenList).
    /// </summary>
    public enum ConcatMode
    {
        FIX_TOKENNBR_WITH_ONE_BLANK,
        FIX_TOKENNBR_WITHOUT_BLANKS,
        FIX_TOKENNBR_WITH_THEIRBLANKS,
        ALL_ADJACENT_TOKENS
    }
}
