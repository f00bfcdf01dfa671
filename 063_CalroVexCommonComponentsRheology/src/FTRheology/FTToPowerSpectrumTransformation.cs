/*
 * Builds a frequency spectrum from a transient step that was recorded as a single step ramp, for
 * Fourier-transform rheology results. It supplies two hooks to FTToOscillationTransformation.
 * CreateNewStep adds an empty ResultsTransformation zone and declares seven columns. AddData fills
 * those columns with one row per element, taken from the per-harmonic magnitude and phase arrays
 * held by the base class, and then sets a few scalars. Both hooks choose the stress column with
 * the inherited _isInterfacial flag, so the columns that are declared and the columns that are
 * written always match.
 */
using System.Windows.Forms;

using CalroVex.Common.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis;
using ResultsHandlerInstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral.Properties;

namespace CalroVex.CommonComponents.RheologyGeneral.FTRheology
{
    public class FTToPowerSpectrumTransformation : FTToOscillationTransformation, IResultsTransformation
    {
        #region Overridden properties
        protected override bool HarmonicsOnly { get { return false; } }

        protected override bool SummaryRequired { get { return false; } }
        #endregion

        public override string Type
        {
            get { return "FTToPowerSpectrumTransformation"; }
        }

        public override string FileNameModifier { get { return Resources.FileNameModifierFrequencySpectrum; } }
        public override string TransformationName { get { return Resources.TransformationNameFrequencySpectrum; } }

        /// <summary>
        /// A step is accepted only when the FT rheology option is present, CheckVariables passes,
        /// the step is transient and its RampType is 4. That is the same procedure type and ramp
        /// type that FTToTransientTransformation gives the zones it creates. The message from
        /// CheckVariables is discarded here.
        /// </summary>
        protected override bool CanTransform(IResultsFile results, int index)
        {
            bool retValue = false;

            string message;
            if (FTRheologyOption.Present && CheckVariables(results[index], out message) && ((results[index].ProcedureType == ResultsHandlerInstrumentGeneral.ProcedureType.Transient)) && (results[index].RampType == 4))
            {
                retValue = true;
            }
            return retValue;
        }

        protected override IResultsZone CreateNewStep(IResultsFile newResults, IResultsZone step)
        {
            // The new zone starts with no default variables, so the only columns on it are the
            // ones added below.
            IResultsZone newStep = newResults.AddZone(ResultsHandlerInstrumentGeneral.ProcedureType.ResultsTransformation, AddDefaultVariables.None, /*instrumentInputOffsets*/ false, /*usesMotorMomentData*/ false, /*hasAccumulatedStrain*/ false, /*hasAccumulatedTorque*/false);

            if (((IHasScalars)step).ScalarPool.ContainsScalar(RheologyScalarIds.ControlledVariableId))
            {
                // pick up the controlled variable id from the original steps. This makes it possible to base the scalar unit on the controlled variable.
                ((IHasScalars)newStep).ScalarPool[RheologyScalarIds.ControlledVariableId].SetValue(((IHasScalars)step).ScalarPool[RheologyScalarIds.ControlledVariableId].GetGuid());
            }

            newStep.Name = string.Format("{0} {1}", step.Name, FileNameModifier);
            newStep.Matrix.AddVariable(VariableConstants.Harmonic);
            // AddData picks the stress column with the same _isInterfacial test.
            newStep.Matrix.AddVariable(_isInterfacial ? RheologyVariableConstants.OscillatoryStressInterfacial : VariableConstants.OscillatoryStress);
            newStep.Matrix.AddVariable(VariableConstants.OscillatoryStrain);
            newStep.Matrix.AddVariable(RheologyVariableConstants.RawPhaseTorque);
            newStep.Matrix.AddVariable(RheologyVariableConstants.RawPhaseDisplacement);
            newStep.Matrix.AddVariable(VariableConstants.HarmonicIntensity);
            newStep.Matrix.AddVariable(RheologyVariableConstants.HarmonicPhase);

            return newStep;
        }

        protected override void AddData(IResultsZone newStep)
        {
            // Each element becomes one row, and the row index matches the array index in every
            // harmonic array.
            for (int i = 0; i < elementCount; i++)
            {
                newStep.Matrix.AddPoint();
                // The harmonic axis spreads the rows evenly from 0 to harmonics. For example,
                // elementCount 5 and harmonics 2 give rows at 0, 0.5, 1, 1.5 and 2.
                newStep.Matrix.SetValue(VariableConstants.Harmonic, i, (((double)i) / ((double)(elementCount - 1))) * harmonics, FromExperiment.Yes);
                newStep.Matrix.SetValue(_isInterfacial ? RheologyVariableConstants.OscillatoryStressInterfacial : VariableConstants.OscillatoryStress, i, stressMagnitudeHarmonic[i], FromExperiment.Yes);
                newStep.Matrix.SetValue(VariableConstants.OscillatoryStrain, i, strainMagnitudeHarmonic[i], FromExperiment.Yes);
                newStep.Matrix.SetValue(RheologyVariableConstants.RawPhaseTorque, i, stressPhaseHarmonic[i], FromExperiment.Yes);
                newStep.Matrix.SetValue(RheologyVariableConstants.RawPhaseDisplacement, i, strainPhaseHarmonic[i], FromExperiment.Yes);
                // The intensity and phase columns take the relative stress arrays, while the two
                // raw phase columns take the absolute stress and strain phase arrays.
                newStep.Matrix.SetValue(VariableConstants.HarmonicIntensity, i, stressRelativeMagnitudeHarmonic[i], FromExperiment.Yes);
                newStep.Matrix.SetValue(RheologyVariableConstants.HarmonicPhase, i, stressRelativePhaseHarmonic[i], FromExperiment.Yes);
            }

            ((IHasScalars)newStep).ScalarPool[ScalarIds.Temperature].SetValue(temperature);
            ((IHasScalars)newStep).ScalarPool[ScalarIds.AngularFrequency].SetValue(omega);
            ((IHasScalars)newStep).ScalarPool[RheologyScalarIds.FTInputStress].SetValue(inputStress);
            ((IHasScalars)newStep).ScalarPool[RheologyScalarIds.FTExperimentTime].SetValue(inputTime);

            // set so we know which variables to show in the UI (presets in file location)
            ((IHasScalars)newStep).ScalarPool[RheologyScalarIds.FTSuppressHarmonicVariablesInFundamental].SetValue(suppressHarmonicVariablesInFundamental);
            ((IHasScalars)newStep).ScalarPool[RheologyScalarIds.FTSuppressModulusVariablesInHarmonics].SetValue(suppressModulusVariablesInHarmonics);

        }

        /// <summary>
        /// A default-constructed view set is returned with no view type, unlike the XY plot that
        /// FTToTransientTransformation selects.
        /// </summary>
        public override ResultsDocDefaultViews DefaultViews
        {
            get { return new ResultsDocDefaultViews(); }
        }
    }
}
