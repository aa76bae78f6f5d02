/*
 * Chooses the single system-control feature set for a platform from a feature-to-platforms table
 * loaded from an embedded JSON resource. GetSupportFeature tests the features in a fixed priority
 * order and returns the first one whose platform list contains the platform, or null when none
 * does.
 */
using System;
using System.Collections.Generic;
using MIRIVO.Cross.CommonDataLoader;
using MIRIVO.Cross.CommonDataLoader.SystemControl;
using System.Linq;

namespace MIRIVO.Cross.CommonLib.Device
{
    public class SystemControlFeatureIndentifier
    {
        private static string jsonPath = "MIRIVO.Cross.CommonDataLoader.SystemControl.SystemControlFeatureList.json";
        private static List<FeatureList> _platformList;

        static SystemControlFeatureIndentifier()
        {
            try
            {
                // A load failure leaves _platformList null; every later GetSupportFeature call
                // then throws inside its try and returns null.
                _platformList = JsonHelper.JsonLoader<List<FeatureList>>(jsonPath);
            }
            catch
            {

            }

        }

        public static SystemControlFeature? GetSupportFeature(Platform platformName)
        {
            try
            {
                // Priority order matters: a platform listed under both PortableWorkstationFeature
                // and GameOnlyFeature gets PortableWorkstationFeature, and a feature value not
                // tested here is never returned. Each check scans every row with that Feature, so
                // one feature may span several rows.
                if (_platformList.Where(item => item.Feature == SystemControlFeature.PortableWorkstationFeature && item.PlatformName.Contains(platformName)).Select(item => item.PlatformName).Any())
                {
                    return SystemControlFeature.PortableWorkstationFeature;
                }

                if (_platformList.Where(item => item.Feature == SystemControlFeature.GameOnlyFeature && item.PlatformName.Contains(platformName)).Select(item => item.PlatformName).Any())
                {
                    return SystemControlFeature.GameOnlyFeature;
                }

                if (_platformList.Where(item => item.Feature == SystemControlFeature.GameOnlyHalfModeFeature && item.PlatformName.Contains(platformName)).Select(item => item.PlatformName).Any())
                {
                    return SystemControlFeature.GameOnlyHalfModeFeature;
                }

                if (_platformList.Where(item => item.Feature == SystemControlFeature.UcmGenericFeature && item.PlatformName.Contains(platformName)).Select(item => item.PlatformName).Any())
                {
                    return SystemControlFeature.UcmGenericFeature;
                }

                if (_platformList.Where(item => item.Feature == SystemControlFeature.Combination1 && item.PlatformName.Contains(platformName)).Select(item => item.PlatformName).Any())
                {
                    return SystemControlFeature.Combination1;
                }

                if (_platformList.Where(item => item.Feature == SystemControlFeature.Combination2 && item.PlatformName.Contains(platformName)).Select(item => item.PlatformName).Any())
                {
                    return SystemControlFeature.Combination2;
                }
            }
            catch
            {

            }

            // Null means no listed feature, no loaded table, or a failure while scanning such as a
            // row with no PlatformName list.
            return null;
        }

        /// <summary>
        /// One table row: a feature and the platforms that have it.
        /// </summary>
        public class FeatureList
        {
            public SystemControlFeature Feature { get; set; }
            public List<Platform> PlatformName { get; set; }
        }
    }
}
