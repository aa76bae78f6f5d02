/*
 * Owns the process's single analytics session and the flow of records into it.
 * InitAnalyticsSession must run first. It creates the session once, reads the user's consent,
 * records whether consent was read and whether every processing permission is specified, and
 * registers the Mirivo data class. CollectEvent and CollectExitEvent then queue records built by
 * DataClassBuilder, and EndAnalyticsSession sends them. The public methods other than
 * PrepareExitEvent catch their own exceptions and log outcomes through LogRouter, which writes to
 * the UWP or the Win32 background logger according to the process type given at init.
 */
using System;
using HP.Analytics.Client;
using HP.Analytics.Consent;
using HP.Analytics.DataClass;
using HP.Analytics.Emitters;
using HP.Analytics.Session;
using Newtonsoft.Json;
using Windows.ApplicationModel;
using MIRIVO.Cross.Logging;
using LoggingHelper = MIRIVO.Cross.Logging.LoggingHelper;


namespace MIRIVO.Cross.CommonLib.HPA
{
    public static class HpaHelper
    {
        private const string _appName = "MIRIVO GlamCam";
        
        public enum ProcessType
        {
            UWP = 0,
            Win32,
        }
        /// <summary>
        /// Starts as UWP, the zero value, so anything logged before InitAnalyticsSession goes to
        /// LoggingHelper.
        /// </summary>
        private static ProcessType _processType;
        private static bool _canCollectData = false;
        private static AnalyticsSession _userAnalyticsSession;
        private static string _appVersion = null;
        /// <summary>
        /// Set from the GetConsent result alone, whether or not a consent object came back.
        /// </summary>
        private static bool _properConsent = false;
        public static bool ProperConsent => _properConsent;

        /// <summary>
        /// True only when Marketing, Support and ProductEnhancement are all reported as something
        /// other than NotSpecified.
        /// </summary>
        private static bool _processPermissionKnow;
        public static bool ProcessPermissionKnow => _processPermissionKnow;
        static void LogRouter(string text, LoggingLevel level = LoggingLevel.Info)
        {
            switch (_processType)
            {
                case ProcessType.UWP:
                    MIRIVO.Cross.Logging.LoggingHelper.AnalyticsLog(text, level);
                    break;
                case ProcessType.Win32:
                    MIRIVO.Cross.Logging.BgLoggingHelper.AnalyticsLog(text, level);
                    break;
                    
            }
        }
        public static void InitAnalyticsSession(ProcessType type)
        {
            try
            {
                // The type is stored before the early return below, so a later call with a
                // different type reroutes logging even though the existing session is kept.
                _processType = type;
                
                if (_userAnalyticsSession == null)
                {
                    // AppVersion reads the package identity inside this try. If that throws, the
                    // exception is logged and the session stays null, so a later call tries again.
                    _userAnalyticsSession = new AnalyticsSession(
                        _appName, AppVersion, DataEmitterType.Local, Guid.NewGuid().ToString(), "User");
                }
                else
                {
                    return;
                }

                if (_userAnalyticsSession != null)
                {
                    AnalyticsResult getConsentResult = _userAnalyticsSession.GetConsent(out ConsentObject consentObj);
                    LogRouter(string.Format("GetConsent result = {0}", getConsentResult), LoggingLevel.Info);
                    if (getConsentResult != AnalyticsResult.Ok)
                    {
                        _properConsent = false;
                        LogRouter("StartAnalyticsSession failed on GetConsent() " + getConsentResult.ToString(), LoggingLevel.Fault);
                    }
                    else
                    {
                        _properConsent = true;
                    }

                    // Without a consent object, the permission flag stays at its default and the
                    // data class is not registered.
                    if (consentObj == null)
                    {
                        return;
                    }

                    _canCollectData = consentObj.ProcessData;
                    _processPermissionKnow = true;
                    _processPermissionKnow &= (consentObj.ProcessingPermissions.Marketing !=
                                               ProcessingPermissions.ProcessingPermissionValue.NotSpecified);
                    _processPermissionKnow = _processPermissionKnow & (consentObj.ProcessingPermissions.Support !=
                                                                       ProcessingPermissions.ProcessingPermissionValue
                                                                           .NotSpecified);
                    _processPermissionKnow = _processPermissionKnow & (consentObj.ProcessingPermissions
                                                                           .ProductEnhancement !=
                                                                       ProcessingPermissions.ProcessingPermissionValue
                                                                           .NotSpecified);
                    // This code only raises the stored flag; it does not clear it when permissions
                    // are unknown.
                    if (_processPermissionKnow && !AppData.PrivacySettingStorageDataHelper.KnowPrivacyPremission)
                    {
                        AppData.PrivacySettingStorageDataHelper.KnowPrivacyPremission = true;
                    }

                    // Mirivo must be registered before CollectEvent is called for it; a null
                    // consent object returns before this line.
                    AnalyticsResult registerClassResult = _userAnalyticsSession.RegisterDataClass(typeof(Mirivo));
                    LogRouter(string.Format("RegisterDataClass result = {0}", registerClassResult), LoggingLevel.Info);

                }
                else
                {
                    _userAnalyticsSession = null;
                    LogRouter("InitAnalyticsSessionByUser failed,  analyticsSession = null", LoggingLevel.Error);
                }
            }
            catch (Exception e)
            {
                LogRouter(string.Format("InitAnalyticsSessionByUser throw exception {0}", e),
                    LoggingLevel.Error);
            }
            
        }

