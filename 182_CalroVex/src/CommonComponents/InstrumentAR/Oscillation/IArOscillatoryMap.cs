namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// The oscillatory map of an AR instrument, as the options and steps see it.
    /// </summary>
    public interface IArOscillatoryMap
    {
    }
}
