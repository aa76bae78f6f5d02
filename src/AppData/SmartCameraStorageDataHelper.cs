using MIRIVO.Cross.SmartCamera;

namespace MIRIVO.Cross.CommonLib.AppData
{
    public static class SmartCameraStorageDataHelper
    {
        private const string _key = "SmartCamera\\StorageInfo";

        /// <summary>
        /// Never returns null: a missing value or a read failure gives a fresh default structure.
        /// </summary>
        public static SmartCameraDataStructure GetStorageInfo()
        {
            try
            {
                AppStorageObjectHelper<SmartCameraDataStructure> helper = new AppStorageObjectHelper<SmartCameraDataStructure>();

                var ret = helper.ReadObj(_key);

                if (null == ret)
                {
                    return new SmartCameraDataStructure();
                }

                return ret;
            }
            catch
            {
                return new SmartCameraDataStructure();
            }
        }

        public static void SetStorageInfo(SmartCameraDataStructure data)
        {
            try
            {
                AppStorageObjectHelper<SmartCameraDataStructure> helper = new AppStorageObjectHelper<SmartCameraDataStructure>();

                // Write failures are swallowed and only logged to the debug output.
                helper.WriteObj(_key, data);
            }
            catch (System.Exception)
            {
                System.Diagnostics.Debug.WriteLine("SmartCameraStorageDataHelper Oops Can't SetStorageInfo");
            }
        }

        /// <summary>
        ///  Human presence data is stored on system. We need to check this data via BIOS WMI command when launching
        ///  to see if service should turn on human presence FV switch again.
        /// 
        ///  Human presence is controlled by BIOS. If BIOS exit with accidently situation, the system state is
        ///  possibly wrong. So service needs to launch to check human presence data here to see if the data
        ///  is still remained. If it's still true, service just reset the data to BIOS which is want we want.
        ///  
        ///  This function is meaning to compare the systemTray settings between current launching and the last
        ///  time exitting. 
        /// </summary>
        /// <param name="previouslySettings">For detecting current setting to be turned on or off.</param>
        /// <returns>null: noModify(默认不用设置Bios)， true：Need设置, false: Need取消</returns>
        public static bool? CompareAndCheckNeedToSetHumanPresence(SmartCameraDataStructure previouslySettings)
        {
            // Order must match currentArray, though only the counts are compared.
            var boolArray = new bool[] {
                previouslySettings.IsAdaptiveDimmingOn,
                previouslySettings.IsWakeOnApproachOn,
                previouslySettings.IsWalkAwayLockOn,
                previouslySettings.IsShoulderSurfingOn,
                previouslySettings.IsScreenTimeRecordOn,
                previouslySettings.IsScreenDistanceReminderOn
            };

            // Reads storage again, so the result reflects what is stored now against the caller's
            // snapshot.
            var currentState = GetStorageInfo();
            var currentArray = new bool[] {
                currentState.IsAdaptiveDimmingOn,
                currentState.IsWakeOnApproachOn,
                currentState.IsWalkAwayLockOn,
                currentState.IsShoulderSurfingOn,
                currentState.IsScreenTimeRecordOn,
                currentState.IsScreenDistanceReminderOn
            };

            int previouslyEnableFeaturesCount = 0;
            System.Array.ForEach(boolArray, x => { previouslyEnableFeaturesCount += x ? 1 : 0; });

            int currentlyEnableFeaturesCount = 0;
            System.Array.ForEach(currentArray, x => { currentlyEnableFeaturesCount += x ? 1 : 0; });

            // Only a switch between none enabled and some enabled counts; e.g. going from 2
            // features on to 3 returns null.
            if (currentlyEnableFeaturesCount == 0 && previouslyEnableFeaturesCount > 0)
            {
                return false;
            }
            else if (currentlyEnableFeaturesCount > 0 && previouslyEnableFeaturesCount == 0)
            {
                return true;
            }
            else
            {
                return null;
            }
        }

    }
}
