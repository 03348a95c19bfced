/*
 * Static helpers for starting the application: one enables Windows Forms visual styles, and one
 * checks, only in builds where CompilationMode.IsKazakh is set, whether the licence period has
 * ended. The licence check records an expired state as a value under the current user's registry
 * key, so once that value exists the check keeps returning false even if the date check alone
 * would pass.
 */
using Microsoft.Win32;
using Dalritor.Wpf.Controls.Properties;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using NLog;

namespace Dalritor.Wpf.Controls
{
    /// <summary>
    /// Статический класс для облегчения запуска приложения
    /// </summary>
    public static class ApplicationStarter
    {
        /// <summary>
        /// Готовит к работе компоненты Infragistics: это элементы управления Windows Forms, которые
        /// приложение показывает в своих формах, поэтому до создания первого из них включаются
        /// визуальные стили Windows Forms.
        /// </summary>
        public static void RegisterInfragisticsComponents()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
        }

        /// <summary>
        /// Returns false after an expiry message when the registry marker exists or today's date
        /// has reached the expiry date; otherwise returns true, and it always returns true in other
        /// builds.
        /// </summary>
        public static bool CheckKazakhRegister()
        {
            if (Dalritor.Core.CompilationMode.IsKazakh)
            {
                bool needLicenseCheck = false;
                try
                {
                    // Opened read-only; a missing key or value means no expiry has been recorded,
                    // and read errors are logged and treated the same way.
                    RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Fabrikam\\Dalritor",
                        false);
                    needLicenseCheck = key != null && key.GetValue("le") != null;
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLogMessage(
                        string.Format(Resources.LicenseValidation_ErrorMessage_UnableToGetLeValueFromRegistry, ex),
                        EventLogEntryType.Error, true);
                }

                // When the marker is set, the date is not evaluated. Otherwise the expiry setting
                // is decrypted and parsed as a tick count for a DateTime, and only the local date
                // is compared, so expiry applies from the start of that day.
                if (needLicenseCheck ||
                    DateTime.Now.Date >=
                    new DateTime(
                        long.Parse(EncryptionLogic.StringDecrypt(VersionApplicationSettings.DalritorExpirationTimeLicense))))
                {
                    // On first detection by date the marker is written, creating the key if it is
                    // missing; write errors are only logged and do not change the result.
                    if (!needLicenseCheck)
                    {
                        try
                        {
                            RegistryKey key = Registry.CurrentUser.OpenSubKey(
                                                  "Software\\Fabrikam\\Dalritor", true) ??
                                              Registry.CurrentUser.CreateSubKey(
                                                  "Software\\Fabrikam\\Dalritor");

                            if (key != null)
                            {
                                // Only the presence of this value is checked later, not its
                                // content.
                                key.SetValue("le", 1);
                            }

                            Registry.CurrentUser.Flush();
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriteLogMessage(
                                string.Format(Resources.LicenseValidation_ErrorMessage_UnableToPutLeValueToRegistry, ex),
                                EventLogEntryType.Error, true);
                        }
                    }

                    MessageBox.Show(Resources.LicenseValidation_Message_LicenseHasExpired,
                        Resources.LicenseValidation_Title_LicenseHasExpired, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    return false;
                }
            }

            return true;
        }
    }
}
