/*
 * Checks how device identity in the host data becomes capabilities. The board id maps to a
 * platform enum, and the feature byte string answers per-feature queries. The platform also picks
 * the system control feature set and the camera model. One test edits the reply to BIOS command 13
 * in host.json to show that three features depend on it. Expected values come from the host.json
 * copy set up by TestHost.
 */
using MIRIVO.Cross.CommonDataLoader.SystemControl;
using MIRIVO.Cross.CommonLib.Device;
using MIRIVO.Cross.SmartCamera.Enums;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MIRIVO.Cross.CommonLib.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void BoardIdsMapToPlatforms()
        {
            Assert.Equal("8B15", GetDeviceFeatureHelper.Ssid);
            Assert.Equal(Platform.Woodford, GetPlatformHelper.SsidToPlatform(GetDeviceFeatureHelper.Ssid));
            Assert.Equal(Platform.Frozone, GetPlatformHelper.SsidToPlatform("8600"));
            Assert.Equal(Platform.FrozoneADL, GetPlatformHelper.SsidToPlatform("8A3F"));
            // An unrecognized board id gives Unknown, while an empty or null id gives
            // ServiceNotAvaliable, so callers can tell "no id" from "unknown id".
            Assert.Equal(Platform.Unknown, GetPlatformHelper.SsidToPlatform("FFFF"));
            Assert.Equal(Platform.ServiceNotAvaliable, GetPlatformHelper.SsidToPlatform(string.Empty));
            Assert.Equal(Platform.ServiceNotAvaliable, GetPlatformHelper.SsidToPlatform(null));
        }

        [Fact]
        public void FeatureByteCodesProductNameAndEulaNeed()
        {
            // The part after the '.' is not part of the feature byte.
            Assert.Equal("3X7Caw", GetDeviceFeatureHelper.FeatureByte);
            Assert.True(GetDeviceFeatureHelper.FeatureByteExist("7C"));
            Assert.False(GetDeviceFeatureHelper.FeatureByteExist("kq"));
            // "X7" occurs in the string at offset 1 yet is not found, while "7C" at offset 2 is. A
            // match is therefore not a plain substring search.
            Assert.False(GetDeviceFeatureHelper.FeatureByteExist("X7"));
            Assert.Equal("HP Laptop 15", GetDeviceFeatureHelper.ProductName);

            // Only the camera needs the EULA here; the power control UI and updater do not.
            Assert.True(GetDeviceFeatureHelper.IsMustAppliedEula(FeatureName.SmartCamera));
            Assert.False(GetDeviceFeatureHelper.IsMustAppliedEula(FeatureName.PowerControlUi));
            Assert.False(GetDeviceFeatureHelper.IsMustAppliedEula(FeatureName.Updater));
        }

        [Fact]
        public void FeatureSupportByPlatformAndFeatureByte()
        {
            // Support depends on both the platform and the feature byte, so features differ on the
            // same device.
            Assert.True(GetDeviceFeatureHelper.IsFeatureSupport(FeatureName.PowerControlUi));
            Assert.False(GetDeviceFeatureHelper.IsFeatureSupport(FeatureName.Magnifier));
            Assert.True(GetDeviceFeatureHelper.IsFeatureSupport(FeatureName.NetworkBooster));
            Assert.False(GetDeviceFeatureHelper.IsFeatureSupport(FeatureName.AdaptiveColor));
            Assert.True(GetDeviceFeatureHelper.IsFeatureSupport(FeatureName.SmartCamera));
            Assert.False(GetDeviceFeatureHelper.IsFeatureSupport(FeatureName.Updater));
        }

        [Fact]
        public void FeatureSupportBySystemControlFollowsBiosCommand13()
        {
            Assert.True(GetDeviceFeatureHelper.IsFeatureSupport(FeatureName.SystemControl));
            Assert.True(GetDeviceFeatureHelper.IsFeatureSupport(FeatureName.ThermalProfile));
            Assert.True(GetDeviceFeatureHelper.IsFeatureSupport(FeatureName.EdnaModule));

            // With this array as the command-13 reply, all three features turn unsupported
            // together. The using block restores host.json afterwards.
            using (TestHost.EditBios("13", new JArray(0, 0, 0, 0, 0, 0, 2)))
            {
                Assert.False(GetDeviceFeatureHelper.IsFeatureSupport(FeatureName.SystemControl));
                Assert.False(GetDeviceFeatureHelper.IsFeatureSupport(FeatureName.ThermalProfile));
                Assert.False(GetDeviceFeatureHelper.IsFeatureSupport(FeatureName.EdnaModule));
            }

            // A reply that carries a non-zero returnCode instead of data also counts as
            // unsupported.
            using (TestHost.EditBios("13", new JObject { ["returnCode"] = 4 }))
            {
                Assert.False(GetDeviceFeatureHelper.IsFeatureSupport(FeatureName.SystemControl));
            }
        }

        [Fact]
        public void SystemControlFeatureIsTheFirstListThatHoldsThePlatform()
        {
            Assert.Equal(SystemControlFeature.PortableWorkstationFeature, SystemControlFeatureIndentifier.GetSupportFeature(Platform.Woodford));
            Assert.Equal(SystemControlFeature.UcmGenericFeature, SystemControlFeatureIndentifier.GetSupportFeature(Platform.Dashiell));
            Assert.Equal(SystemControlFeature.Combination2, SystemControlFeatureIndentifier.GetSupportFeature(Platform.Wille));
            // Debug appears in no feature list, so there is no feature set.
            Assert.Null(SystemControlFeatureIndentifier.GetSupportFeature(Platform.Debug));
        }

        [Fact]
        public void CameraModelOfThePlatform()
        {
            Assert.Equal(CameraModelType.KingSon, PlatformToCameraModelHelper.GetCameraModelType(Platform.Woodford));
        }
    }
}
