/*
 * Drives one zero-heat-flow calibration screen for an AsphaltCalibrate handler. On load it takes
 * the calibration wrapper from the handler and subscribes to three things: the wrapper's state
 * changes, its scalar pool changes and the instrument's run-state changes. It also binds scalar
 * helpers to two panels. Events raised off the UI thread are re-posted with BeginInvoke.
 * UpdateControls then picks which buttons show, CenterButtons lays them out, and UpdateMarqeeText
 * writes a status message to the main form. Button clicks call back into the handler, and
 * DisposeMain, run from Dispose, removes these subscriptions and clears shared references.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Asphalt.Properties;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Asphalt.Panels
{
	public partial class CalibratePanelUhpZeroHeatFlow : UserControl
	{
		#region Fields

		/// <summary>
		/// Passed by ref to both PanelHelper centering calls, so any value they write is kept for
		/// the next layout pass; it starts at int.MaxValue.
		/// </summary>
		private int _spaceBetweenButtons = int.MaxValue;

		/// <summary>
		/// Sent to the handler's HandleStateChanged on every state change that does not close the
		/// panel.
		/// </summary>
		private readonly string _titleText;

		#endregion

		#region Constructor

		/// <summary>
		/// Only stores the handler and sets up visuals here; the subscriptions wait for the Load
		/// event, when the handler's calibration wrapper is read.
		/// </summary>
		public CalibratePanelUhpZeroHeatFlow(AsphaltCalibrate handler, string title)
			: base()
		{
			Handler = handler;
			_titleText = title;

			InitializeComponent();

			SizeChanged += PanelSizeChanged;

			BackColor = Color.Transparent;

			AsphaltUtilities.SetGroupBoxForeColor(this, MainAsphaltForm.PrimaryButtonColor);

			uhpZeroHeatFlowCalibrationControl.FixTableColor();
		}

		#endregion

		#region Main Control
		private AsphaltCalibrate Handler { get; set; }
		private UhpZeroHeatFlowWrapper CalibrationHandler { get; set; }
		#endregion

		#region Instrument

		/// <summary>
		/// Read from the main application on every access; returns null when the application does
		/// not implement IHasInstrument.
		/// </summary>
		protected IInstrument Instrument
		{
			get
			{
				IHasInstrument form = CalroVex.Utils.MainApp.App as IHasInstrument;
				return form == null ? null : form.Instrument;
			}
		}

		protected IInstrumentAr InstrumentAr
		{
			get { return Instrument as IInstrumentAr; }
		}

		#endregion

		#region Scalar Panel Helpers

		protected WinFormScalarFormControlHelper ScalarPanelHelper { get; private set; }
		protected WinFormScalarFormControlHelper ScalarPanelHelperSettings { get; private set; }
		/// <summary>
		/// When true, the calibrating panel is disabled, continue is hidden and only the cancel
		/// button is centered.
		/// </summary>
		private bool ChangingValues { get; set; }

		#endregion

		#region Overrides

		/// <summary>
		/// Re-centers the buttons on every layout pass, so their positions follow size and
		/// visibility changes.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			CenterButtons();
		}

		#endregion Overrides

		#region Events

		private void ContinueButtonClick(object sender, EventArgs e)
		{
			if (Handler != null)
				Handler.Continue();
		}

		/// <summary>
		/// ChangingValues is cleared before the handler cancels, so any refresh that follows lays
		/// out the normal buttons again.
		/// </summary>
		private void CancelButtonClick(object sender, EventArgs e)
		{
			ChangingValues = false;
			if (Handler != null)
				Handler.Cancel();
		}

		private void AcceptButtonClick(object sender, EventArgs e)
		{
			AcceptButtonClick(false);
		}

		private void AcceptAndPrintButtonClick(object sender, EventArgs e)
		{
			AcceptButtonClick(true);
		}

		/// <summary>
		/// DoPrint is set on the wrapper before AcceptCalibration so the accept path sees the print
		/// choice; if either handler is missing the click does nothing.
		/// </summary>
		private void AcceptButtonClick(bool doPrint)
		{
			if (Handler != null && CalibrationHandler != null)
			{
				CalibrationHandler.DoPrint = doPrint;
				Handler.AcceptCalibration();
			}
		}

		private void CalibratePanelLoad(object sender, EventArgs e)
		{
			if (Handler != null)
			{
				// Cast with as, so a handler that returns another wrapper type yields null and the
				// null check below skips all the wiring.
				CalibrationHandler = Handler.GetCalibrationHandler() as UhpZeroHeatFlowWrapper;
				CalroVex.CommonComponents.General.CheckParameter.ForNull(CalibrationHandler);

				if (CalibrationHandler != null)
				{
					CalibrationHandler.CalibrationStateChanged += CalibrationHandlerCalibrationStateChanged;
					uhpZeroHeatFlowCalibrationControl.CalibrationHandler = CalibrationHandler;
					uhpZeroHeatFlowCalibrationControl.IgnoreFailureMessages = true;
					
					// Lets the main form's status panel follow this calibration; DisposeMain sets
					// it back to null.
					AsphaltApp.Instance.MainAsphaltForm.InstrumentStatusPanel.CalibrationBase = CalibrationHandler;


					// Both helpers bind the same ScalarPool and share errorProvider1, one for the
					// table layout and one for the calibration control's connection panel.
					ScalarPanelHelper = PanelHelper.InitializePanelHelper(tableLayoutPanel1, CalibrationHandler.ScalarPool, this, errorProvider1);
					ScalarPanelHelperSettings = PanelHelper.InitializePanelHelper(uhpZeroHeatFlowCalibrationControl.PanelForConnection, CalibrationHandler.ScalarPool, this, errorProvider1);

					CalibrationHandler.ScalarPool.Events.OnChanged += ScalarChanged;
				}

				Instrument.RunStateChanged += Instrument_RunStateChanged;
			}

			// Runs even without a handler, so the buttons start disabled or hidden in that case.
			UpdateControls();
		}

		/// <summary>
		/// With no wrapper, cancel and continue are disabled and both accept buttons hidden. In the
		/// Calibrating state the accept buttons keep their earlier visibility and only continue is
		/// recomputed.
		/// </summary>
		private void UpdateControls()
		{
			if (CalibrationHandler != null)
			{
				bool isRunning = Instrument.IsBusy || Instrument.IsRunning;

				calibratingPanel.Visible = CalibrationHandler.IsCalibrating || CalibrationHandler.IsIdle || CalibrationHandler.IsCompletingCalibration ||
					CalibrationHandler.IsWaitingForAccept || CalibrationHandler.IsFailed;
				calibratingPanel.Enabled = !ChangingValues;

				cancelButton.Visible = CalibrationHandler.IsWaitingForAccept || CalibrationHandler.IsIdle;
				if (CalibrationHandler.IsCalibrating)
				{
					continueButton.Visible = GetContinueButtonStateCalibrating();
				}
				else
				{
					// Example: Completed and not Failed, instrument neither busy nor running,
					// ChangingValues false gives a visible continue button; the same state with
					// the instrument running hides it.
					continueButton.Visible = (CalibrationHandler.IsIdle || (CalibrationHandler.IsCompleted && !CalibrationHandler.IsFailed)) && !isRunning && !ChangingValues;

					acceptButton.Visible = CalibrationHandler.IsWaitingForAccept;
					acceptAndPrintButton.Visible = CalibrationHandler.IsWaitingForAccept;
				}

				CenterButtons();
			}
			else
			{
				cancelButton.Enabled = false;
				continueButton.Enabled = false;

				acceptButton.Visible = false;
				acceptAndPrintButton.Visible = false;
			}
		}

		/// <summary> Verifies the ContinueButton when the calibration is in calibrating state </summary>
		private bool GetContinueButtonStateCalibrating()
		{
			bool result = false;

			if (CalibrationHandler != null)
			{
				// ZeroGap shows continue only while the gap handler awaits the first button.
				// EquilibrateCrystal, SecondLoadAfterStabilization and LoadSample always show it,
				// and any other substate hides it.
				switch ((UhpZeroHeatFlowSubState)CalibrationHandler.SubState)
				{
					case UhpZeroHeatFlowSubState.ZeroGap:
						result = CalibrationHandler.ZeroGapHandler.GapState == GapStatus.AwaitingFirstButton;
						break;

					case UhpZeroHeatFlowSubState.EquilibrateCrystal:

						result = true;
						break;

					case UhpZeroHeatFlowSubState.SecondLoadAfterStabilization:
						result = true;
						break;

					case UhpZeroHeatFlowSubState.LoadSample:
						result = true;
						break;
					default:
						break;
				}  
			}
			return result;
		}

		/// <summary>
		/// Three layouts: cancel alone while values change, accept/print/cancel while waiting for
		/// accept, otherwise continue with cancel.
		/// </summary>
		private void CenterButtons()
		{
			if (CalibrationHandler != null)
			{
				if (ChangingValues)
				{
					PanelHelper.CenterControlInX(cancelButton, buttonsPanel);
					return;
				}
				if (CalibrationHandler.IsWaitingForAccept)
				{
					PanelHelper.CenterYesNoAndCancelButtons(acceptButton,
															acceptAndPrintButton,
															cancelButton,
															buttonsPanel,
															ref _spaceBetweenButtons);
				}
				else
				{
					PanelHelper.CenterActionAndCancelButtons(continueButton, cancelButton, buttonsPanel, ref _spaceBetweenButtons);
				}
			}
		}

		/// <summary>
		/// State changes can arrive on a worker thread; BeginInvoke queues the handling onto the UI
		/// thread without blocking the sender.
		/// </summary>
		private void CalibrationHandlerCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new CalibrationStateChangedDelegate(OnCalibrationStateChanged), e.OldState, e.NewState);
				return;
			}

			OnCalibrationStateChanged(e.OldState, e.NewState);
		}

		private delegate void CalibrationStateChangedDelegate(CalibratingState oldState, CalibratingState newState);

		/// <summary>
		/// Example: Calibrating to Idle, or any change to Aborted, pops the panel; Idle to Idle or
		/// Calibrating to Completing refreshes buttons and text instead.
		/// </summary>
		private void OnCalibrationStateChanged(CalibratingState oldState, CalibratingState newState)
		{
			AsphaltCalibrate handler = Handler;
			if (handler != null)
			{
				// the completing state calls CompleteCalibration in the ui thread
				// this changes the state repeatedly in a loop so we ignore these changings
				// that only matter for the instrument's logic and not Asphalt
				if (oldState != CalibratingState.Idle && newState == CalibratingState.Idle || // cancel calibration
					newState == CalibratingState.Aborted)	// calibration aborted
				{
					handler.PopPanel();
				}
				else
				{
					UpdateControls();
					UpdateMarqeeText();
					handler.HandleStateChanged(_titleText, oldState);
				}
			}		
		}

		/// <summary>
		/// Scans the batch of changed scalars and stops at the first StatusText1; other scalar
		/// changes do not touch the message.
		/// </summary>
		private void ScalarChanged(object sender, MultipleEventArgs e)
		{
			bool textFieldFound = false;
			for (int i = 0; i < e.Count; i++)
			{
				if (ScalarEventHelper.GetScalarIdFromEventArgs(e[i]) == ScalarIds.StatusText1)
				{
					textFieldFound = true;
					break;
				}
			}
			if (textFieldFound)
			{
				if (InvokeRequired)
				{
					BeginInvoke(new NoParametersDelegate(UpdateMarqeeText));

				}
				else
				{
					UpdateMarqeeText();
				}
			}
		}

		/// <summary>
		/// Starts from the generic calibrating text. In ZeroGap and
		/// WaitingForUserToResolveCalibrationError it uses StatusText1 when that is non-empty.
		/// States and substates not listed keep the generic text.
		/// </summary>
		private void UpdateMarqeeText()
		{
			if (CalibrationHandler != null)
			{
				string mText = Resources.CalibratingUhpZeroHeatFlow;
				switch (CalibrationHandler.CalibratingState)
				{
					case CalibratingState.Calibrating:
						{
							switch ((UhpZeroHeatFlowSubState)CalibrationHandler.SubState)
							{
								case UhpZeroHeatFlowSubState.ZeroGap:
								case UhpZeroHeatFlowSubState.WaitingForUserToResolveCalibrationError:
									if (CalibrationHandler.ScalarPool != null)
									{
										var scalar = CalibrationHandler.ScalarPool[ScalarIds.StatusText1];

										var res = scalar.GetString();
										if (!string.IsNullOrEmpty(res))
											mText = res;
									}
									break;

								case UhpZeroHeatFlowSubState.EquilibrateCrystal:
									mText = Resources.CalibrationFollowInstructions;
									break;
							}
						}
						break;

					case CalibratingState.Completing:
						mText = Resources.CalibrationCompletedReinstatingInstrument;
						break;

					case CalibratingState.GeneratingReport:
						mText = CalibrationHandler.IsGeneratingReport ?
							Resources.CalibrationCompletedGenerateReport :
							Resources.CalibrationCompletedSendToInstrument;
						break;

					case CalibratingState.Completed:
						mText = Resources.CalibrationCompleted;
						break;

					case CalibratingState.Failed:
						mText = Resources.CalibrationFailed;
						break;
				}
				AsphaltApp.Instance.MainAsphaltForm.Message = mText;
			}
		}

		private void PanelSizeChanged(object sender, EventArgs e)
		{
			CenterButtons();
		}

		#endregion

		#region Dispose

		/// <summary>
		/// Clears the status panel link first, unsubscribes before dropping the wrapper, and nulls
		/// Handler last, so callbacks already queued with BeginInvoke find no handler or wrapper
		/// and do nothing.
		/// </summary>
		private void DisposeMain()
		{
			AsphaltApp.Instance.MainAsphaltForm.InstrumentStatusPanel.CalibrationBase = null;

			if (CalibrationHandler != null)
			{
				if (CalibrationHandler.ScalarPool != null)
				{
					CalibrationHandler.ScalarPool.Events.OnChanged -= ScalarChanged;
				}
				CalibrationHandler.CalibrationStateChanged -= CalibrationHandlerCalibrationStateChanged;
				CalibrationHandler = null;
			}

			IInstrument instrument = Instrument;
			if (instrument != null)
			{
				instrument.RunStateChanged -= Instrument_RunStateChanged;
			}

			if (ScalarPanelHelper != null)
			{
				ScalarPanelHelper.Dispose();
				ScalarPanelHelper = null;
			}
			if (ScalarPanelHelperSettings != null)
			{
				ScalarPanelHelperSettings.Dispose();
				ScalarPanelHelperSettings = null;
			}
			Handler = null;
		}
		#endregion Dispose

		#region Button colors

		/// <summary>
		/// Hover colour applies only to visible buttons; OnMouseLeave restores the primary colour.
		/// </summary>
		private void OnMouseEnter(object sender, EventArgs e)
		{
			Button button = sender as Button;
			if (button != null && button.Visible)
				button.ForeColor = MainAsphaltForm.HoverButtonColor;
		}

		private void OnMouseLeave(object sender, EventArgs e)
		{
			Button button = sender as Button;
			if (button != null && button.Visible)
				button.ForeColor = MainAsphaltForm.PrimaryButtonColor;
		}

		#endregion

		#region Event Filtering

		private void OnParameterEditKeyPress(object sender, KeyPressEventArgs e)
		{
			// Delegates numeric-only input filtering to the shared utility.
			AsphaltUtilities.FilterNumericTextBoxInput(sender, e);
		}

		#endregion

		private void Instrument_RunStateChanged(object sender, RunStateEventArgs e)
		{
			if (InvokeRequired)
			{
				// Re-posts the same call onto the UI thread, where InvokeRequired is false, so the
				// second pass falls through to the update.
				BeginInvoke((MethodInvoker)(() => Instrument_RunStateChanged(sender, e)));
				return;
			}
			if (Handler != null)
				UpdateControls();
		}

		/// <summary>
		/// Used by ScalarChanged to post UpdateMarqeeText onto the UI thread.
		/// </summary>
		private delegate void NoParametersDelegate();
	}
}
