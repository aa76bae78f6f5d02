namespace MIRIVO.Cross.PerformanceControl
{
    /// <summary>
    /// The order matters: the entries of PowerControl/&lt;Platform&gt;.json are indexed by these values.
    /// </summary>
    public enum PerformanceMode
    {
        Default,
        Performance,
        Cool,
        Quiet
    }
}
