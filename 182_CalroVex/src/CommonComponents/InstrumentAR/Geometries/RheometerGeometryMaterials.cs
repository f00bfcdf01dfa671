namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// Geometry material numbers, by the names the OSP geometries use.
    /// </summary>
    internal static class RheometerGeometryMaterials
    {
        public const int Steel = (int)GeometryArHelper.PlateMaterial.Steel;
    }
}
