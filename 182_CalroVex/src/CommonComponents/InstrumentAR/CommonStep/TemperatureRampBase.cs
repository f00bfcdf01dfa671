/*
 * Sets a procedure step's starting temperature on the instrument, optionally waits for the
 * instrument to reach it and then soaks, and works out the highest temperature a step can reach.
 * SendInitialTemperature picks an inherit mode through GetInheritTemperatureForRepeat and hands
 * off to one of three helpers, all of which end in SendTemperature. It then reads the instrument's
 * set temperature back into RequiredTemperature. SendTemperature sends the value, then runs
 * WaitForTemperature and WaitTime, and sets the temperature-control state around them; a finally
 * block always returns that state to Idle. Each wait forces background enabled and restores the
 * previous setting afterwards, and two static helpers register the scalars a temperature step or
 * ramp needs.
 */
using System;
using System.Diagnostics;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	/// Base for ramp steps that also control temperature; the inherit mode, initial send, set
	/// temperature and maximum temperature are virtual so subclasses can change them.
	/// </summary>
	internal class TemperatureRampBase : BaseRamp
	{
		public TemperatureRampBase(ProcedureStep step)
			: base(step)
		{
			// NaN means "not known yet"; UpdateMaxTemperatureWithStartTemperature and
			// GetMaxTemperature rely on that meaning.
			InitialTemperature = double.NaN;
			LastTemperature = double.NaN;
			// Passed to both wait handlers, so by default the user may cut short the temperature
			// wait and the soak.
			AllowUserOverride = AllowUserOverride.Yes;
		}

		/// <summary>
		/// Calculated initial temperature for step
		/// </summary>
		public double InitialTemperature { get; private set; }

		/// <summary>
		/// Temperature ramp will go toward 
		/// </summary>
		public double LastTemperature { get; private set; }

		/// <summary>
		/// Should the user be able to override?
		/// </summary>
		public AllowUserOverride AllowUserOverride { get; set; }

		/// <summary>
		/// Step Inherit Temperature
		/// </summary>
		public virtual TemperatureInherit DoInheritTemperature
		{
			// The stored integer is cast straight to the enum; a value that matches none of the
			// cases in SendInitialTemperature's switch sends nothing.
			get { return (TemperatureInherit)Step.GetIntParameter(RheologyScalarIds.ProcedureInheritTemperature); }
		}

		/// <summary>
		/// Required temperature to wait for in case of Indeterminate Cool.
		/// </summary>
		protected double RequiredTemperature { get; set; }

		/// <summary>
		/// Adds the scalars required for a temperature only step (sweep)
		/// </summary>
		/// <param name="procedure">procedure</param>
		public static void AddStandardTemperatureScalars(IProcedure procedure)
		{
			ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureTemperature, null);
			ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureInheritTemperature, null);
			ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureEquilibrationTime, null);
			ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureWaitForTemperature, null);
		}

		/// <summary>
		/// Adds the scalars required for a temperature ramp
		/// </summary>
		/// <param name="procedure">procedure</param>
		public static void AddTemperatureRampScalars(IProcedure procedure)
		{
			// The ramp set is the standard set plus the ramp-specific scalars.
			AddStandardTemperatureScalars(procedure);
			ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureTemperatureRampTimeType, null);
			ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureTemperatureRampRate, null);
			ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureTotalTime, null);
			ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureEndTemperature, null);
			ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureEquilibrationTimeAtEnd, null);
			ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureInheritTemperature, null);
		}

		/// <summary>
		/// Chooses how to get the start temperature, sends it, then reads the instrument's set
		/// point back so RequiredTemperature holds what the instrument actually has. If no case
		/// matches, err stays NoError and only the read-back runs.
		/// </summary>
		public virtual ActualCommsError SendInitialTemperature()
		{
			ActualCommsError err = ActualCommsError.NoError;

			// Reset first so InitialTemperature stays NaN when the chosen path sends nothing, for
			// example after a NaN reading in UseGivenTemperature.
			InitialTemperature = double.NaN;
			switch (GetInheritTemperatureForRepeat())
			{
				case TemperatureInherit.EnterValue:
					err = SendEnteredValue();
					break;
				case TemperatureInherit.UseLastSetValue:
					err = UseLastSetValue();
					break;
				case TemperatureInherit.UseCurrentValue:
					err = UseCurrentValue();
					break;
			}

			// save temperature requested
			if (Step.CheckContinue(err))
			{
				// Overwrites the RequiredTemperature that SendTemperature stored with the
				// instrument's own value.
				CommsReply<double> reply = Instrument.ReadSetTemperature();
				err = reply.CommsError;
				if (Step.CheckContinue(err))
				{
					RequiredTemperature = reply.Value;
				}
			}
			return err;
		}

		/// <summary>
		/// Sends the requested temperature to the instrument.
		/// </summary>
		private ActualCommsError UseCurrentValue()
		{
			// A failed or NaN reading is passed on unchanged, and UseGivenTemperature then sends
			// nothing.
			CommsReply<double> reply = Instrument.ReadTemperature();
			return UseGivenTemperature(reply);
		}

		/// <summary>
		/// Sends the requested temperature to the instrument.
		/// </summary>
		private ActualCommsError UseLastSetValue()
		{
			CommsReply<double> reply = Instrument.ReadSetTemperature();
			if (Step.CheckContinue(reply.CommsError))
			{
				// A NaN set point means the instrument has no last set value, so the code warns
				// without a dialog and falls back to the current reading.
				if (double.IsNaN(reply.Value))
				{
					MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning,
						35247,
						Properties.Resources.NotifyCurrentTemperatureUsed, null, false);
					return UseCurrentValue();
				}
				else
				{
					return UseGivenTemperature(reply);
				}
			}
			else return reply.CommsError;
		}

		/// <summary>
		/// Sends the requested temperature to the instrument.
		/// </summary>
		private ActualCommsError SendEnteredValue()
		{
			bool doWait;
			int soakTime;
			using (Transaction.On(Step.Step)) // lock ProcedureStep's tracking object to get consistent values
			{
				// InitialTemperature takes the entered start temperature even if the send that
				// follows fails.
				InitialTemperature = Step.StartTemperature;
				doWait = Step.DoWaitForTemperature;
				soakTime = Step.SoakTime;
			}

			return SendTemperature(InitialTemperature, doWait, soakTime);
		}

		/// <summary>
		/// Gets the inherit temperature value for the repeat.
		/// </summary>
		public TemperatureInherit GetInheritTemperatureForRepeat()
		{
			TemperatureInherit inherit;
			// With no step, or on the first repeat, the configured mode is used. On later repeats,
			// a repeat that varies ProcedureTemperature forces EnterValue. Any other repeat keeps
			// the last set value, so the temperature left by the previous repeat carries over.
			if (Step != null && !Step.IsFirstRepeat)
			{
				Guid variableId = Step.StepRepeatVariableId;
				if (Step.StepRepeatOperatorType != StepRepeatOperator.None &&
					variableId == RheologyVariableConstants.ProcedureTemperature)
				{
					inherit = TemperatureInherit.EnterValue;
				}
				else
				{
					inherit = TemperatureInherit.UseLastSetValue;
				}
			}
			else
			{
				inherit = DoInheritTemperature;
			}
			return inherit;
		}

		public virtual ActualCommsError SendTemperature(double temperature, bool doWait, int soakTime)
		{
			ActualCommsError commsReply = ActualCommsError.NoError;
			// Recorded before sending, so LastTemperature holds the target even if the send fails.
			LastTemperature = temperature;
			double tolerance = Instrument.ExperimentOptionsInternal.TemperatureOptions.TemperatureWaitTolerance;

			try
			{
				// The state changes only when a wait or soak will follow; the finally block tests
				// the same condition, so Idle is restored only when the state was changed.
				if (doWait || soakTime > 0)
				{
					Instrument.TemperatureControlInternal.SetTemperatureState(TemperatureSetState.SettingTemperature, temperature, tolerance);
				}
				commsReply = Instrument.SetTemperature(temperature);
				if (Step.CheckContinue(commsReply))
				{
					// RequiredTemperature is updated only after a successful send.
					RequiredTemperature = temperature;
					if (doWait)
					{
						double waitTime = Instrument.ExperimentOptionsInternal.TemperatureOptions.TemperatureWaitDuration;
						// The cast drops the fraction of the configured wait duration, for example
						// 30.7 becomes 30.
						commsReply = WaitForTemperature(temperature, (int)waitTime, tolerance);
					}
					// The soak runs after the wait, and only if the wait, when there was one,
					// allowed the step to continue.
					if (Step.CheckContinue(commsReply) && soakTime > 0)
					{
						Instrument.TemperatureControlInternal.SetTemperatureState(TemperatureSetState.WaitingForSoakTime, temperature, tolerance);
						commsReply = WaitTime(soakTime);
					}
				}
			}
			finally
			{
				if (doWait || soakTime > 0)
				{
					Instrument.TemperatureControlInternal.SetTemperatureState(TemperatureSetState.Idle, temperature, tolerance);
				}
			}
			return commsReply;
		}

		/// <summary>
		/// Waits the time.
		/// </summary>
		/// <param name="timeToWait">The time to wait.</param>
		public ActualCommsError WaitTime(int timeToWait)
		{
			ActualCommsError err = ActualCommsError.NoError;
			// Zero or a negative time skips the wait and returns NoError.
			if (timeToWait > 0)
			{
				using (WaitTimeHandler waitHandler = new WaitTimeHandler(timeToWait, Properties.Resources.TemperatureSoak,
					AllowUserOverride, Instrument))
				using (TimeLeftDisplayHandler timeLeftHandler = new TimeLeftDisplayHandler(Step, DateTime.UtcNow, timeToWait))
				{
					Step.InitializeTimeLeftDisplay(timeToWait);
					timeLeftHandler.Start();
					// ForceBackgroundEnabled returns the previous setting, which the finally block
					// restores even if Wait throws.
					int priorBgEnabled = 0;
					try
					{
						priorBgEnabled = Instrument.ForceBackgroundEnabled(true);
						err = waitHandler.Wait();
					}
					finally
					{
						Instrument.ForceBackgroundEnabled(priorBgEnabled);
					}
				}
			}
			return err;
		}

		/// <summary>
		/// Gets the required temperature.
		/// </summary>
		public virtual CommsReply<double> GetRequiredTemperature()
		{
			// Returns the cached value without any comms. It is 0, the default for a double, until
			// something assigns it.
			return new CommsReply<double>(RequiredTemperature, ActualCommsError.NoError);
		}

		/// <summary>
		/// Gets the max temperature within the step.
		/// </summary>
		public virtual double GetMaxTemperature()
		{
			// Base steps report the start temperature, which is NaN until SendInitialTemperature
			// has set it.
			return InitialTemperature;
		}

		/// <summary>
		/// Computes the max temperature achieved by temp ramp, taking in to account
		/// a mix of inherited and ending temps, plus repeats.
		/// </summary>
		protected double UpdateMaxTemperatureWithStartTemperature(double maxTemperature)
		{
			if (Step != null)
			{
				// Only an entered start temperature is known in advance; with the inherit modes,
				// maxTemperature comes back unchanged.
				if (DoInheritTemperature == TemperatureInherit.EnterValue)
				{
					var temperature = Step.StartTemperature;

					if (Step.StepRepeatEnabled && // repeat on
						Step.StepRepeatCount > 1 && // more than 1 repeat
						Step.StepRepeatVariableId == RheologyVariableConstants.ProcedureTemperature && // repeat is on right temperature
						Step.StepRepeatOperatorType != StepRepeatOperator.None)// and a real repeat is on
					{
						var repeat = new StepRepeat(Step);
						var repeatValue = repeat.GetRepeatValueToApply();
						// A near-zero repeat value would never change the temperature, so the loop
						// is skipped.
						if (!repeatValue.IsZeroish())
						{
							var temp = temperature;
							// The update is applied StepRepeatCount times and the highest value is
							// kept. If the updates give 25, 30 and 35 from a start of 20, the
							// result is 35; if they fall, the start value stays the maximum.
							for (int i = 0; i < Step.StepRepeatCount; i++)
							{
								temp = repeat.UpdateValue(temp, repeatValue);
								temperature = Math.Max(temperature, temp);
							}
						}
					}

					// Math.Max returns NaN when either argument is NaN, so a NaN incoming maximum
					// is replaced outright instead of compared.
					maxTemperature = double.IsNaN(maxTemperature)
						? temperature
						: Math.Max(temperature, maxTemperature);
				}
			}
			return maxTemperature;
		}

		/// <summary>
		/// Wait for a given temperature, within the given tolerance,
		/// for either the instrument's documented temperature wait duration,
		/// or until user overrides.
		/// </summary>
		/// <param name="temperatureToWaitFor"></param>
		private ActualCommsError WaitForTemperature(double temperatureToWaitFor, int duration, double tolerance)
		{
			// The state is set before the first reading so the control already shows it is waiting
			// for this target.
			Instrument.TemperatureControlInternal.SetTemperatureState(TemperatureSetState.WaitingForTemperature, temperatureToWaitFor, tolerance);
			ActualCommsError err;
			// The request reads the status current value from the main bucket, and the handler
			// compares it with the target using Tolerance.
			ScalarCommsRequest request = new ScalarCommsRequest("READ TEMP", CommsRequestFlags.Immediate, Instrument, 1) {
				ScalarId = ScalarIds.StatusCurrentValue , Scalars = Instrument.StatusScalarPool.MainBucket };
			WaitValueRequiredFixed waitParams = new WaitValueRequiredFixed(request, temperatureToWaitFor) { Tolerance = tolerance };
			using (WaitValueHandler waitHandler = new WaitValueHandler(waitParams, Properties.Resources.WaitingForTemperature,
				AllowUserOverride, Instrument))
			{
				waitHandler.TimeToWait = duration;
				waitHandler.ShowTimeToGo = true;
				waitHandler.WaitEvenIfInTolerance = true;
				int priorBgEnabled = 0;
				try
				{
					priorBgEnabled = Instrument.ForceBackgroundEnabled(true);
					// Subscribed inside the try and removed in the finally block, so the handler
					// is never left holding a reference to this step.
					waitHandler.ToleranceStateChanged += waitHandler_ToleranceStateChanged;
					err = waitHandler.Wait();
				}
				finally
				{
					waitHandler.ToleranceStateChanged -= waitHandler_ToleranceStateChanged;
					Instrument.ForceBackgroundEnabled(priorBgEnabled);
				}
				Trace.WriteLine("Temperature wait " + err + " term " + waitHandler.TerminationReason + " user ab " + Instrument.UserAborted + " at " + DateTime.Now.ToShortTimeString());
			}
			// Clears only the current-temperature display flag and leaves the other status display
			// bits as they are.
			Step.StatusDisplay &= ~StatusControlDisplayItems.TemperatureCurrent;
			return err;
		}

		private void waitHandler_ToleranceStateChanged(object sender, ToleranceStateChangedEventArgs e)
		{
			// Switches between InTolerance and WaitingForTemperature as readings enter or leave
			// tolerance; this call passes no temperature or tolerance.
			Instrument.TemperatureControlInternal.SetTemperatureState(e.InTolerance ? TemperatureSetState.InTolerance :
					TemperatureSetState.WaitingForTemperature);
		}

		/// <summary>
		/// Sends the reading as the initial temperature, using the step's own wait and soak
		/// settings read under one transaction. A failed reply returns its error; a NaN value with
		/// NoError returns NoError without sending.
		/// </summary>
		private ActualCommsError UseGivenTemperature(CommsReply<double> reply)
		{
			ActualCommsError err = reply.CommsError;
			if (Step.CheckContinue(err) && !double.IsNaN(reply.Value))
			{
				InitialTemperature = reply.Value;
				bool doWait;
				int soakTime;
				using (Transaction.On(Step.Step)) // lock ProcedureStep's tracking object to get consistent values
				{
					doWait = Step.DoWaitForTemperature;
					soakTime = Step.SoakTime;
				}
				err = SendTemperature(InitialTemperature, doWait, soakTime);
			}
			return err;
		}

	}
}
