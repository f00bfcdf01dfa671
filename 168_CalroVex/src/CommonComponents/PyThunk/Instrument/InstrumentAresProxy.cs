namespace CalroVex.CommonComponents.PyThunk.Instrument
{
    /// <summary>
    /// Script proxy for the ARES, RSA and DTA rheology instruments; everything comes from the
    /// rheology base class.
    /// </summary>
    public class InstrumentAresProxy : InstrumentRheoProxy
    {
        public InstrumentAresProxy( CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument instr ) : base( instr )
        {

        }
    }
}
