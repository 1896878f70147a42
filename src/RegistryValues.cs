/*
 * Reads and writes updater state under HKEY_LOCAL_MACHINE and resolves related folders on disk.
 * Four methods share the UpdateInstallComplete value: its absence means complete and not in
 * progress, while a stored false means in progress until it is set true or deleted. Every public
 * method catches all exceptions and returns a fallback (false, an empty string or the one-day
 * interval) instead of throwing. GetReceiverFolderPath builds on the install folder from
 * GetIcaClientInstallationPath.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace UpdaterServiceUtility
{
    public class RegistryValues : IRegistryValues
    {
        private const string IcaClientInstallRegistryPath = @"SOFTWARE\Obrotro\Install\ICA Client";
        private const string ObrotroRegistryPath = @"SOFTWARE\Obrotro";
        private const string PeriodicUpdateCheckIntervalInSeconds = "PeriodicUpdateCheckIntervalInSeconds";
        private const string InstallFolderKey = "InstallFolder";
        private const string AutoUpdateRegistryPath = @"Software\Obrotro\ICA Client\AutoUpdate";
        private const string UpdateInstallCompleteValue = "UpdateInstallComplete";
        private const string UpdateBinariesFolderName = @"Obrotro\UpdaterBinaries\";
        private const string DeferCount = "Count";

        public bool IsUpdateInstallComplete()
        {
            try
            {
                // CreateSubKey opens the key for writing and creates it if missing, so even this
                // read needs write access to HKLM; without it the call throws and the method
                // reports false.
                using (var icaRegistryKey = Registry.LocalMachine.CreateSubKey(IcaClientInstallRegistryPath, true))
                {
                    if (icaRegistryKey != null)
                    {
                        var value = icaRegistryKey.GetValue(UpdateInstallCompleteValue);
                        icaRegistryKey.Close();
                        // A missing value counts as complete; a DWord converts to false only when
                        // 0, e.g. 1 gives true. A string must read True or False, otherwise
                        // Convert throws and the catch returns false.
                        return value == null || Convert.ToBoolean(value);
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public double GetPeriodicUpdateCheckIntervalInMS()
        {
            //Default periodic check interval: 1 day
            double defaultValue = 1000 * 60 * 60 * 24;
            // The one-day default of 86,400,000 ms survives any failure, because the parsed result
            // is assigned only after double.Parse succeeds.
            try
            {
                using (var obrotroRegistryKey = Registry.LocalMachine.CreateSubKey(ObrotroRegistryPath, true))
                {
                    if (obrotroRegistryKey != null)
                    {
                        var value = obrotroRegistryKey.GetValue(PeriodicUpdateCheckIntervalInSeconds);
                        obrotroRegistryKey.Close();

                        if (value != null)
                        {
                            // The registry value is in seconds and is parsed from its string form
                            // with the current culture, e.g. 3600 becomes 3,600,000 ms.
                            defaultValue = double.Parse(value.ToString()) * 1000;
                        }
                    }
                }
                return defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public bool SetUpdateInstallCompleteStatus(bool isUpdateInstallComplete)
        {
            try
            {
                using (var icaRegistryKey = Registry.LocalMachine.CreateSubKey(IcaClientInstallRegistryPath, true))
                {
                    if (icaRegistryKey != null)
                    {
                        // The bool is stored as a DWord, 1 for true and 0 for false, which the
                        // readers convert back with Convert.ToBoolean.
                        icaRegistryKey.SetValue(UpdateInstallCompleteValue, isUpdateInstallComplete, RegistryValueKind.DWord);
                        icaRegistryKey.Close();
                        return true;
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool DeleteUpdateInstallCompleteStatus()
        {
            try
            {
                using (var icaRegistryKey = Registry.LocalMachine.CreateSubKey(IcaClientInstallRegistryPath, true))
                {
                    if (icaRegistryKey == null)
                    {
                        return false;
                    }

                    // An absent value already means the wanted state, so this counts as success;
                    // false comes only from a null key or an exception.
                    if (!icaRegistryKey.GetValueNames().Contains(UpdateInstallCompleteValue))
                    {
                        return true;
                    }
                    icaRegistryKey.DeleteValue(UpdateInstallCompleteValue);
                    icaRegistryKey.Close();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string GetIcaClientInstallationPath()
        {
            try
            {
                string installFolder = string.Empty;
                // OpenSubKey is read-only and returns null for a missing key instead of creating
                // it, which the null-conditional calls absorb.
                using (var icaRegistryKey = Registry.LocalMachine.OpenSubKey(IcaClientInstallRegistryPath))
                {
                    var value = icaRegistryKey?.GetValue(InstallFolderKey);

                    // The stored folder is returned only if it exists on disk; otherwise the
                    // result stays empty.
                    if (value != null && Directory.Exists(value.ToString()))
                    {
                        installFolder = value.ToString();
                    }
                    icaRegistryKey?.Close();

                }
                return installFolder;
            }
            catch (Exception)
            {
                return String.Empty;
            }
           
        }

        public string GetUpdateBinariesFolderPath()
        {
            try
            {
                // A fresh GUID per call gives a new folder path each time, such as
                // <profile>\Obrotro\UpdaterBinaries\<guid>; nothing here creates it.
                string folderPath = Path.Combine(
                  Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                  UpdateBinariesFolderName,
                     Guid.NewGuid().ToString());


                // On 64-bit Windows each case-insensitive system32 in the path becomes SysWOW64,
                // e.g. C:\Windows\System32\config\systemprofile turns into
                // C:\Windows\SysWOW64\config\systemprofile; other paths pass through unchanged.
                return Environment.Is64BitOperatingSystem ? Regex.Replace(folderPath, "system32", "SysWOW64", RegexOptions.IgnoreCase) : folderPath;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public string GetReceiverFolderPath()
        {
            try
            {
                string receiverPath = Path.Combine(GetIcaClientInstallationPath(), "Receiver");

                return Directory.Exists(receiverPath) ? receiverPath : string.Empty;
            }
            catch (Exception)
            {
                return String.Empty;
            }

        }
        
        public bool IsUpdateInProgress()
        {
            try
            {
                using (var icaRegistryKey = Registry.LocalMachine.CreateSubKey(IcaClientInstallRegistryPath, true))
                {
                    if (icaRegistryKey != null)
                    {
                        var value = icaRegistryKey.GetValue(UpdateInstallCompleteValue);
                        icaRegistryKey.Close();
                        // True only for a stored value that converts to false; a missing value,
                        // null key or exception all give false, so this is not simply the negation
                        // of IsUpdateInstallComplete.
                        return value != null && !Convert.ToBoolean(value);
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }

        }

        
    }
}
