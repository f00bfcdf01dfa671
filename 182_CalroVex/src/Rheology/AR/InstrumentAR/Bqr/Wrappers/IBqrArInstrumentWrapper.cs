namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Wrappers
{
    /// <summary>
    /// The AR instrument as the BQR side sees it; see <see cref="BqrArInstrumentWrapper"/>.
    /// </summary>
    public interface IBqrArInstrumentWrapper
    {
    }
}
