/*
 * Defines the conditioning step that drives a magneto-rheology accessory within a procedure.
 * InitializeParameters adds the step's scalar ids to a procedure, and the private properties read
 * those values back one at a time from the step's scalar pool. GetRequest builds a
 * MagnetoRheologyRequest from them, taking the basic or the advanced shape by test type and, for
 * advanced, by burst type. When the step runs, PerformStep only optionally demagnetizes the
 * accessory and then records a trail item; it does not send the request that GetRequest builds.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.MagnetoRheology;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
	/// <summary>
	/// The class stores no copy of its parameters: each property below calls a Get helper on every
	/// read, so it returns whatever the step's scalars hold at that moment.
	/// </summary>
	internal class ConditioningMagnetoRheologyStep : ProcedureNoDataStep
	{
		#region Step Scalars

		// Scalar ids for the magneto-rheology conditioning step.
		private static readonly List<Guid> StepScalars =
			new List<Guid>
			{
				ARScalarIds.ArProcedureMRField,
				ARScalarIds.ArProcedureMREndField,
				ARScalarIds.ArProcedureMRACField,
				ARScalarIds.ArProcedureMREndACField,
				ARScalarIds.ArProcedureMRFrequency,
				ARScalarIds.ArProcedureMREndFrequency,
				RheologyScalarIds.ProcedureHVDelayTime,
				RheologyScalarIds.ProcedureHVOnTime,
				RheologyScalarIds.ProcedureERBurstDelay,
				RheologyScalarIds.ProcedureERWaitForMotorTrigger,
				ARScalarIds.ArProcedureMRTestType,
				RheologyScalarIds.ProcedureERBurstType,
				RheologyScalarIds.ProcedureERBurstCount,
				ARScalarIds.ArProcedureMRBurstEndField,
				RheologyScalarIds.ProcedureERDutyCycle,
				RheologyScalarIds.ProcedureERWaveType,
				ARScalarIds.ArProcedureMRDemagnetization
			};

		#endregion Step Scalars

		#region Option enums

		/// <summary>
		/// The options for a Basic or Advanced magneto-rheology trigger definition.
		/// </summary>
		public enum MagnetoRheologyTestType
		{
			Basic = 0,
			Advanced = 1
		}

		/// <summary>
		/// The options for a magneto-rheology burst type.
		/// Used only by the advanced test type.
		/// </summary>
		public enum MagnetoRheologyBurstType
		{
			Continuous = 0,
			SpecifyCount = 1
		}

		#endregion Option enums

		#region Parameters

		// Accessors for the parameters set from the scalar pool.
		private double DcField      { get { return GetParameter(ARScalarIds.ArProcedureMRField); } }
		private double EndDcField   { get { return GetParameter(ARScalarIds.ArProcedureMREndField); } }
		private double AcField      { get { return GetParameter(ARScalarIds.ArProcedureMRACField); } }
		private double EndAcField   { get { return GetParameter(ARScalarIds.ArProcedureMREndACField); } }
		private double BurstEndField { get { return GetParameter(ARScalarIds.ArProcedureMRBurstEndField); } }
		private double Frequency    { get { return GetParameter(ARScalarIds.ArProcedureMRFrequency); } }
		private double EndFrequency { get { return GetParameter(ARScalarIds.ArProcedureMREndFrequency); } }

		// Advanced parameters.
		private int InitialDelay     { get { return GetIntParameter(RheologyScalarIds.ProcedureHVDelayTime); } }
		private int BurstTime        { get { return GetIntParameter(RheologyScalarIds.ProcedureHVOnTime); } }
		private int BurstDelay       { get { return GetIntParameter(RheologyScalarIds.ProcedureERBurstDelay); } }
		/// <summary>
		/// The stored integer is cast straight to the enum with no range check, so
		/// MakeAdvancedRequest treats every value other than 0 (Continuous) as a counted burst.
		/// </summary>
		private MagnetoRheologyBurstType BurstType { get { return (MagnetoRheologyBurstType)GetIntParameter(
			RheologyScalarIds.ProcedureERBurstType); } }
		private int BurstCount       { get { return GetIntParameter(RheologyScalarIds.ProcedureERBurstCount); } }
		private double DutyCycle     { get { return GetParameter(RheologyScalarIds.ProcedureERDutyCycle); } }
		private bool WaitForMotorCommandTrigger { get { return GetBoolParameter(
			RheologyScalarIds.ProcedureERWaitForMotorTrigger); } }
		private MagnetoRheologyWaveType WaveType { get { return (MagnetoRheologyWaveType)GetIntParameter(
			RheologyScalarIds.ProcedureERWaveType); } }
		/// <summary>
		/// As with BurstType, the integer is cast without a check, so GetRequest treats every value
		/// other than 0 (Basic) as Advanced.
		/// </summary>
		private MagnetoRheologyTestType TestType { get { return (MagnetoRheologyTestType)GetIntParameter(
			ARScalarIds.ArProcedureMRTestType); } }
		private bool Demagnetization { get { return GetBoolParameter(
			ARScalarIds.ArProcedureMRDemagnetization); } }

		#endregion Parameters

		#region Constructors

		/// <summary>
		/// Create a conditioning magneto-rheology step from a step definition and instrument.
		/// </summary>
		public ConditioningMagnetoRheologyStep(IProcedure stepToRun, ArInstrument instrumentToUse)
			: base(stepToRun, instrumentToUse)
		{
			// We expect this magneto-rheology procedure to be a conditioning step.
			CheckParameter.ForEquality((int)stepToRun.ProcedureType, (int)ProcedureType.Conditioning);
		}

		/// <summary>
		/// Create a conditioning magneto-rheology step without specifying a step to run or an instrument.
		/// </summary>
		public ConditioningMagnetoRheologyStep()
		{
		}

		/// <summary>
		/// Create a conditioning magneto-rheology step specifying only the step to be run.
		/// </summary>
		public ConditioningMagnetoRheologyStep(IProcedure stepToRun)
			: base(stepToRun)
		{
		}

		#endregion Constructors

		#region IProcedureStep Implementation

		public override ProcedureType ProcedureType { get { return ProcedureType.Conditioning; } }
		public override int RampType { get { return (int)ArRamp.MagnetoRheologyConditioning; } }
		public override bool IsConditioningStep { get { return true; } }

		#endregion IProcedureStep Implementation

		#region Public Methods

		/// <summary>
		/// Add the step scalars to the procedure.
		/// </summary>
		public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
		{
			// Step scalars.
			foreach (Guid id in StepScalars)
			{
				// Each id in StepScalars is added in list order; the instrument argument is not
				// used here.
				AddScalar(procedure, id);
			}
		}

		/// <summary>
		/// Generate the appropriate MagnetoRheologyRequest based on the magneto-rheology test type.
		/// </summary>
		public MagnetoRheologyRequest GetRequest()
		{
			// For example, a stored test type of 0 gives the fixed sine request from
			// MakeBasicRequest, and 1 gives the request from MakeAdvancedRequest, which still
			// depends on BurstType.
			MagnetoRheologyRequest request = TestType == MagnetoRheologyTestType.Basic ? MakeBasicRequest() : MakeAdvancedRequest();
			return (request);
		}

		#endregion Public Methods

		#region Protected Methods

		protected override ActualCommsError PerformStep()
		{
			CheckParameter.ForNull(Instrument);
			// If execution gets past the null check with no instrument, the step ends here
			// reporting no error, and it neither demagnetizes nor adds a trail item.
			if (Instrument == null)
			{
				return ActualCommsError.NoError;
			}

			ActualCommsError commsError = ActualCommsError.NoError;

			if (Demagnetization)
			{
				commsError = PerformDemagnetization();
			}

			// When Demagnetization is off, commsError is still NoError here, so the trail item is
			// added whenever demagnetization is skipped or the checks after it pass.
			if (CheckContinue(commsError))
			{
				if (RunTrail != null)
				{
					RunTrail.AddTrailItem(new ConditioningMagnetoRheologyTrailItem(this) { Enabled = true });
				}
			}

			return commsError;
		}

		/// <summary>
		/// Asks the currently selected magneto-rheology accessory for its demagnetization request,
		/// sends it, then holds the step for DemagnetizationTime seconds. The cast assumes the
		/// selected accessory of that type is a MagnetoRheologyAccessory.
		/// </summary>
		protected ActualCommsError PerformDemagnetization()
		{
			MagnetoRheologyAccessory accessory = (MagnetoRheologyAccessory)Instrument.Accessories.GetSelectedAccessory(ArAccessoryType.MagnetoRheology);
			MagnetoRheologyRequest request = accessory.MakeDemagnetizationRequest();

			// The request is sent first; the wait below runs only if CheckContinue accepts the
			// returned error, so a failed send returns at once without waiting.
			ActualCommsError commsError = request.Request();

			if (CheckContinue(commsError))
			{
				using (WaitTimeHandler wait = new WaitTimeHandler(DemagnetizationTime, Resources.Demagnetizing, AllowUserOverride.No, Instrument))
				{
					wait.ShowTimeToGo = false;
					wait.StatusUpdateRequired = StatusDisplaySettingsUpdates.Merge;

					// With DemagnetizationTime at 20, the wait is 20 * 1000.0 = 20000 ms, measured
					// from the current UTC time; every termination type except equilibrium can end
					// it early.
					WaitForTime(wait, DemagnetizationTime * 1000.0, DateTime.UtcNow, StepTerminationTypes.AllExceptEquilibrium);
				}
			}

			return commsError;
		}

		#endregion Protected Methods

		#region Private Methods

		/// <summary>
		/// Time in seconds, shared by every instance because it is static; PerformDemagnetization
		/// converts it to milliseconds for WaitForTime.
		/// </summary>
		private static int DemagnetizationTime = 20;

		/// <summary>
		/// The basic request always uses a sine wave and a single burst, and carries only the
		/// initial delay, burst duration, start DC and AC fields, frequency and motor trigger. The
		/// end fields, duty cycle, burst delay and WaveType are not set.
		/// </summary>
		private MagnetoRheologyRequest MakeBasicRequest()
		{
			return new MagnetoRheologyRequest(MagnetoRheologyWaveType.Sine, 
				CommsRequestFlags.ForceWrite, 
				Instrument)
				{
					InitialDelay = InitialDelay,
					BurstDuration = BurstTime,
					BurstCount = 1,
					BurstDcField = DcField,
					BurstAcField = AcField,
					Frequency = Frequency,
					WaitForMotorCommandTrigger = WaitForMotorCommandTrigger
				};
		}

		private MagnetoRheologyRequest MakeAdvancedRequest()
		{
			// A continuous burst is sent with BurstCount 0. It carries only the start fields,
			// frequency and duty cycle, so the delay, duration, end values and motor trigger keep
			// the request's own defaults.
			if (BurstType == MagnetoRheologyBurstType.Continuous)
			{
				return new MagnetoRheologyRequest(WaveType,
					CommsRequestFlags.ForceWrite,
					Instrument)
					{
						BurstCount = 0,
						BurstDcField = DcField,
						BurstAcField = AcField,
						Frequency = Frequency,
						DutyCycle = DutyCycle
					};
			}
			else
			{
				// A counted burst carries every timing, start and end field, duty cycle and the
				// motor trigger, so the field and frequency can move from their start to their end
				// values across BurstCount bursts.
				return new MagnetoRheologyRequest(WaveType,
					CommsRequestFlags.ForceWrite,
					Instrument)
					{
						InitialDelay = InitialDelay,
						BurstDuration = BurstTime,
						BurstCount = BurstCount,
						BurstDcField = DcField,
						BurstEndDcField = EndDcField,
						BurstAcField = AcField,
						BurstEndAcField = EndAcField,
						Frequency = Frequency,
						EndFrequency = EndFrequency,
						WaitForMotorCommandTrigger = WaitForMotorCommandTrigger,
						BurstDelay = BurstDelay,
						DutyCycle = DutyCycle,
						BurstEndField = BurstEndField
					};
			}
		}

		#endregion Private Methods
	}
}
