#region File Notes/ChangeList
//
// File description:
// Generated type class file for type WaitValueGap
//
#endregion
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using ArVariables = CalroVex.CommonComponents.InstrumentAR.ARVariableConstants;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    /// <summary>
    /// Supplies the gap as the value a fixed-target wait compares. RequestValue reads the gap and
    /// caches it, and CurrentValue returns the cached instrument gap.
    /// </summary>
    internal class WaitValueGap : WaitValueRequiredFixed
    {
        readonly ArInstrument _instrument;
        /// <summary>
        /// Starts as InvalidGap, so CurrentValue before the first RequestValue reports that value's
        /// InstrumentGap.
        /// </summary>
        GapValue _gapValue = GapValue.InvalidGap;

        public WaitValueGap(ArInstrument instrument, double requiredValue)
            : base(requiredValue)
        {
            _instrument = instrument;
        }
        /// <summary>
        /// Chains to the other constructor, then sets the tolerance.
        /// </summary>
        public WaitValueGap(ArInstrument instrument, double requiredValue, double tolerance)
            : this(instrument, requiredValue)
        {
            Tolerance = tolerance;
        }

        public override double CurrentValue
        {
            get { return _gapValue.InstrumentGap; }
        }

        public override ActualCommsError RequestValue()
        {
            CommsReply<GapValue> reply = _instrument.GapControlBackground.ReadGap();
            // The reply value is stored even when the reply carries a comms error, and the error
            // is returned to the caller.
            _gapValue = reply.Value;
            return reply.CommsError;
        }
    }
}
