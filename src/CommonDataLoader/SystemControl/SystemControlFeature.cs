namespace MIRIVO.Cross.CommonDataLoader.SystemControl
{
    /// <summary>
    /// System control feature sets, as named in SystemControlFeatureList.json.
    /// </summary>
    public enum SystemControlFeature
    {
        PortableWorkstationFeature,
        GameOnlyFeature,
        GameOnlyHalfModeFeature,
        UcmGenericFeature,
        Combination1,
        Combination2
    }
}
