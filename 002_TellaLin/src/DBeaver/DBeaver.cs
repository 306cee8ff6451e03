using System;
using System.IO;
using TellaLin;
using TellaLin.Dialoge.SubDialoge;

namespace DBeaver
{
    /// <summary>
    /// Single-instance settings dialog for DBeaver: besides the profile folder it shows the
    /// dbeaver.json marker that "mark DBeaver" writes in the ini folder.
    /// </summary>
    public class DBeaver : ToolSettingsForm
    {
        private static DBeaver instance;

        private DBeaver() : base("DBeaver", markerText(Path.Combine(IniFile.IniFilePath, "dbeaver.json")))
        {
        }

        private static string markerText(string markerFile)
        {
            return "Marker " + markerFile + ":" + Environment.NewLine + "    "
                + (File.Exists(markerFile) ? File.ReadAllText(markerFile) : "not written yet (Tools menu: mark DBeaver)");
        }

        public static DBeaver GetInstance()
        {
            if (instance == null || instance.IsDisposed)
            {
                instance = new DBeaver();
            }
            return instance;
        }
    }
}
