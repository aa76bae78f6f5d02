/*
 * Tracks whether the user accepted the EULA by storing an accept flag and the EULA version it
 * applied to, both through AppDataHelper.
 */
using System;

namespace MIRIVO.Cross.CommonLib.AppData
{
    public class EulaStorageDataHelper
    {
        internal class StorageKey
        {
            public const string EulaAcceptState = "EulaModule\\EulaAcceptState";
            public const string AppliedVersion = "EulaModule\\AppliedVersion";

            protected StorageKey()
            {
            }
        }

        /// <summary>
        /// Changing this value makes every earlier acceptance read as not accepted, because the
        /// getter requires the stored version to match it.
        /// </summary>
        private const string _currentEulaVersion = "1";

        public static void ResetSetting()
        {
            EulaApply = false;
        }

        public static bool EulaApply
        {
            get
            {
                var eulaAccepted = AppDataHelper.ReadBoolSetting(StorageKey.EulaAcceptState);
                var appliedVersion = AppDataHelper.ReadSetting(StorageKey.AppliedVersion);
                if (eulaAccepted == true)
                {
                    return appliedVersion?.Equals(_currentEulaVersion) == true;
                }

                return false;
            }
            set
            {
                AppDataHelper.WriteBoolSetting(StorageKey.EulaAcceptState, value);
                // The version is stamped even when value is false, so ResetSetting also rewrites
                // it.
                AppDataHelper.WriteSetting(StorageKey.AppliedVersion, _currentEulaVersion);
            }
        }
    }
}
