/*
 * Collects facts about the machine and the running program: the installed .NET Framework version
 * from the registry, the OS caption and physical memory from WMI, the narrowest screen, and a
 * product edition inferred from the entry assembly's references. No value is cached, so each
 * property read repeats its registry or WMI work. The framework version is looked up in two
 * stages: the Release-key check for 4.5 and later runs first, and the scan of older per-version
 * registry keys runs only when that check yields nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.Common
{
    /// <summary>
    /// Набор вспомогательных методов и свойств для получения информации о конфигурации компьютера и программы. 
    /// </summary>
    public sealed class EnvironmentInfo
    {
        /// <summary>
        /// Возвращает версию платформы .Net Framework, установленной в текущей системе.
        /// </summary>
        public string DotNetFrameworkVersion
        {
            get { return GetVersionFromRegistry(); }
        }

        /// <summary>
        /// Версия операционной системы.
        /// </summary>
        public string OperatingSystem
        {
            get
            {
                // Stays empty when the WMI query returns no objects; otherwise only the Caption of
                // the first object is used, because the loop breaks after one pass.
                var operatingSystem = string.Empty;

                var objectSearcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem");
                foreach (var objects in objectSearcher.Get())
                {
                    operatingSystem = objects["Caption"].ToString();
                    break;
                }

                return operatingSystem;
            }
        }

        /// <summary>
        /// Доступная физическая память.
        /// </summary>
        public string TotalPhysicalMemory
        {
            get
            {
                var physycalMemory = string.Empty;

                const ulong numberOfMegabytes = 1024 * 1024;
                var objectSearcher = new ManagementObjectSearcher("SELECT TotalPhysicalMemory FROM Win32_ComputerSystem");
                // As with the OS caption, only the first Win32_ComputerSystem object is read, and
                // the string stays empty when the query returns none.
                foreach (var objects in objectSearcher.Get())
                {
                    physycalMemory = ((ulong) objects["TotalPhysicalMemory"] / (numberOfMegabytes + 3)).ToString();
                    break;
                }

                return physycalMemory;
            }
        }

        /// <summary>
        /// Экран с минимальной шириной
        /// </summary>
        public Screen MinScreen
        {
            get
            {
                // OrderBy is a stable sort, so when several screens share the smallest width, the
                // one listed first in AllScreens is returned.
                return Screen.AllScreens.OrderBy(screen => screen.Bounds.Width).First();
            }
        }

        /// <summary>
        /// Редакция продукта
        /// </summary>
        public ProductEdition ProductEdition
        {
            get
            {
                // Only the entry assembly's direct references are checked. Full is chosen when any
                // of them has a name that starts with "Dalritor." and also contains
                // "Administration" anywhere; a reference named just "Administration" gives Base.
                var referencedAssembies = Assembly.GetEntryAssembly().GetReferencedAssemblies();
                var hasAdministrationAssembly = referencedAssembies
                    .Where(assembly => assembly.Name.StartsWith("Dalritor."))
                    .Any(assembly => assembly.Name.Contains("Administration"));

                var edition = hasAdministrationAssembly ? ProductEdition.Full : ProductEdition.Base;

                return edition;
            }
        }

        /// <summary>
        /// Получить версию .Net Framework 4.5 и выше из реестра.
        /// </summary>
        /// <returns></returns>
        private string Get45VersionFromRegistry()
        {
            string result = null;
            // The 32-bit registry view is opened explicitly; result stays null when the subkey or
            // its Release value is absent.
            using (var ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)
                .OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full\\"))
            {
                if (ndpKey != null && ndpKey.GetValue("Release") != null)
                    result = Get45DotVersion((int) ndpKey.GetValue("Release"));
            }
            return result;
        }

        /// <summary>
        /// Get Version Number From Release Key
        /// </summary>
        /// <param name="releaseKey"></param>
        /// <returns></returns>
        private string Get45DotVersion(int releaseKey)
        {
            // Listed Release values map to version strings; any other value yields an empty
            // string, which makes GetVersionFromRegistry fall back to scanning the older version
            // keys.
            switch (releaseKey)
            {
                case 378389:
                    return "4.5";
                case 378675:
                case 378758:
                    return "4.5.1";
                case 379893:
                    return "4.5.2";
                case 393295:
                case 393297:
                    return "4.6";
                case 394254:
                case 394271:
                case 394294:
                    return "4.6.1";
                case 394802:
                case 394806:
                    return "4.6.2";
                case 460798:
                case 460805:
                    return "4.7.0";
                case 461308:
                case 461310:
                    return "4.7.1";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Получить версию .Net Framework 4.0 и ниже из реестра.
        /// </summary>
        /// <returns></returns>
        private string GetVersionFromRegistry()
        {
            // The 4.5+ check takes priority: a non-empty result is returned at once and the legacy
            // scan below is skipped.
            var tempString = Get45VersionFromRegistry();
            if (!tempString.IsNullOrEmpty())
                return tempString;

            var result = new List<string>();
            using (var ndpKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, "")
                .OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\"))
            {
                foreach (var versionKeyName in ndpKey.GetSubKeyNames())
                {
                    // Only subkeys whose names start with "v" are treated as version entries.
                    if (!versionKeyName.StartsWith("v"))
                        continue;

                    var versionKey = ndpKey.OpenSubKey(versionKeyName);
                    var version = (string) versionKey.GetValue("Version", "");
                    var sp = versionKey.GetValue("SP", "").ToString();
                    var install = versionKey.GetValue("Install", "").ToString();

                    // A version key with its own Version value counts when it has no Install
                    // value, or when it has a non-empty SP and Install equals "1"; keys without a
                    // Version value are searched one level deeper through their subkeys.
                    if (!version.IsNullOrEmpty())
                    {
                        if (install.IsNullOrEmpty())
                            result.Add(version);
                        else if (!sp.IsNullOrEmpty() && install == "1")
                            result.Add(version);
                    }
                    else
                    {
                        foreach (var subVersionName in versionKey.GetSubKeyNames())
                        {
                            var subVersionKey = versionKey.OpenSubKey(subVersionName);
                            version = (string) subVersionKey.GetValue("Version", "");
                            if (version != "")
                                sp = subVersionKey.GetValue("SP", "").ToString();
                            install = subVersionKey.GetValue("Install", "").ToString();
                            // Inside a subkey, a non-empty Version is accepted when Install is
                            // missing or equals "1", whatever SP holds.
                            if (!version.IsNullOrEmpty())
                            {
                                if (install.IsNullOrEmpty())
                                    result.Add(version);
                                else if (!sp.IsNullOrEmpty() && install == "1")
                                    result.Add(version);
                                else if (install == "1")
                                    result.Add(version);
                            }
                        }
                    }
                }
            }
            // Versions are compared as strings, not numerically: "2.0.50727" and "4.0.30319" give
            // "4.0.30319". With nothing collected, an empty string is returned.
            return result.Any() == false ? string.Empty : result.Max();
        }
    }
}
