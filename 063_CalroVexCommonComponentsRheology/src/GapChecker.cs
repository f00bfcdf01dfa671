/*
 * Checks the rheometer gap against the geometry before a run and can drive the instrument to the
 * geometry gap, then wait until the measured gap has stayed within tolerance. CheckGap either
 * tares, with an optional warning, or matches. Matching reads the instrument gap, sends a NaN
 * reading to GapNotZeroed and otherwise compares against tolerance, possibly opening the gap
 * setting form. SetGapAndWait subscribes to the gap scalar, starts the move and blocks on two
 * ManualResetEvents until GapValueChanged or TimerTick report the gap has settled, or
 * OverrideWaitForGap releases it. InTolerance, the start time and both events are shared between
 * the waiting caller and those handlers. The instance registers with the request center when built
 * and unregisters in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.Common.RheologyGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneral
{
	/// <summary>
	/// Subclasses adapt the checks by overriding TareGap, ReadGap, SetGap, CheckCanMoveHead,
	/// CanMoveHeadUp and the capability flags. The base versions tare nothing, read
	/// Instrument.InstrumentGap and call Instrument.SetGap.
	/// </summary>
	public abstract class GapChecker : IDisposable, RequestCenter.IRequestHandler
	{
		protected GapChecker(RheologyGeometry geometryToCheck, IInstrumentGap instrument, ScalarBucket bucket, Guid gapId)
		{
			CheckParameter.ForNull(geometryToCheck, null);
			CheckParameter.ForNull(instrument, null);
			CheckParameter.ForNull(bucket, null);

			GeometryToCheck = geometryToCheck;
			Instrument = instrument;
			Bucket = bucket;
			GapId = gapId;

			// Registration lets HandleRequest receive external display requests. Dispose removes
			// it, so every instance must be disposed.
			RequestCenter.RequestCenter.Manager.RegisterHandler(this);
		}

		public RheologyGeometry GeometryToCheck { get; private set; }
		public IInstrumentGap Instrument { get; private set; }
		protected ScalarBucket Bucket { get; private set; }
		/// <summary>
		/// Selects the scalar in Bucket whose SuperValueChanged drives GapValueChanged during
		/// SetGapAndWait.
		/// </summary>
		protected Guid GapId { get; set; }

		/// <summary>
		/// When false, a tare request does nothing. When CanAutoTrim is true, CheckGapInTolerance
		/// accepts any gap without prompting.
		/// </summary>
		protected virtual bool CanTareGap { get { return true; } }
		protected virtual bool CanAutoTrim { get { return false; } }

		protected bool IsAutomated
		{
			get
			{
				// In automated runs GapNotZeroed answers without dialogs and reports through
				// errorMessage instead of a message box.
				IAppAutomation appAutomation = MainApp.App as IAppAutomation;
				if (appAutomation != null)
					return appAutomation.IsAutomated;

				return false;
			}
		}

		#region Members

		/// <summary>
		/// _overrideEvent is set by OverrideWaitForGap and _completeEvent once the gap has settled.
		/// SetGapAndWait resets both before waiting on either.
		/// </summary>
		private readonly ManualResetEvent _overrideEvent = new ManualResetEvent(false);
		private readonly ManualResetEvent _completeEvent = new ManualResetEvent(false);
		/// <summary>
		/// Recorded when the gap first enters tolerance; TimeToGo counts down from it.
		/// </summary>
		private DateTime _timeStarted;

		#endregion

		#region Events

		public event EventHandler<ActivityCompletedEventArgs> Completed;

		#endregion

		#region Properties

		public bool WaitOverridden { get; set; }
		
		public bool InTolerance { get; private set; }

		/// <summary>
		/// Gives the milliseconds left of the required in-tolerance period. For example,
		/// GapTimeInTolerance 5000 with 1200 ms elapsed gives 3800. It goes negative once the
		/// period has passed and is Int32.MinValue while out of tolerance.
		/// </summary>
		public int TimeToGo
		{
			get
			{
				if (InTolerance)
				{
					return Instrument.GapTimeInTolerance - (int)(DateTime.UtcNow - _timeStarted).TotalMilliseconds;
				}

				return Int32.MinValue;
			}
		}

		public event EventHandler InToleranceChanged;
		/// <summary>
		/// Raised on entering and leaving tolerance and on each timer tick, so listeners can
		/// refresh the countdown.
		/// </summary>
		private void OnChanged()
		{
			EventHandler handler = InToleranceChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Non-null only while ShowGapSettingForm has its dialog open; HandleRequest closes the
		/// form through it.
		/// </summary>
		public GapSettingStatusForm GapSettingStatusFormOnDisplay { get; set; } 

		#endregion

		#region Methods
		public virtual bool CheckGap(GapSettingType gapSettingType)
		{
			string errorMessage;
			return CheckGap(gapSettingType, out errorMessage);
		}

		/// <summary>
		/// Returns true when the geometry needs no gap check, after any tare (the tare result is
		/// ignored) and for other setting types. Only MatchGap can return false.
		/// </summary>
		public virtual bool CheckGap(GapSettingType gapSettingType, out string errorMessage)
		{
			errorMessage = string.Empty;

			if (GeometryToCheck.GapCheckType == GapCheckType.None)
			{
				return true;
			}

			switch (gapSettingType)
			{
				case GapSettingType.TareGap:
					TareGapCheck(out errorMessage);
					return true;

				case GapSettingType.MatchGap:
					return MatchGap(out errorMessage);
			}

			return true;
		}


		private void TareGapCheck(out string errorMessage)
		{
			errorMessage = string.Empty;

			if (CanTareGap)
			{
				if (Instrument.ShowWarningWhenTaringGap)
				{
					using (TareGapWarningForm taringGapForm = new TareGapWarningForm())
					{
						taringGapForm.ShowDialog(MainApp.App.MainForm);
						// The DoNotShowAgain choice is written back to the instrument, so ticking
						// it once stops later warnings.
						Instrument.ShowWarningWhenTaringGap = !taringGapForm.DoNotShowAgain;
					}
				}

				TareGap();
			}
		}

		protected virtual bool TareGap()
		{
			return true;
		}

		/// <summary>
		/// A failed read raises notification 16002 plus a message box and returns false. A NaN
		/// reading means the instrument gap is unreferenced. If GapCheckType lacks the InTolerance
		/// flag, any numeric reading passes.
		/// </summary>
		private bool MatchGap(out string errorMessage)
		{
			bool retValue = false;
			errorMessage = string.Empty;

			double geometryGap = GeometryToCheck.Gap;

			double instrumentGap;
			if (ReadGap(out instrumentGap))
			{
				if (double.IsNaN(instrumentGap))
				{
					retValue = GapNotZeroed(geometryGap, out errorMessage);
				}
				else
				{
                    retValue = ((GeometryToCheck.GapCheckType & GapCheckType.InTolerance) == 0) || CheckGapInTolerance(geometryGap, instrumentGap, out errorMessage);
				}
			}
			else
			{
				MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
											 16002,
											 Properties.Resources.FailedToGetInstrumentGap,
											 null,
											 false);
                TAMessageBox.ShowWithRequest(MainApp.App.MainForm, Properties.Resources.ExperimentRunTitle, Properties.Resources.FailedToGetInstrumentGap, MessageBoxIcon.None);
			}

			return retValue;
		}

		/// <summary>
		/// When the geometry has a gap, automated runs pass and interactive runs pass only on Yes.
		/// When the geometry gap is NaN the result is always false, with errorMessage set in
		/// automated mode and a message box otherwise.
		/// </summary>
		protected virtual bool GapNotZeroed(double geometryGap, out string errorMessage)
		{
			bool retValue = false;
			errorMessage = string.Empty;

			if (!double.IsNaN(geometryGap))
			{
				if (IsAutomated)
				{
					retValue = true;
				}
				else
				{
                    DialogResult result = TAMessageBox.ShowWithRequest(MainApp.App.MainForm,
						Properties.Resources.ExperimentRunTitle,
						Properties.Resources.GapUnreferencedExperiment,
						MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
						new Func<DialogResult>(() => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_Common_RheologyGeneral_ModalDialogDefaultResultProvider>().CommonComponents_RheologyGeneral_GapChecker_PromptGapUnreferencedExperiment()));

					if (result == DialogResult.Yes)
					{
						retValue = true;
					}
				}
			}
			else
			{
				if (IsAutomated)
				{
                    errorMessage = Properties.Resources.GapUnreferencedCannotRun;
				}
				else
				{
					TAMessageBox.ShowWithRequest(MainApp.App.MainForm,
                        Properties.Resources.ExperimentRunTitle,
                        Properties.Resources.GapUnreferencedCannotRun,
						MessageBoxIcon.None);
				}
			}

			return retValue;
		}
		
		/// <summary>
		/// Returns true when within tolerance, when the required gap is NaN or when auto trim is
		/// allowed. Example: required 1.000, actual 1.050, tolerance 0.010 gives a difference of
		/// 0.05, which is over tolerance. The actual gap is larger, so the head moves down and the
		/// user is prompted. Yes opens the form (true), No proceeds unchanged (true) and Cancel
		/// returns false.
		/// </summary>
		protected virtual bool CheckGapInTolerance(double requiredGap, double actualGap, out string errorMessage)
		{
			bool retValue = false;
			errorMessage = string.Empty;

			// If the GAP tolerance check is needed, and the geometry gap does not match the instrument gap, give
			// the user the option to set the instrument gap to the geometry gap.
			if (!CanAutoTrim)
			{
				if (!double.IsNaN(requiredGap) &&
					Math.Abs(requiredGap - actualGap) > Instrument.GapTolerance)
				{
					// MovingHeadUp is true when the actual gap is smaller than the required one.
					// That branch is allowed only if the instrument can move up to the required
					// gap.
					if (!MovingHeadUp(actualGap, requiredGap) || CanMoveHeadUp(requiredGap))
					{
						bool setGap = false;
						if (Instrument.DoPromptGoToGap)
						{
                            string message = FormatGapMessage(Properties.Resources.PromptSetToGeometryGap, actualGap);
							DialogResult result = TAMessageBox.ShowWithRequest(MainApp.App.MainForm,
								Properties.Resources.ExperimentRunTitle,
								message,
								MessageBoxButtons.YesNoCancel, MessageBoxIcon.None,
								new Func<DialogResult>(() => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_Common_RheologyGeneral_ModalDialogDefaultResultProvider>().RheologyGeneral_GapChecker_PromptSetToGeometryGap()));
							if (result == DialogResult.Yes)
							{
								setGap = true;
							}
							else if (result == DialogResult.No)
							{
								retValue = true;
							}
						}
						else
						{
							// With prompting turned off, the setting form opens without asking.
							setGap = true;
						}

						if (setGap)
						{
							if (ShowGapSettingForm())
								retValue = true;
						}
					}
					else
					{
						// The head would have to move up but cannot. Yes continues at the current
						// gap; No stops the run.
						string message = FormatGapMessage(Properties.Resources.ExperimentCannotMoveHeadUp, actualGap);
						DialogResult result = TAMessageBox.ShowWithRequest(MainApp.App.MainForm,
                            Properties.Resources.ExperimentRunTitle,
								message,
							MessageBoxButtons.YesNo, MessageBoxIcon.None,
							new Func<DialogResult>(() => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_Common_RheologyGeneral_ModalDialogDefaultResultProvider>().RheologyGeneral_GapChecker_PromptExperimentCannotMoveHeadUp()));
						retValue = (result == DialogResult.Yes);
					}
				}
				else
				{
					retValue = true;
				}
			}
			else
			{
				retValue = true;
			}

			return retValue;
		}

		/// <summary>
		/// Fills {0} with the formatted gap and {1} with its units, using the Gap variable and the
		/// geometry preferences. Returns an empty string when the application has no variables
		/// support or no Gap variable.
		/// </summary>
		protected string FormatGapMessage(string message, double gap)
		{
			IVariablesApp variablesApp = MainApp.App as IVariablesApp;
			if (variablesApp != null)
			{
				IVariableDisplay gapVariable = variablesApp.VariablesHandler.GetVariable(VariableConstants.Gap);
				if (gapVariable != null)
				{
					IVariablePreferences preferences = RheologyGeometry.VariablePreferences;
					string gapValue = gapVariable.Format(gap, preferences, null, false, 0, false);
					string gapUnits = gapVariable.GetCurrentUnits(preferences, null);

					return string.Format(message, gapValue, gapUnits);
				}
			}

			return string.Empty;
		}

		protected virtual bool ReadGap(out double instrumentGap)
		{
			// The base read always succeeds; a false result makes MatchGap take its failure path.
			instrumentGap = Instrument.InstrumentGap;
			return true;
		}

		/// <summary>
		/// State 0 asks the external display to mirror the form and state 1 to close it, bracketing
		/// the modal dialog. The property is cleared afterwards so HandleRequest ignores later
		/// requests. The method returns true in every case.
		/// </summary>
		public virtual bool ShowGapSettingForm()
		{
			GapSettingStatusFormOnDisplay = new GapSettingStatusForm(this);
			((RequestCenter.IRequestHandler)RequestCenter.RequestCenter.Manager).HandleRequest(
				new RequestCenter.Request
				{
					Facility = "ExternalDisplay",
					Command = "DisplayGapSettingForm",
					InfoEx = new Dictionary<string, object> { { "State", 0 } }
				});

			GapSettingStatusFormOnDisplay.ShowDialog(MainApp.App.MainForm);

			// close the form on the external display for display mirroring
			((RequestCenter.IRequestHandler)RequestCenter.RequestCenter.Manager).HandleRequest(
				new RequestCenter.Request
				{
					Facility = "ExternalDisplay",
					Command = "DisplayGapSettingForm",
					InfoEx = new Dictionary<string, object> { { "State", 1 } }
				});
			GapSettingStatusFormOnDisplay.DisposeMain(true);
			GapSettingStatusFormOnDisplay.Dispose();
			GapSettingStatusFormOnDisplay = null;

			return true;
		}

		/// <summary>
		/// Blocks the calling thread. It subscribes before SetGap so no gap change during the move
		/// is missed. It returns at once if the head cannot move, SetGap fails or DoWaitForGap is
		/// off. The finally always disconnects and raises Completed, and the result is always true.
		/// </summary>
		public bool SetGapAndWait(GapSettingStatusForm form)
		{
			WaitOverridden = false;
			InTolerance = false;
			_overrideEvent.Reset();
			_completeEvent.Reset();

			try
			{
				if (CheckCanMoveHead())
				{
					Bucket[GapId].SuperValueChanged += GapValueChanged;

					if (SetGap())
					{
						if (Instrument.DoWaitForGap)
						{
							// There is no timeout; only the gap settling or an override ends the
							// wait.
							WaitHandle.WaitAny(new WaitHandle[] { _overrideEvent, _completeEvent });
						}
					}
				}
			}
			finally
			{
				Disconnect();
				OnCompleted();
			}

			return true;
		}

		/// <summary>
		/// Releases SetGapAndWait without the gap being in tolerance; WaitOverridden records that
		/// this happened.
		/// </summary>
		public void OverrideWaitForGap()
		{
			WaitOverridden = true;
			_overrideEvent.Set();
		}

		protected virtual bool CheckCanMoveHead()
		{
			// Applies the same head-up rule as CheckGapInTolerance, using the live instrument gap.
			bool retValue = !MovingHeadUp(Instrument.InstrumentGap, GeometryToCheck.Gap) || CanMoveHeadUp(GeometryToCheck.Gap);
			return retValue;
		}

		protected virtual bool SetGap()
		{
			Instrument.SetGap(GeometryToCheck);
			return true;
		}

		protected bool MovingHeadUp(double actualGap, double requiredGap)
		{
			return (actualGap - requiredGap) < 0;
		}

		protected virtual bool CanMoveHeadUp(double requiredGap)
		{
			return Instrument.CanMoveHeadUp(requiredGap);
		}

		protected void OnCompleted()
		{
			var handler = Completed;
			if (handler != null)
			{
				handler(this, new ActivityCompletedEventArgs(true, string.Empty));
			}
		}

		/// <summary>
		/// Acts only when the gap crosses the tolerance boundary; repeated updates on the same side
		/// do nothing. Leaving tolerance stops the timer, so a later re-entry restarts the full
		/// countdown.
		/// </summary>
		private void GapValueChanged(object sender, SuperValueChangedEventArgs e)
		{
			if (Math.Abs(Instrument.InstrumentGap - GeometryToCheck.Gap) <= Instrument.GapTolerance)
			{
				if (InTolerance == false)
				{
					InTolerance = true;
					OnChanged();

					// Check if gap needs to be in tolerance for some period of time before continuing
					if (Instrument.GapTimeInTolerance > 0)
					{
						_timeStarted = DateTime.UtcNow;
						// TimerTick is called at one-second intervals until Disconnect or leaving
						// tolerance removes it.
						MainApp.App.IdleScheduler.AddClientForIdleProcessing(5, new TimeSpan(0, 0, 1), TimerTick);
					}
					else
					{
						_completeEvent.Set();
					}
				}
			}
			else
			{
				if (InTolerance)
				{
					InTolerance = false;
					MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(TimerTick);
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Sets the completion event once the required time has elapsed; until then it notifies
		/// listeners so the remaining time can be shown.
		/// </summary>
		private void TimerTick(object sender, EventArgs e)
		{
			if (TimeToGo <= 0)
			{
				_completeEvent.Set();
			}
			else
			{
				OnChanged();
			}
		}

		public void Dispose()
		{
			// The handler is removed before the events are closed.
			RequestCenter.RequestCenter.Manager.RemoveHandler(this);
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				Disconnect();

				if (_overrideEvent != null)
				{
					_overrideEvent.Close();
				}

				if (_completeEvent != null)
				{
					_completeEvent.Close();
				}
			}
		}

		/// <summary>
		/// Called from the finally in SetGapAndWait and again from Dispose.
		/// </summary>
		protected virtual void Disconnect()
		{
			Bucket[GapId].SuperValueChanged -= GapValueChanged;
			MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(TimerTick);
		}

		/// <summary>
		/// Returns false in every case. The close runs through BeginInvoke on the form's thread,
		/// and OverrideWaitForGap then releases any pending wait.
		/// </summary>
		public bool HandleRequest(RequestCenter.IRequest request)
		{
			// handle the request sent from the ExternalScreen to close the gapseetingform
			if (request.Facility == "ExternalDisplay" &&
				request.Command == "GapSettingFormAction" &&
				GapSettingStatusFormOnDisplay != null)
			{
				GapSettingStatusFormOnDisplay.BeginInvoke((MethodInvoker)(() =>
				{
					GapSettingStatusFormOnDisplay.Close();
					GapSettingStatusFormOnDisplay.Dispose();
					OverrideWaitForGap();
				}));
			}

			return false;
		}
		#endregion
	}
}
