/*
 * Splits a measured curve into fitted Gaussian component curves, optionally skewed.
 * PeakDeconvolutionModel exists only to create a PeakDeconvolutionStep. The step's
 * GenerateTheoreticalCurve takes the detection range between the outer cursors and removes a
 * baseline, either flat or sloped. FitPeaks then repeatedly picks the residual's extreme point,
 * fits a curve around it and subtracts that curve from the residual. The summed fit becomes the
 * step's output curve. Each component, shifted back by the baseline, is stored as additional data
 * under fixed variable GUIDs, and peak integration analyses are queued for it. The options live in
 * InputParameters, and every input change makes the model refresh its cursor list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;
using System.Linq;
using MathNet.Numerics;
using MathNet.Numerics.Optimization;
using GaussianCurveFitting;
using CalroVex.CommonComponents.Variables;

// disable xml comment warning
#pragma warning disable 1591
namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    /// <summary>
    /// The model differs from its base only in the step it creates.
    /// </summary>
    public class PeakDeconvolutionModel : AnalysisModel
    {
        public PeakDeconvolutionModel(AnalysisModelDefinition definition) : base(definition) { }

        /// <summary>
        /// Override creation of the step to our own peak deconvolution step.
        /// </summary>
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition) {
            return new Models.Thermal2.PeakDeconvolutionStep(this, stepDefinition);
        }
    }

    /// <summary>
    /// Peak deconvolution analysis step.
    /// </summary>
    public class PeakDeconvolutionStep : RheologyWizardStep
    {
        /// <summary>
        /// Stays true until the first GenerateTheoreticalCurve call ends. While true, no
        /// additional-data removed or added events are raised.
        /// </summary>
        private bool _isFirstAnalysis = true;

        /// <summary>
        /// Entry i holds the variable GUIDs for the i-th fitted component: its plain curve, its
        /// normalized curve and its marker. The ten entries match MaxPeaksSupported.
        /// </summary>
        private List<(Guid normalGuid, Guid normalizedGuid, Guid markerGuid)> GaussianCurveGuidData { get; } = new List<(Guid, Guid, Guid)>()
        {
            (AnalysisVariableConstants.GaussianCurve1, AnalysisVariableConstants.GaussianCurve1Normalized, AnalysisVariableConstants.GaussianCurve1Marker),
            (AnalysisVariableConstants.GaussianCurve2, AnalysisVariableConstants.GaussianCurve2Normalized, AnalysisVariableConstants.GaussianCurve2Marker),
            (AnalysisVariableConstants.GaussianCurve3, AnalysisVariableConstants.GaussianCurve3Normalized, AnalysisVariableConstants.GaussianCurve3Marker),
            (AnalysisVariableConstants.GaussianCurve4, AnalysisVariableConstants.GaussianCurve4Normalized, AnalysisVariableConstants.GaussianCurve4Marker),
            (AnalysisVariableConstants.GaussianCurve5, AnalysisVariableConstants.GaussianCurve5Normalized, AnalysisVariableConstants.GaussianCurve5Marker),
            (AnalysisVariableConstants.GaussianCurve6, AnalysisVariableConstants.GaussianCurve6Normalized, AnalysisVariableConstants.GaussianCurve6Marker),
            (AnalysisVariableConstants.GaussianCurve7, AnalysisVariableConstants.GaussianCurve7Normalized, AnalysisVariableConstants.GaussianCurve7Marker),
            (AnalysisVariableConstants.GaussianCurve8, AnalysisVariableConstants.GaussianCurve8Normalized, AnalysisVariableConstants.GaussianCurve8Marker),
            (AnalysisVariableConstants.GaussianCurve9, AnalysisVariableConstants.GaussianCurve9Normalized, AnalysisVariableConstants.GaussianCurve9Marker),
            (AnalysisVariableConstants.GaussianCurve10, AnalysisVariableConstants.GaussianCurve10Normalized, AnalysisVariableConstants.GaussianCurve10Marker),
        };

        /// <summary>
        /// Set from FitPeaks. Element 0 is the x span of the detection range, followed by one x
        /// span for each peak that was attempted.
        /// </summary>
        private List<(double xStart, double xEnd)> _cursorXPositions = new List<(double xStart, double xEnd)>();

        /// <summary>
        /// Enum for the input parameters of this step.
        /// </summary>
        private enum InputParametersIndices
        {
            /// <summary>
            /// Each value is the position in InputParameters where that option is stored. The
            /// properties below read and write through these positions.
            /// </summary>
            UseSkewedGaussianCurve = 0,
            UseNegativeAmplitude = 1,
            NumPeaksToFind = 2,
            UseSlope = 3
        }

        /// <summary>
        /// The cursor parameter indices: 0 and 3 bound the detection range, and 1 and 2 bound the x
        /// range used to fit the first peak.
        /// </summary>
        public enum PeakDeconovlutionEndPoints
        {
            DetectionRangeLeftEndPoint,
            FirstCurveFitLeftEndPoint,
            FirstCurveFitRightEndPoint,
            DetectionRangeRightEndPoint,
        }

        /// <summary>
        /// Enum for LimitParameters (starting, ending index etc.) of this step.
        /// </summary>
        private enum RangeIndices
        {
            /// <summary>
            /// Positions in the two-element index array returned by GetXIndexRange.
            /// </summary>
            Left,
            Right
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model">model</param>
        /// <param name="definition">definition containing the parameters</param>
        public PeakDeconvolutionStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition) {
            // Goes through the setter, so the default is stored as an input parameter and raises a
            // cursor list change through the SetParameter override.
            NumPeaksToFind = 5;
        }

        public IAnalyseableView View { get; set; }

        /// <summary>
        /// Upper bound used by the NumPeaksToFind setter and by the form's validation.
        /// </summary>
        public int MaxPeaksSupported => 10;

        public bool UseSkew 
        { 
            get 
            {
                // Boolean options are stored as 1 or 0 in the parameter scalar.
                return InputParameters[(int)InputParametersIndices.UseSkewedGaussianCurve].Scalar.GetBool();
            }
            set
            {
                SetParameter(AnalysisParameterType.InputValue, (int)InputParametersIndices.UseSkewedGaussianCurve, value ? 1 : 0);
            }
        }
        
        public bool UseNegativeAmplitude
        {
            get
            {
                return InputParameters[(int)InputParametersIndices.UseNegativeAmplitude].Scalar.GetBool();
            }
            set
            {
                SetParameter(AnalysisParameterType.InputValue, (int)InputParametersIndices.UseNegativeAmplitude, value ? 1 : 0);
            }
        }

        public int NumPeaksToFind 
        {
            get
            {
                return InputParameters[(int)InputParametersIndices.NumPeaksToFind].Scalar.GetInt();
            }
            set
            {
                // A value above MaxPeaksSupported is ignored without notice, so the stored value
                // stays unchanged.
                if (value <= MaxPeaksSupported)
                {
                    SetParameter(AnalysisParameterType.InputValue, (int)InputParametersIndices.NumPeaksToFind, value);
                }
            }
        }

        public bool UseSlope
        {
            get
            {
                return InputParameters[(int)InputParametersIndices.UseSlope].Scalar.GetBool();
            }
            set
            {
                SetParameter(AnalysisParameterType.InputValue, (int)InputParametersIndices.UseSlope, value ? 1 : 0);
            }
        }

        public override IAnalysisInputParametersForm InputParametersForm
        {
            // Created on first access, then reused.
            get { return inputParametersForm ?? (inputParametersForm = new PeakDeconvolutionForm(_model as Models.Thermal2.PeakDeconvolutionModel)); }
        }

        public override bool AlwaysAdjust => _alwaysAdjust;
        private bool _alwaysAdjust = false;

        protected override bool RequiresClipping => false;

        public override void FinishAdjust()
        {
            base.FinishAdjust();
        }

        public override List<int> XCursorParametersVisible
        {
            get
            {
                List<int> visibleParameters = new List<int>();
                // All four cursors are shown until the step is finished; after that none are
                // shown.
                if (State != AnalysisStepState.Finished)
                {
                    visibleParameters.Add((int)PeakDeconovlutionEndPoints.DetectionRangeLeftEndPoint);
                    visibleParameters.Add((int)PeakDeconovlutionEndPoints.DetectionRangeRightEndPoint);
                    visibleParameters.Add((int)PeakDeconovlutionEndPoints.FirstCurveFitLeftEndPoint);
                    visibleParameters.Add((int)PeakDeconovlutionEndPoints.FirstCurveFitRightEndPoint);
                }
                return visibleParameters;
            }
        }

        public override List<int> XCursorParametersEnabled
        {
            get
            {
                List<int> enabledParameters = new List<int>();
                // Only the two first-curve-fit cursors can be dragged. The detection range cursors
                // are shown but stay fixed.
                if (State != AnalysisStepState.Finished)
                {
                    enabledParameters.Add((int)PeakDeconovlutionEndPoints.FirstCurveFitLeftEndPoint);
                    enabledParameters.Add((int)PeakDeconovlutionEndPoints.FirstCurveFitRightEndPoint);
                }
                return enabledParameters;
            }
        }

        public override int XCursorCount => 4;

        public void RaiseCursorListChangedEvent()
        {
            // Lets the form ask the model to refresh its cursors.
            _model.OnCursorListChanged();
        }

        private void ClearAllCurvesExceptOriginal()
        {
            // Removes entries from the last one down to index 2, so the first two stay. Going
            // backwards keeps the remaining indices valid; for example, a count of 5 removes
            // indices 4, 3 and 2.
            int lastGridIndex = this.MatrixInputData.OutputData.Count - 1;
            for (int i = lastGridIndex; i > 1; i--)
            {
                MatrixInputData.OutputData.Remove(MatrixInputData.OutputData[i]);
            }
        }

        /// <summary>
        /// Generate Theoretical Curve
        /// </summary>
        public override void GenerateTheoreticalCurve()
        {   
            // Column 0 holds x and column 1 holds y. The baseline is subtracted from these list
            // copies, not from the matrix.
            List<double> allXs = new List<double>(matrix.GetColumn(0));
            List<double> allYs = new List<double>(matrix.GetColumn(1));

            int[] indices = GetXIndexRange((int)PeakDeconovlutionEndPoints.DetectionRangeLeftEndPoint, (int)PeakDeconovlutionEndPoints.DetectionRangeRightEndPoint, true);

            // Without a detection range there is nothing to fit, so the previous results are left
            // as they are.
            if (!RangeFound(indices))
            {
                return;
            }

            int curveStartIndex = indices[(int)RangeIndices.Left];
            int curveEndIndex = indices[(int)RangeIndices.Right];
            double yStart = allYs[curveStartIndex];
            double yEnd = allYs[curveEndIndex];
            double baselineMin = yStart;
            double slope = 0;

            // Sloped baseline: the straight line from the first detection point to the last one is
            // subtracted.
            if (UseSlope)
            {
                slope = CurveUtility.ComputeSlope(allXs[curveStartIndex], yStart, allXs[curveEndIndex], yEnd);
                
                double baselineOffset = baselineMin;
                double currentX = allXs[curveStartIndex];
                for (int i = curveStartIndex; i < curveEndIndex; ++i)
                {
                    double nextX = allXs[i];
                    double deltaX = nextX - currentX;

                    // The offset starts at yStart and grows by slope times the x step. With slope
                    // 2, x values 0, 1, 2 and yStart 5, the offsets are 5, 7 and 9. The first step
                    // has a delta of 0, and the loop stops before curveEndIndex.
                    baselineOffset = baselineOffset + (slope * deltaX);
                    allYs[i] = allYs[i] - baselineOffset;
                    currentX = nextX;
                }
            }
            else
            {
                if (UseNegativeAmplitude)
                {
                    // For downward peaks the higher end is used as the baseline, so the peaks
                    // become negative. For upward peaks the lower end is used; with yStart 3 and
                    // yEnd 5, 3 is subtracted.
                    baselineMin = yStart > yEnd ? yStart : yEnd;
                }
                else
                {
                    baselineMin = yStart < yEnd ? yStart : yEnd;
                }
                for (int i = indices[(int)RangeIndices.Left]; i < indices[(int)RangeIndices.Right]; ++i)
                {
                    allYs[i] = allYs[i] - baselineMin;
                }
            }
            
            List<double> rawYs;
            List<List<double>> curveOutputs;
            List<int> foundPeaks;
            // Fitting starts from minY 0. UseNegativeAmplitude is passed as findMin, so peaks are
            // searched at minima. allYs is changed in place and comes back as the residual.
            var cursorInformation = FitPeaks(allXs, 
                                             allYs, 
                                             0, 
                                             NumPeaksToFind, 
                                             UseSkew, 
                                             false,
                                             35000,
                                             UseNegativeAmplitude,
                                             UseSlope,
                                             slope);
            rawYs = cursorInformation.residualRawData;
            curveOutputs = cursorInformation.gaussianData;
            foundPeaks = cursorInformation.peakIndices;
            // If no component fitted successfully, the existing output, additional data and queued
            // analyses are all kept.
            if (curveOutputs.Count > 0)
            {
                _cursorXPositions = cursorInformation.cursorXPositions;
                ClearAllCurvesExceptOriginal();
                // Each component spans the detection range, from the left index up to but not
                // including the right index. Adding them point by point gives the total fit.
                List<double> result = new List<double>(curveOutputs[0]);
                for (int i = 1; i < curveOutputs.Count; ++i)
                {
                    for (int j = 0; j < curveOutputs[i].Count; ++j)
                    {
                        result[j] += curveOutputs[i][j];
                    }
                }
                // Shifts the summed fit back up by the flat baseline value, so it lines up with
                // the original data.
                result = CurveUtility.TranslateY(result, baselineMin);

                // The x values are taken over the same range as the components, so the x and y
                // lists have equal length.
                SetOutputCurve(allXs.Skip(indices[(int)RangeIndices.Left]).Take(indices[(int)RangeIndices.Right] - indices[(int)RangeIndices.Left]).ToList(), result);

                List<TAVector> processedCurves = new List<TAVector>();
                for (int i = 0; i < curveOutputs.Count; ++i)
                {
                    List<double> translatedCurve = CurveUtility.TranslateY(curveOutputs[i], baselineMin);
                    processedCurves.Add(new TAVector(translatedCurve));
                }

                // Builds one matrix column for each component, every column already shifted by the
                // baseline.
                TAMatrix outputCurveMatrix = new TAMatrix(processedCurves[0].Count, processedCurves.Count);
                for (int i = 0; i < processedCurves.Count; ++i)
                {
                    TAVector curVec = processedCurves[i];
                    outputCurveMatrix.CopyColumnFrom(i, curVec);
                }

                // Additional curves are drawn on y axis 0.
                _model.UseSpecificYAxisIndexForAdditionalData = true;
                _model.YAxisIndexToUseForAdditionalData = 0;

                Guid originalGuid = this.MatrixInputData.Variables[1];
                IVariableRelationships originalTAVariable = VariablesManager.Instance.FindVariable(originalGuid);

                // A normalized relationship index of 1 marks the original as normalized, which
                // selects the normalized GUIDs below.
                bool isNormalized = originalTAVariable.GetVariableRelationshipIndex(Variable.NormalizedRelationship) == 1;

                int curCurveIndex = indices[(int)RangeIndices.Left];
                // Maps each component point to its row in the full data. With a left index of 100,
                // the rows are 100, 101 and so on.
                int[] indexArray = new int[curveOutputs[0].Count];
                for (int i = 0; i < indexArray.Length; ++i)
                {
                    indexArray[i] = curCurveIndex;
                    ++curCurveIndex;
                }

                List<Guid> removedCurveGuids = new List<Guid>();
                // On later runs, the GUIDs of the old curves are saved before removal so the
                // removed event can name them.
                if (!_isFirstAnalysis)
                {
                    removedCurveGuids = this._additionalInputZoneData.Select(x => x.Variable).ToList();
                }
                RemoveAdditionalData();
                if (removedCurveGuids.Count > 0)
                {
                    AnalysisManager.Instance.RaiseAdditionalDataRemoved(new AdditionalDataRemovedEventArgs(_model, removedCurveGuids));
                }
                // The same list is reused to collect the GUIDs of the new curves.
                removedCurveGuids.Clear();
                for (int csCount = 0; csCount < outputCurveMatrix.ColumnCount; ++csCount)
                {
                    // use the normalized curve if the active original is normalized
                    Guid curveGuid = isNormalized ? this.GaussianCurveGuidData[csCount].normalizedGuid : this.GaussianCurveGuidData[csCount].normalGuid;
                    double[] arr = outputCurveMatrix[csCount].ToArray();
                    AddAdditionalInputZoneData(curveGuid, this.GaussianCurveGuidData[csCount].markerGuid, arr, indexArray, false, 0d, false);
                    removedCurveGuids.Add(curveGuid);
                }

                if (!_isFirstAnalysis)
                {
                    // The added event is raised only on later runs, matching the removed event
                    // above.
                    AnalysisManager.Instance.RaiseAdditionalDataAdded(new AdditionalDataAddedEventArgs(_model, removedCurveGuids));
                }
                // The stored cursor x positions must already be set here, because queued
                // integrations read them.
                QueueUpAllPeakIntegrations(removedCurveGuids);
            }
            _isFirstAnalysis = false;
        }

        void QueueUpAllPeakIntegrations(List<Guid> curveGuids)
        {
            // Replaces any earlier queue. One integration is queued with Guid.Empty, then one for
            // each curve i where i + 1 is less than the number of stored ranges. For example, 3
            // curves and 4 ranges queue all three curves.
            this.QueuedAnalyses.Clear();
            QueueUpPeakIntegration(Guid.Empty);
            for (int i = 0; i < curveGuids.Count; ++i)
            {
                if (i + 1 < this._cursorXPositions.Count)
                {
                    QueueUpPeakIntegration(curveGuids[i]);
                }
            }
        }

        protected override void GuessStartParameters()
        {
            // Adds nothing to the base behaviour.
            base.GuessStartParameters();
        }

        /// <summary>
        /// Left empty: the results are produced by GenerateTheoreticalCurve.
        /// </summary>
        protected override void DoAnalysis()
        {
        }

        private void QueueUpPeakIntegration(Guid analysisYVariable)
        {
            AnalysisModel model = AnalysisManager.Instance.Create(AnalysisModels.PeakIntegration);
            // If the input data cannot be copied from this step, nothing is queued for this curve.
            if (!((AnalysisStep)model.Step).CopyInputDataFrom(this, true, true))
            {
                return;
            }

            // Marks the new integration as queued and linked to this model.
            model.IsQueued = true;
            ((AnalysisStep)model.Step).AssociatedAutoAnalysis = _model.Id;

            PeakIntegrationStep peakStep = model.Step as PeakIntegrationStep;
            // Uses a linear two-point baseline without onset. Both limits come from the first
            // stored range, which is the detection range.
            peakStep.BaselineType = PeakIntegrationBaseline.Linear;
            peakStep.LinearBaselineType = PeakIntegrationLinearBaseline.DoublePoint;
            peakStep.CalculateOnset = false;
            peakStep.LimitParameters[(int)PeakIntegrationStep.PeakIntegrationLimitParams.LowerLimit].Value = this._cursorXPositions[0].xStart;
            peakStep.LimitParameters[(int)PeakIntegrationStep.PeakIntegrationLimitParams.UpperLimit].Value = this._cursorXPositions[0].xEnd;
            QueuedAnalysis queuedAnalysis = new QueuedAnalysis(model, false, true, 0);
            queuedAnalysis.AnalysisYVariableToUse = analysisYVariable;
            this.QueuedAnalyses.Add(queuedAnalysis);
        }


        /// <summary>
        /// Overwrites the step's output matrix with x in column 0 and y in column 1. The row count
        /// comes from xs, so ys must be at least that long.
        /// </summary>
        private void SetOutputCurve(List<double> xs, List<double> ys)
        {
            outputMatrix.RowCount = xs.Count;
            for (int i = 0; i < xs.Count; i++)
            {
                outputMatrix[i, 0] = xs[i];
                outputMatrix[i, 1] = ys[i];
            }
        }

        private void AddOutputCurve(List<double> xs, List<double> ys)
        {
            // Appends a new two-column matrix to OutputData, with its row count set from ys.
            AnalysisMatrix analysisMatrix = new AnalysisMatrix(100, 2);
            analysisMatrix.RowCount = ys.Count;
            for (int i = 0; i < xs.Count; ++i)
            {
                analysisMatrix[i, 0] = xs[i];
                analysisMatrix[i, 1] = ys[i];
            }
            this.MatrixInputData.OutputData.Add(analysisMatrix);
        }

        /// <summary>
        /// Immutable holder for the baseline, width, amplitude, center and skew of one fitted
        /// curve.
        /// </summary>
        private class GaussianCurveData
        {
            public double BaselineY { get; private set; }

            public double Width { get; private set; }

            public double Amplitude { get; private set; }

            public double CenterX { get; private set; }

            public double Skew { get; private set; }

            public GaussianCurveData(double baselineY, double width, double amplitude, double centerX, double skew)
            {
                BaselineY = baselineY;
                Width = width;
                Amplitude = amplitude;
                CenterX = centerX;
                Skew = skew;
            }
        }

        (List<double> residualRawData, List<List<double>> gaussianData, List<int> peakIndices, List<(double xStart, double xEnd)> cursorXPositions) FitPeaks(List<double> fullXSignal,
                                                                                                                                                            List<double> fullYSignal,
                                                                                                                                                            double minY,
                                                                                                                                                            int numPeaksToFind,
                                                                                                                                                            bool useSkew,
                                                                                                                                                            bool isInverted,
                                                                                                                                                            int maxIterations = 35000,
                                                                                                                                                            bool findMin = false,
                                                                                                                                                            bool useSlope = false,
                                                                                                                                                            double slope = 0)
        {
            // FitPeaks returns the residual (the caller's y list, changed in place), one curve per
            // successful fit, the index of every picked peak, and the detection range followed by
            // one fit range per attempted peak.
            List<List<double>> gaussianWaveforms = new List<List<double>>();
            List<int> foundPeakIndices = new List<int>();
            int curNumPeaksFound = 0;

            // Reads the outer cursors for the detection range and the inner cursors for the first
            // fit range.
            int[] indices = GetXIndexRange((int)PeakDeconovlutionEndPoints.DetectionRangeLeftEndPoint, (int)PeakDeconovlutionEndPoints.DetectionRangeRightEndPoint, true);
            int[] curveIndices = GetXIndexRange((int)PeakDeconovlutionEndPoints.FirstCurveFitLeftEndPoint, (int)PeakDeconovlutionEndPoints.FirstCurveFitRightEndPoint, true);
            int detectionRangeLeftIndex = indices[(int)RangeIndices.Left];
            int detectionRangeRightIndex = indices[(int)RangeIndices.Right];
            int detectionRangeSize = detectionRangeRightIndex - detectionRangeLeftIndex;
            List<(double xStart, double xEnd)> thresholdRangesFound = new List<(double xStart, double xEnd)>();
            thresholdRangesFound.Add((fullXSignal[detectionRangeLeftIndex], fullXSignal[detectionRangeRightIndex]));


            // Take followed by Skip keeps indices from left up to but not including right. With
            // left 10 and right 15, that is indices 10 to 14.
            double[] allXs = fullXSignal.Take(detectionRangeRightIndex).Skip(detectionRangeLeftIndex).ToArray();
            double[] allYs = fullYSignal.Take(detectionRangeRightIndex).Skip(detectionRangeLeftIndex).ToArray();


            while (curNumPeaksFound < numPeaksToFind)
            {
                List<double> curveOutput = null;
                // IndexOf returns the first position of the extreme value in the window, which is
                // then shifted back to an index in the full data.
                int peakIndex = allYs.ToList().IndexOf(findMin ? allYs.Min() : allYs.Max());
                peakIndex += detectionRangeLeftIndex;

                double yAtIndex = fullYSignal[peakIndex];
                double xAtIndex = fullXSignal[peakIndex];
                foundPeakIndices.Add(peakIndex);

                curNumPeaksFound += 1;

                // if we're on the first curve, use the selected curve range, otherwise find the width of the curve by its half height
                int leftIndex = 0;
                int rightIndex = 0;
                // The first peak is fitted over the range set by the inner cursors. Later peaks
                // use a width found at half the peak height.
                if (curNumPeaksFound == 1)
                {
                    leftIndex = curveIndices[(int)RangeIndices.Left];
                    rightIndex = curveIndices[(int)RangeIndices.Right];
                }
                else
                {
                    (int, int) firstPass = CurveUtility.FindGaussianCurveWidthByHalfHeight(fullYSignal.ToList(), peakIndex, yAtIndex * 0.5, findMin);
                    leftIndex = firstPass.Item1;
                    rightIndex = firstPass.Item2;
                }

                // Clamps the range to valid indices before they are used to index fullXSignal.
                leftIndex = leftIndex > 0 ? leftIndex : 0;
                rightIndex = rightIndex < fullYSignal.Count 
                            ? rightIndex 
                            : fullYSignal.Count - 1;

                thresholdRangesFound.Add((fullXSignal[leftIndex], fullXSignal[rightIndex]));
                int width = rightIndex - leftIndex;
                double[] xs = fullXSignal.Take(rightIndex).Skip(leftIndex).ToArray();
                double[] ys = fullYSignal.Take(rightIndex).Skip(leftIndex).ToArray();
                // An empty fit range stops the search, leaving fewer curves than requested.
                if(xs.Count() == 0)
                {
                    break;
                }

                if (useSkew)
                {
                    // The fit starts from amplitude equal to the peak y, center at the peak x,
                    // width 2 and skew 0, with tolerance 1e-8. If the fit runs out of iterations,
                    // no curve is added, but the peak still counts toward numPeaksToFind, so the
                    // loop always ends.
                    try
                    {
                        (double amplitude, double centerX, double width, double skew) estimates = Fit.Curve(xs,
                                                                                                                  ys,
                                                                                                                  CurveUtility.CreateSkewedGaussianCurveFromX,
                                                                                                                  yAtIndex,
                                                                                                                  xAtIndex,
                                                                                                                  2,
                                                                                                                  0,
                                                                                                                  1e-8,
                                                                                                                  maxIterations);

                        // The fitted curve is evaluated over the detection-range x values, so
                        // every component lines up point by point with the window.
                        curveOutput = CurveUtility.CreateSlopedSkewedGaussianCurve(allXs.ToList(), slope, minY, estimates.amplitude, estimates.centerX, estimates.width, estimates.skew);
                        gaussianWaveforms.Add(curveOutput);
                    }
                    catch (MaximumIterationsException)
                    {
                        // just swallow errors because it could throw off the entire test
                    }
                }
                else
                {
                    try
                    {
                        (double amplitude, double centerX, double width) estimates = Fit.Curve(xs,
                                                                                                                    ys,
                                                                                                                    CurveUtility.CreateGaussianCurveFromX,
                                                                                                                    yAtIndex,
                                                                                                                    xAtIndex,
                                                                                                                    2,
                                                                                                                    1e-8,
                                                                                                                    maxIterations);

                        // The plain Gaussian fit starts from the same amplitude, center and width
                        // guesses, and is evaluated with a skew of 0.
                        curveOutput = CurveUtility.CreateSlopedSkewedGaussianCurve(allXs.ToList(), slope, minY, estimates.amplitude, estimates.centerX, estimates.width, 0);
                        gaussianWaveforms.Add(curveOutput);
                    }
                    catch(MaximumIterationsException)
                    {
                        // just swallow errors because it could throw off the entire test
                    }

                    if (curNumPeaksFound > MaxPeaksSupported)
                    {
                        break;
                    }
                }

                // subtract this new curve
                if (curveOutput != null)
                {
                    for (int i = 0; i < curveOutput.Count; ++i)
                    {
                        // Subtracts the fitted curve from the residual. Offsetting by the left
                        // index maps each curve point back to its row in the full data.
                        fullYSignal[i + detectionRangeLeftIndex] = fullYSignal[i + detectionRangeLeftIndex] - curveOutput[i];
                    }
                }

                // The next peak is searched in the updated residual, so peaks already fitted do
                // not dominate again.
                allYs = fullYSignal.Take(detectionRangeRightIndex).Skip(detectionRangeLeftIndex).ToArray();
            }

            return (fullYSignal, gaussianWaveforms, foundPeakIndices, thresholdRangesFound);
        }

        internal override void SetParameter(AnalysisParameterType type, int index, double value)
        {
            // Any change to an input value makes the model refresh its cursor list. This is how
            // edits from the form reach the display.
            base.SetParameter(type, index, value);
            if (type == AnalysisParameterType.InputValue)
            {
                _model.OnCursorListChanged();
            }
        }
    }
}
