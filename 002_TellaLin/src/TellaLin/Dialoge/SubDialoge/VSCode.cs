/*
 * Hands out one shared VS Code settings form built by ToolSettingsForm, creating it again only
 * when none exists or the last one was disposed by closing.
 */
namespace TellaLin.Dialoge.SubDialoge
{
    /// <summary>
    /// Single-instance settings dialog for VS Code.
    /// </summary>
    public class VSCode : ToolSettingsForm
    {
        private static VSCode instance;

        private VSCode() : base("VS Code", "")
        {
        }

        public static VSCode GetInstance()
        {
            if (instance == null || instance.IsDisposed)
            {
                instance = new VSCode();
            }
            return instance;
        }
    }
}
