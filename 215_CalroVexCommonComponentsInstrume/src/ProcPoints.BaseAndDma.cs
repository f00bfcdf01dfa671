/*
 * Counts the data points and estimates the times that a DMA test procedure will produce, reading
 * every setting from the procedure's scalar pool by Guid. ProcPointsBase supplies static getters
 * that cast pool entries to SuperValue and read them as double or int. The DMA point counters
 * build on these getters. Each counter picks a log, linear or discrete branch from a type
 * selector, derives a count, and for sweeps multiplies it by the step repeat count.
 * ProcPointsDMABase turns a frequency into a per-point time with a floor of three seconds. All
 * methods are static and share only read-only Guid lists and constants.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	/// <summary>
	/// The getters do no presence check; they index ScalarPool directly and cast the entry to
	/// SuperValue. hasScalars is the separate test for presence.
	/// </summary>
	public class ProcPointsBase
	{
		// get double from scalarId
		protected static double GetDouble(Procedure p, Guid id)
		{
			return ((SuperValue)p.ScalarPool[id]).GetNumericValue();
		}

		// get int from scalar id
		protected static int GetInt(Procedure p, Guid id)
		{
			return ((SuperValue)p.ScalarPool[id]).GetInt();
		}

		// get double array from scalarIds
		protected static double[] GetDoubles(Procedure p, params Guid[] ids)
		{
			// Values come back in the order of ids, so callers read vals[0], vals[1] and vals[2]
			// as start, end and increment.
			int n = ids.Length;
			double[] vals = new double[n];
			for (int i = 0; i < n; i++)
				vals[i] = ((SuperValue)p.ScalarPool[ids[i]]).GetNumericValue();
			return vals;
		}

		// get int array from scalarIds
		protected static int[] GetInts(Procedure p, params Guid[] ids)
		{
			int n = ids.Length;
			int[] vals = new int[n];
			for (int i = 0; i < n; i++)
				vals[i] = ((SuperValue)p.ScalarPool[ids[i]]).GetInt();
			return vals;
		}

		// determine if all specified scalars are included in the pool
		protected static bool hasScalars(Procedure p, params Guid[] ids)
		{
			// Returns false at the first missing id; an empty ids array yields true.
			foreach (Guid id in ids)
			{
				if (!p.ScalarPool.ContainsScalar(id))
					return false;
			}
			return true;
		}
	}

	public class ProcPointsDMA : ProcPointsBase
	{
		private const int multiStepCnt = 6;

		/// <summary>
		/// These are parallel lists with six entries each, one per zone. Entry z of every list
		/// belongs to the same zone, Z(z+1).
		/// </summary>
		private static List<Guid>
			multiEnabled = new List<Guid>() 
				{ TartScalarIds.ProcedureEnableZ1, TartScalarIds.ProcedureEnableZ2, TartScalarIds.ProcedureEnableZ3,
				  TartScalarIds.ProcedureEnableZ4, TartScalarIds.ProcedureEnableZ5, TartScalarIds.ProcedureEnableZ6 },
			multiInherit = new List<Guid>() 
				{ TartScalarIds.ProcedureInheritTemperatureZ1, TartScalarIds.ProcedureInheritTemperatureZ2, TartScalarIds.ProcedureInheritTemperatureZ3,
				  TartScalarIds.ProcedureInheritTemperatureZ4, TartScalarIds.ProcedureInheritTemperatureZ5, TartScalarIds.ProcedureInheritTemperatureZ6 },
			multiTemp = new List<Guid>() 
				{ TartScalarIds.ProcedureTemperatureZ1, TartScalarIds.ProcedureTemperatureZ2, TartScalarIds.ProcedureTemperatureZ3,
				  TartScalarIds.ProcedureTemperatureZ4, TartScalarIds.ProcedureTemperatureZ5, TartScalarIds.ProcedureTemperatureZ6 },
			multiEndTemp = new List<Guid>() 
				{ TartScalarIds.ProcedureEndTemperatureZ1, TartScalarIds.ProcedureEndTemperatureZ2, TartScalarIds.ProcedureEndTemperatureZ3,
				  TartScalarIds.ProcedureEndTemperatureZ4, TartScalarIds.ProcedureEndTemperatureZ5, TartScalarIds.ProcedureEndTemperatureZ6 },
			multiTempSteps = new List<Guid>() 
				{ TartScalarIds.ProcedureTemperatureStepsZ1, TartScalarIds.ProcedureTemperatureStepsZ2, TartScalarIds.ProcedureTemperatureStepsZ3,
				  TartScalarIds.ProcedureTemperatureStepsZ4, TartScalarIds.ProcedureTemperatureStepsZ5, TartScalarIds.ProcedureTemperatureStepsZ6 };
		/// <summary>
		/// The member order fixes the integer read from ProcedureOscCntrlParameter: Amplitude 0,
		/// Strain 1, Force 2, Stress 3.
		/// </summary>
		internal enum OscCntrlMode { Amplitude, Strain, Force, Stress };
		internal static OscCntrlMode GetCntrlMode(Procedure p)
		{
			int paramType = GetInt(p, TartScalarIds.ProcedureOscCntrlParameter);
			// The cast does no range check. An integer outside 0–3 gives an unnamed enum value,
			// which the mode tests below treat as neither Strain nor Stress.
			return (OscCntrlMode)paramType;
		}
		// full frequency sweep
		internal static int freqPointsDMA(Procedure p)
		{
			// The selector means 0 log, 1 linear, 2 discrete. Any other value leaves cnt at 0, so
			// the result is 0.
			int freqSweepType = GetInt(p, RheologyScalarIds.ProcedureFrequencyTypeSelect);
			int cnt = 0;
			if (freqSweepType == 0)             // Log
			{
				double[] fVals = GetDoubles(p, RheologyScalarIds.ProcedureFrequency,
											   RheologyScalarIds.ProcedureEndFrequency);
				int ppd = GetInt(p, RheologyScalarIds.ProcedureFrequencyPointsPerDecade);
				// Abs makes the sweep direction irrelevant. For example, 1 Hz to 100 Hz at 5
				// points per decade gives 2 decades, so 2×5+1 = 11 points.
				double decades = Math.Abs(Math.Log10(fVals[0]) - Math.Log10(fVals[1]));
				cnt = (int)(decades * ppd) + 1;
			}
			else if (freqSweepType == 1)        // Linear
			{
				double[] fVals = GetDoubles(p, RheologyScalarIds.ProcedureFrequency,
											   RheologyScalarIds.ProcedureEndFrequency,
											   RheologyScalarIds.ProcedureFrequencyIncrement);
				double fRange = Math.Abs(fVals[1] - fVals[0]);
				// Ceiling counts a final partial step as a point. For example, 1 to 10 Hz in steps
				// of 2 gives a range of 9, and 9/2 = 4.5 rounds up to 5, so 6 points.
				cnt = (int)(Math.Ceiling(fRange / fVals[2])) + 1;
			}
			else if (freqSweepType == 2)            // discrete: frequencies are not repeated
			{
				// Counts entries up to the first zero-ish value. For example, [1, 10, 0, 5] gives
				// 3. With no zero, cnt ends at n.
				int n = ((ValueList)p.ScalarPool[RheologyScalarIds.ProcedureDiscreteFrequencies]).Count;
				for (cnt = 0; cnt < n; cnt++)
					if (((ValueList)p.ScalarPool[RheologyScalarIds.ProcedureDiscreteFrequencies]).GetDouble(cnt).IsZeroish())
						break;
			}

			// A repeat count of 0 makes the total 0.
			int stepCount = GetInt(p, RheologyScalarIds.ProcedureStepRepeatCnt);
			cnt *= stepCount;
			return cnt;
		}
		// full amplitude/strain sweep
		internal static int strainPointsDMA(Procedure p)
		{
			OscCntrlMode cntrlMode = GetCntrlMode(p);
			// Only Strain mode reads the strain scalars. Every other mode, including Amplitude and
			// Force, reads the linear displacement scalars.
			Guid startStrain  = (cntrlMode == OscCntrlMode.Strain) ? TartScalarIds.ProcedureOscStrain : TartScalarIds.ProcedureOscillatoryLinearDisp;
			Guid endStrain    = (cntrlMode == OscCntrlMode.Strain) ? TartScalarIds.ProcedureOscStrainEnd : TartScalarIds.ProcedureEndOscillatoryLinearDisp;
			Guid incrStrain   = (cntrlMode == OscCntrlMode.Strain) ? TartScalarIds.ProcedureOscStrainIncr : TartScalarIds.ProcedureOscillatoryDispIncrement;
			Guid discStrain   = (cntrlMode == OscCntrlMode.Strain) ? TartScalarIds.ProcedureOscStrainDiscrete : TartScalarIds.ProcedureOscLinearDispDiscrete;
			// Uses the same 0/1/2 selector scheme as the frequency sweep, but reads
			// ProcedureAmplitudeRampType and ProcedurePointsPerDecade.
			int sweepType = GetInt(p, RheologyScalarIds.ProcedureAmplitudeRampType);
			int cnt = 0;
			if (sweepType == 0)             // Log
			{
				double[] vals = GetDoubles(p, startStrain, endStrain);
				int ppd = GetInt(p, RheologyScalarIds.ProcedurePointsPerDecade);
				// For example, 0.1 to 10 at 10 points per decade gives 2 decades, so 21 points.
				double decades = Math.Abs(Math.Log10(vals[0]) - Math.Log10(vals[1]));
				cnt = (int)(decades* ppd) + 1;
			}
			else if (sweepType == 1)        // Linear
			{
				double[] vals = GetDoubles(p, startStrain, endStrain, incrStrain);
				double range = Math.Abs(vals[1] - vals[0]);
				cnt = (int)(Math.Ceiling(range / vals[2])) + 1;
			}
			else if (sweepType == 2)            // discrete: values are not repeated
			{
				int n = ((ValueList)p.ScalarPool[discStrain]).Count;
				for (cnt = 0; cnt < n; cnt++)
					if (((ValueList)p.ScalarPool[discStrain]).GetDouble(cnt).IsZeroish())
						break;
			}
			int stepCount = GetInt(p, RheologyScalarIds.ProcedureStepRepeatCnt);
			cnt *= stepCount;
			return cnt;
		}

		// full amplitude/stress sweep
		internal static int stressPointsDMA(Procedure p)
		{
			OscCntrlMode cntrlMode = GetCntrlMode(p);
			// Only Stress mode reads the stress scalars; any other mode reads the force scalars.
			// The ramp type and points per decade are the ones the strain sweep uses.
			Guid startStress  = (cntrlMode == OscCntrlMode.Stress) ? RheologyScalarIds.ProcedureOscillatoryStress : TartScalarIds.ProcedureOscillatoryForce;
			Guid endStress    = (cntrlMode == OscCntrlMode.Stress) ? RheologyScalarIds.ProcedureEndOscillatoryStress :TartScalarIds.ProcedureEndOscillatoryForce;
			Guid incrStress   = (cntrlMode == OscCntrlMode.Stress) ? RheologyScalarIds.ProcedureOscillatoryStressIncrement : TartScalarIds.ProcedureOscillatoryForceIncrement;
			Guid discStress   = (cntrlMode == OscCntrlMode.Stress) ? RheologyScalarIds.ProcedureDiscreteOscillatoryStresses : TartScalarIds.ProcedureDiscreteOscillatoryForces;
			int sweepType = GetInt(p, RheologyScalarIds.ProcedureAmplitudeRampType);
			int cnt = 0;
			if (sweepType == 0)             // Log
			{
				double[] vals = GetDoubles(p, startStress, endStress);
				int ppd = GetInt(p, RheologyScalarIds.ProcedurePointsPerDecade);
				double decades = Math.Abs(Math.Log10(vals[0]) - Math.Log10(vals[1]));
				cnt = (int)(decades* ppd) + 1;
			}
			else if (sweepType == 1)        // Linear
			{
				double[] vals = GetDoubles(p, startStress, endStress, incrStress);
				double range = Math.Abs(vals[1] - vals[0]);
				cnt = (int)(Math.Ceiling(range / vals[2])) + 1;
			}
			else if (sweepType == 2)            // discrete: values are not repeated
			{
				int n = ((ValueList)p.ScalarPool[discStress]).Count;
				for (cnt = 0; cnt < n; cnt++)
					if (((ValueList)p.ScalarPool[discStress]).GetDouble(cnt).IsZeroish())
						break;
			}
			int stepCount = GetInt(p, RheologyScalarIds.ProcedureStepRepeatCnt);
			cnt *= stepCount;
			return cnt;
		}
		// temp. step points
		internal static int tempStepDMA(Procedure p)
		{
			double[] tVals = GetDoubles(p, RheologyScalarIds.ProcedureTemperature,
										   RheologyScalarIds.ProcedureEndTemperature,
										   RheologyScalarIds.ProcedureTemperatureSteps);
			double tRange = Math.Abs(tVals[1] - tVals[0]);
			// No repeat multiplier applies here. For example, 30 to 102 in steps of 5 gives 72/5 =
			// 14.4, which rounds up to 15, so 16 temperatures.
			int cnt = (int)(Math.Ceiling(tRange / tVals[2])) + 1;
			return cnt;
		}
		// temp. step & TTS points
		internal static int tempStepTTSDMA(Procedure p, out int ptsPerTemp)
		{
			double[] tVals = GetDoubles(p, RheologyScalarIds.ProcedureTemperature,
										   RheologyScalarIds.ProcedureEndTemperature,
										   RheologyScalarIds.ProcedureTemperatureSteps);
			double tRange = Math.Abs(tVals[1] - tVals[0]);
			// Truncates instead of rounding up. The same 30 to 102 in steps of 5 gives (int)15.4 =
			// 15 temperatures, one fewer than tempStepDMA.
			int stemp = (int)(tRange / tVals[2] + 1);
			// ptsPerTemp is the frequency point count at each temperature. Unlike freqPointsDMA,
			// no repeat count is applied, and an unknown selector gives 1 point instead of 0.
			int freqType = GetInt(p, RheologyScalarIds.ProcedureFrequencyTypeSelect);
			if (freqType == 0)             // Log
			{
				double[] fVals = GetDoubles(p, RheologyScalarIds.ProcedureFrequency,
											   RheologyScalarIds.ProcedureEndFrequency);
				int ppd = GetInt(p, RheologyScalarIds.ProcedureFrequencyPointsPerDecade);
				double decades = Math.Abs(Math.Log10(fVals[0]) - Math.Log10(fVals[1]));
				ptsPerTemp = (int)(decades * ppd) + 1;
			}
			else if (freqType == 1)        // Linear
			{
				double[] fVals = GetDoubles(p, RheologyScalarIds.ProcedureFrequency,
											   RheologyScalarIds.ProcedureEndFrequency,
											   RheologyScalarIds.ProcedureFrequencyIncrement);
				double fRange = Math.Abs(fVals[1] - fVals[0]);
				ptsPerTemp = (int)(Math.Ceiling(fRange / fVals[2])) + 1;
			}
			else if (freqType == 2)            // discrete: frequencies are not repeated
			{
				int n = ((ValueList)p.ScalarPool[RheologyScalarIds.ProcedureDiscreteFrequencies]).Count;
				// The count of entries and the values tested for zero both come from
				// ProcedureDiscreteFrequencies, so the loop bound and the stop test read the
				// same list.
				for (ptsPerTemp = 0; ptsPerTemp < n; ptsPerTemp++)
					if (((ValueList)p.ScalarPool[RheologyScalarIds.ProcedureDiscreteFrequencies]).GetDouble(ptsPerTemp).IsZeroish())
						break;
			}
			else
				ptsPerTemp = 1;

			// For example, 15 temperatures × 11 frequencies gives 165 points.
			return stemp * ptsPerTemp;
		}
		// temp. ramp & TTS points
		internal static int tempRampTTSDMA(Procedure p, out int ptsPerTemp)
		{
			// freqPointsDMA already multiplies by the step repeat count, so ptsPerTemp includes
			// it.
			ptsPerTemp = freqPointsDMA(p);
			int secsPerSample = GetInt(p, RheologyScalarIds.ProcedureSecondsPerSample);
			double totalTime = GetDouble(p, RheologyScalarIds.ProcedureEstimatedTime);
			// Dividing by the int secsPerSample still gives a double, because totalTime is a
			// double. For example, 600 s at 10 s per sample gives 60 + 1 = 61 samples.
			int tsamples = (int)(totalTime / secsPerSample + 1);
			return tsamples * ptsPerTemp;
		}
		// temp. step & stairstep points
		internal static int tempStepDMAMulti(Procedure p)
		{
			int cnt = 0;
			// Zone 0 is always counted. Later zones count only while their enable flag equals 1,
			// and the first disabled zone ends the loop. For example, with Z1, Z2 and Z4 enabled
			// and Z3 disabled, only Z1 and Z2 are counted.
			for (int z = 0; z < 6; z++)
			{
				bool isEnabled = (z == 0) || (GetInt(p, multiEnabled[z]) == 1);
				if (isEnabled)
				{
					double[] tVals = GetDoubles(p, multiTemp[z], multiEndTemp[z], multiTempSteps[z]);
					double tRange = Math.Abs(tVals[1] - tVals[0]);
					// Each zone adds ceil(range/step)+1, the same formula as tempStepDMA.
					cnt += (int)(Math.Ceiling(tRange / tVals[2])) + 1;
				}
				else
				{
					break;
				}
			}
			return cnt;
		}

		// estimate time for frequency sweep
		internal static int freqSweepTimeDMA(Procedure p)
		{
			return 1;
		}
		// estimate time for strain sweep
		internal static int strainSweepTimeDMA(Procedure p)
		{
			return 1;
		}
		// estimate the time used in a fatigue sweep
		internal static int fatigueSweepTimeDMA(Procedure p)
		{
			double hz = GetDouble(p, RheologyScalarIds.ProcedureFrequency);
			int cycles = GetInt(p, TartScalarIds.ProcedureFatigueCycles);
			// Cycles divided by cycles per second gives seconds, truncated; 1000 cycles at 3 Hz
			// gives 333. A non-positive frequency returns 0 rather than dividing.
			return hz > 0 ? (int)(cycles / hz) : 0;
		}
		// estimate the time used in a time sweep
		internal static int timeSweepDMA(Procedure p)
		{
			int n;
			// Type 0 derives the count from total time and seconds per sample. Any other type
			// reads ProcedureSamplePoints directly.
			int type = GetInt(p, RheologyScalarIds.ProcedureSamplingRateType);
			if (type == 0)
			{
				double totalTime = GetDouble(p, RheologyScalarIds.ProcedureTotalTime);
				double secsPerSample = GetDouble(p, RheologyScalarIds.ProcedureSecondsPerSample);
				// Unlike tempRampTTSDMA, no +1 is added: 600 s at 10 s per sample gives 60. A
				// non-positive interval gives 0.
				n = secsPerSample > 0 ? (int)(totalTime / secsPerSample) : 0;
			}
			else
			{
				n = GetInt(p, RheologyScalarIds.ProcedureSamplePoints);
			}
			return n;
		}
		public ProcPointsDMA() { }
	}

	/// <summary>
	/// Point-time helpers for DMA procedures. They are independent of the point counters in
	/// ProcPointsDMA.
	/// </summary>
	public class ProcPointsDMABase : ProcPointsBase
	{
		// allow time for 3-4 cycles minimum
		const int periodCnt = 3;

		const int iterPeriods = 10;

		// minimun pt time = 3 secs
		const double minPtTime = 3.0;

		// determine pt time in DMA procedures
		protected static double pointTimeDMA(Procedure p, double freqHz)
		{
			int displMode = GetInt(p, TartScalarIds.ProcedureDMADisplMode);
			// displMode 1 waits periodCnt = 3 periods. Any other mode adds iterPeriods, giving 13
			// periods.
			int samplesPerPeriod = (displMode == 1) ? periodCnt : periodCnt + iterPeriods;
			// A non-positive frequency is treated as a 1-second period, so the time never divides
			// by zero.
			double period = (freqHz > 0) ? 1.0 / freqHz : 1.0;
			// For example, 1 Hz in mode 1 gives 3 s. 10 Hz in another mode gives 13×0.1 = 1.3 s,
			// which is raised to 3 s. 0.1 Hz in another mode gives 130 s.
			double ptTime = samplesPerPeriod * period;
			// set minimum pt time of 3 sec
			if (ptTime < minPtTime)
				ptTime = minPtTime;
			return ptTime;
		}

		// soak time associated with procedure
		protected static double soaktime(Procedure p)
		{
			// Returns the stored equilibration time as is, with no minimum applied.
			return GetDouble(p, RheologyScalarIds.ProcedureEquilibrationTime);
		}

		public ProcPointsDMABase() { }
	}
}
