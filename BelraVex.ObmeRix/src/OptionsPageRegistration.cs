/*
 * Options page that shows and edits the registration data in SettingsManager.Instance.Settings and
 * the licence state held by its LicenseInfo. Setting Name only stores the trimmed text. Setting
 * SerialNumber saves, reloads LicenseInfo, tells the user the result, and updates the trial
 * counter and the IDE about box as needed. Because of this, a name entered before the serial is
 * saved along with it. LicenseType and LicenseValidThru are read-only texts derived from the
 * current state; closing the page reloads Settings.xml and Apply saves it.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing.Design;

namespace BelraVex.ObmeRix
{
    [Guid("8135E83A-75F7-48cc-A6CF-4DCE02FAA9E6")]
    public partial class OptionsPageRegistration : EVBENOROptionsPage
    {
        public OptionsPageRegistration()
        {
        }

        protected override string GetPageName()
        {
            return "Registration";
        }

        [DefaultValueAttribute("")]
        [Category("Registration")]
        [Description("Enter registration name here.")]
        [RefreshProperties(RefreshProperties.All)]
        public string Name
        {
            // Trimmed but not saved here; it reaches disk with the next save, such as when
            // SerialNumber is set or on Apply.
            get { return SettingsManager.Instance.Settings.UserName; }
            set
            {
                SettingsManager.Instance.Settings.UserName = value.Trim();
            }
        }

        [DefaultValueAttribute("")]
        [Category("Registration")]
        [Description("Enter serial number here.")]
        [RefreshProperties(RefreshProperties.All)]
        public string SerialNumber
        {
            get { return SettingsManager.Instance.Settings.SerialNumber; }
            set
            {
                SettingsManager.Instance.Settings.SerialNumber = value.Trim();
                // Save comes before LicenseInfo.Reload, so by then the licence file beside
                // Settings.xml has been rewritten from the trimmed name and serial, or deleted if
                // either is empty.
                SettingsManager.Instance.Save(string.Empty);
                // Captured before Reload so that a state change can be detected at the end.
                LicenseInfo.RegistrationStateEnum regStateBefore = SettingsManager.Instance.LicenseInfo.RegistrationState;
                SettingsManager.Instance.LicenseInfo.Reload();
                if (SettingsManager.Instance.LicenseInfo.RegistrationState == LicenseInfo.RegistrationStateEnum.Invalid)
                {
                    // On Invalid, the LicenseType text is shown as the error and the method
                    // returns, skipping both the trial counter and the about-box refresh.
                    Utility.ErrorMessage(LicenseType, Utility.GetAppName());
                    return;
                }
                else
                {
                    Utility.InformationMessage(Resources.CurrentMode + LicenseType + "\nLicense Valid Thru: " + LicenseValidThru);
                }
                // The trial counter is visible for every state except Valid, Timeout included.
                if (DynamicErrorList.Instance != null)
                {
                    if (SettingsManager.Instance.LicenseInfo.RegistrationState != LicenseInfo.RegistrationStateEnum.Valid)
                    {
                        DynamicErrorList.Instance.TrialClickCounter.Visible = true;
                    }
                    else
                    {
                        DynamicErrorList.Instance.TrialClickCounter.Visible = false;
                    }
                }

                // The about box is refreshed only when Reload changed the registration state.
                if (SettingsManager.Instance.LicenseInfo.RegistrationState != regStateBefore) 
                    APIWrapper.RefreshIDEAboutBoxRegistrationInfo();
            }
        }

        [Description("Type of license.")]
        [Category("License")]
        public string LicenseType
        {
            get
            {
                // If either field is empty the result is "Trial", whatever RegistrationState
                // holds.
                if (string.IsNullOrEmpty(SettingsManager.Instance.Settings.SerialNumber) ||
                    string.IsNullOrEmpty(SettingsManager.Instance.Settings.UserName))
                {
                    return "Trial";
                }
                LicenseInfo.RegistrationStateEnum state = SettingsManager.Instance.LicenseInfo.RegistrationState;
                switch (state)
                {
                    case LicenseInfo.RegistrationStateEnum.Valid:
                    // Valid and Timeout both show the licence type reported by LicenseInfo.
                    case LicenseInfo.RegistrationStateEnum.Timeout:
                        return SettingsManager.Instance.LicenseInfo.licenseType;
                    case LicenseInfo.RegistrationStateEnum.Invalid:
                        return "Incorrect registration info";
                    case LicenseInfo.RegistrationStateEnum.Trial:
                    default:
                        return "Trial";
                }
            }
        }

        [Description("License Expiration Date. You must renew your license to use it after this date.")]
        [Category("License")]
        public string LicenseValidThru
        {
            get
            {
                LicenseInfo.RegistrationStateEnum state = SettingsManager.Instance.LicenseInfo.RegistrationState;
                switch (state)
                {
                    case LicenseInfo.RegistrationStateEnum.Valid:
                    case LicenseInfo.RegistrationStateEnum.Timeout:
                        // long.Parse throws on non-numeric text. The number is converted by
                        // Utility.Time_T2DateTime, and only its date part is shown, in short date
                        // format.
                        long t = long.Parse(SettingsManager.Instance.LicenseInfo.date);
                        DateTime date = Utility.Time_T2DateTime(t);
                        return date.Date.ToShortDateString();
                    case LicenseInfo.RegistrationStateEnum.Invalid:
                        return "Unknown";
                    case LicenseInfo.RegistrationStateEnum.Trial:
                    default:
                        return "Trial";
                }
            }
        }

        public override void SaveSettingsToStorage()
        {
        }

        public override void LoadSettingsFromStorage()
        {
        }

        protected override void OnActivate(System.ComponentModel.CancelEventArgs e)
        {
            base.OnActivate(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            SettingsManager.Instance.Load(string.Empty);
        }

        /// <summary>
        /// Empty, so leaving the page neither saves nor reloads; edits stay in memory until Apply
        /// or close.
        /// </summary>
        protected override void OnDeactivate(System.ComponentModel.CancelEventArgs e)
        {
        }

        protected override void OnApply(PageApplyEventArgs e)
        {
            SettingsManager.Instance.Save(string.Empty);
            RefreshErrorListWindow();
        }
    }
}
