/*
 * Turns discrete or continuous relaxation spectrum zones of a cloned results file into step zones
 * of shear stress against time. The time grid and strain come from the settings form via
 * CreateDataForTransformFromForm, or from a default result provider when no dialog is shown, and
 * Transform casts them to ToStressRelaxationTransformationData. For each spectrum it evaluates the
 * relaxation modulus at every grid time, multiplies by the strain and drops near-zero stresses.
 * The source zones are then deleted, so the returned file keeps only the new zones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.Common.Analysis;
using CalroVex.Common.Analysis.Transformations;
using CalroVex.Common.General;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.Analysis.Transformations
{
    /// <summary>
    /// A transformation that can apply a "stress relaxation" transform to a <see cref="IResultsFile"/>.
    /// </summary>
    /// <seealso cref="CalroVex.CommonComponents.Analysis.Transformations.ResultsTransformation" />
    public class ToStressRelaxationTransformation : ResultsTransformation
    {
        /// <inheritdoc />
        [Localizable(false)]
        public override string Type => "ToStressRelaxationTransformation";

        /// <inheritdoc />
        public override string FileNameModifier => Properties.Resources.FileNameModifierStressRelaxation;

        /// <inheritdoc />
        public override string TransformationName => Properties.Resources.TransformationNameStressRelaxation;

        /// <summary>
        /// Marks that a settings form exists; CreateForm builds it and
        /// CreateDataForTransformFromForm reads it back.
        /// </summary>
        protected override bool HasForm => true;

        /// <inheritdoc />
        protected override Form CreateForm() => new TransformToStressRelaxationForm();

        /// <inheritdoc />
        protected override bool CanTransform(IResultsFile results, int index)
        {
            // Discrete and continuous relaxation spectra both qualify; each has its own branch in
            // Transform.
            bool result = results[index].ProcedureType == InstrumentGeneral.ProcedureType.RelaxationSpectrum
                          || results[index].ProcedureType == InstrumentGeneral.ProcedureType.ContinuousRelaxationSpectrum;
            return result;
        }

        /// <inheritdoc />
        protected override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, TransformationDataBase transformationData)
        {
            CheckParameter.ForNull(results, null);

            var transformedFiles = new List<IResultsFile>();

            // Direct cast: data of another type throws InvalidCastException, and null data fails
            // at the first property read.
            var transformToStressRelaxationTransformationData = (ToStressRelaxationTransformationData)transformationData;

            double relaxationStartTime = transformToStressRelaxationTransformationData.StartValue;
            double relaxationEndTime = transformToStressRelaxationTransformationData.EndValue;
            int relaxationPointCount = transformToStressRelaxationTransformationData.NumberOfPoints;
            bool isLogarithmic = transformToStressRelaxationTransformationData.IsLog;
            double chosenStrain = transformToStressRelaxationTransformationData.Strain;

            var resultsFile = results.Clone() as IResultsFile;
            transformedFiles.Add(resultsFile);

            #region Gather indexes to transform

            // With no indices given, every zone passing CanTransform is used; a supplied list
            // skips that check.
            if (stepIndices == null)
            {
                stepIndices = new List<int>();
                for (int i = 0; i < resultsFile.Count; i++)
                {
                    if (CanTransform(resultsFile, i))
                    {
                        stepIndices.Add(i);
                    }
                }
            }
            #endregion

            // Taken before new zones are added; the final loop deletes the indices below it.
            int originalCount = resultsFile.Count;
            foreach (int stepIndex in stepIndices)
            {
                IResultsZone step = resultsFile[stepIndex];

                if (LimitsActive)
                {
                    ApplyLimits(step);
                }

                var procedureType = step.ProcedureType;

                // A missing IsLinear scalar counts as false; the flag picks which equivalent shear
                // stress and strain variables the zone receives.
                var isLinear = step.ScalarPool.MainBucket.Contains(ScalarIds.IsLinear) && step.ScalarPool[ScalarIds.IsLinear].GetBool();
                var resultsZone = resultsFile.AddZone(InstrumentGeneral.ProcedureType.Step, ResultsFile.AddDefaultVariables.No, false, false, false, false);
                resultsZone.Name = string.Format("{0} {1}", step.Name, FileNameModifier);
                resultsZone.RampType = 2;
                resultsZone.UseGenericCalculator = true;
                resultsZone.Matrix.AddVariable(VariableConstants.Temperature);
                resultsZone.Matrix.AddVariable(VariableConstants.TimeSeconds);
                var shearStressGuid = VariablesManager.Instance.GetEquivalent(VariableConstants.ShearStress, isLinear);
                resultsZone.Matrix.AddVariable(shearStressGuid);
                var strainGuid = VariablesManager.Instance.GetEquivalent(VariableConstants.Strain, isLinear);
                resultsZone.Matrix.AddVariable(strainGuid);
                resultsZone.Matrix.AddAvailableCalculatedVariables();

                // At least two points keep the step divisor nonzero, and a start or end below
                // 1e-35 becomes 1.0 so Log10 stays defined; this also turns a linear start of 0
                // into 1.
                if (relaxationPointCount < 2)
                    relaxationPointCount = 2;

                if (relaxationStartTime < 1.0E-35)
                    relaxationStartTime = 1.0;

                if (relaxationEndTime < 1.0E-35)
                    relaxationEndTime = 1.0;

                double time;
                double timeStep;
                // Logarithmic grids step evenly in log10 time: start 0.01, end 100 and 5 points
                // give a step of 1 and times 0.01, 0.1, 1, 10, 100.
                if (isLogarithmic)
                {
                    time = Math.Log10(relaxationStartTime);
                    timeStep = (Math.Log10(relaxationEndTime) - time) / (relaxationPointCount - 1);
                }
                else
                {
                    time = relaxationStartTime;
                    timeStep = (relaxationEndTime - time) / (relaxationPointCount - 1);
                }

                var timeId = VariableConstants.TimeSeconds;
                double temperature = step.ScalarPool[ScalarIds.Temperature].GetDouble();
                var pointCount = step.Matrix.PointCount;
                for (int i = 0; i < relaxationPointCount; i++)
                {
                    resultsZone.Matrix.AddPoint();
                    resultsZone.Matrix.SetValue(timeId, i, isLogarithmic ? Math.Pow(10.0, time) : time, FromExperiment.Yes);
                    // Times are built by repeated addition, so the last can differ slightly from
                    // the end value through rounding.
                    time += timeStep;

                    //Accessing the matrices in <see cref="IResultsZone"/> is very time consuming due to the change tracking.
                    //Therefore we place the loop over the time generated numbers on the outside and loop over the
                    //relaxation times within to compute the stress-relaxation.
                    double stressRelaxation = 0.0;
                    // The time is read back from the matrix, so the modulus uses the stored value.
                    double currentTime = resultsZone.Matrix.GetDouble(timeId, i);
                    if (procedureType == InstrumentGeneral.ProcedureType.RelaxationSpectrum)
                    {
                        for (int j = 0; j < pointCount; j++)
                        {
                            double relaxationG = step.Matrix.GetDouble(VariableConstants.RelaxationG, j);
                            double relaxationTime = step.Matrix.GetDouble(VariableConstants.RelaxationTime, j);
                            // Discrete modulus G(t) = Ge + Σ G_i·exp(−t/tau_i); capping the
                            // exponent at −50 keeps each term at least G_i·e^−50 at very late
                            // times.
                            double diffConstant = -currentTime / relaxationTime;
                            if (diffConstant < -50.0)
                                diffConstant = -50.0;

                            stressRelaxation += relaxationG * Math.Exp(diffConstant);
                        }
                        stressRelaxation += step.ScalarPool[ScalarIds.Ge].GetDouble();
                    }
                    else if (procedureType == InstrumentGeneral.ProcedureType.ContinuousRelaxationSpectrum)
                    {
                        // Continuous modulus G(t) = Ge + ln(tau_1/tau_0)·Σ H_j·exp(−t/tau_j),
                        // using the spacing of the first two times for every point; index 1 is
                        // read, so the spectrum needs at least two points, and here the exponent
                        // is not capped.
                        var logFactor = Math.Log(step.Matrix.GetDouble(VariableConstants.RelaxationTime, 1)
                                               / step.Matrix.GetDouble(VariableConstants.RelaxationTime, 0));
                        for (int j = 0; j < pointCount; j++)
                        {
                            stressRelaxation += step.Matrix.GetDouble(VariableConstants.RelaxationH, j)
                                              * Math.Exp(-currentTime / step.Matrix.GetDouble(VariableConstants.RelaxationTime, j));
                        }
                        stressRelaxation = logFactor * stressRelaxation
                                         + step.ScalarPool[ScalarIds.Ge].GetDouble();
                    }

                    // Stress is modulus times the chosen strain; a zero strain gives zero stress
                    // everywhere, and the pruning loop then removes every point.
                    var shearStress = stressRelaxation * chosenStrain;
                    resultsZone.Matrix.SetValue(shearStressGuid, i, shearStress, FromExperiment.Yes);
                    resultsZone.Matrix.SetValue(strainGuid, i, chosenStrain, FromExperiment.Yes);
                    resultsZone.Matrix.SetValue(VariableConstants.Temperature, i, temperature, FromExperiment.Yes);
                }

                //Remove lines where the shear stress is less than 1e-10-ish
                //It happens sometimes when the RelaxationTimeStart of the
                //material fit is way different than the experiment timescale.
                for (int i = relaxationPointCount - 1; i >= 0; --i)
                {
                    double shearStressAtI = resultsZone.Matrix.GetDouble(shearStressGuid, i);
                    if (shearStressAtI < 1e-10)
                    {
                        resultsZone.Matrix.RemovePoint(i);
                    }
                }
            }

            // Highest index first, so each removal leaves the lower source zones in place.
            for (int i = originalCount - 1; i >= 0; --i)
            {
                resultsFile.RemoveZone(i);
            }
            // The log text is taken from the same data object that supplied the grid settings.
            AdditionalTextForResultsLog = transformToStressRelaxationTransformationData.AdditionalTextForResultsLog;

            return transformedFiles;
        }

        /// <summary>
        /// Copies the form's values into the data object in constructor order; a form of another
        /// type makes the cast throw.
        /// </summary>
        protected override TransformationDataBase CreateDataForTransformFromForm(Form form)
        {
            var transformToStressRelaxationForm = (TransformToStressRelaxationForm)form;
            return new ToStressRelaxationTransformationData(transformToStressRelaxationForm.AdditionalTextForResultsLog,
                transformToStressRelaxationForm.StartValue,
                transformToStressRelaxationForm.EndValue,
                transformToStressRelaxationForm.NumberOfPoints,
                transformToStressRelaxationForm.IsLog,
                transformToStressRelaxationForm.Strain);
        }

        /// <inheritdoc />
        protected override (DialogResult, TransformationDataBase) CreateNoShowDialogDataForTransform()
        {
            // With no dialog shown, the dialog result and settings come from the default result
            // provider found through the locator singleton; Transform later casts this data, so it
            // must be a ToStressRelaxationTransformationData.
            var (dialogResult, transformToStressRelaxationTransformationData) = CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_Analysis_ModalDialogDefaultResultProvider>().Analysis_CommonComponents_Analysis_Transformations_ToStressRelaxationTransformation_CreateNoShowDialogDataForTransform();
            return (dialogResult, transformToStressRelaxationTransformationData);
        }
    }
}
