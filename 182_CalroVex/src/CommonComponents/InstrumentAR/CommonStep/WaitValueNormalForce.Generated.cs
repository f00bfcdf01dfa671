#region File Notes/ChangeList
//
// File description:
// Generated type class file for type WaitValueNormalForce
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
    /// Supplies the normal force as the value a fixed-target wait compares. RequestValue reads it
    /// into a field that CurrentValue returns.
    /// </summary>
    internal class WaitValueNormalForce : WaitValueRequiredFixed
    {
        readonly ArInstrument _instrument;
        /// <summary>
        /// Zero until the first RequestValue call, and after that the last value read.
        /// </summary>
        double _normalForceValue;

        public WaitValueNormalForce(ArInstrument instrument, double requiredValue, double tolerance) :
            base(requiredValue)
        {
            _instrument = instrument;
            Tolerance = tolerance;
        }

        public override double CurrentValue
        {
            get { return _normalForceValue; }
        }

        public override ActualCommsError RequestValue()
        {
            // ReadNormalForce writes the field through the out parameter, and its comms error is
            // returned unchanged.
            return _instrument.ReadNormalForce(out _normalForceValue);
        }
    }
}
