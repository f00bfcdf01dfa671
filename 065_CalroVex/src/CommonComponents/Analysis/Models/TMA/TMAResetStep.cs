/*
 * Works out a reset adjustment for a TMA analysis step from the values at its single X cursor. It
 * reads length, dimension change and normalized dimension change from one row of the input zone's
 * matrix and records them as inputs. It then turns the user's desired normalized dimension change
 * into an adjustment, using the initial length scaled by 1E6, an offset picked by a per-file
 * setting, and a ratio of two CTE constants. The adjustment is registered as an extra scalar on
 * the input zone. Initialization records whether the analysed variable is the normalized column,
 * and AddAdditionalScalar uses that flag to write the desired target into the first output zone.
 */
using System;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.Settings;

namespace CalroVex.CommonComponents.Analysis.Models.TMA
{
    public class TMAResetStep : WizardStep
    {
        #region Fields

        readonly AnalysisParameterHelper _paramHelper;
        /// <summary>
        /// Set in BespokeInitializationPrologue and read later by AddAdditionalScalar, so
        /// initialization must run first. When true, the target is written as a normalized value;
        /// when false, it is written as a length.
        /// </summary>
        bool _isNormalized;

        /// <summary>
        /// Ids of the matrix columns and file scalars this step reads, plus the id under which the
        /// adjustment is registered.
        /// </summary>
        Guid LengthId = new Guid("c31ef64e-5392-48ac-bd3a-def9669b689a");
        Guid DimensionChangeId = new Guid("82daa47e-c096-4520-8930-21e3000e7e00");
        Guid NormalizedDimensionChangeId = new Guid("0a40f321-6c8f-46df-a731-861ef2cf5b27");
        Guid TMAResetAnalysisAdjustmentId = new Guid("2B2679E2-3D0C-4DC6-9CF5-9C5364135248");
        Guid InstrumentCTEConstantId = new Guid("09f2dc68-a5d0-4f87-9ff6-f81d5e03f0d6");
        Guid UserCteConstantId = new Guid("1fa67b0d-b574-4997-b1ac-719adfac8023");
        Guid UserDimensionChangeOffsetId = new Guid("825d2431-f46e-4332-bd01-a7e425330281");
        Guid DimensionAt25CId = new Guid("abd2a629-1b00-4fd1-8203-9535f14adda2");
        Guid UserInitialLengthMetersId = new Guid("1709c28c-a94e-4c1f-b522-c56cc756e85c");

        #endregion
         
        #region Constructors and Initialization

        public TMAResetStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
            // Bound to this step; it stores cursor values by scalar id and returns the user's
            // desired value.
            _paramHelper = new AnalysisParameterHelper(this);
            _defaultModelNameLabelVisibility = true;
        }

        public override IAnalysisInputParametersForm InputParametersForm
        {
            get
            {
                // Created on first access and cached in inputParametersForm. The as-cast passes
                // null to the form if the model is not a TMAResetModel.
                return inputParametersForm ?? (inputParametersForm = new TMAResetParametersForm(_model as TMAResetModel));
            }
        }

        protected override bool BespokeInitializationPrologue(IResultsZone zone, AnalysisVariables variables)
        {
            // Only the second analysis variable is checked, so variables must hold at least two
            // entries.
            _isNormalized = ((variables[1]) == NormalizedDimensionChangeId);
            return base.BespokeInitializationPrologue(zone, variables);
        }

        #endregion

        #region Analysis

        protected override void DoAnalysis()
        {
            // Maps cursor 0 to a point number, which is the matrix row all three column reads
            // below share.
            var xIndex = GetXIndex(0);
            var pointNumber = MatrixInputData.InputDataPointNumbers[0][xIndex];

            _paramHelper.SetInput(AnalysisScalarIds.TMAReset_InitialLength, InitialLength);

            // All three values come from the same point number, so they describe the same instant.
            var length = ((IResultsZoneMain)MatrixInputData.InputZone).Matrix.GetDouble(LengthId, pointNumber);
            var dimensionChange = ((IResultsZoneMain)MatrixInputData.InputZone).Matrix.GetDouble(DimensionChangeId, pointNumber);
            var normalizedDimensionChange =
                ((IResultsZoneMain)MatrixInputData.InputZone).Matrix.GetDouble(NormalizedDimensionChangeId, pointNumber);

            _paramHelper.SetInput(AnalysisScalarIds.TMAReset_DimensionChange, dimensionChange);
            _paramHelper.SetInput(AnalysisScalarIds.TMAReset_NormalizedDimensionChange, normalizedDimensionChange);

            // This user value is also read again in AddAdditionalScalar, so the registered
            // adjustment and the written target use the same number.
            var desiredNormalizedDimensionChange =
                _paramHelper.GetInputDbl(AnalysisScalarIds.TMAReset_DesiredNormalizedDimensionChange);

            // The adjustment is the target expressed as length, minus the corrected length at the
            // cursor. For example, desired 0.01 with InitialLength 0.005 (scaled to 5000) gives 50. With length
            // 10, offset 0 and CteFactor 1, the adjustment is 50 - 10.
            var adjustment = (desiredNormalizedDimensionChange * InitialLength * 1E6 - (length + DimensionOffset) * CteFactor);

            // Stored as a scalar on the input zone under the adjustment id, not as a matrix
            // column.
            RegisterAdditionalInputZoneScalar(TMAResetAnalysisAdjustmentId, adjustment);
        }

