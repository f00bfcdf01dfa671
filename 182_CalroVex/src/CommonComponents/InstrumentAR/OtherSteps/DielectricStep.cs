/*
 * Runs a dielectric measurement without oscillation. Each point starts a measurement through a
 * DielectricStepHelper, waits for it, reads temperature, gap and normal force from the instrument,
 * and stores one results row. Initialization adds temperature-ramp scalars, dielectric scalars and
 * termination scalars, then recomputes the derived termination scalars. At run start the initial
 * temperature is sent, NumberOfPoints is taken from the helper and the dielectric measurement is
 * started. Points repeat until an abort, an error or the helper reporting the ramp ended.
 * Background oscillation is then switched off and the termination reason is copied to every zone.
 */
using System;

using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
	/// <summary>
	/// This is the Dielectric Storyboard step
	/// </summary>
	class DielectricStep : ProcedureStep, IDielectricStep, ITemperatureControlStep
	{
		#region Constructors
		public DielectricStep(IProcedure stepToRun, ArInstrument instrumentToUse) : base(stepToRun, instrumentToUse)
		{
			// Together with the next line, this rejects any procedure that is not a dielectric
			// step using the DETA ramp type.
			CheckParameter.ForEquality((int)stepToRun.ProcedureType, (int)InstrumentGeneral.ProcedureType.DielectricStep);
			CheckParameter.ForEquality(stepToRun.RampType, (int)InstrumentGeneral.OtherRampType.DETA);
			StepHelper = new DielectricStepHelper(this, instrumentToUse);
		}

		public DielectricStep()
		{
		}

		public DielectricStep(IProcedure stepToRun): base(stepToRun)
		{
		}

		#endregion

		#region ITestStep interface

		public override int ProgressBarMax
		{
			get
			{
				return NumberOfPoints;
			}
		}

		public override int ProgressBarPosition
		{
			get
			{
				return PointsDoneCount;
			}
		}

		public override Guid StepTerminationBoundsCheckVariableId
		{
			get
			{
				return GetGuidParameter(ARScalarIds.ARProcedureDielectricTerminationVariable);
			}
		}

		public override Guid StepTerminationEquilibriumVariableId
		{
			get
			{
				return GetGuidParameter(ARScalarIds.ARProcedureDielectricEquilibriumVariable);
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
				return (int)InstrumentGeneral.OtherRampType.DETA;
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
		/// Set through SetTemperatureRamp. SendInitialValues, GetRequiredTemperature and
		/// GetStepRepeatInitialValue dereference it without a null check, whereas GetMaxTemperature
		/// returns NaN when it is unset.
		/// </summary>
		public TemperatureRampBase TemperatureRamp { get; protected set; }

		/// <summary>
		/// Only zone time and temperature are reported in real time; no base variables are merged
		/// in.
		/// </summary>
		public override Guid[] RealTimeVariables
		{
			get
			{
				return DielectricRealTimeVariables;
			}
		}
		#endregion
		#region IDielectricStep Members

		public DielectricFrequencyRamp DielectricFrequencyRamp
		{
			get;
			set;
		}
		#endregion

		#region Properties
		private static readonly Guid[] DielectricRealTimeVariables = new Guid[] { VariableConstants.ZoneTimeSeconds, VariableConstants.Temperature };

		protected FrequencyRampType FrequencyRampTypeEntered{ get { return StepHelper.FrequencyRampTypeEntered; } }

		protected TemperatureControlType TemperatureControlType { get { return StepHelper.TemperatureControlType; } }

		/// <summary>
		/// Stamped at the start of each DoPoint.
		/// </summary>
		protected DateTime TimePointStarted { get; set; }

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
		/// Unlike time-terminated handling elsewhere, the count always comes from the dielectric
		/// frequency ramp.
		/// </summary>
		public override int GetActualPointCount(FullDecade fullDecades)
		{
			return DielectricFrequencyRamp.GetActualFrequencyCount(fullDecades);
		}

		public double GetActualDuration()
		{
			return StepHelper.GetActualDuration();
		}

		/// <summary>
		/// Scalars are added in order: temperature ramp, dielectric, then termination. The derived
		/// termination scalars are computed last, from the scalars already present.
		/// </summary>
		public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
		{
			//Init the temperature ramp
			TemperatureRampBase.AddTemperatureRampScalars(procedure);

			//Init the DE step scalars
			foreach (Guid scalarId in DielectricStepHelper.DielectricStepScalars)
			{
				AddScalar(procedure, scalarId, null);
			}

			//Add the independent termination scalars and multi-stage scalar macro
			AddStepTerminationScalars(procedure,ARScalarIds.ARProcedureDielectricTerminationVariables,
				ARScalarIds.ARProcedureDielectricTerminationVariable,
				ARScalarIds.ARProcedureDielectricEquilibriumVariables,
				ARScalarIds.ARProcedureDielectricEquilibriumVariable,
				ARScalarIds.ARProcedureDielectricRepeatScalars,
				ARScalarIds.ARProcedureRepeatScalarId);

			InitializeDerivedParameters(procedure, instrument);

		}

		/// <summary>
		/// Disabled steps are never checked. A discrete ramp with no frequencies yields an error
		/// message, and null means the parameters passed.
		/// </summary>
		public override string CheckParameters()
		{
			string errorMessage = null;
			if (!IsStepDisabled)
			{
				if (DielectricFrequencyRamp.RampType== FrequencyRampType.Discrete)
				{
					if (DielectricFrequencyRamp.GetActualFrequencyCount(FullDecade.No) <= 0)
					{
						errorMessage = Properties.Resources.NoDiscreteFrequencies;
					}
				}
			}
			return errorMessage;
		}

		public override double GetStepRepeatInitialValue()
		{
			return GetStepRepeatInitialValue(TemperatureRamp);
		}

		#endregion
		#region Protected Methods
		/// <summary>
		/// Both the termination and the equilibrium list scalars are processed against the
		/// dielectric equilibrium scalar set in the main bucket.
		/// </summary>
		protected void InitializeDerivedParameters(IProcedure procedure, ArInstrument instrument)
		{
			ArProcedureScalarHandler.StepTerminationScalarChanged(ARScalarIds.ARProcedureDielectricTerminationVariables, ArProcedureScalarHandler.DielectricEquilibriumScalars, procedure.ScalarPool.MainBucket);
			ArProcedureScalarHandler.StepTerminationScalarChanged(ARScalarIds.ARProcedureDielectricEquilibriumVariables, ArProcedureScalarHandler.DielectricEquilibriumScalars, procedure.ScalarPool.MainBucket);
		}
		protected override ActualCommsError InitializeParametersForRun()
		{
			ActualCommsError error;

			int pointCount;
			// The helper's point count is discarded here. NumberOfPoints is assigned later, in
			// SendInitialValues.
			error = StepHelper.InitializeParametersForRun(out pointCount);

			return error;
		}

		/// <summary>
		/// Not an override; PerformStep calls it directly before the point loop.
		/// </summary>
		protected void InitializeStatusDisplay()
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
			ActualCommsError error = TemperatureRamp.SendInitialTemperature();
			// NumberOfPoints is assigned even if sending the initial temperature failed. The
			// dielectric measurement starts only if CheckContinue accepts that error.
			NumberOfPoints = StepHelper.GetActualNumberOfPoints();
			if(CheckContinue(error))
			{
				error = StepHelper.OnStartDielectricStep();
			}

			return error;
		}

		protected override void OnStepEnded()
		{
			StepHelper.OnEndDielectricStep();
			base.OnStepEnded();
		}

		protected override ActualCommsError PerformStep()
		{
			ActualCommsError result = ActualCommsError.NoError;
			try
			{
				InitializeStatusDisplay();
				StoreStartTime();

				PointsDoneCount = 0;
				bool continueDoingPoints;
				// At least one point is always attempted, and PointsDoneCount also counts a point
				// that failed.
				do
				{
					result = DoPoint();
					IncrementPointsDone();
					continueDoingPoints = !RequireAbortStep && result.IsNoError && !StepHelper.IsRampEnded();
				} while (continueDoingPoints);

				// These two lines run only if the loop exits without an exception. RAMPABORT in
				// the finally block runs either way.
				StepHelper.EnableBackgroundOscillation(false);
				CopyTerminationReasonToAllZones(DetermineTerminationReason(result));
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

		protected override CommsReply<double> GetRequiredTemperature()
		{
			return TemperatureRamp.GetRequiredTemperature();
		}

		public override double GetMaxTemperature()
		{
			return (TemperatureRamp != null) ? TemperatureRamp.GetMaxTemperature() : Double.NaN;
		}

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

		/// <summary>
		/// Each read happens only if CheckContinue accepts the error so far. Values not read stay
		/// NaN, and the row is stored only when the final error IsNoError.
		/// </summary>
		private ActualCommsError DoPoint()
		{
			TimePointStarted = DateTime.UtcNow;
			ActualCommsError error = StepHelper.StartNextDielectricPoint();

			if (CheckContinue(error))
			{
				error = StepHelper.WaitDielectricPoint();
			}

			double temperature = Double.NaN;
			double gap = Double.NaN;
			double normalForce = Double.NaN;
			if (CheckContinue(error))
			{
				CommsReply<double> temperatureResult = Instrument.ReadTemperature();
				if (CheckContinue(temperatureResult.CommsError))
				{
					temperature = temperatureResult.Value;
				}
				else
				{
					error = temperatureResult.CommsError;
				}
			}

			if (CheckContinue(error))
			{
				CommsReply<GapValue> gapResult = Instrument.ReadGap();
				if (CheckContinue(gapResult.CommsError))
				{
					gap = gapResult.Value.InstrumentGap;
				}
				else
				{
					error = gapResult.CommsError;
				}
			}

			if (CheckContinue(error))
			{
				error = Instrument.ReadNormalForce(out normalForce);
			}

			if (error.IsNoError)
			{
				StoreResults(temperature, gap, normalForce);
			}

			return error;
		}

		private void StoreResults(double temperature, double gap, double normalForce)
		{
			// If there is no results matrix, nothing is stored. Otherwise the row is written
			// inside a transaction.
			ResultsMatrix results = Results;
			if (results != null)
			{
				using (Transaction.On(results))
				{
					// The new row index equals the existing point count. For example, with 3
					// stored points the new row goes to index 3.
					int index = results.PointCount;
					results.AddPoint();
					// Zone time uses the helper's LastPointTime rather than TimePointStarted,
					// measured from the step start.
					SetValueInResults(results, VariableConstants.ZoneTimeSeconds, index, (StepHelper.LastPointTime - StepStartTime).TotalSeconds);
					SetValueInResults(results, VariableConstants.Temperature, index, temperature, CheckTemperatureResultValue(temperature));
					SetValueInResults(results, VariableConstants.Gap, index, gap);
					SetValueInResults(results, VariableConstants.NormalForce, index, normalForce, TestValueLimits.CheckNormalForceResultValue(normalForce, Instrument.ExperimentOptionsInternal.AllStepsOptions));

					// The helper adds its own dielectric values to the same row before the zone
					// backs up the point.
					StepHelper.StoreResults(results, index);

					results.Zone.BackupPoint(index);
				}
			}
		}

		#region ITemperatureControlStep Members

		/// <summary>
		/// This step never reports itself as a temperature ramp step.
		/// </summary>
		public bool IsTemperatureRampStep
		{
			get
			{
				return false;
			}
		}

		public TemperatureInherit TemperatureInherit
		{
			get
			{
				// The stored integer scalar is cast directly to TemperatureInherit.
				return (TemperatureInherit)GetIntParameter(RheologyScalarIds.ProcedureInheritTemperature);
			}
		}

		#endregion
	}
}
