/*
 * Exposes the instrument's control scalars as a ScalarPool.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentScalars
    {
        ScalarPool ControlScalars { get; }
    }
}
