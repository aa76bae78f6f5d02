/*
 * Reads and writes thermal profile settings one key at a time through AppDataHelper. The four
 * nullable support flags are read from storage only until a non-null value is cached in their
 * static field; after that the cache is returned. The string and on/off properties read storage on
 * every get. ResetSetting removes most keys straight from the application's local settings.
 */
using System;

namespace MIRIVO.Cross.CommonLib.AppData
{
    public static class ThermalProfileStorageDataHelper
    {
        /// <summary>
        /// Most keys are bare names without a module prefix; only the tablet mode key has one.
        /// ForceCoolSenseOnKey has the same text as OnValue.
        /// </summary>
        internal static class StorageKey
        {
            public const string ThermalModeKey = "mode";
            public const string CoolSenseKey = "CoolSense";
            public const string DontShowAgainKey = "donotshowthisagain";
            public const string ForceCoolSenseOnKey = "on";
            public const string CoolSenseSupportKey = "CoolSenseSupport";
            public const string DiscreteGraphicSupportKey = "DiscreteGraphicSupport";
            public const string FanlessModelKey = "FanlessModel";
            public const string NoPerformanceModeKey = "NoPerformanceMode";
            public const string DontShowTabletModeKey = "ThermalProfile\\NoShowTabletMode";
        }

        internal static class StorageValue
        {
            public const string OnValue = "on";
            public const string OffValue = "off";
            public const string DefaultThermalProfileMode = "Recommended";
        }

        /// <summary>
        /// Backing fields that the getters overwrite. For the string and on/off properties they
        /// only mirror the last read or write.
        /// </summary>
        private static string thermalProfileMode;
        private static bool coolsenseswitch;
        private static bool dontShowPwrStatusChgToastNotificationAgain;
        private static bool dontShowItIsTabletModeAgain;
        private static bool forceCoolSenseOn;
        private static bool? coolSenseSupport;
        private static bool? discreteGraphicSupport;
        private static bool? fanlessModel;
        private static bool? noPerformanceMode;

        /// <summary>
        ///     get system support cool sense or not
        /// </summary>
        public static bool? CoolSenseSupport
        {
            // A null result is not cached, so each get retries storage until a value is found.
            // Setting null clears the cache the same way.
            get
            {
                if (!coolSenseSupport.HasValue)
                {
                    coolSenseSupport = AppDataHelper.ReadBoolSetting(StorageKey.CoolSenseSupportKey);
                }

                return coolSenseSupport;
            }
            set
            {
                // The cache is set before the write, so the new value is served even if the write
                // throws.
                coolSenseSupport = value;
                AppDataHelper.WriteBoolSetting(StorageKey.CoolSenseSupportKey, coolSenseSupport);
            }
        }

        /// <summary>
        ///     get the system whether has discrete graphic
        /// </summary>
        public static bool? DiscreteGraphicSupport
        {
            // Cached the same way as CoolSenseSupport: once non-null, later gets skip storage.
            get
            {
                if (!discreteGraphicSupport.HasValue)
                {
                    discreteGraphicSupport = AppDataHelper.ReadBoolSetting(StorageKey.DiscreteGraphicSupportKey);
                }

                return discreteGraphicSupport;
            }
            set
            {
                discreteGraphicSupport = value;
                AppDataHelper.WriteBoolSetting(StorageKey.DiscreteGraphicSupportKey, discreteGraphicSupport);
            }
        }

        public static bool? FanlessModel
        {
            get
            {
                if (!fanlessModel.HasValue)
                {
                    fanlessModel = AppDataHelper.ReadBoolSetting(StorageKey.FanlessModelKey);
                }

                return fanlessModel;
            }
            set
            {
                fanlessModel = value;
                AppDataHelper.WriteBoolSetting(StorageKey.FanlessModelKey, fanlessModel);
            }
        }
        /// <summary>
        /// Same read-once caching as the other three nullable flags.
        /// </summary>
        public static bool? NoPerformanceMode
        {
            get
            {
                if (!noPerformanceMode.HasValue)
                {
                    noPerformanceMode = AppDataHelper.ReadBoolSetting(StorageKey.NoPerformanceModeKey);
                }

                return noPerformanceMode;
            }
            set
            {
                noPerformanceMode = value;
                AppDataHelper.WriteBoolSetting(StorageKey.NoPerformanceModeKey, noPerformanceMode);
            }
        }

