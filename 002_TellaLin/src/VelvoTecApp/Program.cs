using System;
using System.Windows.Forms;
using TellaLin;

namespace VelvoTecApp
{
    /// <summary>
    /// The standalone window program: the options panel with its input and output boxes.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // args[0] is the title prefix of the window.
            Application.Run(new frmMyDlg(new[] { "VelvoTec" }));
        }
    }
}
