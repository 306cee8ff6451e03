namespace TellaLin
{
	partial class frmMyDlg
	{
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        private void showProfilePathMenuItem_Click(object sender, System.EventArgs e)
        {
            string str = System.IO.Path.GetDirectoryName(IniFile.getProfilePath());

            System.Windows.Forms.MessageBox.Show("Profile folder \"VelvoTec\" is now located at " + str, "Profile Path Info",
                System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Information);
        }

        private void profileDirOpenCurrenttoolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            string profilePath = IniFile.getProfilePath();
            if (System.IO.Directory.Exists(profilePath))
            {
                System.Diagnostics.Process.Start("explorer.exe", profilePath);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Folder does not exist anymore: " + profilePath);
            }
        }

        private void profileDirOpenDefaulttoolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            string profilePath = IniFile.IniFilePath;
            if (System.IO.Directory.Exists(profilePath))
            {
                System.Diagnostics.Process.Start("explorer.exe", profilePath);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Folder does not exist anymore: " + profilePath);
            }
        }

        private void resetProfileDirStripMenuItem_Click(object sender, System.EventArgs e)
        {
            IniFile.setProfilePath(IniFile.IniFilePath);

            string str = System.IO.Path.GetDirectoryName(IniFile.getProfilePath());

            System.Windows.Forms.MessageBox.Show("Profile folder \"VelvoTec\" is now located at: " + str, "Profile Path Info",
                System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Information);
        }

        private void showSSMSSettingToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            TellaLin.Dialoge.SubDialoge.SSMS oSettingsDialog = TellaLin.Dialoge.SubDialoge.SSMS.GetInstance();
            oSettingsDialog.Show();
            oSettingsDialog.Focus();
        }

        private void showVSCodeSettingToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            TellaLin.Dialoge.SubDialoge.VSCode oSettingsDialog = TellaLin.Dialoge.SubDialoge.VSCode.GetInstance();
            oSettingsDialog.Show();
            oSettingsDialog.Focus();
        }

        private void showVSSettingToolStripMenuItem_Click_1(object sender, System.EventArgs e)
        {
            TellaLin.Dialoge.SubDialoge.SSMS oSettingsDialog = TellaLin.Dialoge.SubDialoge.SSMS.GetInstance();
            oSettingsDialog.Show();
            oSettingsDialog.Focus();
        }

        private void compactAxisButton_Click(object sender, System.EventArgs e)
        {
            justifyRightKeywordCheckbox.Checked = true;
            sqlIndentionComboBox.SelectedIndex = com.velvotec.api.enums.gui.SQLAutoIndent.getOrdinalFromString("SMALL");

            ind_Where_And.Checked = false;
            ind_Join_And.Checked = false;
            ind_Having_And.Checked = false;

            lbb_FROM.Checked = true;
            lbb_WHERE.Checked = true;
            lbb_HAVING.Checked = true;
            lbb_GROUPBY.Checked = true;
            lbb_ORDERBY.Checked = true;
            lbb_JOIN.Checked = true;
            lbb_ON.Checked = true;

            lba_FROM.Checked = false;
            lba_WHERE.Checked = false;
            lba_HAVING.Checked = false;
            lba_GROUPBY.Checked = false;
            lba_ORDERBY.Checked = false;
            lba_JOIN.Checked = false;
            lba_ON.Checked = false;
        }
	}
}
