// Stand-in for Windows.System.Profile.AnalyticsInfo (WinRT): the OS version as the packed decimal
// string of host.json's "deviceFamilyVersion".
namespace Windows.System.Profile
{
    public static class AnalyticsInfo
    {
        public static AnalyticsVersionInfo VersionInfo => new AnalyticsVersionInfo();
    }

    public sealed class AnalyticsVersionInfo
    {
        public string DeviceFamilyVersion =>
            (string)global::Stubs.HostFolder.Get(global::Stubs.HostFolder.Machine(), "deviceFamilyVersion");
    }
}