        public static string ThermalMode
        {
            get
            {
                try
                {
                    thermalProfileMode = AppDataHelper.ReadSetting(StorageKey.ThermalModeKey);
                }
                catch (Exception)
                {
                    // A failed read gives Recommended. A missing value is not defaulted and comes
                    // back as ReadSetting returns it.
                    thermalProfileMode = ThermalProfileStorageDataHelper.StorageValue.DefaultThermalProfileMode;
                }

                return thermalProfileMode;
            }
            set
            {
                thermalProfileMode = value;
                AppDataHelper.WriteSetting(StorageKey.ThermalModeKey, thermalProfileMode);
            }
        }

        public static bool CoolSenseSwitch
        {
            get
            {
                try
                {
                    var itemValue = AppDataHelper.ReadSetting(StorageKey.CoolSenseKey);

                    // Only the exact string "on" means on; a missing or different value reads as
                    // off.
                    coolsenseswitch = (StorageValue.OnValue == itemValue);
                }
                catch (Exception)
                {
                    // A failed read reports on here, while the other on/off flags in this class
                    // report off on failure.
                    coolsenseswitch = true;
                }

                return coolsenseswitch;
            }
            set
            {
                coolsenseswitch = value;
                AppDataHelper.WriteSetting(StorageKey.CoolSenseKey,
                    coolsenseswitch ? StorageValue.OnValue : StorageValue.OffValue);
            }
        }

        public static bool DoNotShowPowerStatusChangedToastNotificationAgain
        {
            get
            {
                try
                {
                    // Uses the bare donotshowthisagain key; reads off when the value is missing,
                    // different or unreadable.
                    var dontShow = AppDataHelper.ReadSetting(StorageKey.DontShowAgainKey);

                    dontShowPwrStatusChgToastNotificationAgain = (StorageValue.OnValue == dontShow);
                }
                catch (Exception)
                {
                    dontShowPwrStatusChgToastNotificationAgain = false;
                }

                return dontShowPwrStatusChgToastNotificationAgain;
            }
            set
            {
                dontShowPwrStatusChgToastNotificationAgain = value;
                AppDataHelper.WriteSetting(StorageKey.DontShowAgainKey,
                    dontShowPwrStatusChgToastNotificationAgain ? StorageValue.OnValue : StorageValue.OffValue);
            }
        }

        /// <summary>
        /// Uses the one prefixed key, which ResetSetting leaves in place.
        /// </summary>
        public static bool DontShowItIsTabletModeAgain
        {
            get
            {
                try
                {
                    var dontShow = AppDataHelper.ReadSetting(StorageKey.DontShowTabletModeKey);

                    dontShowItIsTabletModeAgain = (StorageValue.OnValue == dontShow);
                }
                catch (Exception)
                {
                    dontShowItIsTabletModeAgain = false;
                }

                return dontShowItIsTabletModeAgain;
            }
            set
            {
                dontShowItIsTabletModeAgain = value;
                AppDataHelper.WriteSetting(StorageKey.DontShowTabletModeKey,
                    dontShowItIsTabletModeAgain ? StorageValue.OnValue : StorageValue.OffValue);
            }
        }

        public static bool ForceCoolSenseOn
        {
            get
            {
                try
                {
                    var forceOn = AppDataHelper.ReadSetting(StorageKey.ForceCoolSenseOnKey);

                    // Here the key and the value compared against are both "on".
                    forceCoolSenseOn = (StorageValue.OnValue == forceOn);
                }
                catch (Exception)
                {
                    forceCoolSenseOn = false;
                }

                return forceCoolSenseOn;
            }
            set
            {
                forceCoolSenseOn = value;
                // Stores the flag as the text on or off, never as a bool.
                AppDataHelper.WriteSetting(StorageKey.ForceCoolSenseOnKey,
                    forceCoolSenseOn ? StorageValue.OnValue : StorageValue.OffValue);
            }
        }

        /// <summary>
        /// Removes eight keys directly from the local settings values without going through
        /// AppDataHelper, and keeps the tablet mode key. The static cache fields are not cleared,
        /// so the four nullable flags keep returning values cached earlier in this process.
        /// </summary>
        public static void ResetSetting()
        {
            var localSettings = Windows.Storage.ApplicationData.Current.LocalSettings;

            localSettings.Values.Remove(StorageKey.ForceCoolSenseOnKey);
            localSettings.Values.Remove(StorageKey.ThermalModeKey);
            localSettings.Values.Remove(StorageKey.CoolSenseKey);
            localSettings.Values.Remove(StorageKey.DontShowAgainKey);
            localSettings.Values.Remove(StorageKey.CoolSenseSupportKey);
            localSettings.Values.Remove(StorageKey.DiscreteGraphicSupportKey);
            localSettings.Values.Remove(StorageKey.FanlessModelKey);
            localSettings.Values.Remove(StorageKey.NoPerformanceModeKey);
        }
    }
}
