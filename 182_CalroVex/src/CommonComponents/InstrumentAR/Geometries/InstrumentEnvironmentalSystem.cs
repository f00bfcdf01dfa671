namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// Instrument environmental system numbers a geometry's InstrumentEnvironmentalSystem is
    /// compared with (values of our own choosing, above the TemperatureSystem numbers so they
    /// never match one of those).
    /// </summary>
    public static class InstrumentEnvironmentalSystem
    {
        public const int HighTempOC = 100;
        public const int VaporPressureCell = 101;
        public const int SaturatedCell = 102;
    }

    /// <summary>
    /// Material numbers stored in GeometryWithMaterial.Material.
    /// </summary>
    public static class GeometryMaterialConstant
    {
        /// <summary>
        /// Stainless steel, the common plate material.
        /// </summary>
        public const int CommonMaterialSst = (int)GeometryArHelper.PlateMaterial.Steel;
    }
}
