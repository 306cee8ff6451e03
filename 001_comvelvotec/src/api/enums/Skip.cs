namespace com.velvotec.api.enums
{
    /// <summary>
    /// Rules for skipping tokens in a parse pass; their meaning is in TokenList's skip switch.
    /// </summary>
    public enum Skip
    {
        NIFZ,
        NOT_1ST_IN_GROUP,
        IS_IN_COMMENT,
        IS_IN_FROZEN_ZONE,
        IS_IN_TOKEN_GROUP,
        IS_KEYWORD,
        IS_NOT_KEYWORD,
        IS_DDL,
        IS_DDL_MASTER_KEYWORD,
        IS_DDL_STRUCT_KEYWORD,
        IS_IN_DDL,
        IS_NOT_IN_DDL,
        IS_SQL,
        IS_SQL_MASTER_KEYWORD,
        IS_SQL_STRUCTURE_KEYWORD,
        IS_IN_SQL,
        IS_NOT_IN_SQL,
        IS_IN_SQL_SEMICOLON,
        IS_NOT_IN_SQL_SEMICOLON,
        IS_SP,
        IS_SP_HEADER,
        IS_IN_SP,
        IS_NOT_IN_SP
    }
}
