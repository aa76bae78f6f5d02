/*
 * Defines four enums for event records: a category, a type, an event name and a parameter value.
 * None sets explicit numbers, so each member's value is its position, starting at 0. Some names
 * repeat across the enums (Exception, EntryPoint, Automatic, Manual, Setting), but each enum is
 * its own type, so equal names carry unrelated values.
 */
namespace MIRIVO.Cross.CommonLib.HPA
{
    public enum HpaEventCategoryFieldOptions
    {
        Status,
        Navigation,
        Engagement,
        OS,
        Exception,
        Setting,
        CustomTrigger,
    }

    public enum HpaEventTypeFieldOptions
    {
        Startup,
        EntryPoint,
        Privacy,
        ScreenView,
        Exit,
        Mode,
        Link,
        Toast,
        Exception,
        DefaultSelection,
        UserSelection,
        OSSetting,
        CustomNotification,
    }

    /// <summary>
    /// Exception is 10 here, 4 in HpaEventCategoryFieldOptions and 8 in HpaEventTypeFieldOptions,
    /// so casting a value from one of these enums to another gives a different name.
    /// </summary>
    public enum HpaEventNameFieldOptions
    {
        IsCoolSenseEligible,
        IsQuietModeEligible,
        EntryPoint,
        PrivacySettingPanelOpened,
        ReachScreen,
        Exit,
        SelectMode,
        ClickLearnMore,
        ToastSent,
        ToastOption,
        Exception,
        Automatic,
        Manual,
        IsShutterDoorOpened,
        PreviousValues,
        PreviousAppPriority,
        SelectNetworkBoosterMode,
        SelectMultiForce,
        SelectAppPriority,
        SelectNetworkPriorities,
        LaunchMode,
        Focus,
        AppSizeType,
        SelectPreview,
        SelectBeautyMode,
        SelectBeautyModeSlider,
        SelectAutoFrame,
        SelectLightingCorrection,
        SelectWalkAwayLock,
        SelectWakeOnApproach,
        SelectAttentionTracking,
        SelectShoulderSurfingNotify,
        SelectShoulderSurfingNotificationAppearance,
        SelectScreenDistanceNotify,
        StartSetScreenDistance,
        SetScreenDistance,
        SelectRecordScreenTime,
        SelectScreenTimeNotify,
        SelectOvertimeRemindingTimer,
        SelectToolTip,
        SelectGlamCamOOBE,
        CloseBallon,
        CustomNotificationSent,
        CustomNotificationOption,
        SelectAdvanced,
        SelectNotification,
        SelectStart,
        SelectSetDistance,
        SelectBack,
    }

    public enum HpaEventParms
    {
        /// <summary>
        /// NullData is 0, so default(HpaEventParms) and any unassigned field of this type read as
        /// NullData.
        /// </summary>
        NullData,
        Yes,
        No,
        hp_recommended,
        performance_mode,
        comfort_mode,
        quiet_mode,
        STARTMENU,
        TOAST,
        thermal_profile,
        system_information,
        about,
        splash,
        /// <summary>
        /// Each ToastMessageId_ member is separate from the plain member with a similar name, such
        /// as ToastMessageId_take_a_break and take_a_break, so each has its own value.
        /// </summary>
        ToastMessageId_01,
        ToastMessageId_02,
        Automatic,
        Manual,
        on,
        off,
        /// <summary>
        /// NA is its own member, distinct from NullData.
        /// </summary>
        NA,
        plug_AC_adapter_performance_mode_app_on,
        plug_AC_adapter_performance_mode_app_off,
        remind_me,
        do_not_show,
        network_booster,
        Network_config_changed_Prioritization_reverted_default,
        Tablet_mode_thermal_profile,
        ToastMessageId_NetworkStatusChanged,
        ToastMessageId_TabletMode,
        tablet,
        desktop,
        minimized,
        unminimized,
        auto,
        custom,
        high,
        medium,
        low,
        blocked,
        Prioritization,
        Setting,
        Ethernet,
        Wifi,
        Cellular,
        glam_cam,

        // SmartCamera
        main,
        /// <summary>
        /// Adding members at the end keeps earlier values. Inserting one here shifts every later
        /// value, including the OOBE shortcuts.
        /// </summary>
        advanced_screen_distance,
        advanced_screen_time,
        advanced_shoulder_surfing,
        oobe_1,
        oobe_2,
        oobe_3,
        ToastMessageId_promote_glamcam,
        ToastMessageId_too_close_to_screen,
        ToastMessageId_take_a_break,
        ToastMessageId_promote_NetworkBooster,
        promote_NetworkBooster,
        promote_glamcam,
        too_close_to_screen,
        take_a_break,
        launch_app,
        snooze,
        dismiss,
        /// <summary>
        /// setting differs from Setting only in case, and C# treats them as two members with
        /// different values.
        /// </summary>
        setting,
        enter_shoulder_surfing,
        turn_off,
        Notification,
        NotificationAndBlur,
        HpSureView,
        title,
        beauty_mode,
        auto_frame,
        lighting_correction,
        walk_away_lock,
        wake_on_approach,
        attention_tracking,
        shoulder_surfing,
        screen_distance,
        screen_time,
        next,
        done,

        // SmartCamera OOBE
        shortcut_1,
        shortcut_2,
        shortcut_3,
    }
}
