// Stand-in for Windows.Security.ExchangeActiveSyncProvisioning.EasClientDeviceInformation (WinRT):
// the product name of host.json's "systemProductName".
namespace Windows.Security.ExchangeActiveSyncProvisioning
{
    public sealed class EasClientDeviceInformation
    {
        public string SystemProductName { get; } =
            (string)global::Stubs.HostFolder.Get(global::Stubs.HostFolder.Machine(), "systemProductName");
    }
}
