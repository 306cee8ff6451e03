/*
 * Shows a modal dialog prefilled with the current name and returns the trimmed text on OK. The
 * dialog is disposed before the static ShowDialog returns, so no instance outlives the call.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TellaLin.Forms
{
    /// <summary>
    /// Asks for a new profile name; OK returns the entered name, Cancel returns "".
    /// </summary>
    public class ProfileNameEdit : Form
    {
        private readonly TextBox nameTextBox = new TextBox();

        private ProfileNameEdit(string currentName)
        {
            Text = "Rename Profile";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 75);

            nameTextBox.Text = currentName;
            nameTextBox.SetBounds(10, 10, 280, 20);
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            okButton.SetBounds(130, 42, 75, 23);
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancelButton.SetBounds(215, 42, 75, 23);
            Controls.AddRange(new Control[] { nameTextBox, okButton, cancelButton });
            // Enter and Escape act like the two buttons, and each button's DialogResult closes the
            // modal form without a click handler.
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public static string ShowDialog(string currentName)
        {
            using (ProfileNameEdit dialog = new ProfileNameEdit(currentName))
            {
                // Closing through the title bar also yields a result other than OK and returns "".
                // A name of only spaces trims to "" as well, so callers see it the same way as a
                // cancel.
                return dialog.ShowDialog() == DialogResult.OK ? dialog.nameTextBox.Text.Trim() : "";
            }
        }
    }
}
