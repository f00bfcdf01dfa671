/*
 * Hosts a Windows Forms test panel that drives geometry calibrations (inertia, friction,
 * rotational mapping), two zero-gap flows and a set-temperature command on the instrument returned
 * by InstrumentArFactory. The constructor builds the instrument, the temperature service and the
 * calibration wrapper, and subscribes temperature events that write to labels. Calibration buttons
 * run synchronously through the wrapper and turn green on success, while the required-calibrations
 * button turns buttons blue. Zero Gap 2 and Set Temperature await async calls whose
 * CancellationTokenSource lives in a field only while the call runs, so the matching Cancel button
 * can reach it. Label writes that may come from other threads go through helpers that marshal onto
 * the UI thread with BeginInvoke.
 */
using Immutable2;
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CalroVex.Common.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;
using CalroVex.Utils;
using DcrLogger = CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.DcrLogger;
using Trios.Bqr.Instrument.Geometry;
using Trios.Bqr.Instrument.Temperature;
using Trios.Bqr.Instrument.Temperature.Responses;
using Trios.Bqr.TouchscreenLink.Handlers.ZeroGap;
using Trios.Bqr.TouchscreenLink.Shared;

namespace Trios.Bqr.IntegrationTests
{
    public class BqrGeometryCalibrationTestUserControl : UserControl
    {
        #region Event(s)

        /// <summary>
        /// Raised with EventArgs.Empty by btnMethodList_Click, which the designer wires to the
        /// "Select Different Method" button.
        /// </summary>
        public event EventHandler SelectDifferentMethod;

        #endregion


        #region Field(s)

        /// <summary>
        /// Set by Monitor when its polling loop ends, including after an exception, so a waiter can
        /// tell the loop has stopped.
        /// </summary>
        private readonly ManualResetEvent _monitorStoppedEvt = new ManualResetEvent(false);
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Built in the constructor with a logger and replaced by each calibration click with one
        /// built without a logger; whichever was stored last is the one
        /// GetRequiredGeometryCalibrationsAsync uses.
        /// </summary>
        private GeometryCalibrationHandlerWrapper _bqrGeometryCalibrationWrapper;
        private readonly IArGapControlBackground _arGapControl;
        private readonly IInstrumentArFactory _instrumentFactory;
        private readonly IBqrTemperature _bqrTemperature;
        private readonly IGeometryCalibrationScheduleProvider _calibrationScheduleProvider;
        private readonly CalroVex.CommonComponents.InstrumentAR.IInstrumentAr _instrumentAr;
        /// <summary>
        /// Holds a source only while ZeroGapAsync is awaited; it is null before and after, so
        /// btnCancelZeroGap_Click's null-conditional Cancel does nothing then.
        /// </summary>
        private CancellationTokenSource _zeroGapCancellationTokenSource;
        /// <summary>
        /// Same lifetime rule as the zero-gap source, but for SetTemperatureAsync and
        /// btnSetTempCancel_Click.
        /// </summary>
        private CancellationTokenSource _setTempCancellationTokenSource;

        #endregion


        #region Ctor(s)

        public BqrGeometryCalibrationTestUserControl()
        {
            InitializeComponent();

            _instrumentFactory = new InstrumentArFactory();
            _instrumentAr = _instrumentFactory.GetInstrumentAr();
            _arGapControl = _instrumentFactory.GetArGapControlBackground();

            // The console-and-file logger is passed to the factory as its fallback, with an empty
            // per-type dictionary, and the factory returns the logger used by the schedule
            // provider and the first calibration wrapper.
            IDcrLogger consoleAndFileLogger = new DcrLogger.ConsoleAndFileLogger(new TimeProvider());
            IDcrLogger logger = new DcrLogger
                        .DcrLoggerFactory(ImmutableDictionary<Type, IDcrLogger>.Empty, consoleAndFileLogger)
                        .GetLogger(typeof(BqrGeometryCalibrationTestUserControl));

            _bqrTemperature = new BqrTemperature(_instrumentFactory, new TimeoutHelperFactory(new TimeProvider()));
            // Event handlers may run off the UI thread, so they go through the marshalling
            // helpers; the current temperature is taken from the second tuple item and shown with
            // two decimals.
            _bqrTemperature.CurrentTemperatureChanged += (s, a) => SetLabelText(lblSetTempCurrentTemp, $"{a.Item2:0.00}");
            _bqrTemperature.AtTargetTemperatureChanged += (s, a) => SetLabelBackground(lblSetTempAtTargetTempLED, a ? Color.Green : Color.Red);
            // These reads come after the subscriptions and overwrite the designer's placeholder
            // texts "35.00" and "25.00" with the service's present values.
            lblSetTempCurrentTemp.Text = $"{_bqrTemperature.CurrentTemperature:0.00}";
            txtSetTempDesiredTemp.Text = $"{_bqrTemperature.TargetTemperature:0.00}";

            _calibrationScheduleProvider = new GeometryCalibrationScheduleProviderFromFiles(new FileProvider(), MainApp.App.Prefs, logger);
            _bqrGeometryCalibrationWrapper = new GeometryCalibrationHandlerWrapper(new CalroVex.CommonComponents.InstrumentAR.CmdProxy.ArCalibrationProxy((CalroVex.CommonComponents.InstrumentAR.ArInstrument)_instrumentAr), logger);
        }

