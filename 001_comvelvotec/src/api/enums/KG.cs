namespace com.velvotec.api.enums
{
    /// <summary>
    /// Keyword group. The declaration order is the priority: TokenKeyword picks the first group in
    /// this order that a token matched as its governing keyword, and SQL_MASTER, the first one, is
    /// the SQL master keyword (RulesColor). Masters come before structures, user functions before
    /// built-in ones, and reserved words last.
    /// </summary>
    public enum KG
    {
        SQL_MASTER,
        DDL_MASTER,
        SP_HEADER,
        SQL_STRUCTURE,
        DDL_STRUCTURE,
        SP_HEADER_STRUCTURE,
        SP_STMT_STARTER,
        MY_SQL_FUNCTION,
        SQL_FUNCTION,
        VAR_TYPE,
        RESERVED_WORD,
        MASTER,
        MASTER_KEYWORD_SQL,
        SQLHEADER,
        STRUCTURE_TEMP,
        NONE
    }
}
