using CalroVex.CommonComponents.General;
using ArbyHdlr = CalroVex.CommonComponents.InstrumentAresG2.ArbyHdlr;
using ArbyWave = CalroVex.CommonComponents.InstrumentAresG2.ArbyWave;

namespace CalroVex.CommonComponents.RheologyGeneral.ArbitraryWave
{
    /// <summary>
    /// Handles the building of ArbyWave strain waves from a ScalarBucket that contains ArbyWave parameters
    /// </summary>
    public class ArbyWaveHdlr
    {
        /// <summary>Matches particular entries in the RheologyScalarIds id-list.</summary>
        static readonly System.Guid[] EnabledIds = { RheologyScalarIds.ProcedureWave1, RheologyScalarIds.ProcedureWave2,
                                      RheologyScalarIds.ProcedureWave3, RheologyScalarIds.ProcedureWave4,
                                      RheologyScalarIds.ProcedureWave5, RheologyScalarIds.ProcedureWave6 };
        /// <summary>Matches particular entries in the RheologyScalarIds id-list.</summary>
        static readonly System.Guid[] EquationIds = { RheologyScalarIds.ProcedureWave1Equation , RheologyScalarIds.ProcedureWave2Equation,
	                                 RheologyScalarIds.ProcedureWave3Equation, RheologyScalarIds.ProcedureWave4Equation,
	                                 RheologyScalarIds.ProcedureWave5Equation, RheologyScalarIds.ProcedureWave6Equation };
        /// <summary>Matches particular entries in the RheologyScalarIds id-list.</summary>
        static readonly System.Guid[] TimeIds = { RheologyScalarIds.ProcedureWave1Time, RheologyScalarIds.ProcedureWave2Time,
	                               RheologyScalarIds.ProcedureWave3Time, RheologyScalarIds.ProcedureWave4Time,
	                              RheologyScalarIds.ProcedureWave5Time, RheologyScalarIds.ProcedureWave6Time };

        /// <summary>Maximum strain extent for the degenerate all-zero preview wave (normalized shape magnitude).</summary>
        internal const double ZeroMaxStrain = 0.01;

