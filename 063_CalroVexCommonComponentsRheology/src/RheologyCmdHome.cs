namespace CalroVex.CommonComponents.RheologyGeneral
{
    /// <summary>
    /// Names of the rheology Home tab menu commands (the ribbon items' tags).
    /// </summary>
    public static class RheologyCmdHome
    {
        /// <summary>The procedure chunk of the Home tab.</summary>
        public const string HomeTabProcedureChunk = "HomeTabProcedureChunk";
    }
}
