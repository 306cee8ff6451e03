/*
 * Represents a closed set of database dialects as fixed instances of a sealed class with a private
 * constructor, each pairing an InnerEnum member with its display text. valueArray lists every
 * instance, both for enumeration and for the text lookup, which scans it for an exact match.
 * checkGuiTextExists is that same lookup tested against null.
 */
namespace com.velvotec.api.enums
{
    /// <summary>
    /// Database dialect. The option SRCE_DB stores the GUI text, the text of the database combo
    /// box; getFromGuiText gives back the same instance, so DB values compare with ==.
    /// </summary>
    public sealed class DB
    {
        /// <summary>
        /// Static field initializers run in textual order, so all these instances exist before
        /// valueArray below is built. If valueArray were moved above them, it would be filled with
        /// nulls.
        /// </summary>
        public static readonly DB ANYSQL      = new DB(InnerEnum.ANYSQL, "Any SQL");
        public static readonly DB AZURE       = new DB(InnerEnum.AZURE, "Azure");
        public static readonly DB BIGQUERY    = new DB(InnerEnum.BIGQUERY, "BigQuery");
        public static readonly DB CLICKHOUSE  = new DB(InnerEnum.CLICKHOUSE, "ClickHouse");
        public static readonly DB DB2         = new DB(InnerEnum.DB2, "DB2");
        public static readonly DB HSQLDB      = new DB(InnerEnum.HSQLDB, "HSQLDB");
        public static readonly DB INFORMIX    = new DB(InnerEnum.INFORMIX, "Informix");
        public static readonly DB MSACCESS    = new DB(InnerEnum.MSACCESS, "MS Access");
        public static readonly DB MYSQL       = new DB(InnerEnum.MYSQL, "MySQL");
        public static readonly DB NETEZZASQL  = new DB(InnerEnum.NETEZZASQL, "Netezza SQL");
        public static readonly DB ORACLE      = new DB(InnerEnum.ORACLE, "Oracle");
        public static readonly DB POSTGRESQL  = new DB(InnerEnum.POSTGRESQL, "PostgreSQL");
        public static readonly DB REDSHIFT    = new DB(InnerEnum.REDSHIFT, "Redshift");
        public static readonly DB SNOWFLAKE   = new DB(InnerEnum.SNOWFLAKE, "Snowflake");
        public static readonly DB SQLSERVER   = new DB(InnerEnum.SQLSERVER, "SQL Server");
        public static readonly DB SYBASE      = new DB(InnerEnum.SYBASE, "Sybase");
        public static readonly DB TERADATA    = new DB(InnerEnum.TERADATA, "Teradata");
        public static readonly DB VERTICA     = new DB(InnerEnum.VERTICA, "Vertica");
        public static readonly DB YELLOWBRICK = new DB(InnerEnum.YELLOWBRICK, "Yellowbrick");

        /// <summary>
        /// The order here is the order values() returns, and it decides which entry getFromGuiText
        /// finds first. A new dialect has to be added here as well as in InnerEnum.
        /// </summary>
        private static readonly DB[] valueArray =
        {
            ANYSQL, AZURE, BIGQUERY, CLICKHOUSE, DB2, HSQLDB, INFORMIX, MSACCESS, MYSQL, NETEZZASQL,
            ORACLE, POSTGRESQL, REDSHIFT, SNOWFLAKE, SQLSERVER, SYBASE, TERADATA, VERTICA, YELLOWBRICK
        };

        /// <summary>
        /// innerEnumValue lets code switch on a dialect, because class instances cannot be used as
        /// case labels.
        /// </summary>
        public enum InnerEnum
        {
            ANYSQL, AZURE, BIGQUERY, CLICKHOUSE, DB2, HSQLDB, INFORMIX, MSACCESS, MYSQL, NETEZZASQL,
            ORACLE, POSTGRESQL, REDSHIFT, SNOWFLAKE, SQLSERVER, SYBASE, TERADATA, VERTICA, YELLOWBRICK
        }

        public readonly InnerEnum innerEnumValue;
        private readonly string guiText;

        private DB(InnerEnum innerEnum, string guiText)
        {
            this.innerEnumValue = innerEnum;
            this.guiText = guiText;
        }

        public static DB[] values()
        {
            // Clone makes a shallow copy, so callers can rearrange or overwrite the returned array
            // without affecting valueArray. Its elements are still the shared instances.
            return (DB[])valueArray.Clone();
        }

        public string getGuiText()
        {
            return guiText;
        }

        /// <summary>
        /// null for an unknown text.
        /// </summary>
        public static DB getFromGuiText(string guiText)
        {
            // Array.Find returns null when nothing matches. The == comparison is exact and
            // case-sensitive, so "any sql", "Any SQL " and a null argument all give null.
            return System.Array.Find(valueArray, db => db.guiText == guiText);
        }

        public static bool checkGuiTextExists(string guiText)
        {
            return getFromGuiText(guiText) != null;
        }
    }
}
