using System;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	/// <summary>
	/// Helper class for building Arby waves for arbitrary oscillation.
	/// </summary>
	public class ArbyWaveHdlr
	{
		internal const double zeroMaxStrn = 0.01;
		/// <summary>
		/// Use a static method to build arby waves.
		/// </summary>
		/// <param name="bucket"></param>
		/// <param name="geom"></param>
		/// <param name="mw"></param>
		/// <param name="maxValue"></param>
		/// <param name="eqnErrorStr"></param>
		/// <returns></returns>
		public static bool BuildArbyWave(ScalarBucket bucket, IGeometry geom,
			out UInt16[] mw, out double maxValue, out string[] eqnErrorStr)
		{
			var waveBools = new[] {
				RheologyScalarIds.ProcedureWave1, RheologyScalarIds.ProcedureWave2,
				RheologyScalarIds.ProcedureWave3, RheologyScalarIds.ProcedureWave4
			};
			var waveEqns = new[] {
				RheologyScalarIds.ProcedureWave1Equation, RheologyScalarIds.ProcedureWave2Equation,
				RheologyScalarIds.ProcedureWave3Equation, RheologyScalarIds.ProcedureWave4Equation
			};
			var waveTimes = new[] {
				RheologyScalarIds.ProcedureWave1Time, RheologyScalarIds.ProcedureWave2Time,
				RheologyScalarIds.ProcedureWave3Time, RheologyScalarIds.ProcedureWave4Time,
			};

			// The wave is sampled at 512 points, and mw holds one more slot for the zero level at
			// index 0.
			const Int32 NumSegs = 512;
			var numWaves = waveBools.Length;
			Int32 i;

			var usedWaves = new int[numWaves];
			mw = new UInt16[NumSegs + 1];
			eqnErrorStr = new string[numWaves];
			for (i = 0; i < numWaves; i++)
				eqnErrorStr[i] = "";

			var wt = new double[numWaves];
			var wsum = new double[numWaves];
			var weqn = new string[numWaves];
			maxValue = 0.0;
			var minValue = 0.0;

			if (bucket != null)
			{
				// aw packs the enabled waves to the front; usedWaves maps each one back to its
				// slot for error text.
				Int32 aw = 0;
				for (i = 0; i < numWaves; i++)
				{
					var useWave = bucket.Contains(waveBools[i]) ? bucket[waveBools[i]].GetBool() : false;
					if (useWave)
					{
						wt[aw] = (bucket.Contains(waveTimes[i])) ? bucket[waveTimes[i]].GetDouble() : 0;
						weqn[aw] = (bucket.Contains(waveEqns[i])) ? bucket[waveEqns[i]].GetString() : "";
						usedWaves[aw] = i;
						aw++;
					}
				}
				if (aw != 0)
				{
					var ah = new ArbyHdlr();
					double total1 = 0.0;
					for (i = 0; i < aw; i++)
					{
						ah.AddWave(weqn[i]);
						total1 += wt[i];
						// wsum holds cumulative end times; waves of 2 s and 3 s give 2 and 5, over
						// a 5 s total.
						wsum[i] = total1;
						if (!ah.Waves[i].Valid)
							eqnErrorStr[usedWaves[i]] = ah.Waves[i].ErrorString;
					}

					var usedCount = aw;
					var delsec = total1 / NumSegs;
					var vals = new double[NumSegs];
					for (i = 0; i < NumSegs; i++)
					{
						var tt = i * delsec;
						// This picks the first wave whose end time is after tt; unused trailing
						// slots have wsum 0 and are never chosen while tt is in range.
						for (aw = 0; aw < usedCount - 1; aw++)
						{
							if (tt < wsum[aw])
								break;
						}
						var wr = ah.Waves[aw];
						var t_off = (aw == 0) ? 0 : wsum[aw - 1];

						// The evaluated value is negated; invalid waves contribute zero.
						var vt = (wr.Valid) ? -wr.Eval(tt, tt - t_off) : 0.0;
						if (vt > maxValue)
							maxValue = vt;
						if (vt < minValue)
							minValue = vt;
						vals[i] = vt;
					}
					// An all-zero wave gets a small nonzero max, so range is 0.01 and the division
					// stays finite.
					if (maxValue.IsZeroish() && minValue.IsZeroish())
					{
						// Avoid dividing by small numbers in the below quantization
						// if the user has done something silly, like put
						// a strain wave with slow rise at the beginning and then abruptly
						// go to zero. 
						// Form the scaled UInt16 data to be passed to the tart variable.
						maxValue = zeroMaxStrn;
					}
					var range = maxValue - minValue;  //normal range for zero value (1000), and after accounting zero values
					for (i = 0; i < NumSegs; i++)
					{
						// Samples are scaled so minValue maps to 0 and maxValue to 1000; for min
						// -2 and max 3, a value of 0 gives 400.
						mw[i + 1] = (UInt16)(1000.0 * (vals[i] - minValue) / range);
					}
					// mw[0] is where zero falls on that scale, 400 in the same example.
					mw[0] = (UInt16)(-1000.0 * minValue / range);
					// maxValue is returned as the largest magnitude, used to scale the 0-1000 data
					// back.
					if (Math.Abs(minValue) > maxValue)
						maxValue = Math.Abs(minValue);
					return true;
				}
			}
			return false;
		}
	}
}
