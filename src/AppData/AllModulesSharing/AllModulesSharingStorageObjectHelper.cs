/*
 * Loads and saves the shared cross-module settings object under one storage key, so callers always
 * get a usable instance, even when nothing has been stored yet or the read fails.
 */
namespace MIRIVO.Cross.CommonLib.AppData.AllModulesSharing
{
    public static class AllModulesSharingStorageObjectHelper
    {
        private const string _key = "AllModulesSharing\\StorageInfo";

        public static AllModulesSharingDataStructure GetStorageInfo()
        {
            try
            {
                AppStorageObjectHelper<AllModulesSharingDataStructure> helper = new AppStorageObjectHelper<AllModulesSharingDataStructure>();

                var ret = helper.ReadObj(_key);

                // With nothing stored, the defaults are returned: PromoteNetworkBooster and
                // FocusModeDisableWithHpel on, the other two flags off.
                if (null == ret)
                {
                    return new AllModulesSharingDataStructure();
                }

                return ret;
            }
            catch
            {
                return new AllModulesSharingDataStructure();
            }
        }

        public static void SetStorageInfo(AllModulesSharingDataStructure data)
        {
            try
            {
                AppStorageObjectHelper<AllModulesSharingDataStructure> helper = new AppStorageObjectHelper<AllModulesSharingDataStructure>();

                // Any write failure is swallowed without a log, so callers cannot tell whether the
                // data was saved.
                helper.WriteObj(_key, data);
            }
            catch
            {
            }
        }
    }
}
