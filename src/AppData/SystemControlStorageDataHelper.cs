/*
 * Reads and writes the system control settings object under one key. When nothing is stored, the
 * default takes its partial display flag from the smart sensing settings.
 */
using MIRIVO.Cross.SmartSensing;
using MIRIVO.Cross.SystemControl;

namespace MIRIVO.Cross.CommonLib.AppData
{
    public static class SystemControlStorageDataHelper
    {
        private const string _key = "SystemControl\\StorageInfo";

        public static SystemControlDataStructure GetStorageInfo()
        {
            try
            {
                // This is read before the module's own key on every call, even when a stored
                // object exists and the value goes unused.
                var backLightData = SmartSensingStorageDataHelper.GetStorageInfo();

                AppStorageObjectHelper<SystemControlDataStructure> helper = new AppStorageObjectHelper<SystemControlDataStructure>();

                var ret = helper.ReadObj(_key);

                if (null == ret)
                {
                    return new SystemControlDataStructure(backLightData.DisplaySettings.IsPartialDisplyOn);
                }

                return ret;
            }
            catch
            {
                // Any failure, including a null DisplaySettings on the smart sensing object, falls
                // back to partial display off.
                return new SystemControlDataStructure(false);
            }
        }

        public static void SetStorageInfo(SystemControlDataStructure data)
        {
            try
            {
                AppStorageObjectHelper<SystemControlDataStructure> helper = new AppStorageObjectHelper<SystemControlDataStructure>();

                helper.WriteObj(_key, data);
            }
            catch (System.Exception)
            {
                System.Diagnostics.Debug.WriteLine("SystemControlStorageDataHelper Oops Can't SetStorageInfo");
            }
        }
    }
}
