/*
 * Shows a small fixed-size window with one two-line label for the installed and parser releases;
 * OK or Enter closes it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TellaLin.Forms
{
    /// <summary>
    /// Version dialog of the plug-in: the installed release (assembly version) and the parser
    /// release.
    /// </summary>
    public class checkVersion : Form
    {
        /// <summary>
        /// Version.ToString() gives all four version components. The protected constructor lets a
        /// subclass pass another release text.
        /// </summary>
        public checkVersion() : this(typeof(checkVersion).Assembly.GetName().Version.ToString())
        {
        }

        protected checkVersion(string installedRelease)
        {
            Text = "VelvoTec Version";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(480, 90);

            // The "\n" puts the parser release on a second line, which the 40-pixel label height
            // leaves room for.
            Label versionLabel = new Label { Text = "Installed release: " + installedRelease + "\nParser release: 6.25.09.28" };
            versionLabel.SetBounds(10, 10, 460, 40);
            Button okButton = new Button { Text = "OK" };
            okButton.SetBounds(395, 57, 75, 23);
            okButton.Click += (sender, e) => Close();
            Controls.AddRange(new Control[] { versionLabel, okButton });
            // Enter raises OK's Click, which calls Close.
            AcceptButton = okButton;
        }
    }
}
