namespace com.velvotec.api.enums
{
    /// <summary>
    /// How a regex rule's first string is tested against a token before the regex runs.
    /// </summary>
    public enum RegexFirstStringAction
    {
        EQUAL,
        STARTWITH,
        ENDSWITH
    }
}
