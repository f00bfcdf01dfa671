/*
 * Turns relaxation-spectrum steps into synthetic stress-growth curves. For each chosen step of a
 * cloned results file, it adds a new Step zone and fills it with times on a linear or logarithmic
 * grid. At each time it sums the spectrum modes to get a modulus and a normal-stress term, and
 * scales the modulus by the shear rate. It then drops points with negligible stress and finally
 * deletes the original zones, so the returned file holds only the generated zones. Settings reach
 * `Transform` as a `ToStressGrowthTransformationData`, built either from the dialog or from the
 * default-result provider when no dialog is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.Analysis.Transformations;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.Analysis;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.Analysis.Transformations
{
    public class ToStressGrowthTransformation : ResultsTransformation, IResultsTransformation
    {
        [System.ComponentModel.Localizable(false)]
        public override string Type
        {
            get { return "ToStressGrowthTransformation"; }
        }

        public override string FileNameModifier
        {
            get { return Resources.FileNameModifierStressGrowth; }
        }

        public override string TransformationName
        {
            get { return Resources.TransformationNameStressGrowth; }
        }

        protected override bool HasForm
        {
            get { return true; }
        }

        protected override Form CreateForm()
        {
            return new TransformToStressGrowthForm();
        }

        /// <summary>
        /// Only discrete or continuous relaxation-spectrum steps qualify; `Transform` also uses
        /// this to pick steps when none are given.
        /// </summary>
        protected override bool CanTransform(IResultsFile results, int index)
        {
            return (results[index].ProcedureType == InstrumentGeneral.ProcedureType.RelaxationSpectrum)
                  || (results[index].ProcedureType == InstrumentGeneral.ProcedureType.ContinuousRelaxationSpectrum);
        }

        protected override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, 
            TransformationDataBase transformationData)
        {
            CheckParameter.ForNull(results, (string)null);

            List<IResultsFile> resultsFileList = new List<IResultsFile>();

            // The cast throws `InvalidCastException` if any other `TransformationDataBase` subtype
            // is passed in.
            ToStressGrowthTransformationData transformationDataDuck = (ToStressGrowthTransformationData)transformationData;

            double startValue = transformationDataDuck.StartValue;
            double endValue = transformationDataDuck.EndValue;
            int numberOfPoints = transformationDataDuck.NumberOfPoints;
            bool isLog = transformationDataDuck.IsLog;
            double shearRate = transformationDataDuck.ShearRate;

            // All zone edits below go to the object `Clone` returns, and that object is what the
            // result list holds.
            IResultsFile resultsFileClone = results.Clone() as IResultsFile;
            resultsFileList.Add(resultsFileClone);

            // A null list means every qualifying step. The indices are taken before any new zone
            // is appended, so they refer to the original zones only.
            if (stepIndices == null)
            {
                stepIndices = new List<int>();
                for (int i = 0; i < resultsFileClone.Count; i++)
                {
                    if (CanTransform(resultsFileClone, i))
                    {
                        stepIndices.Add(i);
                    }
                }
            }

            // The original zone count is captured before zones are added. New zones land at
            // indices `count` and above, so the final loop removes exactly the originals. For
            // example, 3 zones with 2 spectra become 5, and removing indices 2, 1 and 0 leaves the
            // two new zones.
            int count = resultsFileClone.Count;
            foreach (int index in stepIndices)
            {
                IResultsZone zone = resultsFileClone[index];

                if (LimitsActive)
                {
                    ApplyLimits(zone);
                }

                InstrumentGeneral.ProcedureType procedureType = zone.ProcedureType;

                IResultsZone zoneNew = resultsFileClone.AddZone(InstrumentGeneral.ProcedureType.Step, ResultsFile.AddDefaultVariables.No, false, false, false, false);
                zoneNew.Name = String.Format("{0} {1}", zone.Name, FileNameModifier);
                zoneNew.RampType = 3;
                zoneNew.UseGenericCalculator = true;

                zoneNew.Matrix.AddStandardFundamentalVariables();
                zoneNew.Matrix.AddExtendedFundamentalVariables();
                zoneNew.Matrix.AddAvailableCalculatedVariables();

                // Two points are the minimum, so the `numberOfPoints - 1` divisor below is never
                // zero.
                if (numberOfPoints < 2)
                    numberOfPoints = 2;

                // Values below 1e-35, including zero and negatives, become 1, which keeps `Log10`
                // finite. Re-clamping on later zones changes nothing.
                if (startValue < 1.0e-35)
                    startValue = 1;
                if (endValue < 1.0e-35)
                    endValue = 1;

                double start;
                double step;
                // Log spacing, traced: with start 0.01, end 100 and 5 points, start is -2, end is
                // 2 and step is 1, giving times 0.01, 0.1, 1, 10 and 100. `start` is recomputed
                // for each zone because the loop below advances it.
                if (isLog)
                {
                    start = Math.Log10(startValue);
                    double end = Math.Log10(endValue);
                    step = (end - start) / (numberOfPoints - 1);
                }
                else
                {
                    start = startValue;
                    double end = endValue;
                    step = (end - start) / (numberOfPoints - 1);
                }

                Guid colTime = VariableConstants.TimeSeconds;
                double temperature = zone.ScalarPool[ScalarIds.Temperature].GetDouble();

                int pointsCount = zone.Matrix.PointCount;

                for (int i = 0; i < numberOfPoints; i++)
                {
                    zoneNew.Matrix.AddPoint();
                    // `start` holds the exponent in log mode, so it is raised to a power of 10
                    // before it is stored.
                    zoneNew.Matrix.SetValue(colTime, i, isLog ? Math.Pow(10, start) : start, FromExperiment.Yes);
                    start += step;

                    double G = 0;
                    double G2Diff = 0; //Normal stress difference coefficient:

                    // Time value
                    double t = zoneNew.Matrix.GetDouble(colTime, i);

                    // Calculate stress and normal stress coefficient
                    if (procedureType == InstrumentGeneral.ProcedureType.RelaxationSpectrum)
                    {
                        for (int j = 0; j < pointsCount; j++)
                        {
                            double H1 = zone.Matrix.GetDouble(VariableConstants.RelaxationG, j);
                            double L1 = zone.Matrix.GetDouble(VariableConstants.RelaxationTime, j);
                            double xneg = -t / L1;

                            // Clamping the exponent at -50 bounds `Math.Exp` at about 1.9e-22, so
                            // very short relaxation times contribute no more decay than that.
                            if (xneg < -50)
                                xneg = -50;

                            // Each mode adds H1·L1·(1 − e^(−t/L1)) to `G`, which tends to H1·L1
                            // for large t. It also adds H1·L1²·(1 − (1 + t/L1)·e^(−t/L1)) to
                            // `G2Diff`.
                            G += H1 * L1 * (1.0 - Math.Exp(xneg));
                            G2Diff += H1 * L1 * L1 * (1.0 - (1.0 + t / L1) * Math.Exp(xneg));
                        }
                    }
                    else if (procedureType == InstrumentGeneral.ProcedureType.ContinuousRelaxationSpectrum)
                    {
                        // A continuous spectrum on a log-spaced time grid is weighted by ln(L1/L0),
                        // the spacing width, which needs at least two rows. Despite the variable's
                        // name, this is the natural logarithm.
                        double log10 = Math.Log(zone.Matrix.GetDouble(VariableConstants.RelaxationTime, 1) / zone.Matrix.GetDouble(VariableConstants.RelaxationTime, 0));
                        for (int j = 0; j < pointsCount; j++)
                        {
                            double H1 = zone.Matrix.GetDouble(VariableConstants.RelaxationH, j);
                            double L1 = zone.Matrix.GetDouble(VariableConstants.RelaxationTime, j);
                            double xneg = -t / L1;

                            G += H1 * L1 * (1.0 - Math.Exp(xneg));
                            G2Diff += H1 * L1 * L1 * (1.0 - (1.0 + t / L1) * Math.Exp(xneg));
                        }

                        // Both sums take the same logarithmic spacing factor, so the continuous
                        // spectrum is scaled like a discrete one.
                        G = log10 * G;
                        G2Diff = log10 * G2Diff;
                    }

                    // Stress is the summed modulus times the constant shear rate. Every point also
                    // stores that shear rate and the source step's temperature.
                    double stress = G * shearRate;

                    zoneNew.Matrix.SetValue(VariableConstants.ShearStress, i, stress, FromExperiment.Yes);
                    zoneNew.Matrix.SetValue(VariableConstants.ShearRate, i, shearRate, FromExperiment.Yes);
                    zoneNew.Matrix.SetValue(VariableConstants.Temperature, i, temperature, FromExperiment.Yes);
                    // The stored normal-stress coefficient is twice the accumulated `G2Diff`.
                    zoneNew.Matrix.SetValue(VariableConstants.NormalStressCoefficient, i, G2Diff * 2.0, FromExperiment.Yes);
                }

                // Removal runs backwards so the indices still to be visited stay valid. Points
                // whose stress is below 1e-10, such as those at very small times, are dropped.
                for (int i = numberOfPoints - 1; i >= 0; i--)
                {
                    double value = zoneNew.Matrix.GetDouble(VariableConstants.ShearStress, i);
                    if (value < 1E-10)
                    {
                        zoneNew.Matrix.RemovePoint(i);
                    }
                }

            }

            // Runs after all steps are processed, so the source zones stay readable while new
            // zones are filled.
            for (int index = count - 1; index >= 0; --index)
            {
                resultsFileClone.RemoveZone(index);
            }

            return resultsFileList;
        }

        /// <summary>
        /// The form must be a `TransformToStressGrowthForm`. Its fields are passed positionally in
        /// the order the data constructor expects.
        /// </summary>
        protected override TransformationDataBase CreateDataForTransformFromForm(Form form)
        {
            TransformToStressGrowthForm dialog = (TransformToStressGrowthForm)form;

            return new ToStressGrowthTransformationData(dialog.AdditionalTextForResultsLog, dialog.StartValue, dialog.EndValue, dialog.NumberOfPoints, dialog.IsLog, dialog.ShearRate);
        }

        /// <summary>
        /// When no dialog is shown, the dialog result and settings come from the registered
        /// default-result provider. The tuple is unpacked and rebuilt as the base type's return
        /// shape.
        /// </summary>
        protected override (DialogResult, TransformationDataBase) CreateNoShowDialogDataForTransform()
        {
            var t = ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_Analysis_ModalDialogDefaultResultProvider>().Analysis_CommonComponents_Analysis_Transformations_ToStressGrowthTransformation_CreateNoShowDialogDataForTransform();
            return (t.Item1, t.Item2);
        }
    }
}
