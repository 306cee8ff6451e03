/*
 * Matches top-level tokens of a token list against regular-expression rules for DDL phrases
 * (create, alter, drop, truncate and declare of tables, views, indexes, triggers and cursors),
 * each rule mapped to a KN value and sometimes an Action. Extra rules depend on the database
 * selected in the options. All state is static and shared: initParser stores the token list,
 * rebuilds the rules only when the selected database changes, and then creates one nested dialect
 * class whose constructor appends its rules to the same list. parse walks every token through the
 * chosen instance, so it needs initParser to have run first. applyRegexActionsDefault is a
 * separate helper that gives a token a single line break when its key carries no DDL_MASTER action
 * with an LbB value.
 */
using com.velvotec.api.enums;
using com.velvotec.api.parser.keyword;
using com.velvotec.api.parser.regex;
using com.velvotec.api.tokens.token;

namespace com.velvotec.api.parser.keyword
{
  /// <summary>
  /// The base class also serves as the fallback parser for databases with no case in initParser;
  /// subclasses only add rules and never override the matching logic.
  /// </summary>
  public class DDLMaster
  {
    // **************************************************//
    //                                                  //
    // ===> Added New (more Specific) ddl_master.cs <=== //
    // 1. ADD A CASE HERE!!!! IF NEEDED, ADD A 'new DDL_MASTER.xxx();'
    // 2. ADD THE DB2 version as class in DDLMaster => DB2
    // 3. ADD A DIALOG HERE TOO!!!! CHECK FrmDDLParserLeft()
    //                                                  //
    // **************************************************//

    protected internal static MatchRulesRegex rexList;
    /// <summary>
    /// Set on every initParser call, including calls that return early; parse reads it, and it is
    /// null until initParser has run once.
    /// </summary>
    protected internal static TokenList tokenlist;

    /// <summary>
    /// Holds the dialect instance chosen by initParser; parse calls it for each token, so all
    /// dialects go through the same private parse method.
    /// </summary>
    private static DDLMaster parser;

    /// <summary>
    /// Group key for this parser; setGeneralMatchRules and applyRegexActionsDefault pass
    /// KG.DDL_MASTER directly rather than this constant.
    /// </summary>
    protected internal const KG KWG = KG.DDL_MASTER;
    /// <summary>
    /// Remembers the database the rules were last built for, so repeated calls for the same
    /// database reuse the existing rexList.
    /// </summary>
    private static DB saveCurrentDB;

