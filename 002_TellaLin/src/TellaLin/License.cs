using System.IO;
using TellaLin;

namespace VelvoTecVSIX
{
    /// <summary>
    /// The licence fields, stored as lines of license.cfg in the ini folder. The key scheme is not
    /// part of these sources, so checklicenseKeyOK accepts no key: every check fails and the Pro
    /// tabs stay disabled.
    /// </summary>
    public class License
    {
        public string firstName = "";
        public string name = "";
        public string licenseType = "";
        public string key = "";
        public string upgradeLimit = "";

        /// <summary>
        /// Reads the stored licence of the ini folder; no file leaves every field empty. The tool
        /// ("Notepad" or "") and the editor below would only enter the missing key scheme.
        /// </summary>
        public License(string iniFolder, string tool)
        {
            string file = Path.Combine(iniFolder, "license.cfg");
            if (File.Exists(file))
            {
                string[] lines = File.ReadAllLines(file);
                firstName = lines[0];
                name = lines[1];
                licenseType = lines[2];
                key = lines[3];
                upgradeLimit = lines[4];
            }
        }

        public License(string firstName, string name, string licenseType, string key, string upgradeLimit, string editor)
        {
            this.firstName = firstName;
            this.name = name;
            this.licenseType = licenseType;
            this.key = key;
            this.upgradeLimit = upgradeLimit;
        }

        public bool checklicenseKeyOK()
        {
            return false;
        }

        public string getCheckMessage()
        {
            return "The licence key is not valid.";
        }

        public void storeLicensePersistent()
        {
            File.WriteAllLines(Path.Combine(IniFile.IniFilePath, "license.cfg"), new[] { firstName, name, licenseType, key, upgradeLimit });
        }
    }
}
