/*
 * Names toast notification commands, launch ids, selection boxes, groups and activation types as
 * separate enums whose values count up from 0 in declaration order.
 */
namespace MIRIVO.Cross.CommonLib.Notification
{    
    public enum ToastNotificationCommands
    {
        OkClicked,
        RemindMeNextTime,
        DontShowAgain,
        DontShowAgainFocusModeDisabled,
        StartNetworkBooster,
        Dismiss,
        ScreenDistanceSnooze,
        ScreenTimeSnooze,
        Settings,
        DontShowPromoteNetworkBooster,
        DontShowPromoteSmartCamera,
        StartSmartCamera,
        TurnOffScreenDistance,
        TurnOffScreenTime,
        DismissScreenDistanceNotification,
        DismissScreenTimeNotification
    }
    /// <summary>
    /// Foreground comes before background here, so the thermal-profile foreground launch id is 0,
    /// while ThermalProfilePowerStatusChangedAtForeground is 1 in ToastNotificationSelectionBox.
    /// </summary>
    public enum ToastNotificationLaunchId
    {
        PowerStatusChangedThermalProfileForeground,
        PowerStatusChangedThermalProfileBackground,
        NetworkStatusChangedNetworkBoosterBackground,
        ItIsTabletModeForeground,
        SystemControlTabletMode,
        PromoteNetworkBooster,
        FocusModeDisableWithHpel,
        ScreenTimeReminder,
        ScreenDistanceReminder,
        PromoteSmartCamera
    }
    public enum ToastNotificationSelectionBox
    {
        ThermalProfilePowerStatusChangedAtBackground,
        ThermalProfilePowerStatusChangedAtForeground,
        NetworkBoosterNetworkStatusChanged,
        ItIsTabletMode,
        SystemControlTabletMode,
        FocusModeDisableWithHpel
    }
    /// <summary>
    /// Shared names do not share numbers. SystemControlTabletMode is 3 here but 4 in
    /// ToastNotificationLaunchId and ToastNotificationSelectionBox, so casting between these enums
    /// does not land on the same name.
    /// </summary>
    public enum ToastNotificationGroupName
    {
        ThermalProfilePowerStatusChanged,
        NetworkBoosterNetworkStatusChanged,
        ItIsTabletMode,
        SystemControlTabletMode,
        PromoteNetworkBooster,
        FocusModeDisableWithHpel,
        ScreenTimeReminder,
        ScreenDistanceReminder,
        PromoteSmartCamera
    }
    /// <summary>
    /// Three values: Foreground 0, Background 1, Protocol 2.
    /// </summary>
    public enum ToastActivationType
    {
        Foreground,
        Background,
        Protocol
    }
}
