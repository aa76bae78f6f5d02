/*
 * Reads and writes the smart sensing settings object under one key. A freshly constructed default
 * object is returned when nothing is stored or the read throws.
 */
using MIRIVO.Cross.SmartSensing;

namespace MIRIVO.Cross.CommonLib.AppData
{
    public static class SmartSensingStorageDataHelper
    {
        private const string _key = "SmartSensing\\StorageInfo";

        public static SmartSensingDataStructure GetStorageInfo()
        {
            try
            {
                AppStorageObjectHelper<SmartSensingDataStructure> helper = new AppStorageObjectHelper<SmartSensingDataStructure>();

                var ret = helper.ReadObj(_key);

                // SystemControlStorageDataHelper reads this on every call, to build its own
                // default.
                if (null == ret)
                {
                    return new SmartSensingDataStructure();
                }

                return ret;
            }
            catch
            {
                return new SmartSensingDataStructure();
            }
        }

        public static void SetStorageInfo(SmartSensingDataStructure data)
        {
            try
            {
                AppStorageObjectHelper<SmartSensingDataStructure> helper = new AppStorageObjectHelper<SmartSensingDataStructure>();

                // Write failures are swallowed without any log.
                helper.WriteObj(_key, data);
            }
            catch
            {
            }
        }
    }
}
