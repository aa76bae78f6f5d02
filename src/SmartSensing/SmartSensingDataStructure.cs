namespace MIRIVO.Cross.SmartSensing
{
    /// <summary>
    /// Stored smart sensing settings; DisplaySettings is never null.
    /// </summary>
    public class SmartSensingDataStructure
    {
        public DisplaySettings DisplaySettings { get; set; } = new DisplaySettings();
    }
}
