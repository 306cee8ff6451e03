/*
 * A read-only monospaced window that shows a snapshot of a StringBuilder. Text appended to the
 * builder later shows only after setDebugText runs again.
 */
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace TellaLin.Dialoge
{
    /// <summary>
    /// Shows a copy of a text buffer: the debug log, or a profile's JSON.
    /// </summary>
    public class Debugfrm : Form
    {
        private readonly TextBox debugTextBox = new TextBox();

        public Debugfrm()
        {
            Text = "VelvoTec Debug";
            Size = new Size(700, 500);
            debugTextBox.Multiline = true;
            debugTextBox.ReadOnly = true;
            // Both scroll bars and no wrapping keep long log lines on one row, so columns stay
            // aligned in the monospace font.
            debugTextBox.ScrollBars = ScrollBars.Both;
            debugTextBox.WordWrap = false;
            debugTextBox.Font = new Font(FontFamily.GenericMonospace, 9);
            debugTextBox.Dock = DockStyle.Fill;
            Controls.Add(debugTextBox);
        }

        public void setDebugText(StringBuilder sb)
        {
            debugTextBox.Text = sb.ToString();
        }
    }
}
