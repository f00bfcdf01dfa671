namespace CalroVex.InstrumentMercuryTypesTga
{
    /// <summary>
    /// Versions of the stored calibration layout, compared with the instrument version passed to
    /// the binary readers and writers.
    /// </summary>
    public enum TriFileFormatVersion
    {
        V1 = 1,
    }
}
