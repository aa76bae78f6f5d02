/*
 * Builds the per-feature "already highlighted" map. It has one entry for each feature listed in
 * the embedded promotion JSON, and each entry starts as not highlighted.
 */
using MIRIVO.Cross.CommonDataLoader;
using MIRIVO.Cross.CommonLib.AppData.AllModulesSharing;
using System.Collections.Generic;
using FeatureName = MIRIVO.Cross.CommonLib.FeatureName;

namespace MIRIVO.Cross.CommonLib.AppData.HighlightRecord
{
    public class HighLightRecord
    {
        public Dictionary<FeatureName, bool> HighlightedRecorded { get; set; }

        public HighLightRecord()
        {
            var highlightPromotionInfos = JsonHelper.JsonLoader<Dictionary<FeatureName, HighlightPromotionInfo>>("MIRIVO.Cross.CommonDataLoader.HighLightRecord.HighlightPromotionInfo.json");

            HighlightedRecorded = new Dictionary<FeatureName, bool>();

            foreach (var info in highlightPromotionInfos)
            {
                HighlightedRecorded.Add(info.Key, false);
            }

            // NetworkBooster counts as already highlighted when promotion is turned off in the
            // shared settings, e.g. PromoteNetworkBooster false gives true here. Features missing
            // from the JSON never get an entry.
            if (HighlightedRecorded.ContainsKey(FeatureName.NetworkBooster))
            {
                HighlightedRecorded[FeatureName.NetworkBooster] = !AllModulesSharingStorageObjectHelper.GetStorageInfo().PromoteNetworkBooster;
            }
        }
    }
}
