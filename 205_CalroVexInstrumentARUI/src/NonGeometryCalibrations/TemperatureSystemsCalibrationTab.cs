/*
 * Shows calibration sections for temperature accessories, and a label instead when no temperature
 * system is connected. The full constructor builds the controls, puts the UHP zero-heat-flow and
 * auto-asphalt sections into _sections, sets their visibility and subscribes to the active
 * instrument's run-state, master and temperature-system events. A temperature-system change reruns
 * the visibility pass on the control's thread, while run-state and master changes are passed to
 * both sections. On load each section is connected to the active instrument. RefreshFromSettings
 * has no body in this class, so a stored open section changes nothing, and disposal unsubscribes
 * only if a subscription was made.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.RheologyGeneralUI;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentGeneralUI;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using Properties = CalroVex.Rheology.AR.InstrumentARUI.Properties;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    /// <summary>
    /// Provides calibration for temperature accessories.
    /// </summary>
    public class TemperatureSystemsCalibrationTab : DocTabBase
    {
        #region Private Fields

        /// <summary>
        /// Read in the load handler and disconnected on dispose; the null-conditional calls cover a
        /// settings object of another type.
        /// </summary>
        private readonly TemperatureSystemsCalibrationViewSettings _viewSettings;
        /// <summary>
        /// Only the sections in this array receive Connect and run-state notifications; the
        /// no-system label is not part of it.
        /// </summary>
        private readonly CalibrationSectionBase[] _sections;
        /// <summary>
        /// Stays null for an instance built with the parameterless constructor, because
        /// ConnectEvents is never called then.
        /// </summary>
        private IInstrumentAr _connectedInstrument;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Creates the temperature systems calibration tab instance.
        /// </summary>
        /// <param name="doc">The parent document for this tab.</param>
        /// <param name="settings">The current settings for this tab.</param>
        public TemperatureSystemsCalibrationTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            Title = Properties.Resources.TemperatureSystemsCalibrationTabName;
            // Unlike the service tab, a mismatched settings type is not reported here.
            // _viewSettings then stays null and fails later on load.
            _viewSettings = settings as TemperatureSystemsCalibrationViewSettings;
            _viewSettings?.ConnectView(this);
            InitializeComponent();
            // Built after InitializeComponent, since the two section fields are null until it
            // runs.
            _sections = new CalibrationSectionBase[]
            {
                uhpZeroHeatFlowSection1, autoAsphaltSection1
            };
            ShowOrHideSections();
            ConnectEvents();
        }

        /// <summary>
        /// Creates the temperature systems calibration tab instance.
        /// </summary>
        public TemperatureSystemsCalibrationTab()
        {
        }

        private void ConnectEvents()
        {
            // The instrument is taken once here; a later change of active instrument is not
            // followed by this subscription.
            var instrument = ArUiApplicationHelper.ActiveInstrument;
            _connectedInstrument = instrument;
            instrument.RunStateChanged += InstrumentRunStateChanged;
            instrument.MasterChanged += InstrumentMasterChanged;
            var controllers = ArInstrumentHelper.GetInstrumentControllers(instrument);
            controllers.TemperatureControl.TemperatureSystemChanged += TemperatureControlTemperatureSystemChanged;
        }

        private void DisconnectEvents()
        {
            IInstrumentAr instrument = _connectedInstrument;
            // Returns early when nothing was subscribed, e.g. for a designer instance, so
            // disposing never dereferences a null instrument.
            if (instrument == null)
            {
                return;
            }
            instrument.RunStateChanged -= InstrumentRunStateChanged;
            instrument.MasterChanged -= InstrumentMasterChanged;
            IArInstrumentControllers controllers = ArInstrumentHelper.GetInstrumentControllers(instrument);
            controllers.TemperatureControl.TemperatureSystemChanged -= TemperatureControlTemperatureSystemChanged;
        }

        /// <summary>
        /// A constructor-like interface for creating default view settings.
        /// </summary>
        /// <returns>The default view settings for tab instances.</returns>
        public static IAppViewSettings CreateDefaultViewSettings()
        {
            // Used where a new tab needs settings of the right concrete type.
            return new TemperatureSystemsCalibrationViewSettings();
        }

        /// <summary>
        /// Refreshes the controls based on settings currently in the settings object.
        /// </summary>
        public override void RefreshFromSettings()
        {
        }

        #endregion Constructors

        #region Protected Methods

        /// <summary>
        /// Cleans up the managed and non-managed resources.
        /// </summary>
        /// <param name="disposing">True to dispose the managed resources.</param>
        protected void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                // Handlers are removed from the instrument they were attached to.
                DisconnectEvents();
                // Runs after DisconnectEvents, so both the instrument handlers and the settings
                // link are released when disposing.
                _viewSettings?.DisconnectView();
            }
        } // DisposeMain method


        #endregion Protected Methods

        /// <summary>
        /// Shows hide sections based on the temperature system and other states.
        /// </summary>
        private void ShowOrHideSections()
        {
            // Suspending both layouts applies the three visibility changes in one pass at the
            // resume calls.
            SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            IInstrumentAr instrument = ArUiApplicationHelper.ActiveInstrument;

            bool canCalibrate = MainApp.App.GuardianCanCalibrate;

            IArInstrumentControllers controllers = ArInstrumentHelper.GetInstrumentControllers(instrument);
            IArTemperatureControl tempController = controllers.TemperatureControl;
            // Shown only for a UHP system without an upper temperature system fitted, and only
            // when calibration is allowed.
            uhpZeroHeatFlowSection1.Visible = (tempController.CurrentTemperatureSystem == TemperatureSystem.UHP &&
                                               !tempController.IsUpperTemperatureSystemFitted) &&
                                              canCalibrate;

            // Any connected temperature system is enough for the auto-asphalt section, as long as
            // calibration is allowed.
            autoAsphaltSection1.Visible = tempController.TemperatureSystemConnected && canCalibrate;

            // Does not depend on permission: with a system connected but no calibrate right, both
            // sections and the label are hidden and the panel is empty; with nothing connected,
            // the label shows.
            noTemperatureSystemLabel.Visible = !tempController.TemperatureSystemConnected;
            flowLayoutPanel1.ResumeLayout();
            ResumeLayout();
        }

        #region public Write Properties

        private void InstrumentMasterChanged(object sender, System.EventArgs e)
        {
            // Queues the update onto the control's thread when the event comes from another
            // thread; a master change reuses the run-state path.
            if (InvokeRequired)
            {
                BeginInvoke(new NoParametersDelegate(OnRunStateChanged));
            }
            else
            {
                OnRunStateChanged();
            }
        }

        private void InstrumentRunStateChanged(object sender, RunStateEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NoParametersDelegate(OnRunStateChanged));
            }
            else
            {
                OnRunStateChanged();
            }
        }

        /// <summary>
        /// Raised when the RunState has changed.
        /// </summary>
        private void OnRunStateChanged()
        {
            // Both sections are notified whether or not they are visible.
            foreach (CalibrationSectionBase section in _sections)
            {
                section.OnRunStateChanged();
            }
        }

        #endregion public Write Properties
        #region EventHandlers

        /// <summary>
        /// Handle the load event.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The event argument.</param>
        private void TemperatureSystemsCalibrationTabLoad(object sender, EventArgs e)
        {
            // Keeps the designer from touching the active instrument.
            if (!DesignMode)
            {
                var instrument = ArUiApplicationHelper.ActiveInstrument;

                // Let the calibration sections know who we are connecting to.
                foreach (CalibrationSectionBase section in _sections)
                {
                    section.Connect(instrument);
                }

                // The tab needs to restore its control state and settings.
                if (_viewSettings.OpenSection != null)
                {
                    // RefreshFromSettings is empty here, so a non-null open section leaves both
                    // expanders as they are.
                    RefreshFromSettings();
                }
            }
        }

        private void TemperatureControlTemperatureSystemChanged(object sender, TemperatureSystemChangedEventArgs e)
        {
            // Uses this control's own InvokeRequired to decide whether ShowOrHideSections must be
            // queued onto the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new NoParametersDelegate(OnTemperatureSystemChanged));
            }
            else
            {
                OnTemperatureSystemChanged();
            }
        }

        /// <summary>
        /// The only thing that rechecks visibility after construction.
        /// </summary>
        private void OnTemperatureSystemChanged()
        {
            // update available sections
            ShowOrHideSections();
        }

        private delegate void NoParametersDelegate();

        /// <summary>
        /// Unknown is -1 so it cannot clash with an index; UhpZeroHeatFlow gets 0 and AutoAsphalt
        /// gets 1, which are the positions of those sections in _sections.
        /// </summary>
        internal enum TemperatureSystemsCalibrationSection
        {
            /// <summary>
            /// A non-specific section.
            /// </summary>
            Unknown = -1,

            /// <summary>
            /// ZeroHeatFlow
            /// </summary>
            UhpZeroHeatFlow,

            /// <summary>
            /// Automated asphalt temperature testing using AVI probe
            /// </summary>
            AutoAsphalt
        }

        #endregion EventHandlers

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // DisposeMain acts only when disposing is true; base cleanup follows it in both cases.
            DisposeMain(disposing);
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private FlowLayoutPanel flowLayoutPanel1;
        private UhpZeroHeatFlowSection uhpZeroHeatFlowSection1;
        private AutoAsphaltSection autoAsphaltSection1;
        private TriosHeaderControl triosHeaderControl1;
        /// <summary>
        /// Shown by ShowOrHideSections only when no temperature system is connected.
        /// </summary>
        private Label noTemperatureSystemLabel;
        /// <summary>
        /// Never assigned in InitializeComponent, so Dispose skips it.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// No ExpanderOpened handler is attached to either section, so this tab does not close one
        /// expander when the other opens; the label is added to the flow panel after the two
        /// sections.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TemperatureSystemsCalibrationTab));
            flowLayoutPanel1 = new FlowLayoutPanel();
            uhpZeroHeatFlowSection1 = new UhpZeroHeatFlowSection();
            autoAsphaltSection1 = new AutoAsphaltSection();
            noTemperatureSystemLabel = new Label();
            triosHeaderControl1 = new TriosHeaderControl();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();

            // flowLayoutPanel1
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(uhpZeroHeatFlowSection1);
            flowLayoutPanel1.Controls.Add(autoAsphaltSection1);
            flowLayoutPanel1.Controls.Add(noTemperatureSystemLabel);
            flowLayoutPanel1.Name = "flowLayoutPanel1";

            // uhpZeroHeatFlowSection1
            resources.ApplyResources(uhpZeroHeatFlowSection1, "uhpZeroHeatFlowSection1");
            uhpZeroHeatFlowSection1.BackColor = SystemColors.Window;
            uhpZeroHeatFlowSection1.Name = "uhpZeroHeatFlowSection1";
            uhpZeroHeatFlowSection1.ShowCalibration = false;
            uhpZeroHeatFlowSection1.State = default(CalibrationRequiredState);

            // autoAsphaltSection1
            resources.ApplyResources(autoAsphaltSection1, "autoAsphaltSection1");
            autoAsphaltSection1.BackColor = SystemColors.Window;
            autoAsphaltSection1.HideButtons = false;
            autoAsphaltSection1.HideExpander = false;
            autoAsphaltSection1.HideHeader = false;
            autoAsphaltSection1.Name = "autoAsphaltSection1";
            autoAsphaltSection1.ShowCalibration = false;
            autoAsphaltSection1.State = default(CalibrationRequiredState);

            // noTemperatureSystemLabel
            resources.ApplyResources(noTemperatureSystemLabel, "noTemperatureSystemLabel");
            noTemperatureSystemLabel.Name = "noTemperatureSystemLabel";

            // triosHeaderControl1
            resources.ApplyResources(triosHeaderControl1, "triosHeaderControl1");
            triosHeaderControl1.HeaderImage = Properties.Resources.environmental_large;
            triosHeaderControl1.Name = "triosHeaderControl1";

            // TemperatureSystemsCalibrationTab
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Window;
            Controls.Add(triosHeaderControl1);
            Controls.Add(flowLayoutPanel1);
            Name = "TemperatureSystemsCalibrationTab";
            Load += TemperatureSystemsCalibrationTabLoad;
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Component Designer generated code
    } // TemperatureSystemsCalibrationTab class
} // CalroVex.InstrumentARUI.NonGeometryCalibrations
