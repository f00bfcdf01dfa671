/*
 * Base for single-cursor powder shear steps that read shear stress, normal stress and temperature
 * at the picked data point and publish them. Subclasses supply the stress and normal-stress scalar
 * ids and PickPoint, which runs only after base initialization succeeds and places the cursor.
 * DoAnalysis writes the two stresses to the outputs, registers all three values as input-zone
 * scalars and sets the model's adjust command according to whether the stored values changed.
 * RemoveAdditionalScalar later deletes those scalars again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.Common.Analysis.Transformations;
using CalroVex.CommonComponents.Analysis.Models.Powder;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.Powder
{
    public abstract class ShearAnalysisPickPointStepBase : WizardStep
    {
        public const int OutputParamStressIndex = 0;
        public const int OutputParamNormalStressIndex = 1;

        protected abstract Guid OutputStressScalarId { get; }

        protected abstract Guid OutputNormalStressScalarId { get; }

        protected ShearAnalysisPickPointStepBase(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
        {
            ForceArrows = true;
        }
        public override ModelAllowOneOptions AllowOneOnly => ModelAllowOneOptions.AllowOnePerZone;


        /// <summary>
        /// Cursor 0 is shown once data selection is over and stays shown after the step finishes.
        /// </summary>
        public override List<int> XCursorParametersVisible
        {
            get
            {
                var parametergToBeEnabled = new List<int>();
                if (State != AnalysisStepState.SelectingData)
                {
                    parametergToBeEnabled.Add(0);
                }
                return parametergToBeEnabled;
            }
        }

        /// <summary>
        /// Unlike visibility, the cursor is also locked once the step is Finished, so it can be
        /// moved only between those two states.
        /// </summary>
        public override List<int> XCursorParametersEnabled
        {
            get
            {
                var parametersToBeEnabled = new List<int>();
                if (State != AnalysisStepState.SelectingData && (State != AnalysisStepState.Finished))
                {
                    parametersToBeEnabled.Add(0);
                }
                return parametersToBeEnabled;
            }
        }

        public override int XCursorCount => 1;

        public override IAnalysisInputParametersForm InputParametersForm => null;
        /// <summary>
        /// The limits form is created on first access and cached in inputLimitsForm.
        /// </summary>
        public override Control InputLimitsForm => inputLimitsForm ?? (inputLimitsForm = new SingleCursorLimitsForm(_model));

        internal override int LabelCount => 1;

        protected override bool DefaultUseSingleLabel => true;

        /// <summary>
        /// The output is a single two-column row holding the cursor's end point.
        /// </summary>
        public override void GenerateTheoreticalCurve()
        {
            outputMatrix.RowCount = 1;
            outputMatrix.ColumnCount = 2;
            outputMatrix[0, ColumnX] = GetEndPointX(0);
            outputMatrix[0, ColumnY] = GetEndPointY(0);
        }

        protected override void DoAnalysis()
        {
            // The cursor's row in the analysis matrix is mapped through InputDataPointNumbers to
            // the matching data-point index in the zone's results matrix, where the raw variables
            // are read.
            int dataPointIndex = MatrixInputData.InputDataPointNumbers[0][(int)GetXIndex(0)];
            ResultsMatrix resultsMatrix = MatrixInputData?.InputZone?.Matrix;
            if (resultsMatrix != null)
            {
                double stress = resultsMatrix.GetDouble(VariableConstants.ShearStress, dataPointIndex);
                double normalStress = resultsMatrix.GetDouble(VariableConstants.NormalStress, dataPointIndex);
                double temperature = resultsMatrix.GetDouble(VariableConstants.Temperature, dataPointIndex);
                OutputParameters[OutputParamNormalStressIndex].Value = normalStress;
                OutputParameters[OutputParamStressIndex].Value = stress;

                RegisterAdditionalInputZoneScalar(OutputStressScalarId, stress);
                RegisterAdditionalInputZoneScalar(OutputNormalStressScalarId, normalStress);
                RegisterAdditionalInputZoneScalar(OutputTemperatureScalarId, temperature);
                ScalarPool pool = MatrixInputData.InputZone.ScalarPool;
                // Three cases: with no stored stress scalar yet, the values are written with no
                // adjust command; a change in stress or normal stress writes them and requests the
                // transformation from GetOnAdjustCommand; unchanged values clear the command. A
                // temperature change alone does not count as a change.
                if (pool.TryGetScalar(OutputStressScalarId, out Scalar scalar) == false)
                {
                    _model.OnAdjustedCommand = null;
                    pool[OutputStressScalarId].SetValue(stress);
                    pool[OutputNormalStressScalarId].SetValue(normalStress);
                    pool[OutputTemperatureScalarId].SetValue(temperature);
                }
                else if (scalar.GetDouble() != stress || pool[OutputNormalStressScalarId].GetDouble() != normalStress)
                {
                    _model.OnAdjustedCommand = GetOnAdjustCommand();
                    pool[OutputStressScalarId].SetValue(stress);
                    pool[OutputNormalStressScalarId].SetValue(normalStress);
                    pool[OutputTemperatureScalarId].SetValue(temperature);
                }
                else
                {
                    _model.OnAdjustedCommand = null;
                }
                // Marks the scalars as present, so AddAdditionalScalar returns true and
                // RemoveAdditionalScalar will delete them.
                _additionalInputZoneScalar.Present = true;
                _additionalInputZoneScalar.Registered = false;
            }
        }

        protected Guid OutputTemperatureScalarId => AnalysisScalarIds.PowderAnalysisTemperature;

        public override bool AddAdditionalScalar()
        {
            return _additionalInputZoneScalar.Present;
        }

        /// <summary>
        /// Removes the three scalar ids from the zone's main bucket only if DoAnalysis ran with a
        /// results matrix; otherwise it reports false.
        /// </summary>
        public override bool RemoveAdditionalScalar()
        {
            if (_additionalInputZoneScalar.Present)
            {
                ScalarBucket pool = MatrixInputData.InputZone.ScalarPool.MainBucket;
                pool.Remove(OutputStressScalarId);
                pool.Remove(OutputNormalStressScalarId);
                pool.Remove(OutputTemperatureScalarId);
                return true;
            }
            return false;
        }

        protected override bool BespokeInitializationEpilogue()
        {
            // PickPoint runs only when base initialization succeeded, and its result decides the
            // overall outcome.
            return base.BespokeInitializationEpilogue() && PickPoint();
        }

        protected abstract bool PickPoint();

        protected override void CreateLimitParameterLabelVisibility()
        {
        }

        protected override void AddLimitCurves()
        {
        }

        /// <summary>
        /// Chooses the transformation to rerun from the powder zones the file holds: zones 100 and
        /// 101 together take precedence over zone 103, and if neither matches no command is
        /// returned.
        /// </summary>
        private string GetOnAdjustCommand()
        {
            IResultsFile file = MatrixInputData.InputZone.File;
            if (file.GetZone(ProcedureType.Powder, 100) != null && file.GetZone(ProcedureType.Powder, 101) != null)
            {
                return PowderShearAnalysisTransformation.TypeString;
            }
            if (file.GetZone(ProcedureType.Powder, 103) != null)
            {
                return PowderWallFrictionAnalysisTransformation.TypeString;
            }
            return null;
        }
    }
}
