/*
 * Smooths the y column of the step's data and writes the results into the output matrix. Type
 * picks one of three methods: FFT smoothing, a sliding cubic polynomial fit, or a sliding
 * straight-line least-squares fit. Window is read either as a fixed number of points or as a
 * percentage, according to WindowType. PostAnalysis then tags each output point with its original
 * input point number, so smoothed points can be matched back to the input.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;


namespace CalroVex.CommonComponents.Analysis.Models
{
    public class SmoothingStep : WizardStep
    {
        /// <summary>
        /// Window size: a point count when WindowType is Fixed, otherwise a percentage of the data
        /// (of the rows for FFT and polynomial smoothing, of the x span for least squares).
        /// </summary>
        public double Window { get; set; }
        public DerivativeAndSmoothingWindowType WindowType = DerivativeAndSmoothingWindowType.Percent;
        public SmoothingType Type = SmoothingType.LeastSquaresWindow;

        public SmoothingStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }

        protected override void DoAnalysis()
        {
            AnalysisMatrix inputMatrix = matrix;

            if (Type == SmoothingType.FFT || Type == SmoothingType.FFT)
            {
                int count = inputMatrix.RowCount;
                // Example: 200 rows with a 5 percent window give 10; a fixed window uses Window
                // directly.
                int PMetric = (int)((WindowType == DerivativeAndSmoothingWindowType.Fixed) ? Window : ((double)count * Window / 100.0)/*percent*/);

                PMetric = Math.Min(count, PMetric);

                // Smooths column 1 of the output matrix in place with the computed metric.
                outputMatrix.FFTSmooth(1, PMetric);
            }
            else if (Type == SmoothingType.Polynomial)
            {
                int degree = 3;
                int dataCount = inputMatrix.RowCount;
                // Half the window on each side: Window / 2 points, or dataCount * Window / 200 for
                // a percentage, which is half of Window percent of the rows.
                int halfWindow = (int)((WindowType == DerivativeAndSmoothingWindowType.Fixed) ? (Window / 2.0) : ((double)dataCount * Window / 200.0));
                // Keeps the window within the data; for example, 10 rows and halfWindow 7 give 11
                // / 2 - 1 = 4.
                if (halfWindow >= (dataCount + 1) / 2)
                {
                    halfWindow = (dataCount + 1) / 2 - 1;
                }
                // A cubic needs at least four points, so a half window under 2 is raised to 3 / 2
                // + 1 = 2, a five-point window.
                if (halfWindow * 2 < degree)
                {
                    halfWindow = degree / 2 + 1;
                }
                int startoffset = halfWindow;
                int endoffset = halfWindow;

                // Example: 2000 rows refit every 4 points and reuse the last fit in between; under
                // 1000 rows, every point gets a new fit.
                int NthWindow = Math.Max(dataCount / 500, 1);	//compute new fit every NthWindow data points

                Polynomial poly = null;
                for (int i = startoffset; i < dataCount - endoffset; i++)
                {
                    // Make new fit if this is the first point of a new window where normally i - startpoint = 0
                    // but could be negative if it is not the full window width is not available
                    int lowPoint = i - halfWindow;
                    int highPoint = i + halfWindow;

                    // True on the first pass because i starts at halfWindow, so poly is set before
                    // it is used.
                    if ((i - halfWindow) % NthWindow == 0)
                    {
                        // Fits rows lowPoint through highPoint, 2 * halfWindow + 1 points centred
                        // on i.
                        poly = new Polynomial(inputMatrix, 0, 1, degree, lowPoint, highPoint - lowPoint + 1);
                    }

                    outputMatrix[i, 1] = poly.GetPointValue(outputMatrix[i, 0]);

                    // Extrapolate backwards for the first point and forward for the last
                    if (i == startoffset || i == dataCount - endoffset - 1)
                    {
                        int direction = (i == startoffset) ? -1 : 1;
                        for (int j = 1; j <= startoffset; j++)
                        {
                            outputMatrix[i + j * direction, 1] = poly.GetPointValue(outputMatrix[i + j * direction, 0]);
                        }
                    }
                }
            }
            else // least squares
            {
                DoLeastSquares(inputMatrix, outputMatrix);
            }
        }

        /// <summary>
        /// Slides a window along the rows and keeps a running Statistics of the points inside it,
        /// adding new points at the top and removing old ones at the bottom. The fitted y at each
        /// point's own x becomes its smoothed value.
        /// </summary>
        internal void DoLeastSquares(TAMatrix thisInputMatrix, TAMatrix thisOutputMatrix)
        {

            if (WindowType == DerivativeAndSmoothingWindowType.Percent)
            {
                // Half of Window percent of the x span; it is negative when x decreases along the
                // rows, so that branch reverses the comparisons. Example: x from 0 to 100 with
                // Window 10 gives 5, so at z = 50 the window covers x from 45 up to but not
                // including 55.
                double xWidth = ((thisInputMatrix[thisInputMatrix.RowCount - 1, 0] - thisInputMatrix[0, 0]) * Window / 100.0) / 2.0;

                Statistics stats = new Statistics();

                int low = 0;
                double lowX = thisInputMatrix[low, 0];
                double lowY = thisInputMatrix[low, 1];
                // The first point seeds the window; low and high both start at row 0.
                stats.AddPoint(lowX, lowY);

                int high = 0;

                int count = thisInputMatrix.RowCount;

                for (int i = 0; i < count; i++)
                {
                    double z = thisInputMatrix[i, 0];

                    if (xWidth > 0)
                    {
                        if (z - lowX > xWidth)
                        {
                            // Drops points that fall more than xWidth behind z.
                            do
                            {
                                stats.RemovePoint(lowX, lowY);
                                low++;
                                lowX = thisInputMatrix[low, 0];
                                lowY = thisInputMatrix[low, 1];
                            } while (z - lowX > xWidth);
                        }
                    }
                    else
                    {
                        if (z - lowX < xWidth)
                        {
                            do
                            {
                                stats.RemovePoint(lowX, lowY);
                                low++;
                                lowX = thisInputMatrix[low, 0];
                                lowY = thisInputMatrix[low, 1];
                            } while (z - lowX < xWidth);
                        }
                    }

                    // Add next data 'pair'
                    bool pointInRange;

                    // Adds following points while they lie within xWidth ahead of z, stopping at
                    // the last row.
                    do
                    {
                        pointInRange = false;
                        if (high < count - 1)
                        {
                            double highX = thisInputMatrix[high + 1, 0];
                            if (xWidth > 0)
                            {
                                if ((highX - z) < xWidth)
                                {
                                    high++;
                                    highX = thisInputMatrix[high, 0];
                                    double highY = thisInputMatrix[high, 1];
                                    stats.AddPoint(highX, highY);
                                    pointInRange = true;

                                }
                            }
                            else
                            {
                                if ((highX - z) > xWidth)
                                {
                                    high++;
                                    highX = thisInputMatrix[high, 0];
                                    double highY = thisInputMatrix[high, 1];
                                    stats.AddPoint(highX, highY);
                                    pointInRange = true;
                                }
                            }
                        }
                    } while (pointInRange);

                    // now compute new smoothed value
                    double newY = stats.GetYAt(z);
                    // Each output point takes the fitted line's value at its own x.
                    thisOutputMatrix[i, 1] = newY;
                }

            }
            // otherwise fixed points
            else
            {
                // Fixed window: half the point count on each side, truncated, so Window 7 keeps
                // rows i - 3 to i + 3, or fewer near the ends.
                int xWidth = (int)(Window / 2.0);

                Statistics stats = new Statistics();

                int low = 0;
                double lowX = thisInputMatrix[low, 0];
                double lowY = thisInputMatrix[low, 1];
                stats.AddPoint(lowX, lowY);

                int high = 0;

                int count = thisInputMatrix.RowCount;

                for (int i = 0; i < count; i++)
                {
                    double z = thisInputMatrix[i, 0];

                    // Removes rows more than xWidth behind i.
                    while (i - low > xWidth)
                    {
                        stats.RemovePoint(lowX, lowY);
                        low++;
                        lowX = thisInputMatrix[low, 0];
                        lowY = thisInputMatrix[low, 1];
                    }


                    // Add next data 'pair'
                    bool pointInRange;

                    do
                    {
                        pointInRange = false;
                        if (high < count - 1)
                        {
                            double highX = thisInputMatrix[high + 1, 0];
                            // Adds rows up to xWidth ahead of i.
                            if ((high + 1 - i) <= xWidth)
                            {
                                high++;
                                highX = thisInputMatrix[high, 0];
                                double highY = thisInputMatrix[high, 1];
                                stats.AddPoint(highX, highY);
                                pointInRange = true;

                            }
                        }
                    } while (pointInRange);

                    // now compute new smoothed value
                    double newY = stats.GetYAt(z);
                    thisOutputMatrix[i, 1] = newY;
                }

            }

        }
        protected override void PostAnalysis()
        {
            base.PostAnalysis();

            //Add information to allow user to identify corresponding input data points

            AnalysisMatrixInputData data = MatrixInputData;
            // Only the first output zone is tagged, with one original point number per output
            // point, flagged as not from the experiment.
            IResultsZone outputZone = data.OutputZones[0];
            outputZone.Matrix.AddVariable(AnalysisVariableConstants.OriginalPointNumber);
            for (int i = 0, count = outputZone.Matrix.PointCount; i < count; i++)
            {
                outputZone.Matrix.SetValue(AnalysisVariableConstants.OriginalPointNumber, i, data.InputDataPointNumbers[0][i], FromExperiment.No);
            }

        }

        internal override bool SupportsLimitAdjust
        {
            get { return false; }
        }

        /// <summary>
        /// Clipping is required, and limit adjustment is not supported for this step.
        /// </summary>
        protected override bool RequiresClipping
        {
            get { return true; }
        }

    }
}
