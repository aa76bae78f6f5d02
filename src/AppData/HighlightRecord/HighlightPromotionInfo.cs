/*
 * Holds one feature's promotion entry, as read from the embedded JSON that HighLightRecord loads
 * into a dictionary keyed by feature.
 */
namespace MIRIVO.Cross.CommonLib.AppData.HighlightRecord
{
    public class HighlightPromotionInfo
    {
        public string MenuTitleUrl { get; set; }

        public string MenuContextUrl { get; set; }

        public bool HighlightByMenu { get; set; }

        public bool HighlightByNotification { get; set; }

        public string NotificationContextUrl { get; set; }
    }
}
