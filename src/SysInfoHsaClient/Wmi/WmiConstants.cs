/*
 * Holds the command numbers, return codes, JSON field names, data sizes and mode values used with
 * the firmware WMI calls, grouped by command.
 */
namespace MIRIVO.Cross.CommonLib.SysInfoHsaClient.Wmi
{
    public class WmiConstants
    {
        public const int CommandRead = 0x01;
        public const int CommandWrite = 0x02;

        /// <summary>
        /// ReturnCodeSuccess is what VirtualWmiFunctions.BiosWmiCmd_Set returns.
        /// </summary>
        public const int ReturnCodeSuccess = 0;
        public const int ReturnCodeInvalidCommandType = 4;

        public const string ReturnDataJsonName = "returnData";
        public const string ReturnCodeJsonName = "returnCode";

        //command 0x4c
        public const int ThermalControlCommand = 0x4c;
        /// <summary>
        /// Thermal control data is 4 bytes long. The mode values TcPerformance to TcQuiet run from
        /// 0 to 3, and RecoverySettings looks them up by stored profile name.
        /// </summary>
        public const int ThermalControlDataSize = 4;
        public const int TcPerformance = 0;
        public const int TcRecommended = 1;
        public const int TcCool = 2;
        public const int TcQuiet = 3;

        /// <summary>
        /// VirtualWmiFunctions.GetCoolSenseMode returns this when the system reports itself
        /// fanless.
        /// </summary>
        public const int HsaError = -1;

        public const int TcSettingByte = 0;

        //command 0x2c
        public const int CoolSenseCommand = 0x2c;
        public const int CoolSenseDataSize = 4;//each byte
        public const int CsNormal = 0;
        public const int CsCooler = 1;
        public const int CsQuieter = 2;
        public const int CsStatusByte = 0;
        public const int CsMobileModeByte = 1;
        public const int CsDesktopModeByte = 2;
        public const int CsAccelerometerFlag = 0x01;
        /// <summary>
        /// GetCoolSenseMode returns CsOn or CsOff according to the stored CoolSense switch.
        /// </summary>
        public const int CsOn = 1;
        public const int CsOff = 0;
        public const int CsError = -1;

        //command 0x10
        public const int ReadBornOnDateCommand = 0x10;
        public const int BornOnDateDataSize = 128;
    }
}
