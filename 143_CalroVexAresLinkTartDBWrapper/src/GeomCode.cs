namespace CalroVex.AresLink.TartDBWrapper
{
    /// <summary>
    /// Geometry modes of the native geometry constant calculation that take the torsion membrane
    /// clamp (DMA ks/kt) path. Values of our own choosing, above every GeometryType value the
    /// callers pass as a mode.
    /// </summary>
    public enum GeomCode
    {
        TORSION_MEMB_CLAMP_SAMPLE = 1000,
        TORSION_MEMB_CLAMP_SWELL_SAMPLE = 1001,
    }
}
