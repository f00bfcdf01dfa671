/*
 * Adds nothing to InstrumentRheoProxy; the factory sends the AR, DHR and HR types here.
 */
namespace CalroVex.CommonComponents.PyThunk.Instrument
{
    public class InstrumentDHRProxy : InstrumentRheoProxy
    {
        public InstrumentDHRProxy( CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument instr ) : base( instr )
        {

        }
    }
}
