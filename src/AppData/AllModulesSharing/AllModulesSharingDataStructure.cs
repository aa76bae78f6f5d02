namespace MIRIVO.Cross.CommonLib.AppData.AllModulesSharing
{
    /// <summary>
    /// Defaults come from the constructor when nothing is stored, so booster promotion and
    /// focus-mode disabling both start as true.
    /// </summary>
    public class AllModulesSharingDataStructure
    {
        public bool DontShowTabletModeNotificaiton { get; set; }

        public bool PromoteNetworkBooster { get; set; }

        /// <summary>
        /// if true, Focus mode will be disabled with HPEyeLock simutaneously.
        /// </summary>
        public bool FocusModeDisableWithHpel { get; set; }

        /// <summary>
        /// using this for old app's flow.
        /// </summary>
        public bool IsFullTrustDead { get; set; }

        public AllModulesSharingDataStructure()
        {
            DontShowTabletModeNotificaiton = false;
            PromoteNetworkBooster = true;
            FocusModeDisableWithHpel = true;
            IsFullTrustDead = false;
        }
    }
}
