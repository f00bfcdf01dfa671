using System;

using SuperN = CalroVex.CommonComponents.General.SuperN;
using ValueRange = CalroVex.CommonComponents.General.ValueRange;
using Scalar = CalroVex.CommonComponents.General.Scalar;
using SuperArray = CalroVex.CommonComponents.General.SuperArray;

using ResultsMatrix = CalroVex.CommonComponents.ResultsHandler.ResultsMatrix;
using FromReport = CalroVex.CommonComponents.ResultsHandler.FromExperiment;
using IProcedureStateData = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedureStateData;
using ProcTypeProvider = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcTypeProvider;
using IInstrument = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument;
using IInstrumentPointData = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentPointData;
using IInstrumentScalarData = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentScalarData;
using Config = CalroVex.CommonComponents.ResultsHandler.PointData.Config;
using RheologyVariableConstants = CalroVex.CommonComponents.RheologyGeneral.RheologyVariableConstants;
using ScalarFormers = CalroVex.CommonComponents.Analysis.ScalarFormers;
using BaseScalarFormer = CalroVex.CommonComponents.Analysis.BaseScalarFormer;
using ScalarFormerEqVal = CalroVex.CommonComponents.Analysis.ScalarFormerEqVal;

using CalroVex.CommonComponents.Analysis;

using IMultiZoneScalarFormers = CalroVex.CommonComponents.Analysis.IMultiZoneScalarFormers;
using ZoneScalars = CalroVex.CommonComponents.Analysis.ZoneScalars;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public partial class ResultsMatrixCalculatorAresG3 : CalroVex.CommonComponents.RheologyGeneral.ResultsMatrixCalculatorRheologyGeneral
    {
        /// <summary>
        /// Resets cached zone scalar values after the base handler runs, so recovery values are
        /// recalculated against the updated zones rather than read from stale results.
        /// </summary>
        protected override void OnZoneScalarsChanged(object sender, General.SingleEventArgs e)
        {
            base.OnZoneScalarsChanged(sender, e);
            ResetZoneScalarValues();
        }
        /// <summary>
        /// Returns NaN for any id other than recovery stress or recovery strain, so callers can
        /// tell "not computed here" apart from a real zero.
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
            get
            {
                return true;
            }
        }
    }
}
