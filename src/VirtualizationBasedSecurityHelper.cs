/*
 * Reports whether virtualization-based security features are active by reading WMI through one
 * shared WmiFunctions instance. VBS and HVCI come from Win32_DeviceGuard in the DeviceGuard
 * namespace. Virtual Machine Platform, Application Guard, Hyper-V and the Hyper-V hypervisor come
 * from Win32_OptionalFeature, filtered by feature name. Each check compares the returned text with
 * the decimal form of its expected code. On any exception it logs a warning and returns false, so
 * false means either off or unknown.
 */
using System;
using MIRIVO.Cross.Logging;

namespace MIRIVO.Cross.CommonLib
{
    public static class VirtualizationBasedSecurityHelper
    {
        private const string vbsClassName = "Win32_DeviceGuard";
        private const string vbsPropertyName = "VirtualizationBasedSecurityStatus";
        private const string vbsWmiNamespace = "root\\Microsoft\\Windows\\DeviceGuard";
        private const int vbsRunningStatus = 2; // 0 = off, 1 = on but not running, 2 = on and running

        private const string hvciClassName = "Win32_DeviceGuard";
        private const string hvciPropertyName = "SecurityServicesRunning";
        private const string hvciWmiNamespace = "root\\Microsoft\\Windows\\DeviceGuard";
        private const int hvciRunningStatus = 2; // 0 = off, 1 = on but not running, 2 = on and running

        private const string vmpClassName = "Win32_OptionalFeature";
        private const string vmpName = "VirtualMachinePlatform";
        private const string vmpPropertyName = "InstallState";
        private const int vmpRunningInstallState = 1; // 1 = enabled, 2 = disabled, 3 = absent

        private const string wdagClassName = "Win32_OptionalFeature";
        private const string wdagName = "Windows-Defender-ApplicationGuard";
        private const string wdagPropertyName = "InstallState";
        private const int wdagRunningInstallState = 1; // 1 = enabled, 2 = disabled, 3 = absent

        private const string hyperVClassName = "Win32_OptionalFeature";
        private const string hyperVName = "Microsoft-Hyper-V";
        private const string hypervisorName = "Microsoft-Hyper-V-Hypervisor";
        private const string hyperVPropertyName = "InstallState";
        private const int hyperVEnabledInstallState = 1; // 1 = enabled, 2 = disabled, 3 = absent

        /// <summary>
        /// One instance serves every status query in this class.
        /// </summary>
        private static SysInfoHsaClient.Wmi.WmiFunctions wmi;

        /// <summary>
        /// Runs on the first call into the class. If creating WmiFunctions throws, the caller gets
        /// a TypeInitializationException before any method's try block is entered.
        /// </summary>
        static VirtualizationBasedSecurityHelper()
        {
            wmi = new SysInfoHsaClient.Wmi.WmiFunctions();
        }

        public static bool GetVbsStatus()
        {
            try
            {
                // The namespace is passed explicitly because Win32_DeviceGuard is outside the
                // default namespace.
                string result = wmi.GetWmiPropertyValueWithNamespace(vbsClassName, vbsPropertyName, vbsWmiNamespace, null);
                // The comparison is exact string equality, so a null result or any text other than
                // "2" gives false.
                return result == vbsRunningStatus.ToString();
            }
            catch (Exception ex)
            {
                LoggingHelper.Log($"GetVbsStatus() error: {ex}", LoggingLevel.Warning);
                return false;
            }
        }

        public static bool GetHVCIStatus()
        {
            bool status = false;
            try
            {
                // The property is read as an array and scanned element by element. A null result
                // makes the foreach throw, which is logged and leaves status false.
                Newtonsoft.Json.Linq.JArray result = wmi.GetWmiPropertyMultiValueWithNamespace(hvciClassName, hvciPropertyName, hvciWmiNamespace, null);
                foreach (Newtonsoft.Json.Linq.JToken value in result)
                {
                    // Contains is a substring test, so any element whose text includes the digit 2
                    // sets status to true.
                    if (value.ToString().Contains(hvciRunningStatus.ToString()))
                    {
                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.Log($"GetHVCIStatus() error: {ex}", LoggingLevel.Warning);
            }
            return status;
        }

        public static bool GetVmpStatus()
        {
            try
            {
                // The filter narrows Win32_OptionalFeature to the row named by the constant, so
                // only that feature's InstallState is compared.
                string result = wmi.GetWmiPropertyValue(vmpClassName, vmpPropertyName, $"name='{vmpName}'");
                return result == vmpRunningInstallState.ToString();
            }
            catch (Exception ex)
            {
                LoggingHelper.Log($"GetVmpStatus() error: {ex}", LoggingLevel.Warning);
                return false;
            }
        }

        public static bool GetWdagStatus()
        {
            try
            {
                string result = wmi.GetWmiPropertyValue(wdagClassName, wdagPropertyName, $"name='{wdagName}'");
                // Only an InstallState of "1" counts. Disabled, absent or a null result all give
                // false.
                return result == wdagRunningInstallState.ToString();
            }
            catch (Exception ex)
            {
                LoggingHelper.Log($"GetWdagStatus() error: {ex}", LoggingLevel.Warning);
                return false;
            }
        }

        public static bool GetHyperVStatus()
        {
            try
            {
                // The Hyper-V and hypervisor checks share class, property and expected state, and
                // differ only in the feature name in the filter.
                string result = wmi.GetWmiPropertyValue(hyperVClassName, hyperVPropertyName, $"name='{hyperVName}'");
                return result == hyperVEnabledInstallState.ToString();
            }
            catch (Exception ex)
            {
                LoggingHelper.Log($"GetHyperVStatus() error: {ex}", LoggingLevel.Warning);
                return false;
            }
        }

        public static bool GetHypervisorStatus()
        {
            try
            {
                // Same comparison as GetHyperVStatus, applied to the Microsoft-Hyper-V-Hypervisor
                // feature.
                string result = wmi.GetWmiPropertyValue(hyperVClassName, hyperVPropertyName, $"name='{hypervisorName}'");
                return result == hyperVEnabledInstallState.ToString();
            }
            catch (Exception ex)
            {
                LoggingHelper.Log($"GetHypervisorStatus() error: {ex}", LoggingLevel.Warning);
                return false;
            }
        }
    }
}
