namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.CommonComponents.RheologyGeneral.Geometries;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.Rheology.ARES.TartDBWrapperG3;
    using CalroVex.Utils;

    /// <summary>
    /// Helpers for Fourier Transform calculations
    /// </summary>
    internal class FTRheoHelpers
    {
        // IMPORTANT - this should only be used for single point Z oscillation data
        internal static double GetAverageTemp(IResultsZone step)
        {
            // Reads the zone's matrix, but the value returned comes from the scalar pool or from
            // getSimpleAverage.
            ResultsMatrix m = step.Matrix;
            double val = 0;

            // A recorded temperature scalar takes precedence over averaging the per-point
            // temperature column.
            if (step.ScalarPool.MainBucket.Contains(ScalarIds.Temperature))
            {
                val = step.ScalarPool[ScalarIds.Temperature].GetDouble();
            }
            else
            {
                val = getSimpleAverage(step, VariableConstants.Temperature);
            }

            return val;
        }

        // IMPORTANT - this should only be used for single point Z oscillation data
        internal static double GetAverageTime(IResultsZone step)
        {
            ResultsMatrix m = step.Matrix;
            // Midpoint of the first and last experiment times, e.g. 10 s and 20 s give 15 s; with
            // no points, PointCount - 1 is -1.
            double val = 0.5 * (m.GetDouble(VariableConstants.ExperimentTimeSeconds, 0)
                                + m.GetDouble(VariableConstants.ExperimentTimeSeconds, m.PointCount - 1));

            return val;
        }

        internal static int GetChirpStartIndex(IResultsZone step, double baselineTime)
        {
            ResultsMatrix m = step.Matrix;
            // The chirp is taken to begin baselineTime seconds after the zone's first sample.
            double timeStart = m.GetDouble(VariableConstants.ExperimentTimeSeconds, 0) + baselineTime;

            // Returns the first sample at or after timeStart, so a baseline of 0 returns 0.
            for (int i = 0; i < m.PointCount; ++i)
            {
                if (m.GetDouble(VariableConstants.ExperimentTimeSeconds, i) >= timeStart)
                    return i;
            }

            // Also returned when no sample reaches timeStart, so callers cannot tell this from a
            // chirp starting at index 0.
            return 0; // error state, this shouldn't happen
        }

        internal static double GetAverageGap(IResultsZone step)
        {
            return getSimpleAverage(step, VariableConstants.Gap);
        }

        internal static double GetAverageNormalForce(IResultsZone step)
        {
            return getSimpleAverage(step, VariableConstants.StdyNormalForce);
        }

        internal static double GetAverageAxialForce(IResultsZone step)
        {
            // Averages the NormalForce column, whereas GetAverageNormalForce averages
            // StdyNormalForce.
            return getSimpleAverage(step, VariableConstants.NormalForce);
        }

        internal static double GetInitialChirpAxialForce(IResultsZone step)
        {
            ResultsMatrix m = step.Matrix;
            // Takes the axial force at the zone's first point, not at the chirp start index.
            return m.GetDouble(VariableConstants.NormalForce, 0);
        }

        internal static List<double> BuildFrequencies()
        {
            return BuildFrequencies(DataTransformSettings.Instance);
        }

        /// <summary>
        /// Build a list of Frequency values.
        /// </summary>
        /// <returns> A list of frequency values</returns>
        internal static List<double> BuildFrequencies(DataTransformSettings dts)
        {
            double startFreq = dts.OWChMinFreq;
            double endFreq = dts.OWChMaxFreq;

            // 0 means linear by point count, 1 logarithmic by points per decade, 2 linear by a
            // fixed increment; any other value falls back to linear.
            switch (dts.OWChLogFlag)
            {
                case 0:
                    return BuildFrequencies(0, startFreq, endFreq, dts.OWChPoints,
                                            dts.OWChPtsPerDecade);
                case 1:
                    return BuildFrequencies(1, startFreq, endFreq, dts.OWChPoints, dts.OWChPtsPerDecade);

                case 2:
                    return BuildLinearFrequenciesByIncrementRadS(startFreq, endFreq,
                                                                 dts.OWChIncrementRadS);
                default:
                    return BuildFrequencies(0, startFreq, endFreq, dts.OWChPoints,
                                            dts.OWChPtsPerDecade);
            }
        }

        /// <summary>
        /// Build a list of Frequency values.
        /// </summary>
        /// <param name="logFlag">
        /// A flag that determines whether the spacing between frequencies is logarithmic (1) or
        /// linear (0).
        /// </param>
        /// <param name="startFreq">A required constant for initializing the generation of frequencies.</param>
        /// <param name="endFreq">A required constant that contains the maximum frequency of the list.</param>
        /// <param name="npts">
        /// The number of points to generate (required for linear or minimum return value for
        /// logarithmic).
        /// </param>
        /// <param name="ppd">Points per decade (required for logarithmic).</param>
        /// <returns> A list of frequency values</returns>
        internal static List<double> BuildFrequencies(int logFlag, double startFreq, double endFreq, int npts, int ppd)
        {
            // Swapping here means a descending range still yields an ascending list.
            if (startFreq > endFreq)
            {
                // In this case swap the start and end frequencies, but act as though start is less than end.
                double temp = endFreq;
                endFreq = startFreq;
                startFreq = temp;
            }

            // Nonpositive settings are replaced with defaults so the log step is finite and the
            // linear list is never empty.
            if (ppd <= 0)
                ppd = 5;

            if (npts <= 0)
                npts = 10;
            

            // Log spacing ignores npts; the count follows from ppd and the range.
            if (logFlag == 1)
            {
                List<double> lfRetVal = new List<double>();

                // for i = startFreq; i<endFreq; i=i*y  lfRetVal << i
                double y = Math.Pow(10, 1.0 / ppd);
                // Multiplies by 10^(1/ppd) each step, e.g. ppd 5, 1 to 10 gives 1, 1.585, 2.512,
                // 3.981, 6.310 and then 10 is appended; a startFreq of 0 or less adds no points
                // before endFreq.
                for (double x = startFreq; x > 0 && x < endFreq; x *= y)
                    lfRetVal.Add(x);

                // all this rigmarole is to make up for numerical precision issues - see DE21311
                if (lfRetVal.Count == 0 || !endFreq.EqualishTo(lfRetVal.Last())) // the last frequency should equal uiStopFreq.
                    lfRetVal.Add(endFreq);

                return lfRetVal;
            }
            else if (logFlag == 0)
            {
                // Linear spacing ignores ppd and always holds exactly npts values.
                List<double> lfRetVal = new List<double>(npts);

                // for i = 1; i<=npts;  ++i    lfRetVal << startFreq + stepsize  *  (i-1)
                double stepsize = ((npts > 1) ? ((endFreq - startFreq) / (npts - 1)) : 0);
                // Computing each value from its index, rather than adding stepsize repeatedly,
                // keeps rounding from accumulating, e.g. 1 to 10 with 4 points gives 1, 4, 7, 10.
                for (int i = 0; i < npts; ++i)
                    lfRetVal.Add(startFreq + (i * stepsize));

                return lfRetVal;
            }
            else
            {
                // This should not happen.
                return BuildFrequencies(0, startFreq, endFreq, npts, ppd);
            }
        }

        static List<double> BuildLinearFrequenciesByIncrementRadS(double startFreq,
                                                                  double endFreq, double incrementRadS)
        {
            // A zero or negative increment is replaced with 1 so the loop always advances.
            if (0 >= incrementRadS)
                incrementRadS = 1.0;

            double increment = incrementRadS;

            if (startFreq > endFreq)
            {
                // In this case swap the start and end frequencies, but act as though start is less than end.
                double temp = endFreq;
                endFreq = startFreq;
                startFreq = temp;
            }

            List<double> retVal = new List<double>();

            double currentValue = startFreq;
            // startFreq is always the first entry, even when the range is empty.
            retVal.Add(currentValue);

            do
            {
                double nextValue = currentValue + increment;

                // if the next value would be past the endFreq
                // OR if it's equal to endFreq within EPSILON
                // THEN set the last value to be endFreq, and exit the loop
                // DO NOT simply add the next value to the result list because that would
                // allow numerical imprecisions to affect the return list of frequencies.
                if ((nextValue >= endFreq) || nextValue.EqualishTo(endFreq))
                {
                    // Prevents a duplicate endFreq when startFreq already equals it.
                    if (!endFreq.EqualishTo(retVal[retVal.Count - 1]))
                        retVal.Add(endFreq);

                    break;
                }

                currentValue = nextValue;
                retVal.Add(currentValue);
            } while (true);

            return retVal;
        }

        /// <summary>
        /// Build a list of Frequency values.
        /// </summary>
        /// <param name="fundamental">The fundamental or base frequency in radians per second.</param>
        /// <param name="harmonicCount">The number of harmonics to generate.</param>
        /// <returns> A list of frequency values</returns>
        internal static List<double> BuildFrequencies(double fundamental, int harmonicCount)
        {
            // Harmonics 1..n of the fundamental, e.g. 2 rad/s with 3 harmonics gives 2, 4, 6; ppd
            // 0 is only replaced by the default.
            return BuildFrequencies(0, fundamental,
                                    fundamental * harmonicCount,
                                    harmonicCount, 0);
        }

        static double getSimpleAverage(IResultsZone step, Guid varID)
        {
            ResultsMatrix m = step.Matrix;
            double val = 0;

            for (int ii = 0; ii < m.PointCount; ++ii)
                val += m.GetDouble(varID, ii);

            // With no points this divides by zero and yields NaN.
            val /= m.PointCount;
            return val;
        }

        internal static bool IsLinearTest(IResultsZone step)
        {
            bool linear;

            // For STD procedures the ramp type alone decides; any ramp other than logarithmic or
            // linear throws.
            if (step.ProcedureType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.STD)
            {
                StepRampType stepRampType = (StepRampType)step.RampType;

                if (stepRampType == StepRampType.Logarithmic)  // was STDLOG
                    return false;

                if (stepRampType == StepRampType.Linear) // was STDLINEAR
                    return true;

                throw new Exception($"IsLinearTest: unhandled stepRampType {stepRampType}");
            }

            linear = false;

            // A recorded IsLinear scalar takes precedence; otherwise the matrix's shear stress
            // variable decides.
            if (step.ScalarPool.MainBucket.Contains(ScalarIds.IsLinear))
                linear = step.ScalarPool[ScalarIds.IsLinear].GetBool();
            else
            {
                Guid stressID = VariablesManager.Instance.GetEquivalent(VariableConstants.ShearStress, step.Matrix.GetVariables());
                linear = VariablesManager.Instance.IsEquivalentLinear(stressID);
            }

            return linear;
        }

        internal static double TransducerInertiaMass(IResultsZone zone)
        {
            Options options = zone.File.Options;
            ScalarBucket sb = options.ScalarPool.MainBucket;

            if (IsLinearTest(zone))
            {
                Guid id = TartScalar.toGuid(TocDef.eSPFrtInertialCorrection);
                // The stored value is in grams; 0.00980665 is standard gravity divided by 1000, so
                // 1 g gives 0.00980665 N.
                return sb[id].GetDouble() * 0.00980665; // grams to newtons
            }
            else
            {
                // Rotational tests read a separate transducer inertia scalar.
                return sb[RheologyScalarIds.TransducerInertia].GetDouble();
            }
        }
        /// <summary>
        /// Returns the Instrument Compliance in units of radians/uN-m
        /// </summary>
        /// <param name="zone"></param>
        /// <returns> A double</returns>
        internal static double InstrumentCompliance(IResultsZone zone)
        {
            Options options = zone.File.Options;
            ScalarBucket sb = options.ScalarPool.MainBucket;

            double sys = sb[RheologyScalarIds.SPFrtShearCompliance].GetDouble();
            double motor = sb[RheologyScalarIds.SPMotorShearCompliance].GetDouble();

            // The system and motor compliances are summed as one instrument compliance.
            return sys + motor;
        }

        internal static double StrainFactor(IResultsZone zone)
        {
            RheologyGeometry geom = zone.File.Geometry as RheologyGeometry;
            ResultsMatrix m = zone.Matrix;

            double strainFactor = geom.StrainConstant;

            // Uses the gap-dependent factor when the geometry varies with gap, which requires
            // points to average the gap from.
            if (geom.FactorsVary && m.PointCount > 0)
            {
                double gap = GetAverageGap(zone);
                strainFactor = geom.GetFactor(RheologyScalarIds.StrainConstant, RheologyScalarIds.Gap, gap);
            }

            return strainFactor;
        }

        public static string FormatTemperature(double temperature)
        {
            IVariablePreferences varPrefs = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;

            Variable tempVariable = VariablesManager.Instance.FindVariable(VariableConstants.Temperature);

            string units = tempVariable.GetCurrentUnits(varPrefs,variableOverrides: null);
            double tempC = tempVariable.ConvertToDisplay(temperature, varPrefs, (VariableOverrideCollection)null);

            // The value is shown in the user's display units to one decimal place, in square
            // brackets.
            return $"[{tempC:F1}{units}]";
        }

        public static string FormatFrequency(double frequency)
        {
            IVariablePreferences varPrefs = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;

            Variable freqVariable = VariablesManager.Instance.FindVariable(VariableConstants.AngularFrequency);

            string units = freqVariable.GetCurrentUnits(varPrefs,variableOverrides: null);
            double freqRadS = freqVariable.ConvertToDisplay(frequency, varPrefs, (VariableOverrideCollection)null);

            return $"[{freqRadS:F1}{units}]";
        }

        public static string FormatTime(double time)
        {
            IVariablePreferences varPrefs = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;

            Variable timeVariable = VariablesManager.Instance.FindVariable(VariableConstants.TimeSeconds);

            string units = timeVariable.GetCurrentUnits(varPrefs,variableOverrides: null);
            // The variable is named tempC but holds the time in display units.
            double tempC = timeVariable.ConvertToDisplay(time, varPrefs, (VariableOverrideCollection)null);

            return $"[{tempC:F1}{units}]";
        }

        public static double GetSineStrainFreq(IResultsZone zone)
        {
            // The procedure's angular frequency takes priority, then event descriptions, then the
            // zero-crossing estimate.
            if (zone.ScalarPool.MainBucket.Contains(RheologyScalarIds.ProcedureAngularFrequency))
            {
                return zone.ScalarPool.MainBucket[RheologyScalarIds.ProcedureAngularFrequency].GetDouble();
            }

            Dictionary<int, double> freqmap = BuildSineStrainEventMap(zone.File);
            if (freqmap.ContainsKey(zone.StepIndex))
            {
                return freqmap[zone.StepIndex];
            }

            return CalculateFundamentalFreq.FrequencyFromZeroCrossing(zone);
        }

        private static Dictionary<int, double> BuildSineStrainEventMap(IResultsFile rf)
        {
            char[] splitChars = new[] { ' ', '\t' };
            Dictionary<int, double> emap = new Dictionary<int, double>();
            
            foreach (IResultsZone rz in rf)
            {
                ResultsMatrix events = rz.InstrumentEvents;
                if (events != null)
                {
                    for (int i = 0; i < events.PointCount; i++)
                    {
                        // Event ids are offset by 12000; only relative id 202 is parsed.
                        int evId = events.GetInt(VariableConstants.EventId, i) - 12000;
                        if (evId == 202)
                        {
                            string evDesc = events.GetString(VariableConstants.EventDescription, i);
                            try
                            {
                                string[] parts = evDesc.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
                                // Fields are read from the end of the description: the fourth from
                                // last is the direction, then the zone, then the frequency.
                                int directionIndex = parts.Length - 4;
                                int direction = int.Parse(parts[directionIndex]);
                                if (direction == 0)
                                {
                                    double freq = double.Parse(parts[directionIndex + 2]);
                                    int zone = int.Parse(parts[directionIndex + 1]);

                                    // A repeated zone makes the mapping ambiguous, so the whole
                                    // map is discarded and an empty one returned.
                                    if (emap.ContainsKey(zone))
                                    {
                                        // key already added. Abandon effort
                                        return new Dictionary<int, double>();
                                    }
                                    emap.Add(zone, freq);
                                }
                            }
                            catch (Exception ex)
                            {
                                MainAppNotify.NotifyNoDialogDebug("buildSineStrainEventMap exception", ex, false);
                            }
                        }
                    }
                }
            }

            return emap;
        }
    }
}
