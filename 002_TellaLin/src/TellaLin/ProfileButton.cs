/*
 * Binds one form button to a numbered profile. The constructor takes the button's current fore
 * colour as the profile colour and shows the profile name on the button and in the matching
 * copy-to-profile menu item. updateButtonText renames the profile, and
 * activateProfileColorsAndTexts paints the owning form's controls in that colour when the profile
 * becomes current.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TellaLin
{
    public class ProfileButton
    {
        public Button Button { get; set; } = null;
        public int Id { get; set; } = 0;
        public string ButtonText { get; set; } = null;
        /// <summary>
        /// Replaced by the button's ForeColor in the constructor, so the profile colour comes from
        /// how the button was set up on the form.
        /// </summary>
        public Color GuiColor { get; set; } = Color.Red;
        private frmMyDlg frm;

        /// <summary>
        /// p_button must not be null, because its Text and FlatAppearance are set here.
        /// </summary>
        public ProfileButton(int p_id, string p_text, Button p_button, frmMyDlg p_frm)
        {
            Id = p_id;
            frm = p_frm;
            Button = p_button;
            ButtonText = p_text;
            Button.Text = p_text;
            GuiColor = Button.ForeColor;
            Button.FlatAppearance.BorderColor = GuiColor;
            updateMenuItemProfileTexts();
        }

        /// <summary>
        /// Keeps ButtonText, the button caption and the menu item text in step.
        /// </summary>
        public void updateButtonText(string p_text)
        {
            ButtonText = p_text;
            Button.Text = ButtonText;
            Button.FlatAppearance.BorderColor = GuiColor;
            updateMenuItemProfileTexts();
        }

        /// <summary>
        /// Sets back colours on panels and action buttons, fore colours on labels, check boxes and
        /// menu items, and border colours on flat buttons, then invalidates the tab control so it
        /// is redrawn.
        /// </summary>
        public void activateProfileColorsAndTexts()
        {
            frm.previewSQLLabel.ForeColor = GuiColor;
            frm.DBNumSpacesflowLayoutPanel.BackColor = GuiColor;
            frm.pinPreviewSQLCheckBox.ForeColor = GuiColor;
            frm.OnlyFormatPreviewcheckBox.ForeColor = GuiColor;
            frm.formatSQLButton.BackColor = GuiColor;
            frm.compactSELECTbutton.BackColor = GuiColor;
            frm.expandSELECTbutton.BackColor = GuiColor;
            frm.compactCondbutton.BackColor = GuiColor;
            frm.expandedCondbutton.BackColor = GuiColor;
            frm.compactCASEbutton.BackColor = GuiColor;
            frm.expandCASEbutton.BackColor = GuiColor;
            frm.formatSQLButton2.FlatAppearance.BorderColor = GuiColor;
            frm.clearSQLButton.FlatAppearance.BorderColor = GuiColor;
            frm.copyOutputButton.FlatAppearance.BorderColor = GuiColor;
            frm.CopyOut2InButton.FlatAppearance.BorderColor = GuiColor;
            frm.formatClipboardButton.FlatAppearance.BorderColor = GuiColor;
            frm.inputSQLflowLayoutPanel.BackColor = GuiColor;
            frm.outputSQLflowLayoutPanel.BackColor = GuiColor;
            frm.profileManageToolStripMenuItem.ForeColor = GuiColor;
            frm.teamStripMenuItem.ForeColor = GuiColor;
            frm.toolsStripMenuItem.ForeColor = GuiColor;
            frm.undoButton1.ForeColor = GuiColor;
            frm.settingsMenuToolStripMenuItem.ForeColor = GuiColor;
            frm.optionTabControl.Invalidate();
            updateMenuItemProfileTexts();
        }

        /// <summary>
        /// Only ids 1 to 5 have a copy-to-profile menu item; any other id leaves the menus
        /// unchanged.
        /// </summary>
        private void updateMenuItemProfileTexts()
        {
            switch (Id)
            {
                case 1:
                    frm.copytoProfile1ToolStripMenuItem.Text = ButtonText;
                    break;
                case 2:
                    frm.copytoProfile2ToolStripMenuItem.Text = ButtonText;
                    break;
                case 3:
                    frm.copytoProfile3ToolStripMenuItem.Text = ButtonText;
                    break;
                case 4:
                    frm.copytoProfile4ToolStripMenuItem.Text = ButtonText;
                    break;
                case 5:
                    frm.copytoProfile5ToolStripMenuItem.Text = ButtonText;
                    break;
            }
        }
    }
}
