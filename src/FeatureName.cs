namespace MIRIVO.Cross.CommonLib
{
    /// <summary>
    /// Build a FeatureName for the usage of "should it be presented in the GUI".
    /// </summary>
    public enum FeatureName
    {
        /// <summary>
        /// Names are used as dictionary keys in stored highlight JSON, so renaming a member can
        /// break stored records.
        /// </summary>
        BiosWmiEventHandler,
        BackgroundSysHost,
        CommonHelper,
        EdnaModule,

        ThermalProfile,
        SystemControl,
        SdkMissing,
        SystemInfo,
        About,

        /// <summary>
        /// Starting from Gen4 NB is not always hidden behind ICPS. 
        /// </summary>
        ICPSNetworkBooster,
        NetworkBooster,

        PowerControlBg,
        PowerControlUi,
        PowerControlBgAcOnly,
        PowerControlBgACDC,

        SmartCamera,
        Magnifier,
        AdaptiveColor,
        Updater,
    }
}
