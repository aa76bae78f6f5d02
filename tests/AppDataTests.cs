/*
 * Covers the settings layer. AppDataHelper stores typed key/value settings in settings.json in the
 * test host folder. The per-module helpers build on it to store flags, strings and JSON-serialized
 * structures under backslash-separated keys. Several tests write a raw value with WriteSetting and
 * read it back through a module helper, which pins down the exact stored form each helper accepts.
 * Others cover derived data: performance defaults taken from embedded platform JSON, the order in
 * which features are highlighted, and when human presence must change. Settings persist for the
 * whole process, so some tests first reset the keys they rely on.
 */
using System.Collections.Generic;
using System.IO;
using MIRIVO.Cross.CommonDataLoader;
using MIRIVO.Cross.CommonLib.AppData;
using MIRIVO.Cross.CommonLib.AppData.AllModulesSharing;
using MIRIVO.Cross.CommonLib.AppData.HighlightRecord;
using MIRIVO.Cross.CommonLib.Device;
using MIRIVO.Cross.PerformanceControl;
using MIRIVO.Cross.SmartCamera;
using MIRIVO.Cross.SmartSensing;
using MIRIVO.Cross.SystemControl;
using MIRIVO.Cross.SystemControl.DptfWithPowerSaver;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MIRIVO.Cross.CommonLib.Tests
{
    public class AppDataTests
    {
        /// <summary>
        /// Minimal serializable type for round-tripping AppStorageObjectHelper through JSON.
        /// </summary>
        private class Sample
        {
            public string Name { get; set; }
            public int Count { get; set; }
        }

        [Fact]
        public void SettingsKeepTheirTypeAndAreSavedInTheHostFolder()
        {
            // Settings keep their JSON type. The bool stays a JSON boolean in settings.json, and
            // reading a string key as bool gives null rather than a parsed value.
            Assert.True(AppDataHelper.WriteSetting("Test\\Text", "hello"));
            AppDataHelper.WriteBoolSetting("Test\\Flag", true);
            Assert.Equal("hello", AppDataHelper.ReadSetting("Test\\Text"));
            Assert.True(AppDataHelper.ReadBoolSetting("Test\\Flag"));
            Assert.Null(AppDataHelper.ReadBoolSetting("Test\\Text"));
            Assert.Null(AppDataHelper.ReadSetting("Test\\Missing"));

            var saved = JObject.Parse(File.ReadAllText(Path.Combine(TestHost.Folder, "settings.json")));
            Assert.Equal(JTokenType.Boolean, saved["Test\\Flag"].Type);
            Assert.Equal("hello", (string)saved["Test\\Text"]);

            // Writing null leaves the flag unset, so it reads back as null rather than false.
            AppDataHelper.WriteBoolSetting("Test\\Flag", null);
            Assert.Null(AppDataHelper.ReadBoolSetting("Test\\Flag"));

            var objects = new AppStorageObjectHelper<Sample>();
            Assert.True(objects.WriteObj("Test\\Object", new Sample { Name = "n", Count = 3 }));
            Assert.Equal(3, objects.ReadObj("Test\\Object").Count);
            // ReadObj gives null both for a missing key and for stored text that is not valid
            // JSON, so a caller needs only the null check.
            Assert.Null(objects.ReadObj("Test\\Missing"));
            AppDataHelper.WriteSetting("Test\\Broken", "{not json");
            Assert.Null(objects.ReadObj("Test\\Broken"));
        }

        [Fact]
        public void AppDataIsEstablishedOnlyAfterTheMarkerIsWritten()
        {
            // The check stays false until EstablishAppData has written the marker setting.
            Assert.False(EstablishedAppDataHelper.CheckIsEstablished());
            EstablishedAppDataHelper.EstablishAppData();
            Assert.True(EstablishedAppDataHelper.CheckIsEstablished());
        }

        [Fact]
        public void EulaAcceptanceHoldsOnlyForTheCurrentVersion()
        {
            EulaStorageDataHelper.EulaApply = true;
            Assert.True(EulaStorageDataHelper.EulaApply);

            // Acceptance is kept as an applied version number. Overwriting it with "0" makes
            // EulaApply false, so acceptance holds only while the stored value matches the current
            // version.
            AppDataHelper.WriteSetting("EulaModule\\AppliedVersion", "0");
            Assert.False(EulaStorageDataHelper.EulaApply);

            EulaStorageDataHelper.EulaApply = true;
            // ResetSetting does not delete the key; it leaves "1" there, which the asserts show is
            // not the current version, so EulaApply reads false.
            EulaStorageDataHelper.ResetSetting();
            Assert.False(EulaStorageDataHelper.EulaApply);
            Assert.Equal("1", AppDataHelper.ReadSetting("EulaModule\\AppliedVersion"));
        }

        [Fact]
        public void PrivacyPermissionIsKnownOnlyWhenStoredTrue()
        {
            PrivacySettingStorageDataHelper.KnowPrivacyPremission = false;
            Assert.False(PrivacySettingStorageDataHelper.KnowPrivacyPremission);
            // A raw "True" written straight into the key does not make the property read true;
            // only setting the property does.
            AppDataHelper.WriteSetting("KnowPrivacyPermission", "True");
            Assert.False(PrivacySettingStorageDataHelper.KnowPrivacyPremission);
            PrivacySettingStorageDataHelper.KnowPrivacyPremission = true;
            Assert.True(PrivacySettingStorageDataHelper.KnowPrivacyPremission);
        }

        [Fact]
        public void ModuleStructuresAreStoredAndReadBack()
        {
            AllModulesSharingStorageObjectHelper.SetStorageInfo(new AllModulesSharingDataStructure { IsFullTrustDead = true });
            Assert.True(AllModulesSharingStorageObjectHelper.GetStorageInfo().IsFullTrustDead);
            // Puts back a default structure so the flag does not carry over into later tests that
            // read the shared structure.
            AllModulesSharingStorageObjectHelper.SetStorageInfo(new AllModulesSharingDataStructure());

            DptfWithPowerSaverStorageDataHelper.SetStorageInfo(new DptfWithPowerSaverDataStructure());
            Assert.NotNull(DptfWithPowerSaverStorageDataHelper.GetStorageInfo());
            // An empty structure is stored as "{}" and still reads back as a non-null object.
            Assert.Equal("{}", AppDataHelper.ReadSetting("DPTFWithPowerSaver\\StorageInfo"));
            EdnaStorageDataHelper.SetStorageInfo(new EdnaDataStructure());
            Assert.NotNull(EdnaStorageDataHelper.GetStorageInfo());
            Assert.Equal("{}", AppDataHelper.ReadSetting("EdnaSystemControl\\StorageInfo"));

            var camera = new SmartCameraDataStructure { IsWalkAwayLockOn = true };
            SmartCameraStorageDataHelper.SetStorageInfo(camera);
            Assert.True(SmartCameraStorageDataHelper.GetStorageInfo().IsWalkAwayLockOn);

            // Nothing stored for system control yet: it is seeded from the smart sensing display settings.
            var sensing = new SmartSensingDataStructure();
            sensing.DisplaySettings.IsPartialDisplyOn = true;
            SmartSensingStorageDataHelper.SetStorageInfo(sensing);
            Assert.True(SmartSensingStorageDataHelper.GetStorageInfo().DisplaySettings.IsPartialDisplyOn);
            Assert.True(SystemControlStorageDataHelper.GetStorageInfo().IsPartialDisplyOn);

            // Once system control has a structure of its own, that structure wins: it reads false
            // although the sensing setting stored above is still true.
            SystemControlStorageDataHelper.SetStorageInfo(new SystemControlDataStructure(false));
            Assert.False(SystemControlStorageDataHelper.GetStorageInfo().IsPartialDisplyOn);
        }

        [Fact]
        public void HumanPresenceIsSetOrClearedOnlyWhenSwitchingBetweenNoneAndSome()
        {
            var none = new SmartCameraDataStructure();
            var some = new SmartCameraDataStructure { IsScreenDistanceReminderOn = true };
            var more = new SmartCameraDataStructure { IsAdaptiveDimmingOn = true, IsShoulderSurfingOn = true };

            SmartCameraStorageDataHelper.SetStorageInfo(some);
            // The result has three states. It is true going from some features on to none, and
            // false going from none to some.
            Assert.True(SmartCameraStorageDataHelper.CompareAndCheckNeedToSetHumanPresence(none));
            // It is null when the new structure stays on the same side, even if the features that
            // are on change (one on, then two others on).
            Assert.Null(SmartCameraStorageDataHelper.CompareAndCheckNeedToSetHumanPresence(more));

            SmartCameraStorageDataHelper.SetStorageInfo(none);
            Assert.False(SmartCameraStorageDataHelper.CompareAndCheckNeedToSetHumanPresence(some));
            Assert.Null(SmartCameraStorageDataHelper.CompareAndCheckNeedToSetHumanPresence(none));
        }

        [Fact]
        public void NetworkBoosterSettingsUseTheirOwnOnOffValues()
        {
            // Before anything is stored the mode reads "Off".
            Assert.Equal("Off", NetworkBoosterStorageDataHelper.NetworkBoosterMode);
            NetworkBoosterStorageDataHelper.NetworkBoosterMode = "Auto";
            NetworkBoosterStorageDataHelper.NetworkBoosterInitialized = true;
            NetworkBoosterStorageDataHelper.DontShowToastAgain = true;
            // This flag is stored as the key-prefixed text "NetworkBooster\on", not a plain "on".
            Assert.Equal("NetworkBooster\\on", AppDataHelper.ReadSetting("NetworkBooster\\DontShowAgainKey"));
            Assert.True(NetworkBoosterStorageDataHelper.DontShowToastAgain);

            AppDataHelper.WriteSetting("NetworkBooster\\MultiForceWasOnKey", "on");
            // A bare "on" written raw under this key therefore reads as false.
            Assert.False(NetworkBoosterStorageDataHelper.MultiForceWasOn);

            // ResetSettings clears the initialized and don't-show flags but keeps the chosen mode.
            NetworkBoosterStorageDataHelper.ResetSettings();
            Assert.False(NetworkBoosterStorageDataHelper.NetworkBoosterInitialized);
            Assert.False(NetworkBoosterStorageDataHelper.DontShowToastAgain);
            Assert.Equal("Auto", NetworkBoosterStorageDataHelper.NetworkBoosterMode);
        }

        [Fact]
        public void ThermalProfileSettingsAreStoredAndReset()
        {
            ThermalProfileStorageDataHelper.ThermalMode = "Cool";
            ThermalProfileStorageDataHelper.CoolSenseSwitch = true;
            ThermalProfileStorageDataHelper.ForceCoolSenseOn = true;
            ThermalProfileStorageDataHelper.DontShowItIsTabletModeAgain = true;
            Assert.Equal("Cool", ThermalProfileStorageDataHelper.ThermalMode);
            // The cool sense switch is stored as the text "on".
            Assert.Equal("on", AppDataHelper.ReadSetting("CoolSense"));
            Assert.True(ThermalProfileStorageDataHelper.CoolSenseSwitch);

            // Reset clears the mode to null and both cool sense flags, but keeps the tablet-mode
            // dismissal.
            ThermalProfileStorageDataHelper.ResetSetting();
            Assert.Null(ThermalProfileStorageDataHelper.ThermalMode);
            Assert.False(ThermalProfileStorageDataHelper.CoolSenseSwitch);
            Assert.False(ThermalProfileStorageDataHelper.ForceCoolSenseOn);
            Assert.True(ThermalProfileStorageDataHelper.DontShowItIsTabletModeAgain);
        }

        [Fact]
        public void PerformanceDefaultsComeFromThePlatformJsonForTheCpuType()
        {
            var info = PerformanceControlStorageDataHelper.StorageInfo;

            // i7 processor on Woodford: 35 as listed, then 0 falls back to i5 (30), two zeros fall
            // back to i9 (40), and 20 as listed.
            Assert.Equal(PerformanceMode.Default, info.Mode);
            Assert.Equal(new decimal[] { 35, 30, 40, 20 }, new[] { info.Default.PL1, info.Performance.PL1, info.Cool.PL1, info.Quiet.PL1 });
            // Every mode starts in auto with slider value 2.
            Assert.All(new[] { info.Default, info.Performance, info.Cool, info.Quiet }, item => Assert.True(item.IsAuto && item.SliderValue == 2));
            // Reading StorageInfo also leaves the resolved values in the raw Information setting,
            // which holds the same Default PL1 of 35.
            Assert.Equal(35, (int)JObject.Parse(AppDataHelper.ReadSetting("PerformanceControl\\Information"))["Default"]["PL1"]);
        }

        [Fact]
        public void EveryListedPlatformHasPerformanceDefaultsForEachMode()
        {
            // Each platform in the embedded list must have its own PowerControl file with exactly
            // four entries, one per mode. A platform added to the list without such a file fails
            // here.
            var platforms = JsonHelper.JsonLoader<List<GetPlatformHelper.PlatfromSsidMap>>("MIRIVO.Cross.CommonDataLoader.CommonLib.PlatformList.json");

            // CreateDefaultSetting loads the file of whatever platform the board id maps to and
            // indexes it by PerformanceMode.
            Assert.All(platforms, item => Assert.Equal(4, JsonHelper.JsonLoader<List<PlatformSettings>>(
                "MIRIVO.Cross.CommonDataLoader.PowerControl." + item.PlatformName + ".json").Count));
        }

        [Fact]
        public void CloneWithoutPL1KeepsThePL1Values()
        {
            // Local factory for parameters that differ only in PL1 and slider value.
            PerformanceControlStorageDataHelper.Parameter Make(decimal pl1, int slider) =>
                new PerformanceControlStorageDataHelper.Parameter { PL1 = pl1, SliderValue = slider };
            var info = new PerformanceControlStorageDataHelper.Information
            {
                Default = Make(1, 0), Performance = Make(2, 0), Cool = Make(3, 0), Quiet = Make(4, 0)
            };
            var target = new PerformanceControlStorageDataHelper.Information
            {
                Mode = PerformanceMode.Quiet, Default = Make(9, 5), Performance = Make(9, 6), Cool = Make(9, 7), Quiet = Make(9, 8)
            };

            // CloneWithoutPL1 copies the mode and every slider value from target onto info, but
            // keeps info's own PL1. For example, Quiet gets slider 8 from target while its PL1
            // stays 4.
            info.CloneWithoutPL1(target);

            Assert.Equal(PerformanceMode.Quiet, info.Mode);
            Assert.Equal(new[] { 5, 6, 7, 8 }, new[] { info.Default.SliderValue, info.Performance.SliderValue, info.Cool.SliderValue, info.Quiet.SliderValue });
            Assert.Equal(new decimal[] { 1, 2, 3, 4 }, new[] { info.Default.PL1, info.Performance.PL1, info.Cool.PL1, info.Quiet.PL1 });
        }

        [Fact]
        public void HighlightFollowsThePromotionOrderAndStoredRecord()
        {
            // Removing the stored record and storing a default sharing structure makes the
            // highlight state start from what is computed, not from earlier tests.
            Windows.Storage.ApplicationData.Current.LocalSettings.Values.Remove("HighlightRecord\\StorageInfo");
            AllModulesSharingStorageObjectHelper.SetStorageInfo(new AllModulesSharingDataStructure());

            // Only these two features take part in highlighting, in this order.
            Assert.Equal(new[] { FeatureName.NetworkBooster, FeatureName.SmartCamera }, HighlightRecordHelper.GetHighlightSequence());
            Assert.False(HighlightRecordHelper.GetHighlightStatus(FeatureName.NetworkBooster));
            // A feature outside the sequence has no status (null), and setting it fails (false,
            // below).
            Assert.Null(HighlightRecordHelper.GetHighlightStatus(FeatureName.Updater));
            Assert.True(HighlightRecordHelper.ShouldTheFeatureBePromoted(FeatureName.NetworkBooster));
            // The network booster comes first and is supported here, so the camera waits.
            Assert.False(HighlightRecordHelper.ShouldTheFeatureBePromoted(FeatureName.SmartCamera));

            Assert.True(HighlightRecordHelper.SetHighlightStatus(FeatureName.NetworkBooster, true));
            Assert.False(HighlightRecordHelper.SetHighlightStatus(FeatureName.Updater, true));
            Assert.True(HighlightRecordHelper.GetHighlightStatus(FeatureName.NetworkBooster));
            Assert.False(HighlightRecordHelper.ShouldTheFeatureBePromoted(FeatureName.NetworkBooster));
            // The highlighted booster no longer holds the camera back.
            Assert.True(HighlightRecordHelper.ShouldTheFeatureBePromoted(FeatureName.SmartCamera));
        }

        [Fact]
        public void NetworkBoosterStartsHighlightedWhenItsPromotionIsOff()
        {
            Windows.Storage.ApplicationData.Current.LocalSettings.Values.Remove("HighlightRecord\\StorageInfo");
            AllModulesSharingStorageObjectHelper.SetStorageInfo(new AllModulesSharingDataStructure { PromoteNetworkBooster = false });

            // With its promotion turned off, the booster counts as already highlighted, so it is
            // not promoted. The camera still starts unhighlighted.
            Assert.True(HighlightRecordHelper.GetHighlightStatus(FeatureName.NetworkBooster));
            Assert.False(HighlightRecordHelper.GetHighlightStatus(FeatureName.SmartCamera));
            // Restores the default sharing structure for later tests.
            AllModulesSharingStorageObjectHelper.SetStorageInfo(new AllModulesSharingDataStructure());
        }
    }
}
