/*
 * Event arguments with no payload; the constructor passes only a fixed code to the base.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public class ResultsZoneNewInstrumentEventsMatrixEventArgs : SingleEventArgs
    {
        public ResultsZoneNewInstrumentEventsMatrixEventArgs() : base(0) { }
    }
}
