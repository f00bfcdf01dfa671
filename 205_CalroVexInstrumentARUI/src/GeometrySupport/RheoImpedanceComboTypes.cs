namespace CalroVex.InstrumentARUI.GeometrySupport
{
    /// <summary>
    /// Material entries of the rheo-impedance parallel plate page's material combo box, by index.
    /// SS316L (first entry) is the fallback when the coding entry names no listed material.
    /// </summary>
    public enum MaterialType
    {
        SS316L = 0
    }

    /// <summary>
    /// Surface finish entries of the rheo-impedance parallel plate page's surface combo box, by
    /// index. Smooth (first entry) is the fallback when the coded surface is not specified.
    /// </summary>
    public enum SurfaceFinishType
    {
        Smooth = 0
    }
}
