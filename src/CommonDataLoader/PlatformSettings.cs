namespace MIRIVO.Cross.CommonDataLoader
{
    /// <summary>
    /// Default PL1 of one performance mode for each processor type, from PowerControl/&lt;Platform&gt;.json.
    /// </summary>
    public class PlatformSettings
    {
        public int PL1DefaultValueI5 { get; set; }

        public int PL1DefaultValueI7 { get; set; }

        public int PL1DefaultValueI9 { get; set; }
    }
}