        public static void CollectEvent(Mirivo data)
        {
            try
            {
                // With no session, the null-conditional yields null, which is not Ok. An event
                // sent before InitAnalyticsSession is therefore logged as a failure and dropped.
                // Both branches log the whole record as JSON.
                if (_userAnalyticsSession?.CollectEvent(data) != AnalyticsResult.Ok)
                {
                    LogRouter("CollectEvent failed " + JsonConvert.SerializeObject(data), LoggingLevel.Fault);
                }
                else
                {
                    LogRouter("CollectEvent " + JsonConvert.SerializeObject(data), LoggingLevel.Info);
                }
            }
            catch (Exception e)
            {
                LogRouter(string.Format("CollectEvent throw exception {0}", e),
                    LoggingLevel.Error);
            }
            
        }

        /// <summary>
        /// Exit record set ahead of time by the app. It is not cleared after collection, so
        /// repeated CollectExitEvent calls send the same object again.
        /// </summary>
        private static Mirivo ExitEvent;
        public static void PrepareExitEvent(Mirivo data)
        {
            ExitEvent = data;
        }

        public static void CollectExitEvent()
        {
            if (ExitEvent != null)
            {
                CollectEvent(ExitEvent);
            }
            else
            {
                // Fallback record Navigation/Exit/Exit. "splash" is not in the parameter map, so
                // EventPar1 becomes "splash".
                CollectEvent(DataClassBuilder.BuildData(HpaEventCategoryFieldOptions.Navigation,
                    HpaEventTypeFieldOptions.Exit, HpaEventNameFieldOptions.Exit, HpaEventParms.splash));
            }
        }

        public static void EndAnalyticsSession()
        {
            try
            {
                // A missing session gives null, which fails the Ok comparison and is logged as a
                // warning, the same as a failed send.
                AnalyticsResult? endResult = _userAnalyticsSession?.SendEvents();
                if (endResult != AnalyticsResult.Ok)
                {
                    LogRouter("EndAnalyticsSession fail on SendEvents", LoggingLevel.Warning);
                }
                else
                {
                    LogRouter("EndAnalyticsSession successful");
                }
            }
            catch (Exception e)
            {
                LogRouter(string.Format("EndAnalyticsSession throw exception {0}", e),
                    LoggingLevel.Error);
            }
        }


        private static string AppVersion
        {
            get
            {
                if (_appVersion == null)
                {
                    var packageVersion = Package.Current.Id.Version;
                    _appVersion =
                        $"Version: {packageVersion.Major}.{packageVersion.Minor}.{packageVersion.Build}.{packageVersion.Revision}";
                }

                return _appVersion;
            }
        }
    }
}
