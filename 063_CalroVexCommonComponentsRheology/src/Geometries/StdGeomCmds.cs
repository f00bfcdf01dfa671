namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    /// <summary>
    /// Names of the standard geometry menu commands (the ribbon items' tags).
    /// </summary>
    public static class StdGeomCmds
    {
        /// <summary>The geometry chunk of the ribbon.</summary>
        public const string GeometryChunk = "GeometryChunk";
    }
}
