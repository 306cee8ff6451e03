/*
 * Builds one row per profile: a label with the button's text and colour, and beside it a text box
 * holding that profile's hotkey, read with GetPrivateProfileString. Save writes every text box
 * back under the same key and closes the form. GetInstance keeps a single live form and builds a
 * new one only after the old one is disposed. The profile list is therefore read again only at
 * that point.
 */
using Mitatix.NppPluginNET.PluginInfrastructure;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TellaLin.Dialoge
{
    /// <summary>
    /// Single-instance dialog that lists each profile by its button name with its Windows hotkey,
    /// kept as profile{id}Hotkey in velvotecgui.cfg in the ini folder.
    /// </summary>
    public class HotkeyForm : Form
    {
        private static HotkeyForm instance;
        private readonly string cfgFile;
        /// <summary>
        /// Keyed by profile id, so Save can rebuild each profile's key name.
        /// </summary>
        private readonly Dictionary<int, TextBox> hotkeyTextBoxes = new Dictionary<int, TextBox>();

        private HotkeyForm(string iniFolder, Dictionary<int, Profile> profiles, Dictionary<int, ProfileButton> buttons)
        {
            Text = "Windows Hotkeys";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            cfgFile = Path.Combine(iniFolder, "velvotecgui.cfg");
            int y = 10;
            foreach (int id in profiles.Keys)
            {
                // A fixed MAX_PATH buffer is filled; the unused tail stays '\0', which TrimEnd
                // strips when the text box is filled.
                char[] hotkey = new char[Win32.MAX_PATH];
                Win32.GetPrivateProfileString("VelvoTec", "profile" + id + "Hotkey", "", hotkey, Win32.MAX_PATH, cfgFile);
                // buttons is indexed with every key of profiles, so it must hold an entry for each
                // profile id.
                Label nameLabel = new Label { Text = buttons[id].ButtonText, ForeColor = buttons[id].GuiColor };
                nameLabel.SetBounds(10, y + 3, 150, 20);
                TextBox hotkeyTextBox = new TextBox { Text = new string(hotkey).TrimEnd('\0') };
                hotkeyTextBox.SetBounds(170, y, 150, 20);
                hotkeyTextBoxes.Add(id, hotkeyTextBox);
                Controls.AddRange(new Control[] { nameLabel, hotkeyTextBox });
                // Rows are 28 pixels apart: with three profiles y ends at 94, so Save sits at 99
                // and the client height is 132.
                y += 28;
            }
            Button saveButton = new Button { Text = "Save" };
            saveButton.SetBounds(245, y + 5, 75, 23);
            saveButton.Click += (sender, e) =>
            {
                foreach (KeyValuePair<int, TextBox> entry in hotkeyTextBoxes)
                {
                    Win32.WritePrivateProfileString("VelvoTec", "profile" + entry.Key + "Hotkey", entry.Value.Text, cfgFile);
                }
                Close();
            };
            Controls.Add(saveButton);
            ClientSize = new Size(330, y + 38);
        }

        public static HotkeyForm GetInstance(string iniFolder, Dictionary<int, Profile> profiles, Dictionary<int, ProfileButton> buttons)
        {
            // Closing disposes the form, so the next call rebuilds it from the arguments of that
            // call; while the form is alive, later arguments are ignored.
            if (instance == null || instance.IsDisposed)
            {
                instance = new HotkeyForm(iniFolder, profiles, buttons);
            }
            return instance;
        }
    }
}
