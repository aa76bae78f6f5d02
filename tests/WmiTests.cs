/*
 * Runs the WMI and BIOS helpers against a simulated WMI and firmware described by TestHost JSON,
 * checking plain and namespaced queries, raw BIOS commands, thermal and CoolSense modes, build
 * identifiers and driver version checks. TestHost.Edit and TestHost.EditBios change that data for
 * the length of a using block, so each case can remove instances or make a BIOS command answer
 * with a given return code. The last two tests cover VirtualWmiFunctions, which keeps the modes in
 * settings, and the helper that writes stored settings back to the firmware.
 */
using System.Linq;
using System.Threading.Tasks;
using MIRIVO.Cross.CommonLib.AppData;
using MIRIVO.Cross.CommonLib.SysInfoHsaClient.Wmi;
using MIRIVO.Cross.CommonLib.Utility;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MIRIVO.Cross.CommonLib.Tests
{
    public class WmiTests
    {
        /// <summary>
        /// xUnit creates a new instance of the test class for each test, so every test gets its own
        /// WmiFunctions.
        /// </summary>
        private readonly WmiFunctions _wmi = new WmiFunctions();

        [Fact]
        public async Task WmiQueriesAnswerSingleAndMultipleValues()
        {
            Assert.Equal("8B15", _wmi.GetSsid());
            // Single-value queries return the property as a string, here filtered by a where
            // clause.
            Assert.Equal("1", _wmi.GetWmiPropertyValue("Win32_OptionalFeature", "InstallState", "name='Microsoft-Hyper-V'"));
            Assert.Equal("1", _wmi.GetWmiPropertyValueWithNamespace("Win32_DeviceGuard", "VirtualizationBasedSecurityStatus", "root\\Microsoft\\Windows\\DeviceGuard"));
            // One entry per matching instance, in the order the instances appear in the data.
            Assert.Equal(new[] { "Intel(R) Iris(R) Xe Graphics", "NVIDIA GeForce MX550" },
                _wmi.GetWmiPropertyMultiValue("Win32_VideoController", "Name").Select(item => (string)item));
            // The where clause keeps only the second controller.
            Assert.Equal(new[] { "NVIDIA GeForce MX550" },
                (await _wmi.GetWmiPropertyMultiValueAsync("Win32_VideoController", "Name", "DeviceID = \"VideoController2\"")).Select(item => (string)item));
            // Array-valued properties come back as items that can be cast to int.
            Assert.Equal(new[] { 0, 2 }, _wmi.GetWmiPropertyMultiValueWithNamespace("Win32_DeviceGuard", "SecurityServicesRunning", "root\\Microsoft\\Windows\\DeviceGuard")
                .Select(item => (int)item));
            // With no matching instance the single-value query gives null rather than an empty
            // string.
            Assert.Null(_wmi.GetWmiPropertyValue("Win32_Battery", "Name"));
            // A multi-value query with no match also gives null, not an empty collection.
            Assert.Null(_wmi.GetWmiPropertyMultiValue("Win32_VideoController", "Name", "DeviceID = 'VideoController9'"));
        }

        [Fact]
        public void FeatureByteFallsBackToTheBiosSettingWhenTheMatchRunsIntoTheBuildId()
        {
            // The OEM string lacks its ';', so the match reaches "BUILDID#" and the BIOS setting is read instead.
            Assert.Equal("3X7Caw.kq", _wmi.FeatureByte());
        }

        [Fact]
        public void ThermalControlModeIsWrittenAndReadBack()
        {
            // The enum cast is the number written. The firmware then reports Quiet as 3 and
            // Performance as 0.
            Assert.True(_wmi.SetThermalControlMode((int)ThermalProfileModeEnum.Quiet));
            Assert.Equal(3, _wmi.GetThermalControlMode());
            Assert.True(_wmi.SetThermalControlMode((int)ThermalProfileModeEnum.Performance));
            Assert.Equal(0, _wmi.GetThermalControlMode());
        }

        [Theory]
        [InlineData(4)]
        [InlineData(3)]
        public void ThermalControlFailsOnAnyOtherReturnCode(int returnCode)
        {
            // Command 0x4C is the one that holds the thermal mode (see the raw read and write
            // below). Forcing return code 4 or 3 on it turns reads into -1 and writes into false.
            using (TestHost.EditBios("0x4C", new JObject { ["returnCode"] = returnCode }))
            {
                Assert.Equal(-1, _wmi.GetThermalControlMode());
                Assert.False(_wmi.SetThermalControlMode(1));
            }
        }

        [Fact]
        public async Task CoolSenseIsWrittenAndReadBack()
        {
            Assert.True(_wmi.SetCoolSenseMode(true));
            Assert.Equal((int)CoolSenseMode.Enable, _wmi.GetCoolSenseMode());
            // A raw read of command 0x2C after enabling gives the bytes 1, 1, 0, 0. Judging by the
            // refusal cases below, the first byte acts as the support flag and the second as the
            // mode.
            Assert.Equal(new byte[] { 1, 1, 0, 0 }, await _wmi.BiosWmiCmd_Get(0x2C, 1, null, 0, 4));
            Assert.True(_wmi.SetCoolSenseMode(false));
            Assert.Equal((int)CoolSenseMode.Disable, _wmi.GetCoolSenseMode());
        }

        [Fact]
        public void CoolSenseIsRefusedWhenUnsupportedInvalidOrFanless()
        {
            // A first byte of 0 makes both read and write fail.
            using (TestHost.EditBios("0x2C", new JArray(0, 1, 0, 0)))
            {
                Assert.Equal(-1, _wmi.GetCoolSenseMode());
                Assert.False(_wmi.SetCoolSenseMode(true));
            }
            // A mode byte of 5 is rejected on read.
            using (TestHost.EditBios("0x2C", new JArray(1, 5, 0, 0)))
            {
                Assert.Equal(-1, _wmi.GetCoolSenseMode());
            }
            // Without any Win32_Fan instance the system counts as fanless, and CoolSense reads as
            // -1.
            using (TestHost.Edit(json => TestHost.Cimv2(json).Remove("Win32_Fan")))
            {
                Assert.Equal(-1, _wmi.GetCoolSenseMode());
            }
            // Each non-zero return code tried on 0x2C makes both read and write fail.
            foreach (var returnCode in new[] { 4, 3 })
            {
                using (TestHost.EditBios("0x2C", new JObject { ["returnCode"] = returnCode }))
                {
                    Assert.Equal(-1, _wmi.GetCoolSenseMode());
                    Assert.False(_wmi.SetCoolSenseMode(true));
                }
            }
        }

        [Fact]
        public void FanAndDiscreteGraphicsFollowTheWmiInstances()
        {
            // The default data has a fan and a second video controller.
            Assert.False(_wmi.IsFanlessSystem());
            Assert.True(_wmi.IsDiscreteGraphicsSupport());

            using (TestHost.Edit(json =>
            {
                TestHost.Cimv2(json).Remove("Win32_Fan");
                // Changing the second controller's AdapterDACType to "Internal" still leaves
                // discrete graphics reported as supported.
                TestHost.Cimv2(json)["Win32_VideoController"][1]["AdapterDACType"] = "Internal";
            }))
            {
                Assert.True(_wmi.IsFanlessSystem());
                Assert.True(_wmi.IsDiscreteGraphicsSupport());
            }
            // Removing the second controller is what turns discrete graphics support off.
            using (TestHost.Edit(json => ((JArray)TestHost.Cimv2(json)["Win32_VideoController"]).RemoveAt(1)))
            {
                Assert.False(_wmi.IsDiscreteGraphicsSupport());
            }
        }

        [Fact]
        public void BornOnDateAndSoftwareBuildId()
        {
            // The born-on date string has the same eight bytes that the raw 0x10 read returns
            // below.
            Assert.Equal("20220301", _wmi.GetBornOnDate());
            Assert.Equal("22WWAQAT6ak#SABA#DABA", _wmi.GetSoftwareBuildId());
            // A failing 0x10 command gives an empty string, not null.
            using (TestHost.EditBios("0x10", new JObject { ["returnCode"] = 4 }))
            {
                Assert.Equal(string.Empty, _wmi.GetBornOnDate());
            }
            // The SMBIOS type 11 strings are replaced with no strings, an FBYTE entry alone, and
            // an entry whose BUILDID part is cut short. Each gives an empty build id.
            foreach (var type11 in new[] { new JArray(), new JArray("FBYTE#3X7Caw.kq;"), new JArray("FBYTE#3X7Caw.kq;BUILDID#22WW") })
            {
                using (TestHost.Edit(json => json["smbios"]["11"] = type11))
                {
                    Assert.Equal(string.Empty, _wmi.GetSoftwareBuildId());
                }
            }
        }

        [Fact]
        public async Task RawBiosCommandsReadAndWrite()
        {
            // The u8 suffix gives the UTF-8 bytes of the string. That is eight bytes, matching the
            // requested length of 8.
            Assert.Equal("20220301"u8.ToArray(), await _wmi.BiosWmiCmd_Get(0x10, 1, null, 0, 8));
            // Set returns the firmware return code, with 0 meaning success. The next line reads
            // the written bytes back.
            Assert.Equal(0, await _wmi.BiosWmiCmd_Set(0x4C, 2, new byte[] { 2, 0, 0, 0 }));
            Assert.Equal(new byte[] { 2, 0, 0, 0 }, await _wmi.BiosWmiCmd_Get(0x4C, 1, null, 0, 4));
            // An unknown command returns code 4 on write and null on read.
            Assert.Equal(4, await _wmi.BiosWmiCmd_Set(0x99, 2, new byte[] { 1 }));
            Assert.Null(await _wmi.BiosWmiCmd_Get(0x99, 1, null, 0, 4));
        }

        [Fact]
        public void InstalledDriverVersionIsComparedPartByPart()
        {
            Assert.True(_wmi.InstalledFusionVerGreaterThanRequiredVer("1.4.3.0"));
            Assert.True(_wmi.InstalledFusionVerGreaterThanRequiredVer("1.3.9.0"));
            Assert.False(_wmi.InstalledFusionVerGreaterThanRequiredVer("1.4.6.0"));
            Assert.False(_wmi.InstalledFusionVerGreaterThanRequiredVer("2.0.0.0"));
            // A two-part version gives null rather than false.
            Assert.Null(_wmi.InstalledFusionVerGreaterThanRequiredVer("1.4"));
            // With no Win32_PnPSignedDriver instances there is nothing to compare, so the result
            // is null.
            using (TestHost.Edit(json => TestHost.Cimv2(json).Remove("Win32_PnPSignedDriver")))
            {
                Assert.Null(_wmi.InstalledFusionVerGreaterThanRequiredVer("1.4.3.0"));
            }
        }

        [Fact]
        public void VirtualFirmwareKeepsThermalAndCoolSenseInSettings()
        {
            // VirtualWmiFunctions keeps the modes in stored settings instead of going through
            // firmware commands.
            var virtualWmi = new VirtualWmiFunctions();
            Assert.True(virtualWmi.SetThermalControlMode((int)ThermalProfileModeEnum.Quiet));
            Assert.Equal((int)ThermalProfileModeEnum.Quiet, virtualWmi.GetThermalControlMode());

            // PowerSaving is outside 0 to 3: it is stored as Cool.
            Assert.True(virtualWmi.SetThermalControlMode((int)ThermalProfileModeEnum.PowerSaving));
            // The setting holds the mode name as a string.
            Assert.Equal("Cool", ThermalProfileStorageDataHelper.ThermalMode);
            Assert.Equal((int)ThermalProfileModeEnum.Cool, virtualWmi.GetThermalControlMode());

            Assert.True(virtualWmi.SetCoolSenseMode(true));
            // CoolSense reads back as the CsOn and CsOff constants.
            Assert.Equal(WmiConstants.CsOn, virtualWmi.GetCoolSenseMode());
            Assert.True(virtualWmi.SetCoolSenseMode(false));
            Assert.Equal(WmiConstants.CsOff, virtualWmi.GetCoolSenseMode());
        }

        [Fact]
        public void StoredThermalSettingsAreRecoveredToFirmware()
        {
            ThermalProfileStorageDataHelper.ThermalMode = "Cool";
            ThermalProfileStorageDataHelper.CoolSenseSwitch = true;
            // With false, both the stored thermal mode and the CoolSense switch are written to the
            // firmware.
            ThermalProfileLocalSettingRecoveryHelper.RecoverySettings(false);
            Assert.Equal(WmiConstants.TcCool, _wmi.GetThermalControlMode());
            Assert.Equal(WmiConstants.CsOn, _wmi.GetCoolSenseMode());

            // CoolSense ignored: only the thermal profile is written.
            ThermalProfileStorageDataHelper.ThermalMode = "Performance";
            ThermalProfileStorageDataHelper.CoolSenseSwitch = false;
            ThermalProfileLocalSettingRecoveryHelper.RecoverySettings(true);
            Assert.Equal(WmiConstants.TcPerformance, _wmi.GetThermalControlMode());
            // CoolSense is still on from the step above, although the stored switch is now false.
            Assert.Equal(WmiConstants.CsOn, _wmi.GetCoolSenseMode());

            // Turning CoolSense off first lets the next calls show that the default turns it back
            // on.
            _wmi.SetCoolSenseMode(false);
            ThermalProfileLocalSettingRecoveryHelper.SetDefaultThermalProfile();
            ThermalProfileLocalSettingRecoveryHelper.SetDefaultCoolSenseOn();
            // The default profile is written to the firmware and also stored as "Recommended".
            Assert.Equal(WmiConstants.TcRecommended, _wmi.GetThermalControlMode());
            Assert.Equal("Recommended", ThermalProfileStorageDataHelper.ThermalMode);
            Assert.Equal(WmiConstants.CsOn, _wmi.GetCoolSenseMode());
            // Setting CoolSense on by default also sets the ForceCoolSenseOn flag.
            Assert.True(ThermalProfileStorageDataHelper.ForceCoolSenseOn);
        }
    }
}
