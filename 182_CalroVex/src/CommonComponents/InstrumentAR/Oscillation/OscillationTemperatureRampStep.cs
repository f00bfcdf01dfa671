/*
 * Runs an oscillation step during a temperature ramp, taking samples across a set duration, or
 * across the duration implied by a ramp rate, and optionally stepping through a frequency ramp at
 * each point. Built with a procedure and an instrument, it creates a frequency ramp and a
 * temperature ramp object, and duration calculations read that ramp object. InitializeParameters
 * registers the scalars the step needs. During a run, SendInitialTemperature computes the point
 * count and SendSettingsToInstrument moves to each point's frequency. The first stored point
 * stamps the start time, which WaitForNextPoint uses to pace later points. IsRampEnded decides
 * completion from recorded zone time, and transient zones are named and timed from the matching
 * temperature results row.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
	using System;

	using CalroVex.CommonComponents.General;
	using CalroVex.CommonComponents.InstrumentAR.CommonStep;
	using CalroVex.CommonComponents.InstrumentAR.Properties;
	using CalroVex.CommonComponents.ResultsHandler;
	using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
	using CalroVex.CommonComponents.RheologyGeneral;
	using CalroVex.CommonComponents.Variables;
	using CalroVex.InstrumentARComms;
	using CalroVex.Utils;

	internal class OscillationTemperatureRampStep : OscillationStep
	{
		#region constants
		   
		/// <summary>
		/// Each id here is added to the procedure by InitializeParameters, after the temperature
		/// ramp scalars and before the transient and base scalars.
		/// </summary>
		private static readonly Guid[] ScalarIds = new[]
            {
				ARScalarIds.ARProcedureOscillationSamplingRateType,				//RECORDSAMPLEIFOVERENABLED
				ARScalarIds.ARProcedureSecondsPerSample,						//RECORDSAMPLESECIFOVERENABLED
				RheologyScalarIds.ProcedureSamplePoints,						//RECORDSAMPLEIFOVERVALUE
				ARScalarIds.ARProcedureOscillationControlledVariable,			//OSCCONTROLLEDVARIABLE
				RheologyScalarIds.ProcedureOscillatoryTorque,					//OSCTORQUEVALUE
				RheologyScalarIds.ProcedureOscillatoryStress, 					//OSCSTRESSVALUE
				RheologyScalarIds.ProcedureOscillatoryDisplacement, 			//OSCDISPLACEMENT
				RheologyScalarIds.ProcedureOscillatoryStrain, 					//OSCSTRAINVALUE
				RheologyScalarIds.ProcedureOscillatoryStrainPercent, 			//OSCSTRAINPERCENTVALUE
				ARScalarIds.ARProcedureOscillationAxialControlledVariable,		//AXIALCONTROLLEDVARIABLE
				ARScalarIds.ArProcedureOscillatoryAxialDisplacement,			//AXIALDISPLACEMENT
				ARScalarIds.ArProcedureOscillatoryAxialStrain,					//AXIALSTRAIN
				ARScalarIds.ArProcedureOscillatoryAxialStrainPercent,			//AXIALSTRAINPERCENT
				RheologyScalarIds.ProcedureFrequencyRampType,					//FREQUENCYRAMPTYPE
				RheologyScalarIds.ProcedureFrequencyType,						//MULTIFREQUENCYTYPE
				RheologyScalarIds.ProcedureFrequency,							//OSCFREQUENCY
				RheologyScalarIds.ProcedureEndFrequency, 						//OSCENDFREQUENCY
				RheologyScalarIds.ProcedureAngularFrequency,					//OSCANGFREQUENCY
				RheologyScalarIds.ProcedureEndAngularFrequency,					//OSCENDANGFREQUENCY
				RheologyScalarIds.ProcedureFrequencyPointsPerDecade,			//OSCPOINTSPERDECADE
				RheologyScalarIds.ProcedureFrequencyLinearPointCountType,		//OSCLINEARPOINTCOUNT
				RheologyScalarIds.ProcedureFrequencyIncrement, 					//FREQUENCYSTEP
				RheologyScalarIds.ProcedureAngularFrequencyIncrement, 			//OSCANGFREQUENCYSTEP
				RheologyScalarIds.ProcedureFrequencyNumberOfPoints, 			//FREQUENCYPOINTS
				ARScalarIds.ARProcedureControlledStrainType,					//CONTROLLEDSTRAINSTYPE
				ARScalarIds.ARProcedureMotorMode,								//MOTORMODE
				ARScalarIds.ARProcedureInitialStressType,						//INITIALSTRESSTYPE
				ARScalarIds.ARProcedureInitialOscillatoryTorque,				//INITIALSTRESSVALUE
				ARScalarIds.ARProcedureInitialOscillatoryStress,				//INITIALSTRAINVALUE
				ARScalarIds.ARProcedureLowerTorqueLimit,						//LOWLIMITTORQUE
				ARScalarIds.ARProcedureControlledStrainNumberOfTries,			//CONTROLLEDSTRAINTRIES
				ARScalarIds.ARProcedureControlledStrainTolerance,				//CONTROLLEDSTRAINTOLERANCE
				ARScalarIds.ARProcedureControlledStressType,					//CONTROLLEDSTRESS
				ARScalarIds.ARProcedureOscillationConditioningType,				//USECONDITIONING
				ARScalarIds.ARProcedureConditioningTime,						//CONDITIONINGTIME
				ARScalarIds.ARProcedureConditioningCycles,						//CONDITIONINGCYCLES
				ARScalarIds.ARProcedureOscillationSamplingType,					//TRANSIENTDATATYPE
				ARScalarIds.ARProcedureSamplingTime, 							//TRANSIENTDATATIME
				ARScalarIds.ARProcedureSamplingCycles, 							//TRANSIENTDATACYCLES
				RheologyScalarIds.ProcedureSaveWaveform,						//SAVEWAVEFORM
				ARScalarIds.ARProcedureWaveformNumberOfPoints,					//WAVEFORMPOINTS
				ARScalarIds.ARProcedureOscillationControlledFlowVariable,		//FLOWCONTROLLEDVARIABLE
				RheologyScalarIds.ProcedureTorque,								//FLOWTORQUE
				RheologyScalarIds.ProcedureStress,								//FLOWSTRESS
				RheologyScalarIds.ProcedureAngularVelocity,						//VELOCITY
				RheologyScalarIds.ProcedureShearRate							//SHEARRATE
			};
		#endregion constants

		#region construction
		public OscillationTemperatureRampStep(IProcedure stepToRun, ArInstrument instrumentToUse)
			: base(stepToRun, instrumentToUse)
		{
			// Checks that the procedure's ramp type equals this class's UniformControlledRate
			// before any ramp objects are built.
			General.CheckParameter.ForEquality(stepToRun.RampType, RampType);
			FrequencyRamp = new FrequencyRamp(this.FrequencyRampTypeEntered, this);
			LocalTemperatureRamp = new TemperatureRamp(this);
			// The same ramp object is kept privately and exposed as TemperatureRamp, so
			// GetActualDuration and users of TemperatureRamp see one instance.
			TemperatureRamp = LocalTemperatureRamp;
		}

		/// <summary>
		/// This constructor and the next one do not set LocalTemperatureRamp, so GetActualDuration
		/// with RampRate timing needs the two-argument constructor.
		/// </summary>
		public OscillationTemperatureRampStep()
			: base()
		{
		}

		public OscillationTemperatureRampStep(IProcedure stepToRun)
			: base(stepToRun)
		{
		}
		#endregion construction

		#region properties
		protected override Guid StepRepeatVariableListId => ARScalarIds.ARProcedureOscRepeatScalarsNoTemperature;

		public override int RampType => (int)ControlledRampType.UniformControlledRate;

		public override bool AllowMultiFrequency => true;

		public override SplitOscillationData HowToSplitData
		{
			get => (SplitOscillationData)this.GetIntParameter(RheologyScalarIds.ProcedureSplitDataFrequencyOnly);
		}

		/// <summary>
		/// Harmonics are offered only for single-frequency runs.
		/// </summary>
		public override bool SupportsHarmonics => !IsMultiFrequency;

		public override bool GetStartingGuessFromPreviousStep => GetBoolParameter(ARScalarIds.ARProcedureStartingGuessFromPreviousStep);

		public override bool SupportsStartingGuessFromPreviousStep => true;

		/// <summary>
		/// Same value as GetActualDuration, in seconds; IsRampEnded compares it with recorded zone
		/// time in seconds.
		/// </summary>
		public override double MaxTime => GetActualDuration();

		public TemperatureRampType RampTimeType
		{
			get => (TemperatureRampType)GetIntParameter(ARScalarIds.ARProcedureTemperatureRampTimeType);
			set => this.SetIntParameter(ARScalarIds.ARProcedureTemperatureRampTimeType, (int)value);
		}

		protected override FrequencyRampType FrequencyRampType => this.FrequencyRampTypeEntered;
		protected virtual FrequencyRampType FrequencyRampTypeEntered
		{
			// The stored integer is read as a MultiFrequencyRampType and converted through the
			// base class mapping.
			get => ConvertFrequencyRampTypeEntered(GetIntParameter(RheologyScalarIds.ProcedureFrequencyRampType));
		}

		TemperatureRamp LocalTemperatureRamp { get; set; }

		private DateTime TimeOfFirstPoint { get; set; }
		#endregion properties

		#region public methods
		public static FrequencyRampType GetFrequencyRampType(IProcedure step)
		{
			// Static, so callers can learn the ramp type from a procedure without building a step.
			// The transaction is held only while the scalar is read.
			using (var unused = Transaction.On(step))
			{
				return ConvertFrequencyRampTypeEntered(((SuperValue)step.ScalarPool[RheologyScalarIds.ProcedureFrequencyRampType]).GetInt());
			}
		}

		public static FrequencyRampType ConvertFrequencyRampTypeEntered(int rampTypeEntered)
		{
			return OscillationStep.ConvertFrequencyRampTypeEntered((MultiFrequencyRampType)rampTypeEntered);
		}

		public override ActualCommsError SendSettingsToInstrument(int pointNumber)
		{
			ActualCommsError error = base.SendSettingsToInstrument(pointNumber);

			if (CheckContinue(error))
			{
				// A single frequency stays fixed. Any other ramp type maps the point number to a
				// frequency index and sends that frequency.
				switch (this.FrequencyRampTypeEntered)
				{
					case FrequencyRampType.Single:
						// no need to update frequency
						break;

					default:
						int frequencyNumber = FrequencyRamp.GetFrequencyNumberFromPointNumber(pointNumber);
						error = UpdateFrequency(frequencyNumber);
						break;
				} // switch (mode)
			} // if (CheckContinue(error))

			return error;
		} // public ActualCommsError SendSettingsToInstrument (int pointNumber)

		public override ActualCommsError SendInitialTemperature()
		{
			ActualCommsError error = base.SendInitialTemperature();

			if (CheckContinue(error))
			{
				// The point count is computed only after the initial temperature was accepted,
				// since it depends on the step's duration settings.
				this.CalculateNumberOfPoints();
			} // if (CheckContinue(error))	
			return error;
		} // public override ActualCommsError SendInitialTemperature ()

		public override bool TransientDataAcquisitionRequiredForStep => (IsTransientContinuousStrain || IsTransientStress || IsTransientLinear);

		public override int GetActualPointCount(FullDecade fullDecades)
		{
			// The count comes from sampling over the actual duration, so fullDecades is not used.
			return this.GetActualPointCountSampling(this.GetActualDuration());
		} // public override int GetActualPointCount (FullDecade fullDecades)

		public override ActualCommsError StoreStandardOscillationResults(int pointNumber, bool isIntermediatePoint)
		{
			if (pointNumber == 0)
			{
				// Point 0 stamps the UTC start time that WaitForNextPoint measures later points
				// from.
				this.TimeOfFirstPoint = DateTime.UtcNow;
			}
			return base.StoreStandardOscillationResults(pointNumber, isIntermediatePoint);
		}

		public override WaitTerminationReason WaitForNextPoint(int pointNumber)
		{
			// In MaximizeNumberOfPoints mode, or for point 0, or with no points, there is no wait
			// and TimeExpired is returned at once.
			if (this.OscillationSamplingRateType != OscillationSamplingRateType.MaximizeNumberOfPoints)
			{
				if ((this.PointCount > 0) && (pointNumber > 0))
				{
					double expectedTime;
					if (this.OscillationSamplingRateType == OscillationSamplingRateType.SecondsPerSample)
					{
						expectedTime = pointNumber * this.ArSecondsPerSample;
					}
					else
					{
						// With seconds-per-sample timing, point 5 at 30 s per sample targets 150
						// s. Otherwise points are spread evenly over the duration: with 11 points
						// and 600 s, point 5 targets 5/10*600 = 300 s.
						expectedTime = pointNumber / (double)(this.PointCount - 1) * this.GetActualDuration();
					}
					// The target is moved earlier by the settle and sample times, then passed to
					// the base wait in milliseconds relative to the first point's time.
					expectedTime -= this.SettleTime + this.SampleTime;

					return base.WaitForNextPoint(expectedTime * 1000, this.TimeOfFirstPoint, StepTerminationTypes.MaxTime);
				}
			}
			return WaitTerminationReason.TimeExpired;
		} // public override WaitTerminationReason WaitForNextPoint (int pointNumber)

		public override ActualCommsError AbortOscillation()
		{
			// The instrument ramp is aborted first, and the base abort runs only if that request
			// succeeded.
			ActualCommsError error = this.Instrument.SendCommsRequest("RAMPABORT", CommsRequestFlags.None);

			if (CheckContinue(error))
			{
				error = base.AbortOscillation();
			}

			return error;
		}

		#endregion public methods

		#region private methods
		protected override void AddTemperatureScalars(IProcedure procedure)
		{
			TemperatureRampBase.AddTemperatureRampScalars(procedure);
		}

		public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
		{
			// The order is: temperature scalars, the listed ids, the transient scalars, the base
			// scalars, and finally the split-data scalar.
			this.AddTemperatureScalars(procedure);

			// Add new scalars here
			foreach (var id in ScalarIds)
			{
				ProcedureStep.AddScalar(procedure, id);
			}

			this.AddTransientScalars(procedure, instrument);

			base.InitializeParameters(procedure, instrument);

			ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureSplitDataFrequencyOnly);
		} // public override void InitializeParameters (IProcedure procedure, ArInstrument instrument)

		protected override void AddFrequencyScalars(IProcedure procedure, ArInstrument instrument)
		{
			// The ramp type scalar is added before the base frequency scalars.
			ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureFrequencyRampType, instrument);
			base.AddFrequencyScalars(procedure, instrument);
		} // protected override void AddFrequencyScalars (IProcedure procedure, ArInstrument instrument)

		protected double GetActualDuration()
		{
			// RampRate timing takes its length from the temperature ramp; every other timing type
			// uses the entered Duration.
			switch (this.RampTimeType)
			{
				case CommonStep.TemperatureRampType.RampRate:
					return LocalTemperatureRamp.GetTotalDuration();

				default:
					return Duration;
			}
		}

		protected override void InitializeStatusDisplay()
		{
			InitializeTimeLeftDisplay();
		} // protected override void InitializeStatusDisplay ()

		protected override ActualCommsError InitializeParametersForRun()
		{
			ActualCommsError error = base.InitializeParametersForRun();
			// Terminating on max time is forced on after base initialization, so the step stops at
			// the actual duration.
			this.TerminateOnMaxTime = true;
			return error;
		}

		protected override OscillatoryMap.MapTestType GetOscillatoryMappingSettings(out double constantValue, out double startValue, out double endValue)
		{
			constantValue = 0;
			startValue = 0;
			endValue = 0;

			// Mapping applies only under strain control. It is constant amplitude at the start
			// frequency, with start and end both set to that frequency. The amplitude is read only
			// from a strain controlled variable and is otherwise left at 0; all other cases return
			// Undefined.
			if (this.ControllingStrain)
			{
				startValue = this.FrequencyRamp.GetStartFrequency();
				endValue = startValue;

				StrainControlledVariable controlledVariable = this.ControlledVariable as StrainControlledVariable;
				if (controlledVariable != null)
				{
					constantValue = controlledVariable.GetAmplitudeInstrumentUnits();
				}
				return OscillatoryMap.MapTestType.ConstantAmplitude;
			}
			return OscillatoryMap.MapTestType.Undefined;
		}

		protected override bool IsRampEnded(int pointNumber)
		{
			bool ended;
			if (Results.PointCount > 0)
			{
				// With results recorded, the ramp ends once the last point's zone time exceeds the
				// actual duration.
				ended = this.Results.GetDouble(VariableConstants.ZoneTimeSeconds, Results.PointCount - 1) > this.GetActualDuration();
				if (this.IsMultiFrequency && ended)
				{
					int frequencyNumber = this.FrequencyRamp.GetFrequencyNumberFromPointNumber(pointNumber);
					// Multi-frequency runs also wait for the last frequency of the sweep. With 4
					// frequencies, the ramp ends only on frequency index 3.
					ended = (frequencyNumber == (FrequencyRamp.PointCount - 1));
				}
			}
			else
			{
				// Before any results exist, the point number alone is compared with the last point
				// index.
				ended = (pointNumber >= PointCount - 1);
			}
			return ended;
		}

		protected override bool StoreStartTimeToTransientZone(int pointNumber, IResultsZone zone)
		{
			if ((this.FrequencyRampType != FrequencyRampType.Single) && (this.HowToSplitData == SplitOscillationData.Frequency))
			{
				ResultsMatrix results = GetResultsForPoint(pointNumber);
				// When splitting by frequency, each results row covers FrequencyRamp.PointCount
				// points: with 4 frequencies, point 9 maps to row 2. The zone's start time is the
				// ramp's start plus that row's zone time.
				int resultsPoint = pointNumber / (FrequencyRamp.PointCount);
				if (results.PointCount > resultsPoint)
				{
					double timeInZone = results.GetDouble(VariableConstants.ZoneTimeSeconds, resultsPoint);
					double rampStartTime = ((SuperValue)this.ResultsZone.ScalarPool[General.ScalarIds.RunTimeAtStart]).GetDouble();
					((SuperValue)zone.ScalarPool[General.ScalarIds.RunTimeAtStart]).SetValue(rampStartTime + timeInZone);
					return true;
				}
				else
				{
					// Returns false when that row has not been recorded yet.
					return false;
				}
			}
			else
			{
				return base.StoreStartTimeToTransientZone(pointNumber, zone);
			}
		} // protected override bool StoreStartTimeToTransientZone (int pointNumber, IResultsZone zone)

		protected override string GetTransientStepName(int pointNumber)
		{
			double temperature;
			if ((this.FrequencyRampType != FrequencyRampType.Single) && (this.HowToSplitData == SplitOscillationData.Frequency))
			{
				ResultsMatrix results = this.GetResultsForPoint(pointNumber);
				int resultsPoint = pointNumber / FrequencyRamp.PointCount;
				// The temperature comes from the same row mapping as the start time, or is NaN
				// when the row is not recorded yet.
				temperature = (results.PointCount > resultsPoint) ? results.GetDouble(VariableConstants.Temperature, resultsPoint) : double.NaN;
			}
			else
			{
				temperature = (Results.PointCount > pointNumber) ? Results.GetDouble(VariableConstants.Temperature, pointNumber) : double.NaN;
			}

			IVariableDisplay variable = ApplicationSupport.ApplicationHelper.VariablesHandler.GetVariable(VariableConstants.Temperature);
			IVariablePreferences variablePreferences = ApplicationSupport.ApplicationHelper.VariablePreferences;
			// The temperature is formatted with the user's current variable preferences and units
			// before being placed in the resource name.
			string temperatureString = variable.Format(temperature, variablePreferences, null, true);
			string temperatureUnits = variable.GetCurrentUnits(variablePreferences, null);
			return String.Format(Resources.TransientTemperatureRampStepName, temperatureString, temperatureUnits);
		} // protected override string GetTransientStepName (int pointNumber)
		#endregion private methods

		#region public fields
		public override bool IsTemperatureRampStep => true;
		#endregion public fields
	}
}
