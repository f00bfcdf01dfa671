using System;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    /// <summary>
    /// Static helpers that remove a baseline offset and taper both ends of a sampled signal before
    /// it is transformed, optionally leaving room for zero padding.
    /// </summary>
    internal class SignalConditioning
    {
        /// <summary>
        /// This maths function produces apodization windows for signal conditioning
        /// </summary>
        /// <param name="riseIdx">Index where the rising principal lobe is zero</param>
        /// <param name="risePoints">How many points the rising principal lobe takes</param>
        /// <param name="fallIdx">Index where the falling principal lobe is zero</param>
        /// <param name="fallPoints">How many points the falling principal lobe takes</param>
        private static double[] ApodizationWindowGenerator(int totalPointCount, int riseIdx, int risePoints, int fallIdx, int fallPoints)
        {
            double[] apodizationWindow = new double[totalPointCount];

            for (int i = 0; i < totalPointCount; ++i)
            {
                if (i < riseIdx + risePoints) // Rising side (Start of window + sine curve width)
                {
                    int pointIdx = i - riseIdx;
                    // The rise is zero before riseIdx and follows a quarter sine up to one; with
                    // riseIdx 0 it starts at sin(0) = 0, so the first sample is always fully
                    // suppressed.
                    apodizationWindow[i] = pointIdx >= riseIdx ? Math.Sin(Math.PI * 0.5 * pointIdx / risePoints) : 0.0;
                }
                else if (i >= riseIdx + risePoints && i < fallIdx) // Top window region
                {
                    apodizationWindow[i] = 1.0;
                }
                else // Falling side
                {
                    // Offsetting by one makes the sample at fallIdx take cos(pi/2/fallPoints)
                    // instead of one, so the fall takes exactly fallPoints non-zero samples before
                    // reaching zero.
                    int pointIdx = i - fallIdx + 1; // +1 is added because the fall curve start one point earlier, otherwise it's gonna be zero at fallIdx
                    // With fallPoints zero no sample falls below the bound, so every point from
                    // fallIdx on is zero; here fallIdx then equals pointCount and the loop never
                    // reaches it.
                    apodizationWindow[i] = pointIdx < fallPoints ? Math.Cos(Math.PI * 0.5 * pointIdx / fallPoints) : 0.0;
                }
            }

            return apodizationWindow;
        }


        private static void ConditionSignalImpl(int pointCount, ref double[] signalData, double deltaTime, double startBaselineTime, double endBaselineTime)
        {
            // Baseline times are truncated to whole samples, e.g. 0.25 s at 0.01 s spacing gives
            // 25 points; times shorter than one sample give zero points and no taper on that side.
            int startBaselinePointCount = (int)(startBaselineTime / deltaTime);
            int endBaselinePointCount = (int)(endBaselineTime / deltaTime);

            // The window spans only the measured points, so any padding past pointCount stays zero
            // and is never windowed.
            var apodizationWindow = ApodizationWindowGenerator(pointCount, 0, startBaselinePointCount, pointCount - endBaselinePointCount, endBaselinePointCount);

            // Calculate baseline as the average of the start and end regions
            // If the point count is zero, force the baseline to be zero
            double sampleStartSum = 0.0;
            for (int i = 0; i < startBaselinePointCount; ++i)
            {
                sampleStartSum += signalData[i];
            }

            double sampleEndSum = 0.0;
            for (int i = pointCount - endBaselinePointCount; i < pointCount; ++i)
            {
                sampleEndSum += signalData[i];
            }

            double sampleStartMean = startBaselinePointCount > 0 ? sampleStartSum / startBaselinePointCount : 0.0;
            double sampleEndMean = endBaselinePointCount > 0 ? sampleEndSum / endBaselinePointCount : 0.0;

            // The baseline is the mean of both end regions; if only one region exists the missing
            // side counts as zero and halves the offset removed.
            double baseline = (sampleStartMean + sampleEndMean) / 2.0;


            // Apply baseline and window to signal data so effect is eliminated for the end of the sample
            for (int i = 0; i < pointCount; ++i)
            {
                // The baseline is subtracted before windowing so the taper drives the signal to
                // zero rather than to its offset.
                signalData[i] = (signalData[i] - baseline) * apodizationWindow[i];
            }
        }

        /// <summary>
        /// Copies one matrix variable into an array, conditions it in place and returns it,
        /// possibly longer than the source when padding is requested.
        /// </summary>
        public static double[] ConditionSignal(ResultsMatrix matrix, int varId, double deltaTime, double startBaselineTime, double endBaselineTime, double wFundamental, bool padData, out int paddingFactor)
        {
            int pointCount = matrix.PointCount;
            int resultingPointCount = pointCount;

            // Calculate padded point count
            paddingFactor = 1;
            if (padData)
            {
                if (startBaselineTime > 0.0 && endBaselineTime > 0.0) // Zero-crossing can only be applied if there are enough points to apodize the signal
                {
                    double sampleSystemTime = pointCount * deltaTime; // Milliseconds (samples of 1 millisecond for 1 KHz)
                    double sampleOscSine = 2 * Math.PI / wFundamental; // Milliseconds
                    double partialSine = sampleSystemTime / sampleOscSine;

                    // Pads up to the next whole oscillation, e.g. 2.4 periods of 100 samples each
                    // add (3 - 2.4) * 100 = 60 zero points; an exact whole number of periods adds
                    // none.
                    resultingPointCount += (int)((Math.Ceiling(partialSine) - partialSine) * sampleOscSine / deltaTime);
                    // Reports the whole period count the padded data spans, so callers can locate
                    // the fundamental bin.
                    paddingFactor = (int)Math.Ceiling(partialSine);
                }
            }

            double[] sampleData = new double[resultingPointCount]; // sample data in milliseconds
            for (int i = 0; i < pointCount; ++i)
            {
                sampleData[i] = matrix.GetDouble(varId, i);
            }

            ConditionSignalImpl(pointCount, ref sampleData, deltaTime, startBaselineTime, endBaselineTime);

            return sampleData;
        }

        /// <summary>
        /// Same as ConditionSignal but reads from a plain array; signalRaw itself is never
        /// modified, only copied.
        /// </summary>
        public static double[] ConditionSignalDirect(ref double[] signalRaw, double deltaTime, double startBaselineTime, double endBaselineTime, double wFundamental, bool padData, out int paddingFactor)
        {
            int pointCount = signalRaw.Length;
            int resultingPointCount = pointCount;

            // Calculate padded point count
            paddingFactor = 1;
            if (padData)
            {
                if (startBaselineTime > 0.0 && endBaselineTime > 0.0) // Zero-crossing can only be applied if there are enough points to apodize the signal
                {
                    double sampleSystemTime = pointCount * deltaTime; // Milliseconds (samples of 1 millisecond for 1 KHz)
                    double sampleOscSine = 2 * Math.PI / wFundamental; // Milliseconds
                    double partialSine = sampleSystemTime / sampleOscSine;

                    resultingPointCount += (int)((Math.Ceiling(partialSine) - partialSine) * sampleOscSine / deltaTime);
                    paddingFactor = (int)Math.Ceiling(partialSine);
                }
            }

            double[] sampleData = new double[resultingPointCount]; // sample data in milliseconds
            for (int i = 0; i < pointCount; ++i)
            {
                sampleData[i] = signalRaw[i];
            }

            ConditionSignalImpl(pointCount, ref sampleData, deltaTime, startBaselineTime, endBaselineTime);

            return sampleData;
        }
    }
}
