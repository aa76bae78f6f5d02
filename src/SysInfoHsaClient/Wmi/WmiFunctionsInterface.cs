/*
 * Declares the contract for WMI access: reading class properties with an optional filter, getting
 * and setting thermal and cool-sense modes, querying system facts, and sending raw BIOS WMI
 * commands. The thermal profile values are defined alongside it.
 */
using JObject = Newtonsoft.Json.Linq.JObject;
using JArray = Newtonsoft.Json.Linq.JArray;
using System.Threading.Tasks;

namespace MIRIVO.Cross.CommonLib.SysInfoHsaClient.Wmi
{
    public interface IWmiFunctionsInterface
    {
        string GetWmiPropertyValue(string classname, string propertyname, string filter = null);
        JArray GetWmiPropertyMultiValue(string classname, string propertyname, string filter = null);
        int GetThermalControlMode();
        bool SetThermalControlMode(int mode);
        int GetCoolSenseMode();
        bool SetCoolSenseMode(bool mode);
        bool IsFanlessSystem();
        bool IsDiscreteGraphicsSupport();
        string GetBornOnDate();
        string GetSoftwareBuildId();
        /// <summary>
        /// Returns a nullable bool, so callers must handle null as well as true and false.
        /// </summary>
        bool? InstalledFusionVerGreaterThanRequiredVer(string mustAboveVersion);
        Task<byte[]> BiosWmiCmd_Get(int command, int commandType, byte[] inputData, int inputDataSize, int returnDataSize);
        Task<int> BiosWmiCmd_Set(int command, int commandType, byte[] inputData);
    }

    /// <summary>
    /// Performance is 0, then Recommended 1, Cool 2, Quiet 3 and PowerSaving 4.
    /// </summary>
    public enum ThermalProfileModeEnum
    {
        Performance = 0,
        Recommended,
        Cool,
        Quiet,
        PowerSaving
    }
}
