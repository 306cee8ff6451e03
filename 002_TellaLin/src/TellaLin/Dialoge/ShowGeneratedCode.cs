using System.Drawing;
using System.Windows.Forms;

namespace TellaLin.Dialoge
{
    /// <summary>
    /// Shows the program code generated from the selected SQL; the caller fills and colours
    /// generatedCodeTextBox.
    /// </summary>
    public class ShowGeneratedCode : Form
    {
        public RichTextBox generatedCodeTextBox = new RichTextBox();

        public ShowGeneratedCode()
        {
            Text = "Generated Code";
            Size = new Size(700, 500);
            generatedCodeTextBox.ReadOnly = true;
            generatedCodeTextBox.WordWrap = false;
            generatedCodeTextBox.Font = new Font(FontFamily.GenericMonospace, 9);
            generatedCodeTextBox.Dock = DockStyle.Fill;
            Controls.Add(generatedCodeTextBox);
        }
    }
}
