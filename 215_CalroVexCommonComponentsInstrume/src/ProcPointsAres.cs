/*
 * Estimates how many data points, and in a few cases how many seconds, an instrument procedure
 * will produce, using only the scalar settings stored on the Procedure. Every method is static,
 * takes the Procedure, and reads values through the GetInt, GetDouble and GetDoubles helpers
 * inherited from ProcPointsBase. The sweep counters share one scheme: a log ramp gives decades
 * times points-per-decade, truncated, plus one; a linear ramp gives the span over the increment,
 * rounded up, plus one, or a stored point count; a discrete ramp counts list entries up to the
 * first near-zero value. The composite methods (tempStep, detaOnlyPoints, ospTemp) multiply a
 * temperature step count by a per-temperature count built the same way.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using System.Diagnostics;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	/// <summary>
	/// ProcPoints - Calculates the total number of points  a user selected
	/// procedure will yield
	/// </summary>
    public class ProcPointsAres : ProcPointsBase
    {
        /// <summary>
        /// The result is a constant, so it does not change with any setting held by p.
        /// </summary>
        internal static int creepPreTestPoints(Procedure p)
        {
            return 21; // amount of points that pre-test ramp gives
        }
        /// <summary>
        /// Counts the points of the angular frequency sweep; the type selector takes 0 for log, 1
        /// for linear and 2 for discrete, and any other value returns 0.
        /// </summary>
        internal static int freqPoints(Procedure p)
        {
//     FreqRampType :  0-- Log, 1 -- Linear, 2 -- Discrete)
			int freqType =    GetInt(p,RheologyScalarIds.ProcedureFrequencyTypeSelect);   
            int nPts = 0;
            // Log ramp example: 0.1 to 100 rad/s at 5 points per decade is 3 decades, giving 15 +
            // 1 = 16 points; 0.1 to 50 gives 2.699 * 5 = 13.49, truncated to 13, plus 1 = 14.
            // Because of Math.Abs the start and end may come in either order.
            if ( freqType == 0)
            {
                double[] freqs = GetDoubles(p, new Guid[] { RheologyScalarIds.ProcedureAngularFrequency, RheologyScalarIds.ProcedureEndAngularFrequency });
                int ppd = GetInt(p, RheologyScalarIds.ProcedureFrequencyPointsPerDecade);

                double distInDecades = Math.Abs(Math.Log10(freqs[0]) - Math.Log10(freqs[1]));
                nPts = (int)(distInDecades * ppd) + 1;
            }
            else if (freqType == 1)
            {
                int ncType = GetInt(p, RheologyScalarIds.ProcedureFrequencyLinearPointCountType);
                // Count type 0 derives the count from the increment; Ceiling adds a final partial
                // step, so 1 to 10 by 2 gives 9 / 2 = 4.5, rounded up to 5, plus 1 = 6. Any other
                // count type uses the stored number of points unchanged.
                if (ncType == 0)
                {
                    double[] freqs = GetDoubles(p,new Guid[]{RheologyScalarIds.ProcedureAngularFrequency, 
					       RheologyScalarIds.ProcedureEndAngularFrequency,RheologyScalarIds.ProcedureAngularFrequencyIncrement});

                    double freqDist =  Math.Abs(freqs[1] - freqs[0]);
                    nPts = (int)(Math.Ceiling(freqDist / freqs[2])) + 1;
                }
                else
                    nPts = GetInt(p,RheologyScalarIds.ProcedureFrequencyNumberOfPoints);
		   
            }
            else if (freqType == 2)
            {
				// The discrete count is the number of entries before the first near-zero value, so
				// [1, 10, 0, 5] yields 2; a list with no zero yields its full Count, and an empty
				// list yields 0.
				int c =  ((ValueList)p.ScalarPool[RheologyScalarIds.ProcedureDiscreteAngularFrequencies]).Count;
			   for(nPts = 0; nPts < c; nPts++)
			       if (((ValueList)p.ScalarPool[RheologyScalarIds.ProcedureDiscreteAngularFrequencies]).GetDouble(nPts).IsZeroish())
                      break;
            }

            return nPts;
        }

        /// <summary>
        /// Same selector scheme and formulas as freqPoints, but it reads the orthogonal
        /// superposition frequency settings and list in place of the angular frequency ones.
        /// </summary>
        internal static int freqOspPoints(Procedure p)
        {
            //	FreqRampType :  0-- Log, 1 -- Linear, 2 -- Discrete)
            int freqType = GetInt(p, RheologyScalarIds.ProcedureFrequencyTypeSelect);
            int nPts = 0;
            if (freqType == 0)
            {
                double[] freqs = GetDoubles(p, new Guid[] { TartScalarIds.ProcedureOspFreq, TartScalarIds.ProcedureEndOspFreq });
                int ppd = GetInt(p, RheologyScalarIds.ProcedureFrequencyPointsPerDecade);

                double distInDecades = Math.Abs(Math.Log10(freqs[0]) - Math.Log10(freqs[1]));
                nPts = (int)(distInDecades * ppd) + 1;
            }
            else if (freqType == 1)
            {
                int ncType = GetInt(p, RheologyScalarIds.ProcedureFrequencyLinearPointCountType);
                if (ncType == 0)
                {
                    double[] freqs = GetDoubles(p,new Guid[]{TartScalarIds.ProcedureAngularOspFreq, 
					       TartScalarIds.ProcedureEndAngularOspFreq,TartScalarIds.ProcedureAngularOspFreqIncrement});

                    double freqDist = Math.Abs(freqs[1] - freqs[0]);
                    nPts = (int)(Math.Ceiling(freqDist / freqs[2])) + 1;
                }
                else
                    nPts = GetInt(p,RheologyScalarIds.ProcedureFrequencyNumberOfPoints);
		   
            }
            else if (freqType == 2)
            {
				int c =  ((ValueList)p.ScalarPool[TartScalarIds.ProcedureDiscreteAngularOspFreqs]).Count;
			   for(nPts = 0; nPts < c; nPts++)
			       if (((ValueList)p.ScalarPool[TartScalarIds.ProcedureDiscreteAngularOspFreqs]).GetDouble(nPts).IsZeroish())
                      break;
            }
            return nPts;
        }

        /// <summary>
        /// Reads ProcedureFrequencyRampType, whose codes are shifted by one from the type selector
        /// used above: 1 is log, 2 is linear, 3 is discrete.
        /// </summary>
        private static int ospTempFreqPoints(Procedure p)
        {
            int tempramptype = GetInt(p,RheologyScalarIds.ProcedureFrequencyRampType);
            // Starts at 1, so a ramp type of 0 or any unhandled value counts as a single
            // frequency, not as zero.
            int nPts = 1;
            if (tempramptype == 1)
            {
                double[] freqs = GetDoubles(p,new Guid[]{TartScalarIds.ProcedureAngularOspFreq, TartScalarIds.ProcedureEndAngularOspFreq});
                int ppd = GetInt(p,RheologyScalarIds.ProcedureFrequencyPointsPerDecade);

                double distInDecades = Math.Abs(Math.Log10(freqs[0]) - Math.Log10(freqs[1]));
                nPts = (int)(distInDecades * ppd) + 1;
            }
            else if (tempramptype == 2)
            {
                int ncType = GetInt(p,RheologyScalarIds.ProcedureFrequencyLinearPointCountType);
                if (ncType == 0)
                {
                    double[] freqs = GetDoubles(p,new Guid[]{TartScalarIds.ProcedureAngularOspFreq, 
					       TartScalarIds.ProcedureEndAngularOspFreq,TartScalarIds.ProcedureAngularOspFreqIncrement});

                    double freqDist = Math.Abs(freqs[1] - freqs[0]);
                    nPts = (int)(Math.Ceiling(freqDist / freqs[2])) + 1;
                }
                else
                    nPts = GetInt(p,RheologyScalarIds.ProcedureFrequencyNumberOfPoints);
		   
            }
            else if (tempramptype == 3)
            {
				int c =  ((ValueList)p.ScalarPool[TartScalarIds.ProcedureDiscreteAngularOspFreqs]).Count;
			   for(nPts = 0; nPts < c; nPts++)
			       if (((ValueList)p.ScalarPool[TartScalarIds.ProcedureDiscreteAngularOspFreqs]).GetDouble(nPts).IsZeroish())
                      break;
            }
            return nPts;
        }
			/// <summary>
			/// Works in two stages: OSPAmplMode picks which start, end and increment values and
			/// which discrete list to use, then the ramp type decides how they are counted. A mode
			/// outside 0 to 3 returns 0 before anything else is read.
			/// </summary>
			internal static int ospStrnPoints(Procedure p)
			{
				int OSPAmplMode = GetInt(p,TartScalarIds.ProcedureOSPAmplMode); 
				int strainType = GetInt(p,RheologyScalarIds.ProcedureAmplitudeRampType);
				int n = 0;
				Guid dsId = Guid.Empty;
				double[] vals;

				if (OSPAmplMode == 0)
				{
					vals = GetDoubles(p,new Guid[]{TartScalarIds.ProcedureOrthoStrainRatio, 
					TartScalarIds.ProcedureOrthoStrainRatioFinal, TartScalarIds.ProcedureOrthoStrainRatioIncr});
					// In mode 0 the ramp type comes from the shear mode rather than from
					// ProcedureAmplitudeRampType. With the +1, a shear mode of 0 reaches the
					// linear branch and 1 reaches the discrete branch, so this mode can reach the
					// log branch only when the shear mode reads as -1.
					strainType = GetInt(p,TartScalarIds.ProcedureOSPShearMode) + 1; // convert to an ordinal
					dsId = TartScalarIds.ProcedureOrthoDiscreteStrainRatio;
				}
				else if (OSPAmplMode == 1)
				{
					vals = GetDoubles(p,new Guid[]{TartScalarIds.ProcedureOscStrainZero, 
					RheologyScalarIds.ProcedureEndOscillatoryStrain, RheologyScalarIds.ProcedureOscillatoryStrainIncrement});
					dsId = RheologyScalarIds.ProcedureDiscreteOscillatoryStrains;       
				}
				else if (OSPAmplMode == 2 || OSPAmplMode == 3)
				{
					vals = GetDoubles(p,new Guid[]{TartScalarIds.ProcedureOrthoStrain, 
					TartScalarIds.ProcedureEndOrthoStrain, TartScalarIds.ProcedureOrthoStrainIncrement});
					dsId = TartScalarIds.ProcedureDiscreteOrthoStrains;     
				}
				else
					return 0;

  
				// vals holds start, end and increment from the group chosen above; the log branch
				// uses only the first two. It reads ProcedurePointsPerDecade, not the frequency
				// points-per-decade setting.
				if (strainType == 0)
				{
					int ppd = GetInt(p,RheologyScalarIds.ProcedurePointsPerDecade);
					double distInDecades = Math.Abs(Math.Log10(vals[0]) - Math.Log10(vals[1]));
					n = (int)(distInDecades * ppd) + 1;

				}
				else if (strainType == 1)
				{
					int ncType = GetInt(p,RheologyScalarIds.ProcedureLinearPointCountType);
					if (ncType == 0)
					{
						double strainDist = Math.Abs(vals[1] - vals[0]);
						n = (int)(Math.Ceiling(strainDist / vals[2])) + 1;
					}
					else
						n = GetInt(p,RheologyScalarIds.ProcedureNumberOfPoints);
				}
				else if (strainType == 2)
				{
					// Get the number of discrete ramp amplitudes
					int count = ((ValueList)p.ScalarPool[dsId]).Count;
					// dsId is assigned in every mode that gets this far, so the lookup never uses
					// Guid.Empty. The loop stops at the first near-zero amplitude, as in the other
					// discrete counts.
					for(n = 0; n < count; n++)
						if (((ValueList)p.ScalarPool[dsId]).GetDouble(n).IsZeroish())
							break;
				}

				
				return n;
			
			}
        //Methods - Procedure Settings
			internal static int strainPoints(Procedure p)
        {
			// Counts oscillatory strain sweep points; ramp type 0 is log, 1 linear and 2 discrete,
			// and any other value returns 0.
			int strainType = GetInt(p,RheologyScalarIds.ProcedureAmplitudeRampType);
			int n = 0;
			if (strainType == 0)
            {
                double[] vals = GetDoubles(p,new Guid[]{RheologyScalarIds.ProcedureOscillatoryStrain, 
				       RheologyScalarIds.ProcedureEndOscillatoryStrain});
                int ppd = GetInt(p,RheologyScalarIds.ProcedurePointsPerDecade);
                double distInDecades = Math.Abs(Math.Log10(vals[0]) - Math.Log10(vals[1]));
                // This log branch rounds up where the other log counts truncate: 1 to 50 at 5 per
                // decade gives 1.699 * 5 = 8.49, which becomes 9 + 1 = 10 here, against 8 + 1 = 9
                // with truncation.
                n = (int)(Math.Ceiling(distInDecades * ppd)) + 1;
            }
            else if (strainType == 1)
            {
                int ncType = GetInt(p,RheologyScalarIds.ProcedureLinearPointCountType);
                if (ncType == 0)
                {
                    double[] vals = GetDoubles(p,new Guid[]{RheologyScalarIds.ProcedureOscillatoryStrain, 
					       RheologyScalarIds.ProcedureEndOscillatoryStrain,
					       RheologyScalarIds.ProcedureOscillatoryStrainIncrement});
                    double strainDist = Math.Abs(vals[1] - vals[0]);
                    n = (int)(Math.Ceiling(strainDist / vals[2])) + 1;
                }
                else
                    n = GetInt(p,RheologyScalarIds.ProcedureNumberOfPoints);
            }
            else if (strainType == 2)
            {
				int c =  ((ValueList)p.ScalarPool[RheologyScalarIds.ProcedureDiscreteOscillatoryStrains]).Count;
			   for(n = 0; n < c; n++)
			       if (((ValueList)p.ScalarPool[RheologyScalarIds.ProcedureDiscreteOscillatoryStrains]).GetDouble(n).IsZeroish())
                      break;
            }

			return n;
		}
			 
        /// <summary>
        /// Returns the temperature step count times the points per temperature, and also reports
        /// the per-temperature count through ptsPerTemp, which every branch assigns. Example: 8
        /// temperatures with a 16-point log frequency sweep returns 128 with ptsPerTemp 16.
        /// </summary>
        internal static int tempStep(Procedure p, out int ptsPerTemp)
        {
            double[] vals = GetDoubles(p,new Guid[]{RheologyScalarIds.ProcedureTemperature, 
			       RheologyScalarIds.ProcedureEndTemperature,
			       RheologyScalarIds.ProcedureTemperatureSteps});

            double distInDeg = Math.Abs(vals[1] - vals[0]);
            // The step count truncates, so 25 to 100 in steps of 10 gives 75 / 10 = 7.5, truncated
            // to 7, plus 1 = 8 temperatures.
            int nTemps = (int)((distInDeg / vals[2]) + 1);

            // The ramp type codes here are 1 log, 2 linear and 3 discrete; 0 means one point per
            // temperature.
            int ft = GetInt(p,RheologyScalarIds.ProcedureFrequencyRampType);
            if (ft == 0)
                ptsPerTemp = 1;
            else if (ft == 1)
            {
                vals = GetDoubles(p,new Guid[]{RheologyScalarIds.ProcedureAngularFrequency, 
				       RheologyScalarIds.ProcedureEndAngularFrequency});
				int ppd = GetInt(p,RheologyScalarIds.ProcedureFrequencyPointsPerDecade);

                // Note: We want to convert to log10 because that is the way the instrument software
                // calculates the total number of points.
                double distInDecades = Math.Abs(Math.Log10(vals[0]) - Math.Log10(vals[1]));
                ptsPerTemp = (int)(distInDecades * ppd) + 1;
            }
            else if (ft == 2)
            {
                int ncType = GetInt(p,RheologyScalarIds.ProcedureFrequencyLinearPointCountType);
                if (ncType == 0)
                {
                    vals = GetDoubles(p,new Guid[]{RheologyScalarIds.ProcedureAngularFrequency, 
					       RheologyScalarIds.ProcedureEndAngularFrequency,RheologyScalarIds.ProcedureAngularFrequencyIncrement});

                    double freqDist = Math.Abs(vals[1] - vals[0]);
                    ptsPerTemp = (int)(Math.Ceiling(freqDist / vals[2])) + 1;
                }
                else
                    ptsPerTemp = GetInt(p,RheologyScalarIds.ProcedureFrequencyNumberOfPoints);
            }
            else if (ft == 3)
            {
				int c =  ((ValueList)p.ScalarPool[RheologyScalarIds.ProcedureDiscreteAngularFrequencies]).Count;
			   // ptsPerTemp serves as the loop index, so it ends holding the index of the first
			   // near-zero frequency, or the list Count if there is none.
			   for(ptsPerTemp = 0; ptsPerTemp < c; ptsPerTemp++)
			       if (((ValueList)p.ScalarPool[RheologyScalarIds.ProcedureDiscreteAngularFrequencies]).GetDouble(ptsPerTemp).IsZeroish())
                      break;
            }
            else
                ptsPerTemp = 1;  // Temperature Ramp only

            return (nTemps * ptsPerTemp);
        }

		 /// <summary>
		 /// Multiplies a temperature count by a sweep count. The temperature count comes from the
		 /// multiwave type: 0 gives 1, 3 gives the stepped count, and any other value gives 0. The
		 /// sweep count comes from the procedure's ramp type and the frequency type selector. The
		 /// Trace lines write the inputs and results to any attached trace listeners.
		 /// </summary>
		 internal static int detaOnlyPoints(Procedure p, out int subPts)
		 {
			subPts = 0;

			// Calculate Temperature Total
			double[] vals;
			int multiType = GetInt(p, RheologyScalarIds.ProcedureMultiwaveType);
			int freqType = GetInt(p, RheologyScalarIds.ProcedureFrequencyTypeSelect);
			Trace.WriteLine("tempType: " + multiType.ToString() + " freqType: " + freqType.ToString());
			int nTemps = 0;

			if (multiType == 0)
				nTemps = 1;
			else if (multiType == 1)
				nTemps = 0;
			else if (multiType == 2)
				nTemps = 0;
			else if (multiType == 3)
			{
				vals = GetDoubles(p, new Guid[]{RheologyScalarIds.ProcedureTemperature, 
					RheologyScalarIds.ProcedureEndTemperature,
					RheologyScalarIds.ProcedureTemperatureSteps});
				double distInDeg = Math.Abs(vals[1] - vals[0]);
				// Same truncating step formula as tempStep: 25 to 100 by 10 gives 8 temperatures.
				nTemps = (int)(distInDeg / vals[2] + 1);
			}

			// Calculate sub total
			OtherRampType cur_ramptype = (OtherRampType)p.RampType;

			// dEpts stays 0 for a ramp type other than the two handled below, or for a frequency
			// type outside 0 to 2, which makes the total 0.
			int  dEpts =0;
			// The DE lag sweep uses the DE frequency settings. Its linear case always derives the
			// count from the increment; unlike freqPoints, there is no stored point count option.
			if(cur_ramptype == OtherRampType.ProcedureTypeDELag)
			{
				if (freqType == 0)
				{
					vals = GetDoubles(p,new Guid[]{RheologyScalarIds.ProcedureDEFreq, 
						RheologyScalarIds.ProcedureEndDEFreq});
					int ppd = GetInt(p, RheologyScalarIds.ProcedureFrequencyPointsPerDecade);

					double distInDecades = Math.Abs(Math.Log10(vals[0]) - Math.Log10(vals[1]));
					dEpts = (int)(distInDecades * ppd) + 1;
				}
				else if (freqType == 1)
				{
					vals = GetDoubles(p,new Guid[]{RheologyScalarIds.ProcedureDEFreq, 
						RheologyScalarIds.ProcedureEndDEFreq,RheologyScalarIds.ProcedureDEFreqIncrement});

					double freqDist = Math.Abs(vals[1] - vals[0]);
					dEpts = (int)(Math.Ceiling(freqDist / vals[2])) + 1;
				}
				else if (freqType == 2)
				{
					int c =  ((ValueList)p.ScalarPool[RheologyScalarIds.ProcedureDiscreteDEFreq]).Count;
					for(dEpts = 0; dEpts < c; dEpts++)
						if (((ValueList)p.ScalarPool[RheologyScalarIds.ProcedureDiscreteDEFreq]).GetDouble(dEpts).IsZeroish())
							break;
				}

			}
			else if(cur_ramptype == OtherRampType.ProcedureTypeAMPLITUDE)
			{
				// The amplitude ramp counts the angular frequency sweep with the same log, linear
				// and discrete formulas.
				if (freqType == 0)
				{
					vals = GetDoubles(p,new Guid[]{RheologyScalarIds.ProcedureAngularFrequency, 
						RheologyScalarIds.ProcedureEndAngularFrequency});
					int ppd = GetInt(p, RheologyScalarIds.ProcedureFrequencyPointsPerDecade);

					double distInDecades = Math.Abs(Math.Log10(vals[0]) - Math.Log10(vals[1]));
					dEpts = (int)(distInDecades * ppd) + 1;
				}
				else if (freqType == 1)
				{
					vals = GetDoubles(p,new Guid[]{RheologyScalarIds.ProcedureAngularFrequency, 
						RheologyScalarIds.ProcedureEndAngularFrequency,RheologyScalarIds.ProcedureAngularFrequencyIncrement});

					double freqDist = Math.Abs(vals[1] - vals[0]);
					dEpts = (int)(Math.Ceiling(freqDist / vals[2])) + 1;
				}
				else if (freqType == 2)
				{
					int c =  ((ValueList)p.ScalarPool[RheologyScalarIds.ProcedureDiscreteAngularFrequencies]).Count;
					for(dEpts = 0; dEpts < c; dEpts++)
						if (((ValueList)p.ScalarPool[RheologyScalarIds.ProcedureDiscreteAngularFrequencies]).GetDouble(dEpts).IsZeroish())
							break;
				}
			}

			
			// subPts is reported only when at least one temperature exists, so a zero total comes
			// with zero sub-points. Multiwave type 3 with 8 temperatures and dEpts 16 returns 128
			// with subPts 16.
			if ( nTemps != 0 )
				subPts = dEpts;
			Trace.WriteLine("subPts: "  + subPts.ToString() + " ntemps: " + nTemps.ToString());

			return nTemps * dEpts;
				
		 }

        /// <summary>
        /// Gives one point per temperature. Type 0 is a single point, types 1 and 2 give 0, type 3
        /// gives the stepped temperature count, and any other value gives 0.
        /// </summary>
        internal static int multiWavePoints(Procedure p)
        {
		    int multiType = GetInt(p,RheologyScalarIds.ProcedureMultiwaveType);

            if (multiType == 0)
                return 1;
            else if (multiType == 1 || multiType == 2)
				return 0;
            else if (multiType == 3)
            {
                double[] vals =GetDoubles(p,new Guid[]{RheologyScalarIds.ProcedureTemperature, 
				       RheologyScalarIds.ProcedureEndTemperature,
				       RheologyScalarIds.ProcedureTemperatureSteps});

                double distInDeg = Math.Abs(vals[1] - vals[0]);
                int nTemps = (int)(distInDeg / vals[2] + 1);

                return nTemps; // <- 1 point per temperature
            }
            else
                return 0;
        }

        /// <summary>
        /// Multiplies the orthogonal superposition frequency count by the temperature count.
        /// Multiwave type 0 returns the frequency count alone, type 3 returns the product, and
        /// every other type returns 0. The frequency count is computed and traced even when the
        /// result is 0.
        /// </summary>
        internal static int ospTemp(Procedure p)
        {
            int nFreq = ospTempFreqPoints(p);
            
            Trace.WriteLine("ospTemp() nfreq: " + nFreq.ToString());
            int multiType = GetInt(p,RheologyScalarIds.ProcedureMultiwaveType);

            if (multiType == 0)
                return nFreq;
            else if (multiType == 1 || multiType == 2)
                return 0;
            else if (multiType == 3)
            {
                double[] vals = GetDoubles( p,new Guid[]{RheologyScalarIds.ProcedureTemperature, 
				       RheologyScalarIds.ProcedureEndTemperature,
				       RheologyScalarIds.ProcedureTemperatureSteps});

                double distInDeg = Math.Abs(vals[1] - vals[0]);
                int nTemps = (int)(distInDeg / vals[2] + 1);
                Trace.WriteLine("ospTemp() nTemps: " + nTemps.ToString());

                // Example: 8 temperatures times 16 frequencies gives 128.
                return nTemps * nFreq;
            }
            else
                return 0;
            
        }
				
        /// <summary>
        /// Counts points in a flow rate sweep. A flow-controlled variable of 0 selects the shear
        /// rate settings, and any other value selects angular velocity. The ramp type is read from
        /// ProcedureAmplitudeRampType, and any value outside 0 to 2 returns 0.
        /// </summary>
        internal static int rateSweepPts(Procedure p)
        {
            int srControlled = GetInt(p,RheologyScalarIds.ProcedureFlowControlledVariable);
            bool doingSr = (srControlled == 0);
            int strainType = GetInt(p,RheologyScalarIds.ProcedureAmplitudeRampType);
            int n = 0;
            if (strainType == 0)
            {
                double[] vals = (doingSr)
                    ? GetDoubles(p,new Guid[]{RheologyScalarIds.ProcedureShearRate, RheologyScalarIds.ProcedureEndShearRate})
                    : GetDoubles(p,new Guid[]{RheologyScalarIds.ProcedureAngularVelocity, RheologyScalarIds.ProcedureEndAngularVelocity});

                int ppd = GetInt(p,RheologyScalarIds.ProcedurePointsPerDecade);
                // The inner Math.Abs calls allow negative rates in the log formula: -1 to -100 at
                // 5 per decade gives 2 decades, so 10 + 1 = 11 points.
                double distInDecades = Math.Abs(Math.Log10(Math.Abs(vals[0])) - Math.Log10(Math.Abs(vals[1])));
                n = (int)(distInDecades * ppd) + 1;
            }
            else if (strainType == 1)
            {
                // This branch uses its own linear count type setting,
                // ProcedureRateLinearPointCountType, but the stored point count comes from the
                // same ProcedureNumberOfPoints used by the strain sweeps.
                int ncType = GetInt(p,RheologyScalarIds.ProcedureRateLinearPointCountType);
                if (ncType == 0)
                {
                    double[] vals = (doingSr)
                        ? GetDoubles(p,new Guid[]{RheologyScalarIds.ProcedureShearRate, 
						       RheologyScalarIds.ProcedureEndShearRate,RheologyScalarIds.ProcedureShearRateIncrement, })
                        : GetDoubles(p,new Guid[]{RheologyScalarIds.ProcedureAngularVelocity, 
						       RheologyScalarIds.ProcedureEndAngularVelocity,
						       RheologyScalarIds.ProcedureAngularVelocityIncrement});

                    double rateDist = Math.Abs(vals[1] - vals[0]);
                    n = (int)(Math.Ceiling(rateDist / vals[2])) + 1;
                }
                else
                    n = GetInt(p,RheologyScalarIds.ProcedureNumberOfPoints);
            }
            else if (strainType == 2)
            {
                // The same doingSr test selects the list for both the Count and the zero check, so
                // both always refer to the same list.
                int count = (doingSr) // Get the number of discrete ramp amplitudes
                                          ? ((ValueList)p.ScalarPool[RheologyScalarIds.ProcedureDiscreteShearRates]).Count
                                          : ((ValueList)p.ScalarPool[RheologyScalarIds.ProcedureDiscreteAngularVelocities]).Count;
                for (n = 0; n < count; n++)
                    if ( ((ValueList)p.ScalarPool[(doingSr) ? RheologyScalarIds.ProcedureDiscreteShearRates : RheologyScalarIds.ProcedureDiscreteAngularVelocities]).GetDouble(n).IsZeroish() )
                        break;
            }

            return n;
		}
        
		/// <summary>
		/// Counts fatigue data points as cycles divided by data rate, truncated, plus one: 1000
		/// cycles at a rate of 10 gives 101. A data rate of zero or less returns 0 instead of
		/// dividing.
		/// </summary>
		internal static int fatiguePts(Procedure p)
		{
			double[] vals = GetDoubles( p, new Guid[] {TartScalarIds.ProcedureFatigueCycles,RheologyScalarIds.ProcedureFrequency,TartScalarIds.ProcedureFatigueDataRate} );
			int n = (vals[2] > 0) ? (int)((vals[0] / vals[2]) + 1) : 0;

			return (n);
		}

        /// <summary>
        /// With multiwave type 0 it returns the stored total time rounded to the nearest whole
        /// unit; with type 1 it returns the temperature ramp time in seconds; any other type
        /// returns 0.
        /// </summary>
        internal static int fastRampTime(Procedure p)
        {
            int ft = GetInt(p,RheologyScalarIds.ProcedureMultiwaveType);
            if (ft == 0)
                return (int)(GetDouble(p,RheologyScalarIds.ProcedureTotalTime) + 0.5);
            else if (ft == 1)
                return calcRampTime(p);
            else
                return 0;
        }

        /// <summary>
        /// The type mapping is one higher than in fastRampTime: type 1 returns the stored total
        /// time, rounded, type 2 returns the ramp time, and types 0, 3 and any other value return
        /// 0.
        /// </summary>
        internal static int multiWaveTime(Procedure p)
        {
            int ft = GetInt(p,RheologyScalarIds.ProcedureMultiwaveType);
            if (ft == 0)
                return 0;
            else if (ft == 1)
                return (int)(GetDouble(p,RheologyScalarIds.ProcedureTotalTime) + 0.5);
            else if (ft == 2)
                return calcRampTime(p);
            else if (ft == 3)
                return 0;
            else
                return 0;
        }
		/// <summary>
		/// Converts the ramp rate from degrees per minute to degrees per second, divides the
		/// temperature span by it, and adds the equilibration time. Example: 25 to 100 at 5 degrees
		/// per minute is 75 / (5 / 60) = 900 seconds, plus 60 seconds of equilibration, which is
		/// 960.
		/// </summary>
		internal static int calcRampTime(Procedure p)
		{
			double[] vals = GetDoubles( p,new Guid[]{RheologyScalarIds.ProcedureTemperature, 
			       RheologyScalarIds.ProcedureEndTemperature, RheologyScalarIds.ProcedureTemperatureRampRate,
			       RheologyScalarIds.ProcedureEquilibrationTimeAtEnd});
          
			// The span is absolute, so a ramp in either direction gives the same time for the same
			// rate.
			double degDist =Math.Abs(vals[0] - vals[1]);
			double degPerSec = (vals[2] / 60);  // have to convert from deg/min to deg/sec
			double time = (degDist / degPerSec) + vals[3];

			return (int)(time + 0.5); // round up, arithmetic rounding 
		}
    }
}
