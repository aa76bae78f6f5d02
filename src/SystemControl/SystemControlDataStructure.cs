namespace MIRIVO.Cross.SystemControl
{
    /// <summary>
    /// Stored system control settings. The constructor parameter matches the property by name,
    /// so stored JSON reads back through it.
    /// </summary>
    public class SystemControlDataStructure
    {
        public SystemControlDataStructure(bool isPartialDisplyOn)
        {
            IsPartialDisplyOn = isPartialDisplyOn;
        }

        public bool IsPartialDisplyOn { get; set; }
    }
}
