/*
 * Persists one EdnaDataStructure as JSON under a fixed settings key, with the same read and write
 * pattern as DptfWithPowerSaverStorageDataHelper.
 */
using MIRIVO.Cross.SystemControl.DptfWithPowerSaver;

namespace MIRIVO.Cross.CommonLib.AppData
{
    public class EdnaStorageDataHelper
    {
        private const string _key = "EdnaSystemControl\\StorageInfo";

        public static EdnaDataStructure GetStorageInfo()
        {
            try
            {
                var readWriter = new AppStorageObjectHelper<EdnaDataStructure>();
                var storageInfo = readWriter.ReadObj(_key);
                // Callers always get an object: missing or unreadable data becomes a new default
                // EdnaDataStructure.
                return storageInfo == null ? new EdnaDataStructure() : storageInfo;
            }
            catch
            {
                return new EdnaDataStructure();
            }
        }

        public static void SetStorageInfo(EdnaDataStructure data)
        {
            try
            {
                var readWriter = new AppStorageObjectHelper<EdnaDataStructure>();
                // Write failures are ignored.
                readWriter.WriteObj(_key, data);
            }
            catch
            {
            }
        }
    }
}
