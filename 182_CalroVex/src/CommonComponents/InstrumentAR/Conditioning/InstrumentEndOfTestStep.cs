using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
	/// <summary>
	/// End-of-test step that can set a temperature, send the temperature-system-off command and
	/// stop the spindle on bending geometries. Each action runs only if the previous one left
	/// status without error.
	/// </summary>
	internal class InstrumentEndOfTestStep : ProcedureNoDataStep
	{
		#region Fields
		private const string TemperatureSystemOffCommand = "TSYSOFF";
		#endregion // Fields

		#region Constructors
		public InstrumentEndOfTestStep(IProcedure stepToRun, ArInstrument instrumentToUse)
			: base(stepToRun, instrumentToUse)
		{
			// Construction fails unless the wrapped procedure is of the same type this step
			// reports.
			CheckParameter.ForEquality((int)stepToRun.ProcedureType, (int)ProcedureType.TA4DICommand);
		}
		public InstrumentEndOfTestStep() { }
		public InstrumentEndOfTestStep(IProcedure stepToRun)
			: base(stepToRun)
		{}
		#endregion //Constructors

		#region IRunTrailItem Members

		public override ProcedureType ProcedureType
		{
			get { return ProcedureType.TA4DICommand; }
		}

		/// <summary>
		/// Can be used to abort runs that have different type parameters that cannot be run withot changes
		/// </summary>
		public override int RampType
		{
			get { return 0; }
		}
		#endregion
		
		#region PropertiesInternal

		protected bool DoSetTemperature	{get { return this.GetBoolParameter(ARScalarIds.ARProcedureDoSetTemperature); }}
		protected double Temperature	{get { return this.GetParameter(RheologyScalarIds.ProcedureTemperature); }}

		/// <summary>
		/// Get the DoSetTemperatureSystemIdle.
		/// </summary>
		protected bool DoSetTemperatureSystemIdle	{get { return this.GetBoolParameter(ARScalarIds.ARProcedureSetTemperatureSystemIdle); }}
		protected bool DoUnlockBearing {get { return this.GetBoolParameter(ARScalarIds.ArProcedureUnlockBearing); }}
		#endregion // Properties

		#region ProcedureStep Members

		/// <summary>
		/// Use this to add the variables to a procedure that will store the instrument settings
		/// </summary>
		/// <param name="procedure">procedure to modify</param>
		public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
		{
			ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureDoSetTemperature);
			ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureTemperature);
			ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureSetTemperatureSystemIdle);
			ProcedureStep.AddScalar(procedure, ARScalarIds.ArProcedureUnlockBearing);
		}

		/// <summary>
		///   Performs the main step once the wrap up has been accomplished and the data stream configured.
		/// </summary>
		/// <returns> The step's status at the finish of its execution.</returns>
		protected override ActualCommsError PerformStep()
		{
			ActualCommsError status = ActualCommsError.NoError;

			// If no temperature is requested, status stays NoError and the later actions still
			// run.
			if (this.DoSetTemperature)
			{
				status = this.Instrument.SetTemperature(this.Temperature);
			}
			if (this.CheckContinue(status))
			{
				if (this.DoSetTemperatureSystemIdle)
				{
					// Defaults to sending the off command. Only the normal-force query below can
					// suppress it.
					bool sendTSYSoff = true;

					TemperatureSystem currentTemperatureSystem = this.Instrument.TemperatureControl.CurrentTemperatureSystem;
					
					// The humidity chamber skips the normal-force check, so TSYSOFF is always sent
					// for it.
					if (currentTemperatureSystem != TemperatureSystem.HumidityChamber)
					{
						if (this.Instrument.HasNormalForceTransducer)
						{
							CommsReply<bool> nfActive =
								this.Instrument.GapControlBackground.IsControlNormalForceActive(CommsRequestFlags.Immediate);
							
							// TSYSOFF is sent only while normal-force control is active. A failed
							// query suppresses the command and that comms error becomes the step
							// result.
							if (CheckContinue(nfActive.CommsError))
							{
								sendTSYSoff = nfActive.Value;
							}
							else
							{
								sendTSYSoff = false;
								status = nfActive.CommsError;
							}
						}
					}

					if (sendTSYSoff)
					{
						// TSYSOFF overwrites status, so a failure here stops the spindle action
						// below.
						status = this.Instrument.SendCommsRequest(InstrumentEndOfTestStep.TemperatureSystemOffCommand, CommsRequestFlags.Immediate);
					}
				}
			}
			if (this.CheckContinue(status))
			{
				// unlock the bearing
				if (this.DoUnlockBearing)
				{
					// The spindle is stopped only for bending geometries, even when unlocking was
					// requested. Otherwise status passes through unchanged.
					if (GeometryArHelper.IsBendingGeometry(this.Instrument.CurrentGeometry))
					{
						// Stop the Spindle 
						status = this.Instrument.MotorControlBackground.StopSpindle(this.Instrument.MotorControlInternal.SpindleLocked ? StopSpindleCommand.StopAndUnlock : StopSpindleCommand.StopAndDoNotUnlock, CommsRequestFlags.Immediate);
					}
				}
			}
			return status;
		}

		#endregion

		#region Public Methods

        /// <summary>
		/// This method calculates the maximum temperature that this step will use (if it uses temperature)
		/// </summary>
		/// <returns>Maximum temperature if step uses temperature; Double.NaN otherwise</returns>
		public override double GetMaxTemperature()
		{
			// NaN tells callers this step imposes no temperature.
			if (DoSetTemperature)
			{
				return Temperature;
			}
			else
			{
				return double.NaN;
			}
		}

		#endregion Public Methods
	}
}