        /// <summary>
        /// Async void, so callers cannot await it; any exception from the provider or wrapper
        /// surfaces on the UI synchronization context rather than to button1_Click.
        /// </summary>
        private async void GetRequiredGeometryCalibrationsAsync()
        {
            // The continuation after this await resumes on the UI context. The 500 is passed
            // through to the provider unchanged.
            var schedule = await _calibrationScheduleProvider.GetGeometryCalibrationScheduleAsync(500, CancellationToken.None).ConfigureAwait(true);
            // The wrapper compares the instrument against the loaded schedule and returns the
            // calibrations it reports as required.
            IImmutableList<GeometryCalibration> geometryCalibrations = _bqrGeometryCalibrationWrapper.GetRequiredGeometryCalibrations(_instrumentAr, schedule);

            // Each required type paints its button blue, and a ZeroGap entry paints both zero-gap
            // buttons. Types not matched here are ignored, and buttons already green or blue are
            // never reset, so colours accumulate across clicks.
            foreach(var calibration in geometryCalibrations)
            {
                if(calibration.Type == CalibrationType.Friction)
                {
                    btnFriction.BackColor = Color.Blue;
                }
                if(calibration.Type == CalibrationType.Inertia)
                {
                    btnInertia.BackColor = Color.Blue;
                }
                if(calibration.Type == CalibrationType.RotationalMapping)
                {
                    btnRotationalMapping.BackColor = Color.Blue;
                }
                if(calibration.Type == CalibrationType.ZeroGap)
                {
                    btnZeroGap.BackColor = Color.Blue;
                    btnZeroGap2.BackColor = Color.Blue;
                }
            }
        }

        #endregion


        #region Geometry Interia
        /// <summary>
        /// Runs an inertia calibration on the UI thread, blocking it until RunCalibration returns.
        /// If no geometry matches the serial number, or it is not a RheologyGeometry, the method
        /// returns early and the status label is left showing Processing.
        /// </summary>
        private void btnInertia_Click(object sender, EventArgs e)
        {
            lblCalibrationSelected.Text = "Geometry Inertia";
            lblStatus.Text = $"{CalibrationStatus.Processing}";

            var geometrySerialNo = "500384123818";
            using var geometryManager = new GeometryManager();
            // FindGeometries takes the serial as a long, so the string is converted first;
            // FirstOrDefault gives null when nothing matches, caught by the check below.
            var geometryDoc = (GeometryDoc)geometryManager.FindGeometries(Convert.ToInt64(geometrySerialNo)).FirstOrDefault();
            if (geometryDoc is null) return;

            if (geometryDoc.Geometry is not RheologyGeometry rheologyGeometry) return;
            _bqrGeometryCalibrationWrapper = new GeometryCalibrationHandlerWrapper(new CalroVex.CommonComponents.InstrumentAR.CmdProxy.ArCalibrationProxy((CalroVex.CommonComponents.InstrumentAR.ArInstrument)_instrumentAr), dcrLogger: null);

            lblStatus.Text = $"{CalibrationStatus.Processing}";
            // No extra arguments are passed for inertia; the call returns a success flag and error
            // details as a tuple.
            var (runCalibrationResult, runCalibrationResultErrorDetails) = _bqrGeometryCalibrationWrapper.RunCalibration(
                _instrumentAr,
                CalibrationType.Inertia,
                null);

            // Any result other than true falls to the else branch; only this handler appends the
            // error message to the status text.
            if (runCalibrationResult == true)
            {
                lblStatus.Text = $"{CalibrationStatus.Completed}";
                btnInertia.BackColor = Color.Green;
            }
            else
            {
                lblStatus.Text = $"{CalibrationStatus.Errored}{runCalibrationResultErrorDetails.ErrorMessage}";
            }
        }
        #endregion

        /// <summary>
        /// Same flow as the inertia handler with CalibrationType.Friction: early return leaves
        /// Processing shown, success turns the button green, failure shows only the Errored status.
        /// </summary>
        private void btnFriction_Click(object sender, EventArgs e)
        {
            lblCalibrationSelected.Text = "Geometry Friction";
            lblStatus.Text = $"{CalibrationStatus.Processing}";

            var geometrySerialNo = "500384123818";
            using var geometryManager = new GeometryManager();
            var geometryDoc = (GeometryDoc)geometryManager.FindGeometries(Convert.ToInt64(geometrySerialNo)).FirstOrDefault();
            if (geometryDoc is null) return;

            if (geometryDoc.Geometry is not RheologyGeometry rheologyGeometry) return;

            _bqrGeometryCalibrationWrapper = new GeometryCalibrationHandlerWrapper(new CalroVex.CommonComponents.InstrumentAR.CmdProxy.ArCalibrationProxy((CalroVex.CommonComponents.InstrumentAR.ArInstrument)_instrumentAr), dcrLogger: null);

            lblStatus.Text = $"{CalibrationStatus.Processing}";
            var (runCalibrationResult, runCalibrationResultErrorDetails) = _bqrGeometryCalibrationWrapper.RunCalibration(
                _instrumentAr,
                CalibrationType.Friction,
                null);

            if (runCalibrationResult == true)
            {
                lblStatus.Text = $"{CalibrationStatus.Completed}";
                btnFriction.BackColor = Color.Green;
            }
            else
            {
                lblStatus.Text = $"{CalibrationStatus.Errored}";
            }
        }

