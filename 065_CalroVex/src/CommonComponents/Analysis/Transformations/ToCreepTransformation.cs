/*
 * Turns retardation-spectrum steps in a results file into computed creep steps. Transform works on
 * a clone of the input and picks the steps to convert; when no indices are given, it takes every
 * zone CanTransform accepts. For each chosen step it adds a Step zone and fills it with strain
 * values on a generated time grid, built from the spectrum terms, the J0 and Eta0 scalars and the
 * chosen stress. It then removes the zones at the indices the original steps held. Parameters come
 * from TransformToCreepForm through CreateDataForTransformFromForm, or from a default result
 * provider when no dialog is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.Analysis;
using CalroVex.Common.Analysis.Transformations;
using CalroVex.Common.General.ModalDialogSentinel;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.Analysis.Transformations
{
    public class ToCreepTransformation : ResultsTransformation
    {
        #region IResultsTransformation Members

        [Localizable(false)]
        public override string Type
        {
            get { return @"ToCreepTransformation"; }
        }

        public override string FileNameModifier
        {
            get { return Properties.Resources.FileNameModifierCreep; }
        }

        public override string TransformationName
        {
            get { return Properties.Resources.TransformationNameToCreep; }
        }

        protected override bool HasForm => true;

        protected override Form CreateForm() => new TransformToCreepForm();

        /// <summary>
        /// Only discrete or continuous retardation-spectrum zones qualify; Transform also uses this
        /// check to pick default steps when it is given no indices.
        /// </summary>
        protected override bool CanTransform(IResultsFile results, int index)
        {
            bool canTransform = 
                results[index].ProcedureType == InstrumentGeneral.ProcedureType.RetardationSpectrum ||
                results[index].ProcedureType == InstrumentGeneral.ProcedureType.ContinuousRetardationSpectrum;
            return canTransform;
        }

        protected override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, TransformationDataBase transformationData)
        {
            CheckParameter.ForNull(results, null);

            List<IResultsFile> transformedResultsFiles = new List<IResultsFile>();

            // A direct cast, so any other data type throws InvalidCastException before anything is
            // built.
            var toCreepTransformationData = (ToCreepTransformationData) transformationData;
            double startValue = toCreepTransformationData.StartValue;
            double endValue = toCreepTransformationData.EndValue;
            int numberOfPoints = toCreepTransformationData.NumberOfPoints;
            bool isLog = toCreepTransformationData.IsLog;
            double stress = toCreepTransformationData.Stress;

            // All new zones are added to this clone, and the clone is the only item in the
            // returned list.
            IResultsFile transformedResults = (IResultsFile)results.Clone();
            transformedResultsFiles.Add(transformedResults);


            // A null index list means every convertible zone in the clone is converted.
            if (stepIndices == null)
            {
                stepIndices = new List<int>();
                for (int i = 0; i < transformedResults.Count; i++)
                {
                    if (CanTransform(transformedResults, i))
                    {
                        stepIndices.Add(i);
                    }
                }
            }

            // Captured before any zone is added, so the removal loop at the end only covers
            // indices that existed when this line ran.
            int initialStepCount = transformedResults.Count;

            foreach (int stepIndex in stepIndices)
            {
                IResultsZone resultsZone = transformedResults[stepIndex];

                if (LimitsActive)
                {
                    ApplyLimits(resultsZone);
                }

                InstrumentGeneral.ProcedureType procedure = resultsZone.ProcedureType;

                // A missing IsLinear scalar counts as false; the flag picks which equivalent shear
                // stress and strain variables the new zone uses.
                bool isLinear = resultsZone.ScalarPool.MainBucket.Contains(ScalarIds.IsLinear) &&
                                resultsZone.ScalarPool[ScalarIds.IsLinear].GetBool();

                IResultsZone creepResultsZone = transformedResults.AddZone(
                    InstrumentGeneral.ProcedureType.Step,
                    ResultsFile.AddDefaultVariables.No);
                // The new zone's name is the source name plus the creep file-name modifier.
                creepResultsZone.Name = $"{resultsZone.Name} {FileNameModifier}";
                creepResultsZone.RampType = (int)InstrumentGeneral.StepRampType.Creep;
                creepResultsZone.UseGenericCalculator = true;
                creepResultsZone.Matrix.AddVariable(VariableConstants.Temperature);
                creepResultsZone.Matrix.AddVariable(VariableConstants.TimeSeconds);
                Guid shearStressGuid = VariablesManager.Instance.GetEquivalent(VariableConstants.ShearStress, isLinear);
                creepResultsZone.Matrix.AddVariable(shearStressGuid);
                Guid strainGuid = VariablesManager.Instance.GetEquivalent(VariableConstants.Strain, isLinear);
                creepResultsZone.Matrix.AddVariable(strainGuid);
                creepResultsZone.Matrix.AddAvailableCalculatedVariables();

                // At least two points keeps the divisor (numberOfPoints - 1) above zero, and start
                // and end values below 1e-35 become 1 so Log10 is defined. Example in log mode:
                // start 0.01, end 100, 5 points gives currentValue -2 and stepSize 1, so the times
                // are 0.01, 0.1, 1, 10 and 100.
                if (numberOfPoints < 2)
                    numberOfPoints = 2;

                if (startValue < 1e-35)
                    startValue = 1;
                if (endValue < 1e-35)
                    endValue = 1;
                double currentValue;
                double stepSize;
                if (isLog)
                {
                    currentValue = Math.Log10(startValue);
                    stepSize = (Math.Log10(endValue) - currentValue) / (numberOfPoints - 1);
                }
                else
                {
                    currentValue = startValue;
                    stepSize = (endValue - currentValue) / (numberOfPoints - 1);
                }

                Guid timeVariableGuid = VariableConstants.TimeSeconds;
                double temperature = resultsZone.ScalarPool[ScalarIds.Temperature].GetDouble();
                int pointCount = resultsZone.Matrix.PointCount;

                // For a continuous spectrum the summed terms are scaled by ln(tau1/tau0), the log
                // spacing of the first two retardation times; for times 1 and 10 that is ln 10 ≈
                // 2.303.
                double premultiply = 0;
                if (procedure == InstrumentGeneral.ProcedureType.ContinuousRetardationSpectrum)
                {
                    premultiply = Math.Log(resultsZone.Matrix.GetDouble(VariableConstants.RetardationTime, 1) /
                                           resultsZone.Matrix.GetDouble(VariableConstants.RetardationTime, 0));
                }

                for (int i = 0; i < numberOfPoints; i++)
                {
                    creepResultsZone.Matrix.AddPoint();
                    // In log mode currentValue is an exponent, so the stored time is
                    // 10^currentValue; the grid then advances for the next point.
                    creepResultsZone.Matrix.SetValue(timeVariableGuid, i, isLog ? Math.Pow(10, currentValue) : currentValue, FromExperiment.Yes);
                    currentValue += stepSize;

                    double sum = 0;
                    double time = creepResultsZone.Matrix.GetDouble(timeVariableGuid, i);
                    for (int j = 0; j < pointCount; j++)
                    {
                        double retardationL = resultsZone.Matrix.GetDouble(procedure == InstrumentGeneral.ProcedureType.ContinuousRetardationSpectrum ? VariableConstants.RetardationL : VariableConstants.RetardationJ, j);
                        double retardationTime = resultsZone.Matrix.GetDouble(VariableConstants.RetardationTime, j);
                        // Once the exponent is below -50, exp is negligible (under 2e-22), so the
                        // full term is added without calling Exp. For example, time 100 and tau 1
                        // give -100.
                        double exponent = -time / retardationTime;
                        if (exponent < -50)
                            sum += retardationL;
                        else
                            sum += retardationL * (1 - Math.Exp(exponent));
                    }

                    if (procedure == InstrumentGeneral.ProcedureType.ContinuousRetardationSpectrum)
                    {
                        sum *= premultiply;
                    }

                    // The compliance is J0 plus the spectrum sum plus time/Eta0, and multiplying
                    // by stress gives strain. Example: J0 0.1, sum 0.4, time 10, Eta0 100 and
                    // stress 2 give (0.1+0.4+0.1)*2 = 1.2.
                    sum += resultsZone.ScalarPool[ScalarIds.J0].GetDouble();
                    sum += time / resultsZone.ScalarPool[ScalarIds.Eta0].GetDouble();
                    double total = sum * stress;
                    // Every point in the new zone gets the same constant stress and the source
                    // zone's temperature.
                    creepResultsZone.Matrix.SetValue(shearStressGuid, i, stress, FromExperiment.Yes);
                    creepResultsZone.Matrix.SetValue(strainGuid, i, total, FromExperiment.Yes);
                    creepResultsZone.Matrix.SetValue(VariableConstants.Temperature, i, temperature, FromExperiment.Yes);
                }
            }

            // remove the original steps
            for (int i = initialStepCount - 1; i >= 0; i--)
            {
                // Removing from the highest index down means a removal can only shift entries
                // above the current index, so the indices still to be removed keep pointing at the
                // same zones.
                transformedResults.RemoveZone(i);
            }
            return transformedResultsFiles;
        }
        #endregion

        protected override TransformationDataBase CreateDataForTransformFromForm(Form form)
        {
            // The form is the one CreateForm built, so the cast matches; its properties carry the
            // values the user entered.
            var dialog = (TransformToCreepForm) form;
            return new ToCreepTransformationData(dialog.AdditionalTextForResultsLog, dialog.StartValue, dialog.EndValue, dialog.NumberOfPoints, dialog.IsLog, dialog.Stress);
        }

        protected override (DialogResult, TransformationDataBase) CreateNoShowDialogDataForTransform()
        {
            // When no dialog is shown, the registered default provider supplies both the dialog
            // result and the transformation data.
            var(dialogResultToUse, dialogResult) = ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_Analysis_ModalDialogDefaultResultProvider>().Analysis_CommonComponents_Analysis_Transformations_ToCreepTransformation_CreateNoShowDialogDataForTransform();
            return (dialogResultToUse, dialogResult);
        }
    }
}
