namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    /// <summary>
    /// Types of ELF data rows in results file.
    /// </summary>
    public enum ELFFileType
    {
        /// <summary>
        /// The order determines the underlying values, so reordering changes the stored ids.
        /// </summary>
        OscType,
        FreqInsideOfTemp
    }
}
