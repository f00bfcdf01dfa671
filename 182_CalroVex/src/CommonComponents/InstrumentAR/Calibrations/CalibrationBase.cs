/*
 * Provides the shared lifecycle for instrument calibrations: derived classes supply scalar
 * definitions and PerformCalibration, while this base runs the work on a background thread, drives
 * a CalibratingState machine and raises CalibrationStateChanged on each change. Initial data is
 * read on its own thread, and a TaskCompletionSource marks that read as done so a run can wait for
 * it first. Completion goes through OnCalibrationCompleted, which can pass through a transient
 * state while CalibrationComplete talks to the instrument, then settles on the final state.
 * Cancellation works through the instrument's UserAborted flag, which RequireAbort reads and
 * writes and the running calibration must notice. Scalar values live in a ScalarPool that is saved
 * to and loaded from user settings, and is disposed here only when this object created it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CalroVex.Common.General;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	public abstract class CalibrationBase : ICalibrationBase, IActivityHandler, IHasScalars, IDisposable
	{
		/// <summary>
		/// Lets ShowErrorThreadSafe queue itself back onto the UI thread with the same title and
		/// error.
		/// </summary>
		private delegate void ShowErrorDelegate(string title, ActualCommsError failReason);

		/// <summary>
		/// Shared by all subclasses; each new instance takes the current value as ThisObjectIndex
		/// and then increments it, so the first instance gets 0.
		/// </summary>
		protected static int ObjectCount = 0;

		/// <summary>
		/// Chains to the other constructor, which sets _ownsScalarPool to false, so the true
		/// assignment here must come after the chain; Dispose then disposes the pool this
		/// constructor created.
		/// </summary>
		protected CalibrationBase(IInstrumentAr instrument)
			: this(instrument, new ScalarPool())
		{
			this._ownsScalarPool = true;
		}

		/// <summary>
		/// With a supplied pool the caller keeps ownership, so Dispose only unsubscribes from it.
		/// InstrumentLocal is null when the instrument is not an ArInstrument, and many members
		/// below dereference it.
		/// </summary>
		protected CalibrationBase(IInstrumentAr instrument, ScalarPool scalarPool)
		{
			this.ThisObjectIndex = CalibrationBase.ObjectCount++;        // to allow understanding in debugger
			this.Instrument = instrument;
			this.InstrumentLocal = this.Instrument as ArInstrument;
			this._scalarPool = scalarPool;
			this._ownsScalarPool = false;
			// Created once per instance, so initial-read completion is one-shot for the object's
			// lifetime.
			this._isInitialDataReadCompleteTaskCompletionSource = new TaskCompletionSource<EmptyType>();
		}

		public event EventHandler<CalibrationStateChangedEventArgs> CalibrationStateChanged;
		public event EventHandler<ActivityStateChangedEventArgs> ActivityStateChanged;

		public abstract string CalibrationSettingsKey { get; }
		public abstract CalibrationRequiredState CalibrationRequiredState { get; }
		protected abstract string CalibrationName { get; }

		public int ThisObjectIndex { get; private set; }

		public ScalarPool ScalarPool
		{
			get
			{
				return this._scalarPool;
			}
		}

		public bool IsInitialDataReadComplete
		{
			// Stays true once the first ReadInitialBackground has finished, successfully or not,
			// because the source is never replaced.
			get => this._isInitialDataReadCompleteTaskCompletionSource.Task.IsCompleted;
		}

		protected IArTemperatureControlMonitor TemperatureControlMonitor
		{
			get
			{
				// Null when the instrument lacks the controllers interface or its temperature
				// control is not a monitor.
				var instrumentControllers = Instrument as IArInstrumentControllers;
				return instrumentControllers?.TemperatureControl as IArTemperatureControlMonitor;
			}
		}

		/// <summary>
		/// Guards StartMonitorTemperature and StopMonitorTemperature so the handler is attached at
		/// most once.
		/// </summary>
		private bool MonitoringTemperature { get; set; }

		public CalibratingState CalibratingState
		{
			get
			{
				return this._state;
			}
			protected set
			{
				// Assigning the current state again does nothing: no event and no instrument
				// notification.
				if (this._state != value)
				{
					bool wasSomeFormOfCalibrating = IsCalibrationActive(this._state);
					bool isAnyFormOfCalibrating = IsCalibrationActive(value);

					// The instrument is told only on entering Calibrating or on leaving the active
					// group of IsCalibrationActive. Example: Calibrating to WaitingForAccept stays
					// in the group, so no call; Completing to Idle leaves it, so
					// SetCalibrationState(false) is sent; Idle to ReadingInitialData sends
					// nothing.
					bool deviceThinksWeAreCalibrating = (wasSomeFormOfCalibrating && !isAnyFormOfCalibrating) || value == CalibratingState.Calibrating;
					// Child handlers, such as the zero-gap handler, leave instrument notification
					// to the calibration that owns them.
					bool isParentHandler = !this.ChildHandler;

					CalibratingState oldState = this._state;
					this._state = value;  // do before fire event so things that check are correctly updated

					if (deviceThinksWeAreCalibrating && isParentHandler)
					{
						this.Instrument.SetCalibrationState(IsCalibrating, this);
					}

					if (IsCalibrating)
					{
						// Entering Calibrating clears any leftover abort request on the
						// instrument-wide flag.
						this.InstrumentLocal.UserAborted = false;
					}

					// The event carries the old state; the new state is read from _state, already
					// updated above.
					OnCalibrationStateChanged(oldState);
				}
			}			
		}

		public bool IsIdle
		{
			get
			{
				// A user abort counts as idle, so the calibration can be started again.
				return (this.CalibratingState == CalibratingState.Idle) || (this.CalibratingState == CalibratingState.UserAborted);
			}
		}
		
		public bool IsRunning
		{
			get
			{
				return this.IsCalibrating;
			}
			// Setting false moves to Idle, not to any of the completed states.
			set
			{
				this.IsCalibrating = value;
			}
		}

		// interface required methods
		public bool IsCalibrating
		{
			get
			{
				return (this._state == CalibratingState.Calibrating);
			}
			protected set
			{
				this.CalibratingState = value ? CalibratingState.Calibrating : CalibratingState.Idle;
			}
		}
		public bool IsCompletingCalibration
		{
			get
			{
				return (this._state == CalibratingState.Completing) || (this._state == CalibratingState.ReinstatingInstrument);
			}
		}
		public bool IsReadingInitialData
		{
			get
			{
				return (this._state == CalibratingState.ReadingInitialData);
			}
			protected set
			{
				this.CalibratingState = value ? CalibratingState.ReadingInitialData : CalibratingState.Idle;
			}
		}
		/// <summary>
		/// Derived calibrations may override this to disallow cancelling.
		/// </summary>
		public virtual bool AllowCancel
		{
			get
			{
				return true;		// basic calibrations
			}
		}
		public bool IsCompletedSuccessfully
		{
			get
			{
				return (this._state == CalibratingState.Completed);
			}
		}
		public bool IsWaitingForAccept
		{
			get
			{
				return (this._state == CalibratingState.WaitingForAccept);
			}
		}
		public bool IsAborted
		{
			get
			{
				return (this._state == CalibratingState.UserAborted);
			}
		}
		public bool IsFailed
		{
			get
			{
				return (this._state == CalibratingState.Failed);
			}
		}
		public bool IsCompleted
		{
			get
			{
				// Only the three end outcomes; Completing and ReinstatingInstrument are not
				// counted as completed.
				return (this.IsCompletedSuccessfully || this.IsFailed || this.IsAborted);
			}
		}

		public bool IsWaitingForMsgAck { get; set; }
		public IInstrumentAr Instrument { get; set; }

		public ActualCommsError FailReason
		{
			get
			{
				return this._failReason;
			}
			protected set
			{
				this._failReason = value;
			}
		}

		/// <summary>
		/// Backed by the instrument's UserAborted flag rather than by this object, so every
		/// calibration on the same ArInstrument sees the same request.
		/// </summary>
		public virtual bool RequireAbort
		{
			get
			{
				return this.InstrumentLocal.UserAborted;
			}
			protected set
			{
				this.InstrumentLocal.UserAborted = value;
			}
		}
		public DateTime TimeStarted
		{
			get
			{
				return this._timeStarted;
			}
			protected set
			{
				this._timeStarted = value;
			}
		}

		/// <summary>
		/// By default simply exposes LocalCalibrationTime.
		/// </summary>
		public virtual int CalibrationTime
		{
			get
			{
				return this.LocalCalibrationTime;
			}
			protected set
			{
				this.LocalCalibrationTime = value;
			}
		}
		/// <summary>
		/// True for handlers owned by another calibration; it changes both the state setter and the
		/// completion path in OnCalibrationCompleted.
		/// </summary>
		public bool ChildHandler { get; set; }

		internal ArInstrument InstrumentLocal { get; private set; }

		protected IArGeometryManager GeometryManager
		{
			get
			{
				// Null when the instrument's geometry manager is not an ArGeometryManager.
				return this.InstrumentLocal.GeometryManager as ArGeometryManager;
			}
		}

		public virtual string BeforeCalibrationText
		{
			get
			{
				return string.Empty;
			}
		}

		public IZeroGapHandler ZeroGapHandler => _zeroGapHandler;

		public int WhatToDisplay { get; protected set; }

		public bool CalibrationStarted { get; set; } // some calibrations may use this during initialization

		protected int LocalCalibrationTime { get; set; }

		protected Thread RunningThread { get; private set; }

		protected bool ShouldSendNewValuesToInstrument
		{
			get
			{
				// False once aborted, failed or restoring the instrument, so derived code can stop
				// pushing edited values in those states.
				return (this.CalibratingState != CalibratingState.UserAborted) && (this.CalibratingState != CalibratingState.Failed) && (this.CalibratingState != CalibratingState.ReinstatingInstrument);
			}
		}

		/// <summary>
		/// Derived classes override this to make PerformBackground wait for the initial read.
		/// </summary>
		protected virtual bool WaitInitialReadCompleteRequired => false;

		/// <summary>
		/// Builds an error whose text is formatMessage with {0} as the value formatted by the
		/// user's preferences and {1} as the current unit name. If the variable lookup yields null,
		/// it falls back to a fixed resource message with the same error code.
		/// </summary>
		public static ActualCommsError GetInvalidValueReason(double value, Guid variableId, string formatMessage, ushort errorCode)
		{
			IVariablePreferences prefs = ApplicationHelper.VariablePreferences;
			IVariableDisplay variable = ApplicationHelper.VariablesHandler.GetVariable(variableId);
			CheckParameter.ForNull(variable, "variable");
			if (variable != null)
			{
				string formattedValue = variable.Format(value, prefs, null, false, 0, false);
				string units = variable.GetCurrentUnits(prefs, null);		//original code did not pass overrides
				string reason = string.Format(CultureInfo.CurrentCulture, formatMessage, formattedValue, units);
				return new ActualCommsError(errorCode, reason, string.Empty);
			}
			else
			{
				return new ActualCommsError(errorCode, ExceptionResources.BearingFrictionCalibrationHandler_GetInvalidFrictionValueReason_Cannot_get_variable, string.Empty);
			}
		}

		/// <summary>
		/// Returns empty strings for both value and units when the scalar has no definition;
		/// otherwise defers to the variable-based formatter.
		/// </summary>
		public static string FormatValueAndUnitsFromScalar(double value, Guid scalarId, out string units)
		{
			string fullValue = string.Empty;
			units = string.Empty;
			ScalarDefinition scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(scalarId);
			if (scalarDefinition != null)
			{
				fullValue = FormatValueAndUnitsFromVariable(value, scalarDefinition.VariableId, out units);
			}
			return fullValue;
		}

		/// <summary>
		/// Value and units both stay empty when the variable cannot be found.
		/// </summary>
		public static string FormatValueAndUnitsFromVariable(double value, Guid variableId, out string units)
		{
			string fullValue = string.Empty;
			units = string.Empty;
			IVariableDisplay variable = ApplicationHelper.VariablesHandler.GetVariable(variableId);
			if (variable != null)
			{
				IVariablePreferences prefs = ApplicationHelper.VariablePreferences;
				units = variable.GetCurrentUnits(prefs, null);		//original code did not pass overrides
				fullValue = variable.Format(value, prefs, null, false, 0, false);
			}
			return fullValue;
		}

		public virtual void Initialize()
		{
		}

		public virtual void Reset()
		{
			// Both resets run inside one scalar transaction on the pool.
			using (Transaction scalarTransaction = Transaction.On(this.ScalarPool))
			{
				// values mostly are the same as the defaults but user can modify so go back to defaults
				ResetScalars(DoubleScalarDefinitions);
				ResetScalars(IntScalarDefinitions);
			}
		}

		/// <summary>
		/// Returns at once; callers wait with WaitForInitialReadToCompleteAsync or check
		/// IsInitialDataReadComplete.
		/// </summary>
		public void ReadInitial()
		{
			Thread myThread = new Thread(ReadInitialBackground) { Name = $"AR calibration initial{this.CalibrationName}" };
			myThread.Start();
		}

		public ValueTask WaitForInitialReadToCompleteAsync()
		{
			// Completes when the initial read finishes and never faults, since only TrySetResult
			// is called on the source.
			return new ValueTask(_isInitialDataReadCompleteTaskCompletionSource.Task);
		}

		/// <summary>
		/// State is reset on the calling thread first, so FailReason and the abort flag are clear
		/// before any work starts. On a thread named AsphaltCalibrate the calibration runs inline
		/// and Perform blocks until it ends; otherwise it runs on a new thread held in
		/// RunningThread so AbortRunningThread can join it.
		/// </summary>
		public virtual void Perform()
		{
			this.InitializeForPerform();

			string name = Thread.CurrentThread.Name;
			if (name != null && name.Equals("AsphaltCalibrate"))
			{
				this.PerformBackground();
			}
			else
			{
				RunningThread = new Thread(PerformBackground) { Name = $"AR calibration {this.CalibrationName}" };
				RunningThread.Start();
			}
		}

		/// <summary>
		/// By default defers to CancelCalibration.
		/// </summary>
		public virtual void Cancel()
		{
			this.CancelCalibration();
		}

		public virtual void Accept()
		{
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// True only when the error carries no failure.
		/// </summary>
		protected static bool CheckContinue(ActualCommsError failReason)
		{
			return failReason.IsNoError;
		}

		// NOTE NOTE Be careful using this as it assumes a failure in order to prevent clearing of an error condition
		protected static ActualCommsError UpdateFailReason(ActualCommsError newFailReason, ActualCommsError currentFailReason)
		{
			// Example: if the unlock fails and the later initialize succeeds, the unlock error is
			// kept; if the initialize fails, its error replaces the earlier one.
			return newFailReason.IsActualCommsError ? newFailReason : currentFailReason;
		}

		protected void PerformBackground()
		{
			try
			{
				// Waits at most about three seconds, then runs whether or not the initial read has
				// finished.
				WaitInitialReadComplete();
				this.InstrumentLocal.UserAborted = false;
				this._timeStarted = DateTime.UtcNow;
				PerformCalibration();
			}
			catch (Exception e)
			{
				// Any exception is reported with code 35210; if the state is still Calibrating,
				// the run is ended with that error, which, unless an abort is pending, passes
				// through ReinstatingInstrument to Failed.
				string title = string.Format(Resources.CalibrationFailedException, this.CalibrationName);
				MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, (ushort) 35210, title, e, true);
				if (IsCalibrating)
				{
					this.OnCalibrationCompleted(new ActualCommsError((ushort) 35210, title, string.Empty), CalibratingState.Idle);
				}
			}
			finally
			{
				// Cleared so AbortRunningThread treats the calibration as no longer running.
				RunningThread = null;
			}
		}

		private void WaitInitialReadComplete()
		{
			if (this.WaitInitialReadCompleteRequired)
			{
				try
				{
					// Sleeps in 500 ms steps, at most six times for the 3000 ms limit, and leaves
					// early once the read completes; any exception during the wait is ignored.
					const int timeout = 3000;
					const int increment = 500;
					var totalWaitTime = 0;

					while (!IsInitialDataReadComplete && totalWaitTime < timeout)
					{
						Thread.Sleep(increment);
						totalWaitTime += increment;
					}

				}
				catch
				{
					
				}
			}
		}

		protected void ReadInitialBackground()
		{
			try
			{
				// After Dispose the read is skipped, but the finally block still completes the
				// source so waiters are released.
				if (!this._alreadyDisposed)
				{
					this._timeStarted = DateTime.UtcNow;
					this.ReadInitialData();
				}
			}
			catch (Exception e)
			{
				string title = string.Format(Resources.CalibrationInitialFailedException, this.CalibrationName);
				MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, (ushort) 35209, title, e, true);
			}
			finally
			{
				// indicate read initial is complete so any events waiting on the thread being completed know
				_isInitialDataReadCompleteTaskCompletionSource.TrySetResult(default(EmptyType));
			}
		}

		/// <summary>
		/// Runs the instrument-side wrap-up and reports any error. A failure while
		/// FinalCalibratingState is Failed goes only to the notification log, except code 33110;
		/// any other failure, unless the user aborted, shows a message box through
		/// ShowErrorThreadSafe.
		/// </summary>
		protected void CalibrationCompleteBackground()
		{
			try
			{
				CheckParameter.ForNull(this.InstrumentLocal);
				this.InstrumentLocal.UserAborted = false;
				this._timeStarted = DateTime.UtcNow;
				ActualCommsError failReason = this.CalibrationComplete();

				if (!failReason.IsNoError)
				{
					string title = string.Format(Resources.CalibrationFailedException, this.CalibrationName);
					if (this.FinalCalibratingState == CalibratingState.Failed)			// internal failure
					{
						if (failReason.ErrorCode != 33110)
						{
							// NOTE NOTE the errorCode is the ErrorState in this case....beware when using the ErrorCode
							MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, failReason.ErrorCode, 
								title + "\n" + failReason.DisplayText, null);
						}
					}
					else if (this.CalibratingState != CalibratingState.UserAborted && !failReason.IsUserAborted)		// failure but not instrument failure
					{
						this.ShowErrorThreadSafe(title, failReason); // can be before calibration...handled in derrived calibrations
					}
				}
			}
			catch (Exception e)
			{
				string title = string.Format(Resources.CalibrationCompleteFailedException, this.CalibrationName);
				MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, (ushort) 35211, title, e, true);
			}
		}

		/// <summary>
		/// Derived calibrations override this to add their own wrap-up; the base only refreshes the
		/// instrument's control data.
		/// </summary>
		protected virtual ActualCommsError CalibrationComplete()
		{
			return this.InstrumentLocal.ForceControlObjectUpdate(true);		// just makes sure data we have is accurate...
		}

		/// <summary>
		/// Must run after the scalars are added, since LoadPreviousSettings writes into them; the
		/// subscription is removed again in Dispose.
		/// </summary>
		protected void OnFinishInitializingScalars()
		{
			CheckParameter.ForNull(this._scalarPool);
			this._scalarPool.Events.OnChanged += new EventHandler<MultipleEventArgs>(this.ScalarChanged);
			this.LoadPreviousSettings();
		}

		protected virtual void ReadInitialData()
		{
		}

		/// <summary>
		/// While calibrating, only the instrument-wide abort flag is raised and the running
		/// PerformCalibration must notice it. Otherwise the calibration is ended at once with
		/// ActualCommsError.UserAbort and UserAborted as the abort end state.
		/// </summary>
		protected virtual void CancelCalibration()
		{
			if (IsCalibrating)
			{
				this.InstrumentLocal.UserAborted = true;
			}
			else
			{
				this.OnCalibrationCompleted(ActualCommsError.UserAbort, CalibratingState.UserAborted);
			}
		}

		protected virtual void OnCalibrationStarted()
		{
			// Going through the state setter notifies the instrument, since the new state is
			// Calibrating.
			this.IsCalibrating = true;
			this.CalibrationStarted = true;
			this.InstrumentLocal.OnCalibrationStarted();
		}

		protected virtual void ShowStatus(string status)
		{
			if (this.ScalarPool != null)
			{
				((SuperValue) this.ScalarPool[ScalarIds.StatusText1]).SetValue(status);
			}
		}

		/// <summary>
		/// Sends the initialize command with a 4000 timeout, then takes the instrument lock only if
		/// that succeeded; returns the first error met.
		/// </summary>
		protected ActualCommsError StartCalibration(CommsRequestFlags flags = CommsRequestFlags.None)
		{
			ActualCommsError failReason = this.InstrumentLocal.SendInstrumentInitializeCommand(flags, 4000);
			if (CalibrationBase.CheckContinue(failReason))
			{
				failReason = this.InstrumentLocal.InstrumentLock(CommsRequestFlags.Default);					// need exclusive access.... may not have been done - such as calibration from the command line
			}
			return failReason;
		}

		protected ActualCommsError EndCalibration(CommsRequestFlags flags = CommsRequestFlags.None)
		{
			// Unlocks first, then re-initializes with a 40000 timeout even if the unlock failed;
			// the unlock error is kept unless the initialize also fails.
			ActualCommsError failReason = this.InstrumentLocal.InstrumentUnlock(flags);
			failReason = CalibrationBase.UpdateFailReason(this.InstrumentLocal.SendInstrumentInitializeCommand(flags, 40000), failReason);
			return failReason;
		}

		/// <summary>
		/// Here an abort ends in UserAborted; OnCalibrationCompletedIdleForAbort below ends an
		/// abort in Idle instead.
		/// </summary>
		protected virtual void OnCalibrationCompleted(ActualCommsError localFailReason, CalibratingState newState)
		{
			this.OnCalibrationCompleted(localFailReason, newState, CalibratingState.UserAborted);
		}

		protected virtual void OnCalibrationCompletedIdleForAbort(ActualCommsError localFailReason, CalibratingState newState)
		{
			this.OnCalibrationCompleted(localFailReason, newState, CalibratingState.Idle);
		}

		private void OnCalibrationCompleted(ActualCommsError localFailReason, CalibratingState newState, CalibratingState stateIfAborted)
		{
			// state1 is held while CalibrationCompleteBackground runs and state2 is the final
			// state. Example: success with newState Idle gives Completing then Idle; a real error
			// gives ReinstatingInstrument then Failed whatever newState was; an abort clears
			// FailReason and gives ReinstatingInstrument then stateIfAborted.
			CalibratingState state1, state2;
			if (this.RequireAbort || localFailReason.IsUserAborted)
			{
				this.FailReason = ActualCommsError.NoError;
				state1 = CalibratingState.ReinstatingInstrument;
				state2 = stateIfAborted;
			}
			else
			{
				state2 = newState;
				this.FailReason = localFailReason;
				if (localFailReason.IsNoError)
				{
					state1 = newState == CalibratingState.Idle ? CalibratingState.Completing : newState;
				}
				else
				{
					state1 = CalibratingState.ReinstatingInstrument;
					state2 = CalibratingState.Failed;
				}
			}
			this.OnCalibrationCompleted(state1, state2);
		}

		private void OnCalibrationCompleted(CalibratingState state1, CalibratingState state2)
		{
			// A child handler jumps straight to state2 with no wrap-up and no OnCalibrationEnded;
			// those belong to the owning calibration.
			if (!this.ChildHandler)
			{
				// For WaitingForAccept only state1 is set, with no wrap-up and no
				// OnCalibrationEnded call, so the calibration stays open.
				if (state2 != CalibratingState.WaitingForAccept)
				{
					// If the calibration never started, the wrap-up is skipped and the state goes
					// straight to state2.
					if (this.CalibrationStarted)
					{
						this.CalibratingState = state1;	// instrument will not get first state because we hop into new state immediately
						this.FinalCalibratingState = state2;
						// Off the UI thread the wrap-up runs inline; on the UI thread it runs on a
						// new thread that is joined at once, so this call still blocks until the
						// wrap-up ends.
						if (MainApp.App.InvokeRequiredForUI)
						{
							this.CalibrationCompleteBackground();
						}
						else
						{
							Thread myThread = new Thread(CalibrationCompleteBackground) { Name = $"AR calibration complete {this.CalibrationName}" };
							myThread.Start();

							myThread.Join();
						}
					}
					// Only after the wrap-up is the final state set and the instrument told the
					// calibration has ended.
					this.CalibratingState = state2;
					InstrumentLocal.OnCalibrationEnded();
				}
				else
				{
					this.CalibratingState = state1;
				}
			}
			else
			{
				this.CalibratingState = state2;
			}
		}

		/// <summary>
		/// Ends one stage of a multi-stage run without the instrument wrap-up: an abort gives
		/// UserAborted, an error gives Failed, and success returns to Calibrating.
		/// </summary>
		protected virtual void OnCalibrationStageCompleted(ActualCommsError localFailReason)
		{
			if (this.RequireAbort || localFailReason.IsUserAborted)
			{
				this.FailReason = ActualCommsError.NoError;
				this.CalibratingState = CalibratingState.UserAborted;
			}
			else
			{
				this.FailReason = localFailReason;
				if (localFailReason.IsNoError)
				{
					if (this.CalibratingState != CalibratingState.Calibrating)	// go back to calibrating - which may require a step being active instead of active because of a prompt, etc.
					{
						this.CalibratingState = CalibratingState.Calibrating;
					}
					else
					{
						// to force through state changed back to calibrating.... so instrument knows it is in the calibrating state
						this.OnCalibrationStateChanged(this.CalibratingState);
					}
				}
				else
				{
					this.CalibratingState = CalibratingState.Failed;
				}
			}
		}

		protected void AddScalars(CalibrationScalarDefinition[] definitions)
		{
			CheckParameter.ForNull(this._scalarPool);
			if (definitions != null)
			{
				foreach (CalibrationScalarDefinition definition in definitions)
				{
					this._scalarPool.MainBucket.Add(definition.ScalarId);
				}
			}
		}

		// if adding a new scalar but we want to keep current location so we don't overwrite the value it has
		protected void AddScalarsIfNeeded(CalibrationScalarDefinition[] definitions)
		{
			CheckParameter.ForNull(this._scalarPool);
			if (definitions != null)
			{
				ScalarBucket bucket = this._scalarPool.MainBucket;
				foreach (CalibrationScalarDefinition definition in definitions)
				{
					bucket.AddIfMissing(definition.ScalarId);
				}
			}
		}

		protected void AddScalar(Guid scalarId)
		{
			CheckParameter.ForNull(this._scalarPool);
			this._scalarPool.MainBucket.Add(scalarId);
		}

		// if adding a new scalar but we want to keep current location so we don't overwrite the value it has
		protected void AddScalarIfNeeded(Guid scalarId)
		{
			CheckParameter.ForNull(this._scalarPool);
			this._scalarPool.MainBucket.AddIfMissing(scalarId);
		}

		protected void AddScalar(Guid scalarId, double value)
		{
			CheckParameter.ForNull(this._scalarPool);
			this._scalarPool.MainBucket.Add(scalarId);
			this._scalarPool[scalarId].SetValue(value);
		}

		protected void AddScalar(Guid scalarId, int value)
		{
			CheckParameter.ForNull(this._scalarPool);
			this._scalarPool.MainBucket.Add(scalarId);
			this._scalarPool[scalarId].SetValue(value);
		}

		// if adding a new scalar but we want to keep current location so we don't overwrite the value it has
		protected void AddScalarIfNeeded(Guid scalarId, int value)
		{
			CheckParameter.ForNull(this._scalarPool);
			this._scalarPool.MainBucket.AddIfMissing(scalarId);
			this._scalarPool[scalarId].SetValue(value);
		}

		protected void LoadPreviousSettings()
		{
			CheckParameter.ForNull(this._scalarPool);
			// Both definition sets are read under CalibrationSettingsKey into the pool.
			CalibrationScalarDefinition.LoadSettingsInteger(this.IntScalarDefinitions, this._scalarPool, this.CalibrationSettingsKey);
			CalibrationScalarDefinition.LoadSettingsDouble(this.DoubleScalarDefinitions, this._scalarPool, this.CalibrationSettingsKey);
		}

		protected virtual void SaveSettings()
		{
			this.SaveSettings(this.IntScalarDefinitions, this.DoubleScalarDefinitions);
		}

		/// <summary>
		/// Definitions with no KeyName are not saved, and a null pool saves nothing. Doubles are
		/// stored as invariant-culture strings so the saved text does not depend on the user's
		/// locale.
		/// </summary>
		protected void SaveSettings(CalibrationScalarDefinition[] intScalarDefinitions, CalibrationScalarDefinition[] doubleScalarDefinitions)
		{
			if (this._scalarPool != null)
			{
				if (intScalarDefinitions != null)
				{
					foreach (CalibrationScalarDefinition definition in intScalarDefinitions)
					{
						if (!string.IsNullOrEmpty(definition.KeyName))
						{
							MainApp.App.Prefs.SetUserSetting(this.CalibrationSettingsKey, definition.KeyName, this._scalarPool[definition.ScalarId].GetInt());
						}
					}
				}
				if (doubleScalarDefinitions != null)
				{
					foreach (CalibrationScalarDefinition definition in doubleScalarDefinitions)
					{
						if (!string.IsNullOrEmpty(definition.KeyName))
						{
							MainApp.App.Prefs.SetUserSetting(this.CalibrationSettingsKey, definition.KeyName, this._scalarPool[definition.ScalarId].GetDouble().ToString(CultureInfo.InvariantCulture));
						}
					}
				}
			}
		}

		protected virtual void OnScalarChanged(ScalarBucket bucket, Guid scalarId, int index)
		{
			// A new StepScalarHandler wrapping the instrument's procedure scalar handler is made
			// for each change.
			StepScalarHandler scalarHandler = new StepScalarHandler(this.InstrumentLocal.ProcedureScalarHandler);
			scalarHandler.ProcedureScalarChanged(bucket, scalarId, index);
		}

		protected void OnCalibrationStateChanged(CalibratingState oldState)
		{
			// Copied to a local so an unsubscribe on another thread between the check and the call
			// cannot leave a null delegate.
			EventHandler<CalibrationStateChangedEventArgs> stateChanged = CalibrationStateChanged;
			if (stateChanged != null)
			{
				stateChanged(this, new CalibrationStateChangedEventArgs(oldState, this._state));
			}
		}

		protected ActualCommsError WaitForTime(double timeToWait, ActualCommsError currentFailReason)
		{
			// When an error is already pending the wait is skipped and that error returned;
			// otherwise the wait's own result is returned, and the user cannot override the wait.
			if (CalibrationBase.CheckContinue(currentFailReason))
			{
				using (WaitTimeHandler handler = new WaitTimeHandler(timeToWait, Resources.Waiting, AllowUserOverride.No, this.InstrumentLocal))
				{
					currentFailReason = handler.Wait();
				}
			}
			return currentFailReason;
		}

		protected double GetDoubleScalar(Guid scalarId)
		{
			// NaN when there is no pool, as after Dispose, or when the scalar is not in the pool.
			if ((this.ScalarPool != null) && this.ScalarPool.ContainsScalar(scalarId))
			{
				return this.ScalarPool[scalarId].GetDouble();
			}
			return double.NaN;
		}

		protected void SetDoubleScalar(Guid scalarId, double value)
		{
			// Unlike GetDoubleScalar, this does not check that the pool contains the scalar.
			if (this.ScalarPool != null)
			{
				this.ScalarPool[scalarId].SetValue(value);
			}
		}

		protected void ShowErrorThreadSafe(string title, ActualCommsError failReason)
		{
			// From a worker thread it queues itself on the UI thread with BeginInvoke and returns
			// without waiting; on the UI thread it shows a modal message box, then logs the error
			// unless the code is 33110.
			if (MainApp.App.InvokeRequiredForUI)
			{
				MainApp.App.BeginInvokeForUI(new ShowErrorDelegate(this.ShowErrorThreadSafe), title, failReason);
			}
			else
			{
			 	TAMessageBox.ShowWithRequest(MainApp.App.MainForm, title, failReason.DisplayText, MessageBoxIcon.Hand);
				if (failReason.ErrorCode != 33110)
				{
					// NOTE NOTE the errorCode is the ErrorState in this case....beware when using the ErrorCode
					MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, failReason.ErrorCode, 
						title + "\n" + failReason.DisplayText, null);
				}
			}
		}

		/// <summary>
		/// Does nothing when no calibration thread is running; otherwise raises the abort flag and
		/// waits up to 500 ms, returning whether or not the thread ended.
		/// </summary>
		protected void AbortRunningThread()
		{
			if (this.RunningThread != null)
			{
				RequireAbort = true;
				this.RunningThread.Join(500);		// 1/2 second should be more than enough.... this should not take long
			}
		}

		// returns fail reason - as opposed to the temperature state
		protected ActualCommsError SetTemperatureAndWait(double temperature, double timeToWait, double tolerance, bool waitEvenIfInTolerance)
		{
			ActualCommsError failReason = this.InstrumentLocal.TemperatureControlInternal.SetTemperatureAndWait(temperature, true, 0, AllowUserOverride.No, tolerance, timeToWait, true, waitEvenIfInTolerance, true);
			return failReason;
		}

		/// <summary>
		/// Every parameter is checked even after one fails; the result is true only if all pass,
		/// and true for an empty sequence.
		/// </summary>
		protected bool CheckParameters(IEnumerable<Guid> parameters)
		{
			bool goodValues = true;
			foreach (Guid scalarId in parameters)
			{
				if (!this.CheckParameterInRange(scalarId))
				{
					goodValues = false;
				}
			}
			return goodValues;			// once failed cannot change to true....
		}

		/// <summary>
		/// Scalars with no definition or no variable pass unchecked; others are checked against the
		/// instrument's limits, where an empty error string means the value is in range.
		/// </summary>
		protected bool CheckParameterInRange(Guid scalarId)
		{
			bool goodValue = true;
			ScalarDefinition scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(scalarId);
			if ((scalarDefinition != null) && (scalarDefinition.VariableId != Guid.Empty))
			{
				IVariableDisplay variable = ApplicationHelper.VariablesHandler.GetVariable(scalarDefinition.VariableId);
				CheckParameter.ForNull(variable);
				IVariablePreferences prefs = ApplicationHelper.VariablePreferences;
				double value = (this.ScalarPool[scalarId]).GetNumericValue();
				double realValue;
				string error = LimitsPool.CheckValueInRange(value, this.ScalarPool[scalarId], variable, prefs, new List<ILimitsPool>() { this.InstrumentLocal.Limits }, Resources.PleaseEnterValueInRange, out realValue);
				goodValue = string.IsNullOrEmpty(error);
			}
			return goodValue;	// once failed cannot change to true....
		}

		protected void StartMonitorTemperature()
		{
			// Does nothing when already monitoring or when the instrument offers no temperature
			// monitor.
			if (!MonitoringTemperature)
			{
				var tempControlMonitor = TemperatureControlMonitor;
				if (tempControlMonitor != null)
				{
					tempControlMonitor.TemperatureSetStateChanged += TemperatureSetStateChanged;
					MonitoringTemperature = true;
				}
			}
		}

		protected void StopMonitorTemperature()
		{
			if (MonitoringTemperature)
			{
				var tempControlMonitor = TemperatureControlMonitor;
				if (tempControlMonitor != null)
				{
					tempControlMonitor.TemperatureSetStateChanged -= TemperatureSetStateChanged;
				}

				// The flag is cleared even when the monitor can no longer be found.
				MonitoringTemperature = false;
			}
		}

		/// <summary>
		/// Derived calibrations override this to react to temperature set-state changes while
		/// monitoring.
		/// </summary>
		protected virtual void TemperatureSetStateChanged(object sender, TemperatureSetStateChangedEventArgs e)
		{
		}

		/// <summary>
		/// Checks the temperature against the current geometry using error code 35241 and the
		/// calibration prompt resources, and returns the checker's verdict.
		/// </summary>
		protected bool CheckMaxTemperature(double temperature, string title)
		{
			bool good;
			using (GeometryChecker handler = new GeometryChecker(this.InstrumentLocal.CurrentGeometry, this.InstrumentLocal))
			{
				good = CanRunChecker.CheckMaxTemperature(handler, temperature, Resources.GeometryMaxTemperatureExceededCalibrationMessage, 
					(ushort) 35241, Resources.GeometryMaxTemperatureExceededPrompt, title);
			}
			return good;
		}

		/// <summary>
		/// Safe to call twice; with isDisposing false only the flag is set. Monitoring stops and
		/// Disconnect runs before the pool is released, so the pool is still available during
		/// Disconnect.
		/// </summary>
		protected virtual void Dispose(bool isDisposing)
		{
			if (this._alreadyDisposed)
			{
				return;
			}
			if (isDisposing)
			{
				this.StopMonitorTemperature();
				this.Disconnect();
				if (this._scalarPool != null)
				{
					this._scalarPool.Events.OnChanged -= new EventHandler<MultipleEventArgs>(this.ScalarChanged); 
					if (this._ownsScalarPool)
					{
						this._scalarPool.Dispose();
					}
					// Nulling the pool makes the scalar helpers above fall back to their no-pool
					// behaviour.
					this._scalarPool = null;
				}
				if (_zeroGapHandler != null)
				{
					if (_zeroGapCompleteEvent != null)
					{
						// Setting the event first wakes any thread blocked in ZeroGap, which then
						// finds the handler gone and returns UserAbort.
						_zeroGapCompleteEvent.Set();
					}
					if (_zeroGapHandler.CalibratingState == CalibratingState.Calibrating)
					{
						// Polls every 100 ms, with no limit, until the child handler leaves
						// Calibrating.
						while (_zeroGapHandler.CalibratingState == CalibratingState.Calibrating)
						{
							Thread.Sleep(100);
						}
					}
					_zeroGapHandler.CalibrationStateChanged -= ZeroGapHandler_CalibrationStateChanged;
					_zeroGapHandler.Dispose();
					_zeroGapHandler = null;
				}
				if (_zeroGapCompleteEvent != null)
				{
					_zeroGapCompleteEvent.Close();
					_zeroGapCompleteEvent = null;
				}
			}
			this._alreadyDisposed = true;
		}

		protected abstract CalibrationScalarDefinition[] IntScalarDefinitions { get; }
		protected abstract CalibrationScalarDefinition[] DoubleScalarDefinitions { get; }
		
		protected abstract void PerformCalibration();
		protected abstract void Disconnect();

		/// <summary>
		/// Must be called before ZeroGap. The handler is a child, so its state changes do not
		/// notify the instrument and its completion skips the wrap-up; the event starts unsignaled.
		/// </summary>
		protected void CreateZeroGapHandler()
		{
			_zeroGapHandler = new ZeroGapHandler(InstrumentLocal) { ChildHandler = true };
			_zeroGapCompleteEvent = new ManualResetEvent(false);
		}

		/// <summary>
		/// Runs the child zero-gap calibration and blocks the caller, with no timeout, until the
		/// state handler or Dispose signals the event. The result is UserAbort if the child aborted
		/// or was disposed, else its FailReason; on success a gap of 0 is then sent and waited for.
		/// </summary>
		protected ActualCommsError ZeroGap(bool doSetTemperature, double startTemperature, bool allowUserHeadMovement, string textPrompt = null)
		{
			CheckParameter.ForNull(_zeroGapHandler);
			CheckParameter.ForNull(_zeroGapCompleteEvent);
			_zeroGapHandler.AllowUserHeadMovement = allowUserHeadMovement;
			_zeroGapHandler.DoSetTemperature = doSetTemperature;
			_zeroGapHandler.AllowTemperatureOverride = false;
			_zeroGapHandler.Temperature = startTemperature;
			_zeroGapHandler.TextPrompt = textPrompt;
			// Subscribed for each call and removed after the wait, so repeated calls do not stack
			// handlers.
			_zeroGapHandler.CalibrationStateChanged += ZeroGapHandler_CalibrationStateChanged;
			// Reset before Perform so a signal left from an earlier run cannot release this wait.
			_zeroGapCompleteEvent.Reset();
			_zeroGapHandler.Perform();
			WaitHandle[] waitHandles = new WaitHandle[] { _zeroGapCompleteEvent };
			WaitHandle.WaitAny(waitHandles);
			ActualCommsError failReason;
			// Copied to a local because Dispose may null the field while this thread was waiting.
			var zeroGapHandler = _zeroGapHandler;
			if (zeroGapHandler != null)
			{
				failReason = zeroGapHandler.CalibratingState == CalibratingState.UserAborted ? ActualCommsError.UserAbort : zeroGapHandler.FailReason;
				zeroGapHandler.CalibrationStateChanged -= ZeroGapHandler_CalibrationStateChanged;
			}
			else
			{
				failReason = ActualCommsError.UserAbort;
			}
			if (failReason.IsNoError)
			{
				SendGapParameters gapParameters = new SendGapParameters(0) {AllowOverrideWaitForGap = false, WaitForGap = true};
				InstrumentLocal.GapControlBackground.SendGapAndWait(ref gapParameters);
				failReason = gapParameters.FailReason;
			}
			return failReason;
		}

		/// <summary>
		/// Called by Perform before any thread starts, so each run begins with no error, no abort
		/// and a fresh start time.
		/// </summary>
		protected void InitializeForPerform()
		{
			this.FailReason = ActualCommsError.NoError;
			this.InstrumentLocal.Comms.ClearLastError();
			this.InstrumentLocal.UserAborted = false;
			this._timeStarted = DateTime.UtcNow;
		}

		/// <summary>
		/// Signals the ZeroGap wait on any end state of the child, then raises this object's own
		/// CalibrationStateChanged with old and new both equal to the current state, relaying child
		/// progress as a parent event.
		/// </summary>
		protected virtual void ZeroGapHandler_CalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
		{
			if (_zeroGapCompleteEvent != null)
			{
				if (e.NewState == CalibratingState.Completed || e.NewState == CalibratingState.Failed || 
					(e.NewState == CalibratingState.UserAborted && _zeroGapCompleteEvent != null))
				{
					_zeroGapCompleteEvent.Set();
				}
			}
			OnCalibrationStateChanged(this.CalibratingState);
		}

		/// <summary>
		/// Set just before the wrap-up and read by CalibrationCompleteBackground to choose how a
		/// failure is reported.
		/// </summary>
		private CalibratingState FinalCalibratingState { get; set; }

		/// <summary>
		/// Does nothing when definitions or the pool is null; each listed scalar gets its
		/// definition's DefaultValue.
		/// </summary>
		private void ResetScalars(IEnumerable<CalibrationScalarDefinition> definitions)
		{
			if ((definitions != null) && (this.ScalarPool != null))
			{
				foreach (CalibrationScalarDefinition definition in definitions)
				{
					ScalarDefinition scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(definition.ScalarId);
					this.ScalarPool[definition.ScalarId].SetValue(scalarDefinition.DefaultValue);
				}
			}
		}

		/// <summary>
		/// Ignored while Instrument is null. Each of the three known event kinds is mapped to its
		/// bucket, scalar and index and passed to OnScalarChanged inside one transaction; other
		/// kinds are skipped.
		/// </summary>
		private void ScalarChanged(object sender, MultipleEventArgs e)
		{
			if (sender is ScalarPool pool)
			{
				if (Instrument != null)
				{
					using (Transaction scalarTransaction = Transaction.On(pool))
					{
						// events not compressed yet so will get multiple changes so may be in multiple buckets before we get to event
						for (int count = 0; count < e.Count; count++)
						{
							ScalarChangedEventArgs scalarChangedEventArgs = e[count] as ScalarChangedEventArgs;
							if (scalarChangedEventArgs != null)
							{
								this.OnScalarChanged(pool.GetBucket(scalarChangedEventArgs.Location), scalarChangedEventArgs.ScalarId, scalarChangedEventArgs.ScalarIndex);
							}
							else
							{
								ScalarArrayAugmentedEventArgs augmentedEventArgs = e[count] as ScalarArrayAugmentedEventArgs;
								if (augmentedEventArgs != null)
								{
									this.OnScalarChanged(pool.GetBucket(augmentedEventArgs.Location), augmentedEventArgs.ScalarId, augmentedEventArgs.Index);
								}
								else
								{
									ScalarArrayDiminishedEventArgs diminishedEventArgs = e[count] as ScalarArrayDiminishedEventArgs;
									if (diminishedEventArgs != null)
									{
										this.OnScalarChanged(pool.GetBucket(diminishedEventArgs.Location), diminishedEventArgs.ScalarId, diminishedEventArgs.Index);
									}
								}
							}
						}
					}
				}
			}				
		}

		/// <summary>
		/// These four states form the active group used by the CalibratingState setter;
		/// ReadingInitialData is not part of it.
		/// </summary>
		private static bool IsCalibrationActive(CalibratingState state)
		{
			return state == CalibratingState.Calibrating ||
				state == CalibratingState.WaitingForAccept ||
				state == CalibratingState.Completing ||
				state == CalibratingState.ReinstatingInstrument;
		}

		private ScalarPool _scalarPool;
		private bool _ownsScalarPool;
		private DateTime _timeStarted;

		private CalibratingState _state;
		
		private ManualResetEvent _zeroGapCompleteEvent;
		private bool _alreadyDisposed;
		private ZeroGapHandler _zeroGapHandler;
		private readonly TaskCompletionSource<EmptyType> _isInitialDataReadCompleteTaskCompletionSource;
		/// <summary>
		/// Starts with no error, so FailReason reports success until a run sets it.
		/// </summary>
		private ActualCommsError _failReason = ActualCommsError.NoError;
	}
}