        /// <summary>
        /// Read from the file's scalar pool on each access. DoAnalysis, DimensionOffset and
        /// AddAdditionalScalar each multiply it by 1E6 before using it.
        /// </summary>
        private double InitialLength
        {
            get
            {
                return ((IResultsZoneMain)MatrixInputData.InputZone).File.ScalarPool[UserInitialLengthMetersId].GetDouble();
            }
        }

        /// <summary>
        /// Ratio of the user CTE constant to the instrument CTE constant, both read from the main
        /// bucket. For example, user 2 and instrument 4 give 0.5, which halves the corrected length
        /// in the adjustment.
        /// </summary>
        private double CteFactor //this has a slightly different interpretation to the method on the model
        {
            get
            {
                var instrumentCTEConstant =
                    ((IResultsZoneMain)MatrixInputData.InputZone).File.ScalarPool.MainBucket[InstrumentCTEConstantId].GetDouble();

                var ucte =
                    ((IResultsZoneMain)MatrixInputData.InputZone).File.ScalarPool.MainBucket[UserCteConstantId].GetDouble();

                return ucte / instrumentCTEConstant;
            }
        }

        /// <summary>
        /// Added to the cursor length before the CTE factor is applied. The per-file offset setting
        /// picks how it is formed.
        /// </summary>
        private double DimensionOffset
        {
            get
            {
                var dimensionChangeOffset =
                    (DimensionChangeOffsetEnum)
                        ((IResultsZoneMain)MatrixInputData.InputZone).File.ScalarPool[UserDimensionChangeOffsetId].GetInt();

                var sample25C =
                    ((IResultsZoneMain)MatrixInputData.InputZone).File.ScalarPool[DimensionAt25CId].GetDouble();

                // A NaN 25C dimension gives no offset, whatever the setting.
                if (double.IsNaN(sample25C)) return 0;
                
                switch (dimensionChangeOffset)
                {
                    case DimensionChangeOffsetEnum.None:
                        return 0;
                    // Makes the length relative to the sample's 25C dimension.
                    case DimensionChangeOffsetEnum.SizeAt25:
                        return -sample25C;
                    // For example, InitialLength 0.005 scales to 5000; with a 25C dimension of
                    // 5002 the offset is -2, so a length of 10 becomes 8.
                    case DimensionChangeOffsetEnum.Zero:
                        return InitialLength * 1E6 - sample25C;
                }

                // Any setting value the switch does not match also gives no offset.
                return 0;
            }
        }
        #endregion

        #region Drawing

        public override void GenerateTheoreticalCurve()
        {
            // One row holding the end point of cursor 0, with X in column 0 and Y in column 1.
            outputMatrix.RowCount = 1;

            outputMatrix[0, 0] = GetEndPointX(0);
            outputMatrix[0, 1] = GetEndPointY(0);
        }
        
        public override System.Collections.Generic.List<int> XCursorParametersVisible
        {
            get
            {
                var visible = new System.Collections.Generic.List<int>();

                // Cursor 0 is hidden only while data is being selected.
                if (State != AnalysisStepState.SelectingData) visible.Add(0);

                return visible;
            }
        }
        public override System.Collections.Generic.List<int> XCursorParametersEnabled
        {
            get
            {
                var enabled = new System.Collections.Generic.List<int>();

                // Once the step is Finished, the cursor stays visible but can no longer be moved.
                if (State != AnalysisStepState.SelectingData && State != AnalysisStepState.Finished) enabled.Add(0);

                return enabled;
            }
        }

        public override int XCursorCount
        {
            get
            {
                return 1;
            }
        }

        internal override int LabelCount => 1;

        #endregion

        public override System.Windows.Forms.Control InputLimitsForm
        {
            // Built on first access and cached, in the same way as the input parameters form.
            get { return inputLimitsForm ?? (inputLimitsForm = new SingleCursorLimitsForm(_model)); }
        }

        /// <summary>
        /// Both overrides are empty, so this step adds no limit labels and no limit curves.
        /// </summary>
        protected override void CreateLimitParameterLabelVisibility()
        {
        }

        protected override void AddLimitCurves()
        {
        }

        public override ModelAllowOneOptions AllowOneOnly
        {
            get
            {
                return ModelAllowOneOptions.AllowOnePerFile;
            }
        }

        public override bool AddAdditionalScalar()
        {
            // The extra values are written only when the base call returns true, and that result
            // is passed back unchanged.
            var _continue = base.AddAdditionalScalar();

            if (_continue)
            {
                // In the normalized case the desired value goes into row 0 as it stands. Otherwise
                // it is scaled to a length: 0.01 with InitialLength 0.005 gives 50, the same
                // target term used in the adjustment.
                if (_isNormalized)
                {
                    ((IResultsZoneMain)MatrixInputData.OutputZones[0]).Matrix.SetValue(NormalizedDimensionChangeId, 0, _paramHelper.GetInputDbl(AnalysisScalarIds.TMAReset_DesiredNormalizedDimensionChange), FromExperiment.Yes);
                }
                else
                {
                    ((IResultsZoneMain)MatrixInputData.OutputZones[0]).Matrix.SetValue(DimensionChangeId, 0, _paramHelper.GetInputDbl(AnalysisScalarIds.TMAReset_DesiredNormalizedDimensionChange) * InitialLength * 1E6, FromExperiment.Yes);
                }
            }

            return _continue;
        }

        internal override bool[] LabelSuppressMarkers
        {
            get
            {
                // Changes the array returned by the base in place, setting every entry to true.
                var markers = base.LabelSuppressMarkers;
                for (int i = 0; i < markers.Length; ++i)
                {
                    markers[i] = true;
                }
                return markers;
            }
        }

        public override bool SupportsPassFail
        {
            get
            {
                return false;
            }
        }
    }
}
