/*
 * Hosts a microscope display control and a microscope settings control, and passes the Microscope
 * and Instrument it is given on to both of them. On Load it subscribes to the microscope's
 * StatusChanged event and the instrument's RunStateChanged event. Each handler moves to the UI
 * thread when needed and calls EnableControls, which shows or enables the camera reconnect button
 * and the hide-panel check box. Both objects must be set before Load, because the subscriptions
 * are made only there. Dispose removes the handlers from whatever objects are current at that
 * time.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.InstrumentARUI.Panels.Microscope
{
    public partial class MicroscopeControl : UserControl
    {
        IMicroscopeAccessory _microscope = null;
        IInstrumentAr _instrument = null;

        public MicroscopeControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// False when no instrument is assigned, so the hide-panel check box stays enabled in that
        /// case.
        /// </summary>
        bool IsTestRunning
        {
            get
            {
                return Instrument != null && Instrument.IsRunning;
            }
        }

        /// <summary>
        /// Falls back to NotPresent when no microscope is assigned.
        /// </summary>
        MicroscopeConfigurationType ConfigurationType
        {
            get
            {
                MicroscopeConfigurationType mctype = MicroscopeConfigurationType.NotPresent;
                if (Microscope != null)
                {
                    mctype = Microscope.ConfigurationType;
                }

                return mctype;
            }
        }

        /// <summary>
        /// Masks the configuration with HasCameraConfiguration and compares the result with
        /// NotPresent; this decides whether the hide-panel check box is visible.
        /// </summary>
        bool ConnectedToCamera
        {
            get
            {
                return (ConfigurationType & MicroscopeConfigurationType.HasCameraConfiguration) !=
                                            MicroscopeConfigurationType.NotPresent;
            }
        }

        /// <summary>
        /// Setting this also updates both child controls. Event subscription happens only in Load,
        /// so assign it before the control loads.
        /// </summary>
        public IMicroscopeAccessory Microscope
        {
            get
            {
                return _microscope;
            }

            set
            {
                _microscope = value;
                this.microscopeDisplayControl.Microscope = value;
                this.microscopeSettingsControl.Microscope = value;
            }
        }

        /// <summary>
        /// Like Microscope, this is forwarded to both child controls and must be set before Load
        /// for run-state events to reach this control.
        /// </summary>
        public IInstrumentAr Instrument
        {
            get
            {
                return _instrument;
            }

            set
            {
               _instrument = value;
               this.microscopeDisplayControl.Instrument = value;
               this.microscopeSettingsControl.Instrument = value;
            }
        }

        /// <summary>
        /// Skipped in the designer. Subscribing first and then calling EnableControls gives the
        /// controls the right initial state.
        /// </summary>
        private void MicroscopeControl_Load(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                if (Microscope != null)
                {
                    Microscope.StatusChanged += Microscope_StatusChanged;
                }

                ConnectInstrumentEvents();

                EnableControls();
            }
        }

        /// <summary>
        /// The reconnect button is disabled when there is no instrument, or while the instrument is
        /// busy or running. The check box is hidden without a camera configuration and disabled
        /// only while a test is running.
        /// </summary>
        void EnableControls()
        {
            this.checkBoxMinimizeTrios.Visible = ConnectedToCamera;
            this.checkBoxMinimizeTrios.Enabled = !IsTestRunning;

            bool enabled = false;
            if (Instrument != null)
            {
                enabled = !Instrument.IsBusy && !Instrument.IsRunning;
            }

            this.buttonReconnectCamera.Enabled = enabled;
        }

        /// <summary>
        /// Lets a method with no parameters be posted to the UI thread.
        /// </summary>
        delegate void NoParametersDelegate();

        /// <summary>
        /// The status event may be raised off the UI thread. In that case the update is queued with
        /// BeginInvoke and does not wait to run.
        /// </summary>
        void Microscope_StatusChanged(object sender, EventArgs e)
        {
            if (CalroVex.Utils.MainApp.App.InvokeRequiredForUI)
            {
                CalroVex.Utils.MainApp.App.BeginInvokeForUI(new NoParametersDelegate(MicroscopeStatusChanged));
            }
            else
            {
                MicroscopeStatusChanged();
            }
        }

        void MicroscopeStatusChanged()
        {
            EnableControls();
        }

        /// <summary>
        /// Removes the handlers from the current Microscope and Instrument. If either was replaced
        /// after Load, the handler on the earlier object stays attached.
        /// </summary>
        void DisposeMain()
        {
            if (Microscope != null)
            {
                Microscope.StatusChanged -= Microscope_StatusChanged;
            }

            DisconnectInstrumentEvents();
        }

        /// <summary>
        /// Sends a toggle command, not an explicit state, on every change of the check box. Nothing
        /// is sent if the application does not handle commands.
        /// </summary>
        private void checkBoxMinimizeTrios_CheckedChanged(object sender, EventArgs e)
        {
            if (CalroVex.Utils.MainApp.App is CalroVex.Utils.ICmdConsumer)
            {
                (CalroVex.Utils.MainApp.App as CalroVex.Utils.ICmdConsumer).HandleCmd(new CalroVex.Utils.MenuItemWrapper("ToggleMinimizeTrios"));
            }
        }

        /// <summary>
        /// Ignored when no microscope is assigned or while it is capturing video.
        /// </summary>
        private void buttonReconnectCamera_Click(object sender, EventArgs e)
        {
            if (Microscope != null && !Microscope.CapturingVideo)
            {
                Microscope.ReconnectCamera();
            }
        }

        #region -- Instrument Events --
        private void ConnectInstrumentEvents()
        {
            if (Instrument != null)
            {
                Instrument.RunStateChanged += InstrumentRunStateChanged;
            }
        }

        private void DisconnectInstrumentEvents()
        {
            if (Instrument != null)
            {
                Instrument.RunStateChanged -= InstrumentRunStateChanged;
            }
        }

        /// <summary>
        /// Handled the same way as status changes: the call to EnableControls is posted to the UI
        /// thread when required.
        /// </summary>
        private void InstrumentRunStateChanged(object sender, RunStateEventArgs e)
        {
            if (CalroVex.Utils.MainApp.App.InvokeRequiredForUI)
            {
                CalroVex.Utils.MainApp.App.BeginInvokeForUI(new NoParametersDelegate(EnableControls));
            }
            else
            {
                EnableControls();
            }
        }
        #endregion

        private void microscopeDisplayControl_AutoSizeChanged(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// DisposeMain runs whether or not disposing is true, so the event handlers are detached
        /// before the base class disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            DisposeMain();
            base.Dispose(disposing);
        }
    }
}
