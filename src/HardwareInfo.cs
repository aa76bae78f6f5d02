/*
 * Reads processor and video controller names from the ROOT\CIMV2 WMI namespace through WMIHelper
 * and caches them in static fields. The two query methods run the async WMIHelper calls on a pool
 * thread and block until they finish. On an HsaClientException they close the WMI connection, log
 * the error and return null. CpuModel keeps only the third word of the upper-cased processor name,
 * GpuModel keeps a single name, and GpuModels keeps every name returned. A null result is not
 * cached, so a later read queries again.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MIRIVO.Cross.Logging;
using Hp.Bridge.Client.SDKs.WMISDK;
using Hp.Bridge.Client.Exceptions;
using Newtonsoft.Json.Linq;
using System;

namespace MIRIVO.Cross.CommonLib
{
    /// <summary>
    /// get the device hardware info:
    /// </summary>
    public class HardwareInfo
    {
        //command:Get-CimInstance -ClassName Win32_Processor
        private static string _cpuModel;
        //command: Get-CimInstance -ClassName Win32_VideoController
        private static string _gpuModel;
        /// <summary>
        /// Filled on the first successful GpuModels read and then handed to every caller as the
        /// same instance, so a caller's changes are seen by later reads.
        /// </summary>
        private static List<string> _gpuModels;

        /// <summary>
        /// use to call wql command from root/cimv2
        /// </summary>
        /// <param name="classname"></param>
        /// <param name="propertyname"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static JArray GetWmiPropertyMultiValue(string classname, string propertyname, string filter = null)
        {
            // Task.Run puts the await on a pool thread, so the Wait below blocks the caller
            // without needing the caller's context to resume the continuation.
            var syncMethodCallTask = Task.Run(async () =>
            {
                JArray result = null;
                try
               {
                    result = await WMIHelper.GetWmiPropertyMultiValuesAsync<JArray>(propertyname, classname, filter, "ROOT\\CIMV2");
               }
               catch (HsaClientException ex)
               {
                    // Only HsaClientException is handled here. Any other exception leaves the task
                    // faulted, and Wait rethrows it wrapped in an AggregateException.
                    WMIHelper.CloseWMIConnection();
                    LoggingHelper.Log("GetWmiPropertyMultiValue(" + classname + ", " + propertyname + ", " + filter + ")=> " + ex.ToString(), LoggingLevel.Error);
               }
               return result;
            });
            syncMethodCallTask.Wait();
            return syncMethodCallTask.Result;

        }

        /// <summary>
        /// Same blocking pattern as GetWmiPropertyMultiValue, but reads a single value as a string.
        /// </summary>
        public static string GetWmiPropertyValue(string classname, string propertyname, string filter = null)
        {
            var syncMethodCallTask = Task.Run(async () =>
            {
                string result = null;
                try
                {
                    result = await WMIHelper.GetWmiPropertyValueAsync<string>(propertyname, classname, filter, "ROOT\\CIMV2");
                }
                catch (HsaClientException ex)
                {
                    WMIHelper.CloseWMIConnection();
                    LoggingHelper.Log("GetWmiPropertyValue(" + classname + ", " + propertyname + ", " + filter + ")=>" + ex.ToString(), LoggingLevel.Error);
                }
                return result;
            });

            syncMethodCallTask.Wait();
            return syncMethodCallTask.Result;
        }

        public static string CpuModel
        {
            get
            {
                if (null == _cpuModel)
                {
                    string CpuInfo = GetWmiPropertyValue("Win32_Processor", "Name")?.ToUpper();
                    // A null separator splits on whitespace and drops empty pieces. For example,
                    // "Intel(R) Core(TM) i7-8550U CPU" upper-cased gives INTEL(R), CORE(TM),
                    // I7-8550U, CPU, and index 2 keeps I7-8550U.
                    string[] CpuInfoArray = CpuInfo?.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    // With two words or fewer nothing is cached and null is returned, so the next
                    // read queries again.
                    if (CpuInfoArray != null && CpuInfoArray.Length > 2)
                    {
                        _cpuModel = CpuInfoArray[2];
                    }
                }
                return _cpuModel;
            }
        }

        public static string GpuModel
        {
            get
            {
                if (null == _gpuModel)
                {
                    // A null result leaves the field null, so the query is repeated on the next
                    // read.
                    _gpuModel = GetWmiPropertyValue("Win32_VideoController", "Name");
                }
                return _gpuModel;
            }
        }

        public static List<string> GpuModels
        {
            get
            {
                if (null == _gpuModels)
                {
                    // A failed query returns null: the read gives an empty list and caches
                    // nothing, so the next read asks again.
                    JArray gpuList = GetWmiPropertyMultiValue("Win32_VideoController", "Name");
                    if (null == gpuList)
                    {
                        return new List<string>();
                    }
                    _gpuModels = new List<string>();
                    // Each array entry is added in its ToString form, in the order the query
                    // returned them.
                    foreach (JToken item in gpuList)
                    {
                        _gpuModels.Add(item.ToString());
                    }
                }
                return _gpuModels;
            }
        }
    }
}
