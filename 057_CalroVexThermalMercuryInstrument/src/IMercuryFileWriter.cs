namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Writes files to the instrument.
    /// </summary>
    public interface IMercuryFileWriter
    {
    }
}
