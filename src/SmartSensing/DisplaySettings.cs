/*
 * Holds one stored partial display flag, false unless set.
 */
namespace MIRIVO.Cross.SmartSensing
{
    public class DisplaySettings
    {
        public bool IsPartialDisplyOn { get; set; }
    }
}
