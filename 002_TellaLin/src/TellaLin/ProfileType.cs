namespace TellaLin
{
    /// <summary>
    /// The two files of a profile: WORK follows every change in the panel, SAVE is the committed
    /// profile that the change stars compare with.
    /// </summary>
    public enum ProfileType
    {
        WORK,
        SAVE
    }
}
