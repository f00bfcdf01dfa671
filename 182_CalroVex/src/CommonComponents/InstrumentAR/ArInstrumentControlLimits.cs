using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.PyThunk;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// The control limits of an AR instrument, as listed by a control object for the common and
    /// advanced options.
    /// </summary>
    public class ArInstrumentControlLimits : InstrControlLimits
    {
        public ArInstrumentControlLimits(IInstrument instr)
            : base(instr)
        {
        }
    }
}