        /// <summary>
        /// Unlike inertia and friction, only a missing geometry stops this handler; it does not
        /// check for a RheologyGeometry before running.
        /// </summary>
        private void btnRotationalMapping_Click(object sender, EventArgs e)
        {
            lblCalibrationSelected.Text = "Geometry Rotational Mapping";
            lblStatus.Text = $"{CalibrationStatus.Processing}";

            var geometrySerialNo = "500384123818";
            using var geometryManager = new GeometryManager();
            var geometryDoc = (GeometryDoc)geometryManager.FindGeometries(Convert.ToInt64(geometrySerialNo)).FirstOrDefault();
            if (geometryDoc is null) return;

            _bqrGeometryCalibrationWrapper = new GeometryCalibrationHandlerWrapper(new CalroVex.CommonComponents.InstrumentAR.CmdProxy.ArCalibrationProxy((CalroVex.CommonComponents.InstrumentAR.ArInstrument)_instrumentAr), dcrLogger: null);

            // Passed as-is to RunCalibration as the rotational-mapping arguments, in this order:
            // the full mapping type, then the value 1.
            var calibrationArgs = new System.Collections.Generic.List<object>
            {
                BearingMappingType.Full,
                1
            };
            lblStatus.Text = $"{CalibrationStatus.Processing}";
            var (runCalibrationResult, runCalibrationResultErrorDetails) = _bqrGeometryCalibrationWrapper.RunCalibration(
                _instrumentAr,
                CalibrationType.RotationalMapping,
                calibrationArgs);

            if (runCalibrationResult == true)
            {
                lblStatus.Text = $"{CalibrationStatus.Completed}";
                btnRotationalMapping.BackColor = Color.Green;
            }
            else
            {
                lblStatus.Text = $"{CalibrationStatus.Errored}";
            }
        }


        /// <summary>
        /// Starts the event-driven zero-gap flow. The handler is configured before Perform is
        /// called so the first state change already reaches GapStateChangedHandler. The button is
        /// disabled here and nothing in the shown code enables it again; it also starts disabled in
        /// the designer.
        /// </summary>
        private void btnZeroGap_Click(object sender, EventArgs e)
        {
            try
            {
                btnZeroGap.Enabled = false;

                var zeroGapHandler = _instrumentFactory.GetZeroGapHandler();
                zeroGapHandler.AllowUserHeadMovement = true;
                zeroGapHandler.RaiseHeadAction = ZeroGapRaiseHeadAction.WaitSignalOnUserInterface;
                // Each click attaches new handlers to whatever GetZeroGapHandler returns;
                // GapStateChangedHandler only detaches itself on the success state.
                zeroGapHandler.ActivityStateChanged += (s, a) => { };
                zeroGapHandler.GapStateChanged += GapStateChangedHandler;
                zeroGapHandler.Perform();
            }
            catch (System.Exception ex)
            {
                TAMessageBox.Show($"{ex}", "btnZeroGap_Click Exception", MessageBoxIcon.Error, "");
            }
        }

        /// <summary>
        /// Drives the zero-gap state machine from the handler's events. Every state is first shown
        /// in lblStatus; success detaches this handler and turns the button green, the
        /// not-raised-head state answers the prompt by raising the head, and the other listed
        /// states only wait for the next event.
        /// </summary>
        private void GapStateChangedHandler(object sender, ZeroGapEventArgs e)
        {
            try
            {
                var zeroGapHandler = sender as IZeroGapHandler;
                if (zeroGapHandler is null)
                {
                    // A sender that is not an IZeroGapHandler cannot be answered or detached, so
                    // this throws into the catch below, which writes it to lblException.
                    throw new System.NullReferenceException("zeroGapHandler is null");
                }
                ZeroGapStateChanged(e.GapState, lblStatus);
                switch (e.GapState)
                {
                    case GapStatus.CalibratingZeroGapSuccessfully:
                        zeroGapHandler.GapStateChanged -= GapStateChangedHandler;
                        btnZeroGap.BackColor = Color.Green;
                        break;
                    case GapStatus.GapNotSet_WaitingForGapUpdateFromInstrument:
                        // still in progress
                        break;
                    case GapStatus.GapIsSetToZero_UserPromptedToMoveHeadUp:
                        // still in progress
                        break;
                    case GapStatus.GapIsSetToZero_UserHasNotRaisedHead:
                        // Answers the prompt that RaiseHeadAction WaitSignalOnUserInterface leads
                        // to, telling the handler to raise the head; the flow then continues with
                        // later GapStateChanged events.
                        zeroGapHandler.PromptRaiseHeadComplete(doRaiseHead: true);
                        break;
                    case GapStatus.CalibratingZeroGapInProgress:
                        // still in progress
                        break;
                    case GapStatus.GapIsSetToZero_WaitingForReplyFromInstrument:
                        // still in progress
                        break;
                }
            }
            catch(Exception ex)
            {
                SetLabelText(lblException, $"Exception: {ex}");
            }
        }

