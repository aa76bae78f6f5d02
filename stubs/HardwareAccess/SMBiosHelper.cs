// Stand-in for Hp.Bridge.Client.SDKs.SmbiosSDK.SMBiosHelper, the hardware-access client's SMBIOS
// reader: each string that host.json's "smbios" section lists for a structure type, as bytes.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Stubs;

namespace Hp.Bridge.Client.SDKs.SmbiosSDK
{
    public static class SMBiosHelper
    {
        public static Task<List<byte[]>> ReadType(int type)
        {
            var strings = HostFolder.Get(HostFolder.Get(HostFolder.Machine(), "smbios"), type.ToString()) as JArray;
            return Task.FromResult((strings ?? new JArray()).Select(item => Encoding.ASCII.GetBytes((string)item)).ToList());
        }

        public static void CloseRPCConnection()
        {
        }
    }
}
