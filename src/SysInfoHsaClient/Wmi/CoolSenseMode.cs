namespace MIRIVO.Cross.CommonLib.SysInfoHsaClient.Wmi
{
    /// <summary>
    /// CoolSense mode byte of command 0x2C, the same values as WmiConstants.CsOff and CsOn.
    /// </summary>
    public enum CoolSenseMode
    {
        Disable = 0,
        Enable = 1
    }
}
