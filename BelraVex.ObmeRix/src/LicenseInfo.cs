using System;
using System.IO;
using System.Text;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Registration state read from the licence file that SettingsManager.Save writes beside
    /// Settings.xml: ApplicationData\EVBENOR-Studio\EVBENOR-Studio.lic, two UTF-16 lines, the user
    /// name and then the serial number. No file, or a blank name or serial, is Trial. This tree
    /// holds no way to check a serial, so a name and serial that are present are Invalid; Valid
    /// and Timeout, with licenseType and date, are never produced here.
    /// </summary>
    public class LicenseInfo
    {
        private const string LicenseFileName = "EVBENOR-Studio.lic";

        public enum RegistrationStateEnum
        {
            Valid,
            Timeout,
            Invalid,
            Trial
        }

        public RegistrationStateEnum RegistrationState { get; private set; }

        /// <summary>
        /// Name of the licence kind; shown for Valid and Timeout only.
        /// </summary>
        public string licenseType { get; private set; }

        /// <summary>
        /// Expiry date as a Unix time_t in decimal; read for Valid and Timeout only.
        /// </summary>
        public string date { get; private set; }

        /// <summary>
        /// Created while SettingsManager itself is being built, so it reads the file directly and
        /// does not touch SettingsManager.Instance.
        /// </summary>
        public LicenseInfo()
        {
            Reload();
        }

        /// <summary>
        /// Reads the licence file again; called before each analysis run and after the serial
        /// number is changed.
        /// </summary>
        public void Reload()
        {
            licenseType = string.Empty;
            date = "0";
            string path = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Utility.GetAppName()), LicenseFileName);
            if (!File.Exists(path))
            {
                RegistrationState = RegistrationStateEnum.Trial;
                return;
            }
            try
            {
                string name;
                string serial;
                using (StreamReader reader = new StreamReader(path, Encoding.Unicode))
                {
                    name = reader.ReadLine();
                    serial = reader.ReadLine();
                }
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(serial) ||
                    name.Trim().Length == 0 || serial.Trim().Length == 0)
                {
                    RegistrationState = RegistrationStateEnum.Trial;
                    return;
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            // Registration info is present (or unreadable) but nothing here can validate it.
            RegistrationState = RegistrationStateEnum.Invalid;
        }
    }
}
