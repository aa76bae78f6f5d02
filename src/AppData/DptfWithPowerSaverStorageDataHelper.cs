/*
 * Persists one DptfWithPowerSaverDataStructure under a fixed settings key through
 * AppStorageObjectHelper, so it is stored as JSON.
 */
using MIRIVO.Cross.SystemControl.DptfWithPowerSaver;

namespace MIRIVO.Cross.CommonLib.AppData
{
    public class DptfWithPowerSaverStorageDataHelper
    {
        private const string _key = "DPTFWithPowerSaver\\StorageInfo";

        public static DptfWithPowerSaverDataStructure GetStorageInfo()
        {
            try
            {
                var readWriter = new AppStorageObjectHelper<DptfWithPowerSaverDataStructure>();
                var storageInfo = readWriter.ReadObj(_key);
                // Never returns null: a missing key, bad JSON or a read failure all give a freshly
                // constructed default structure.
                return storageInfo == null ? new DptfWithPowerSaverDataStructure() : storageInfo;
            }
            catch
            {
                return new DptfWithPowerSaverDataStructure();
            }
        }

        public static void SetStorageInfo(DptfWithPowerSaverDataStructure data)
        {
            try
            {
                var readWriter = new AppStorageObjectHelper<DptfWithPowerSaverDataStructure>();
                // The success flag from WriteObj is discarded, so a failed save is silent to the
                // caller.
                readWriter.WriteObj(_key, data);
            }
            catch
            {
            }
        }
    }
}
