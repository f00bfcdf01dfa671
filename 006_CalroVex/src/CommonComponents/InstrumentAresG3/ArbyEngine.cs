/*
 * Turns up to six enabled wave equations held in a ScalarBucket into a 513-entry table of 0 to
 * 1000 values for an arbitrary waveform, and reports compile errors for each slot. BuildArbyWave
 * gathers the enabled slots and compiles each equation through ArbyHdlr, which gives every
 * ArbyWave one shared Flee ExpressionContext. It then samples the chained waves at 512 equal times
 * and scales the samples. AnyEqnErrors checks stored error texts before a wave is sent on.
 * ArbySetMgr keeps a list of distinct ArbySet wave configurations, starting with an empty default
 * at index 0, and writes a procedure's list index into its scalar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using Flee.PublicTypes;
using CalroVex.CommonComponents.InstrumentAres;
using Properties = CalroVex.Rheology.ARES.InstrumentAresG3.Properties;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// This class handles the ares only scalars used
    /// in arbitrary waveform operations.
    /// </summary>
    public class ArbyWaveHdlr
    {

		/// <summary>
		/// Peak reported when every sample is zero or when the preview is rejected; it also keeps
		/// the scaling range in BuildArbyWave above zero.
		/// </summary>
		internal const double zeroMaxStrn = 0.01;

		/// <summary>
		/// Returns false when bucket is null or no wave slot is enabled, leaving mw all zero and
		/// every error string empty; otherwise returns true. mw[0] holds the position of zero on
		/// the 0 to 1000 scale and mw[1..512] hold the scaled samples. maxValue comes back as the
		/// largest absolute sample. When isOWCh is set, each equation is wrapped in the chirp
		/// prefix before compiling.
		/// </summary>
		public static bool BuildArbyWave(ScalarBucket bucket, 
                out ushort[] mw, out double maxValue, out string[] eqnErrorStr, bool isOWCh)
		{
            // enableIDs, eqnIDs and timeIDs are parallel, so index i in each refers to the same
            // wave slot.
            Guid[] enableIDs =
            {
                RheologyScalarIds.ProcedureWave1,      RheologyScalarIds.ProcedureWave2,      RheologyScalarIds.ProcedureWave3,
                RheologyScalarIds.ProcedureWave4,      RheologyScalarIds.ProcedureWave5,      RheologyScalarIds.ProcedureWave6
            };

			Guid[] eqnIDs =
			{
                RheologyScalarIds.ProcedureWave1Equation,   RheologyScalarIds.ProcedureWave2Equation,   RheologyScalarIds.ProcedureWave3Equation,
                RheologyScalarIds.ProcedureWave4Equation,   RheologyScalarIds.ProcedureWave5Equation,   RheologyScalarIds.ProcedureWave6Equation
            };

			Guid[] timeIDs =
			{
				RheologyScalarIds.ProcedureWave1Time, RheologyScalarIds.ProcedureWave2Time, RheologyScalarIds.ProcedureWave3Time,
				RheologyScalarIds.ProcedureWave4Time, RheologyScalarIds.ProcedureWave5Time, RheologyScalarIds.ProcedureWave6Time
			};

            // Values for the equation variables a to d, in that order, as Eval expects them.
            Guid[] arbyIDs =
            {
                RheologyScalarIds.ProcedureWaveConstantA,   RheologyScalarIds.ProcedureWaveConstantB,
                RheologyScalarIds.ProcedureWaveConstantC,   RheologyScalarIds.ProcedureWaveConstantD
            };

			int nIds = eqnIDs.Length;
            int nArbys = arbyIDs.Length;

			// wave indices for true equations
			int[] hits = new int[nIds];

            // One leading entry for the zero level plus 512 samples.
            mw = new ushort[512 + 1];
			eqnErrorStr = new string[nIds];

			for (int i = 0; i < nIds; i++)
				eqnErrorStr[i] = "";

			double[] arbys = new double[nArbys];
			double[] ts = new double[nIds];
			double[] floatTime = new double[nIds];
            string[] eqn = new string[nIds];
			maxValue = 0.0;
            double minValue = 0.0;


			// get everything and if indeed the count is > 0 proceed
			if (bucket != null)
			{
                for (int i = 0; i < nArbys; i++)
                {
                    // A missing constant defaults to 1, not 0.
                    arbys[i] = bucket.Contains(arbyIDs[i]) ? (bucket[arbyIDs[i]]).GetDouble() : 1;
                }

                // Enabled slots are packed to the front of ts, eqn and hits, and hitInd counts
                // them. hits maps each packed index back to its slot 0..5 so that errors land on
                // the right wave.
                int hitInd = 0;

                for (int i = 0; i < nIds; i++)
                {
                    bool bEnable = bucket.Contains(enableIDs[i]) ? (bucket[enableIDs[i]]).GetBool() : false;
                    if (bEnable)
                    {
                        ts[hitInd] = bucket.Contains(timeIDs[i]) ? (bucket[timeIDs[i]]).GetDouble() : 0.0;
                        eqn[hitInd] = bucket.Contains(eqnIDs[i]) ? (bucket[eqnIDs[i]]).GetString() : "";
                        if (isOWCh)
                        {
                            eqn[hitInd] = PrependChirpFunction(bucket, eqn[hitInd]);
                        }
                        hits[hitInd] = i;
                        hitInd++;
                    }
                }

                // any waves at all??
                if (hitInd != 0)
				{
					ArbyHdlr ahdlr = new ArbyHdlr();
					double total_time = 0.0;

					// floatTime[i] is the cumulative end time of packed wave i; for durations 1
					// and 3 it becomes 1 and 4. Only invalid waves get an error string, so valid
					// slots stay empty rather than taking the wave's "Ok" text.
					for (int i = 0; i < hitInd; i++)
					{
						ahdlr.AddWave(eqn[i]);
						total_time += ts[i];
						floatTime[i] = total_time;

						// check eqns
						if(!ahdlr.Waves[i].Valid)
							eqnErrorStr[hits[i]] = ahdlr.Waves[i].ErrorString;
					}

					// evaluate at equal times t_i = i*total_time/512.0
					double dt = total_time / 512.0;
					// Raw samples are kept whole because the range is known only after the loop.
					double[] tbl = new double[512];

                    // find max equation & make sure that both maxValue and minValue are nonZero at this point.
					int maxEqnInd = hits[0];
                    // Tracks the slot with the largest finite sample, which is the one named when
                    // the preview is rejected without any NaN or infinite value.
                    double maxAbsVal = 0.0;
                    int numNaNInfInAnyWave = 0;
                    // Slot of the first sample that came out NaN or infinite; stays -1 while none
                    // has.
                    int firstHits = -1;

                    // In the 1 and 4 example, dt is 4/512, so sample 128 at t = 1.0 is not below
                    // floatTime[0] and falls to wave 1 with local time 0. The last wave also
                    // covers any t at or past the total.
                    for (int i = 0; i < 512; i++)
					{
						double t = i * dt;
						int j;
						for (j = 0; j < hitInd; j++)
						{
							if (t < floatTime[j]) break;
						}
						if (j == hitInd)
							j = hitInd - 1;

						ArbyWave awav = ahdlr.Waves[j];
						// Each wave gets both the global time t and the time since its own segment
						// began. The stored sample is the negated result, and an invalid wave
						// gives 0.
						double t0 = j == 0 ? 0.0 : floatTime[j - 1];

						double tt = awav.Valid ? -awav.Eval(t, t - t0, arbys) : 0.0;

						// GUARDRAIL
						if (double.IsNaN(tt) || double.IsInfinity(tt))
						{
							// NaN compares false, so it never moves maxValue or minValue below,
							// but an infinity does.
							++numNaNInfInAnyWave;
							if (firstHits < 0)
								firstHits = hits[j];
						}
						else
						{
							var absVal = Math.Abs(tt);
							if (absVal > maxAbsVal)
							{
								maxAbsVal = absVal;
								maxEqnInd = hits[j];
							}
                        }

                        // Both bounds start at 0, so the range always includes zero even when
                        // every sample lies on one side.
                        if (tt > maxValue)
							maxValue = tt;

						if (tt < minValue)
							minValue = tt;

						tbl[i] = tt;
					}

                    // An all-zero wave gets a nonzero max so that rng below cannot be 0.
                    if (maxValue.IsZeroish() && minValue.IsZeroish())
                        maxValue = zeroMaxStrn;
                    double maxFleeStrainCalc = Math.Max(maxValue, Math.Abs(minValue));
                    // Rejection is decided from the largest magnitude and from whether any sample
                    // was NaN or infinite. A rejected wave still returns true, with error text set
                    // on one slot and a flat table.
                    if (ArbitraryWaveEquationCulture.ShouldRejectArbitraryWavePreview(maxFleeStrainCalc, numNaNInfInAnyWave > 0))
                    {
                        // A NaN or infinite sample is blamed on its own slot first; otherwise the
                        // slot with the largest finite magnitude is named.
                        int errHit = (numNaNInfInAnyWave > 0 && firstHits >= 0) ? firstHits : maxEqnInd;
                        ArbitraryWaveEquationCulture.TrySetWaveEquationPreviewNumericError(eqnErrorStr, errHit);
                        maxValue = zeroMaxStrn;
                        // All 513 entries, the zero marker included, are set to the midpoint of
                        // the scale.
                        for (int i = 0; i <= 512; i++)
                            mw[i] = (ushort)500;   // zero

                        return true;
                    }

                    // Samples map linearly onto 0..1000. For a range of -2 to 6, rng is 8, a
                    // sample of 2 becomes 500, and mw[0], the zero level, becomes 250.
                    double rng = maxValue - minValue;

                    for (int i = 0; i < 512; i++)
						mw[i+1] = (ushort)(1000 * (tbl[i] - minValue) / rng);

					mw[0] = (ushort)(-1000 * minValue / rng);

                    // maxValue leaves as the peak magnitude: in the example it stays 6, while a
                    // range of -5 to 3 would give 5.
                    if (Math.Abs(minValue) > maxValue)
						maxValue = Math.Abs(minValue);

					return true;
				}
			}

			return false;
		}


        /// <summary>
        /// Builds "prefix*(equation)", with the prefix made from the start and end angular
        /// frequencies and the total signal length. Each missing scalar counts as 0.
        /// </summary>
        private static string PrependChirpFunction(ScalarBucket bucket, string currentEquation)
        {
            // get overall duration
            double osc_wave_total_time = bucket.Contains(RheologyScalarIds.ProcedureTotalLengthOfSignal) ? (bucket[RheologyScalarIds.ProcedureTotalLengthOfSignal]).GetDouble() : 0;
            double w_start = bucket.Contains(RheologyScalarIds.ProcedureAngularFrequency) ? (bucket[RheologyScalarIds.ProcedureAngularFrequency]).GetDouble() : 0;
            double w_end = bucket.Contains(RheologyScalarIds.ProcedureEndAngularFrequency) ? (bucket[RheologyScalarIds.ProcedureEndAngularFrequency]).GetDouble() : 0;
            StringBuilder builder = new StringBuilder();
            builder.Append(ArbitraryWaveEquationCulture.BuildOwChLogarithmicChirpSinMultiplierPrefix(w_start, osc_wave_total_time, w_end));
            builder.Append("*(");
            builder.Append(currentEquation);
            builder.Append(")");
            return builder.ToString();
        }

        /// <summary>
        /// Returns true as soon as any of the six slots holds a non-empty error text; a missing
        /// scalar counts as empty.
        /// </summary>
        public static bool AnyEqnErrors(ScalarBucket bucket)
        {
            // check for any equation errors before sending wave over to instrument
            Guid[] eqnErrorId =
            {
                RheologyScalarIds.ProcedureWave1EquationErrorText,   RheologyScalarIds.ProcedureWave2EquationErrorText,   RheologyScalarIds.ProcedureWave3EquationErrorText,
                RheologyScalarIds.ProcedureWave4EquationErrorText,   RheologyScalarIds.ProcedureWave5EquationErrorText,   RheologyScalarIds.ProcedureWave6EquationErrorText
            };

            int numIds = eqnErrorId.Length;

            for (int i = 0; i < numIds; i++)
            {
                string errorText = bucket.Contains(eqnErrorId[i]) ? (bucket[eqnErrorId[i]]).GetString() : string.Empty;
                if (!errorText.Equals(string.Empty))
                {
                    return true; // if any of the eqn have errors, return true
                }
            }
            return false;
        }

    }


	/// <summary>
	/// Owns the compiled waves in the order they were added, so Waves[i] matches packed index i in
	/// BuildArbyWave. All waves share one ExpressionContext.
	/// </summary>
	class ArbyHdlr
    {
		private readonly List<ArbyWave> waves;

		// expression context
		private readonly ExpressionContext expContext;

		// variables, don't bother with declaring as dynamic - they are unchanged
		// ts implies time step
		internal const string TimeVar = "t", TimeStepVar = "ts", aVar = "a", bVar = "b", cVar = "c", dVar = "d";

		/// <summary>
		/// Declares t, ts and a to d as doubles and imports Math, so equations can use those names
		/// and call Math members. ArbyWave compiles against this context.
		/// </summary>
		internal ArbyHdlr() : base()
		{
			expContext = new ExpressionContext();
			expContext.Variables.DefineVariable(TimeVar, typeof(Double));
			expContext.Variables.DefineVariable(TimeStepVar, typeof(Double));
			expContext.Variables.DefineVariable(aVar, typeof(Double));
			expContext.Variables.DefineVariable(bVar, typeof(Double));
			expContext.Variables.DefineVariable(cVar, typeof(Double));
			expContext.Variables.DefineVariable(dVar, typeof(Double));
			expContext.Imports.AddType(typeof(Math));

			waves = new List<ArbyWave>();
		}

		internal void AddWave(string eqn)
		{
			waves.Add(new ArbyWave(eqn, expContext));
		}

		internal List<ArbyWave> Waves
		{
			get { return waves; }
		}
    }

	/// <summary>
	/// One compiled equation. Valid is set only when the text is at most 300 characters after
	/// normalization, contains no blacklisted name and compiles; otherwise errorStr says which
	/// check failed.
	/// </summary>
	class ArbyWave
    {
		private readonly string eqnStr;
		private readonly ExpressionContext expContext;
		private readonly IGenericExpression<double> genExp;
		private readonly bool bValid;
		private readonly string errorStr;

		public ArbyWave(string eqn, ExpressionContext expContext)
		{
			this.expContext = expContext;
			// Normalization for the current culture happens before the length and blacklist
			// checks, so both checks see the normalized text.
			eqn = ArbitraryWaveEquationCulture.NormalizeEquationForFleeParsing(eqn, System.Globalization.CultureInfo.CurrentCulture);
			eqnStr = eqn;
			bValid = false;

			if (eqnStr.Length > 300)
				errorStr = Properties.Resources.ArbyEqnLengthError;
			else
			{
				string blstr;
				bool bPresent = IsBlacklistPresent(eqnStr, out blstr);
				if (!bPresent)
				{
					try
					{
						// Only compile errors are caught here, and their message is reformatted
						// into errorStr.
						genExp = ArbitraryWaveEquationCulture.CreateGenericDouble(eqnStr, expContext);
						bValid = true;
						errorStr = "Ok";
					}
					catch (ExpressionCompileException ece)
					{
						errorStr = ArbitraryWaveEquationCulture.FormatFleeCompileErrorMessage(ece.Message);
					}
				}
				else
				{
					errorStr = Properties.Resources.ArbyEqnBlacklist + blstr;
				}
			}
		}

		/// <summary>
		/// Searches case-insensitively for substrings, so an item is found anywhere in the text,
		/// including inside a longer name. Every match is reported in a comma-separated list, each
		/// item followed by a resource suffix.
		/// </summary>
		private bool IsBlacklistPresent(String eqnVar, out string blackliststrings)
		{
			string[] blacklist = { "%", "fac", "ncr", "npr", "BigMul", "DivRem", "IEEERemainder", "round", "truncate", "tan", "atan2", "cosh", "sinh", "tanh", "log", };

			var eqnVarToLower = eqnVar.ToLower();
			bool bPresent = false;
			blackliststrings = string.Empty;

			foreach (var item in blacklist)
			{
				var currentIndex = eqnVarToLower.IndexOf(item.ToLower());
				if (currentIndex != -1)
				{
					var openCloseStr = Properties.Resources.OpenCloseParanthesis;
					// Only the first "log" is checked, and it counts only as a two-argument call.
					// "log(t)" is skipped, while "log(t,2)" is reported with the XY suffix because
					// a comma comes before the next ')'.
					if (item.Equals("log"))
					{
						var closeParanthIndex = eqnVarToLower.IndexOf(')', currentIndex);
						var commaIndex = eqnVarToLower.IndexOf(',', currentIndex);
						if (commaIndex == -1 || (closeParanthIndex != -1 && commaIndex > closeParanthIndex))
						{
							continue;
						}
						openCloseStr = Properties.Resources.OpenCloseParanthesisWithXY;
					}

					if (blackliststrings == string.Empty)
					{
						blackliststrings = item + openCloseStr;
					}
					else
					{
						blackliststrings = blackliststrings + "," + item + openCloseStr;
					}

					bPresent = true;
				}
			}
			return bPresent;
		}		

		/// <summary>
		/// The context is shared, so all six variables are set immediately before each evaluation
		/// and the result does not depend on which wave ran last. constants must hold at least four
		/// values.
		/// </summary>
		internal double Eval(double time, double stepTime, double[] constants)
		{
			if (bValid)
			{
				expContext.Variables[ArbyHdlr.TimeVar] = time;
				expContext.Variables[ArbyHdlr.TimeStepVar] = stepTime;
				expContext.Variables[ArbyHdlr.aVar] = constants[0];
				expContext.Variables[ArbyHdlr.bVar] = constants[1];
				expContext.Variables[ArbyHdlr.cVar] = constants[2];
				expContext.Variables[ArbyHdlr.dVar] = constants[3];

				return genExp.Evaluate();
			}
			else
				return 0.0;
		}

		internal string ErrorString
		{
			get { return errorStr; }
		}

		internal bool Valid { get { return bValid; } }
	}

	/// <summary>
	/// Deduplicates the wave configurations of procedures: each distinct ArbySet gets a stable list
	/// index, and index 0 is the default set added by Flush.
	/// </summary>
	public class ArbySetMgr
	{
		private readonly List<ArbySet> arbyList;

		public ArbySetMgr()
		{
			arbyList = new List<ArbySet>();
			Flush();
		}

		/// <summary>
		/// Clears the list and re-adds the default, so indices handed out earlier no longer refer
		/// to the same sets.
		/// </summary>
		public void Flush()
		{
			arbyList.Clear();
			// supply a default - on any initial config
			// a power user might care, but it saves a lot of time and issues
			arbyList.Add(new ArbySet());
		}

		/// <summary>
		/// Leaves the scalar unchanged for procedures without an additional wave.
		/// </summary>
		public void SetArbyIndex(IProcedure p)
		{
			int hit = getArbySet(p);
			if (hit != -1)
				((SuperValue)p.ScalarPool.MainBucket[TartScalarIds.ProcedureArbyWaveSetIndex]).SetValue(hit);
		}

		/// <summary>
		/// Returns the index of an equal set, or appends a new set when none matches; a procedure
		/// with no enabled waves equals the default and gets 0. Other procedure kinds get -1.
		/// </summary>
		private int getArbySet(IProcedure p)
		{
			// only if we have an add'l wave, otherwise, Arb Index == 0
			if ((p.ProcedureType == ProcedureType.CreepRamp && p.RampType == (int)CreepType.AdditionalWave) ||
				(p.ProcedureType == ProcedureType.SinusoidalSweep && p.RampType == (int)SinusoidalStrainSweepType.AdditionalWave))
			{
				ArbySet newAS = new ArbySet(p);

				for (int i = 0; i < arbyList.Count; i++)
				{
					ArbySet tas = arbyList[i];
					if (newAS == tas)
						return i;
				}

				arbyList.Add(newAS);

				return arbyList.Count - 1;
			}
			return -1;
		}
	}

	/// <summary>
	/// Snapshot of the six wave slots used for equality. Disabled slots keep an empty equation and
	/// 0 time, and equations are lower-cased, so neither case differences nor the content of
	/// disabled slots make two sets differ.
	/// </summary>
	class ArbySet
	{
		/// <summary>
		/// All six waves take part in the comparison, as BuildArbyWave reads all
		/// six.
		/// </summary>
		private const int nZones = 6;
		// ids for get, may not use the extracted value anyway
		readonly Guid[] enabledIDS =
		{
            RheologyScalarIds.ProcedureWave1,      RheologyScalarIds.ProcedureWave2,      RheologyScalarIds.ProcedureWave3,
            RheologyScalarIds.ProcedureWave4,      RheologyScalarIds.ProcedureWave5,      RheologyScalarIds.ProcedureWave6
        };

		readonly Guid[] eqnIDS =
		{
            RheologyScalarIds.ProcedureWave1Equation,   RheologyScalarIds.ProcedureWave2Equation,   RheologyScalarIds.ProcedureWave3Equation,
            RheologyScalarIds.ProcedureWave4Equation,   RheologyScalarIds.ProcedureWave5Equation,   RheologyScalarIds.ProcedureWave6Equation
        };

		readonly Guid[] timeIDS =
		{
            RheologyScalarIds.ProcedureWave1Time,   RheologyScalarIds.ProcedureWave2Time,   RheologyScalarIds.ProcedureWave3Time,
            RheologyScalarIds.ProcedureWave4Time,   RheologyScalarIds.ProcedureWave5Time,   RheologyScalarIds.ProcedureWave6Time
        };

		private readonly List<string> eqnSet = new List<string>( nZones );
		private readonly List<double> timeSet = new List<double>( nZones );

		internal ArbySet() : base()
		{
			eqnSet = new List<string>(nZones);
			timeSet = new List<double>(nZones);

			for (int i = 0; i < nZones; i++)
			{
				eqnSet.Add(string.Empty);
				timeSet.Add(0.0);
			}
		}

		/// <summary>
		/// this() already fills the lists; they are rebuilt here before the enabled slots are read
		/// from the procedure's main bucket.
		/// </summary>
		internal ArbySet(IProcedure p) : this()
		{
			eqnSet = new List<string>(nZones);
			timeSet = new List<double>(nZones);

			for (int i = 0; i < nZones; i++)
			{
				eqnSet.Add(string.Empty);
				timeSet.Add(0.0);
			}

			// Construct self from IProcedure
			ScalarBucket b = p.ScalarPool.MainBucket;

			for (int i = 0; i < nZones; i++)
			{
				// Use Scalar Get
				bool bEnable = b.Contains(enabledIDS[i]) ? (b[enabledIDS[i]]).GetBool() : false;
				if (bEnable)
				{
					timeSet[i] = b.Contains(timeIDS[i]) ? (b[timeIDS[i]]).GetDouble() : 0.0;
					eqnSet[i] = b.Contains(eqnIDS[i]) ? (b[eqnIDS[i]]).GetString().ToLower() : "";
				}
			}
		}

		/// <summary>
		/// Compares slot by slot, so the same equations placed in different slots make different
		/// sets. Times must match exactly.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is ArbySet)
			{
				ArbySet as_obj = obj as ArbySet;
				for (int i = 0; i < nZones; i++)
				{
					if (eqnSet[i] != as_obj.eqnSet[i])
						return false;
					if (timeSet[i] != as_obj.timeSet[i])
						return false;
				}
				return true;
			}
			return false;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Through both operators, a null left operand is unequal to everything, including null.
		/// </summary>
		public static bool operator ==(ArbySet left, ArbySet right)
		{
			if ((object)left != null)
				return left.Equals(right);
			return false;
		}

		public static bool operator !=(ArbySet left, ArbySet right)
		{
			if ((object)left != null)
				return !left.Equals(right);
			return true;
		}
	}
}