    /// <summary>
    /// Must be called before parse. Rebuilding happens in a fixed order: general rules first (which
    /// replaces rexList), then the dialect constructor, then the sort.
    /// </summary>
    public static void initParser(TokenList tl)
    {
      // The token list is replaced before the early-return check, so a new list is used even when
      // the rules are reused.
      tokenlist = tl;
      OptionsApi gui = tokenlist.getGui();
      // On a match, rexList, parser and saveCurrentDB stay exactly as they were after the previous
      // build.
      if (gui.ist(saveCurrentDB))
      {
        return; // If same DB has been selected => no need to re-init
      }
      saveCurrentDB = gui.getDb();

      // This must come before the dialect constructor below, because it assigns a fresh
      // MatchRulesRegex; any rules a constructor added before this call would be lost with the old
      // list.
      setGeneralMatchRules();
      // Each case only chooses which nested class to instantiate; the work happens in that class's
      // constructor, which adds rules to the static rexList. Several databases share a class: for
      // example, REDSHIFT, VERTICA and YELLOWBRICK all get the PostgreSQL rules.
      switch (saveCurrentDB.innerEnumValue)
      {
        // ANYSQL receives the same rules as ORACLE.
        case DB.InnerEnum.ANYSQL:
          parser = new Oracle();
          break;

        case DB.InnerEnum.AZURE: // Because Azure = MS SQLServer
          parser = new SQLServer();
          break;

        case DB.InnerEnum.BIGQUERY:
          parser = new BigQuery();
          break;

        case DB.InnerEnum.CLICKHOUSE:
          parser = new ClickHouse();
          break;

        case DB.InnerEnum.DB2:
          parser = new DB2();
          break;

        case DB.InnerEnum.INFORMIX:
          parser = new Informix();
          break;

        case DB.InnerEnum.HSQLDB:
          parser = new HyperSQL();
          break;

        case DB.InnerEnum.MSACCESS:
          parser = new MSAccess();
          break;

        case DB.InnerEnum.MYSQL:
          parser = new MySQL();
          break;

        case DB.InnerEnum.NETEZZASQL:
          parser = new Netezza();
          break;

        case DB.InnerEnum.ORACLE:
          parser = new Oracle();
          break;

        case DB.InnerEnum.POSTGRESQL:
          parser = new PostgreSQL();
          break;

        case DB.InnerEnum.REDSHIFT:
          parser = new PostgreSQL();
          break;

        case DB.InnerEnum.SNOWFLAKE:
          parser = new Snowflake();
          break;

        case DB.InnerEnum.SQLSERVER:
          parser = new SQLServer();
          break;

        case DB.InnerEnum.SYBASE:
          parser = new Sybase();
          break;

        case DB.InnerEnum.TERADATA:
          parser = new Teradata();
          break;

        case DB.InnerEnum.VERTICA:
          parser = new PostgreSQL();
          break;

        case DB.InnerEnum.YELLOWBRICK:
          parser = new PostgreSQL();
          break;

        // Databases without a case get only the general rules from setGeneralMatchRules, because
        // the base constructor adds nothing.
        default:
          parser = new DDLMaster();
          break;
      }
      // Sorting runs once, after both the general and the dialect rules are in the list, so rules
      // added by the constructors are sorted along with the rest.
      rexList.getRegexList().Sort();
    }

