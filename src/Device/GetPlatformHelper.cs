/*
 * Maps a baseboard SSID string to a Platform value using per-platform SSID lists loaded once from
 * an embedded JSON resource.
 */
using System.Collections.Generic;
using MIRIVO.Cross.CommonDataLoader;
using MIRIVO.Cross.Logging;

namespace MIRIVO.Cross.CommonLib.Device
{
    public class GetPlatformHelper
    {
        public class PlatfromSsidMap
        {
            public Platform PlatformName { get; set; }
            public List<string> Ssid { get; set; }
        }

        static private string jsonPath = "MIRIVO.Cross.CommonDataLoader.CommonLib.PlatformList.json";
        static private List<PlatfromSsidMap> _platformList = JsonHelper.JsonLoader<List<PlatfromSsidMap>>(jsonPath);

        public static Platform SsidToPlatform(string ssid)
        {
            // Null or empty input, as when the WMI read failed, yields ServiceNotAvaliable rather
            // than Unknown.
            if (ssid == null || ssid == string.Empty)
            {
                return Platform.ServiceNotAvaliable;
            }
            // The first platform whose list contains the exact, case-sensitive SSID wins; no match
            // gives Unknown.
            foreach (var platformInfo in _platformList)
            {
                foreach (var info in platformInfo.Ssid)
                {
                    if (ssid == info)
                    {
                        return platformInfo.PlatformName;
                    }
                }
            }
            return Platform.Unknown;
        }
    }
}
