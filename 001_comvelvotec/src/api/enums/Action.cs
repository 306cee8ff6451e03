namespace com.velvotec.api.enums
{
    /// <summary>
    /// Extra actions a keyword rule attaches to its match (MatchAction).
    /// </summary>
    public enum Action
    {
        GUI,
        PRIMARY_INDENT_NULL,
        NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST,
        NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST
    }
}
