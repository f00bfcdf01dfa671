/*
 * Finds where data departs from a baseline. DoAnalysis builds a Statistics over the rows between
 * two X cursors, then scans every later row. For each of three active thresholds, it records the
 * first X whose percentage deviation from the baseline exceeds that threshold. Outputs 0 to 2 hold
 * those X values, or NaN when a threshold was never crossed. GenerateTheoreticalCurve draws the
 * baseline in slot 0 and, in slots 1 to 3, a vertical segment from baseline to data at each
 * crossing. AddLimitCurves writes the cursor points from slot 4 on. Inputs 0 to 2 are activity
 * flags, inputs 3 to 5 are percentages, and IsLabelVisible maps both onto shared labels.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis.Models.TMA
{
    public class TRxxStep : WizardStep
    {
        /// <summary>
        /// IsThresholdActive uses the threshold index directly as the flag's input index, so these
        /// must remain 0, 1 and 2.
        /// </summary>
        public const int Deviation1ActiveIndexInput = 0;
        public const int Deviation2ActiveIndexInput = 1;
        public const int Deviation3ActiveIndexInput = 2;
        /// <summary>
        /// GetThreshold adds the threshold index to this first index, so the three percentages must
        /// stay consecutive.
        /// </summary>
        public const int DeviationThresholdPercentage1IndexInput = 3;
        public const int DeviationThresholdPercentage2IndexInput = 4;
        public const int DeviationThresholdPercentage3IndexInput = 5;
        private const int ThresholdCount = 3;
        /// <summary>
        /// Baseline from the last DoAnalysis. GenerateTheoreticalCurve evaluates it, so that run
        /// must have found a range.
        /// </summary>
        Statistics _baseline;
        public TRxxStep(AnalysisModel model, AnalysisStepDefinition definition)
           : base(model, definition)
        {
            ForceArrows = true;
        }

        public int DeviationThresholdPercentage1
        {
            get { return InputParameters[DeviationThresholdPercentage1IndexInput].Scalar.GetInt(); }
            set { InputParameters[DeviationThresholdPercentage1IndexInput].Scalar.SetValue(value); }
        }
        public int DeviationThresholdPercentage2
        {
            get { return InputParameters[DeviationThresholdPercentage2IndexInput].Scalar.GetInt(); }
            set { InputParameters[DeviationThresholdPercentage2IndexInput].Scalar.SetValue(value); }
        }

        public int DeviationThresholdPercentage3
        {
            get { return InputParameters[DeviationThresholdPercentage3IndexInput].Scalar.GetInt(); }
            set { InputParameters[DeviationThresholdPercentage3IndexInput].Scalar.SetValue(value); }
        }

        public bool Deviation1Active
        {
            get { return InputParameters[Deviation1ActiveIndexInput].Scalar.GetBool(); }
            // Stored as 1.0 or 0.0, and the getter reads it back as a bool.
            set { SetParameter(AnalysisParameterType.InputValue, Deviation1ActiveIndexInput, value ? 1.0 : 0.0); }
        }
        public bool Deviation2Active
        {
            get { return InputParameters[Deviation2ActiveIndexInput].Scalar.GetBool(); }
            set { SetParameter(AnalysisParameterType.InputValue, Deviation2ActiveIndexInput, value ? 1.0 : 0.0); }
        }

        public bool Deviation3Active
        {
            get { return InputParameters[Deviation3ActiveIndexInput].Scalar.GetBool(); }
            set { SetParameter(AnalysisParameterType.InputValue, Deviation3ActiveIndexInput, value ? 1.0 : 0.0); }
        }

        protected override void DoAnalysis()
        {
            // When this function exits due to the exclusions, it is setting all outputs to NaN.  These NaN's will
            // affect the next time the function is running.  Since the algorithm uses IsNaN(outputParameter) to detect 
            // an exclusion.  The output parameters are cleared here to prevent the reset outputs from a previous run
            // from affecting anything.

            // find the x index of the first data point outside the exclusion to apply the algorithm to.
            int[] range = GetXIndexRange(0, 1, true);//skip exclusions
            for (int i = 0; i < ThresholdCount; i++)
            {
                OutputParameters[i].Value = double.NaN;
            }
            if (RangeFound(range))
            {
                bool[] found = new bool[ThresholdCount];
                int min = range[0];
                int max = range[1];
                // The row count is inclusive, so the baseline covers rows min to max.
                _baseline = new Statistics((TAMatrix)matrix, 0, 1, max - min + 1, min);
                // The scan starts at the row after the baseline range and runs to the end, so only
                // later data is tested.
                for (int i = max + 1; i < matrix.RowCount; i++)
                {
                    double x = matrix[i, 0];
                    double y = matrix[i, 1];
                    double expected = _baseline.GetYAt(x);
                    // Example: y 103 against an expected 100 gives 3 percent. An expected value of
                    // zero gives infinity, which counts as a crossing, unless y is also zero. In
                    // that case the result is NaN, which never exceeds a threshold.
                    double deviationPercentage = Math.Abs((y - expected) / expected) * 100.0;
                    for (int j = 0; j < ThresholdCount; j++)
                    {
                        if (IsThresholdActive(j))
                        {
                            // Only the first crossing is kept for each threshold; later rows
                            // cannot overwrite it.
                            if (!found[j])
                            {
                                if (deviationPercentage > GetThreshold(j))
                                {
                                    found[j] = true;
                                    OutputParameters[j].Value = x;
                                }
                            }
                        }
                    }
                }
            }
        }
        private double GetThreshold(int thresholdIndex)
        {
            // The percentage is read as a double; threshold index 1 reads input 4.
            return InputParameters[DeviationThresholdPercentage1IndexInput + thresholdIndex].Value;
        }

        private bool IsThresholdActive(int thresholdIndex)
        {
            return InputParameters[thresholdIndex].Scalar.GetBool();
        }

        private int GetActiveCount()
        {
            // Fixed at three, the number of threshold slots. It offsets limit curve slots and
            // limit labels.
            return 3;
        }
        private int GetActiveIndexFromThresholdIndex(int thresholdIndex)
        {
            // Threshold indices map one to one onto label positions.
            return thresholdIndex;
        }

        public override void GenerateTheoreticalCurve()
        {
            // Establish end point
            // If we have at least one finding, stretch end for pretty report
            double end = double.NegativeInfinity;
            int found = 0;
            for (int i = 0; i < 3; i++)
            {
                if (!double.IsNaN(OutputParameters[i].Value))
                {
                    found++;
                    if (OutputParameters[i].Value > end)
                    {
                        end = OutputParameters[i].Value;
                    }
                }
            }

            AnalysisMatrixInputData data = MatrixInputData;
            outputMatrix = data.OutputData[0];
            outputMatrix.RowCount = 3;
            double x1 = GetEndPointX(0);
            // When any threshold was crossed, the baseline runs 10 percent past the furthest
            // crossing. For example, x1 100 and a furthest crossing of 200 give x3 210. With no
            // crossing, the line stops at the second cursor.
            double x3 = found > 0 ? x1 + ((end - x1) * 1.1) : GetEndPointX(1);
            double y1 = _baseline.GetYAt(x1);
            double y3 = _baseline.GetYAt(x3);
            outputMatrix[0, 0] = x1;
            outputMatrix[1, 0] = (x1 + x3) / 2.0;
            outputMatrix[2, 0] = x3;
            outputMatrix[0, 1] = y1;
            outputMatrix[1, 1] = (y1 + y3) / 2.0;
            outputMatrix[2, 1] = y3;

            int outputIndex = 1;
            for (int outputType = 0; outputType < 3; outputType++)
            {
                // A threshold's segment is drawn only if the threshold is active and was crossed.
                bool active = IsThresholdActive(outputType) && (!double.IsNaN(OutputParameters[outputType].Value));
                // A 3x2 matrix is created for any missing slot from 1 to 3.
                if (data.OutputData.Count <= outputIndex)
                {
                    data.OutputData.Add(new AnalysisMatrix(3, 2));
                }
                outputMatrix = data.OutputData[outputIndex++];
                if (active)
                {
                    double x = OutputParameters[outputType].Value;
                    double y = _baseline.GetYAt(x);
                    // yy is the measured Y at the row nearest x, so the segment spans from the
                    // baseline to the data.
                    double yy = matrix[matrix.FindNearestIndex(0, x), 1];
                    outputMatrix[0, 0] = x;
                    outputMatrix[1, 0] = x;
                    outputMatrix[2, 0] = x;
                    outputMatrix[0, 1] = y;
                    outputMatrix[1, 1] = (y + yy) / 2.0;
                    outputMatrix[2, 1] = yy;
                }
                else
                {
                    // For an inactive or uncrossed threshold, all three rows collapse onto the
                    // baseline start, so the curve shows as a single point.
                    outputMatrix[0, 0] = x1;
                    outputMatrix[0, 1] = y1;
                    outputMatrix[1, 0] = x1;
                    outputMatrix[1, 1] = y1;
                    outputMatrix[2, 0] = x1;
                    outputMatrix[2, 1] = y1;
                }
            }
        }
        protected override void AddLimitCurves()
        {
            // For backwards compatibility only two X Cursors have been available.  We want to add to the file 
            // in a way that doesn't break previous version for RTM  (Sorry)
            AnalysisMatrixInputData data = MatrixInputData;
            // Limit points start at slot 4, after the three threshold slots, with one point per X
            // cursor.
            int outputIndex = GetActiveCount() + 1;
            for (int i = 0; i < XCursorCount; i++)
            {
                if (data.OutputData.Count <= outputIndex)
                {
                    AnalysisMatrix outputCurve = new AnalysisMatrix(1, 2);
                    data.OutputData.Add(outputCurve);
                }
                AnalysisMatrix outputMatrix = data.OutputData[outputIndex++];
                // This outputMatrix is now X, Y of the limit, place it in the zone
                outputMatrix[0, 0] = GetEndPointX(i);
                outputMatrix[0, 1] = GetEndPointY(i);
            }
        }

        protected override bool IsLabelVisible(AnalysisParameterType type, int index, out int labelIndex,
		out bool suppressText, AnalysisStepLabelVisibility labelVisibility)
        {
            bool visible = base.IsLabelVisible(type, index, out labelIndex,
				out suppressText, labelVisibility);
            if (type == AnalysisParameterType.LimitValue || type == AnalysisParameterType.LimitValueX || type == AnalysisParameterType.LimitValueY)
            {
                // Limit labels are shifted past the three threshold labels.
                labelIndex += GetActiveCount();
                return visible;
            }
            if (type == AnalysisParameterType.InputValue)
            {
                // Activity flags never show a label.
                if (index < ThresholdCount)
                {
                    visible = false;
                }
                else
                {
                    // Percentage inputs 3 to 5 map back to thresholds 0 to 2. They use label 0
                    // when the threshold was not crossed, otherwise label 1 plus the threshold
                    // index.
                    index -= ThresholdCount;
                    if (IsThresholdActive(index))
                    {
                        visible = visible;
                        labelIndex = double.IsNaN(OutputParameters[index].Value) ? 0 : 1 + GetActiveIndexFromThresholdIndex(index);
                    }
                    else
                    {
                        visible = false;
                    }
                }
            }
            else if (type == AnalysisParameterType.OutputValue)
            {
                AnalysisParameters op = OutputParameters;
                // Outputs follow the same rule: hidden when inactive, label 0 when not crossed,
                // otherwise label 1 plus the index.
                if (IsThresholdActive(index))
                {
                    visible = visible;
                    labelIndex = double.IsNaN(OutputParameters[index].Value) ? 0 : 1 + GetActiveIndexFromThresholdIndex(index);
                }
                else
                {
                    visible = false;
                }
            }
            return visible;
        }

        internal override int LabelCount
        {
            get
            {
                // GetActiveCount plus ThresholdCount, six labels in all.
                return GetActiveCount() + ThresholdCount;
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
                    inputParametersForm = new TRxxInputParametersForm(_model as TRxxModel);
                }
                return inputParametersForm;
            }
        }
        #endregion 
    }
}
