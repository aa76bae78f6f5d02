/*
 * Implements IWmiFunctionsInterface with fixed answers plus an app-data store, so thermal settings
 * can be read and written without the firmware. The BIOS command methods and the property queries
 * return constant values whatever their arguments. Thermal profile and CoolSense reads and writes
 * go through ThermalProfileStorageDataHelper, which keeps the profile as an enum name string and
 * CoolSense as a bool. The two get methods and the profile setter block on a 200 ms pool-thread
 * delay, and most calls log the value they report.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MIRIVO.Cross.Logging;
using Newtonsoft.Json.Linq;

namespace MIRIVO.Cross.CommonLib.SysInfoHsaClient.Wmi
{
    public class VirtualWmiFunctions : IWmiFunctionsInterface
    {
        /// <summary>
        /// Both delays are in milliseconds, as passed to Task.Delay.
        /// </summary>
        const int ReadDelayTime = 200;
        const int WriteDelayTime = 200;

        /// <summary>
        /// These enum names are the stored profile strings and the keys used in
        /// GetThermalControlMode. SetThermalControlMode stores ToString() of the same members,
        /// which gives the same names.
        /// </summary>
        private string performance = Enum.GetName(typeof(ThermalProfileModeEnum), ThermalProfileModeEnum.Performance);
        private string recommended = Enum.GetName(typeof(ThermalProfileModeEnum), ThermalProfileModeEnum.Recommended);
        private string cool = Enum.GetName(typeof(ThermalProfileModeEnum), ThermalProfileModeEnum.Cool);
        private string quiet = Enum.GetName(typeof(ThermalProfileModeEnum), ThermalProfileModeEnum.Quiet);

        /// <summary>
        /// Only logs. All state lives in ThermalProfileStorageDataHelper, so separate instances
        /// share the same settings.
        /// </summary>
        public VirtualWmiFunctions()
        {
            LoggingHelper.Log("Initial Virtual WMI", LoggingLevel.Information);
        }


        /// <summary>
        /// BiosWmiCmd_Get
        /// </summary>
        /// <param name="command"></param>
        /// <param name="commandType"></param>
        /// <param name="inputData"></param>
        /// <param name="inputDataSize"></param>
        /// <param name="returnDataSize"></param>
        /// <returns></returns>
        public async Task<byte[]> BiosWmiCmd_Get(int command, int commandType, byte[] inputData, int inputDataSize, int returnDataSize)
        {
            // Returns a one-element byte array whatever the command or requested size. The method
            // has no await, so the returned task is already complete.
            return new byte[1];
        }


        /// <summary>
        /// BiosWmiCmd_Set
        /// </summary>
        /// <param name="command"></param>
        /// <param name="commandType"></param>
        /// <param name="inputData"></param>
        /// <returns></returns>
        public async Task<int> BiosWmiCmd_Set(int command, int commandType, byte[] inputData)
        {
            // Reports ReturnCodeSuccess (0) without looking at the command or data.
            return WmiConstants.ReturnCodeSuccess;
        }

        /// <summary>
        /// Gives "test" for any class, property or filter.
        /// </summary>
        public string GetWmiPropertyValue(string classname, string propertyname, string filter = null)
        {
            return "test";
        }

        /// <summary>
        /// Gives a two-element array, data0 and data1, for any query.
        /// </summary>
        public JArray GetWmiPropertyMultiValue(string classname, string propertyname, string filter = null)
        {
            string[] result = { "data0", "data1" };
            return new JArray(result);
        }


        /// <summary>
        /// GetThermalControlMode
        /// </summary>
        /// <returns></returns>
        public int GetThermalControlMode()
        {
            // Read before the delay, so a write made during the 200 ms wait does not change the
            // return value, though the log line below reads the store again.
            string storedMode = MIRIVO.Cross.CommonLib.AppData.ThermalProfileStorageDataHelper.ThermalMode;

            var syncMethodCallTask = Task.Run(async () =>
            {
                 await Task.Delay(ReadDelayTime);
                return true;
            });
            // Blocks the calling thread for ReadDelayTime before answering.
            syncMethodCallTask.Wait();
            try
            {
                // ToString on a null stored mode throws, and the empty catch keeps that from
                // failing the read.
                LoggingHelper.Log("GetThermalControlMode = "
                    + MIRIVO.Cross.CommonLib.AppData.ThermalProfileStorageDataHelper.ThermalMode.ToString(), LoggingLevel.Information);
            }
            catch { }

            // Keys are enum names compared with the default case-sensitive comparer, so "Cool"
            // matches and "cool" does not.
            Dictionary<string, int> enumDictionary = new Dictionary<string, int>
            {
                [performance] = (int)ThermalProfileModeEnum.Performance,
                [recommended] = (int)ThermalProfileModeEnum.Recommended,
                [cool] = (int)ThermalProfileModeEnum.Cool,
                [quiet] = (int)ThermalProfileModeEnum.Quiet
            };
            try
            {
                return enumDictionary[storedMode];

            }
            catch
            { 
                // A null stored mode throws ArgumentNullException and an unknown name throws
                // KeyNotFoundException. Both land here and give Recommended.
                return enumDictionary[recommended]; //By default, it is recommended
            }


        }


        /// <summary>
        /// SetThermalControlMode
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public bool SetThermalControlMode(int mode)
        {
            // Each recognised value stores the matching enum name in the app-data store.
            switch (mode)
            {
                case (int)ThermalProfileModeEnum.Performance:
                    MIRIVO.Cross.CommonLib.AppData.ThermalProfileStorageDataHelper.ThermalMode =  ThermalProfileModeEnum.Performance.ToString();
                    break;
                case (int)ThermalProfileModeEnum.Recommended:
                    MIRIVO.Cross.CommonLib.AppData.ThermalProfileStorageDataHelper.ThermalMode = ThermalProfileModeEnum.Recommended.ToString();
                    break;
                case (int)ThermalProfileModeEnum.Cool:
                    MIRIVO.Cross.CommonLib.AppData.ThermalProfileStorageDataHelper.ThermalMode = ThermalProfileModeEnum.Cool.ToString();
                    break;
                case (int)ThermalProfileModeEnum.Quiet:
                    MIRIVO.Cross.CommonLib.AppData.ThermalProfileStorageDataHelper.ThermalMode = ThermalProfileModeEnum.Quiet.ToString();
                    break;
                // Any value matching none of the four members stores Cool, and the method still
                // returns true.
                default:
                    MIRIVO.Cross.CommonLib.AppData.ThermalProfileStorageDataHelper.ThermalMode = ThermalProfileModeEnum.Cool.ToString();
                    break;
            }
            // The store is already written, so readers see the new mode during this WriteDelayTime
            // wait.
            var appTask = Task.Run(async () =>
             {
                 await Task.Delay(WriteDelayTime);
                 return true;
             });
            appTask.Wait();

            // Logs the mode as stored above, so a value outside 0 to 3 shows as Cool.
            LoggingHelper.Log("SetThermalControlMode = "
                    + MIRIVO.Cross.CommonLib.AppData.ThermalProfileStorageDataHelper.ThermalMode, LoggingLevel.Information);
            return true;
        }


        /// <summary>
        /// GetCoolSenseMode
        /// </summary>
        /// <returns></returns>
        public int GetCoolSenseMode()
        {
            var syncMethodCallTask = Task.Run(async () =>
            {
                 await Task.Delay(ReadDelayTime);
                return true;
            });
            syncMethodCallTask.Wait();
            try
            {
                LoggingHelper.Log("GetCoolSenseMode = "
                    + MIRIVO.Cross.CommonLib.AppData.ThermalProfileStorageDataHelper.CoolSenseSwitch.ToString(), LoggingLevel.Information);
            }
            catch
            {
                LoggingHelper.Log("GetCoolSenseMode = Nothing", LoggingLevel.Information);
            }

            // Runs after the log line. In this class IsFanlessSystem returns false, so this branch
            // is not taken.
            if (IsFanlessSystem())
            {
                return WmiConstants.HsaError;
            }

            // A false switch maps to CsOff (0) and true maps to CsOn (1).
            if (!MIRIVO.Cross.CommonLib.AppData.ThermalProfileStorageDataHelper.CoolSenseSwitch)
            {
                return WmiConstants.CsOff;
            }
            else
            {
                return WmiConstants.CsOn;
            }
        }



        /// <summary>
        /// SetCoolSenseMode
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public bool SetCoolSenseMode(bool mode)
        {
            var appTask = Task.Run( async () =>
                        {
                            await Task.Delay(WriteDelayTime);
                           
                        });
            // The value is written straight to the store and echoed from it in the log. The method
            // returns true in every case.
            MIRIVO.Cross.CommonLib.AppData.ThermalProfileStorageDataHelper.CoolSenseSwitch = mode;
            LoggingHelper.Log("SetCoolSenseMode = "
                + MIRIVO.Cross.CommonLib.AppData.ThermalProfileStorageDataHelper.CoolSenseSwitch.ToString(), LoggingLevel.Information);
            return true;
           
        }



        /// <summary>
        /// IsFanlessSystem
        /// </summary>
        /// <returns></returns>
        public bool IsFanlessSystem()
        {

            // Fixed at false, and the log reports that constant.
            bool mode = false;
            var appTask = Task.Run(async () =>
                        {
                            
                            await Task.Delay(WriteDelayTime);

                        });

            LoggingHelper.Log("IsFanlessSystem = "
                + mode.ToString(), LoggingLevel.Information);
            return mode;
        }


        /// <summary>
        ///IsDiscreteGraphicsSupport
        /// </summary>
        /// <returns></returns>
        public bool IsDiscreteGraphicsSupport()
        {
            // Fixed at false, so discrete graphics is reported as unsupported.
            bool mode = false;
            var appTask = Task.Run(async () =>
            {

                await Task.Delay(WriteDelayTime);

            });

            LoggingHelper.Log("IsDiscreteGraphicsSupport = "
                + mode.ToString(), LoggingLevel.Information);
            return mode;
        }



        /// <summary>
        /// Both this and GetSoftwareBuildId return an empty string.
        /// </summary>
        public string GetBornOnDate()
        {
            return string.Empty;
        }

        public string GetSoftwareBuildId()
        {
            return string.Empty;

        }

        /// <summary>
        /// Reports true for any version string, including null.
        /// </summary>
        public bool? InstalledFusionVerGreaterThanRequiredVer(string mustAboveVersion)
        {
            return true;
        }




    }
}
