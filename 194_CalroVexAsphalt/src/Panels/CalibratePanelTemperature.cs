/*
 * Runs one temperature calibration or temperature check from a WinForms panel, with the
 * AsphaltCalibrate handler driving the steps. On Load it gets a TemperatureCalibrationWrapper from
 * the handler and binds the wrapper's scalar pool to the child controls through two form helpers.
 * It then subscribes to three events: calibration-state changes, scalar changes and instrument
 * run-state changes. Each callback moves itself onto the UI thread and then recomputes which
 * panels and buttons are visible, from the calibrating state, the sub-state and the WhatToDisplay
 * bit flags. Button clicks are forwarded to the handler, and state transitions update the main
 * form's message, save span and offset, or pop the panel. Dispose removes every subscription.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.Utils;

namespace CalroVex.Asphalt.Panels
{
    public class CalibratePanelTemperature : UserControl
    {
        /// <summary>
        /// Bit masks tested against WhatToDisplay, each showing one prompt sub-panel; for example
        /// WhatToDisplay 3072 (1024 + 2048) shows the resistance and temperature reading panels but
        /// not the calculated-temperature panel.
        /// </summary>
        private const int PromptResistanceFlag = 1024;
        private const int PromptTemperatureFlag = 2048;
        private const int PromptAcceptValuesFlag = 4096;

        /// <summary>
        /// Starts at Int32.MaxValue and is passed by reference to every PanelHelper centering call,
        /// so whatever value those calls store carries over from one button layout to the next.
        /// </summary>
        private int _spaceBetweenButtons = Int32.MaxValue;
        /// <summary>
        /// Delegate types used with BeginInvoke to re-run event callbacks on the UI thread.
        /// </summary>
        private delegate void CalibrationStateChangedDelegate(CalibratingState oldState, CalibratingState newState);
        private delegate void NoParametersDelegate();
        /// <summary>
        /// Limits pool list given to the scalar form helper; built in InitializePanelHelper from
        /// the instrument's data support.
        /// </summary>
        private List<ILimitsPool> _limits;
        /// <summary>
        /// Helper that binds the scalar pool to panelCurrentValues; separate from
        /// ScalarPanelHelper, which is built over tableLayoutPanel1.
        /// </summary>
        private WinFormScalarFormControlHelper _panelHelper;
        /// <summary>
        /// Title with the range number filled in; used as the message box caption, as the default
        /// main-form message and as the argument to HandleStateChanged.
        /// </summary>
        private readonly string _titleText;

        private IContainer components;
        private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel1;
        private Panel calibratingPanel;
        private GroupBox beforeCalibrationGroupBox;
        private Label labelInformationText;
        private Panel beforePanel;
        private Label labelExtraInformation;
        private FlowLayoutPanel panelPromptValues;
        private Panel panelTemperatureReading;
        private Label Link_AsphaltTemperatureReading_U;
        private TextBox Link_AsphaltTemperatureReading_E;
        private Label label3;
        private Panel panelResistanceReading;
        private Label Link_AsphaltResistanceReading_U;
        private TextBox Link_AsphaltResistanceReading_E;
        private Label label1;
        private Label label2;
        private Panel panelCalculatedTemperature;
        private Label label4;
        private Label Link_AsphaltTemperatureReading__U;
        private TextBox Link_AsphaltTemperatureReading__E;
        private Label label5;
        private ErrorProvider errorProvider1;
        private Panel panelCheckTemperatureValues;
        private GroupBox settingsGroupBox;
        private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel2;
        private Label Link_AsphaltCheckTemperature_D;
        private Label Link_AsphaltCheckEquilibrationTime_D;
        private TextBox Link_AsphaltCheckTemperature_E;
        private TextBox Link_AsphaltCheckEquilibrationTime_E;
        private Label Link_AsphaltCheckTemperature_U;
        private Label Link_AsphaltCheckEquilibrationTime_U;
        private CheckBox Link_AsphaltUpdateOffsetIfInRange_E;
        private Label label6;
        private Panel panelPromptOnly;
        private Label Link_StatusText2_E;
        private Label Link_StatusText1_E;
        private Panel buttonsPanel;
        private Panel panelCurrentValues;
        private Button acceptButton;
        private Button continueButton;
        private Button cancelButton;
        private Button noButton;
        private Button yesButton;
        private PictureBox warningImage;
        private Label warningText2;
        private Label warningText1;
        private AsphaltAdd.FastTrackAutoAsphaltCalibrationControl autoAsphaltCalibrationControl;
        private Button acceptAndPrintButton;

        /// <summary>
        /// CalibrationType must be assigned before _titleText is built, because RangeType is
        /// derived from it; the title argument is a format string whose first placeholder receives
        /// the range number.
        /// </summary>
        public CalibratePanelTemperature(AsphaltCalibrate handler, string title, AsphaltCalibrationType calibrationType)
        {
            Handler = handler;
            InitializeComponent();
            SizeChanged += PanelSizeChanged;
            CalibrationType = calibrationType;
            _titleText = string.Format(title, TemperatureCalibrationWrapper.GetRangeNumberFromRangeType(RangeType));
            this.BackColor = Color.Transparent;
            AsphaltUtilities.SetGroupBoxForeColor(this, MainAsphaltForm.PrimaryButtonColor);
            autoAsphaltCalibrationControl.FixTableColor();
        }

        public string InformationText
        {
            get => labelInformationText.Text;
            set => labelInformationText.Text = value;
        }

        private AsphaltCalibrate Handler { get; set; }

        /// <summary>
        /// Null until CalibratePanelLoad fetches it from Handler and null again after DisposeMain,
        /// which is why most members check it before use.
        /// </summary>
        private TemperatureCalibrationWrapper CalibrationHandler { get; set; }

        /// <summary>
        /// Returns null when the running application does not implement IHasInstrument.
        /// </summary>
        protected IInstrument Instrument
        {
            get
            {
                IHasInstrument app = MainApp.App as IHasInstrument;

                if (app == null)
                {
                    return null;
                }

                return app.Instrument;
            }
        }

        /// <summary>
        /// Null when the instrument does not implement IInstrumentAr.
        /// </summary>
        protected IInstrumentAr InstrumentAr => Instrument as IInstrumentAr;

        protected WinFormScalarFormControlHelper ScalarPanelHelper { get; private set; }

        private SpanAndOffsetType RangeType => TemperatureCalibrationWrapper.GetRangeTypeFromCalibrationType(CalibrationType);

        private bool IsTemperatureCheck => TemperatureCalibrationWrapper.GetIsTemperatureCheckFromCalibrationType(CalibrationType);

        private AsphaltCalibrationType CalibrationType { get; set; }

        /// <summary>
        /// Returns 0 before the calibration handler exists, so every Show* flag below reads false.
        /// </summary>
        protected int WhatToDisplay
        {
            get
            {
                if (CalibrationHandler == null)
                {
                    return 0;
                }

                return CalibrationHandler.WhatToDisplay;
            }
        }

        private bool ShowPromptTemperature => (WhatToDisplay & PromptTemperatureFlag) != 0;

        private bool ShowPromptResistance => (WhatToDisplay & PromptResistanceFlag) != 0;

        private bool ShowPromptAcceptValue => (WhatToDisplay & PromptAcceptValuesFlag) != 0;

        /// <summary>
        /// Unlike the flag-based properties, this reads CalibrationHandler directly, so callers
        /// need it to be set.
        /// </summary>
        private bool ShowGeneralPrompt => CalibrationHandler.SubState == AsphaltTemperatureCalibrationSubState.PromptAccept;

        /// <summary>
        /// While true, UpdateControls hides the continue button and CenterButtons centers the
        /// cancel button alone.
        /// </summary>
        private bool ChangingValues { get; set; }

        /// <summary>
        /// True only while the handler waits for acceptance that has not yet been given; it
        /// controls the two accept buttons and their centering.
        /// </summary>
        private bool IsWaitingForAccept => CalibrationHandler.IsWaitingForAccept && !CalibrationHandler.CalibrationAccepted;

        /// <summary>
        /// Raises the <see cref="E:Layout"/> event.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            // Button positions depend on the panel width, so they are centered again after every
            // layout pass.
            base.OnLayout(e);
            CenterButtons();
        }

        /// <summary>
        /// The Continue button does one of three things. In the Waiting sub-state with data errors
        /// in the calibration control it shows an error and goes no further. In PromptAccept with
        /// the calibration already accepted it accepts with printing. Otherwise the handler is told
        /// to continue.
        /// </summary>
        private void ContinueButtonClick(object sender, EventArgs e)
        {
            if (Handler != null)
            {
                if (CalibrationHandler != null && CalibrationHandler.SubState == AsphaltTemperatureCalibrationSubState.Waiting
                                              && autoAsphaltCalibrationControl.AnyErrors)
                {
                    TAMessageBox.Show(this, _titleText, Asphalt.Properties.Resources.PleaseFixDataErrorsForCalibration, MessageBoxIcon.Error);
                }
                else if (CalibrationHandler != null && CalibrationHandler.SubState == AsphaltTemperatureCalibrationSubState.PromptAccept && CalibrationHandler.CalibrationAccepted)
                {
                    // Passing true sets DoPrint, so the report step prints and the
                    // generating-report message names the report.
                    AcceptButtonClick(true);
                }
                else
                {
                    Handler.Continue();
                }
            }
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            // Leaving changing-values mode first lets the next UpdateControls show the continue
            // button again.
            ChangingValues = false;
            if (Handler != null)
            {
                Handler.Cancel();
            }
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
        /// DoPrint has to be set before AcceptCalibration, because UpdateMarqeeText reads it later
        /// in the GeneratingReport state to pick its message.
        /// </summary>
        private void AcceptButtonClick(bool doPrint)
        {
            if (Handler != null && CalibrationHandler != null)
            {
                CalibrationHandler.DoPrint = doPrint;

                Handler.AcceptCalibration();
            }
        }

        private void YesButtonClick(object sender, EventArgs e)
        {
            if (Handler != null)
            {
                Handler.ContinueYes();
            }
        }

        private void NoButtonClick(object sender, EventArgs e)
        {
            if (Handler != null)
            {
                Handler.ContinueNo();
            }
        }

        /// <summary>
        /// Skipped in the designer. The pool is bound and the events are hooked before the final
        /// UpdateControls, so the first display matches the handler's current state.
        /// </summary>
        private void CalibratePanelLoad(object sender, EventArgs e)
        {
            if (!DesignMode && (Handler != null))
            {
                CalibrationHandler = Handler.GetCalibrationHandler() as TemperatureCalibrationWrapper;

                CheckParameter.ForNull(CalibrationHandler);

                if (CalibrationHandler != null)
                {
                    InitializePanelHelper(CalibrationHandler.ScalarPool);
                    CalibrationHandler.CalibrationStateChanged += CalibrationHandlerCalibrationStateChanged;
                    autoAsphaltCalibrationControl.CalibrationHandler = CalibrationHandler;
                    autoAsphaltCalibrationControl.IgnoreFailureMessages = true;

                    // Registers the calibration with the main form's status panel; DisposeMain
                    // sets this back to null.
                    AsphaltApp.Instance.MainAsphaltForm.InstrumentStatusPanel.CalibrationBase = CalibrationHandler;

                    // Second helper, built over tableLayoutPanel1 with the same pool and error
                    // provider; DisposeMain disposes it and clears it.
                    ScalarPanelHelper = PanelHelper.InitializePanelHelper(tableLayoutPanel1, CalibrationHandler.ScalarPool, this, errorProvider1, false, true);
                    // ScalarChanged acts only on batches that contain StatusText1.
                    CalibrationHandler.ScalarPool.Events.OnChanged += ScalarChanged;
                }

                // Continue-button visibility depends on whether the instrument is busy or running,
                // so run-state changes refresh the controls.
                Instrument.RunStateChanged += Instrument_RunStateChanged;
                UpdateControls();
            }
        }

        /// <summary>
        /// Recomputes every panel's and button's visibility from the handler state. Layout is
        /// suspended for the whole pass so that the many visibility changes cause a single layout.
        /// </summary>
        private void UpdateControls()
        {
            SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            if (CalibrationHandler != null)
            {
                // While this is true the continue button stays hidden outside calibration.
                bool instrumentIsRunning = Instrument.IsBusy || Instrument.IsRunning;

                InformationText = CalibrationHandler.BeforeCalibrationText;
                // When the calibration cannot run, the information labels are hidden and the
                // warning image and texts appear instead; continue may still be visible but is
                // disabled.
                labelInformationText.Visible = CalibrationHandler.CanRun;
                labelExtraInformation.Visible = CalibrationHandler.CanRun;
                beforePanel.Visible = CalibrationHandler.IsIdle;
                beforeCalibrationGroupBox.Visible = CalibrationHandler.IsIdle;

                warningImage.Visible = !CalibrationHandler.CanRun;
                warningText1.Visible = !CalibrationHandler.CanRun;
                warningText2.Visible = !CalibrationHandler.CanRun;

                // The calibration control is shown while calibrating, while an acceptance is
                // pending, or while idle in a span/offset calibration (but not while idle in a
                // temperature check).
                calibratingPanel.Visible = CalibrationHandler.IsCalibrating ||
                                              IsWaitingForAccept ||
                                              (CalibrationHandler.IsIdle && !IsTemperatureCheck);

                panelTemperatureReading.Visible = ShowPromptTemperature;
                panelResistanceReading.Visible = ShowPromptResistance;
                panelPromptOnly.Visible = ShowGeneralPrompt;
                // The check settings (temperature, equilibration time, update-offset option)
                // appear only while idle in a temperature check.
                panelCheckTemperatureValues.Visible = CalibrationHandler.IsIdle && IsTemperatureCheck;
                panelCalculatedTemperature.Visible = ShowPromptAcceptValue;

                // The prompt container appears in the three prompt sub-states or whenever the
                // check settings are shown; its children are still gated one by one above. For
                // example, PromptValue with WhatToDisplay 2048 shows the container holding only
                // the temperature reading panel.
                panelPromptValues.Visible = (CalibrationHandler.IsCalibrating &&
                                            (CalibrationHandler.SubState == AsphaltTemperatureCalibrationSubState.PromptAcceptValues ||
                                             CalibrationHandler.SubState == AsphaltTemperatureCalibrationSubState.PromptValue ||
                                             CalibrationHandler.SubState == AsphaltTemperatureCalibrationSubState.PromptAccept)) ||
                                             panelCheckTemperatureValues.Visible;

                // During calibration the yes/no and continue buttons follow the handler's allow
                // flags, and cancel is hidden.
                if (CalibrationHandler.IsCalibrating)
                {
                    yesButton.Visible = CalibrationHandler.DoAllowYesNo;
                    noButton.Visible = yesButton.Visible;

                    continueButton.Visible = CalibrationHandler.DoAllowContinue;
                    cancelButton.Visible = false;
                }
                else
                {
                    yesButton.Visible = false;
                    noButton.Visible = false;
                    // Continue needs all of these: the calibration is idle or completed, the
                    // instrument is neither busy nor running, the panel is not in changing-values
                    // mode, and either there is no Guardian or its current user has the
                    // calibrate-instrument setting enabled.
                    continueButton.Visible = ((CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted) && !instrumentIsRunning && !ChangingValues)
                                                 && (MainApp.App.Guardian == null || (MainApp.App.Guardian != null && MainApp.App.Guardian.CurrentUser.IsEnabled(Common.PublicInterfaces.Guardian.SettingConstants.CalibrateInstrumentSetting)));
                    continueButton.Enabled = CalibrationHandler.CanRun;
                    // Cancel stays visible whenever continue is visible, even when disabled; for
                    // example a completed calibration that is not waiting for acceptance, with the
                    // instrument idle, shows continue plus a disabled cancel.
                    cancelButton.Enabled = CalibrationHandler.IsWaitingForAccept || CalibrationHandler.IsIdle;
                    cancelButton.Visible = cancelButton.Enabled || continueButton.Visible;
                }

                // Same condition CenterButtons uses for its accept layout.
                acceptButton.Visible = IsWaitingForAccept;
                acceptAndPrintButton.Visible = IsWaitingForAccept;

                CenterButtons();
            }
            else
            {
                yesButton.Visible = false;
                noButton.Visible = false;
                cancelButton.Visible = false;
                continueButton.Visible = false;
                CenterButtons();
                acceptButton.Visible = false;
                acceptAndPrintButton.Visible = false;
            }

            tableLayoutPanel1.ResumeLayout();
            ResumeLayout();
        }

        /// <summary>
        /// The first matching case sets the layout: yes/no visible gives yes/no/cancel, changing
        /// values centers cancel alone, a pending acceptance gives accept/accept-and-print/cancel,
        /// and anything else gives continue/cancel. Yes/no is checked first, so it wins over an
        /// acceptance that is also pending.
        /// </summary>
        private void CenterButtons()
        {
            if (yesButton.Visible)
            {
                PanelHelper.CenterYesNoAndCancelButtons(yesButton, noButton, cancelButton, buttonsPanel, ref _spaceBetweenButtons);
            }
            else if (ChangingValues)
            {
                PanelHelper.CenterControlInX(cancelButton, buttonsPanel);
            }
            else if (CalibrationHandler != null && IsWaitingForAccept)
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

        /// <summary>
        /// The event can be raised off the UI thread; BeginInvoke queues the call without waiting,
        /// so the old and new states are copied into the argument array.
        /// </summary>
        private void CalibrationHandlerCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new CalibrationStateChangedDelegate(OnCalibrationStateChanged),
                                                        new object[] { e.OldState, e.NewState });
            }
            else
            {
                OnCalibrationStateChanged(e.OldState, e.NewState);
            }
        }

        private void OnCalibrationStateChanged(CalibratingState oldState, CalibratingState newState)
        {
            AsphaltCalibrate app = Handler;

            if (app != null && CalibrationHandler != null)
            {
                // Returning to Idle from any other state pops the panel and returns early,
                // skipping the refresh, the save and HandleStateChanged.
                if ((oldState != CalibratingState.Idle) && (newState == CalibratingState.Idle))
                {
                    app.PopPanel();
                    return;
                }

                // A recorded acceptance is applied first, so the controls and the message that
                // follow reflect it.
                UpdateOnCalibrationStateChanged();
                UpdateControls();
                UpdateMarqeeText();

                // Settings are saved on leaving CompleteCalibration for saving or report
                // generation, or when the calibration has been accepted; from any other state,
                // only a temperature check saves, on entering GeneratingReport.
                if (oldState == CalibratingState.CompleteCalibration)
                {
                    if (newState == CalibratingState.SaveCalibration ||
                        newState == CalibratingState.GeneratingReport ||
                        newState == CalibratingState.Idle ||
                        (CalibrationHandler != null && CalibrationHandler.CalibrationAccepted))

                    {
                        SaveSettings();
                    }
                }
                else
                {
                    if (newState == CalibratingState.GeneratingReport && IsTemperatureCheck)
                    {
                        SaveSettings();
                    }
                }

                // The handler is notified last, after the panel has been brought up to date.
                app.HandleStateChanged(_titleText, oldState);
            }
        }

        /// <summary>
        /// Scans the changed batch for StatusText1 and stops at the first match, so the message is
        /// refreshed at most once per batch.
        /// </summary>
        private void ScalarChanged(object sender, MultipleEventArgs e)
        {
            bool found = false;

            for (int i = 0; i < e.Count; i++)
            {
                if (ScalarEventHelper.GetScalarIdFromEventArgs(e[i]) == ScalarIds.StatusText1)
                {
                    found = true;
                    break;
                }
            }

            if (found)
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
        /// The message starts as the title and is replaced only for the Running sub-states handled
        /// below, completion and report generation; any other state leaves the title.
        /// </summary>
        private void UpdateMarqeeText()
        {
            if (CalibrationHandler != null)
            {
                string message = _titleText;
                switch (CalibrationHandler.CalibratingState)
                {
                    case CalibratingState.Running:
                        switch (CalibrationHandler.SubState)
                        {
                            case AsphaltTemperatureCalibrationSubState.PromptLowTemperature:
                            case AsphaltTemperatureCalibrationSubState.CollectingValues:
                            case AsphaltTemperatureCalibrationSubState.MeasuringValues:
                                if (CalibrationHandler.ScalarPool != null)
                                {
                                    string text = CalibrationHandler.ScalarPool[ScalarIds.StatusText1].GetString();
                                    // An empty status text keeps the title instead of blanking the
                                    // message.
                                    if (!string.IsNullOrEmpty(text))
                                    {
                                        message = text;
                                    }
                                }

                                break;

                            case AsphaltTemperatureCalibrationSubState.ZeroGap:
                                message = Asphalt.Properties.Resources.GapZeroInProgress;
                                break;

                            case AsphaltTemperatureCalibrationSubState.PromptValue:
                                if (CalibrationHandler.ScalarPool != null)
                                {
                                    int pointNumber = CalibrationHandler.ScalarPool[ScalarIds.StatusPointNumber].GetInt();
                                    // The same scalar read as a ValueList gives the point count at
                                    // index 1. A count of 2 picks the low or high wording by
                                    // whether pointNumber is 0; a count of 3 with pointNumber 1
                                    // formats the message with 2 and 3.
                                    int numberOfPoints = ((ValueList)CalibrationHandler.ScalarPool[ScalarIds.StatusPointNumber]).GetInt(1);

                                    if (numberOfPoints == 2)
                                    {
                                        message = (pointNumber == 0) ? Asphalt.Properties.Resources.PleaseEnterLowTemperatureValue : Asphalt.Properties.Resources.PleaseEnterHighTemperatureValue;
                                    }
                                    else
                                    {
                                        message = string.Format(Asphalt.Properties.Resources.PleaseEnterTemperatureValue,
                                            pointNumber + 1, numberOfPoints);
                                    }
                                }

                                break;

                            case AsphaltTemperatureCalibrationSubState.PromptAcceptValues:
                                message = Asphalt.Properties.Resources.PromptAcceptValues;
                                break;
                        }
                        break;

                    case CalibratingState.CompleteCalibration:
                        message = Asphalt.Properties.Resources.CalibrationCompleted;
                        break;

                    case CalibratingState.GeneratingReport:
                        // DoPrint was set by whichever accept button was pressed.
                        message = CalibrationHandler.DoPrint ? Asphalt.Properties.Resources.CompletingCalibrationGeneratingReport : Asphalt.Properties.Resources.CompletingCalibration;
                        break;
                }

                AsphaltApp.Instance.MainAsphaltForm.Message = message;
            }
        }

        /// <summary>
        /// Does nothing unless the handler asks for settings to be saved. A calibration passes its
        /// start and end temperatures and the negation of VerifyingTemperature; a temperature check
        /// passes NaN for both temperatures and true.
        /// </summary>
        private void SaveSettings()
        {
            if (CalibrationHandler != null && CalibrationHandler.DoSaveSettings)
            {
                if (!IsTemperatureCheck)
                {
                    TemperatureCalibrationWrapper.SaveSpanAndOffset(InstrumentAr, RangeType, CalibrationHandler.Span, CalibrationHandler.Offset, CalibrationHandler.StartTemperature, CalibrationHandler.EndTemperature, !CalibrationHandler.VerifyingTemperature);
                }
                else
                {
                    TemperatureCalibrationWrapper.SaveSpanAndOffset(InstrumentAr, RangeType, CalibrationHandler.Span, CalibrationHandler.Offset, double.NaN, double.NaN, true);
                }
            }
        }

        /// <summary>
        /// Applies an acceptance the handler has recorded but not yet carried out; it runs on each
        /// state change, before the controls are refreshed.
        /// </summary>
        protected void UpdateOnCalibrationStateChanged()
        {
            if (CalibrationHandler != null && CalibrationHandler.IsWaitingForAccept && CalibrationHandler.CalibrationAccepted)
            {
                CalibrationHandler.Accept();
            }
        }

        private void PanelSizeChanged(object sender, EventArgs e)
        {
            CenterButtons();
        }

        /// <summary>
        /// Clears the status panel link and removes this control's handlers from the scalar pool,
        /// the calibration wrapper and the instrument, then disposes both helpers. The pool
        /// unsubscription must come before CalibrationHandler is cleared, because the pool is
        /// reached through it.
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

            if (Instrument != null)
            {
                Instrument.RunStateChanged -= Instrument_RunStateChanged;
            }

            if (_panelHelper != null)
            {
                _panelHelper.Dispose();
            }

            if (ScalarPanelHelper != null)
            {
                ScalarPanelHelper.Dispose();
                ScalarPanelHelper = null;
            }

            _panelHelper = null;
            Handler = null;
        }

        /// <summary>
        /// Builds the limits list from the AR instrument's data support and binds the given pool to
        /// panelCurrentValues with errorProvider1 showing errors.
        /// </summary>
        protected void InitializePanelHelper(ScalarPool scalars)
        {
            _limits = new List<ILimitsPool> { GetInstrumentDataSupport(InstrumentAr).Limits };

            CommonComponents.Variables.IVariablesHandler variablesHandler = CommonComponents.ApplicationSupport.ApplicationHelper.VariablesHandler;

            _panelHelper = new WinFormScalarFormControlHelper(scalars,
                                                              variablesHandler,
                                                              variablesHandler.VariablePreferences,
                                                              _limits,
                                                              null,
                                                              0,
                                                              this)
            {
                ErrorProvider = errorProvider1
            };

            if (_panelHelper != null)
            {
                _panelHelper.InitializeForm(panelCurrentValues);
            }
        }

        protected static IInstrumentDataSupport GetInstrumentDataSupport(IInstrument instrument)
        {
            CheckParameter.ForAsFailure(instrument as IInstrumentDataSupport);

            return instrument as IInstrumentDataSupport;
        }

        /// <summary>
        /// Hover colouring applies only to visible buttons; OnMouseLeave restores the primary
        /// colour.
        /// </summary>
        private void OnMouseEnter(object sender, EventArgs e)
        {
            Button but = sender as Button;

            if (but != null && but.Visible)
            {
                but.ForeColor = MainAsphaltForm.HoverButtonColor;
            }
        }

        private void OnMouseLeave(object sender, EventArgs e)
        {
            Button but = sender as Button;

            if (but != null && but.Visible)
            {
                but.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            }
        }

        /// <summary>
        /// Re-enters itself on the UI thread when needed; once DisposeMain has cleared Handler, the
        /// refresh is skipped.
        /// </summary>
        private void Instrument_RunStateChanged(object sender, RunStateEventArgs e)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => Instrument_RunStateChanged(sender, e)));
            }
            else
            {
                if (Handler != null)
                {
                    UpdateControls();
                }
            }
        }

        /// <summary>
        /// Resetting the colour when visibility changes keeps a button that was hidden while
        /// hovered from coming back in the hover colour.
        /// </summary>
        private void ButtonVisibleChanged(object sender, EventArgs e)
        {
            OnMouseLeave(sender, e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // DisposeMain runs whether or not disposing is true, after the designer components are
            // released and before the base class cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            DisposeMain();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. tableLayoutPanel1 holds, in rows 1 to 5, the current values, the
        /// before-calibration panel, the calibration control, the prompt values and the buttons.
        /// The Load handler is also wired here, so CalibratePanelLoad runs when the control first
        /// loads.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CalibratePanelTemperature));
            tableLayoutPanel1 = new AsphaltAdd.TableLayoutPanelNoFlicker();
            calibratingPanel = new Panel();
            autoAsphaltCalibrationControl = new AsphaltAdd.FastTrackAutoAsphaltCalibrationControl();
            beforePanel = new Panel();
            beforeCalibrationGroupBox = new GroupBox();
            warningText2 = new Label();
            warningText1 = new Label();
            warningImage = new PictureBox();
            labelExtraInformation = new Label();
            labelInformationText = new Label();
            panelPromptValues = new FlowLayoutPanel();
            panelTemperatureReading = new Panel();
            label6 = new Label();
            Link_AsphaltTemperatureReading_U = new Label();
            Link_AsphaltTemperatureReading_E = new TextBox();
            label3 = new Label();
            panelResistanceReading = new Panel();
            label2 = new Label();
            Link_AsphaltResistanceReading_U = new Label();
            Link_AsphaltResistanceReading_E = new TextBox();
            label1 = new Label();
            panelCalculatedTemperature = new Panel();
            label4 = new Label();
            Link_AsphaltTemperatureReading__U = new Label();
            Link_AsphaltTemperatureReading__E = new TextBox();
            label5 = new Label();
            panelCheckTemperatureValues = new Panel();
            settingsGroupBox = new GroupBox();
            tableLayoutPanel2 = new AsphaltAdd.TableLayoutPanelNoFlicker();
            Link_AsphaltCheckTemperature_D = new Label();
            Link_AsphaltCheckEquilibrationTime_D = new Label();
            Link_AsphaltCheckTemperature_E = new TextBox();
            Link_AsphaltCheckEquilibrationTime_E = new TextBox();
            Link_AsphaltCheckTemperature_U = new Label();
            Link_AsphaltCheckEquilibrationTime_U = new Label();
            Link_AsphaltUpdateOffsetIfInRange_E = new CheckBox();
            panelPromptOnly = new Panel();
            Link_StatusText2_E = new Label();
            Link_StatusText1_E = new Label();
            panelCurrentValues = new Panel();
            buttonsPanel = new Panel();
            acceptAndPrintButton = new Button();
            noButton = new Button();
            yesButton = new Button();
            cancelButton = new Button();
            continueButton = new Button();
            acceptButton = new Button();
            errorProvider1 = new ErrorProvider(components);
            tableLayoutPanel1.SuspendLayout();
            calibratingPanel.SuspendLayout();
            beforePanel.SuspendLayout();
            beforeCalibrationGroupBox.SuspendLayout();
            ((ISupportInitialize)warningImage).BeginInit();
            panelPromptValues.SuspendLayout();
            panelTemperatureReading.SuspendLayout();
            panelResistanceReading.SuspendLayout();
            panelCalculatedTemperature.SuspendLayout();
            panelCheckTemperatureValues.SuspendLayout();
            settingsGroupBox.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            panelPromptOnly.SuspendLayout();
            buttonsPanel.SuspendLayout();
            ((ISupportInitialize)errorProvider1).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.BackColor = Color.Transparent;
            tableLayoutPanel1.Controls.Add(calibratingPanel, 0, 3);
            tableLayoutPanel1.Controls.Add(beforePanel, 0, 2);
            tableLayoutPanel1.Controls.Add(panelPromptValues, 0, 4);
            tableLayoutPanel1.Controls.Add(panelCurrentValues, 0, 1);
            tableLayoutPanel1.Controls.Add(buttonsPanel, 0, 5);
            tableLayoutPanel1.ForeColor = SystemColors.ButtonHighlight;
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // calibratingPanel
            // 
            resources.ApplyResources(calibratingPanel, "calibratingPanel");
            calibratingPanel.BackColor = Color.Transparent;
            calibratingPanel.Controls.Add(autoAsphaltCalibrationControl);
            calibratingPanel.Name = "calibratingPanel";
            // 
            // autoAsphaltCalibrationControl
            // 
            resources.ApplyResources(autoAsphaltCalibrationControl, "autoAsphaltCalibrationControl");
            autoAsphaltCalibrationControl.CalibrationHandler = null;
            autoAsphaltCalibrationControl.DoHideBeforeInformation = true;
            autoAsphaltCalibrationControl.GraphAxisFontSize = 10;
            autoAsphaltCalibrationControl.IgnoreFailureMessages = false;
            autoAsphaltCalibrationControl.Name = "autoAsphaltCalibrationControl";
            autoAsphaltCalibrationControl.ShowCurrentValue = false;
            autoAsphaltCalibrationControl.ShowThermistorParameters = false;
            // 
            // beforePanel
            // 
            resources.ApplyResources(beforePanel, "beforePanel");
            beforePanel.Controls.Add(beforeCalibrationGroupBox);
            beforePanel.Name = "beforePanel";
            // 
            // beforeCalibrationGroupBox
            // 
            resources.ApplyResources(beforeCalibrationGroupBox, "beforeCalibrationGroupBox");
            beforeCalibrationGroupBox.Controls.Add(warningText2);
            beforeCalibrationGroupBox.Controls.Add(warningText1);
            beforeCalibrationGroupBox.Controls.Add(warningImage);
            beforeCalibrationGroupBox.Controls.Add(labelExtraInformation);
            beforeCalibrationGroupBox.Controls.Add(labelInformationText);
            beforeCalibrationGroupBox.Name = "beforeCalibrationGroupBox";
            beforeCalibrationGroupBox.TabStop = false;
            // 
            // warningText2
            // 
            resources.ApplyResources(warningText2, "warningText2");
            warningText2.Name = "warningText2";
            // 
            // warningText1
            // 
            resources.ApplyResources(warningText1, "warningText1");
            warningText1.Name = "warningText1";
            // 
            // warningImage
            // 
            warningImage.Image = Asphalt.Properties.Resources.warning32;
            resources.ApplyResources(warningImage, "warningImage");
            warningImage.Name = "warningImage";
            warningImage.TabStop = false;
            // 
            // labelExtraInformation
            // 
            resources.ApplyResources(labelExtraInformation, "labelExtraInformation");
            labelExtraInformation.Name = "labelExtraInformation";
            // 
            // labelInformationText
            // 
            resources.ApplyResources(labelInformationText, "labelInformationText");
            labelInformationText.Name = "labelInformationText";
            // 
            // panelPromptValues
            // 
            resources.ApplyResources(panelPromptValues, "panelPromptValues");
            panelPromptValues.Controls.Add(panelTemperatureReading);
            panelPromptValues.Controls.Add(panelResistanceReading);
            panelPromptValues.Controls.Add(panelCalculatedTemperature);
            panelPromptValues.Controls.Add(panelCheckTemperatureValues);
            panelPromptValues.Controls.Add(panelPromptOnly);
            panelPromptValues.Name = "panelPromptValues";
            // 
            // panelTemperatureReading
            // 
            panelTemperatureReading.Controls.Add(label6);
            panelTemperatureReading.Controls.Add(Link_AsphaltTemperatureReading_U);
            panelTemperatureReading.Controls.Add(Link_AsphaltTemperatureReading_E);
            panelTemperatureReading.Controls.Add(label3);
            panelTemperatureReading.ForeColor = SystemColors.ButtonHighlight;
            resources.ApplyResources(panelTemperatureReading, "panelTemperatureReading");
            panelTemperatureReading.Name = "panelTemperatureReading";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // Link_AsphaltTemperatureReading_U
            // 
            resources.ApplyResources(Link_AsphaltTemperatureReading_U, "Link_AsphaltTemperatureReading_U");
            Link_AsphaltTemperatureReading_U.Name = "Link_AsphaltTemperatureReading_U";
            // 
            // Link_AsphaltTemperatureReading_E
            // 
            resources.ApplyResources(Link_AsphaltTemperatureReading_E, "Link_AsphaltTemperatureReading_E");
            Link_AsphaltTemperatureReading_E.Name = "Link_AsphaltTemperatureReading_E";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // panelResistanceReading
            // 
            panelResistanceReading.Controls.Add(label2);
            panelResistanceReading.Controls.Add(Link_AsphaltResistanceReading_U);
            panelResistanceReading.Controls.Add(Link_AsphaltResistanceReading_E);
            panelResistanceReading.Controls.Add(label1);
            panelResistanceReading.ForeColor = SystemColors.ButtonHighlight;
            resources.ApplyResources(panelResistanceReading, "panelResistanceReading");
            panelResistanceReading.Name = "panelResistanceReading";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // Link_AsphaltResistanceReading_U
            // 
            resources.ApplyResources(Link_AsphaltResistanceReading_U, "Link_AsphaltResistanceReading_U");
            Link_AsphaltResistanceReading_U.Name = "Link_AsphaltResistanceReading_U";
            // 
            // Link_AsphaltResistanceReading_E
            // 
            resources.ApplyResources(Link_AsphaltResistanceReading_E, "Link_AsphaltResistanceReading_E");
            Link_AsphaltResistanceReading_E.Name = "Link_AsphaltResistanceReading_E";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // panelCalculatedTemperature
            // 
            panelCalculatedTemperature.Controls.Add(label4);
            panelCalculatedTemperature.Controls.Add(Link_AsphaltTemperatureReading__U);
            panelCalculatedTemperature.Controls.Add(Link_AsphaltTemperatureReading__E);
            panelCalculatedTemperature.Controls.Add(label5);
            panelCalculatedTemperature.ForeColor = SystemColors.ButtonHighlight;
            resources.ApplyResources(panelCalculatedTemperature, "panelCalculatedTemperature");
            panelCalculatedTemperature.Name = "panelCalculatedTemperature";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // Link_AsphaltTemperatureReading__U
            // 
            resources.ApplyResources(Link_AsphaltTemperatureReading__U, "Link_AsphaltTemperatureReading__U");
            Link_AsphaltTemperatureReading__U.Name = "Link_AsphaltTemperatureReading__U";
            // 
            // Link_AsphaltTemperatureReading__E
            // 
            resources.ApplyResources(Link_AsphaltTemperatureReading__E, "Link_AsphaltTemperatureReading__E");
            Link_AsphaltTemperatureReading__E.Name = "Link_AsphaltTemperatureReading__E";
            Link_AsphaltTemperatureReading__E.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // panelCheckTemperatureValues
            // 
            resources.ApplyResources(panelCheckTemperatureValues, "panelCheckTemperatureValues");
            panelCheckTemperatureValues.Controls.Add(settingsGroupBox);
            panelCheckTemperatureValues.Name = "panelCheckTemperatureValues";
            // 
            // settingsGroupBox
            // 
            resources.ApplyResources(settingsGroupBox, "settingsGroupBox");
            settingsGroupBox.Controls.Add(tableLayoutPanel2);
            settingsGroupBox.ForeColor = SystemColors.ButtonHighlight;
            settingsGroupBox.Name = "settingsGroupBox";
            settingsGroupBox.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.Controls.Add(Link_AsphaltCheckTemperature_D, 0, 0);
            tableLayoutPanel2.Controls.Add(Link_AsphaltCheckEquilibrationTime_D, 0, 1);
            tableLayoutPanel2.Controls.Add(Link_AsphaltCheckTemperature_E, 1, 0);
            tableLayoutPanel2.Controls.Add(Link_AsphaltCheckEquilibrationTime_E, 1, 1);
            tableLayoutPanel2.Controls.Add(Link_AsphaltCheckTemperature_U, 2, 0);
            tableLayoutPanel2.Controls.Add(Link_AsphaltCheckEquilibrationTime_U, 2, 1);
            tableLayoutPanel2.Controls.Add(Link_AsphaltUpdateOffsetIfInRange_E, 0, 2);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // Link_AsphaltCheckTemperature_D
            // 
            resources.ApplyResources(Link_AsphaltCheckTemperature_D, "Link_AsphaltCheckTemperature_D");
            Link_AsphaltCheckTemperature_D.Name = "Link_AsphaltCheckTemperature_D";
            // 
            // Link_AsphaltCheckEquilibrationTime_D
            // 
            resources.ApplyResources(Link_AsphaltCheckEquilibrationTime_D, "Link_AsphaltCheckEquilibrationTime_D");
            Link_AsphaltCheckEquilibrationTime_D.Name = "Link_AsphaltCheckEquilibrationTime_D";
            // 
            // Link_AsphaltCheckTemperature_E
            // 
            Link_AsphaltCheckTemperature_E.ForeColor = SystemColors.WindowText;
            resources.ApplyResources(Link_AsphaltCheckTemperature_E, "Link_AsphaltCheckTemperature_E");
            Link_AsphaltCheckTemperature_E.Name = "Link_AsphaltCheckTemperature_E";
            // 
            // Link_AsphaltCheckEquilibrationTime_E
            // 
            resources.ApplyResources(Link_AsphaltCheckEquilibrationTime_E, "Link_AsphaltCheckEquilibrationTime_E");
            Link_AsphaltCheckEquilibrationTime_E.Name = "Link_AsphaltCheckEquilibrationTime_E";
            // 
            // Link_AsphaltCheckTemperature_U
            // 
            resources.ApplyResources(Link_AsphaltCheckTemperature_U, "Link_AsphaltCheckTemperature_U");
            Link_AsphaltCheckTemperature_U.ForeColor = SystemColors.ButtonHighlight;
            Link_AsphaltCheckTemperature_U.Name = "Link_AsphaltCheckTemperature_U";
            // 
            // Link_AsphaltCheckEquilibrationTime_U
            // 
            resources.ApplyResources(Link_AsphaltCheckEquilibrationTime_U, "Link_AsphaltCheckEquilibrationTime_U");
            Link_AsphaltCheckEquilibrationTime_U.Name = "Link_AsphaltCheckEquilibrationTime_U";
            // 
            // Link_AsphaltUpdateOffsetIfInRange_E
            // 
            resources.ApplyResources(Link_AsphaltUpdateOffsetIfInRange_E, "Link_AsphaltUpdateOffsetIfInRange_E");
            tableLayoutPanel2.SetColumnSpan(Link_AsphaltUpdateOffsetIfInRange_E, 3);
            Link_AsphaltUpdateOffsetIfInRange_E.Name = "Link_AsphaltUpdateOffsetIfInRange_E";
            Link_AsphaltUpdateOffsetIfInRange_E.UseVisualStyleBackColor = true;
            // 
            // panelPromptOnly
            // 
            panelPromptOnly.Controls.Add(Link_StatusText2_E);
            panelPromptOnly.Controls.Add(Link_StatusText1_E);
            resources.ApplyResources(panelPromptOnly, "panelPromptOnly");
            panelPromptOnly.Name = "panelPromptOnly";
            // 
            // Link_StatusText2_E
            // 
            resources.ApplyResources(Link_StatusText2_E, "Link_StatusText2_E");
            Link_StatusText2_E.ForeColor = SystemColors.ButtonHighlight;
            Link_StatusText2_E.Name = "Link_StatusText2_E";
            // 
            // Link_StatusText1_E
            // 
            resources.ApplyResources(Link_StatusText1_E, "Link_StatusText1_E");
            Link_StatusText1_E.Name = "Link_StatusText1_E";
            // 
            // panelCurrentValues
            // 
            resources.ApplyResources(panelCurrentValues, "panelCurrentValues");
            panelCurrentValues.Name = "panelCurrentValues";
            // 
            // buttonsPanel
            // 
            resources.ApplyResources(buttonsPanel, "buttonsPanel");
            buttonsPanel.Controls.Add(acceptAndPrintButton);
            buttonsPanel.Controls.Add(noButton);
            buttonsPanel.Controls.Add(yesButton);
            buttonsPanel.Controls.Add(cancelButton);
            buttonsPanel.Controls.Add(continueButton);
            buttonsPanel.Controls.Add(acceptButton);
            buttonsPanel.Name = "buttonsPanel";
            // 
            // acceptAndPrintButton
            // 
            resources.ApplyResources(acceptAndPrintButton, "acceptAndPrintButton");
            acceptAndPrintButton.BackColor = Color.Transparent;
            acceptAndPrintButton.FlatAppearance.BorderColor = Color.Black;
            acceptAndPrintButton.FlatAppearance.BorderSize = 0;
            acceptAndPrintButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
            acceptAndPrintButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
            acceptAndPrintButton.ForeColor = Color.White;
            acceptAndPrintButton.Image = Asphalt.Properties.Resources.ButtonBackground;
            acceptAndPrintButton.Name = "acceptAndPrintButton";
            acceptAndPrintButton.UseMnemonic = false;
            acceptAndPrintButton.UseVisualStyleBackColor = false;
            acceptAndPrintButton.Click += AcceptAndPrintButtonClick;
            // 
            // noButton
            // 
            resources.ApplyResources(noButton, "noButton");
            noButton.BackColor = Color.Transparent;
            noButton.FlatAppearance.BorderColor = Color.Black;
            noButton.FlatAppearance.BorderSize = 0;
            noButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
            noButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
            noButton.ForeColor = Color.White;
            noButton.Image = Asphalt.Properties.Resources.ButtonBackground;
            noButton.Name = "noButton";
            noButton.UseVisualStyleBackColor = false;
            noButton.VisibleChanged += ButtonVisibleChanged;
            noButton.Click += NoButtonClick;
            noButton.MouseEnter += OnMouseEnter;
            noButton.MouseLeave += OnMouseLeave;
            // 
            // yesButton
            // 
            resources.ApplyResources(yesButton, "yesButton");
            yesButton.BackColor = Color.Transparent;
            yesButton.FlatAppearance.BorderColor = Color.Black;
            yesButton.FlatAppearance.BorderSize = 0;
            yesButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
            yesButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
            yesButton.ForeColor = Color.White;
            yesButton.Image = Asphalt.Properties.Resources.ButtonBackground;
            yesButton.Name = "yesButton";
            yesButton.UseVisualStyleBackColor = false;
            yesButton.VisibleChanged += ButtonVisibleChanged;
            yesButton.Click += YesButtonClick;
            yesButton.MouseEnter += OnMouseEnter;
            yesButton.MouseLeave += OnMouseLeave;
            // 
            // cancelButton
            // 
            resources.ApplyResources(cancelButton, "cancelButton");
            cancelButton.BackColor = Color.Transparent;
            cancelButton.FlatAppearance.BorderColor = Color.Black;
            cancelButton.FlatAppearance.BorderSize = 0;
            cancelButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
            cancelButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
            cancelButton.ForeColor = Color.White;
            cancelButton.Image = Asphalt.Properties.Resources.ButtonBackground;
            cancelButton.Name = "cancelButton";
            cancelButton.UseVisualStyleBackColor = false;
            cancelButton.VisibleChanged += ButtonVisibleChanged;
            cancelButton.Click += CancelButtonClick;
            cancelButton.MouseEnter += OnMouseEnter;
            cancelButton.MouseLeave += OnMouseLeave;
            // 
            // continueButton
            // 
            resources.ApplyResources(continueButton, "continueButton");
            continueButton.BackColor = Color.Transparent;
            continueButton.FlatAppearance.BorderColor = Color.Black;
            continueButton.FlatAppearance.BorderSize = 0;
            continueButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
            continueButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
            continueButton.ForeColor = Color.White;
            continueButton.Image = Asphalt.Properties.Resources.ButtonBackground;
            continueButton.Name = "continueButton";
            continueButton.UseVisualStyleBackColor = false;
            continueButton.VisibleChanged += ButtonVisibleChanged;
            continueButton.Click += ContinueButtonClick;
            continueButton.MouseEnter += OnMouseEnter;
            continueButton.MouseLeave += OnMouseLeave;
            // 
            // acceptButton
            // 
            resources.ApplyResources(acceptButton, "acceptButton");
            acceptButton.BackColor = Color.Transparent;
            acceptButton.FlatAppearance.BorderColor = Color.Black;
            acceptButton.FlatAppearance.BorderSize = 0;
            acceptButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
            acceptButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
            acceptButton.ForeColor = Color.White;
            acceptButton.Image = Asphalt.Properties.Resources.ButtonBackground;
            acceptButton.Name = "acceptButton";
            acceptButton.UseVisualStyleBackColor = false;
            acceptButton.Click += AcceptButtonClick;
            acceptButton.MouseEnter += OnMouseEnter;
            acceptButton.MouseLeave += OnMouseLeave;
            // 
            // errorProvider1
            // 
            errorProvider1.ContainerControl = this;
            // 
            // CalibratePanelTemperature
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Window;
            Controls.Add(tableLayoutPanel1);
            Name = "CalibratePanelTemperature";
            Load += CalibratePanelLoad;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            calibratingPanel.ResumeLayout(false);
            calibratingPanel.PerformLayout();
            beforePanel.ResumeLayout(false);
            beforeCalibrationGroupBox.ResumeLayout(false);
            beforeCalibrationGroupBox.PerformLayout();
            ((ISupportInitialize)warningImage).EndInit();
            panelPromptValues.ResumeLayout(false);
            panelPromptValues.PerformLayout();
            panelTemperatureReading.ResumeLayout(false);
            panelTemperatureReading.PerformLayout();
            panelResistanceReading.ResumeLayout(false);
            panelResistanceReading.PerformLayout();
            panelCalculatedTemperature.ResumeLayout(false);
            panelCalculatedTemperature.PerformLayout();
            panelCheckTemperatureValues.ResumeLayout(false);
            panelCheckTemperatureValues.PerformLayout();
            settingsGroupBox.ResumeLayout(false);
            settingsGroupBox.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            panelPromptOnly.ResumeLayout(false);
            panelPromptOnly.PerformLayout();
            buttonsPanel.ResumeLayout(false);
            ((ISupportInitialize)errorProvider1).EndInit();
            ResumeLayout(false);
        }
    }
}
