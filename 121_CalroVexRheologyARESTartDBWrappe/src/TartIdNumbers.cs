namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    /// <summary>
    /// Page and zone objects the G3 real-time results and host pages use.
    /// Object ids of our own choosing, numbered on after the highest TocDef id.
    /// </summary>
    public static class TartIdNumbers
    {
        public const TocDef TocAppSetupPointData = (TocDef)31160;
        public const TocDef TocScopeProcPageG = (TocDef)31161;
        public const TocDef TocTiOperPageG = (TocDef)31162;
        public const TocDef TocTiServPageG = (TocDef)31163;
        public const TocDef TocTiZoneCGTo0 = (TocDef)31164;
        public const TocDef TocTiZonePointCnt = (TocDef)31165;
        public const TocDef TocTiZonePointIndG = (TocDef)31166;
    }
}
