/*
 * Reads and writes the network booster settings one key at a time through AppDataHelper. Flags are
 * mapped to two prefixed on/off strings, and defaults are filled in when a read fails. Every
 * getter goes back to storage on each call and copies the result into its static backing field, so
 * those fields only mirror the last value read or written. Only the mode property takes the lock.
 */
namespace MIRIVO.Cross.CommonLib.AppData
{
    public static class NetworkBoosterStorageDataHelper
    {
        public const string RealtekTargetVer = "3.13.0727.2022";

        private static string _networkBoosterMode;
        private static bool? _networkBoosterInitialized;
        private static bool _dontShowToastAgain;
        private static bool _multiForceWasOn;
        private static string _driverVer;
        private static bool? _adminUser;

        /// <summary>
        /// Every key shares the NetworkBooster path prefix.
        /// </summary>
        internal static class StorageKey
        {
            public const string NetworkBoosterModeKey = "NetworkBooster\\Mode";
            public const string NetworkBoosterInitializedKey = "NetworkBooster\\Initialized";
            public const string DontShowAgainKey = "NetworkBooster\\DontShowAgainKey";
            public const string MultiForceWasOnKey = "NetworkBooster\\MultiForceWasOnKey";
            public const string UserSelectPriorityKey = "NetworkBooster\\UserSelectPriorityKey";
            public const string DriverVer = "NetworkBooster\\DriverVer";
            public const string AdminUser = "NetworkBooster\\AdminUser";
        }

        /// <summary>
        /// Mode strings; only Off is used in this class, as the fallback when the mode is missing
        /// or unreadable.
        /// </summary>
        internal static class StorageValue
        {
            public const string NetworkBoosterAutoMode = "Auto";
            public const string NetworkBoosterCustomMode = "Custom";
            public const string NetworkBoosterOffMode = "Off";

            /// <summary>
            /// Flags are stored as these strings rather than as bool values. The getters treat
            /// anything other than OnValue, including a missing value, as false.
            /// </summary>
            public const string OnValue = "NetworkBooster" + @"\" + "on";
            public const string OffValue = "NetworkBooster" + @"\" + "off";
        }

        public static string NetworkBoosterMode
        {
            get
            {
                // The lock covers the read-then-default step here and the field-plus-write pair in
                // the setter, against concurrent callers of this property.
                lock (_lock)
                {
                    try
                    {
                        _networkBoosterMode = AppDataHelper.ReadSetting(StorageKey.NetworkBoosterModeKey);

                        // A missing mode reads as Off, and so does a failed read below.
                        if (_networkBoosterMode == null)
                        {
                            _networkBoosterMode = StorageValue.NetworkBoosterOffMode;
                        }
                    }
                    catch
                    {
                        _networkBoosterMode = StorageValue.NetworkBoosterOffMode;
                    }


                    return _networkBoosterMode;
                }
            }
            set
            {
                lock (_lock)
                {
                    _networkBoosterMode = value;
                    AppDataHelper.WriteSetting(StorageKey.NetworkBoosterModeKey, _networkBoosterMode);
                }
            }
        }

        /// <summary>
        /// Returns whatever ReadBoolSetting gives, null included, and does not catch a failing
        /// read.
        /// </summary>
        public static bool? NetworkBoosterInitialized
        {
            get
            {
                _networkBoosterInitialized = AppDataHelper.ReadBoolSetting(StorageKey.NetworkBoosterInitializedKey);
                return _networkBoosterInitialized;
            }
            set
            {
                _networkBoosterInitialized = value;
                AppDataHelper.WriteBoolSetting(StorageKey.NetworkBoosterInitializedKey, _networkBoosterInitialized);
            }
        }

        public static bool DontShowToastAgain
        {
            get
            {
                try
                {
                    var dontShow = AppDataHelper.ReadSetting(StorageKey.DontShowAgainKey);

                    // Example: a stored "NetworkBooster\on" yields true; "NetworkBooster\off",
                    // null or any other text yields false.
                    _dontShowToastAgain = StorageValue.OnValue == dontShow;
                }
                catch
                {
                    _dontShowToastAgain = false;
                }

                return _dontShowToastAgain;
            }
            set
            {
                _dontShowToastAgain = value;
                AppDataHelper.WriteSetting(StorageKey.DontShowAgainKey,
                    _dontShowToastAgain ? StorageValue.OnValue : StorageValue.OffValue);
            }
        }

        public static bool MultiForceWasOn
        {
            get
            {
                try
                {
                    var multiForce = AppDataHelper.ReadSetting(StorageKey.MultiForceWasOnKey);

                    // Same on/off string mapping as DontShowToastAgain, with false on a failed
                    // read.
                    _multiForceWasOn = StorageValue.OnValue == multiForce;
                }
                catch
                {
                    _multiForceWasOn = false;
                }

                return _multiForceWasOn;
            }
            set
            {
                _multiForceWasOn = value;
                AppDataHelper.WriteSetting(StorageKey.MultiForceWasOnKey,
                    _multiForceWasOn ? StorageValue.OnValue : StorageValue.OffValue);
            }
        }

        /// <summary>
        /// Resets only the initialized flag and the toast suppression. Mode, multi-force, priority,
        /// driver version and the admin flag keep their stored values.
        /// </summary>
        public static void ResetSettings()
        {
            NetworkBoosterInitialized = false;
            DontShowToastAgain = false;
        }

        /// <summary>
        /// The lock object, used only by NetworkBoosterMode.
        /// </summary>
        private static object _lock = new object();

        private static string _userSelectPriority = null;

        /// <summary>
        /// No default and no exception handling: a missing value comes back exactly as ReadSetting
        /// returns it.
        /// </summary>
        public static string UserSelectPriority
        {
            get
            {
                _userSelectPriority = AppDataHelper.ReadSetting(StorageKey.UserSelectPriorityKey);
                return _userSelectPriority;
            }
            set
            {
                _userSelectPriority = value;
                AppDataHelper.WriteSetting(StorageKey.UserSelectPriorityKey, _userSelectPriority);
            }
        }

        public static string DriverVer
        {
            get
            {
                try
                {
                    _driverVer = AppDataHelper.ReadSetting(StorageKey.DriverVer);
                }
                catch
                {
                    // A failed read yields an empty string. A value that is simply absent is
                    // returned as ReadSetting gives it.
                    _driverVer = string.Empty;
                }

                return _driverVer;
            }
            set
            {
                _driverVer = value;
                AppDataHelper.WriteSetting(StorageKey.DriverVer, _driverVer);
            }
        }

        public static bool? AdminUser
        {
            get
            {
                try
                {
                    _adminUser = AppDataHelper.ReadBoolSetting(StorageKey.AdminUser);
                }
                catch
                {
                    // A failed read yields null instead of throwing.
                    _adminUser = null;
                }

                return _adminUser;
            }
            set
            {
                _adminUser = value;
                AppDataHelper.WriteBoolSetting(StorageKey.AdminUser, _adminUser);
            }
        }
    }
}
