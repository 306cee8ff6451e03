namespace com.velvotec.api.enums
{
    /// <summary>
    /// Alignment group of a token; its name is the start of the alignment key (TokenAlign).
    /// A bracket limit "Y" lets tokens of the group line up at any bracket level (Line); only
    /// line comments do, all other groups align within their own bracket level.
    /// </summary>
    public sealed class AlignmentGroup
    {
        public static readonly AlignmentGroup ALIAS           = new AlignmentGroup("ALIAS", "N");
        public static readonly AlignmentGroup AS              = new AlignmentGroup("AS", "N");
        public static readonly AlignmentGroup COMMAS_FUNC     = new AlignmentGroup("COMMAS_FUNC", "N");
        public static readonly AlignmentGroup COMMAS_LIST     = new AlignmentGroup("COMMAS_LIST", "N");
        public static readonly AlignmentGroup CONCATS         = new AlignmentGroup("CONCATS", "N");
        public static readonly AlignmentGroup DECLARE         = new AlignmentGroup("DECLARE", "N");
        public static readonly AlignmentGroup JOINON          = new AlignmentGroup("JOINON", "N");
        public static readonly AlignmentGroup LINECOMMENTS    = new AlignmentGroup("LINECOMMENTS", "Y");
        public static readonly AlignmentGroup SPASSOCOPERATOR = new AlignmentGroup("SPASSOCOPERATOR", "N");
        public static readonly AlignmentGroup SPEQUAL         = new AlignmentGroup("SPEQUAL", "N");
        public static readonly AlignmentGroup SPOPERATOR      = new AlignmentGroup("SPOPERATOR", "N");
        public static readonly AlignmentGroup SPOPERATORS     = new AlignmentGroup("SPOPERATORS", "N");
        public static readonly AlignmentGroup SQLEQUAL        = new AlignmentGroup("SQLEQUAL", "N");
        public static readonly AlignmentGroup XMLPATH         = new AlignmentGroup("XMLPATH", "N");

        private readonly string name;
        private readonly string bracketLimit;

        private AlignmentGroup(string name, string bracketLimit)
        {
            this.name = name;
            this.bracketLimit = bracketLimit;
        }

        public string getBracketLimit()
        {
            return bracketLimit;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
