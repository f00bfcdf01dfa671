/*
 * Runs a dielectric measurement on top of the oscillation step machinery. Each point starts a
 * dielectric measurement through a DielectricStepHelper, does one oscillation point with the
 * controlled variable, then waits for the dielectric measurement to finish. The base oscillation
 * step drives the point loop and result storage. This class forwards setup, start, end, ramp-end
 * checks and saved point results to the helper. The temperature ramp is assigned from outside
 * through SetTemperatureRamp, and GetRequiredTemperature and GetStepRepeatInitialValue use it.
 * When temperature control is a ramp, RAMPABORT is sent after the step, whether the step succeeds,
 * fails or throws.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.InstrumentAR.Oscillation.OscillatoryMap;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
	class DielectricDmaStep : OscillationStep, IDielectricStep
	{
		#region Constructors
		public DielectricDmaStep(IProcedure stepToRun, ArInstrument instrumentToUse) 
			: base(stepToRun, instrumentToUse)
		{
			// Together with the next line, this rejects any procedure that is not a dielectric
			// step using the DMA ramp type.
			CheckParameter.ForEquality((int)stepToRun.ProcedureType, (int)InstrumentGeneral.ProcedureType.DielectricStep);
			CheckParameter.ForEquality(stepToRun.RampType, (int)InstrumentGeneral.OtherRampType.DetaDma);

			// All dielectric-specific work is forwarded to this helper, so only this constructor
			// produces a step that can run. The other constructors leave StepHelper null.
			StepHelper = new DielectricStepHelper(this, instrumentToUse);

			// The oscillation side gets a SinglePointFrequency ramp, in line with
			// AllowMultiFrequency returning false.
			FrequencyRamp = new SinglePointFrequency(this);
		}

		public DielectricDmaStep()
		{
		}

		public DielectricDmaStep(IProcedure stepToRun)
			: base(stepToRun)
		{
		}
		#endregion

		#region ITestStep Interface
		/// <summary>
		/// NumberOfPoints is set in InitializeParametersForRun only when the step does not
		/// terminate on number of points.
		/// </summary>
		public override int ProgressBarMax
		{
			get
			{
				return NumberOfPoints;
			}
		}

		/// <summary>
		/// PointsDoneCount is advanced through IncrementPointsDone.
		/// </summary>
		public override int ProgressBarPosition
		{
			get
			{
				return PointsDoneCount;
			}
		}

		/// <summary>
		/// Termination and equilibrium variables are read from DMA-specific scalars, which
		/// AddStepTerminationScalars registers.
		/// </summary>
		public override Guid StepTerminationBoundsCheckVariableId
		{
			get
			{
				return GetGuidParameter(ARScalarIds.ARProcedureDielectricDmaTerminationVariable);
			}
		}

		public override Guid StepTerminationEquilibriumVariableId
		{
			get
			{
				return GetGuidParameter(ARScalarIds.ARProcedureDielectricDmaEquilibriumVariable);
			}
		}

		public override ProcedureType ProcedureType
		{
			get
			{
				return ProcedureType.DielectricStep;
			}
		}

		public override int RampType
		{
			get
			{
				return (int)InstrumentGeneral.OtherRampType.DetaDma;
			}
		}

		public override double MaxTime
		{
			get
			{
				return GetActualDuration();
			}
		}


		/// <summary>
		/// Keeps the base variables first in their order, then appends zone time and temperature
		/// unless already present. For example, base [A, Temperature] gives [A, Temperature,
		/// ZoneTimeSeconds].
		/// </summary>
		public override Guid[] RealTimeVariables
		{
			get
			{
				List<Guid> realTimeVariables = new List<Guid>(base.RealTimeVariables);
				foreach (Guid variableId in DielectricRealTimeVariables)
				{
					if (!realTimeVariables.Contains(variableId))
					{
						realTimeVariables.Add(variableId);
					}
				}

				return realTimeVariables.ToArray();
			}
		}

		private static readonly Guid[] DielectricRealTimeVariables = new Guid[] { VariableConstants.ZoneTimeSeconds, VariableConstants.Temperature };

		#endregion
		#region IDielectricStep Members

		/// <summary>
		/// Assigned from outside. GetActualPointCount and CreateResults dereference it without a
		/// null check.
		/// </summary>
		public DielectricFrequencyRamp DielectricFrequencyRamp
		{
			get;
			set;
		}
		#endregion

		public override bool AllowMultiFrequency
		{
			get
			{
				return false;
			}
		}

		#region Properties
		protected FrequencyRampType FrequencyRampTypeEntered { get { return StepHelper.FrequencyRampTypeEntered; } }

		protected TemperatureControlType TemperatureControlType { get { return StepHelper.TemperatureControlType; } }

		private DielectricStepHelper StepHelper { get; set; }
		#endregion

		#region Public Methods

		public override bool AllowStepRepeat
		{
			get
			{
				return true;
			}
		}

		public void SetTemperatureRamp(TemperatureRampBase temperatureRamp)
		{
			TemperatureRamp = temperatureRamp;
		}

		public void IncrementPointsDone()
		{
			++PointsDoneCount;
		}

		/// <summary>
		/// Time-terminated steps report Int32.MaxValue instead of a frequency count. Otherwise the
		/// count comes from the dielectric frequency ramp.
		/// </summary>
		public override int GetActualPointCount(FullDecade fullDecades)
		{
			if (StepHelper.TerminateOnTime)
			{
				return Int32.MaxValue;
			}
			else
			{
				return DielectricFrequencyRamp.GetActualFrequencyCount(fullDecades);
			}
		}

		public double GetActualDuration()
		{
			return StepHelper.GetActualDuration();
		}

		/// <summary>
		/// The temperature-ramp scalars and each dielectric scalar are added before the base
		/// oscillation initialization runs.
		/// </summary>
		public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
		{
			//Init the temperature ramp
			TemperatureRampBase.AddTemperatureRampScalars(procedure);
			foreach (Guid scalarId in DielectricStepHelper.DielectricStepScalars)
			{
				AddScalar(procedure, scalarId, null);
			}

			//Init the oscillation
			base.InitializeParameters(procedure,instrument);
		}

		/// <summary>
		/// Only final points make the helper save its last point. StoreAdditionalStepResults later
		/// writes that saved data for the same non-intermediate points.
		/// </summary>
		public override ActualCommsError StoreStandardOscillationResults(int pointNumber, bool isIntermediatePoint)
		{
			if (!isIntermediatePoint)
				StepHelper.SaveLastPoint();
			return base.StoreStandardOscillationResults(pointNumber, isIntermediatePoint);
		}


		public override double GetStepRepeatInitialValue()
		{
			return GetStepRepeatInitialValue(TemperatureRamp);
		}

		#endregion
		#region Protected methods
		/// <summary>
		/// Registers the DMA-specific termination, equilibrium and repeat scalar ids with the
		/// shared ProcedureStep routine.
		/// </summary>
		protected override void AddStepTerminationScalars(IProcedure procedure)
		{
			//Add the independent termination scalars and multi-stage scalar macro
			ProcedureStep.AddStepTerminationScalars(procedure,ARScalarIds.ARProcedureDielectricDmaTerminationVariables,
				ARScalarIds.ARProcedureDielectricDmaTerminationVariable,
				ARScalarIds.ARProcedureDielectricDmaEquilibriumVariables,
				ARScalarIds.ARProcedureDielectricDmaEquilibriumVariable,
				ARScalarIds.ARProcedureDielectricDmaRepeatScalars,
				ARScalarIds.ARProcedureRepeatScalarId);
		}

		/// <summary>
		/// Only strain control gives a mapping: constant amplitude across the frequency range. Any
		/// other control returns Undefined with all three outputs left at zero. constantValue also
		/// stays zero when the controlled variable is not a StrainControlledVariable.
		/// </summary>
		protected override MapTestType GetOscillatoryMappingSettings(out double constantValue, out double startValue, out double endValue)
		{
			constantValue = 0;
			startValue = 0;
			endValue = 0;
			if (ControllingStrain)
			{
				FrequencyRampType frequencyRampType = FrequencyRampTypeEntered;
				switch (frequencyRampType)
				{
					case FrequencyRampType.Linear:
					case FrequencyRampType.Logarithmic:
					default:
						startValue = FrequencyRamp.GetStartFrequency();
						endValue = FrequencyRamp.GetEndFrequency();
						break;
					// Discrete frequencies are scanned for their minimum and maximum, since the
					// list need not be sorted. For example, 10, 1 and 5 give start 1 and end 10.
					// Angular values are converted to frequency afterwards.
					case FrequencyRampType.Discrete:
						DoubleRange range = new DoubleRange();
						Guid scalarGuid = (FrequencyRamp.FrequencyTypeEntered == FrequencyType.Frequency) ? RheologyScalarIds.ProcedureDiscreteFrequencies : RheologyScalarIds.ProcedureDiscreteAngularFrequencies;
						int pointCount = GetParameterCount(scalarGuid);
						for (int i = 0; i < pointCount; ++i)
						{
							range.Update(GetParameter(scalarGuid, i));
						}

						if (FrequencyRamp.FrequencyTypeEntered == FrequencyType.Frequency)
						{
							startValue = range.Min;
							endValue = range.Max;
						}
						else
						{
							startValue = ArInstrumentConversion.AngularFrequencyToFrequency(range.Min);
							endValue = ArInstrumentConversion.AngularFrequencyToFrequency(range.Max);
						}
						break;
				}

				StrainControlledVariable strainControlledVariable = ControlledVariable as StrainControlledVariable;
				if (strainControlledVariable != null)
				{
					constantValue = strainControlledVariable.GetAmplitudeInstrumentUnits();
				}
				return MapTestType.ConstantAmplitude;
			}

			return MapTestType.Undefined;
		}

		/// <summary>
		/// Signals a change of the termination and equilibrium list scalars at index 0 so the
		/// handler recomputes the scalars derived from them.
		/// </summary>
		protected override void InitializeDerivedStepTerminationParameters(IProcedure procedure, OscillationStepScalarHandler handler)
		{
			//Init the termination
			handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureDielectricDmaTerminationVariables, 0);
			handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureDielectricDmaEquilibriumVariables, 0);
		}
		protected override ActualCommsError InitializeParametersForRun()
		{
			// The helper is initialized only if the base initialization succeeded.
			ActualCommsError error = base.InitializeParametersForRun();
			if (error.IsNoError)
			{
				int pointCount;
				error = StepHelper.InitializeParametersForRun(out pointCount);

				// The helper's count becomes PointCount for point-terminated steps. Otherwise it
				// becomes NumberOfPoints, which ProgressBarMax reports.
				if (StepHelper.TerminateOnNumberOfPoints)
				{
					PointCount = pointCount;
				}
				else
				{
					NumberOfPoints = pointCount;
				}
			}

			return error;
		}

		/// <summary>
		/// If the step terminates neither on points nor on time, no status display is initialized.
		/// </summary>
		protected override void InitializeStatusDisplay()
		{
			if (StepHelper.TerminateOnNumberOfPoints)
			{
				InitializeNumberOfPointsDisplay();
			}
			else if (StepHelper.TerminateOnTime)
			{
				InitializeTimeLeftDisplay();
			}
		}
		protected override ActualCommsError SendInitialValues()
		{
			// The dielectric measurement is started before the base initial values are sent. If
			// CheckContinue rejects the error, the base values are never sent.
			ActualCommsError error = StepHelper.OnStartDielectricStep();
			if (!CheckContinue(error))
			{
				return error;
			}

			return base.SendInitialValues();
		}

		protected override void OnStepEnded()
		{
			// The helper ends its dielectric work before the base step-end handling runs.
			StepHelper.OnEndDielectricStep();			
			base.OnStepEnded();
		}

		/// <summary>
		/// The point number is ignored; only the helper decides when the ramp is over.
		/// </summary>
		protected override bool IsRampEnded(int pointNumber)
		{
			return StepHelper.IsRampEnded();
		}

		protected override CommsReply<double> GetRequiredTemperature()
		{
			return TemperatureRamp.GetRequiredTemperature();
		}

		/// <summary>
		/// With step temperature control and at least one frequency point, one results zone is
		/// created per frequency, named from the step name, the formatted frequency and its units.
		/// For example, name Sweep, value 10 and units Hz give "Sweep - 10 Hz". If the frequency
		/// variable cannot be found, no zones are created at all.
		/// </summary>
		protected override void CreateResults()
		{
			if (TemperatureControlType == TemperatureControlType.Step)
			{
				int pointCount = StepHelper.FrequencyPointCount;
				if (pointCount > 0)
				{
					IVariableDisplay frequencyVariable = ApplicationHelper.VariablesHandler.GetVariable(RheologyScalarIds.ProcedureDEFreq);
					if (frequencyVariable != null)
					{
						IVariablePreferences prefs = ApplicationHelper.VariablePreferences;
						for (int i=0; i<pointCount; ++i)
						{
							double frequency = DielectricFrequencyRamp.GetFrequency(i);
							string value = frequencyVariable.Format(frequency, prefs, null, false, 0, false);
							string units = frequencyVariable.GetCurrentUnits(prefs, null);
							string allDataZoneName = Name + " - " + value;
							if (!string.IsNullOrEmpty(units))
							{
								allDataZoneName += " " + units;
							}

							AddResults(allDataZoneName);
						}
					}
				}
				else
				{
					base.CreateResults();
				}
			}
			else
			{
				base.CreateResults();
			}
		}

		/// <summary>
		/// The finally block sends RAMPABORT even when the base step fails or throws. Its error is
		/// merged into the result through UpdateFailReason.
		/// </summary>
		protected override ActualCommsError PerformStep()
		{
			ActualCommsError result =  ActualCommsError.NoError;
			try
			{
				result = base.PerformStep();
			}
			finally
			{
				if (TemperatureControlType == TemperatureControlType.Ramp)
				{
					//Send the RAMPABORT command to cancel the ramp that we have not yet reached.  This prevents
					//an error being thrown in subsequent steps when we would try to issue a new again
					result = ActualCommsError.UpdateFailReason(Instrument.SendCommsRequest("RAMPABORT", CommsRequestFlags.None), result);
				}
			}
			return result;
		}

		/// <summary>
		/// Each stage runs only if CheckContinue accepts the error from the stage before.
		/// TimeOfLastPoint takes the point's start time even when a stage failed.
		/// </summary>
		protected override ActualCommsError DoOscillationPoint(int pointNumber)
		{
			TimePointStarted = DateTime.UtcNow;
			ActualCommsError error = StepHelper.StartNextDielectricPoint();

			if (CheckContinue(error))
			{
				error = ControlledVariable.DoOscillationPoint(pointNumber);
			}

			if (CheckContinue(error))
			{
				error = StepHelper.WaitDielectricPoint();
			}

			TimeOfLastPoint = TimePointStarted;
			return error;
		}


		/// <summary>
		/// Every point writes into the same Results matrix, whatever the point number.
		/// </summary>
		protected override ResultsMatrix GetResultsForPoint(int pointNumber)
		{
			return Results;
		}

		/// <summary>
		/// Writes the data saved by the helper in StoreStandardOscillationResults, again only for
		/// final points.
		/// </summary>
		protected override void StoreAdditionalStepResults(ResultsMatrix results, int index, bool isIntermediatePoint)
		{
			if (!isIntermediatePoint)
				StepHelper.StoreSavedResults(results, index);
		}

		/// <summary>
		/// The base is disposed first, then the helper. Clearing StepHelper makes a second Dispose
		/// skip the helper.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing && StepHelper != null)
			{
				StepHelper.Dispose();
				StepHelper = null;
			}
		}
		#endregion
	}
}