        /// <summary>
        /// Build a Strain Wave, that has the range of 0 to 1000
        /// </summary>
        /// <param name="bucket">Contains the Reference to the Arby Wave Parameters</param>
        /// <param name="mw">The built wave</param>
        /// <param name="maxValue">The maximum absolute value on both sizes of zero</param>
        /// <param name="eqnErrorStr">Equations Failed to Parse</param>
        /// <param name="cnt">Number of points to build the wave with</param>
        /// <returns>True, if a wave was built</returns>
        public static bool BuildArbyWavePlot(ScalarBucket bucket, out ushort[] mw, out double maxValue, out string[] eqnErrorStr, int cnt = 512)
        {
            // Wave slots are read by position, so EnabledIds, EquationIds and TimeIds must keep
            // the same length and order; slot i of each array describes the same wave.
            int waveCount = EnabledIds.Length;
            System.Int32 i;                                 // index of the current wave component
            // Enabled waves are packed to the front of the working arrays, so this maps a packed
            // index back to its slot and errors are reported against the slot the user edited.
            System.Int32[] origIndex = new System.Int32[waveCount];     // Set of indexes, which indicate which wave has a specific error
            // Holds cnt + 1 values: mw[0] is the plot row for zero strain, and mw[1..cnt] hold the
            // samples.
            mw = new System.UInt16[cnt + 1];
            eqnErrorStr = new System.String[waveCount];
            for (i = 0; i < waveCount; i++)
                eqnErrorStr[i] = "";
            System.Double[] wvTimes = new System.Double[waveCount];
            System.Double[] runningTotals = new System.Double[waveCount];
            System.String[] eqnsArray = new System.String[waveCount];
            maxValue = 0.0;
            System.Double minValue = 0.0;
            if (bucket != null)
            {
                System.Int32 enabled = 0;                       // Number of arbitrary waves which are enabled
                for (i = 0; i < waveCount; i++)
                {
                    // A missing enable flag counts as disabled, so a bucket without wave entries
                    // returns false and the outputs stay at their defaults.
                    System.Boolean isEnabled = bucket.Contains(EnabledIds[i]) ? ((SuperValue)bucket[EnabledIds[i]]).GetBool() : false;
                    if (isEnabled)
                    {
                        wvTimes[enabled] = bucket.Contains(TimeIds[i]) ? ((SuperValue)bucket[TimeIds[i]]).GetDouble() : 0.0;
                        eqnsArray[enabled] = bucket.Contains(EquationIds[i]) ? ((SuperValue)bucket[EquationIds[i]]).GetString() : "";
                        origIndex[enabled] = i;
                        enabled++;
                    }
                }
                if (enabled != 0)
                {
                    ArbyHdlr arbyHdlr = new ArbyHdlr();
                    System.Double total = 0.0;
                    for (i = 0; i < enabled; i++)
                    {
                        arbyHdlr.AddWave(eqnsArray[i]);
                        total += wvTimes[i];
                        runningTotals[i] = total;
                        // An invalid equation is still added so that Waves[i] stays aligned with
                        // the packed index; it is drawn as zero strain over its time span.
                        if (!arbyHdlr.Waves[i].Valid)
                            eqnErrorStr[origIndex[i]] = arbyHdlr.Waves[i].ErrorString;
                    }
                    // now need to evaluate the wave for say 512 points
                    System.Double timeIncrement = total / cnt;
                    System.Double[] strainValues = new System.Double[cnt];
                    // Starts at the first enabled slot so the error report always points to a real
                    // wave, even when every sample is zero.
                    System.Int32 maxErrorWave = origIndex[0];          // this error is so that the wave can still build & display, but some equations didn't work
                    System.Double maxWaveError = 0.0;
                    System.Boolean hasStrainValueIssue = false; // NaN or ±Infinity from Eval
                    System.Int32 firstStrainValueIssueWave = -1;  // Index of the first bad wave component
                    // Each segment runs from the previous running total up to its own total, with
                    // the end excluded. For example, times 2 and 3 give totals 2 and 5, and t =
                    // 2.0 belongs to the second segment.
                    for (i = 0; i < cnt; i++)
                    {
                        System.Double myTime = i * timeIncrement;
                        System.Int32 whichWave = 0;
                        for (; whichWave < enabled - 1; whichWave++)        // start with the time at the current place on the graph
                            if (myTime < runningTotals[whichWave])      // want to find which wave that time corresponds to
                                break;
                        // Every sample time is below total, so the search stops before whichWave
                        // reaches enabled. If all times are zero, total is zero and timeIncrement
                        // is zero, so every sample falls past the last segment and takes it.
                        ArbyWave wv = arbyHdlr.Waves[whichWave];         // this is the wave segment at the current time place
                        System.Double startTime = (whichWave == 0) ? 0.0 : runningTotals[whichWave - 1];
                        // The plot uses the negated strain, and it passes both absolute time and
                        // time since the segment started.
                        System.Double strain = wv.Valid ? -wv.Eval(myTime, myTime - startTime) : 0.0; // evaluate the wave
                        // A NaN sample fails both comparisons below and leaves the extremes
                        // unchanged, while an infinite sample does move them. In both cases the
                        // rejection check that follows is told about it.
                        if (System.Double.IsNaN(strain) || System.Double.IsInfinity(strain))
                        {
                            hasStrainValueIssue = true;
                            if (firstStrainValueIssueWave < 0)
                                firstStrainValueIssueWave = origIndex[whichWave];
                        }
                        else
                        {
                            System.Double theAbsValue = System.Math.Abs(strain);
                            if (theAbsValue > maxWaveError)
                            {
                                maxWaveError = theAbsValue;
                                maxErrorWave = origIndex[whichWave];
                            }
                        }
                        if (strain > maxValue)
                            maxValue = strain;
                        if (strain < minValue)
                            minValue = strain;
                        strainValues[i] = strain;
                    }
                    // A flat wave would make wholeRge zero and the scaling would divide by zero,
                    // so the positive extreme is raised to ZeroMaxStrain first.
                    if (maxValue.IsZeroish() && minValue.IsZeroish())
                        maxValue = ZeroMaxStrain;
                    System.Double peakSpan = System.Math.Max(maxValue, System.Math.Abs(minValue));
                    if (ArbitraryWaveEquationCulture.ShouldRejectArbitraryWavePreview(peakSpan, hasStrainValueIssue))
                    {
                        // A NaN or infinite sample is reported before a merely oversized peak,
                        // because it is the more specific cause.
                        System.Int32 reportWave = hasStrainValueIssue && firstStrainValueIssueWave >= 0
                            ? firstStrainValueIssueWave
                            : maxErrorWave;
                        ArbitraryWaveEquationCulture.TrySetWaveEquationPreviewNumericError(eqnErrorStr, reportWave);
                        maxValue = ZeroMaxStrain;
                        for (i = 0; i <= cnt; i++)
                            mw[i] = 500;  // rest of graphics-handling machinery assumes the middle of its rectangle is zero
                        return true;
                    }
                    System.Double wholeRge = maxValue - minValue;
                    // translate the strain values into the 0 - 1000 range
                    for (i = 0; i < cnt; i++)
                    {
                        // Maps minValue to 0 and maxValue to 1000. For example, with min -2 and
                        // max 6, a strain of 0 maps to 250.
                        System.Double evalx = 1000.0 * (strainValues[i] - minValue) / wholeRge;
                        mw[i + 1] = (System.UInt16)evalx;
                    }
                    // Gives the same zero row as the samples, computed as -1000 * min / range.
                    // With min -2 and max 6 this is 250. Because minValue is at most 0, the result
                    // is never negative.
                    mw[0] = (System.UInt16)(-1000.0 * minValue / wholeRge);     // the middle of the graph rectangle is assumed to be zero, so find 0
                    // From here on, maxValue means the larger absolute extreme, not the signed
                    // maximum.
                    if (System.Math.Abs(minValue) > maxValue)
                        maxValue = System.Math.Abs(minValue);
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Build a producer-like ArbyWave strain wave, which has the range of -1.0 to 1.0.
        /// This function is very similar to the BuildArbyWavePlot() with the exception that
        /// the final range is 1.0 vs 1000. The arby wave hander seems to like a -1.0 to 1.0 strain wave
        /// in many different places.
        /// </summary>
        /// <param name="bucket">Contains the Reference to the Arby Wave Parameters</param>
        /// <param name="mw">The built wave</param>
        /// <param name="maxValue">The maximum absolute value on both sizes of zero</param>
        /// <param name="eqnErrorStr">Equations Failed to Parse</param>
        /// <param name="count">Number of points to build the wave with</param>
        /// <returns>True, if a wave was built</returns>
        public static bool BuildArbyWaveNormal(ScalarBucket bucket, out double[] mw, out double maxValue, out string[] eqnErrorStr, int count = 512)
        {
            int origCount = EnabledIds.Length;
            int i;                                     // index of the current wave component
            int[] origIndex = new int[origCount];     // Set of found indexes that has the original wave index
            // Unlike the plot version, this buffer has no leading zero row, so it holds exactly
            // count samples.
            mw = new double[count];
            eqnErrorStr = new string[origCount];
            for (i = 0; i < origCount; i++)
                eqnErrorStr[i] = "";
            double[] wvTimes = new double[origCount];
            double[] runningTotals = new double[origCount];
            string[] eqnsArray = new string[origCount];
            maxValue = 0.0;
            double minValue = 0.0;
            if (bucket != null)
            {
                int enabled = 0;                       // Number of arbitrary waves which are enabled
                for (i = 0; i < origCount; i++)
                {
                    bool isEnabled = bucket.Contains(EnabledIds[i]) && ((SuperValue)bucket[EnabledIds[i]]).GetBool();
                    if (isEnabled)
                    {
                        wvTimes[enabled] = bucket.Contains(TimeIds[i]) ? ((SuperValue)bucket[TimeIds[i]]).GetDouble() : 0.0;
                        eqnsArray[enabled] = bucket.Contains(EquationIds[i]) ? ((SuperValue)bucket[EquationIds[i]]).GetString() : "";
                        origIndex[enabled] = i;
                        enabled++;
                    }
                }
                if (enabled != 0)
                {
                    ArbyHdlr arbyHdlr = new ArbyHdlr();
                    double total = 0.0;
                    for (i = 0; i < enabled; i++)
                    {
                        arbyHdlr.AddWave(eqnsArray[i]);
                        total += wvTimes[i];
                        runningTotals[i] = total;
                        if (!arbyHdlr.Waves[i].Valid)
                            eqnErrorStr[origIndex[i]] = arbyHdlr.Waves[i].ErrorString;
                    }
                    // now need to evaluate the wave for say 512 points
                    double timeIncrement = total / count;
                    double[] strainValues = new double[count];
                    int maxErrorWave = origIndex[0];         // this error is so that the wave can still build & display, but some equations didn't work
                    double maxWaveError = 0.0;
                    bool hasStrainValueIssue = false; // NaN or ±Infinity from Eval
                    int firstStrainValueIssueWave = -1;  // Index of the first bad wave component
                    for (i = 0; i < count; i++)
                    {
                        double myTime = i * timeIncrement;
                        int whichWave = 0;
                        for (; whichWave < enabled - 1; whichWave++)        // start with the time at the current place on the graph
                            if (myTime < runningTotals[whichWave])      // want to find which wave that time corresponds to
                                break;
                        ArbyWave wv = arbyHdlr.Waves[whichWave];        // this is the wave segment at the current time place
                        double startTime = (whichWave == 0) ? 0.0 : runningTotals[whichWave - 1];
                        // The strain is not negated here, unlike the plot version, so this wave
                        // has the opposite sign to the preview.
                        double strain = wv.Valid ? wv.Eval(myTime, myTime - startTime) : 0.0; // evaluate the wave
                        if (double.IsNaN(strain) || double.IsInfinity(strain))
                        {
                            hasStrainValueIssue = true;
                            if (firstStrainValueIssueWave < 0)
                                firstStrainValueIssueWave = origIndex[whichWave];
                        }
                        else
                        {
                            double theAbsValue = System.Math.Abs(strain);
                            if (theAbsValue > maxWaveError)
                            {
                                maxWaveError = theAbsValue;
                                maxErrorWave = origIndex[whichWave];
                            }
                        }
                        if (strain > maxValue)
                            maxValue = strain;
                        if (strain < minValue)
                            minValue = strain;
                        strainValues[i] = strain;
                    }
                    if (maxValue.IsZeroish() && minValue.IsZeroish())
                        maxValue = ZeroMaxStrain;
                    double peakSpan = System.Math.Max(maxValue, System.Math.Abs(minValue));
                    if (ArbitraryWaveEquationCulture.ShouldRejectArbitraryWavePreview(peakSpan, hasStrainValueIssue))
                    {
                        int reportWave = hasStrainValueIssue && firstStrainValueIssueWave >= 0
                            ? firstStrainValueIssueWave
                            : maxErrorWave;
                        ArbitraryWaveEquationCulture.TrySetWaveEquationPreviewNumericError(eqnErrorStr, reportWave);
                        maxValue = ZeroMaxStrain;
                        for (i = 0; i < count; i++)
                            mw[i] = 0.0;  // rest of graphics-handling machinery assumes the middle of its rectangle is zero
                        return true;
                    }
                    // normalize the strain values
                    double wholeRge = System.Math.Max(System.Math.Abs(maxValue), System.Math.Abs(minValue));
                    for (i = 0; i < count; i++)
                    {
                        mw[i] = strainValues[i] / wholeRge;
                    }
                    if (System.Math.Abs(minValue) > maxValue)
                        maxValue = System.Math.Abs(minValue);
                    return true;
                }
            }
            return false;
        }

    }
}
