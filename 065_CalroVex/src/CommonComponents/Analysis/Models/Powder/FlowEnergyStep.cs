/*
 * Computes powder flow energy from a measured run by integrating torque over displacement and
 * negated normal force over gap. The prologue checks that the input zone holds all four variables,
 * the epilogue copies them into columns 2 to 5 of the step matrix, and DoAnalysis integrates those
 * columns, writes per-point torque, force and total energy back into the input results, and
 * reports the last-row totals. RemoveAdditionalData takes the written columns out again. When the
 * same file holds a flowability zone and the analysed range has moved since an earlier run,
 * DoAnalysis puts that transformation's type string in OnAdjustedCommand.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.Analysis.Transformations;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.Analysis.Models.Powder
{
    public class FlowEnergyStep : WizardStep
    {
        #region Constants

        #region Output Indices

        /// <summary>
        /// Positions in OutputParameters, all filled at the end of DoAnalysis.
        /// </summary>
        public const int TotalFlowEnergyOutputIndex = 0;
        public const int TotalTorqueEnergyOutputIndex = 1;
        public const int TotalForceEnergyOutputIndex = 2;
        public const int StepTypeOutputIndex = 3;

        //values for the step type output
        public const int StepType_Confined = 0;
        public const int StepType_Unconfined = 1;

        #endregion

        #endregion

        #region Constructors

        public FlowEnergyStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
            ForceArrows = true;
        }

        #endregion

        #region Protected Methods

        protected override bool BespokeInitializationPrologue(IResultsZone zone, AnalysisVariables variables)
        {
            if (base.BespokeInitializationPrologue(zone, variables))
            {
                // The cast assumes the zone is an IResultsZoneMain; the four variables checked
                // here are the ones the epilogue reads.
                ResultsMatrix resultsMatrix = (zone as IResultsZoneMain).Matrix;
                if (resultsMatrix.ContainsVariable(VariableConstants.Torque) &&
                    resultsMatrix.ContainsVariable(VariableConstants.Displacement) &&
                    resultsMatrix.ContainsVariable(VariableConstants.NormalForce) &&
                    resultsMatrix.ContainsVariable(VariableConstants.Gap))
                {
                    return true;
                }
                else
                {
                    // Missing variables are reported through the model's error list and stop
                    // initialisation.
                    _model.Errors.Add(new AnalysisException((int)AnalysisErrorType.StepError, Resources.AnalysisErrorFlowEnergyRequiredVariablesNotPresent));
                    return false;
                }
            }
            return false;
        }

        protected override bool BespokeInitializationEpilogue()
        {
            if (base.BespokeInitializationEpilogue())
            {
                AnalysisMatrix output = matrix;
                // Widens the matrix to six columns so columns 2 to 5 can hold displacement,
                // torque, normal force and gap.
                output.ColumnCount = 6;

                List<List<int>> pointNumberList = MatrixInputData.InputDataPointNumbers;

                ResultsMatrix inputMatrix = (MatrixInputData.InputZone as IResultsZoneMain).Matrix;

                const int DisplacementIndex = 2;
                const int TorqueIndex = 3;
                const int NormalForceIndex = 4;
                const int GapColumnIndex = 5;

                for (int rowIndex = 0, rowCount = output.RowCount; rowIndex < rowCount; rowIndex++)
                {
                    // Each row maps back to its source data point through the first list of
                    // InputDataPointNumbers, so rows and point numbers must stay aligned.
                    int dataPointNumber = pointNumberList[0][rowIndex];

                    output[rowIndex, TorqueIndex] = inputMatrix.GetDouble(VariableConstants.Torque, dataPointNumber);
                    output[rowIndex, DisplacementIndex] = inputMatrix.GetDouble(VariableConstants.Displacement, dataPointNumber);
                    // Normal force is stored negated, so the force integral in DoAnalysis works on
                    // the sign-flipped value.
                    output[rowIndex, NormalForceIndex] = inputMatrix.GetDouble(VariableConstants.NormalForce, dataPointNumber) * -1;
                    output[rowIndex, GapColumnIndex] = inputMatrix.GetDouble(VariableConstants.Gap, dataPointNumber);
                }

                return true;
            }
            return false;
        }

        protected override void DoAnalysis()
        {
            // This is the row count, not the last row; the totals below read index lastIndex - 1,
            // so the matrix needs at least one row.
            int lastIndex = matrix.RowCount;

            ResultsMatrix inputMatrix = (MatrixInputData.InputZone as IResultsZoneMain).Matrix;

            // A flow energy column already in the input results comes from an earlier run; its
            // first and last non-NaN points mark the range that run covered.
            bool origFlowEnergyVariableAvailable = inputMatrix.ContainsVariable(FlowEnergyVariable);

            bool adjustedDataPresent = false;
            int newStartPoint = -1;
            int newEndPoint = -1;
            if (origFlowEnergyVariableAvailable)
            {
                int points = inputMatrix.PointCount;

                // Both scans cover the full point count.
                for (int point = 0; point < points; point++)
                {
                    if (!double.IsNaN(inputMatrix.GetDouble(FlowEnergyVariable, point)))
                    {
                        newStartPoint = point;
                        break;
                    }
                }
                for (int point = points - 1; point >= 0; point--)
                {
                    if (!double.IsNaN(inputMatrix.GetDouble(FlowEnergyVariable, point)))
                    {
                        newEndPoint = point;
                        break;
                    }
                }

                List<int> adjustableRange = MatrixInputData.InputDataPointNumbers[0];
                // True when that earlier span's first or last point differs from the point numbers
                // at positions GetXIndex(0) and GetXIndex(1); if every value was NaN both ends
                // stay -1, which also counts as moved.
                adjustedDataPresent = newStartPoint != adjustableRange[GetXIndex(0)] ||
                                                         newEndPoint != adjustableRange[GetXIndex(1)];
            }

            int[] pointIndices = MatrixInputData.InputDataPointNumbers[0].ToArray();

            //Torque
            TAVector TorqueEnergy = 1e3 * CalcIntegral(2, 3, lastIndex);
            // The vector passed here is the running trapezoid integral of torque (column 3) over
            // displacement (column 2), times 1e3, written at each row's source data point.
            AddEnergyDataToResults(inputMatrix, TorqueEnergyVariable, TorqueEnergy.ToArray(), pointIndices);

            //Force
            TAVector ForceEnergy = 1e3 * CalcIntegral(5, 4, lastIndex);
            // Same for force energy: negated normal force (column 4) integrated over gap (column
            // 5), times 1e3.
            AddEnergyDataToResults(inputMatrix, ForceEnergyVariable, ForceEnergy.ToArray(), pointIndices);

            //Total energy
            TAVector TotalEnergy = TorqueEnergy + ForceEnergy;
            // Only the total goes through AddAdditionalInputZoneData, together with the marker
            // variable; the torque and force columns are written directly.
            AddAdditionalInputZoneData(FlowEnergyVariable, FlowEnergyMarkerVariable,
                                       TotalEnergy.ToArray(), null, false, 0);

            // The integrals are cumulative, so the last row holds each total.
            OutputParameters[TotalTorqueEnergyOutputIndex].Value = TorqueEnergy[lastIndex - 1];
            OutputParameters[TotalForceEnergyOutputIndex].Value = ForceEnergy[lastIndex - 1];
            OutputParameters[TotalFlowEnergyOutputIndex].Value = TotalEnergy[lastIndex - 1];
            // Confined when the gap shrinks from the first row to the last (for example 10 then
            // 5); equal or growing gaps count as unconfined.
            OutputParameters[StepTypeOutputIndex].Value = matrix[0, 5] > matrix[lastIndex-1, 5]
                                                       ? StepType_Confined : StepType_Unconfined;

            bool containsPowderFlowabilityAnalysis = DocContainsPowderFlowabilityAnalysis();

            // Set to the flowability transformation's type string only when such a zone exists and
            // the range moved; otherwise cleared to null.
            _model.OnAdjustedCommand = containsPowderFlowabilityAnalysis &&
                                        adjustedDataPresent ? PowderFlowabilityAnalysisTransformation.TypeString : null;
        }

        public override void GenerateTheoreticalCurve()
        {
            SetOutputToSingleCentralPoint();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Removes the torque, force and flow energy columns written into the input matrix.
        /// </summary>
        public override void RemoveAdditionalData()
        {
            // Base cleanup runs first; each column is removed only if present, so an absent column
            // is skipped.
            base.RemoveAdditionalData();

            ResultsMatrix resultsMatrix = (MatrixInputData.InputZone as IResultsZoneMain).Matrix;

            if (resultsMatrix.ContainsVariable(TorqueEnergyVariable))
            {
                resultsMatrix.RemoveVariable(TorqueEnergyVariable);
            }
            if (resultsMatrix.ContainsVariable(ForceEnergyVariable))
            {
                resultsMatrix.RemoveVariable(ForceEnergyVariable);
            }
            if (resultsMatrix.ContainsVariable(FlowEnergyVariable))
            {
                resultsMatrix.RemoveVariable(FlowEnergyVariable);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Cumulative trapezoid rule over the first count rows: displacement 0, 1, 2 with torque 2,
        /// 4, 6 gives 0, 3, 8. Element 0 is always 0 and element f holds the area up to row f.
        /// </summary>
        private TAVector CalcIntegral(int xInd, int yInd, int count)
        {
            double sm = 0;
            TAVector res = new TAVector(count);
            res[0] = 0;
            for (int f = 1; f < count; f++)
            {
                double dX = matrix[f, xInd] - matrix[f-1, xInd];
                double yVal = (matrix[f-1, yInd] + matrix[f, yInd]) / 2;
                sm += dX * yVal;
                res[f] = sm;
            }
            return res;
        }

        private void AddEnergyDataToResults(ResultsMatrix resultsMatrix, Guid variable, double[] values, int[] pointIndices)
        {
            // The column is created on first use as a non-calculated double column defaulting to
            // zero.
            if (!resultsMatrix.ContainsVariable(variable))
                resultsMatrix.AddVariable(variable, ValueStorageType.Double, ResultsColumn.IsCalculated.No, ResultsColumn.DefaultValueType.Zero, false);

            // Writes only as many points as both arrays cover, so a length mismatch truncates the
            // write.
            int count = Math.Min(pointIndices.Length, values.Length);

            for (int f = 0; f < count; f++)
                resultsMatrix.SetValue(variable, pointIndices[f], values[f]);
        }

        private bool DocContainsPowderFlowabilityAnalysis()
        {
            // Looks in the same results file for a powder zone whose ramp type is
            // PowderFlowabilityRampType; finding one is all that is checked.
            IResultsZone analysisZone =
                ((IResultsFileMain)((IResultsZoneMain)MatrixInputData.InputZone).File).GetZone(InstrumentGeneral.ProcedureType.Powder, PowderFlowabilityRampType);
            return analysisZone != null;
        }

        #endregion

        public static readonly Guid TorqueEnergyVariable = AnalysisVariableConstants.PowderAnalysisTorqueEnergy;
        public static readonly Guid ForceEnergyVariable = AnalysisVariableConstants.PowderAnalysisForceEnergy;
        public static readonly Guid FlowEnergyVariable = AnalysisVariableConstants.PowderAnalysisFlowEnergy;
        public static readonly Guid FlowEnergyMarkerVariable = AnalysisVariableConstants.PowderAnalysisFlowEnergyMarker;

        public override ModelAllowOneOptions AllowOneOnly
        {
            get { return ModelAllowOneOptions.AllowOnePerZone; }
        }

        protected override bool DefaultUseSingleLabel { get { return true; } }

        protected override bool RequiresClipping { get { return true; } }
        protected override bool RequiresUnclipping { get { return true; } }

        #region Private Constants

        /// <summary>
        /// The same column positions as the locals in BespokeInitializationEpilogue and the literal
        /// indices passed to CalcIntegral in DoAnalysis.
        /// </summary>
        private const int DisplacementIndex = 2;
        private const int TorqueIndex = 3;
        private const int NormalForceIndex = 4;
        private const int GapColumnIndex = 5;

        private const int TotalColumnCount = 6;

        private const int PowderFlowabilityRampType = 102;
        #endregion
    }
}
