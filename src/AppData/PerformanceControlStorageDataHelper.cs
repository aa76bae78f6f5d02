/*
 * Keeps the per-mode PL1 limits, slider positions and auto flags as one JSON-serialized
 * Information object under a single key. When no setting is stored or the read fails, the static
 * constructor builds defaults from a platform-specific embedded JSON list. It picks each mode's
 * PL1 by the CPU family found in the processor name and saves the result through the StorageInfo
 * setter. After that, the getter deserializes the stored JSON once and serves the cached object,
 * and the setter replaces the cache and writes it back.
 */
using MIRIVO.Cross.CommonDataLoader;
using MIRIVO.Cross.CommonLib.Device;
using MIRIVO.Cross.CommonLib.SysInfoHsaClient.Wmi;
using MIRIVO.Cross.PerformanceControl;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Windows.Storage;

namespace MIRIVO.Cross.CommonLib.AppData
{
    public class PerformanceControlStorageDataHelper
    {
        /// <summary>
        /// Processor families recognized in the processor name. Declaration order is the match
        /// order, and i5 is the fallback.
        /// </summary>
        private enum CpuType
        {
            i5,
            i7,
            i9,
        }

        public class Information
        {
            public PerformanceMode Mode { get; set; }

            public Parameter Default { get; set; }

            public Parameter Performance { get; set; }

            public Parameter Cool { get; set; }

            public Parameter Quiet { get; set; }

            /// <summary>
            /// Copies Mode and the four Parameter references from target but keeps this object's
            /// four PL1 values. Because the references are shared afterwards, restoring the old PL1
            /// values also changes target's Parameter objects. All four Parameters must be non-null
            /// on both objects.
            /// </summary>
            public void CloneWithoutPL1(Information target)
            {
                var orgDefaultPL1 = Default.PL1;
                var orgPerformancePL1 = Performance.PL1;
                var orgCoolPL1 = Cool.PL1;
                var orgQuietPL1 = Quiet.PL1;

                this.Mode = target.Mode;
                this.Default = target.Default;
                this.Performance = target.Performance;
                this.Cool = target.Cool;
                this.Quiet = target.Quiet;

                this.Default.PL1 = orgDefaultPL1;
                this.Performance.PL1 = orgPerformancePL1;
                this.Cool.PL1 = orgCoolPL1;
                this.Quiet.PL1 = orgQuietPL1;
            }
        }

        public class Parameter
        {
            public decimal PL1 { get; set; }

            public int SliderValue { get; set; }

            public bool IsAuto { get; set; }
        }

        private const string _key = "PerformanceControl\\Information";
        private const string PlatformSettingsJsonFilePrefix = "MIRIVO.Cross.CommonDataLoader.PowerControl";
        private static Information _storageInfo;

        static PerformanceControlStorageDataHelper()
        {
            try
            {
                var localSettings = AppDataHelper.ReadSetting(_key);

                // Any stored text, even unparsable JSON, skips default creation here; the
                // StorageInfo getter deserializes it later.
                if (localSettings == String.Empty || localSettings == null)
                {
                    CreateDefaultSetting();
                }
            }
            catch
            {
                CreateDefaultSetting();
            }
        }

