// Calls a handful of the library's jobs against the machine that the host folder describes
// (MIRIVO_HOST, see README). It accepts no EULA and gives no analytics consent.
using System;
using MIRIVO.Cross.CommonLib;
using MIRIVO.Cross.CommonLib.AppData;
using MIRIVO.Cross.CommonLib.Device;
using MIRIVO.Cross.CommonLib.Notification;
using MIRIVO.Cross.CommonLib.SysInfoHsaClient.Wmi;

// One WmiFunctions instance serves every thermal, CoolSense, fanless, born-on date and build id
// query further down.
var wmi = new WmiFunctions();
// The platform comes from the board id and then feeds both the system control feature lookup and
// the camera model lookup that follow.
var platform = GetPlatformHelper.SsidToPlatform(GetDeviceFeatureHelper.Ssid);
Console.WriteLine($"Board id {GetDeviceFeatureHelper.Ssid}: platform {platform}, product {GetDeviceFeatureHelper.ProductName}");
Console.WriteLine($"System control feature: {SystemControlFeatureIndentifier.GetSupportFeature(platform)}");
Console.WriteLine($"Camera model: {PlatformToCameraModelHelper.GetCameraModelType(platform)}");
Console.WriteLine($"Feature byte: {GetDeviceFeatureHelper.FeatureByte}");
// Checks four features, each for support and for whether it must have the EULA applied.
foreach (var feature in new[] { FeatureName.PowerControlUi, FeatureName.NetworkBooster, FeatureName.SmartCamera, FeatureName.SystemControl })
{
    Console.WriteLine($"  {feature}: supported {GetDeviceFeatureHelper.IsFeatureSupport(feature)}, needs EULA {GetDeviceFeatureHelper.IsMustAppliedEula(feature)}");
}

var os = GetOsVersionHelper.GetCurrentOsVersionByOsVersionInfo();
Console.WriteLine($"OS {os.Major}.{os.Minor}.{os.Build}.{os.Revision}");
Console.WriteLine($"CPU model {HardwareInfo.CpuModel}; GPUs: {string.Join(", ", HardwareInfo.GpuModels)}");
Console.WriteLine($"Thermal control mode {wmi.GetThermalControlMode()}, CoolSense {wmi.GetCoolSenseMode()}, fanless {wmi.IsFanlessSystem()}");
Console.WriteLine($"Born on {wmi.GetBornOnDate()}, build id {wmi.GetSoftwareBuildId()}");
Console.WriteLine($"Default PL1 {PerformanceControlStorageDataHelper.StorageInfo.Default.PL1}");
Console.WriteLine($"VBS running {VirtualizationBasedSecurityHelper.GetVbsStatus()}, HVCI running {VirtualizationBasedSecurityHelper.GetHVCIStatus()}");
// Only reads the stored EULA state; nothing in this program sets it.
Console.WriteLine($"EULA accepted: {EulaStorageDataHelper.EulaApply}");
// Ends the run with a debug notification, after all the reads above.
ToastNotificationHelper.CreateAndShowDebugNotification("example", "Hello from the example", "Example");
