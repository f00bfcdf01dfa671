/*
 * Runs an oscillation for a fixed Duration, at one frequency or cycling through a frequency ramp,
 * and samples points on a time basis. InitializeParameters registers the step's scalars in a fixed
 * order. SendSettingsToInstrument moves to the frequency for each point when the ramp is not
 * single. WaitForNextPoint spaces points by an interval taken from the sampling rate type, and
 * IsRampEnded ends the step using result times, the frequency index or elapsed wall time. When
 * multi-frequency data is split by frequency, the transient zone start time and step name are
 * taken from the row where each frequency cycle starts.
 */
using System;
using System.Data;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral;
using System.Windows;
using System.Diagnostics;
using CalroVex.CommonComponents.ResultsHandler;

using CalroVex.CommonComponents.General;
using GeneralScalarIds = CalroVex.CommonComponents.General.ScalarIds;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{ 
	internal class OscillationTimeSweepStep : OscillationStep
	{
		#region Constructors -------------------------------------------------

		/// <summary>
		/// InitializeParameters adds these IDs to a procedure in array order. Inserting an entry in
		/// the middle shifts the position of every scalar after it.
		/// </summary>
		private static readonly Guid[] ScalarIds = new Guid[]
		{
		  RheologyScalarIds.ProcedureTotalTime,
		  ARScalarIds.ARProcedureOscillationSamplingRateType,
		  ARScalarIds.ARProcedureSecondsPerSample,
		  RheologyScalarIds.ProcedureSamplePoints,
		  ARScalarIds.ARProcedureOscillationControlledVariable,
		  RheologyScalarIds.ProcedureOscillatoryTorque,
		  RheologyScalarIds.ProcedureOscillatoryStress,
		  RheologyScalarIds.ProcedureOscillatoryDisplacement,
		  RheologyScalarIds.ProcedureOscillatoryStrain,
		  RheologyScalarIds.ProcedureOscillatoryStrainPercent,
		  ARScalarIds.ARProcedureOscillationAxialControlledVariable,
		  ARScalarIds.ArProcedureOscillatoryAxialDisplacement,
		  ARScalarIds.ArProcedureOscillatoryAxialStrain,
		  ARScalarIds.ArProcedureOscillatoryAxialStrainPercent,
		  RheologyScalarIds.ProcedureFrequencyRampType,
	    RheologyScalarIds.ProcedureFrequencyType,
		  RheologyScalarIds.ProcedureFrequency,
		  RheologyScalarIds.ProcedureEndFrequency,
        RheologyScalarIds.ProcedureAngularFrequency,
        RheologyScalarIds.ProcedureEndAngularFrequency,
		  RheologyScalarIds.ProcedureFrequencyPointsPerDecade,
		  RheologyScalarIds.ProcedureFrequencyLinearPointCountType,
		  RheologyScalarIds.ProcedureFrequencyIncrement,
		  RheologyScalarIds.ProcedureAngularFrequencyIncrement,
		  RheologyScalarIds.ProcedureFrequencyNumberOfPoints,
		  ARScalarIds.ARProcedureControlledStrainType,
		  ARScalarIds.ARProcedureMotorMode,
		  ARScalarIds.ARProcedureInitialStressType,
		  ARScalarIds.ARProcedureInitialOscillatoryTorque,
		  ARScalarIds.ARProcedureInitialOscillatoryStress,
		  ARScalarIds.ARProcedureLowerTorqueLimit,
		  ARScalarIds.ARProcedureControlledStrainNumberOfTries,
		  ARScalarIds.ARProcedureControlledStrainTolerance,
		  ARScalarIds.ARProcedureControlledStressType,
		  ARScalarIds.ARProcedureOscillationConditioningType,
		  ARScalarIds.ARProcedureConditioningTime,
		  ARScalarIds.ARProcedureConditioningCycles,
		  ARScalarIds.ARProcedureOscillationSamplingType,
		  ARScalarIds.ARProcedureSamplingTime,
		  ARScalarIds.ARProcedureSamplingCycles,
		  RheologyScalarIds.ProcedureSaveWaveform,
		  ARScalarIds.ARProcedureWaveformNumberOfPoints,
		  ARScalarIds.ARProcedureOscillationControlledFlowVariable,
		  RheologyScalarIds.ProcedureTorque,
		  RheologyScalarIds.ProcedureStress,
		  RheologyScalarIds.ProcedureAngularVelocity,
		  RheologyScalarIds.ProcedureShearRate
		};
		public OscillationTimeSweepStep(IProcedure stepToRun, ArInstrument instrumentToUse) : base(stepToRun, instrumentToUse)
		{
			// The procedure must carry the OscillationTimeSweep ramp type. Any other ramp type
			// fails this check before the ramps are built.
			CheckParameter.ForEquality(stepToRun.RampType, this.RampType, null);

			// The frequency ramp is built from the user-entered ramp type, and the temperature is
			// always a single temperature.
			FrequencyRamp = new FrequencyRamp(FrequencyRampTypeEntered, this);
			TemperatureRamp = new SingleTemperature(this);
		}
		/// <summary>
		/// Neither this constructor nor the one-argument constructor below creates FrequencyRamp or
		/// TemperatureRamp.
		/// </summary>
		public OscillationTimeSweepStep()
		{
		}
		public OscillationTimeSweepStep(IProcedure stepToRun) : base(stepToRun)
		{ }

		#endregion --------------------------------------------- // OscillationTimeSweepStep

		#region Overrides ----------------------------------------------------

		public override int RampType
		{
			get { return (int)RampTypes.OscillationTimeSweep; }
		}

		public override bool AllowMultiFrequency
		{
			get	{ return true; }
		}

	    public override SplitOscillationData HowToSplitData
	    {
		    get { 
				// The integer in the ProcedureSplitDataFrequencyOnly scalar is cast straight to
				// SplitOscillationData.
				return (SplitOscillationData) GetIntParameter(RheologyScalarIds.ProcedureSplitDataFrequencyOnly);
			}
		}

		public override bool GetStartingGuessFromPreviousStep
		{
		    get {  return GetBoolParameter(ARScalarIds.ARProcedureStartingGuessFromPreviousStep); }
		}

		public override bool SupportsStartingGuessFromPreviousStep
		{
		    get { return true;  }
		}

		public override double MaxTime
	    {
		    get { return Duration; }
	    }

	    public override bool SupportsHarmonics
		{
			get
			{
				// Harmonics are offered only when a single frequency is used.
				return (!IsMultiFrequency);
			}
		}

		public override bool AllowWaveform 
		{ 
			// A waveform is allowed only when no transient mode (continuous strain, stress or
			// linear) needs transient acquisition.
			get { return (!TransientDataAcquisitionRequiredForStep); } 
		}

		public override bool TransientDataAcquisitionRequiredForStep
		{
			get { return IsTransientContinuousStrain || IsTransientStress || IsTransientLinear; }
		}

		public override bool DoOverrideInitialControlledValue
		{
			// True only when a preceding auto strain adjustment changed the displacement. The
			// value itself is discarded.
			get { double value;  return this.GetOverriddenInitialValue(out value); }
		}

		public override double OverriddenInitialControlledValue
		{
			get
			{
				double overriddenDisplacement;
				this.GetOverriddenInitialValue(out overriddenDisplacement);
				// Holds NaN when no override applies.
				return overriddenDisplacement;
			}
		}

		protected override FrequencyRampType FrequencyRampType
		{
			get { return FrequencyRampTypeEntered; }
		}

		protected virtual FrequencyRampType FrequencyRampTypeEntered
		{
			// This property is virtual, so a subclass can change where the entered ramp type comes
			// from. FrequencyRampType and the constructor both follow that choice.
			get { return ConvertFrequencyRampTypeEntered( this.GetIntParameter(RheologyScalarIds.ProcedureFrequencyRampType)); }
		}

		protected override bool UseTimeBetweenImages
		{
			get { return true;  }
		}

		public override bool SaveAllData
		{
			get { return GetBoolParameter(ARScalarIds.ArProcedureTransientSaveAllData); }
		}

		public static FrequencyRampType GetFrequencyRampType(IProcedure step)
		{
			using (Transaction.On(step))
			{
				// The scalar is read under a transaction on the given procedure.
				return ConvertFrequencyRampTypeEntered(step.ScalarPool[RheologyScalarIds.ProcedureFrequencyRampType].GetInt());
			}
		}

		public static FrequencyRampType ConvertFrequencyRampTypeEntered(int rampTypeEntered)
		{
			// The stored integer is read as a MultiFrequencyRampType and mapped to a
			// FrequencyRampType by the overload that takes the enum.
			return ConvertFrequencyRampTypeEntered((MultiFrequencyRampType)rampTypeEntered);
		}


		public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
		{
			// Temperature scalars go first, then the fixed ScalarIds list, then the transient
			// scalars, and the base class adds its own scalars last.
			AddTemperatureScalars(procedure);

			// Add scalars in the right order to keep Report PROcedure referencing them by name and Python
			foreach (Guid scalarId in ScalarIds)
			{
				ProcedureStep.AddScalar(procedure, scalarId);
			}
			AddTransientScalars(procedure, instrument);

			base.InitializeParameters(procedure, instrument);
		}

		public override ActualCommsError SendSettingsToInstrument(int pointNumber)
		{
			var commsError = base.SendSettingsToInstrument(pointNumber);
            // The frequency is changed only when the base settings were sent and CheckContinue
            // accepts the result.
            if (CheckContinue(commsError))
            {
                switch (FrequencyRampTypeEntered)
                {
                    case FrequencyRampType.Single:
                        break;
                    default:
                        {
                            // For a ramp, the point number is mapped to a frequency index and that
                            // frequency is sent. A Single ramp keeps the frequency set at the
                            // start.
                            int frequencyNumber = FrequencyRamp.GetFrequencyNumberFromPointNumber(pointNumber);
                            commsError = UpdateFrequency(frequencyNumber);
                        }
                        break;
                }
            }

            return commsError;
		}

		public override int GetActualPointCount(FullDecade fullDecades)
		{
			// The point count depends only on Duration and the sampling settings. The fullDecades
			// argument is not used.
			return GetActualPointCountSampling(GetActualDuration());
		}


		public override WaitTerminationReason WaitForNextPoint(int pointNumber)
		{
			// TimeExpired is returned at once when the rate type is MaximizeNumberOfPoints, when
			// PointCount is 0, or for point 0.
			WaitTerminationReason reason = WaitTerminationReason.TimeExpired;
			if (this.OscillationSamplingRateType != OscillationSamplingRateType.MaximizeNumberOfPoints)
			{
				Trace.WriteLine("Osc WaitFOrnextPoint " + pointNumber.ToString() + " count " + this.PointCount.ToString());

				#region Time based sampling

				if (PointCount > 0)
				{
					if (pointNumber > 0)
					{
						// For example, SamplePoints mode with Duration 600 s and 60 samples gives
						// 10 s. That value is passed as 10000 ms, measured from TimeOfLastPoint,
						// with MaxTime as the termination type.
						double timeToWait = this.GetTimeBetweenPoints();
						Trace.WriteLine("Time sweep - time to wait " + timeToWait.ToString() + " PointCuont "+this.PointCount.ToString() + " Duration "+ this.Duration.ToString()) ;
						Trace.WriteLine("Time of last point " + TimeOfLastPoint.ToString()+"."+ TimeOfLastPoint.Millisecond.ToString()+ " Now " + DateTime.UtcNow.ToString()+"."+ DateTime.UtcNow.Millisecond.ToString()
							+ " from start " + (TimeOfLastPoint - base.StepStartTime).TotalSeconds.ToString() + 
							" now from start " + (DateTime.UtcNow - StepStartTime).TotalSeconds.ToString());

						// this step does not wait for max point, since we have to wait for max time, because one step could have longer sampling points then other.
						// no need to read the results after both points, only after the last on.
						reason = WaitForNextPoint(timeToWait * 1000.0,
							TimeOfLastPoint, StepTerminationTypes.MaxTime);

						Trace.WriteLine("Time after wait " + DateTime.Now.ToString() + "." + DateTime.Now.Millisecond.ToString());
					}
				}
			
				#endregion
			} 

			return reason;
		}

		protected override void AddFrequencyScalars(IProcedure procedure, ArInstrument instrument)
		{
			ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureFrequencyRampType, instrument);
			base.AddFrequencyScalars(procedure, instrument);
		}


		protected override void InitializeStatusDisplay()
		{
			InitializeTimeLeftDisplay();
		}

		internal override void CheckContents(IProcedure step, ArInstrument instrument, IGeometry geometry)
		{
			using (Transaction.On(step)) //transaction
			{
				base.CheckContents(step, instrument, geometry);
				CheckTransientScalars(step, instrument);
				if (!step.ScalarPool.ContainsScalar(ARScalarIds.ArProcedureTransientSaveAllData))
				{
					// When the procedure has no ArProcedureTransientSaveAllData scalar, it is
					// created as false after the base and transient checks.
					step.ScalarPool[ARScalarIds.ArProcedureTransientSaveAllData].SetValue(false);
				}
			}
		}

		/// <summary>
		/// this function compiles the time between point, according to the oscillation radio buttons.
		/// </summary>
		/// <returns>time between points result</returns>
		protected double GetTimeBetweenPoints()
		{
			// Other rate types, and SamplePoints of zero or less, leave the interval at 0.
			double timeBetweenPoints = 0;
			switch (this.OscillationSamplingRateType)
			{
				case OscillationSamplingRateType.SecondsPerSample:
					{
						timeBetweenPoints = ArSecondsPerSample;
						break;
					}
				case OscillationSamplingRateType.SamplePoints:
					{
						if (SamplePoints > 0)
						{
							// For example, Duration 300 s divided by 30 sample points gives one
							// point every 10 s.
							timeBetweenPoints = this.Duration / (double)SamplePoints;
						}

						break;
					}
			}
			return timeBetweenPoints;
		}

		protected override OscillatoryMap.MapTestType GetOscillatoryMappingSettings(out double constantValue,
			out double startValue, out double endValue)
		{
			// this procedure only handled constant values.
			constantValue = 0;
			startValue = 0;
			endValue = 0;
			// Only strain control is mapped. The start and end values are both the start
			// frequency, and the constant is the strain amplitude in instrument units, or 0 if the
			// controlled variable is not a StrainControlledVariable.
			if (ControllingStrain)
			{
					startValue = FrequencyRamp.GetStartFrequency();
					endValue = startValue;
				StrainControlledVariable strainControlledVariable = this.ControlledVariable as StrainControlledVariable;
				if (strainControlledVariable != null)
				{
					constantValue = strainControlledVariable.GetAmplitudeInstrumentUnits();
				}
				return OscillatoryMap.MapTestType.ConstantAmplitude;
			}
			// Every other controlled variable is reported as Undefined with all outputs at 0.
			return OscillatoryMap.MapTestType.Undefined;
		}

		protected override bool IsRampEnded(int pointNumber)
		{
			bool done;
			if (Results.PointCount > 0)
			{
				// for the last point ignore the pount number, because it might be at midle of frequency sweep
				done = Results.GetDouble(VariableConstants.ZoneTimeSeconds, Results.PointCount - 1) > GetActualDuration();
				if (IsMultiFrequency && done)
				{
					// for multi frequency sweeps, in order to be done all frequencies has to be dont too.
					int frequencyNumber = FrequencyRamp.GetFrequencyNumberFromPointNumber(pointNumber);
					// With multiple frequencies, the time limit alone is not enough. The current
					// point must also map to the last frequency index, PointCount - 1.
					done = (frequencyNumber == FrequencyRamp.PointCount - 1);
				}
			}
			else
			{
				// when results for current point not arrived yet:
				done = pointNumber >= this.PointCount -1;
			}

			if (!done)
			{
				// As a fallback, the step ends once the wall time since StepStartTime exceeds
				// Duration, even if the checks above said not done.
				done = (DateTime.UtcNow - StepStartTime).TotalSeconds > GetActualDuration();
			}
			return done;
		}

		private double GetActualDuration()
		{
			return Duration;
		}

        #endregion --------------------------------------- // Overrides

		public bool GetOverriddenInitialValue(out double overriddenDisplacement)
		{
			var isOverridden = false;
			overriddenDisplacement = double.NaN;
			if (RunTrail != null)
			{
				// Only an AutoStrainAdjustHandler returned by FindLastItem(-2) can supply a value,
				// and only if it reports DisplacementAdjusted.
				var lastItem = RunTrail.FindLastItem(-2);
				var autoStrainAdjustHandler = lastItem as AutoStrainAdjustHandler;
				if (autoStrainAdjustHandler != null)
				{
					if (autoStrainAdjustHandler.DisplacementAdjusted)
					{
						overriddenDisplacement = autoStrainAdjustHandler.CommandedDisplacement;
						isOverridden = true;
					}
				}
			}
			return isOverridden;
		}

		protected override bool StoreStartTimeToTransientZone(int pointNumber, IResultsZone zone)
		{
			if (FrequencyRampType != FrequencyRampType.Single && HowToSplitData == SplitOscillationData.Frequency)
			{
				// specail case for multi frequency, since each time it starts from the beginning
				var results = GetResultsForPoint(pointNumber);
				// For example, with 3 frequencies, point 7 gives row 2. That row's zone time is
				// added to the run's start time to give this zone's start time.
				int startPoint = pointNumber / FrequencyRamp.PointCount;
				if (results.PointCount > startPoint)
				{
					double timeSeconds = results.GetDouble(VariableConstants.ZoneTimeSeconds, startPoint);
					double startTotalTime = ResultsZone.ScalarPool[GeneralScalarIds.RunTimeAtStart].GetDouble();
					zone.ScalarPool[GeneralScalarIds.RunTimeAtStart].SetValue(startTotalTime+timeSeconds);
					return true;
				}
				else
				{
					// The start time is not stored while the results do not yet contain that row.
					return false;
				}
			}
			else
			{
				return base.StoreStartTimeToTransientZone(pointNumber, zone);
			}
		}

		protected override string GetTransientStepName(int pointNumber)
		{
			Guid varIid = VariableConstants.ExperimentTimeSeconds;
			double value;
			if (FrequencyRampType != FrequencyRampType.Single && HowToSplitData == SplitOscillationData.Frequency)
			{
				// specail case for multi frequency, since each time it starts from the beginning
				var results = GetResultsForPoint(pointNumber);
				int startPoint = pointNumber / FrequencyRamp.PointCount;
				// The row index is computed the same way as in StoreStartTimeToTransientZone. A
				// row that is not there yet gives NaN.
				value = results.PointCount > startPoint ? results.GetDouble(varIid, startPoint) : Double.NaN;
			}
			else
			{
				value = Results.PointCount > pointNumber ? Results.GetDouble(varIid, pointNumber) : Double.NaN;
			}
			IVariableDisplay variableDisplay = ApplicationSupport.ApplicationHelper.VariablesHandler.GetVariable(varIid);
			IVariablePreferences preferences = ApplicationSupport.ApplicationHelper.VariablePreferences;
			// The time is formatted with the current variable preferences and inserted, together
			// with its unit, into the TransientTimeStepName resource text.
			string valueString = variableDisplay.Format(value, preferences, null, true, 0, false);
			string currentUnits = variableDisplay.GetCurrentUnits(preferences, null);
			return String.Format(Properties.Resources.TransientTimeStepName, valueString, currentUnits);
		}
	}
}