        private static void CreateDefaultSetting()
        {
            var wmiHelper = new WmiFunctions();

            // The SSID read through WMI selects the platform, which names the embedded resource:
            // the prefix, a dot, the platform, then ".json".
            var platform = GetPlatformHelper.SsidToPlatform(wmiHelper.GetSsid());

            var defaultSetting = JsonHelper.JsonLoader<List<PlatformSettings>>(String.Format("{0}.{1}.json", PlatformSettingsJsonFilePrefix, platform));

            // With PowerControlUi supported, every mode starts automatic at slider 2. Without it,
            // only Default is automatic, at slider 0, and the other three modes are manual at
            // slider 2.
            if (GetDeviceFeatureHelper.IsFeatureSupport(FeatureName.PowerControlUi))
            {
                _storageInfo = new Information()
                {
                    Mode = PerformanceMode.Default,
                    Default = new Parameter
                    {
                        PL1 = GetProcessorDefaultPl1(defaultSetting, PerformanceMode.Default, wmiHelper),
                        SliderValue = 2,
                        IsAuto = true
                    },
                    Performance = new Parameter
                    {
                        PL1 = GetProcessorDefaultPl1(defaultSetting, PerformanceMode.Performance, wmiHelper),
                        SliderValue = 2,
                        IsAuto = true
                    },
                    Cool = new Parameter
                    {
                        PL1 = GetProcessorDefaultPl1(defaultSetting, PerformanceMode.Cool, wmiHelper),
                        SliderValue = 2,
                        IsAuto = true
                    },
                    Quiet = new Parameter
                    {
                        PL1 = GetProcessorDefaultPl1(defaultSetting, PerformanceMode.Quiet, wmiHelper),
                        SliderValue = 2,
                        IsAuto = true
                    }
                };
            }
            else
            {
                _storageInfo = new Information()
                {
                    Mode = PerformanceMode.Default,
                    Default = new Parameter
                    {
                        PL1 = GetProcessorDefaultPl1(defaultSetting, PerformanceMode.Default, wmiHelper),
                        SliderValue = 0,
                        IsAuto = true
                    },
                    Performance = new Parameter
                    {
                        PL1 = GetProcessorDefaultPl1(defaultSetting, PerformanceMode.Performance, wmiHelper),
                        SliderValue = 2,
                        IsAuto = false
                    },
                    Cool = new Parameter
                    {
                        PL1 = GetProcessorDefaultPl1(defaultSetting, PerformanceMode.Cool, wmiHelper),
                        SliderValue = 2,
                        IsAuto = false
                    },
                    Quiet = new Parameter
                    {
                        PL1 = GetProcessorDefaultPl1(defaultSetting, PerformanceMode.Quiet, wmiHelper),
                        SliderValue = 2,
                        IsAuto = false
                    }
                };
            }

            // Assigning through the property both caches the defaults and persists them as JSON.
            StorageInfo = _storageInfo;
        }

        /// <summary>
        /// Looks up the processor name on every call, so building the defaults queries WMI four
        /// times.
        /// </summary>
        private static int GetProcessorDefaultPl1
            (List<PlatformSettings> defaultSetting, PerformanceMode mode, WmiFunctions wmiHelper)
        {
            var cpuName = wmiHelper.GetWmiPropertyValue("Win32_Processor", "Name");
            var cpuType = CpuType.i5;

            // The first family whose text appears in the name wins, e.g. a name containing "i7"
            // gives i7. A name containing none of them keeps i5.
            foreach (CpuType value in Enum.GetValues(typeof(CpuType)))
            {
                if (cpuName.Contains(value.ToString()))
                {
                    cpuType = value;
                    break;
                }
            }

            // The list is indexed by the mode's numeric enum value, so its entries must be in
            // PerformanceMode order. The int result widens to decimal in the caller.
            return AvoidPL1Zero
                (cpuType, defaultSetting[(int)mode].PL1DefaultValueI5, defaultSetting[(int)mode].PL1DefaultValueI7, defaultSetting[(int)mode].PL1DefaultValueI9);
        }

        /// <summary>
        /// Takes the family's own value and moves to another family when that value is zero or
        /// negative: i9 tries i9, i5, i7; i7 tries i7, i5, i9; the rest try i5, i7, i9. The last
        /// candidate is returned unchecked, so three zeros give zero. Example: i7 with 15, 0, 28
        /// for i5, i7, i9 returns 15.
        /// </summary>
        private static int AvoidPL1Zero(CpuType cpuType, int i5PL1, int i7PL1, int i9PL1)
        {
            switch (cpuType)
            {
                case CpuType.i9:
                    if (i9PL1 > 0)
                    {
                        return i9PL1;
                    }
                    else if (i5PL1 > 0)
                    {
                        return i5PL1;
                    }

                    return i7PL1;

                case CpuType.i7:
                    if (i7PL1 > 0)
                    {
                        return i7PL1;
                    }
                    else if (i5PL1 > 0)
                    {
                        return i5PL1;
                    }

                    return i9PL1;

                default:
                    if (i5PL1 > 0)
                    {
                        return i5PL1;
                    }
                    else if (i7PL1 > 0)
                    {
                        return i7PL1;
                    }

                    return i9PL1;
            }
        }

        public static Information StorageInfo
        {
            get
            {
                // Deserializes only while the cache is empty, so later changes to the stored
                // setting made outside this property are not picked up.
                if (_storageInfo == null)
                {
                    _storageInfo = JsonConvert.DeserializeObject<Information>(AppDataHelper.ReadSetting(_key));
                }

                return _storageInfo;
            }

            set
            {
                // The cache is replaced before the write, so the getter returns the new object
                // even if the write throws.
                _storageInfo = value;
                var json = JsonConvert.SerializeObject(_storageInfo);
                AppDataHelper.WriteSetting(_key, json);
            }
        }
    }
}
