/*
 * Builds and sends the two instrument commands of a UV-and-event step: a UV level command, then an
 * event command. Each parameter is read from the step's scalars, which InitializeParameters
 * registers on the procedure. PerformStep first sends the UV value chosen by the calibration type.
 * It sends the event command only when CheckContinue accepts that first result.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
	using GeneralScalarIds = ARScalarIds;
	using RheologyScalarIds = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;

	/// <summary>
	/// Tells the instrument to set its UV power level and to run an event
	/// </summary>
	internal class EventStep : ProcedureNoDataStep
	{
		/// <summary>
		/// One W/m² is 1000 mW spread over 10,000 cm², which gives the factor of 0.1.
		/// </summary>
		public const double WPerMeterSqTomWPerCmSq = 0.1;

		public EventStep(IProcedure stepToRun, ArInstrument instrumentToUse)
			: base(stepToRun, instrumentToUse)
		{
			// This constructor only accepts the factory's Other procedures; any other procedure type
			// fails the check.
			CheckParameter.ForEquality((int)stepToRun.ProcedureType, (int)ProcedureType.Other, null);
		}

		public EventStep()
		{
		}

		public EventStep(IProcedure stepToRun)
			: base(stepToRun)
		{
		}

		public override ProcedureType ProcedureType
		{
			get { return ProcedureType.UvAndEvents; }
		}

		public override int RampType
		{
			get { return (int)ProcedureType.UvCreep; }
		}

		protected bool EventEnabled
		{
			get { return GetBoolParameter(GeneralScalarIds.ARProcedureEventEnabled); }
		}

		protected int EventNumber
		{
			get { return GetIntParameter(GeneralScalarIds.ARProcedureEventNumber); }
		}

		protected int EventSynchronize
		{
			get { return GetIntParameter(GeneralScalarIds.ARProcedureEventSynchronize); }
		}

		protected bool ShowUvSettings
		{
			get { return GetBoolParameter(GeneralScalarIds.ARProcedureEventShowUVSettings); }
			set
			{
				// The write is made inside a transaction on the step, which is disposed when the
				// using block ends.
				using (var transaction = Transaction.On(Step)) {
					this.Step.ScalarPool[GeneralScalarIds.ARProcedureEventShowUVSettings].SetValue(value);
				}
			}
		}

		protected UvCalibrationType UvCalibrationType
		{
			get { return (UvCalibrationType)GetIntParameter(GeneralScalarIds.ARProcedureEventUVCalibrationType); }
		}

		protected double UvPowerLevel
		{
			get { return GetParameter(RheologyScalarIds.ProcedureUVPowerLevel); }
		}

		protected double UvIrradiation
		{
			get { return GetParameter(RheologyScalarIds.ProcedureUVIrradiation); }
		}

		protected double DelayTime
		{
			get { return GetParameter(GeneralScalarIds.ARProcedureEventDelayTime); }
		}

		protected double EventDuration
		{
			get { return GetParameter(GeneralScalarIds.ARProcedureEventDuration); }
		}

		public static string MakeUvLevelCommand(double uvValue)
		{
			var command = new System.Text.StringBuilder();
			// The command is the UVLEVEL keyword followed by the value as formatted by the comms
			// helper.
			command.Append("UVLEVEL ");
			CommsRequest.AppendValueForComms(uvValue, command);
			return command.ToString();
		}

		public static string MakeEventCommand(int eventNumber, double delayTime, double duration, int synchronize)
		{
			var command = new System.Text.StringBuilder();
			// Fields follow the EV keyword in a fixed order: event number, delay time, duration,
			// synchronize, each appended with a space separator by the comms helper.
			command.Append("EV ");
			CommsRequest.AppendValueForComms(eventNumber, ' ', command);
			CommsRequest.AppendValueForComms(delayTime, ' ', command);
			CommsRequest.AppendValueForComms(duration, ' ', command);
			CommsRequest.AppendValueForComms(synchronize, ' ', command);
			return command.ToString();
		}

		#region IProcedureStep members

		public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
		{
			// Registers all nine scalars that the properties above read, each with a null last
			// argument.
			AddScalar(procedure, GeneralScalarIds.ARProcedureEventEnabled, null);
			AddScalar(procedure, GeneralScalarIds.ARProcedureEventNumber, null);
			AddScalar(procedure, GeneralScalarIds.ARProcedureEventSynchronize, null);

			AddScalar(procedure, GeneralScalarIds.ARProcedureEventUVCalibrationType, null);
			AddScalar(procedure, RheologyScalarIds.ProcedureUVPowerLevel, null);
			AddScalar(procedure, RheologyScalarIds.ProcedureUVIrradiation, null);
			AddScalar(procedure, GeneralScalarIds.ARProcedureEventDelayTime, null);
			AddScalar(procedure, GeneralScalarIds.ARProcedureEventDuration, null);
			AddScalar(procedure, GeneralScalarIds.ARProcedureEventShowUVSettings, null);
		}
		#endregion

		protected override ActualCommsError PerformStep()
		{
			ActualCommsError ret = this.SendUvCalibrationValue();
			if (CheckContinue(ret)) {
				double duration = this.EventDuration;
				// A disabled event still sends the event command, but with a duration of 0.
				if (!EventEnabled) {
					duration = 0;
				}
				ret = Instrument.SendCommsRequest(MakeEventCommand(this.EventNumber, this.DelayTime, duration, this.EventSynchronize), CommsRequestFlags.ImmediateCommand);
			}
			return ret;
		}

		private ActualCommsError SendUvCalibrationValue()
		{
			ActualCommsError ret = ActualCommsError.NoError;
			// The power level is divided by 100, so 50 is sent as 0.5; irradiation is multiplied
			// by the instrument's UV calibration setting, so 20 with a calibration of 1.5 is sent
			// as 30. Any other calibration type sends nothing and returns NoError, which lets the
			// event command follow.
			switch (UvCalibrationType) {
				case UvCalibrationType.PowerLevel:
					ret = this.SendUvCalibrationValue(UvPowerLevel / 100);
					break;
				case UvCalibrationType.Irradation:
					double uvCalibration = Instrument.Settings.UvCalibration;
					ret = this.SendUvCalibrationValue(UvIrradiation * uvCalibration);
					break;
			}
			return ret;
		}

		private ActualCommsError SendUvCalibrationValue(double uvValue)
		{
			return Instrument.SendCommsRequest(MakeUvLevelCommand(uvValue), CommsRequestFlags.ImmediateCommand);
		}
	}
}
