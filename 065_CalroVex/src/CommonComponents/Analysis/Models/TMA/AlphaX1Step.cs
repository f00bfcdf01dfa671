/*
 * Computes a local slope around one X cursor. DoAnalysis takes the cursor's end point X, finds the
 * rows within HalfWindowWidth on either side, and builds a Statistics over them. It then publishes
 * the normalized slope and the cursor X. GenerateTheoreticalCurve reuses the stored row range and
 * Statistics to draw a three-point line across that window, so it depends on a prior DoAnalysis
 * that found a range. The half width defaults to 10, and a successful initialization prologue sets
 * it to 20 for Q400TMA files.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.Analysis.Models.TMA
{
    public class AlphaX1Step : AlphaBaseStep
    {
        public const int HalfWindowWidthIndexInput = 0;
        public const int AlphaIndexOutput = 0;
        public const int T1 = 1;

        /// <summary>
        /// Row range as [first, last] from the last DoAnalysis; GenerateTheoreticalCurve reads it
        /// again.
        /// </summary>
        int[] _indices;
        /// <summary>
        /// Statistics over that range. Its Slope feeds the alpha output, and its GetYAt gives the Y
        /// values of the drawn line.
        /// </summary>
        Statistics _line;

        public AlphaX1Step(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
            // The default is applied only when no saved parameters were loaded, so a persisted
            // width is kept.
            if (!InputParametersLoaded)
            {
                HalfWindowWidth = 10.0;
            }
        }

        public double HalfWindowWidth
        {
            get { return InputParameters[HalfWindowWidthIndexInput].Value; }
            set { InputParameters[HalfWindowWidthIndexInput].Value = value; }
        }
        protected override void DoAnalysis()
        {
            double x = GetEndPointX(0);
            // The X bounds are the cursor X minus and plus the half width. For example, X 150 with
            // width 10 gives bounds 140 and 160.
            _indices = matrix.IndexOf(0, 1, x - HalfWindowWidth, double.NaN, x + HalfWindowWidth, double.NaN);
            if (RangeFound(_indices))
            {
                int min = _indices[0];
                int max = _indices[1]; 
                // The row count is inclusive: rows 4 to 9 give 6 points starting at row 4.
                _line = new Statistics((TAMatrix)matrix, 0, 1, max - min + 1, min);

                // set up the outputs: 
                OutputParameters[AlphaIndexOutput].Value = Normalize(_line.Slope);
                OutputParameters[T1].Value = x;
            }
        }
        public override void GenerateTheoreticalCurve()
        {
            // Needs _indices and _line from a DoAnalysis run that found a range.
            outputMatrix.RowCount = 3;
            double x1 = matrix[_indices[0], 0];
            double x2 = matrix[_indices[1], 0];
            outputMatrix[0, 0] = x1;
            outputMatrix[2, 0] = x2;
            outputMatrix[0, 1] = _line.GetYAt(x1);
            outputMatrix[2, 1] = _line.GetYAt(x2);
            // The middle row averages the two ends, so all three points lie on the fitted line.
            outputMatrix[1, 0] = (outputMatrix[0, 0] + outputMatrix[2, 0]) / 2.0;
            outputMatrix[1, 1] = (outputMatrix[0, 1] + outputMatrix[2, 1]) / 2.0;
        } 
        public override List<int> XCursorParametersVisible
        {
            get
            {
                List<int> result = new List<int>();
                // Cursor 0 becomes visible once data selection is over.
                if (State != AnalysisStepState.SelectingData)
                {
                    result.Add(0);
                }
                return result;
            }
        }
        public override List<int> XCursorParametersEnabled
        {
            get
            {
                List<int> result = new List<int>();
                // Cursor 0 can be edited only while the step is neither selecting data nor
                // finished.
                if (State != AnalysisStepState.SelectingData && State != AnalysisStepState.Finished)
                {
                    result.Add(0);
                }
                return result;
            }
        }
        public override int XCursorCount
        {
            get
            {
                return 1;
            }
        }

        internal override int LabelCount
        {
            get
            {
                return 1;
            }
        }
        protected override void CreateLimitParameterLabelVisibility()
        {
        }
        protected override void AddLimitCurves()
        {
            AnalysisMatrixInputData data = MatrixInputData;
            int outputIndex = 1;
            // Slot 1 holds the cursor's limit point. A 1x2 matrix is created there if the output
            // list is still too short.
            if (data.OutputData.Count <= outputIndex)
            {
                AnalysisMatrix outputCurve = new AnalysisMatrix(1, 2);
                data.OutputData.Add(outputCurve);
            }
            AnalysisMatrix outputMatrix = data.OutputData[outputIndex++];
            // This outputMatrix is now X, Y of the limit, place it in the zone
            outputMatrix[0, 0] = GetEndPointX(0);
            outputMatrix[0, 1] = GetEndPointY(0);
        }
        protected override bool DefaultUseSingleLabel
        {
            get
            {
                return true;
            }
        }
        #region Model UI
        /// <summary>
        /// Return a control for entering the inputs(global inputs) for this step
        /// </summary>
        public override IAnalysisInputParametersForm InputParametersForm

        {
            get
            {
                if (inputParametersForm == null)
                {
                    inputParametersForm = new AlphaX1InputParametersForm(_model as AlphaX1Model);
                }
                return inputParametersForm;
            }
        }
        public override Control InputLimitsForm
        {
            get
            {
                if (inputLimitsForm == null)
                {
                    inputLimitsForm = new SingleCursorLimitsForm(_model);
                }
                return inputLimitsForm;
            }
        }
        #endregion

        protected override bool BespokeInitializationPrologue(IResultsZone zone, AnalysisVariables variables)
        {
            bool result = base.BespokeInitializationPrologue(zone, variables);
            if (result)
            {
                // Q400TMA files get a half width of 20 and all others 10. This replaces the width
                // whenever the base prologue succeeds.
                if (zone.File.InstrumentType == InstrumentGeneral.InstrumentType.Q400TMA)
                {
                    HalfWindowWidth = 20.0;
                }
                else
                {
                    HalfWindowWidth = 10;
                }
            }
            return result;
        }
    }
}
