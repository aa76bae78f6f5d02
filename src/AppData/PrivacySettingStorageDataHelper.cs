/*
 * Stores whether the user has acknowledged the privacy permission, as one bool setting.
 */
namespace MIRIVO.Cross.CommonLib.AppData
{
    public static class PrivacySettingStorageDataHelper
    {
        internal static class StorageKey
        {
            public const string KnowPrivacyPermission = "KnowPrivacyPermission";
        }

        public static bool KnowPrivacyPremission
        {
            get
            {
                bool isKnowPrivacyPermission = false;

                // Only a stored true gives true; false, null or no value all read as false.
                if (true == AppDataHelper.ReadBoolSetting(StorageKey.KnowPrivacyPermission))
                {
                    isKnowPrivacyPermission = true;
                }

                return isKnowPrivacyPermission;
            }
            set
            {
                AppDataHelper.WriteBoolSetting(StorageKey.KnowPrivacyPermission, value);
            }
        }
    }
}
