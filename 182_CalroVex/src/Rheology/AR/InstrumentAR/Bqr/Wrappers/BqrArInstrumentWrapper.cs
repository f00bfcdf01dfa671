/*
 * Holds the ArInstrument given to its constructor in a read-only field; the class body shown
 * defines no other members.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Wrappers
{
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.InstrumentARComms;
    using ProcedureType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType;

    /// <summary>
    /// Defines the wrapper for <see cref="ArInstrument"/>
    /// </summary>
    public sealed class BqrArInstrumentWrapper : IBqrArInstrumentWrapper
    {
        private readonly ArInstrument _arInstrument;

        /// <summary>
        /// The instrument is stored as given; no null check is made here.
        /// </summary>
        public BqrArInstrumentWrapper(ArInstrument arInstrument)
        {
            _arInstrument = arInstrument;
        }
    }
}
