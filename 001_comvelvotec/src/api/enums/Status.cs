namespace com.velvotec.api.enums
{
    /// <summary>
    /// Where a token stands in a construct (statement, structure, comment, literal...).
    /// </summary>
    public enum Status
    {
        OUTSIDE,
        START,
        INSIDE,
        END,
        START_AND_END,
        START_AND_END_PLUS_STAR
    }
}