    // **************************************************//
    //                                                  //
    // ================ BEGIN DDL MASTER ================ //
    //                                                  //
    // **************************************************//
    private static void setGeneralMatchRules()
    {
      // Creates a new list on each rebuild, dropping the rules of the previously selected dialect.
      // In the patterns below, " +" means one or more spaces and "\\S+" a following run of
      // non-space characters; for example, "create   trigger trg_a" fits "create +trigger +\\S+".
      rexList = new MatchRulesRegex(KG.DDL_MASTER);

      // **************************************************//
      //                                                                //
      // ================ ADD MORE (than DML) ================ //
      // **************************************************//

      // **************************************************//
      // ================ db2 alter / replace TRIGGER and VIEW ================ //
      // **************************************************//
      rexList.add("alter +trigger +\\S+", KN.CREATE_TRIGGER);
      // These alter and replace forms map to the same CREATE_TRIGGER kind as the create forms
      // below, so all of them are treated alike.
      rexList.add("replace +trigger +\\S+", KN.CREATE_TRIGGER);

      // **************************************************//
      // ================ CREATE TRIGGER and VIEW================ //
      // **************************************************//
      rexList.add("create +trigger +\\S+", KN.CREATE_TRIGGER);
      // **************************************************//
      // ================ CREATE OR ALTER TRIGGER (SQL Server and
      // Informix)================ //
      // **************************************************//
      rexList.add("create +or +alter +trigger +\\S+", KN.CREATE_TRIGGER);
      // **************************************************//
      // ================ CREATE OR REPLACE TRIGGER
      // ================ //
      // **************************************************//
      rexList.add("create +or +replace +trigger +\\S+", KN.CREATE_TRIGGER);

      // Every view rule also carries NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST; the trigger and table
      // rules here do not.
      rexList.add("alter +view +\\S+", KN.CREATE_ALTER_VIEW,
          Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
      rexList.add("replace +view +\\S+", KN.CREATE_ALTER_VIEW,
          Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
      rexList.add("create +view +\\S+", KN.CREATE_ALTER_VIEW,
              Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
      rexList.add("create +or +replace +view +\\S+", KN.CREATE_ALTER_VIEW,
          Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);

      // **************************************************//
      // ================ CREATE TABLE ================ //
      // **************************************************//

      // Arbitrary placeholder pattern, not expected to match real input.
      rexList.add("jane +doe +springfield \\S+", KN.CREATE_TABLE);
      // Special for SQLServer "create table #temp "
      rexList.add("create +temp +table +\\S+", KN.CREATE_TABLE);
      // The temporary and global temporary variants are separate rules, because "create +table
      // +\\S+" requires "table" to follow "create" directly.
      rexList.add("create +temporary +table +\\S+", KN.CREATE_TABLE);
      rexList.add("create +global +temporary +table +\\S+", KN.CREATE_TABLE);
      rexList.add("create +table +\\S+", KN.CREATE_TABLE);
      // **************************************************//
      // ================ CREATE OR REPLACE TABLE (Snowflake,
      // Bigquery) ================ //
      // **************************************************//
      rexList.add("create +or +replace +table +\\S+", KN.CREATE_TABLE);
    }

    // *****END of APPLY REGEX*****//
    // **************************************************//
    //                                                //
    // ================ APPLY REGEX ================= //
    //                                                //
    // **************************************************//
    public static void applyRegexActionsDefault(Token token)
    {
      // Looks up the DDL_MASTER action set attached to the token's key; this method does not run
      // any regex matching itself.
      MatchAction m = token.key.getKeywordMatchActions(KG.DDL_MASTER);
      // A missing action set and an action set without an LbB value are handled the same way.
      if ((m == null) || m.getLbB() == null)
      {
        // In both of those cases the token is given exactly one line break.
        token.lbr.setNbrOfLinebreaks(1);
      }
    }

    /// <summary>
    /// Returns null until initParser has run.
    /// </summary>
    public static DDLMaster getParser()
    {
      return parser;
    }

    // **************************************************//
    //                                                  //
    // ================ DDL PARSE Striped Line ================ //
    //                                                  //
    // **************************************************//

    public static void parse(params Skip[] skipValues)
    {
      // Resetting the loop index lets parse run over the same token list more than once.
      tokenlist.resetLoopIndex();
      while (tokenlist.hasMoreTokens())
      {
        // The skip values are passed on unchanged, so the tokens they exclude never reach the
        // rules.
        Token token = tokenlist.getNextAfterHasMore(skipValues);
        // The call goes through the static parser instance; a NullReferenceException follows if
        // initParser has not run.
        parser.parse(token);

      } // END Striped Line DML COUNT WORDS
    }

    // **************************************************//
    //                                                  //
    // ================ DDL PARSE INNER ============== //
    //                                                  //
    // **************************************************//
    private void parse(Token token)
    {
      // Tokens nested inside brackets are ignored, so only statement-level keywords are matched;
      // for example, a "create" at bracket level 1 is skipped.
      if (token.getBracketLevel() > 0)
        return;
      // Matching uses the shared static rule list, which already holds the general rules plus the
      // selected dialect's rules.
      rexList.match(token);
    }

    // *****END OF DDL PARSE INNER *****/
    // **************************************************//
    // //
    // ================ SUB PARSERS ================= //
    // //
    // **************************************************//
    protected internal class Oracle : DDLMaster
    {
      /// <summary>
      /// Used for both ORACLE and ANYSQL.
      /// </summary>
      protected internal Oracle()
      {
        // This is the only pattern in the file anchored with "$", and the only add call taking the
        // (1, null, null, 1) arguments.
        rexList.add("cursor$", KN.CURSOR, 1, null, null, 1);
        rexList.add("alter +table +\\S+", KN.ALTER_TABLE, Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
        rexList.add("alter +index +\\S+", KN.ALTER_INDEX);
        rexList.add("create +index +\\S+", KN.CREATE_INDEX);
        rexList.add("create +unique +index +\\S+", KN.CREATE_INDEX);
        rexList.add("create +clustered +index +\\S+", KN.CREATE_INDEX);
        rexList.add("create +nonclustered +index +\\S+", KN.CREATE_INDEX);
        // A single drop rule covers tables, indexes, triggers and views, and maps them all to
        // KN.UNDEF.
        rexList.add("drop +(table|index|trigger|view) +\\S+", KN.UNDEF);
        rexList.add("truncate +table +\\S+", KN.TRUNCATE_TABLE);
      }
    }

    /// <summary>
    /// Besides the common alter, drop and truncate rules, DB2 adds "declare global temporary
    /// table", mapped to DECLARE_TABLE.
    /// </summary>
    protected internal class DB2 : DDLMaster
    {
      protected internal DB2()
      {
        // The modifier is required here; plain "create index x" is handled by the next rule, and
        // both pass the same (1, 1) arguments.
        rexList.add("create +(unique|clustered|nonclustered) +index +\\S+", KN.CREATE_INDEX, 1, 1);
        rexList.add("create +index +\\S+", KN.CREATE_INDEX, 1, 1);
        rexList.add("alter +index +\\S+", KN.ALTER_INDEX);
                rexList.add("alter +table +\\S+", KN.ALTER_TABLE, Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
                rexList.add("drop +(table|index|trigger|view) +\\S+", KN.UNDEF);
        rexList.add("truncate +table +\\S+", KN.TRUNCATE_TABLE);
        // Declared temporary tables get the same next-bracket action as alter table, unlike the
        // create table rules in the general set.
        rexList.add("declare +global +temporary +table +\\S+", KN.DECLARE_TABLE, Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
      }
    }

    /// <summary>
    /// Registers the common alter/drop/truncate and index rules, plus a HyperSQL declare form and a
    /// view rule.
    /// </summary>
    protected internal class HyperSQL : DDLMaster
    {
      protected internal HyperSQL()
      {
        rexList.add("alter +table +\\S+", KN.ALTER_TABLE, Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
        rexList.add("alter +index +\\S+", KN.ALTER_INDEX);
        // The optional group covers both "create index ix" and "create unique index ix" in one
        // rule; the same pattern recurs in most dialects below.
        rexList.add("create +(unique +|clustered +|nonclustered +)?index +\\S+", KN.CREATE_INDEX, 1, 1);
        rexList.add("drop +(table|index|trigger|view) +\\S+", KN.UNDEF);
        rexList.add("truncate +table +\\S+", KN.TRUNCATE_TABLE);
        rexList.add("declare +local +temporary +table +\\S+", KN.DECLARE_TABLE, Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
        // Only one literal space separates "view" from the name here, so "create view  v" with two
        // spaces fits only the general " +" rule.
        rexList.add("create +view \\S+", KN.CREATE_ALTER_VIEW,
            Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
      }
    }

    /// <summary>
    /// Used for SQLSERVER and AZURE. It adds declare rules for table variables and cursors on top
    /// of the common set.
    /// </summary>
    protected internal class SQLServer : DDLMaster
    {
      protected internal SQLServer()
      {
        rexList.add("alter +table +\\S+", KN.ALTER_TABLE, Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
        rexList.add("alter +index +\\S+", KN.ALTER_INDEX);
        rexList.add("create +(unique +|clustered +|nonclustered +)?index +\\S+", KN.CREATE_INDEX, 1, 1);
        rexList.add("drop +(table|index|trigger|view) +\\S+", KN.UNDEF);
        rexList.add("truncate +table +\\S+", KN.TRUNCATE_TABLE);
        rexList.add("create +or +replace +table \\S+", KN.CREATE_TABLE);
        // The name comes between "declare" and "table", as in "declare @t table"; no name is
        // required after "table".
        rexList.add("declare +\\S+ +table", KN.DECLARE_TABLE, Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
        // Covers the simple form, such as "declare c cursor for".
        rexList.add("declare +\\S+ +cursor +for", KN.DECLARE_CURSOR);
        // The scroll group has no "?", so this rule needs "scroll" and takes "insensitive" as
        // optional: "declare c insensitive scroll cursor for" and "declare c scroll cursor for"
        // match, while "declare c insensitive cursor for" does not.
        rexList.add("declare +\\S+( +insensitive)?( +scroll) +cursor +for", KN.DECLARE_CURSOR, Action.PRIMARY_INDENT_NULL);
      }
    }

    /// <summary>
    /// Receives the same rule set as SQLServer.
    /// </summary>
    protected internal class Snowflake : DDLMaster
    {
      protected internal Snowflake()
      {
        rexList.add("alter +table +\\S+", KN.ALTER_TABLE, Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
        rexList.add("alter +index +\\S+", KN.ALTER_INDEX);
        rexList.add("create +(unique +|clustered +|nonclustered +)?index +\\S+", KN.CREATE_INDEX, 1, 1);
        rexList.add("drop +(table|index|trigger|view) +\\S+", KN.UNDEF);
        rexList.add("truncate +table +\\S+", KN.TRUNCATE_TABLE);
        rexList.add("create +or +replace +table \\S+", KN.CREATE_TABLE);
        rexList.add("declare +\\S+ +table", KN.DECLARE_TABLE, Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
        rexList.add("declare +\\S+ +cursor +for", KN.DECLARE_CURSOR);
        rexList.add("declare +\\S+( +insensitive)?( +scroll) +cursor +for", KN.DECLARE_CURSOR, Action.PRIMARY_INDENT_NULL);
      }
    }

    /// <summary>
    /// Adds an Informix-specific index pattern and a trigger form with "if not exists" to the
    /// common set.
    /// </summary>
    protected internal class Informix : DDLMaster
    {
      protected internal Informix()
      {
        rexList.add("alter +table +\\S+", KN.ALTER_TABLE, Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
        rexList.add("alter +index +\\S+", KN.ALTER_INDEX);
        rexList.add("create +(unique +|clustered +|nonclustered +)?index +\\S+", KN.CREATE_INDEX, 1, 1);
        rexList.add("drop +(table|index|trigger|view) +\\S+", KN.UNDEF);
        rexList.add("truncate +table +\\S+", KN.TRUNCATE_TABLE);
        // This pattern has no trailing "\\S+" and allows distinct, unique and cluster in that
        // order; for example, "create distinct unique cluster index" matches.
        rexList.add("create +(distinct +)?(unique +)?(cluster +)?index", KN.CREATE_INDEX);
        // **************************************************//
        // ================ CREATE TRIGGER IF NOT EXISTS
        // (Informix)================ //
        // **************************************************//
        rexList.add("create +trigger +if +not +exists +\\S+", KN.CREATE_TRIGGER);
      }
    }

    /// <summary>
    /// Besides the common set, this dialect adds one pattern that is passed without a KN value.
    /// </summary>
    protected internal class ClickHouse : DDLMaster
    {
      protected internal ClickHouse()
      {
        rexList.add("alter +table +\\S+", KN.ALTER_TABLE, Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
        rexList.add("alter +index +\\S+", KN.ALTER_INDEX);
        rexList.add("create +(unique +|clustered +|nonclustered +)?index +\\S+", KN.CREATE_INDEX, 1, 1);
        rexList.add("drop +(table|index|trigger|view) +\\S+", KN.UNDEF);
        rexList.add("truncate +table +\\S+", KN.TRUNCATE_TABLE);
        // Matches both "generate statistics on" and "generate express statistics on"; the same
        // rule is added for MSAccess, Sybase and Netezza.
        rexList.add("generate +(express +)?statistics +on");
      }
    }

    protected internal class MSAccess : DDLMaster
    {
      protected internal MSAccess()
      {
        rexList.add("alter +table +\\S+", KN.ALTER_TABLE, Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
        rexList.add("alter +index +\\S+", KN.ALTER_INDEX);
        rexList.add("create +(unique +|clustered +|nonclustered +)?index +\\S+", KN.CREATE_INDEX, 1, 1);
        rexList.add("drop +(table|index|trigger|view) +\\S+", KN.UNDEF);
        rexList.add("truncate +table +\\S+", KN.TRUNCATE_TABLE);
        rexList.add("generate +(express +)?statistics +on");
      }
    }

    protected internal class Sybase : DDLMaster
    {
      protected internal Sybase()
      {
        rexList.add("alter +table +\\S+", KN.ALTER_TABLE, Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
        rexList.add("alter +index +\\S+", KN.ALTER_INDEX);
        rexList.add("create +(unique +|clustered +|nonclustered +)?index +\\S+", KN.CREATE_INDEX, 1, 1);
        rexList.add("drop +(table|index|trigger|view) +\\S+", KN.UNDEF);
        rexList.add("truncate +table +\\S+", KN.TRUNCATE_TABLE);
        rexList.add("generate +(express +)?statistics +on");
      }
    }

    protected internal class Netezza : DDLMaster
    {
      protected internal Netezza()
      {
        rexList.add("alter +table +\\S+", KN.ALTER_TABLE, Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
        rexList.add("alter +index +\\S+", KN.ALTER_INDEX);
        rexList.add("create +(unique +|clustered +|nonclustered +)?index +\\S+", KN.CREATE_INDEX, 1, 1);
        rexList.add("drop +(table|index|trigger|view) +\\S+", KN.UNDEF);
        rexList.add("truncate +table +\\S+", KN.TRUNCATE_TABLE);
        rexList.add("generate +(express +)?statistics +on");
      }
    }

    /// <summary>
    /// Adds only two rules. Alter, drop and truncate statements are matched by nothing beyond the
    /// general set for this dialect.
    /// </summary>
    protected internal class BigQuery : DDLMaster
    {
      protected internal BigQuery()
      {
        // The general "create +table +\\S+" would treat "if" as the name, so this longer form is
        // listed as a separate rule.
        rexList.add("create +table +if +not +exists +\\S+", KN.CREATE_TABLE);
        rexList.add("create +(unique +|clustered +|nonclustered +)?index +\\S+", KN.CREATE_INDEX, 1, 1);


      }
    }

    /// <summary>
    /// Used for POSTGRESQL, REDSHIFT, VERTICA and YELLOWBRICK; the create rules here allow
    /// global/local and temporary/temp/unlogged prefixes.
    /// </summary>
    protected internal class PostgreSQL : DDLMaster
    {
      protected internal PostgreSQL()
      {
        rexList.add("alter +table +\\S+", KN.ALTER_TABLE, Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
        rexList.add("alter +index +\\S+", KN.ALTER_INDEX);
        rexList.add("create +(unique +|clustered +|nonclustered +)?index +\\S+", KN.CREATE_INDEX, 1, 1);
        rexList.add("drop +(table|index|trigger|view) +\\S+", KN.UNDEF);
        rexList.add("truncate +table +\\S+", KN.TRUNCATE_TABLE);
        //Redshift based on Postgres.
        // **************************************************//
        // ================ CREATE GLOBAL TEMPORARY TABLE ================ //
        // ================ CREATE LOCAL UNLOGGED TEMPORARY TABLE ================ //
        // **************************************************//
        rexList.add("create +(global|local) +(temporary|temp|unlogged) +table \\S+", KN.CREATE_TABLE);
        // **************************************************//
        // ================ CREATE TEMPORARY TABLE ================ //
        // ================ CREATE UNLOGGED TEMPORARY TABLE (POSTGRESQL)
        // ================ //
        // **************************************************//
        rexList.add("create +(temporary|temp|unlogged) +table \\S+", KN.CREATE_TABLE);
        // **************************************************//
        // ================ CREATE GLOBAL TABLE (REDSHIFT)
        // ================ CREATE LOCAL TABLE (REDSHIFT) ================ //
        // **************************************************//
                rexList.add("create +(global|local) +table \\S+", KN.CREATE_TABLE);


      }
    }

    /// <summary>
    /// Adds "if not exists" create forms and a family of drop rules with optional "temporary" and
    /// "if exists".
    /// </summary>
    protected internal class MySQL : DDLMaster
    {
      protected internal MySQL()
      {
        rexList.add("alter +table +\\S+", KN.ALTER_TABLE, Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
        rexList.add("alter +index +\\S+", KN.ALTER_INDEX);
        rexList.add("create +(unique +|clustered +|nonclustered +)?index +\\S+", KN.CREATE_INDEX, 1, 1);
        rexList.add("drop +(table|index|trigger|view) +\\S+", KN.UNDEF);
        rexList.add("truncate +table +\\S+", KN.TRUNCATE_TABLE);
        // Written out as its own rule because the general temporary-table pattern would take "if"
        // as the table name.
        rexList.add("create +temporary +table +if +not +exists +\\S+", KN.CREATE_TABLE);
        rexList.add("create +table +if +not +exists +\\S+", KN.CREATE_TABLE);
        // **************************************************//
        // ================ drop (database|schema|table|view|trigger|server) ================ //
        // **************************************************//
        rexList.add("drop +temporary +(database|schema|table|view|trigger|server) +if +exists", KN.UNDEF);
        // The drop rules here have no trailing "\\S+", so "drop schema if exists" matches even
        // without a name after it.
        rexList.add("drop +(database|schema|table|view|trigger|server) +if +exists", KN.UNDEF);
        rexList.add("drop +temporary +(database|schema|table|view|trigger|server)", KN.UNDEF);
        rexList.add("drop +(database|schema|table|view|trigger|server)", KN.UNDEF);

        // **************************************************//
        // ================ drop (procedure|function) ================ //
        // **************************************************//
        rexList.add("drop +temporary +(procedure|function) +if +exists", KN.UNDEF);
        // The procedure/function drop rules follow the same four combinations as the ones above:
        // with or without "temporary", and with or without "if exists".
        rexList.add("drop +temporary +(procedure|function)", KN.UNDEF);
        rexList.add("drop +(procedure|function) +if +exists", KN.UNDEF);
        rexList.add("drop +(procedure|function)", KN.UNDEF);

      }
    }

    /// <summary>
    /// Adds set/multiset/volatile table forms, recursive and replace view forms, and two patterns
    /// passed without a KN value.
    /// </summary>
    protected internal class Teradata : DDLMaster
    {
      protected internal Teradata()
      {
        rexList.add("alter +table +\\S+", KN.ALTER_TABLE, Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
        rexList.add("alter +index +\\S+", KN.ALTER_INDEX);
        rexList.add("create +(unique +|clustered +|nonclustered +)?index +\\S+", KN.CREATE_INDEX, 1, 1);
        // Both prefixes are optional, so "create table t", "create multiset table t" and "create
        // set volatile table t" all fit this one rule.
        rexList.add("create +(set +|multiset +)?(volatile +)?table +\\S+", KN.CREATE_TABLE);
        rexList.add("drop +(table|index|trigger|view) +\\S+", KN.UNDEF);
        rexList.add("truncate +table +\\S+", KN.TRUNCATE_TABLE);
        // Accepts "stats" or "statistic"; this rule and the next pass no KN value.
        rexList.add("collect +(stats|statistic) +on");
        rexList.add("locking +table");
        // Unlike the general view rules, these Teradata view patterns do not require a name after
        // "view".
        rexList.add("create +view", KN.CREATE_ALTER_VIEW,
            Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
        rexList.add("create +recursive +view", KN.CREATE_ALTER_VIEW,
            Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
        rexList.add("replace +view", KN.CREATE_ALTER_VIEW,
            Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
        rexList.add("replace +recursive +view", KN.CREATE_ALTER_VIEW,
            Action.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST);
      }
    }
    // **************************************************//
    //                                                //
    // ================= END DML ==================== //
    //                                                //
    // **************************************************//

  } // END CLASS DDLMaster
}