        /// <summary>
        /// Shows the enum name followed by its numeric value in parentheses. Off the UI thread it
        /// re-posts itself with BeginInvoke and returns without waiting.
        /// </summary>
        private static void ZeroGapStateChanged(GapStatus gapStatus, Label label)
        {
            if (label.InvokeRequired)
            {
                label.BeginInvoke((MethodInvoker)delegate { ZeroGapStateChanged(gapStatus, label); });
                return;
            }
            label.Text = $"{gapStatus} ({(int)gapStatus})";
        }

        /// <summary>
        /// Sleeps in 500 ms steps until the token is cancelled, so cancellation is noticed up to
        /// half a second late; any exception goes to lblException before the stopped event is set.
        /// </summary>
        private void Monitor(System.Threading.CancellationToken cancellationToken)
        {
            try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    Thread.Sleep(500);
                }
            }
            catch (Exception ex)
            {
                SetLabelText(lblException, $"Exception: {ex}");
            }
            finally
            {
                _monitorStoppedEvt.Set();
            }
        }

        /// <summary>
        /// When called from another thread, BeginInvoke queues the same call on the label's UI
        /// thread and returns at once; the queued call then finds InvokeRequired false and sets the
        /// text.
        /// </summary>
        private static void SetLabelText(Label label, string text)
        {
            if (label.InvokeRequired)
            {
                label.BeginInvoke((MethodInvoker)delegate { SetLabelText(label, text); });
                return;
            }
            label.Text = text;
        }

        /// <summary>
        /// Same marshalling pattern as SetLabelText, for the background colour used as the
        /// at-target indicator.
        /// </summary>
        private static void SetLabelBackground(Label label, Color color)
        {
            if (label.InvokeRequired)
            {
                label.BeginInvoke((MethodInvoker)delegate { SetLabelBackground(label, color); });
                return;
            }
            label.BackColor = color;
        }

        /// <summary>
        /// Runs the awaitable zero-gap flow on a fresh factory and BqrGeometry rather than the
        /// shared fields. Both zero-gap buttons are disabled during the call; the finally block
        /// re-enables only this one and clears the cancellation source.
        /// </summary>
        private async void btnZeroGap2_Click(object sender, EventArgs e)
        {
            btnZeroGap2.Enabled = false;
            var pretiousCursor = this.Cursor;
            try
            {
                this.Cursor = Cursors.WaitCursor;

                btnZeroGap.Enabled = false;

                // The text box holds seconds: "60" becomes 60 and is passed as 60000 ms below,
                // while unparseable text gives -1, which is passed unchanged. Typing -1 yields the
                // same -1.
                if (!int.TryParse(txtZeroGapTimeout.Text, out int timeoutInSec))
                {
                    timeoutInSec = -1;
                }

                var instrumentFactory = new InstrumentArFactory();
                var bqrGeometry = new BqrGeometry(instrumentFactory, new TimeoutHelperFactory(new TimeProvider()));

                // Created just before the await and cleared in finally, which keeps
                // btnCancelZeroGap_Click pointed at the running call only.
                _zeroGapCancellationTokenSource = new CancellationTokenSource();
                btnCancelZeroGap.Enabled = true;
                var response = await bqrGeometry.ZeroGapAsync(
                    zeroGapRaiseHeadAction: ZeroGapRaiseHeadAction.WaitSignalOnUserInterface,
                    timeoutInSec == -1 ? timeoutInSec : timeoutInSec * 1000,
                    cancellationToken: _zeroGapCancellationTokenSource.Token);

                // The message box is shown from a thread-pool task, so this handler reaches its
                // finally block without waiting for the box to close. Error details are read only
                // when Ok is false.
                System.Threading.Tasks.Task.Run(() => TAMessageBox.Show(
                    response.Ok ? "The gap has been zeroed." : $"{response.Error.Code}: {response.Error.Detail}",
                    response.Ok ? "Success" : "Error",
                    response.Ok ? MessageBoxIcon.Exclamation : MessageBoxIcon.Error,
                    ""));

                if (response.Ok)
                {
                    btnZeroGap2.BackColor = Color.Green;
                }

            }
            catch (Exception ex)
            {
                TAMessageBox.Show($"{ex}", "btnZeroGap2_Click Exception", MessageBoxIcon.Error, "");
            }
            finally
            {
                this.Cursor = pretiousCursor;
                btnCancelZeroGap.Enabled = false;
                btnZeroGap2.Enabled = true;
                _zeroGapCancellationTokenSource = null;
            }
        }

        /// <summary>
        /// Requests cancellation of the zero-gap call in flight; any exception thrown from Cancel,
        /// including from registered callbacks, is reported in a message box.
        /// </summary>
        private void btnCancelZeroGap_Click(object sender, EventArgs e)
        {
            try
            {
                _zeroGapCancellationTokenSource?.Cancel();
            }
            catch (Exception ex)
            {
                TAMessageBox.Show($"{ex}", "btnCancelZeroGap_Click Exception", MessageBoxIcon.Error, "");
            }
        }

        /// <summary>
        /// Parses timeout and temperature, starts an elapsed-time ticker, awaits
        /// SetTemperatureAsync and reports the result. Returning early on an unparseable
        /// temperature still runs the outer finally, so the cursor and button state are restored.
        /// </summary>
        private async void btnSetTemp_Click(object sender, EventArgs e)
        {
            btnSetTemp.Enabled = false;
            var previousCursor = this.Cursor;
            var timerCancellationTokenSource = new CancellationTokenSource();
            try
            {
                this.Cursor = Cursors.WaitCursor;
                btnSetTemp.Enabled = false;
                lblSetTempElapsedTime.Text = "0.00";

                // Same seconds-to-milliseconds rule as zero gap: "60" becomes 60000, unparseable
                // text gives -1.
                if (!int.TryParse(txtSetTempTimeout.Text, out int timeoutInSec))
                {
                    timeoutInSec = -1;
                }
                if (!double.TryParse(txtSetTempDesiredTemp.Text, out double desiredTemp))
                {
                    return;
                }

                _setTempCancellationTokenSource = new CancellationTokenSource();
                btnSetTempCancel.Enabled = true;

                // The ticker runs on the thread pool from the current time and writes through
                // SetLabelText, which marshals to the UI thread.
                System.Threading.Tasks.Task.Run(() => SetTempTimerAsync(DateTime.Now, timerCancellationTokenSource.Token));
                SetTemperatureResponse response = null;
                try
                {
                    response = await _bqrTemperature.SetTemperatureAsync(
                        desiredTemp,
                        timeoutInSec == -1 ? timeoutInSec : timeoutInSec * 1000,
                        cancellationToken: _setTempCancellationTokenSource.Token);
                }
                finally
                {
                    // Cancelling in finally stops the ticker whether SetTemperatureAsync
                    // completes, is cancelled or throws.
                    timerCancellationTokenSource.Cancel();
                }

                // Shown from a thread-pool task so the handler does not wait for it;
                // response.Error is read only on failure.
                System.Threading.Tasks.Task.Run(() => TAMessageBox.Show(
                    response.Ok ? "The temperature has been set." : $"{response.Error.Code}: {response.Error.Detail}",
                    response.Ok ? "Success" : "Error",
                    response.Ok ? MessageBoxIcon.Exclamation : MessageBoxIcon.Error,
                    ""));
            }
            catch (Exception ex)
            {
                TAMessageBox.Show($"{ex}", "btnSetTemp_Click Exception", MessageBoxIcon.Error, "");
            }
            finally
            {
                this.Cursor = previousCursor;
                btnSetTempCancel.Enabled = false;
                btnSetTemp.Enabled = true;
                _setTempCancellationTokenSource = null;
            }
        }

        /// <summary>
        /// Updates the elapsed-seconds label about every 100 ms with one decimal, so 2.34 s shows
        /// "2.3". Cancellation makes Task.Delay throw; the empty catch swallows that, and the loop
        /// condition then ends the loop.
        /// </summary>
        private async void SetTempTimerAsync(DateTime startTime, System.Threading.CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    var deltaTime = DateTime.Now - startTime;
                    SetLabelText(lblSetTempElapsedTime, $"{deltaTime.TotalSeconds:0.0}");
                    await System.Threading.Tasks.Task.Delay(100, cancellationToken).ConfigureAwait(false);
                }
                catch { }
            }
        }

        /// <summary>
        /// Cancels the set-temperature call in flight, if any, and reports exceptions from Cancel
        /// in a message box.
        /// </summary>
        private void btnSetTempCancel_Click(object sender, EventArgs e)
        {
            try
            {
                _setTempCancellationTokenSource?.Cancel();
            }
            catch (Exception ex)
            {
                TAMessageBox.Show($"{ex}", "btnSetTempCancel_Click Exception", MessageBoxIcon.Error, "");
            }
        }

        private void btnMethodList_Click(object sender, EventArgs e)
        {
            this.SelectDifferentMethod?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Starts the required-calibration lookup without awaiting it, so this click returns before
        /// the buttons are recoloured.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            GetRequiredGeometryCalibrationsAsync();
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer container released by Dispose; the controls below are created and laid out in
        /// InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Label label2;
        private Button btnInertia;
        private Label label1;
        private Button btnFriction;
        private Button btnRotationalMapping;
        private Button btnZeroGap;
        private Label label3;
        private Label label4;
        private Label lblCalibrationSelected;
        private Label label5;
        private Label lblStatus;
        private Panel panel1;
        private Label lblGap;
        private Label lblException;
        private Button btnZeroGap2;
        private Button btnCancelZeroGap;
        private Label label6;
        private TextBox txtZeroGapTimeout;
        private TextBox txtSetTempTimeout;
        private Label label7;
        private Button btnSetTempCancel;
        private Button btnSetTemp;
        private TextBox txtSetTempDesiredTemp;
        private Label label8;
        private Label label9;
        private Label lblSetTempCurrentTemp;
        private Label label11;
        private Label label12;
        private Label lblSetTempElapsedTime;
        private Label label14;
        private Label lblSetTempAtTargetTempLED;
        private Label label13;
        private Button btnSelectDifferentMethod;
        private Button button1;
        private Label label10;

        /// <summary>
        /// Disposes the designer container only when called from Dispose(true), then lets the base
        /// class release the control and its children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control, wires the button Click events to the handlers above and sets
        /// defaults: both timeouts "60", both Cancel buttons and the first Zero Gap button
        /// disabled, and the at-target indicator red. Layout is suspended while properties are set
        /// and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.btnInertia = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnFriction = new System.Windows.Forms.Button();
            this.btnRotationalMapping = new System.Windows.Forms.Button();
            this.btnZeroGap = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblCalibrationSelected = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblException = new System.Windows.Forms.Label();
            this.lblGap = new System.Windows.Forms.Label();
            this.btnZeroGap2 = new System.Windows.Forms.Button();
            this.btnCancelZeroGap = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.txtZeroGapTimeout = new System.Windows.Forms.TextBox();
            this.txtSetTempTimeout = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.btnSetTempCancel = new System.Windows.Forms.Button();
            this.btnSetTemp = new System.Windows.Forms.Button();
            this.txtSetTempDesiredTemp = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.lblSetTempCurrentTemp = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.lblSetTempElapsedTime = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.lblSetTempAtTargetTempLED = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.btnSelectDifferentMethod = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(21, 150);
            this.label2.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(875, 55);
            this.label2.TabIndex = 6;
            this.label2.Text = "Start calibration by clicking button below";
            // 
            // btnInertia
            // 
            this.btnInertia.AutoSize = true;
            this.btnInertia.Location = new System.Drawing.Point(24, 238);
            this.btnInertia.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.btnInertia.Name = "btnInertia";
            this.btnInertia.Size = new System.Drawing.Size(395, 100);
            this.btnInertia.TabIndex = 7;
            this.btnInertia.Text = "Inertia";
            this.btnInertia.UseVisualStyleBackColor = true;
            this.btnInertia.Click += new System.EventHandler(this.btnInertia_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(787, 21);
            this.label1.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(680, 76);
            this.label1.TabIndex = 8;
            this.label1.Text = "Geometry Calibration";
            // 
            // btnFriction
            // 
            this.btnFriction.AutoSize = true;
            this.btnFriction.Location = new System.Drawing.Point(24, 410);
            this.btnFriction.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.btnFriction.Name = "btnFriction";
            this.btnFriction.Size = new System.Drawing.Size(395, 100);
            this.btnFriction.TabIndex = 9;
            this.btnFriction.Text = "Friction";
            this.btnFriction.UseVisualStyleBackColor = true;
            this.btnFriction.Click += new System.EventHandler(this.btnFriction_Click);
            // 
            // btnRotationalMapping
            // 
            this.btnRotationalMapping.AutoSize = true;
            this.btnRotationalMapping.Location = new System.Drawing.Point(24, 579);
            this.btnRotationalMapping.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.btnRotationalMapping.Name = "btnRotationalMapping";
            this.btnRotationalMapping.Size = new System.Drawing.Size(395, 100);
            this.btnRotationalMapping.TabIndex = 10;
            this.btnRotationalMapping.Text = "Rotational Mapping";
            this.btnRotationalMapping.UseVisualStyleBackColor = true;
            this.btnRotationalMapping.Click += new System.EventHandler(this.btnRotationalMapping_Click);
            // 
            // btnZeroGap
            // 
            this.btnZeroGap.AutoSize = true;
            this.btnZeroGap.Enabled = false;
            this.btnZeroGap.Location = new System.Drawing.Point(24, 742);
            this.btnZeroGap.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.btnZeroGap.Name = "btnZeroGap";
            this.btnZeroGap.Size = new System.Drawing.Size(395, 100);
            this.btnZeroGap.TabIndex = 11;
            this.btnZeroGap.Text = "Zero Gap";
            this.btnZeroGap.UseVisualStyleBackColor = true;
            this.btnZeroGap.Click += new System.EventHandler(this.btnZeroGap_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(1216, 150);
            this.label3.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(160, 55);
            this.label3.TabIndex = 13;
            this.label3.Text = "Status";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(24, 19);
            this.label4.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(279, 55);
            this.label4.TabIndex = 14;
            this.label4.Text = "Calibration: ";
            // 
            // lblCalibrationSelected
            // 
            this.lblCalibrationSelected.AutoSize = true;
            this.lblCalibrationSelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCalibrationSelected.Location = new System.Drawing.Point(288, 19);
            this.lblCalibrationSelected.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblCalibrationSelected.Name = "lblCalibrationSelected";
            this.lblCalibrationSelected.Size = new System.Drawing.Size(825, 55);
            this.lblCalibrationSelected.TabIndex = 15;
            this.lblCalibrationSelected.Text = "Choose calibration to start on left side";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(24, 224);
            this.label5.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(173, 55);
            this.label5.TabIndex = 16;
            this.label5.Text = "Status:";
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.Location = new System.Drawing.Point(296, 224);
            this.lblStatus.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(101, 55);
            this.lblStatus.TabIndex = 17;
            this.lblStatus.Text = "Idle";
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.Controls.Add(this.lblException);
            this.panel1.Controls.Add(this.lblGap);
            this.panel1.Controls.Add(this.lblStatus);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.lblCalibrationSelected);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Location = new System.Drawing.Point(1219, 238);
            this.panel1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1147, 603);
            this.panel1.TabIndex = 12;
            // 
            // lblException
            // 
            this.lblException.AutoSize = true;
            this.lblException.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblException.Location = new System.Drawing.Point(24, 465);
            this.lblException.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblException.Name = "lblException";
            this.lblException.Size = new System.Drawing.Size(248, 55);
            this.lblException.TabIndex = 19;
            this.lblException.Text = "Exception:";
            // 
            // lblGap
            // 
            this.lblGap.AutoSize = true;
            this.lblGap.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGap.Location = new System.Drawing.Point(24, 358);
            this.lblGap.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblGap.Name = "lblGap";
            this.lblGap.Size = new System.Drawing.Size(128, 55);
            this.lblGap.TabIndex = 18;
            this.lblGap.Text = "Gap:";
            // 
            // btnZeroGap2
            // 
            this.btnZeroGap2.AutoSize = true;
            this.btnZeroGap2.Location = new System.Drawing.Point(24, 856);
            this.btnZeroGap2.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.btnZeroGap2.Name = "btnZeroGap2";
            this.btnZeroGap2.Size = new System.Drawing.Size(395, 100);
            this.btnZeroGap2.TabIndex = 14;
            this.btnZeroGap2.Text = "Zero Gap 2";
            this.btnZeroGap2.UseVisualStyleBackColor = true;
            this.btnZeroGap2.Click += new System.EventHandler(this.btnZeroGap2_Click);
            // 
            // btnCancelZeroGap
            // 
            this.btnCancelZeroGap.Enabled = false;
            this.btnCancelZeroGap.Location = new System.Drawing.Point(803, 856);
            this.btnCancelZeroGap.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.btnCancelZeroGap.Name = "btnCancelZeroGap";
            this.btnCancelZeroGap.Size = new System.Drawing.Size(173, 100);
            this.btnCancelZeroGap.TabIndex = 15;
            this.btnCancelZeroGap.Text = "Cancel";
            this.btnCancelZeroGap.UseVisualStyleBackColor = true;
            this.btnCancelZeroGap.Click += new System.EventHandler(this.btnCancelZeroGap_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(464, 856);
            this.label6.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(273, 32);
            this.label6.TabIndex = 16;
            this.label6.Text = "Timeout in Seconds:";
            // 
            // txtZeroGapTimeout
            // 
            this.txtZeroGapTimeout.Location = new System.Drawing.Point(472, 894);
            this.txtZeroGapTimeout.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.txtZeroGapTimeout.Name = "txtZeroGapTimeout";
            this.txtZeroGapTimeout.Size = new System.Drawing.Size(260, 38);
            this.txtZeroGapTimeout.TabIndex = 17;
            this.txtZeroGapTimeout.Text = "60";
            this.txtZeroGapTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtSetTempTimeout
            // 
            this.txtSetTempTimeout.Location = new System.Drawing.Point(1109, 1061);
            this.txtSetTempTimeout.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.txtSetTempTimeout.Name = "txtSetTempTimeout";
            this.txtSetTempTimeout.Size = new System.Drawing.Size(260, 38);
            this.txtSetTempTimeout.TabIndex = 21;
            this.txtSetTempTimeout.Text = "60";
            this.txtSetTempTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(1101, 1023);
            this.label7.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(273, 32);
            this.label7.TabIndex = 20;
            this.label7.Text = "Timeout in Seconds:";
            // 
            // btnSetTempCancel
            // 
            this.btnSetTempCancel.Enabled = false;
            this.btnSetTempCancel.Location = new System.Drawing.Point(1757, 1013);
            this.btnSetTempCancel.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.btnSetTempCancel.Name = "btnSetTempCancel";
            this.btnSetTempCancel.Size = new System.Drawing.Size(173, 100);
            this.btnSetTempCancel.TabIndex = 19;
            this.btnSetTempCancel.Text = "Cancel";
            this.btnSetTempCancel.UseVisualStyleBackColor = true;
            this.btnSetTempCancel.Click += new System.EventHandler(this.btnSetTempCancel_Click);
            // 
            // btnSetTemp
            // 
            this.btnSetTemp.AutoSize = true;
            this.btnSetTemp.Location = new System.Drawing.Point(664, 1023);
            this.btnSetTemp.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.btnSetTemp.Name = "btnSetTemp";
            this.btnSetTemp.Size = new System.Drawing.Size(395, 100);
            this.btnSetTemp.TabIndex = 18;
            this.btnSetTemp.Text = "Set Temperature";
            this.btnSetTemp.UseVisualStyleBackColor = true;
            this.btnSetTemp.Click += new System.EventHandler(this.btnSetTemp_Click);
            // 
            // txtSetTempDesiredTemp
            // 
            this.txtSetTempDesiredTemp.Location = new System.Drawing.Point(328, 1052);
            this.txtSetTempDesiredTemp.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.txtSetTempDesiredTemp.Name = "txtSetTempDesiredTemp";
            this.txtSetTempDesiredTemp.Size = new System.Drawing.Size(185, 38);
            this.txtSetTempDesiredTemp.TabIndex = 23;
            this.txtSetTempDesiredTemp.Text = "25.00";
            this.txtSetTempDesiredTemp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(320, 1013);
            this.label8.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(289, 32);
            this.label8.TabIndex = 22;
            this.label8.Text = "Desired Temperature:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(27, 1013);
            this.label9.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(285, 32);
            this.label9.TabIndex = 24;
            this.label9.Text = "Current Temperature:";
            // 
            // lblSetTempCurrentTemp
            // 
            this.lblSetTempCurrentTemp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSetTempCurrentTemp.Location = new System.Drawing.Point(35, 1044);
            this.lblSetTempCurrentTemp.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblSetTempCurrentTemp.Name = "lblSetTempCurrentTemp";
            this.lblSetTempCurrentTemp.Size = new System.Drawing.Size(186, 52);
            this.lblSetTempCurrentTemp.TabIndex = 25;
            this.lblSetTempCurrentTemp.Text = "35.00";
            this.lblSetTempCurrentTemp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(229, 1044);
            this.label11.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(72, 55);
            this.label11.TabIndex = 26;
            this.label11.Text = "°C";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(536, 1044);
            this.label12.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(72, 55);
            this.label12.TabIndex = 27;
            this.label12.Text = "°C";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSetTempElapsedTime
            // 
            this.lblSetTempElapsedTime.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSetTempElapsedTime.Location = new System.Drawing.Point(1451, 1054);
            this.lblSetTempElapsedTime.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblSetTempElapsedTime.Name = "lblSetTempElapsedTime";
            this.lblSetTempElapsedTime.Size = new System.Drawing.Size(237, 52);
            this.lblSetTempElapsedTime.TabIndex = 29;
            this.lblSetTempElapsedTime.Text = "0.00";
            this.lblSetTempElapsedTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(1443, 1023);
            this.label14.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(244, 32);
            this.label14.TabIndex = 28;
            this.label14.Text = "Elapsed Seconds:";
            // 
            // lblSetTempAtTargetTempLED
            // 
            this.lblSetTempAtTargetTempLED.BackColor = System.Drawing.Color.Red;
            this.lblSetTempAtTargetTempLED.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSetTempAtTargetTempLED.Location = new System.Drawing.Point(2008, 1044);
            this.lblSetTempAtTargetTempLED.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblSetTempAtTargetTempLED.Name = "lblSetTempAtTargetTempLED";
            this.lblSetTempAtTargetTempLED.Size = new System.Drawing.Size(39, 35);
            this.lblSetTempAtTargetTempLED.TabIndex = 30;
            this.lblSetTempAtTargetTempLED.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(2061, 1049);
            this.label13.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(299, 32);
            this.label13.TabIndex = 31;
            this.label13.Text = "At Target Temperature";
            // 
            // btnSelectDifferentMethod
            // 
            this.btnSelectDifferentMethod.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectDifferentMethod.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnSelectDifferentMethod.Location = new System.Drawing.Point(45, 21);
            this.btnSelectDifferentMethod.Name = "btnSelectDifferentMethod";
            this.btnSelectDifferentMethod.Size = new System.Drawing.Size(552, 102);
            this.btnSelectDifferentMethod.TabIndex = 32;
            this.btnSelectDifferentMethod.Text = "Select Different Method";
            this.btnSelectDifferentMethod.UseVisualStyleBackColor = true;
            this.btnSelectDifferentMethod.Click += new System.EventHandler(this.btnMethodList_Click);
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.button1.Location = new System.Drawing.Point(581, 366);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(552, 177);
            this.button1.TabIndex = 33;
            this.button1.Text = "Highlight Required Calibration";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new System.Drawing.Point(571, 283);
            this.label10.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(578, 39);
            this.label10.TabIndex = 34;
            this.label10.Text = "Blue = Required, Green = Completed";
            // 
            // BqrGeometryCalibrationTestUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.label10);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.btnSelectDifferentMethod);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.lblSetTempAtTargetTempLED);
            this.Controls.Add(this.lblSetTempElapsedTime);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.lblSetTempCurrentTemp);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.txtSetTempDesiredTemp);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.txtSetTempTimeout);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.btnSetTempCancel);
            this.Controls.Add(this.btnSetTemp);
            this.Controls.Add(this.txtZeroGapTimeout);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.btnCancelZeroGap);
            this.Controls.Add(this.btnZeroGap2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnZeroGap);
            this.Controls.Add(this.btnRotationalMapping);
            this.Controls.Add(this.btnFriction);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnInertia);
            this.Controls.Add(this.label2);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "BqrGeometryCalibrationTestUserControl";
            this.Size = new System.Drawing.Size(6155, 2865);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
