/*
 * Writes thermal profile and CoolSense settings to the firmware through WmiFunctions and keeps the
 * stored copies in ThermalProfileStorageDataHelper. The two default setters write a fixed value,
 * CoolSense on or the Recommended profile, and then record it in the store. RecoverySettings works
 * the other way: it reads the stored values and writes them back to the firmware. Each method
 * swallows every exception, so a failure leaves no record and may leave the firmware and the store
 * out of step.
 */
using MIRIVO.Cross.CommonLib.AppData;
using System;
using System.Collections.Generic;
using MIRIVO.Cross.CommonLib.SysInfoHsaClient.Wmi;

namespace MIRIVO.Cross.CommonLib.Utility
{
    public sealed class ThermalProfileLocalSettingRecoveryHelper
    {
        public static void SetDefaultCoolSenseOn()
        {
            try
            {
                WmiFunctions wmi = new WmiFunctions();
                // The store is updated only after this call returns. If it throws, the empty catch
                // skips both store writes.
                wmi.SetCoolSenseMode(true);

                ThermalProfileStorageDataHelper.CoolSenseSwitch = true;
                ThermalProfileStorageDataHelper.ForceCoolSenseOn = true;
            }
            catch
            { }
        }
        public static void SetDefaultThermalProfile()
        {
            try
            {
                // The enum value goes to the firmware, and its name is what the store keeps.
                ThermalProfileModeEnum mode = ThermalProfileModeEnum.Recommended;
                string modeStrings = Enum.GetName(typeof(ThermalProfileModeEnum), mode);

                WmiFunctions wmi = new WmiFunctions();
                wmi.SetThermalControlMode((int)mode);

                ThermalProfileStorageDataHelper.ThermalMode = modeStrings;
            }
            catch
            { }
        }

        /// <summary>
        /// GetThermalProfileLocalSettingRecovery
        /// CAID requested on 20210514 to recover last setting of thermal profile and coolSense upon CAID restarts
        /// Therefore, we need to record these local settings, and the CAID will restore this setting after restart
        /// </summary>
        public static void RecoverySettings(bool ignoreCoolSense)
        {
            try
            {
                WmiFunctions wmi = new WmiFunctions();

                // When ignoreCoolSense is true, only the thermal profile is restored.
                if (ignoreCoolSense == false)
                {
                    wmi.SetCoolSenseMode(ThermalProfileStorageDataHelper.CoolSenseSwitch);
                }

                var performance = Enum.GetName(typeof(ThermalProfileModeEnum), ThermalProfileModeEnum.Performance);
                var recommended = Enum.GetName(typeof(ThermalProfileModeEnum), ThermalProfileModeEnum.Recommended);
                var cool = Enum.GetName(typeof(ThermalProfileModeEnum), ThermalProfileModeEnum.Cool);
                var quiet = Enum.GetName(typeof(ThermalProfileModeEnum), ThermalProfileModeEnum.Quiet);

                // Each stored profile name maps to its firmware thermal control value.
                Dictionary<string, int> profileDictionary = new Dictionary<string, int>
                {
                    [performance] = WmiConstants.TcPerformance,
                    [recommended] = WmiConstants.TcRecommended,
                    [cool] = WmiConstants.TcCool,
                    [quiet] = WmiConstants.TcQuiet
                };
                // A null stored mode falls back to Recommended. An unknown name throws
                // KeyNotFoundException, and the empty catch ends the method, so CoolSense may
                // already be written while the profile is not.
                wmi.SetThermalControlMode(profileDictionary[ThermalProfileStorageDataHelper.ThermalMode ?? recommended]);
            }
            catch
            { }
        }
    }
}
