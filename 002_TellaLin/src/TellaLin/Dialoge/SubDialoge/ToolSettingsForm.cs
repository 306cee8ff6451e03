/*
 * The constructor builds one fixed read-only report: a heading naming the tool, the profile
 * folder, the profile*.json files found there, then the caller's tool text. Subclasses pass both
 * strings to the protected constructor. The file list is read only once, so files added later
 * appear only in a newly created form.
 */
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace TellaLin.Dialoge.SubDialoge
{
    /// <summary>
    /// Shows what another tool needs from this program: the profile folder and its profile files,
    /// plus a tool-specific part.
    /// </summary>
    public class ToolSettingsForm : Form
    {
        protected ToolSettingsForm(string tool, string toolText)
        {
            Text = tool + " Settings";
            Size = new Size(600, 300);
            string profilePath = IniFile.getProfilePath();
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(tool + " formats with the profiles of this program.");
            sb.AppendLine("Profile folder: " + profilePath);
            sb.AppendLine("Profile files:");
            foreach (string file in Directory.GetFiles(profilePath, "profile*.json"))
            {
                sb.AppendLine("    " + Path.GetFileName(file));
            }
            // Append is used, not AppendLine, so the caller's text controls its own line endings.
            sb.Append(toolText);
            Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Text = sb.ToString() });
        }
    }
}
