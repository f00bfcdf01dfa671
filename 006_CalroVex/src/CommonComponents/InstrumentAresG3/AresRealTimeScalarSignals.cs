/*
 * Supplies the ARES G3 list of real-time signals. The grid label carries no count, scalar
 * inclusion is decided by AresG3LiveSignalDisplay, and GetOverridenName always returns null, so no
 * name is overridden. OnGeometryChanged forces the base class to refresh its data.
 */
namespace CalroVex.CommonComponents.InstrumentAresG3
{
    using System;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAres;
    using CalroVex.CommonComponents.RheologyGeneral;
    using Resources = Rheology.ARES.InstrumentAresG3.Properties.Resources;

    internal class AresRealTimeScalarSignals : RealTimeScalarSignals
    {
        public AresRealTimeScalarSignals(AresG3Instrument instrument)
            : base(instrument)
        {
        }

        /// <summary>
        /// To be called during geometry transactions.
        /// </summary>
        public void OnGeometryChanged()
        {
	        ForceDataUpdate();
        }

        protected override string GetOverridenName(Guid scalarId)
        {
            string result = null;
            return result;
        }

        protected override void MakeGridLabel()
        {
            GridLabel = SignalViewHelper.MakeGridLabelNoCount();
        }

        protected override bool DoIncludeScalar(Scalar scalar)
        {
            return AresG3LiveSignalDisplay.IncludeScalarInSignalsGrid(scalar);
        }
    }
}
