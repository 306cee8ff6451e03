using System.Windows.Forms;

namespace TellaLin.Forms
{
    /// <summary>
    /// Version dialog of the standalone program: its product version and the parser release.
    /// </summary>
    public class checkVersion2 : checkVersion
    {
        public checkVersion2() : base(Application.ProductVersion)
        {
        }
    }
}
