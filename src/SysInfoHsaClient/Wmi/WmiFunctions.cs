/*
 * Reads device facts such as a feature string, a build id, a born-on value, a driver version and
 * the baseboard product from WMI, BIOS WMI commands and SMBIOS, and reads or writes thermal
 * control and CoolSense settings through BIOS WMI commands. Most synchronous methods run an
 * asynchronous helper call inside Task.Run, block on Wait and then read the task's result. In most
 * methods an HsaClientException is logged and the shared WMI connection (or the SMBIOS RPC
 * connection) is closed, and the method returns null, empty, false or an error code instead of
 * throwing. FeatureByte keeps its result in a static field shared by every instance.
 * SetCoolSenseMode reads the current CoolSense bytes before writing them back, and
 * GetCoolSenseMode consults IsFanlessSystem before it reports a mode.
 */
using MIRIVO.Cross.Logging;
using Hp.Bridge.Client.Exceptions;
using Hp.Bridge.Client.SDKs.WMISDK;
using Hp.Bridge.Client.SDKs.SmbiosSDK;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace MIRIVO.Cross.CommonLib.SysInfoHsaClient.Wmi
{
    /// <summary>
    /// A Class to provide WMi function implementation
    /// </summary>
    public sealed class WmiFunctions : IWmiFunctionsInterface
    {
        #region Constructor
        /// <summary>
        /// SMBIOS type 11 index
        /// </summary>
        private const int SmBiosType11Index = 11;

        /// <summary>
        /// The instance holds no state of its own; the only cached value is the static _featureByte
        /// field.
        /// </summary>
        public WmiFunctions()
        {

        }

        #endregion

        #region Interface implementation


        /// <summary>
        /// Cache for FeatureByte, shared by all instances for the life of the process. While it is
        /// null or empty, the lookup runs again on every call, so a device with no match queries
        /// WMI each time.
        /// </summary>
        static string _featureByte = null;
        /// <summary>
        /// In FeatureByte, a parsed value containing this marker triggers a second lookup.
        /// GetSoftwareBuildId uses it as the start marker of the build id.
        /// </summary>
        const string _FeatureByteFailurePattern = "BUILDID#";

        /// <summary>
        /// Gets the device Feature Byte.
        /// </summary>
        /// <returns></returns>
        public string FeatureByte()
        {
            // Once a non-empty value has been cached, it is returned with no further WMI calls.
            if (_featureByte == null || _featureByte == string.Empty)
            {
                try
                {
                    // The OEM strings come back as a JArray. If the helper returns null after its
                    // own logged failure, the foreach below throws, and the general catch logs
                    // that at Critical level.
                    var uniqueStrings = GetWmiPropertyMultiValue("Win32_ComputerSystem", "OEMStringArray");

                    // The entries are joined with no separator between them, and empty entries are
                    // skipped.
                    string merged = string.Empty;
                    foreach (var str in uniqueStrings)
                    {
                        if (str.ToString() != string.Empty)
                        {
                            merged += str.ToString();
                        }
                    }

                    // Spaces, quotes, CR, LF and commas are stripped so the pattern matches
                    // however the strings were formatted. For example, "FBYTE#ab c, ;" becomes
                    // "FBYTE#abc;".
                    merged = merged.Replace(" ", "");
                    merged = merged.Replace("\"", "");
                    merged = merged.Replace("\r", "");
                    merged = merged.Replace("\n", "");
                    merged = merged.Replace(",", "");
                    
                    // The lookbehind and lookahead capture the shortest text after "FBYTE#" that
                    // is followed by ';'. For example, "xFBYTE#ab;BUILDID#q;" yields "ab". Only
                    // the first match is used; with no match the cache stays null.
                    MatchCollection mc = Regex.Matches(merged, @"(?<=FBYTE#)(.+?)(?=;)");
                    if (mc.Count > 0)
                    {
                        _featureByte = mc[0].ToString();
                    }

                }
                catch (HsaClientException ex)
                {
                    // Unlike the general catch below, this path also closes the shared WMI
                    // connection, so the next WMI call starts from a fresh connection.
                    LoggingHelper.Log(String.Format("{0}", ex), LoggingLevel.Error);
                    WMIHelper.CloseWMIConnection();
                }
                catch (Exception ex)
                {
                    LoggingHelper.Log("FeatureByte " + ex.ToString(), LoggingLevel.Critical);
                }

                try
                {
                    // A value can contain the marker when no ';' separates the two sections. For
                    // example, "FBYTE#BUILDID#q;" captures "BUILDID#q". In that case the value is
                    // re-read from the BIOS setting whose Name is "Feature Byte", in the namespace
                    // given in the call.
                    if (_featureByte != null && _featureByte.Contains(_FeatureByteFailurePattern))
                    {
                        // This call returns null on an HsaClientException, and the null check
                        // below turns that into an empty string.
                        _featureByte = GetWmiPropertyValueWithNamespace("HP_BIOSSetting", "Value", @"root\hp\instrumentedBIOS", "Name =\"Feature Byte\"");
                    }
                } catch (HsaClientException ex2)
                {
                    LoggingHelper.Log(String.Format("{0}", ex2), LoggingLevel.Error);
                    WMIHelper.CloseWMIConnection();
                }
                catch (Exception ex2)
                {
                    LoggingHelper.Log("FeatureByte " + ex2.ToString(), LoggingLevel.Critical);
                }

                // Callers never receive null. An empty result is not treated as cached, so the
                // next call retries.
                if (_featureByte == null)
                {
                    _featureByte = string.Empty;
                }
            }
            return _featureByte;
        }


        /// <summary>
        /// Blocking wrapper. It returns null when the helper throws HsaClientException. Other
        /// exceptions surface from Wait wrapped in an AggregateException.
        /// </summary>
        public JArray GetWmiPropertyMultiValue(string classname, string propertyname, string filter = null)
        {
            // The await runs on a thread-pool thread, so its continuation does not need the
            // caller's thread, which is blocked in Wait.
            var t = Task.Run(async () =>
            {
                JArray result = null;
                try
                {
                    // The helper takes the property name before the class name, the reverse of
                    // this method's parameter order.
                    result = await WMIHelper.GetWmiPropertyMultiValuesAsync<JArray>(propertyname, classname, filter);
                }
                catch (HsaClientException ex)
                {
                    LoggingHelper.Log("GetWmiPropertyMultiValue(" + classname + ", " + propertyname + ", " + filter + ")", LoggingLevel.Error);
                    LoggingHelper.Log(String.Format("{0}", ex), LoggingLevel.Error);
                    WMIHelper.CloseWMIConnection();
                }
                return result;

            });
            t.Wait();
            return t.Result;
        }


        /// <summary>
        /// Non-blocking form with the same contract: it yields null after a logged
        /// HsaClientException and leaves other exceptions to the awaiting caller.
        /// </summary>
        public async Task<JArray> GetWmiPropertyMultiValueAsync(string classname, string propertyname, string filter = null)
        {

            JArray result = null;
            try
            {
                result = await WMIHelper.GetWmiPropertyMultiValuesAsync<JArray>(propertyname, classname, filter);
            }
            catch (HsaClientException ex)
            {
                LoggingHelper.Log("GetWmiPropertyMultiValueAsync(" + classname + ", " + propertyname + ", " + filter + ")", LoggingLevel.Error);
                LoggingHelper.Log(String.Format("{0}", ex), LoggingLevel.Error);
                WMIHelper.CloseWMIConnection();
            }
            return result;

        }

        /// <summary>
        /// Same as GetWmiPropertyMultiValue, except that the WMI namespace is passed as the
        /// helper's last argument; the filter is forwarded unchanged.
        /// </summary>
        public JArray GetWmiPropertyMultiValueWithNamespace(string classname, string propertyname, string wmiNamespace, string filter = null)
        {
            var t = Task.Run(async () =>
            {
                JArray result = null;
                try
                {
                    result = await WMIHelper.GetWmiPropertyMultiValuesAsync<JArray>(propertyname, classname, filter, wmiNamespace);
                }
                catch (HsaClientException ex)
                {
                    LoggingHelper.Log("GetWmiPropertyMultiValueWithNamespace(" + classname + ", " + propertyname + ", " + wmiNamespace + ", " + filter + ")", LoggingLevel.Error);
                    LoggingHelper.Log(String.Format("{0}", ex), LoggingLevel.Error);
                    WMIHelper.CloseWMIConnection();
                }
                return result;

            });
            t.Wait();
            return t.Result;

        }
        /// <summary>
        /// Returns a single property value as a string, or null after a logged HsaClientException.
        /// GetSsid and InstalledFusionVerGreaterThanRequiredVer rely on it.
        /// </summary>
        public string GetWmiPropertyValue(string classname, string propertyname, string filter = null)
        {
            var t = Task.Run(async () =>
            {
                string result = null;
                try
                {
                    result = await WMIHelper.GetWmiPropertyValueAsync<string>(propertyname, classname, filter);
                }
                catch (HsaClientException ex)
                {
                    LoggingHelper.Log("GetWmiPropertyValue(" + classname + ", " + propertyname + ", " + filter + ")", LoggingLevel.Error);
                    LoggingHelper.Log(String.Format("{0}", ex), LoggingLevel.Error);
                    WMIHelper.CloseWMIConnection();
                }
                return result;

            });
            t.Wait();
            return t.Result;
        }

        /// <summary>
        /// Namespace-aware form of GetWmiPropertyValue, used by FeatureByte for the BIOS setting
        /// fallback.
        /// </summary>
        public string GetWmiPropertyValueWithNamespace(string classname, string propertyname, string wmiNamespace, string filter = null)
        {
            var t = Task.Run(async () =>
            {
                string result = null;
                try
                {
                    result = await WMIHelper.GetWmiPropertyValueAsync<string>(propertyname, classname, filter, wmiNamespace);
                }
                catch (HsaClientException ex)
                {
                    LoggingHelper.Log("GetWmiPropertyValue(" + classname + ", " + propertyname + ", " + wmiNamespace + ", " + filter + ")", LoggingLevel.Error);
                    LoggingHelper.Log(String.Format("{0}", ex), LoggingLevel.Error);
                    WMIHelper.CloseWMIConnection();
                }
                return result;

            });
            t.Wait();
            return t.Result;
        }

        /// <summary>
        /// Gets the thermal control mode.
        /// </summary>
        /// <returns></returns>
        public int GetThermalControlMode()
        {
            // The lambda sets this captured variable to HsaError on failure. Reading it after Wait
            // observes that write.
            int mode = 0;          
            var t = Task.Run(async () =>
            {
                int commandType = WmiConstants.CommandRead;
                int command = WmiConstants.ThermalControlCommand;
                int inputDataSize = 0;
                byte[] inputData = null;
                // This is a read command: no input bytes are sent, and the BIOS is asked for
                // ThermalControlDataSize bytes.
                int returnDataSize = WmiConstants.ThermalControlDataSize; // Response-> returnDataSize(1byte) + ThermalControlOption(4byte)

                JObject result = null;
                try
                {
                    result = await WMIHelper.ExecuteBiosWmiCommandAsync(commandType, command, inputDataSize, inputData, returnDataSize);
                }
                catch (HsaClientException ex)
                {
                    LoggingHelper.Log("GetThermalControlMode()=>" + ex.ToString(), LoggingLevel.Critical);
                    WMIHelper.CloseWMIConnection();
                    // Marks the transport failure. The check after Wait then returns before
                    // t.Result, which is null here, is dereferenced.
                    mode = WmiConstants.HsaError;
                }
                return result;
            });
            t.Wait();
            if (mode == WmiConstants.HsaError)
            {
                return mode;
            }

            // The response is a JObject; "returnCode" is the BIOS status and "returnData" holds
            // the payload bytes.
            int returnCode = t.Result["returnCode"].ToObject<int>();
            if (returnCode == (int)Errors.ErrorCode.NoError)
            {
                // Get ThermalControl mode successful
                byte[] returnData = t.Result["returnData"].ToObject<byte[]>();

                // The mode is the first payload byte. For example, returnData {2,0,0,0} gives mode
                // 2; the remaining bytes are only logged.
                mode = returnData[0];

                int i = 0;
                foreach (byte b in returnData)
                {
                    LoggingHelper.Log(String.Format("GetThermalControlMode({0})=> returnData[{1}] => {2}", mode, i, b.ToString()), LoggingLevel.Information);
                    i++;
                }
            }
            else if (returnCode == WmiConstants.ReturnCodeInvalidCommandType)
            {
                // Get ThermalControl is not supported
                LoggingHelper.Log("GetThermalControlMode()=>" + Errors.ErrorMessages[Errors.NotSupportThermalControl], LoggingLevel.Critical);
                // Unsupported hardware returns the same HsaError value as a transport failure, so
                // callers can tell the two apart only from the log.
                mode = WmiConstants.HsaError;
            }
            else
            {
                // Get ThermalControl mode failed
                LoggingHelper.Log(String.Format("GetThermalControlMode()=>returnCode={0} => {1}",
                    returnCode, Errors.ErrorMessages[Errors.InvalidThermalControlData]), LoggingLevel.Critical);
                mode = WmiConstants.HsaError;
            }
            return mode;
        }

        /// <summary>
        /// Sets the mode of the thermal control.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <returns></returns>
        public bool SetThermalControlMode(int mode)
        {
            // Starts as true. The lambda clears it on an exception, and every later branch sets it
            // explicitly.
            bool rc = true;

            var t = Task.Run(async () =>
            {
                int commandType = WmiConstants.CommandWrite;
                int command = WmiConstants.ThermalControlCommand;
                int inputDataSize = WmiConstants.ThermalControlDataSize;
                // A zero-filled buffer in which only byte 0 carries the mode. The cast keeps the
                // low 8 bits, so a mode of 258 is sent as 2.
                byte[] inputData = new byte[WmiConstants.ThermalControlDataSize];
                inputData[0] = (byte)mode;

                // A write expects no payload back, only a return code.
                int returnDataSize = 0;

                JObject result = null;
                try
                {
                    result = await WMIHelper.ExecuteBiosWmiCommandAsync(commandType, command, inputDataSize, inputData, returnDataSize);
                }
                catch (HsaClientException ex)
                {
                    LoggingHelper.Log(String.Format("SetThermalControlMode({0})=>{1}", mode, ex.ToString()), LoggingLevel.Critical);
                    WMIHelper.CloseWMIConnection();
                    rc = false;
                }
                return result;
            });
            t.Wait();
            if (!rc)
            {
                return rc;
            }

            // Safe to index here because a failed call already returned false above.
            int returnCode = t.Result["returnCode"].ToObject<int>();
            if (returnCode == (int)Errors.ErrorCode.NoError)
            {
                rc = true; // Set thermal control successfull
            }
            else if (returnCode == WmiConstants.ReturnCodeInvalidCommandType)
            {
                // ThermalControl is not supported
                LoggingHelper.Log(String.Format("SetThermalControlMode({0})=> {1}", mode, Errors.ErrorMessages[Errors.NotSupportThermalControl]), LoggingLevel.Critical);
                rc = false;
            }
            else
            {
                // Set Thermal control failed
                LoggingHelper.Log(String.Format("SetThermalControlMode({0})=> return code={1}, {2}",
                    mode, returnCode, Errors.ErrorMessages[Errors.CannotSetThermalControlData]), LoggingLevel.Critical);
                rc = false;
            }
            return rc;
        }

        /// <summary>
        /// Gets the mode of the cool sense.
        /// </summary>
        /// <returns></returns>
        public int GetCoolSenseMode()
        {
            // Set to CsError by the lambda on a transport failure, and checked after Wait before
            // t.Result is used.
            int mode = 0;        
            var t = Task.Run(async () =>
            {
                int commandType = WmiConstants.CommandRead;
                int command = WmiConstants.CoolSenseCommand;
                int inputDataSize = 0;
                byte[] inputData = null;
                // Same read layout as SetCoolSenseMode's first step: no input bytes, and
                // CoolSenseDataSize bytes are requested.
                int returnDataSize = WmiConstants.CoolSenseDataSize; // Response-> returnDataSize(1byte) + CoolSenseOption(4byte)

                JObject result = null;
                try
                {
                    result = await WMIHelper.ExecuteBiosWmiCommandAsync(commandType, command, inputDataSize, inputData, returnDataSize);
                }
                catch (HsaClientException ex)
                {
                    LoggingHelper.Log("GetCoolSenseMode()=>" + ex.ToString(), LoggingLevel.Critical);
                    WMIHelper.CloseWMIConnection();
                    mode = WmiConstants.CsError;
                }
                return result;
            });
            t.Wait();
            if (mode == WmiConstants.CsError)
            {
                return mode;
            }

            int returnCode = t.Result["returnCode"].ToObject<int>();
            if (returnCode == (int)Errors.ErrorCode.NoError)
            {
                // Get CoolSense mode successful
                byte[] data = t.Result["returnData"].ToObject<byte[]>();

                // Bit test on byte 0. Every path that fails this test reports CsError and logs all
                // bytes.
                if ((data[0] & WmiConstants.CsAccelerometerFlag) != 0)
                {
                    // 0x01: CoolSense is supported by BIOS and hardware
                    if(!IsFanlessSystem())
                    {
                        // Byte 1 carries the current setting. Only the two CoolSenseMode values
                        // are accepted, and any other value is reported as CsError.
                        if (data[1] == (byte)CoolSenseMode.Enable)
                        {
                            mode = (int)CoolSenseMode.Enable;
                        }
                        else if (data[1] == (byte)CoolSenseMode.Disable)
                        {
                            mode = (int)CoolSenseMode.Disable;
                        }
                        else
                        {
                            // Supported CoolSense but invalid data
                            LoggingHelper.Log("GetCoolSenseMode()=>Invalid CoolSense Data", LoggingLevel.Information);
                            mode = WmiConstants.CsError;
                            int i = 0;
                            foreach (byte b in data)
                            {
                                LoggingHelper.Log(String.Format("GetCoolSenseMode()=> returnData[{0}] => {1}", i, b.ToString()), LoggingLevel.Information);
                                i++;
                            }
                        }
                    }
                    else
                    {
                        // Even when the BIOS reports support, a system that IsFanlessSystem
                        // reports as fanless gets CsError. That check makes its own WMI query.
                        LoggingHelper.Log(String.Format("GetCoolSenseMode()=>Not Support CoolSense On Fanless System"), LoggingLevel.Information);
                        mode = WmiConstants.CsError;
                        int i = 0;
                        foreach (byte b in data)
                        {
                            LoggingHelper.Log(String.Format("GetCoolSenseMode()=> returnData[{0}] => {1}", i, b.ToString()), LoggingLevel.Information);
                            i++;
                        }
                    }
                }
                else
                {
                    // Wrong CoolSense support data
                    LoggingHelper.Log(String.Format("GetCoolSenseMode()=>Not Support Accelerometer"), LoggingLevel.Information);
                    mode = WmiConstants.CsError;
                    int i = 0;
                    foreach (byte b in data)
                    {
                        LoggingHelper.Log(String.Format("GetCoolSenseMode()=> returnData[{0}] => {1}", i, b.ToString()), LoggingLevel.Information);
                        i++;
                    }
                }
            }
            else if (returnCode == WmiConstants.ReturnCodeInvalidCommandType)
            {
                // Not support CoolSense
                LoggingHelper.Log("GetCoolSenseMode()=>Not Support CoolSense", LoggingLevel.Information);
                // The command type is not accepted, which means CoolSense is unsupported. This is
                // logged at Information level, unlike the failure branch below.
                mode = WmiConstants.CsError;
            }
            else
            {
                // Invalid CoolSense data
                LoggingHelper.Log("GetCoolSenseMode()=>Invalid CoolSense Data", LoggingLevel.Critical);
                mode = WmiConstants.CsError;
            }
            return mode;
        }

        /// <summary>
        /// Sets the mode of the cool sense.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <returns></returns>
        public bool SetCoolSenseMode(bool mode)
        {
            // Shared with both lambdas: either one clears it on an exception, and the checks after
            // each Wait stop before a null result is read.
            bool rc = true;

            // Get current CoolSense mode
            var t = Task.Run(async () =>
            {
                // The current bytes are read first so that the write below sends them back with
                // only bytes 1 and 2 changed.
                int commandType = WmiConstants.CommandRead;
                int command = WmiConstants.CoolSenseCommand;
                int inputDataSize = 0;
                byte[] inputData = null;
                int returnDataSize = WmiConstants.CoolSenseDataSize; // Response-> returnDataSize(1byte) + CoolSenseOption(4byte)

                JObject result = null;
                try
                {
                    result = await WMIHelper.ExecuteBiosWmiCommandAsync(commandType, command, inputDataSize, inputData, returnDataSize);
                }
                catch (HsaClientException ex)
                {
                    LoggingHelper.Log(String.Format("SetCoolSenseMode({0})=> {1}", mode, ex.ToString()), LoggingLevel.Critical);
                    WMIHelper.CloseWMIConnection();
                    rc = false;
                }
                return result;
            });
            t.Wait();
            if(!rc)
            {
                return rc;
            }

            int returnCode = t.Result["returnCode"].ToObject<int>();
            // Only a successful read goes on to the write. An unsupported or failed read returns
            // false without writing anything.
            if (returnCode == (int)Errors.ErrorCode.NoError)
            {
                // Get CoolSense mode successful
                byte[] returnData = t.Result["returnData"].ToObject<byte[]>();

                // Check bit0 is zero, if zero indicates: Bios not supported CoolSense, Hardware not supported CoolSense
                if ((returnData[0] & WmiConstants.CsAccelerometerFlag) != 0)
                {
                    // Set CoolSense mode
                    var t1 = Task.Run(async () =>
                    {
                        // The write uses the same CoolSenseDataSize length for both the input and
                        // the expected return.
                        int commandType = WmiConstants.CommandWrite;
                        int command = WmiConstants.CoolSenseCommand;
                        int inputDataSize = WmiConstants.CoolSenseDataSize;
                        // inputData refers to the same array as returnData. The edits below
                        // therefore also change returnData, and the catch block logs the modified
                        // bytes, not the values that were read.
                        byte[] inputData = returnData;

                        // In both branches byte 1 receives the CoolSenseMode value and byte 2 is
                        // cleared; every other byte is sent as it was read.
                        if (mode == true)
                        {
                            inputData[1] = (byte)CoolSenseMode.Enable;
                            inputData[2] = 0;
                        }
                        else
                        {
                            inputData[1] = (byte)CoolSenseMode.Disable;
                            inputData[2] = 0;
                        }
                        int returnDataSize = WmiConstants.CoolSenseDataSize; // Response-> returnDataSize(1byte) + CoolSenseOption(4byte)

                        JObject result1= null;
                        try
                        {
                            result1 = await WMIHelper.ExecuteBiosWmiCommandAsync(commandType, command, inputDataSize, inputData, returnDataSize);
                        }
                        catch (HsaClientException ex)
                        {
                            LoggingHelper.Log(String.Format("SetCoolSenseMode({0})=> {1}", mode, ex.ToString()), LoggingLevel.Critical);
                            WMIHelper.CloseWMIConnection();
                            int i = 0;
                            foreach (byte b in returnData)
                            {
                                LoggingHelper.Log(String.Format("SetCoolSenseMode({0})=> returnData[{1}] => {2}", mode, i, b.ToString()), LoggingLevel.Critical);
                                i++;
                            }
                            rc = false;
                        }
                        return result1;
                    });
                    // The inner task runs only after the read has finished, so the read and the
                    // write never overlap.
                    t1.Wait();
                    if (!rc)
                    {
                        return rc;
                    }

                    // The write path does not check for ReturnCodeInvalidCommandType separately:
                    // any non-zero code is logged as a failure to set.
                    returnCode = t1.Result["returnCode"].ToObject<int>();

                    if (returnCode == (int)Errors.ErrorCode.NoError)
                    {
                        rc = true; // CoolSense setting successfull
                    }
                    else
                    {
                        LoggingHelper.Log(String.Format("SetCoolSenseMode({0}) return {1} Cannot Set CoolSense Data", mode, returnCode), LoggingLevel.Critical);
                        rc = false;
                    }
                }
                else
                {
                    // CoolSense not been supported
                    LoggingHelper.Log(String.Format("SetCoolSenseMode({0})=> Not Support Accelerometer", mode), LoggingLevel.Information);
                    // Both the read bytes and the false result are logged at Information level,
                    // matching the read path in GetCoolSenseMode.
                    int i = 0;
                    foreach (byte b in returnData)
                    {
                        LoggingHelper.Log(String.Format("SetCoolSenseMode({0})=> returnData[{1}] => {2}", mode, i, b.ToString()), LoggingLevel.Information);
                        i++;
                    }
                    rc = false;
                }
            }
            else if (returnCode == WmiConstants.ReturnCodeInvalidCommandType)
            {
                // Not support CoolSense
                LoggingHelper.Log(String.Format("SetCoolSenseMode({0})=> Not Support CoolSense", mode), LoggingLevel.Information);
                rc = false;
            }
            else
            {
                // Invalid CoolSense data
                LoggingHelper.Log(String.Format("SetCoolSenseMode({0})=> Invalid CoolSense Data", mode), LoggingLevel.Critical);
                rc = false;
            }
            return rc;
        }


        /// <summary>
        /// Returns false only when both queries below throw. The PNP id that is read does not
        /// affect the result.
        /// </summary>
        public bool IsDiscreteGraphicsSupport()
        {
            bool discreteGfx = true;

            Task.Run(async () =>
            {
                string strIGfxPnpDeviceId = null;
                try
                {
                    // The first query filters on an integrated RAMDAC. It catches every exception,
                    // not only HsaClientException, and it does not close the connection.
                    strIGfxPnpDeviceId = await WMIHelper.GetWmiPropertyValueAsync<string>
                    ("PNPDeviceID", "Win32_VideoController", "AdapterDACType=\"Integrated RAMDAC\"");
                    discreteGfx = true;
                }
                catch
                {
                    try
                    {
                        // The second query, filtered on the device id given here, runs only when
                        // the first one throws.
                        strIGfxPnpDeviceId = await WMIHelper.GetWmiPropertyValueAsync<string>
                     ("PNPDeviceID", "Win32_VideoController", "DeviceID=\"VideoController2\"");
                        discreteGfx = true;
                    }
                    catch
                    {
                        discreteGfx = false;
                    }
                }
                return strIGfxPnpDeviceId;

            }).Wait();

            return discreteGfx;
        }

        /// <summary>
        /// check if the current system contain Fan or not
        /// </summary>
        /// <returns></returns>
        public bool IsFanlessSystem()
        {
            // Returns true only when the Win32_Fan query throws HsaClientException. Any other
            // exception surfaces from Wait as an AggregateException.
            bool fanless = false;

            Task.Run(async () =>
            {
                string FanName = null;
                try
                {
                    FanName = await WMIHelper.GetWmiPropertyValueAsync<string>("Name", "Win32_Fan");
                }
                catch (HsaClientException)
                {
                    fanless = true;
                    WMIHelper.CloseWMIConnection();
                }
                return FanName;

            }).Wait();

            return fanless;
        }


        /// <summary>
        /// Get born-on date The format of return value is "YYYYMMDD”.
        /// </summary>
        /// <returns></returns>
        public string GetBornOnDate()
        {
            // The lambda clears this flag on an HsaClientException, so the method can return ""
            // before touching the null result.
            bool wmiFunctionSuccessfullyExecuted = true;

            var t = Task.Run(async () =>
            {
                int commandType = WmiConstants.CommandRead;
                int command = WmiConstants.ReadBornOnDateCommand;
                int inputDataSize = 0;
                byte[] inputData = null;
                // A read with no input bytes that requests BornOnDateDataSize bytes of payload.
                int returnDataSize = WmiConstants.BornOnDateDataSize; // Response-> returnDataSize(1byte) + BornOnDate(128inputDataSize)

                JObject result = null;
                try
                {
                    result = await WMIHelper.ExecuteBiosWmiCommandAsync(commandType, command, inputDataSize, inputData, returnDataSize);
                }
                catch (HsaClientException ex)
                {
                    LoggingHelper.Log("GetBornOnDate()=>" + ex.ToString(), LoggingLevel.Critical);
                    wmiFunctionSuccessfullyExecuted = false;
                    WMIHelper.CloseWMIConnection();
                }

                return result;
            });

            t.Wait();


            if (wmiFunctionSuccessfullyExecuted == false)
            {
                return "";
            }


            // Any status other than ReturnCodeSuccess yields an empty string rather than partial
            // data.
            if (t.Result["returnCode"].ToObject<int>() != WmiConstants.ReturnCodeSuccess)
            {
                return "";
            }


            byte[] returnData = t.Result["returnData"].ToObject<byte[]>();
            
            // Each of the first eight bytes is cast to a char and any further bytes are ignored.
            // For example, the bytes 49 to 56 give "12345678". The payload must hold at least
            // eight bytes.
            string ret = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}",
                (char)returnData[0], (char)returnData[1], (char)returnData[2], (char)returnData[3],
                (char)returnData[4], (char)returnData[5], (char)returnData[6], (char)returnData[7]);

            
            return ret;

        }


        /// <summary>
        /// Returns the text found between the build id marker and ';' in the first SMBIOS type 11
        /// structure, or an empty string.
        /// </summary>
        public string GetSoftwareBuildId()
        {
            var t_result = Task.Run(async () =>
            {
                try
                {
                    // On failure the RPC connection is closed and an empty list is returned, which
                    // the Count check below turns into an empty string.
                    return await SMBiosHelper.ReadType(SmBiosType11Index);
                }
                catch (HsaClientException ex)
                {
                    LoggingHelper.Log(String.Format("{0}", ex), LoggingLevel.Information);
                    SMBiosHelper.CloseRPCConnection();
                    return new List<byte[]>();
                }
            });
            t_result.Wait();

            List<byte[]> smBiosType11List = t_result.Result;
            if (smBiosType11List.Count == 0)
            {
                return string.Empty;
            }
            // Only the first structure is used. It is decoded with the platform default encoding,
            // and spaces, commas, NULs, CR and LF are stripped before the search.
            string smBiosType11 = Encoding.Default.GetString(smBiosType11List[0])
                .Replace(" ", string.Empty).Replace(",", string.Empty).Replace("\0", string.Empty).Replace("\r", string.Empty).Replace("\n", string.Empty);

            string startString = _FeatureByteFailurePattern;
            string endString = ";";
            // The build id is the text between the "BUILDID#" marker and the next ';'. Example:
            // "FBYTE#ab;BUILDID#21WW;" gives "21WW". Without the marker, or without a ';' after
            // it, the result is an empty string.
            int startIndex = smBiosType11.IndexOf(startString) + startString.Length;
            // When the marker is missing, IndexOf returns -1, so startIndex becomes 7 with the
            // 8-character marker. Because that is less than the marker length, endIndex is set to
            // -1 and the method returns an empty string.
            int endIndex = startIndex < startString.Length ? -1 : smBiosType11.IndexOf(endString, startIndex);
            if (endIndex < 0)
            {
                return string.Empty;
            }
            // The substring starts after the marker and stops before the ';'.
            return smBiosType11.Substring(startIndex, endIndex - startIndex);
        }



        /// <summary>
        /// Takes command before commandType, the reverse of the helper's order. Only returnData is
        /// read from the response; the result is null after any caught exception.
        /// </summary>
        public async Task<byte[]> BiosWmiCmd_Get(int command, int commandType, byte[] inputData, int inputDataSize, int returnDataSize)
        {
            byte[] resultData = null;
           

            try
            {
                JObject biosWmiReturn = await WMIHelper.ExecuteBiosWmiCommandAsync(commandType, command, inputDataSize, inputData, returnDataSize);
                resultData = biosWmiReturn["returnData"].ToObject<byte[]>();
            }
            catch (HsaClientException ex)
            {
                LoggingHelper.Log(String.Format("{0}", ex), LoggingLevel.Error);
                WMIHelper.CloseWMIConnection();
            }
            catch (Exception exd)
            {
                LoggingHelper.Log(exd.Message, LoggingLevel.Error);
            }

            
            return resultData;
        }

        /// <summary>
        /// Returns the BIOS return code, or HsaError when the call throws or yields null. The size
        /// sent is inputData.Length, so a null array throws and is caught below.
        /// </summary>
        public async Task<int> BiosWmiCmd_Set(int command, int commandType, byte[] inputData)
        {
            int returnDataSize = 0;
            int returnCode = WmiConstants.HsaError;
                       
            try
            {
                JObject biosWmiReturn = await WMIHelper.ExecuteBiosWmiCommandAsync(commandType, command, inputData.Length, inputData, returnDataSize);
                if (biosWmiReturn != null)
                {
                    returnCode = biosWmiReturn["returnCode"].ToObject<int>();
                }
            }
            catch (HsaClientException ex)
            {
                LoggingHelper.Log(String.Format("{0}", ex), LoggingLevel.Error);
                WMIHelper.CloseWMIConnection();
            }
            catch (Exception exd)
            {
                LoggingHelper.Log(exd.Message, LoggingLevel.Error);
            }

            return returnCode;
        }


        /// <summary>
        /// This is for CIK applicability check on Fusion API existence check
        /// AirPro_MIRIVO_v1_5_2
        /// AirPro 2.2 will only be qualified for Win11 OS build 24000 and above
        /// In AirPro_MIRIVO 1.5.1 and OS build 24000+ , the install version of Fusion has changed from 1.3.1.0 to 1.4.3.0 above, 
        /// so CIK traditional approach "applicable if Fusion_installed_Version  >= Minimum_required_AirProv1.3.0" will not work,
        /// therefore add extra check is "Fusion_installed_Version >= 1.4.3.0"
        /// Condition-1 : Fusion_api_existence (which checked by dedicated API calls.)
        /// Condition-2 : Fusion_installed_version
        /// if Condition-1' = false  Condition-2' = false  => Fusion is not installed, return applicable= NULL
        /// if Condition-1' = true   Condition-2' = false  => Fusion is installed,     return applicable = True
        /// if Condition-1' = false  Condition-2' = true   => Fusion is   installed,     return applicable = False
        /// if Condition-1' = true   Condition-2' = true   => Fusion is installed.      return  applicable = True
        /// </summary>
        /// <returns></returns>
        public bool? InstalledFusionVerGreaterThanRequiredVer(string mustAboveVersion)
        {
            // The result when the loop finishes without deciding, for example when the driver
            // version has only two parts and both equal the required ones.
            bool installedVerNotLower = false;
            try
            {                
					// Reads the version of the signed software-component driver that matches this
					// filter. A null from GetWmiPropertyValue makes Split throw, and the general
					// catch below returns null.
					var driverVer = (GetWmiPropertyValue("Win32_PnPSignedDriver", "DriverVersion",
					"DriverProviderName=\"HP Inc.\" AND DeviceClass=\"SOFTWARECOMPONENT\" AND Description=\"HP Application Driver Component\" AND DeviceName=\"HP Application Driver Component\"").Split('.'));

                    var mustAboveVer = mustAboveVersion.Split('.');

                    for(int i = 0; i < driverVer.Length; i++)
                    {
                        int valInstalled = 0, valMustAbove = 0;
                        // A part that is not a number parses as 0. If the required version has
                        // fewer parts than are compared, the index error is caught below and null
                        // is returned.
                        int.TryParse(driverVer[i], out valInstalled);
                        int.TryParse(mustAboveVer[i], out valMustAbove);
                        if(i < 2) //check only 0 and 1
                        {
                            if(valInstalled == valMustAbove) continue;
                            if(valInstalled > valMustAbove) return true;
                            return false; 
                        }
                        else if(i == 2)  //we check this only
                        {
                            installedVerNotLower = (valInstalled >= valMustAbove);
                            break;
                        }
                    }

                return installedVerNotLower;
            }
            catch (HsaClientException innerEx)
            {
                LoggingHelper.Log(String.Format("{0}", innerEx), LoggingLevel.Error);
                WMIHelper.CloseWMIConnection();
                return null;
            }
            catch (Exception ex)
            {
                // Any exception, including a failed read of the version, ends here at Information
                // level and returns null.
                LoggingHelper.Log("InstalledFusionVerGreaterThanRequiredVer()=>" + ex.ToString(), LoggingLevel.Information);
                return null;
            }

        }

        public string GetSsid()
        {
            // Returns the baseboard Product string, or null when the WMI query fails.
            return GetWmiPropertyValue("Win32_BaseBoard", "Product");
        }

        #endregion

    }
}
