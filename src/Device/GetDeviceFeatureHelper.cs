/*
 * Decides whether a named feature is supported on the running machine. A feature table loaded from
 * an embedded JSON resource pairs each feature with an id list, an include/exclude flag, an
 * identification method and an EULA requirement; IsFeatureSupport finds the entry for the feature,
 * looks up the method's predicate in FeatureSupportIdentifier and runs it on the ids. The
 * predicates draw on lazily cached hardware facts: the baseboard product id (Ssid) mapped to a
 * platform through GetPlatformHelper, the BIOS feature byte string, the system product name and a
 * BIOS WMI query. IsFeatureSupport and IsMustAppliedEula turn failures in their lookups into
 * false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;
using MIRIVO.Cross.CommonLib.SysInfoHsaClient.Wmi;
using MIRIVO.Cross.CommonDataLoader.SystemControl;
using MIRIVO.Cross.CommonDataLoader;
using MIRIVO.Cross.Logging;

namespace MIRIVO.Cross.CommonLib.Device
{
    public class GetDeviceFeatureHelper
    {
        /// <summary>
        /// Include returns the predicate's result as is; Exclude inverts it, so an Exclude feature
        /// is supported exactly when its ids do not match.
        /// </summary>
        public enum IncludeOrExcludeId
        {
            Include = 0,
            Exclude
        }

        public enum IndentifyMethod
        {
            Platform = 0,
            FeatureByte,
            PlatformOrFeatureByte,
            PlatformOrSupportSystemControl,
            OldThermalProfileIndentifier,
            PlatformOrSupportSystemControlNo23C2
        }

        /// <summary>
        /// One row of the feature table; Ids is read according to Method, as platform names for
        /// Platform checks and as two-character feature byte codes for FeatureByte checks.
        /// </summary>
        public class DeviceFeature
        {
            public FeatureName Feature { get; set; }
            public List<string> Ids { get; set; }
            public IncludeOrExcludeId IncludeOrExcludeId { get; set; }
            public IndentifyMethod Method { get; set; }
            public bool MustAppliedEula { set; get; }
        }

        /// <summary>
        /// Holds one predicate per IndentifyMethod, each taking an entry's Ids and returning
        /// whether the machine matches; the predicates are built once in the static constructor and
        /// shared by all callers.
        /// </summary>
        internal static class FeatureSupportIdentifier
        {
            private static System.Func<List<string>, bool> GetPlatformIdentifier()
            {
                return (List<string> platformList) =>
                {
                    try
                    {
                        var retVal = false;
                        // Compares the platform enum's name with each id, so Platform ids must be
                        // spelled exactly like the Platform values; an unreadable SSID maps to
                        // ServiceNotAvaliable and an unlisted one to Unknown, which match only if
                        // listed.
                        var platform = GetPlatformHelper.SsidToPlatform(GetDeviceFeatureHelper.Ssid);
                        foreach (var item in platformList)
                        {
                            if (item == platform.ToString())
                            {
                                retVal = true;
                                break;
                            }
                        }

                        return retVal;
                    }
                    catch
                    {
                        return false;
                    }
                };
            }

            private static System.Func<List<string>, bool> GetFeatureByteIdentifier()
            {
                return (List<string> idList) =>
                {
                    try
                    {
                        var retVal = false;
                        foreach (var item in idList)
                        {
                            // Succeeds as soon as any one listed code is present in the feature
                            // byte, so the ids are OR-ed.
                            if (GetDeviceFeatureHelper.FeatureByteExist(item))
                            {
                                retVal = true;
                                break;
                            }
                        }

                        return retVal;
                    }
                    catch
                    {
                        return false;
                    }
                };
            }

            private static bool IsPavilionPlatform()
            {
                // Upper-cases with a fixed en-US culture so the substring test does not depend on
                // the user's locale.
                return GetDeviceFeatureHelper.ProductName.ToUpper(new CultureInfo("en-US")).Contains(_pavilionBrandNameUpperCase);
            }

            /// <summary>
            /// Stays null if the static constructor throws before assigning it; GetMethod then
            /// throws and IsFeatureSupport reports false.
            /// </summary>
            private static Dictionary<IndentifyMethod, System.Func<List<string>, bool>> _methodMap;
            static FeatureSupportIdentifier()
            {
                try
                {
                    var platformIdentifier = GetPlatformIdentifier();
                    var featureByteIdentifier = GetFeatureByteIdentifier();
                    Func<List<string>, bool> platformOrFeatureByteIdentifier = (List<string> idList) =>
                    {
                        return platformIdentifier(idList) || featureByteIdentifier(idList);
                    };

                    // Reads a 128-byte block from the BIOS through WMI and treats bit 0 of byte 6
                    // as system-control support; a reply of any other length gives false.
                    Func<bool> supportSystemControlIdentifier = () =>
                    {
                        var retVal = false;
                        var wmiHelper = new WmiFunctions();
                        try
                        {
                            // Task.Run with .Result blocks the calling thread until the async WMI
                            // call finishes; a failure inside it becomes a null result.
                            var result = Task.Run(async () =>
                            {

                                try
                                {
                                    return await wmiHelper.BiosWmiCmd_Get(13, WmiConstants.CommandRead, null, 0, 128);
                                }
                                catch
                                {
                                    return null;
                                }
                            }).Result;

                            if (result.Length == 128)
                            {
                                retVal = (result[6] & 0x01) == 0x01;
                            }
                        }
                        catch
                        {
                            // A null reply makes result.Length throw and lands here, so the same
                            // query is tried once more; if that also fails the predicate returns
                            // false.
                            try
                            {
                                var result = Task.Run(async () =>
                                {

                                    try
                                    {
                                        return await wmiHelper.BiosWmiCmd_Get(13, WmiConstants.CommandRead, null, 0, 128);
                                    }
                                    catch
                                    {
                                        return null;
                                    }
                                }).Result;

                                if (result.Length == 128)
                                {
                                    retVal = (result[6] & 0x01) == 0x01;
                                }
                            }
                            catch
                            {
                                return false;
                            }
                        }

                        return retVal;
                    };

                    Func<List<string>, bool> platformOrSupportSystemControlIdentifier = (List<string> idList) =>
                    {
                        try
                        {
                            // The platform check runs first and the WMI query only when it fails,
                            // because || short-circuits.
                            return platformIdentifier(idList) || supportSystemControlIdentifier?.Invoke() == true;
                        }
                        catch
                        {
                            return false;
                        }
                    };

                    Func<List<string>, bool> platformOrSupportSystemControlNo23C2 = (List<string> idList) =>
                    {
                        try
                        {
                            var platform = GetPlatformHelper.SsidToPlatform(GetDeviceFeatureHelper.Ssid);
                            // Platforms listed in _23C2SystemControlSupportMap take the map's
                            // answer outright, e.g. Edna gives true and Wille gives false with no
                            // id or WMI check; other platforms fall back to the
                            // platform-or-system-control test.
                            if (GetDeviceFeatureHelper._23C2SystemControlSupportMap.ContainsKey(platform))
                            {
                                return GetDeviceFeatureHelper._23C2SystemControlSupportMap[platform];
                            }
                            return platformIdentifier(idList) || supportSystemControlIdentifier?.Invoke() == true;
                        }
                        catch
                        {
                            return false;
                        }
                    };

                    Func<List<string>, bool> oldThermalProfileIdentifier = (List<string> idList) =>
                    {
                        try
                        {
                           // Machines without this feature byte code are treated as matching; only
                           // those with it must be a Pavilion product, a listed platform or report
                           // system-control support.
                           if (GetDeviceFeatureHelper.FeatureByteExist(_notebookFeatureByte))
                            {
                                // These log lines evaluate the identifiers again, so one call can
                                // run the WMI query up to three times.
                                LoggingHelper.Log($"IsPav={IsPavilionPlatform()}, IsTargetPlatform={platformIdentifier(idList)},supportSysCtrl={supportSystemControlIdentifier?.Invoke() == true}",LoggingLevel.Verbose);
                                LoggingHelper.Log($"FinalResult={IsPavilionPlatform() || platformIdentifier(idList) || supportSystemControlIdentifier?.Invoke() == true}", LoggingLevel.Verbose);
                                return IsPavilionPlatform() || platformIdentifier(idList) || supportSystemControlIdentifier?.Invoke() == true;
                            }
                            return true;
                        }
                        catch
                        {
                            // Unlike the other predicates, a failure here counts as a match.
                            return true;
                        }
                    };
                    _methodMap = new Dictionary<IndentifyMethod, Func<List<string>, bool>>
                    {
                        {IndentifyMethod.Platform, platformIdentifier },
                        {IndentifyMethod.FeatureByte, featureByteIdentifier },
                        {IndentifyMethod.PlatformOrFeatureByte, platformOrFeatureByteIdentifier },
                        {IndentifyMethod.PlatformOrSupportSystemControl, platformOrSupportSystemControlIdentifier },
                        {IndentifyMethod.OldThermalProfileIndentifier, oldThermalProfileIdentifier },
                        {IndentifyMethod.PlatformOrSupportSystemControlNo23C2, platformOrSupportSystemControlNo23C2 }
                    };
                }
                catch (Exception)
                {

                }
            }

            /// <summary>
            /// Returns null for a method missing from the map, which makes the Invoke in
            /// IsFeatureSupport throw and the feature report false.
            /// </summary>
            public static System.Func<List<string>, bool> GetMethod(GetDeviceFeatureHelper.IndentifyMethod methodId)
            {
                if (_methodMap.ContainsKey(methodId))
                {
                    return _methodMap[methodId];
                }
                return null;
            }
        }

        private const string _notebookFeatureByte = "aw";
        private const string _pavilionBrandNameUpperCase = "PAVILION";
        private const string _pavBrandName = "Pavilion";

        /// <summary>
        /// Fixed per-platform answers used only by the PlatformOrSupportSystemControlNo23C2
        /// predicate.
        /// </summary>
        private static Dictionary<Platform, bool> _23C2SystemControlSupportMap = new Dictionary<Platform, bool>
        {
            {Platform.Edna,true },
            {Platform.Wille,false },
            {Platform.Herbie,false }
        };

        private static string _ssid = null;
        public static string Ssid
        {
            get
            {
                // An empty result is not treated as cached, so a failed or empty WMI read is
                // retried on every access.
                if (_ssid == null || _ssid == string.Empty)
                {
                    _ssid = string.Empty;
                    try
                    {
                        var wmiHelper = new WmiFunctions();
                        _ssid = wmiHelper.GetWmiPropertyValue("Win32_BaseBoard", "Product", null);
                    }
                    catch
                    {

                    }

                }
                return _ssid;
            }
        }

        private static string _featureByte = null;
        public static string FeatureByte
        {
            get
            {
                if (_featureByte == null || _featureByte == string.Empty)
                {
                    try
                    {
                        var wmiHelper = new WmiFunctions();
                        var featureByte = wmiHelper.FeatureByte();
                        // Keeps only the text before the first dot, e.g. "abcd.ef" becomes "abcd";
                        // a failed read leaves an empty string, which the next access retries.
                        var retVal = featureByte.Split('.');
                        if (retVal.Length != 0)
                        {
                            _featureByte = retVal[0];
                        }
                    }
                    catch
                    {
                        _featureByte = string.Empty;
                    }
                }
                return _featureByte;
            }
        }

        private static string _productName = null;
        public static string ProductName
        {
            get
            {
                if (_productName == null || _productName == string.Empty)
                {
                    try
                    {
                        var deviceInfo = new Windows.Security.ExchangeActiveSyncProvisioning.EasClientDeviceInformation();
                        // Read through EasClientDeviceInformation and cached like Ssid; used by
                        // the Pavilion check.
                        _productName = deviceInfo.SystemProductName;
                    }
                    catch
                    {
                        _productName = string.Empty;
                    }
                }
                return _productName;
            }
        }

        public static bool FeatureByteExist(string target)
        {
            try
            {
                string featureByte = FeatureByte.Replace(".", string.Empty);
                // Splits the feature byte into two-character codes plus a trailing single
                // character when the length is odd: "abcde" has length 5, giving 5/2 + 1 = 3
                // slots, "ab", "cd" and "e", since at i = 2 the end 6 exceeds 5 and only one
                // character is taken.
                string[] container = new string[featureByte.Length / 2 + (featureByte.Length % 2 == 0 ? 0 : 1)];

                for (int i = 0; i < container.Length; i++)
                {
                    container[i] = featureByte.Substring(i * 2, i * 2 + 2 > featureByte.Length ? 1 : 2);
                }

                // Matching is exact and case-sensitive against whole codes, so a target only
                // matches when it sits at an even offset.
                return Array.Exists(container, (item) =>
                {
                    return item == target;
                });
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string jsonPath = "MIRIVO.Cross.CommonDataLoader.CommonLib.DeviceFeatureList.json";
        /// <summary>
        /// Static initializers run in textual order, so jsonPath must stay declared above this
        /// field or the loader would receive null.
        /// </summary>
        private static List<DeviceFeature> _deviceFeatureList = JsonHelper.JsonLoader<List<DeviceFeature>>(jsonPath);
        public static bool IsFeatureSupport(FeatureName queryFeature)
        {
            try
            {
                // Only the first entry for the queried feature is used; later duplicates are
                // ignored, and a feature with no entry is unsupported.
                foreach (var feature in _deviceFeatureList)
                {
                    if (queryFeature == feature.Feature)
                    {
                        var result = FeatureSupportIdentifier.GetMethod(feature.Method).Invoke(feature.Ids);
                        return feature.IncludeOrExcludeId == IncludeOrExcludeId.Include ? result : !result;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        public static bool IsMustAppliedEula(FeatureName queryFeature)
        {
            try
            {
                foreach (var feature in _deviceFeatureList)
                {
                    if (queryFeature == feature.Feature)
                    {
                        // As in IsFeatureSupport, the first matching entry decides and an unlisted
                        // feature gives false.
                        return feature.MustAppliedEula;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
    }
}
