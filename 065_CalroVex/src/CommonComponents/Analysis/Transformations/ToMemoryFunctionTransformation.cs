/*
 * Converts relaxation-spectrum zones into memory-function zones sampled on a time grid. The
 * parameters come either from TransformToMemoryFunctionForm, packed by
 * CreateDataForTransformFromForm, or from the default-result provider, and Transform casts them
 * back to ToMemoryFunctionTransformationData. Transform clones the source file and appends one new
 * zone per selected zone. It fills each new zone point by point, using a discrete sum or an
 * integral over the continuous spectrum, and copies the temperature and the linear flag. Finally
 * it deletes the clone's original zones, so only the new zones remain.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Analysis.Properties;

using CalroVex.Common.Analysis;
using CalroVex.Common.Analysis.Transformations;

namespace CalroVex.CommonComponents.Analysis.Transformations
{
    //--------------------------------------------------------------------------------
    /// <summary>
    /// Class to transform results to diverse things.
    /// </summary>
    //--------------------------------------------------------------------------------
    public class ToMemoryFunctionTransformation : ResultsTransformation
    {
        //--------------------------------------------------------------------------------
        /// <summary>
        /// Type.
        /// </summary>
        //--------------------------------------------------------------------------------
        [System.ComponentModel.LocalizableAttribute(false)]
        public override string Type
        {
            get { return "ToMemoryFunctionTransformation"; }
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// FileNameModifier.
        /// </summary>
        //--------------------------------------------------------------------------------
        public override string FileNameModifier
        {
            get { return Resources.FileNameModifierMemoryFunction; }
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// TransformationName.
        /// </summary>
        //--------------------------------------------------------------------------------
        public override string TransformationName
        {
            get { return Resources.TransformationNameMemoryFunction; }
        }

        protected override bool HasForm
        {
            get
            {
                return true;
            }
        }

        protected override System.Windows.Forms.Form CreateForm()
        {
            return new TransformToMemoryFunctionForm();
        }

        protected override bool CanTransform(IResultsFile results, int index)
        {
            // Only discrete and continuous relaxation spectra qualify; the index is the zone's
            // position inside the file.
            bool procedureTypesMatch =
                results[index].ProcedureType == ProcedureType.RelaxationSpectrum ||
                results[index].ProcedureType == ProcedureType.ContinuousRelaxationSpectrum;
            return procedureTypesMatch;
        }

        protected override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, TransformationDataBase transformationData)
        {
            CheckParameter.ForNull(results);
            List<IResultsFile> returnFiles = new List<IResultsFile>();

            ToMemoryFunctionTransformationData data = (ToMemoryFunctionTransformationData)transformationData;
            double startValue = data.StartValue;
            double endValue = data.EndValue;
            int numberOfPoints = data.NumberOfPoints;
            bool isLog = data.IsLog;
            int integrationSteps = data.IntegrationSteps;

            // All work happens on the clone, so the source file and its zones stay unchanged,
            // including by any limits applied below.
            IResultsFile newResultsFile = results.Clone() as IResultsFile;
            returnFiles.Add(newResultsFile);

            // With no steps given, every zone holding a relaxation spectrum is
            // transformed.
            if (stepIndices == null)
            {
                stepIndices = new List<int>();
                for (int i = 0; i < newResultsFile.Count; i++)
                {
                    if (CanTransform(newResultsFile, i))
                    {
                        stepIndices.Add(i);
                    }
                }
            }

            // This count is captured before any zone is added, so the closing loop removes exactly
            // the zones the clone started with and keeps the appended memory-function zones.
            int zoneCount = newResultsFile.Count;

            // Do the analysis for all selected zones
            foreach (int stepIndex in stepIndices)
            {
                // Given indices are not filtered by CanTransform. A zone of another type matches
                // neither branch below and gets a memory function of 0 at each point.
                IResultsZone oldResultsZone = newResultsFile[stepIndex];
                if (this.LimitsActive)
                {
                    // Limits are applied to the clone's zone before its points are read.
                    this.ApplyLimits(oldResultsZone);
                }

                ProcedureType procedureTypeOfZone = oldResultsZone.ProcedureType;

                // Add empty output zone
                IResultsZone newResultsZone = newResultsFile.AddZone(ProcedureType.MemoryFunction, ResultsFile.AddDefaultVariables.No, false, false, false, false);
                // Set Name
                newResultsZone.Name = string.Format("{0} {1}", oldResultsZone.Name, this.FileNameModifier);
                newResultsZone.UseGenericCalculator = true;
                // The zone is created without default variables, so its variables are added here
                // before any point is written.
                newResultsZone.Matrix.AddStandardFundamentalVariables();
                newResultsZone.Matrix.AddExtendedFundamentalVariables();
                newResultsZone.Matrix.AddAvailableCalculatedVariables();

                // The clamps change the shared locals, so they carry over to later zones. At least
                // two points keep the divisor numberOfPoints - 1 above zero.
                if (numberOfPoints < 2) numberOfPoints = 2;
                // Start and end values below 1e-35, including zero and negatives, become 1, so
                // Log10 stays finite in logarithmic mode.
                if (startValue < 0.00000000000000000000000000000000001) startValue = 1;
                if (endValue < 0.00000000000000000000000000000000001) endValue = 1;
                double value;
                double delta;
                // Log example: start 0.01, end 100 and 5 points give value -2 and delta 1, so the
                // times are 0.01, 0.1, 1, 10, 100. Linear example: start 1, end 9 and 5 points
                // give delta 2, so the times are 1, 3, 5, 7, 9.
                if (isLog)
                {
                    value = System.Math.Log10(startValue);
                    delta = (System.Math.Log10(endValue) - value) / (numberOfPoints - 1);
                }
                else
                {
                    value = startValue;
                    delta = (endValue - value) / (numberOfPoints - 1);
                }

                // take over temperature
                System.Guid vID = VariableConstants.TimeLapse;
                // Temperature is read from the source zone once and written to the new zone after
                // all points are filled.
                double temperature = oldResultsZone.ScalarPool[ScalarIds.Temperature].GetDouble();
                int pointCount = oldResultsZone.Matrix.PointCount;
                // The first and last relaxation times set the overall log range used for
                // integration in continuous spectra.
                double firstTime = oldResultsZone.Matrix.GetDouble(VariableConstants.RelaxationTime, 0);
                // Reading index pointCount - 1 requires the source zone to hold at least one
                // point.
                double lastTime = oldResultsZone.Matrix.GetDouble(VariableConstants.RelaxationTime, pointCount - 1);

                for (int i = 0; i < numberOfPoints; i++)
                {
                    newResultsZone.Matrix.AddPoint();
                    // The grid value is stored as the time, raised back from log10 in log mode,
                    // and only then advanced, so point i uses start plus i times delta.
                    newResultsZone.Matrix.SetValue(vID, i, isLog ? System.Math.Pow(10, value) : value, FromExperiment.Yes);
                    value += delta;

                    double memoryFunction = 0;
                    // The time is read back from the matrix, so the sum uses the value as stored.
                    double vIDValue = newResultsZone.Matrix.GetDouble(vID, i);
                    // Calc actual point
                    if (procedureTypeOfZone == ProcedureType.RelaxationSpectrum)
                    {
                        // Discrete sum over the spectrum: each mode adds G times exp(-t/tau),
                        // divided by tau.
                        for (int relaxationIndex = 0; relaxationIndex < pointCount; relaxationIndex++)
                        {
                            double relaxationG = oldResultsZone.Matrix.GetDouble(VariableConstants.RelaxationG, relaxationIndex);
                            double relaxationTime = oldResultsZone.Matrix.GetDouble(VariableConstants.RelaxationTime, relaxationIndex);
                            double exponentiation = -vIDValue / relaxationTime;
                            // The exponent is clamped at -50, so each term keeps at least exp(-50)
                            // times G over tau instead of underflowing to zero.
                            if (exponentiation < -50) exponentiation = -50;
                            memoryFunction += relaxationG * System.Math.Exp(exponentiation) / relaxationTime;
                        }
                    }
                    else if (procedureTypeOfZone == ProcedureType.ContinuousRelaxationSpectrum)
                    {
                        // Each pair of neighbouring relaxation times bounds one interval, so the
                        // loop stops one short of pointCount.
                        for (int relaxationIndex = 0; relaxationIndex < pointCount - 1; relaxationIndex++)
                        {
                            // do integration in integrationSteps steps
                            // 1) determine step size
                            double integrationDeltaInLogValues = (System.Math.Log10(lastTime) - System.Math.Log10(firstTime)) / integrationSteps;
                            // 2) calc timelapse range
                            double relaxationTime = oldResultsZone.Matrix.GetDouble(VariableConstants.RelaxationTime, relaxationIndex);
                            double relaxationTimeNext = oldResultsZone.Matrix.GetDouble(VariableConstants.RelaxationTime, relaxationIndex + 1);
                            // 3) set steps
                            int localIntegrationSteps = (int)((System.Math.Log10(relaxationTimeNext) - System.Math.Log10(relaxationTime)) / integrationDeltaInLogValues);
                            if (localIntegrationSteps < 1) localIntegrationSteps = 1;
                            // The width is recomputed so the local steps span the interval exactly
                            // in log10.
                            integrationDeltaInLogValues = (System.Math.Log10(relaxationTimeNext) - System.Math.Log10(relaxationTime)) / localIntegrationSteps;
                            // 4) set integration
                            double relaxationH = oldResultsZone.Matrix.GetDouble(VariableConstants.RelaxationH, relaxationIndex);
                            double relaxationHNext = oldResultsZone.Matrix.GetDouble(VariableConstants.RelaxationH, relaxationIndex + 1);
                            for (int integrationIndex = 0; integrationIndex < localIntegrationSteps; integrationIndex++)
                            {
                                // Sample times are spaced evenly in log10, starting from the
                                // interval's lower time.
                                double relaxationTimeIntegrated = System.Math.Pow(10, System.Math.Log10(relaxationTime) + integrationIndex * integrationDeltaInLogValues);
                                // H is interpolated linearly in tau, not in log tau, between the
                                // two tabulated values.
                                double relaxationGIntegrated = relaxationH + (relaxationTimeIntegrated - relaxationTime) * (relaxationHNext - relaxationH) / (relaxationTimeNext - relaxationTime);
                                double exponentiation = -vIDValue / relaxationTimeIntegrated;
                                if (exponentiation < -50) exponentiation = -50;
                                double integrationPart = relaxationGIntegrated * System.Math.Exp(exponentiation) / relaxationTimeIntegrated;
                                // The second trapezoid end recomputes the exponent at the upper
                                // time.
                                relaxationTimeIntegrated = System.Math.Pow(10, System.Math.Log10(relaxationTime) + (integrationIndex + 1) * integrationDeltaInLogValues);
                                relaxationGIntegrated = relaxationH + (relaxationTimeIntegrated - relaxationTime) * (relaxationHNext - relaxationH) / (relaxationTimeNext - relaxationTime);
                                exponentiation = -vIDValue / relaxationTimeIntegrated;
                                if (exponentiation < -50) exponentiation = -50;
                                integrationPart += relaxationGIntegrated * System.Math.Exp(exponentiation) / relaxationTimeIntegrated;
                                // Trapezoid rule in log10 tau: the mean of the two end values
                                // times the log step.
                                memoryFunction += integrationPart * integrationDeltaInLogValues  / 2;
                            }
                        }
                    }
                    newResultsZone.Matrix.SetValue(VariableConstants.MemoryFunction, i, memoryFunction, FromExperiment.Yes);
                }

                // Temperature and the linear flag are carried over, so the new zone keeps the
                // source zone's conditions.
                newResultsZone.ScalarPool[ScalarIds.Temperature].SetValue(temperature);
                newResultsZone.ScalarPool[ScalarIds.IsLinear].SetValue(oldResultsZone.ScalarPool[ScalarIds.IsLinear].GetBool());

            }

            // remove the original zones from transformation result
            for (int i = zoneCount - 1; i >= 0; i--)
            {
                // Zones are removed from the highest index down, so lower indices stay valid while
                // deleting.
                newResultsFile.RemoveZone(i);
            }

            return returnFiles;
        }

        protected override TransformationDataBase CreateDataForTransformFromForm(Form form)
        {
            // The cast requires the form passed in to be the one built by CreateForm.
            TransformToMemoryFunctionForm toMemoryFunctionForm = (TransformToMemoryFunctionForm)form;

            // These six values are the only inputs Transform receives from the form.
            return new ToMemoryFunctionTransformationData(
                toMemoryFunctionForm.AdditionalTextForResultsLog,
                toMemoryFunctionForm.StartValue,
                toMemoryFunctionForm.EndValue,
                toMemoryFunctionForm.NumberOfPoints,
                toMemoryFunctionForm.IsLog,
                toMemoryFunctionForm.IntegrationSteps);
        }

        protected override (DialogResult, TransformationDataBase) CreateNoShowDialogDataForTransform()
        {
            // The result and data come from the registered default-result provider in place of the
            // form.
            var data = CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                    .Get<CalroVex.Common.Analysis.ICommon_Analysis_ModalDialogDefaultResultProvider>()
                    .Analysis_CommonComponents_Analysis_Transformations_ToMemoryFunctionTransformationData_CreateNoShowDialogDataForTransform();
            // The provider's pair is repackaged into the tuple this override returns.
            return (data.Item1, data.Item2);
        }
    }
}
