/*
 * This part of the AresG3 results calculator returns recovery stress and recovery strain as
 * calculated scalars and resets zone scalar values whenever the zone scalars change.
 */
using System;

using Scalar = CalroVex.CommonComponents.General.Scalar;

using ResultsMatrix = CalroVex.CommonComponents.ResultsHandler.ResultsMatrix;
using FromReport = CalroVex.CommonComponents.ResultsHandler.FromExperiment;
using IInstrument = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument;
using IInstrumentPointData = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentPointData;
using RheologyVariableConstants = CalroVex.CommonComponents.RheologyGeneral.RheologyVariableConstants;

using CalroVex.CommonComponents.Analysis;


namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public partial class ResultsMatrixCalculatorAresG3 : CalroVex.CommonComponents.RheologyGeneral.ResultsMatrixCalculatorRheologyGeneral
    {
        /// <summary>
        /// The base handler runs first, then the zone scalar values are reset.
        /// </summary>
        protected override void OnZoneScalarsChanged(object sender, General.SingleEventArgs e)
        {
            base.OnZoneScalarsChanged(sender, e);
            ResetZoneScalarValues();
        }
        /// <summary>
        /// Only the two recovery ids are answered here, and the base method is not called. Any
        /// other id returns NaN.
        /// </summary>
        public override double GetCalculatedScalarValue(Guid scalarId)
        {
            double retval = double.NaN;

            if (scalarId == CommonComponents.General.ScalarIds.RecoveryStress)
            {
                retval = RecoveryStress;
            }
            else if (scalarId == CommonComponents.General.ScalarIds.RecoveryStrain)
            {
                retval = RecoveryStrain;
            }

            return retval;
        }
        // end GetCalculatedScalarValue

        protected override bool RecoveryScalarsPresent
        {
            // Reports recovery scalars as present for every instance of this calculator.
            get
            {
                return true;
            }
        }
    }
}
