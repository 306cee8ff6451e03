/*
 * Hands out one shared SSMS settings form built by ToolSettingsForm, creating it again only when
 * none exists or the last one was disposed.
 */
namespace TellaLin.Dialoge.SubDialoge
{
    /// <summary>
    /// Single-instance settings dialog for SSMS.
    /// </summary>
    public class SSMS : ToolSettingsForm
    {
        private static SSMS instance;

        private SSMS() : base("SSMS", "")
        {
        }

        public static SSMS GetInstance()
        {
            if (instance == null || instance.IsDisposed)
            {
                instance = new SSMS();
            }
            return instance;
        }
    }
}
