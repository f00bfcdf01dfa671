using System;
using System.Diagnostics;
using System.Threading;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using InstrumentARLib = CalroVex.CommonComponents.InstrumentAR;
using ProcedureStepLib = CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.Variables;
using CommsErrorLib = CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
	/// <summary>
	/// Defines and performs a constant flow peak hold experiment.
	/// </summary>
	internal class FlowPeakHoldStep : FlowStep, InstrumentARLib.CommonStep.IStepGapValue
	{
		#region Constant Definitions
		/// <summary>
		/// Define the SAMPLE command for the PT instrument
		/// </summary>
		private const string SampleCommand = "SAMPLE";
		#endregion

		#region Static Data Definitions
		/// <summary>
		/// Owns the array that will be returned by the ScalarIds property.  The same array will be returned for each FlowStep (but not for
		/// other procedures).  NOTE: when adding new procedure parameters, they must be added to the end.
		/// NOTE: If this array will be shared by more than one step, verify that FlowStep can opperate correctly without variable initialization.
		/// </summary>
		private static readonly Guid[] ScalarIds =
			{
				RheologyScalarIds.ProcedureTotalTime,
				ARScalarIds.ARProcedureFlowControlledVariable,
				RheologyScalarIds.ProcedureTorque,
				RheologyScalarIds.ProcedureStress,
				RheologyScalarIds.ProcedureAngularVelocity,
				RheologyScalarIds.ProcedureShearRate,
				RheologyScalarIds.ProcedureInheritRate,
				ARScalarIds.ARProcedureMotorMode,
				ARScalarIds.ArProcedureFlowEndOfStep,
				ARScalarIds.ARProcedureFastSampling
			};
		#endregion

		#region Non-Public Data Members
		/// <summary>
		/// Owns a PtDataReader to read Fast Sampling data.
		/// </summary>
		private InstrumentARLib.Creep.PtBackgroundDataReader _dataReader;

		/// <summary>
		/// Determines whether we have started to receive valid data.  (Earlier versions of the firmware returned invalid
		/// data while the PeakHold step was setting up.)
		/// </summary>
		private bool _dataSynchronized;
		#endregion

		#region Construction
		/// <summary>
		/// Creates and initializes a FlowPeakHoldStep object using a specified procedure and AR instrument object,
		/// this is the normal constructor.
		/// </summary>
		/// <param name="stepToRun">he procedure used to initialize FlowStep.</param>
		/// <param name="instrumentToUse">The AR instrument.</param>
		/// <exception cref="CalroVex.CommonComponents.General.UnexpectedException">A null procedure is passed to the constructor.</exception>
		public FlowPeakHoldStep(IProcedure stepToRun, ArInstrument instrumentToUse)
			: base(stepToRun, instrumentToUse)
		{
			// The base constructor has already stored the procedure; this rejects any procedure
			// whose ramp type is not the one this class reports, so a mismatched procedure fails
			// here rather than at run time.
			CheckParameter.ForEquality(stepToRun.RampType, RampType);
		}

		/// <summary>
		/// Creates and initializes a FlowPeakHoldStep object.
		/// Iit is only used when initializing a step object by deserializing data
		/// from a PSF or creating a procedure referencing local data sources.
		/// </summary>
		/// <remarks>Always call InitializeProcedureScalarHandling after calling this constructor.</remarks>
		public FlowPeakHoldStep()
		{
		}

		/// <summary>
		/// Creates and initializes a FlowPeakHoldStep object. Must be followed by a call to Initialize.
		/// </summary>
		/// <param name="stepToRun">The procedure used to initialize FlowStep.</param>
		/// <remarks>This constructor is used when making a local copy of a flow ramp procedure to run an end of step.</remarks>
		public FlowPeakHoldStep(IProcedure stepToRun)
			: base(stepToRun)
		{
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets the ID of this ramp type. This value is predefined and can not be changed by the user.
		/// </summary>
		/// <returns>A constant integer ramp type value.</returns>
		public override int RampType
		{
			// Fixed identifier for this ramp type; the constructor compares the procedure's ramp
			// type against it, so changing it breaks loading of existing procedures.
			get { return 7; }
		}

		/// <summary>
		/// Gets the duration of this step.
		/// </summary>
		/// <returns>The maximum time this ramp can last.</returns>
		public override double MaxTime
		{
			get
			{
				// A peak hold never ends early by design, so its maximum time is simply the
				// configured duration.
				return GetActualDuration();
			}
		}

		/// <summary>
		/// Gets the sweep direction of this ramp.
		/// </summary>
		/// <returns>An integer value that specifies the sweep direction of this ramp.</returns>
		public override int RampMode
		{
			// A hold has no sweep direction, so the mode is always zero.
			get { return 0; }
		}

		/// <summary>
		/// Specifies whether fast sampling should be used.
		/// </summary>
		protected bool IsFastSampling
		{
			get
			{
				return GetBoolParameter(ARScalarIds.ARProcedureFastSampling);
			}
		}

		/// <summary>
		/// Determine if rate fast sampling should be used.
		/// </summary>
		protected bool IsRateFastSampling
		{
			get
			{
				// Fast sampling only takes the block-read path when controlling rate or velocity;
				// under stress control the fast sampling flag alone changes nothing here.
				return (!ControllingStress && IsFastSampling);
			}
		}

		/// <summary>
		/// Determines whether the step inherits its initial value.
		/// </summary>
		protected bool DoInheritValue
		{
			get
			{
				return GetBoolParameter(RheologyScalarIds.ProcedureInheritRate);
			}
		}

		/// <summary>
		/// Indicates if the step created last data point text
		/// </summary>
		protected override bool AllowLastPointText
		{
			get
			{
				// Fast sampled points come in blocks, so no per-point text is produced for them.
				return !IsFastSampling;
			}
		}

		/// <summary>
		/// Gets or sets the required velocity for rate fast sampling
		/// </summary>
		private double RequiredVelocity
		{
			// Captured once in InitializeParametersForRun from ActualStartValue and returned by
			// GetRequiredVelocity for the whole fast sampled step.
			get;
			set;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Copies a procedure and overwrite FlowStep specific parameters with FlowStep default values.
		/// </summary>
		/// <param name="procedure">The procedure that will be initialized.</param>
		/// <param name="instrument">The AR instrument.</param>
		public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
		{
			// Temperature scalars go in first, then this step's own scalars in array order, before
			// the base class applies its defaults to them.
			AddTemperatureScalars(procedure);
			foreach (Guid scalarId in ScalarIds)
			{
				InstrumentARLib.CommonStep.ProcedureStep.AddScalar(procedure, scalarId);
			}
			base.InitializeParameters(procedure, instrument);
		}

		/// <summary>
		/// Calculates the actual number of points that will be generated by the step based upon the duration and
		/// sample time.
		/// </summary>
		/// <param name="fullDecades">Ignored by this method,</param>
		/// <returns>The calculated point count..</returns>
		public override int GetActualPointCount(FullDecade fullDecades)
		{
			// The point count depends only on duration and sampling, so fullDecades plays no part.
			return GetActualPointCountSampling(GetActualDuration());
		}

		/// <summary>
		/// Gets the actual duration.
		/// </summary>
		/// <returns>The duration.</returns>
		public override double GetActualDuration()
		{
			return Duration;
		}

		/// <summary>
		/// Verifies the current accessory is applicable to FlowPeakHoldStep.
		/// </summary>
		/// <param name="accessoryType">The type of the accessory.</param>
		/// <returns>True if the accessoryType is applicable; otherwise false.</returns>
		public override bool AllowsAccessoryData(ArAccessoryType accessoryType)
		{
			if (accessoryType == ArAccessoryType.Dielectric)
			{
				// Dielectric data is refused only when rate fast sampling is on; in every other
				// case the base rule decides.
				return (!IsRateFastSampling);
			}

			return base.AllowsAccessoryData(accessoryType);
		}

		/// <summary>
		/// Gets the starting value used when doing a step/repeat.
		/// </summary>
		/// <returns>The starting value for a step repeat.</returns>
		public override double GetStepRepeatInitialValue()
		{
			double initialValue = double.NaN;

			Guid variableId = StepRepeatVariableId;
			if (variableId != Guid.Empty && ContainsScalar(variableId))
			{
				bool useNormalInitialValue = true;
				if (DoInheritValue)
				{
					// Only when the repeat variable is the very quantity being held, under the
					// matching stress or rate mode, is the start value inherited rather than
					// entered.
					if ((variableId == RheologyScalarIds.ProcedureTorque && ControllingStress && Controlling == ControlledFlowVariable.Torque)
						|| (variableId == RheologyScalarIds.ProcedureStress && ControllingStress && Controlling == ControlledFlowVariable.Stress)
						|| (variableId == RheologyScalarIds.ProcedureAngularVelocity && !ControllingStress && Controlling == ControlledFlowVariable.Velocity)
						|| (variableId == RheologyScalarIds.ProcedureShearRate && !ControllingStress && Controlling == ControlledFlowVariable.Rate))
					{
						// Start value isn't valid because it is inherited
						initialValue = StartValueEnteredUnits;
						// The inherited value already lives in StartValueEnteredUnits, so the base
						// value, which would reflect the entered parameter, must not overwrite it.
						useNormalInitialValue = false;
					}
				}

				if (useNormalInitialValue)
				{
					initialValue = base.GetStepRepeatInitialValue();
				}
			}

			return initialValue;
		}
		#endregion

		#region Non-Public Methods
		/// <summary>
		/// Does initialization specific to the step that is performed before the base step
		/// performs RequestInitialize.
		/// </summary>
		/// <returns>The result of the initialization.</returns>
		protected override CalroVex.InstrumentARComms.ActualCommsError InitializeParametersForRun()
		{
			CalroVex.InstrumentARComms.ActualCommsError commsError = base.InitializeParametersForRun();
			// The step ends purely on elapsed time.
			TerminateOnMaxTime = true;

			// Get and set inherited values
			if (DoInheritValue)
            {
				// Inheriting must happen before RequiredVelocity is captured below, otherwise the
				// fast sampled velocity would be the entered value rather than the inherited one.
				InitializeInheritedValues();
			}

			if (IsRateFastSampling)
			{
				RequiredVelocity = ActualStartValue;
			}

			return commsError;
		}

		/// <summary>
		/// Initializes the status display, time left status bar.
		/// </summary>
		protected override void InitializeStatusDisplay()
		{
			InitializeTimeLeftDisplay();
		}

		/// <summary>
		/// Sends initial values and configuration to the instrument.
		/// </summary>
		/// <returns>The success/fail result of the comms operation.</returns>
		protected override CommsErrorLib.ActualCommsError SendInitialValues()
		{
			CommsErrorLib.ActualCommsError commsError = base.SendInitialValues();
			if (CheckContinue(commsError))
			{
				if (IsRateFastSampling)
				{
					// In rate fast sampling the data layout and the SAMPLE request are sent now,
					// before the ramp starts, so block data is flowing when control begins.
					commsError = SendDataConfigure(DataConfigureSettings.PtAll);
					if (CheckContinue(commsError))
					{
						string sampleCommand = ProcedureStepLib.PtBlockDataReader.MakeSampleCommand(SampleCommand, DoZeroDisplacement);
						CommsErrorLib.CommsRequest request = new CommsErrorLib.CommsRequest(sampleCommand, CommsErrorLib.CommsRequestFlags.NotReady, Instrument, 1);

						commsError = request.Request();
						// The gap is read right after the sample request so it is available to the
						// step interface for gap values.
						ReadAndStoreGap();
					}
				}
				else
				{
					if (CheckContinue(commsError))
					{
						DataConfigureSettings configureSettings = DataConfigureSettings.PtAll;
						// Each requested diagnostic signal adds its matching data field; with none
						// set, only the standard PT set is requested.
						if ((DiagnosticSignals & DiagnosticSignals.UppHeatSinkTemperature) != 0)
						{
							configureSettings |= DataConfigureSettings.GTUppHeatSinkTemperature;
						}
						if ((DiagnosticSignals & DiagnosticSignals.LppHeatSinkTemperature) != 0)
						{
							configureSettings |= DataConfigureSettings.GTLppHeatSinkTemperature;
						}
						if ((DiagnosticSignals & DiagnosticSignals.CirculatorSetTemperature) != 0)
						{
							configureSettings |= DataConfigureSettings.GTCirculatorSetTemperature;
						}
						if ((DiagnosticSignals & DiagnosticSignals.CirculatorTemperature) != 0)
						{
							configureSettings |= DataConfigureSettings.GTCirculatorTemperature;
						}
						commsError = SendDataConfigure(configureSettings);
					}
				}
			}

			return commsError;
		}

		/// <summary>
		/// Override to set motor mode before sending control mode information.
		/// </summary>
		/// <returns>NoError upon success, otherwise a comms error.</returns>
		protected override CommsErrorLib.ActualCommsError SendControlledVariable()
		{
			if (ControlledVariable != null)
			{
				if (ControllingStress)
				{
					return ControlledVariable.SendInitialValues();
				}
				else
				{
					// The motor mode is sent here, so the rate variable is told not to send it
					// again when its own values go out.
					FlowRateControlledVariable controlledVariable = ControlledVariable as FlowRateControlledVariable;
					if (controlledVariable != null)
					{
						controlledVariable.MotorModeAlreadySent = true;
					}

					return SendMotorMode();
				}
			}
			else
			{
				return CommsErrorLib.ActualCommsError.NoError;
			}
		}

		protected override CommsErrorLib.ActualCommsError StartRamp()
		{
			if (ControlledVariable != null)
			{
				// In fast sampling the ramp is not started; sending the set value itself begins
				// the hold, and its send time becomes the step start.
				if (!IsRateFastSampling)
				{
					return ControlledVariable.StartRamp();
				}
				else
				{
					return ControlledVariable.SendInitialValues();
				}
			}
			else
			{
				return CommsErrorLib.ActualCommsError.NoError;
			}
		}

		/// <summary>
		/// Collects the data.
		/// </summary>
		protected override CalroVex.InstrumentARComms.ActualCommsError CollectData()
		{
			// Set before either path so later logic knows collection has begun even if reading
			// fails at once.
			DataCollectionStarted = true;
			if (IsRateFastSampling)
			{
				return CollectFastSamplingData();
			}
			else
			{
				return CollectData(new TimedFlowPoint(this, DataConfigureSettings.PtAll));
			}
		}

		/// <summary>
		/// Collects fast sampling data.
		/// </summary>
		/// <returns>The success/fail result of the comms operation.</returns>
		protected CommsErrorLib.ActualCommsError CollectFastSamplingData()
		{
			if (ControlledVariable != null)
			{
				// Step time is measured from when the set value was sent, not from when reading
				// starts, so the duration matches the actual hold.
				StoreStartTime(ControlledVariable.TimeSetValueSent);
				_dataReader = new ProcedureStepLib.PtBlockDataReader(this, DataConfigureSettings.PtAll);
				InitializeStatusDisplay();
				_dataReader.Start();
				CommsErrorLib.ActualCommsError commsError = ReadDataForStep();
				// The reader is stopped even after an abort or error, because ReadDataForStep
				// returns rather than throws on those.
				_dataReader.Stop();

				// Copy termination reason to last zone.
				CopyTerminationReasonToLastZone(DetermineTerminationReason(commsError));
				return commsError;
			}
			else
			{
				return CommsErrorLib.ActualCommsError.NoError;
			}
		}

		/// <summary>
		/// Gets data from the instrument and stores them.  This includes intermediate data.
		/// </summary>
		/// <returns>The results of the operation.</returns>
		protected CommsErrorLib.ActualCommsError ReadDataForStep()
		{
			CommsErrorLib.ActualCommsError commsError = CommsErrorLib.ActualCommsError.NoError;

			if (_dataReader != null)
			{
				WaitHandle[] waitHandles = { _dataReader.DataAvailableEvent, _dataReader.EndDataCollectionEvent, Instrument.UserAbortEvent };
				StepTime stepTime = new StepTime(Duration, StepStartTime);
				while (!RequireAbortStep)
				{
					// WaitAny takes whole milliseconds; the cast truncates, so under one
					// millisecond left counts as time elapsed.
					int timeout = (int)stepTime.TimeLeft;	//NOTE: Must be an integer.
					if (timeout > 0)
					{
						// Index 0 is new data, 1 is end of collection, 2 is user abort, following
						// the array order above.
						int indexOfEventThatOccurred = WaitHandle.WaitAny(waitHandles, timeout, false);
						if (indexOfEventThatOccurred == WaitHandle.WaitTimeout)
						{
							//We simply did not receive any data, continue checking for comms status and abort.
						}
						else if (indexOfEventThatOccurred == 0)
						{
							//We have some data to become read before checking the stopping criteria.
							if (_dataReader.Count > 0)
							{
								StoreAllData();
								if (HasStepEnded)
								{
									break;
								}
							}
						}
						else
						{
							//User abort or error.
							if (RequireAbortStep)
							{
								commsError = CommsErrorLib.ActualCommsError.UserAbort;
							}
							break;
						}
					}
					else
					{
						if (!_dataSynchronized)
						{
							// If time ran out before any valid data after the not-ready records,
							// keep reading until synchronized so the step does not end without
							// stored points.
							commsError = ReadDataUntilSynchronized();
						}
						//Time has elapsed.
						break;
					}
				}

				// A reader error is reported only if no abort or comms error has already been
				// recorded.
				if (CheckContinue(commsError))
				{
					//Check for background data reader errors.
					commsError = _dataReader.RequestError;
				}
			}

			return commsError;
		}

		/// <summary>
		/// Stores Fast sampling point data (Torque, angular velocity, Normal force, Displacement ,Gap) and point information
		/// (rep count, requested and actual time and temperature) in MainZone. It also checks for step end abort or error fast sampling data.
		/// </summary>
		protected void StoreAllData()
		{
			ResultsMatrix resultsMatrix = Results;
			// Drains every queued record within one transaction on the results matrix.
			if ((resultsMatrix != null) && (_dataReader != null && _dataReader.Count > 0))
			{
				// We might get multiple data points that are not ready just before the final point.
				using (Transaction.On(resultsMatrix))
				{
					while (_dataReader.Count > 0)
					{
						ProcedureStepLib.PtData dataRecord = _dataReader.GetData();
						if (dataRecord.NotReady)
						{
							// A not-ready record after at least one stored point marks data as
							// synchronized; not-ready records before the first point are setup
							// noise and are skipped.
							if (resultsMatrix.PointCount > 0)
							{
								_dataSynchronized = true;
							}
						}
						else
						{
							FlowPtDataWrapper flowRecord = new FlowPtDataWrapper(dataRecord);
							StoreData(flowRecord);
							_dataSynchronized = true;
							if (CheckStepEnded(TerminationValue.FromMatrix, StepTerminationTypes.All))
							{
								// Remaining queued records are left unread once the step's end
								// conditions are met.
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the velocity to use for rate ramp.
		/// </summary>
		/// <returns>The required velocity.</returns>
		protected override double GetRequiredVelocity()
		{
			if (IsRateFastSampling)
			{
				return RequiredVelocity;
			}

			return base.GetRequiredVelocity();
		}

		/// <summary>
		/// Initializes and validates the stress start and end values.
		/// </summary>
		/// <returns>The results of the initialization.</returns>
		protected override CalroVex.InstrumentARComms.ActualCommsError InitializeStressStartAndEndValues()
		{
			CalroVex.InstrumentARComms.ActualCommsError commsError = base.InitializeStressStartAndEndValues();
			// A hold has equal start and end values; the base may derive a different end value, so
			// it is overwritten after the base call.
			ActualEndValue = ActualStartValue;
			return commsError;
		}

		/// <summary>
		/// Initializes and validates the rate start and end values.
		/// </summary>
		/// <returns>The results of the initialization.</returns>
		protected override CalroVex.InstrumentARComms.ActualCommsError InitializeRateStartAndEndValues()
		{
			CalroVex.InstrumentARComms.ActualCommsError commsError = base.InitializeRateStartAndEndValues();
			ActualEndValue = ActualStartValue;
			return commsError;
		}
		#endregion

		#region Virtual Methods (Protected)
		/// <summary>
		/// Dispose objects owned by this object.
		/// </summary>
		/// <param name="disposing">True when user calls Dispose, false when called from finalizer.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// get rid of managed resources
				if (_dataReader != null)
				{
					// The reader is only created for fast sampling, so it may be null here.
					_dataReader.Dispose();
					_dataReader = null;
				}
			}

			// call super
			base.Dispose(disposing);
		}
		#endregion

		#region Non-Virtual Methods (Private)
		/// <summary>
		/// Initializes the derived parameters.
		/// </summary>
		/// <param name="procedure">The procedure.</param>
		/// <param name="instrument">The instrument.</param>
		protected override void InitializeDerivedParameters(IProcedure procedure, ArInstrument instrument)
		{
			base.InitializeDerivedParameters(procedure, instrument);
			// Having read the scalars, set current internal state based on them
			FlowStepScalarHandler handler = new FlowStepScalarHandler(instrument.ProcedureScalarHandler);
			// Fire updates that correspond to setting each value, so the internal state is updated:
			handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureFastSampling, 0);
		}

		/// <summary>
		/// Performs the requested end of step: inherit, park or return.
		/// </summary>
		/// <returns>The result of the end of step.</returns>
		protected override CommsErrorLib.ActualCommsError PerformEndOfStep()
		{
			return PerformEndOfStepFromParameter();
		}

		/// <summary>
		/// Initializes the inherited values.
		/// </summary>
		private void InitializeInheritedValues()
		{
			//This is called from InitializeParametersForRun, which is before the first zone is run - after all repeats are initialized.
			//  The base step handles repeats, so we only need this here to handle inherited repeats and the first repeat of inherited steps.
			InheritFromLastStepOrRepeat();
		}

		/// <summary>
		/// Obtains the start and end values from the previous step or repeat if inheriting.
		/// </summary>
		/// <param name="zone">The previous zone.</param>
		protected override void GetInheritedValues(IResultsZone zone)
        {
			int lastPointNumber = zone.Matrix.PointCount - 1;
			// An empty previous zone leaves the start value untouched.
			if (lastPointNumber >= 0)
            {
				if (DoInheritValue)
				{
					// Later repeats take their values from the base repeat handling, so only the
					// first repeat inherits here.
					if (IsFirstRepeat)
					{
						if (ControllingStress)
						{
							// Stress control always inherits torque, then converts to stress with
							// the current gap if stress is what is entered.
							ActualStartValue = zone.Matrix.GetDouble(VariableConstants.Torque, lastPointNumber);
							if (Controlling == ControlledFlowVariable.Torque)
							{
								StartValueEnteredUnits = ActualStartValue;
							}
							else
							{
								CommsErrorLib.CommsReply<GapValue> reply = ReadGap();
								CommsErrorLib.ActualCommsError commsError = reply.CommsError;
								// If the gap read fails, StartValueEnteredUnits keeps its previous
								// value while ActualStartValue is already inherited.
								if (CheckContinue(commsError))
								{
									GapValue gapValue = reply.Value;
									StartValueEnteredUnits = Instrument.TorqueToStress(ActualStartValue, gapValue);
								}
							}
							Trace.WriteLine("Inherited start torque " + ActualStartValue + " in entered units " + StartValueEnteredUnits);
						}
						else
						{
							ActualStartValue = zone.Matrix.GetDouble(VariableConstants.Velocity, lastPointNumber);
							if (Controlling == ControlledFlowVariable.Velocity)
							{
								StartValueEnteredUnits = ActualStartValue;
							}
							else
							{
								StartValueEnteredUnits = Instrument.VelocityToShearRate(ActualStartValue);
							}
							Trace.WriteLine("Inherited start velocity " + ActualStartValue + " in entered units " + StartValueEnteredUnits);
						}
						// A hold keeps one value, so the end value follows the inherited start.
						ActualEndValue = ActualStartValue;
					}
				}
			}
		}

		/// <summary>
		/// Reads data until we have synchronized torque and velocity
		/// </summary>
		/// <returns>The result of the operation.</returns>
		private CalroVex.InstrumentARComms.ActualCommsError ReadDataUntilSynchronized()
        {
			CalroVex.InstrumentARComms.ActualCommsError commsError = CalroVex.InstrumentARComms.ActualCommsError.NoError;

			if (_dataReader != null)
			{
				WaitHandle[] waitHandles = { _dataReader.DataAvailableEvent, _dataReader.EndDataCollectionEvent, Instrument.UserAbortEvent };
				while (!RequireAbortStep && !_dataSynchronized)
				{
					// Waits without timeout; only data, end of collection or user abort can end
					// the wait.
					int eventIndex = WaitHandle.WaitAny(waitHandles);
					if (eventIndex == 0)    // By inspection, WaitHandle.WaitAny() returns 0 for the first item in "waitHandles"
					{
						//We have some data to become read before checking the stopping criteria.
						if (_dataReader.Count > 0)
						{
							StoreAllData();
						}
					}
					else
					{
						//User abort or error.
						if (RequireAbortStep)
						{
							commsError = CalroVex.InstrumentARComms.ActualCommsError.UserAbort;
						}
						break;
					}
				}
			}

			return commsError;
        }
		#endregion
	}
}
