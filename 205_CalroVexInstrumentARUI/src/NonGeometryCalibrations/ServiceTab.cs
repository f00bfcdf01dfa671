/*
 * Hosts a fixed set of calibration and setup section controls in a flow panel, and shows each one
 * only when the user may calibrate and the active instrument supports it. The full constructor
 * builds the controls, puts the sections into _sections in a fixed order, runs a first visibility
 * pass and then subscribes to the active instrument's run-state, master and temperature-system
 * events. Run-state and master changes are moved onto the UI thread and passed to every section;
 * temperature-system changes rerun the visibility pass. On load each section is connected to the
 * active instrument, and the settings can name one section whose expander is opened while the
 * others close. Opening any expander also closes the others, and disposal unsubscribes from the
 * instrument captured at connect time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CalroVex.Common.TriosRestApi.Infrastructure;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneralUI;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentGeneralUI;

using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using Properties = CalroVex.Rheology.AR.InstrumentARUI.Properties;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    /// <summary>
    /// Provides setup and calibration for some of the more common settings and calibration related properties
    /// in an AR instrument.
    /// </summary>
    public class ServiceTab : DocTabBase
    {
        #region Private Fields

        /// <summary>
        /// Set only when the supplied settings are a ServiceViewSettings; the load handler,
        /// RefreshFromSettings and DisposeMain read it directly.
        /// </summary>
        private readonly ServiceViewSettings _viewSettings;
        /// <summary>
        /// The order is an index map: a ServiceSection value cast to int picks the entry, e.g.
        /// ProgramSmartSwap = 2 selects programSmartSwapSection, the third item.
        /// </summary>
        private readonly CalibrationSectionBase[] _sections;
        /// <summary>
        /// Captured at subscription time so that unsubscribing targets the same object that was
        /// subscribed to.
        /// </summary>
        private IInstrumentAr _eventInstrument;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Create the service tab instance by smart part.
        /// </summary>
        /// <param name="doc">The parent document.</param>
        /// <param name="settings">The view settings</param>
        public ServiceTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            Title = Properties.Resources.ServiceTabName;
            // Save the current settings
            _viewSettings = settings as ServiceViewSettings;

            CheckParameter.ForAsFailure(_viewSettings, null);
            _viewSettings?.ConnectView(this);
            InitializeComponent();
            // Must come after InitializeComponent, because the section fields are created there
            // and are null before it runs.
            _sections = new CalibrationSectionBase[]
            {
                bearingTestSection,
                encoderLinearizationSection,
                programSmartSwapSection,
                storeEventLogSection,
                ehpZeroHeatFlowCalibrationSection1,
                networkIdsSetupSection,
                hrRestApiVerificationSection,
                torqueCalibrationSection,
                axialForceCalibrationSection
            };
            // Sets visibility once from the current state; after this, only a temperature-system
            // change reruns the pass, because ConnectEvents hooks nothing else to it.
            ShowOrHideSections();
            ConnectEvents();
        }

        /// <summary>
        /// Default constructor for the winforms designer.
        /// </summary>
        public ServiceTab()
        {
            // Only builds the controls; an instance made this way has no settings, no section
            // array and no instrument subscriptions.
            Title = Properties.Resources.ServiceTabName;
            InitializeComponent();
        }

        private void ConnectEvents()
        {
            // Subscribes to the instrument that is active at construction; later handlers act on
            // whatever sections this tab holds, not on that instrument.
            var instrument = ArUiApplicationHelper.ActiveInstrument;
            _eventInstrument = instrument;
            instrument.RunStateChanged += InstrumentRunStateChanged;
            instrument.MasterChanged += InstrumentMasterChanged;
            var controllers = ArInstrumentHelper.GetInstrumentControllers(instrument);
            controllers.TemperatureControl.TemperatureSystemChanged += TemperatureControlTemperatureSystemChanged;
        }

        private void DisconnectEvents()
        {
            // Reads the captured instrument rather than ActiveInstrument, so the -= calls match
            // the += calls made in ConnectEvents.
            IInstrumentAr instrument = _eventInstrument;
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
            return new ServiceViewSettings();
        }

        /// <summary>
        /// Refreshes the controls based on settings currently in the settings object.
        /// </summary>
        public override void RefreshFromSettings()
        {
            // Only the command "SmartSwapProgram" maps to a section; null or any other string
            // gives Unknown, and in that case no expander is opened or closed.
            ServiceSection section = MenuCommandToSection(_viewSettings.OpenSection);
            if (section != ServiceSection.Unknown)
            {
                // Casts the enum to an index, e.g. "SmartSwapProgram" → ProgramSmartSwap → 2 →
                // programSmartSwapSection.
                CalibrationSectionBase sectionControl = _sections[(int)section];
                sectionControl.OpenExpander();
                CloseOtherSections(sectionControl);
            }
        }
        #endregion Constructors
        #region Public Write Properties
        /// <summary>
        /// Shows hide sections such as UPH based on capabilities and settings
        /// </summary>
        private void ShowOrHideSections()
        {
            // Suspending both the tab and the panel lets all the visibility changes below be
            // applied in one layout pass at the resume calls.
            SuspendLayout();
            flowLayoutPanel.SuspendLayout();
            IInstrumentAr instrument = ArUiApplicationHelper.ActiveInstrument;

            // Every section below also requires this permission, so without it all sections are
            // hidden.
            bool canCalibrate = MainApp.App.GuardianCanCalibrate;

            IArInstrumentGeometry geometryController = ArInstrumentHelper.GetInstrumentGeometry(instrument);
            CheckParameter.ForAsFailure(geometryController, null);
            // If no geometry controller is returned, the smart-swap section keeps whatever
            // visibility it already had.
            if (geometryController != null)
            {
                programSmartSwapSection.Visible = geometryController.SupportsProgramGeometrySmartSwap && canCalibrate;
            }

            IArInstrumentControllers controllers = ArInstrumentHelper.GetInstrumentControllers(instrument);
            IArTemperatureControl tempController = controllers.TemperatureControl;
            // Shown only for an EHP system with no upper temperature system fitted, and only when
            // calibration is allowed.
            ehpZeroHeatFlowCalibrationSection1.Visible = (tempController.CurrentTemperatureSystem == TemperatureSystem.EHP &&
                                                          !tempController.IsUpperTemperatureSystemFitted) && 
                                                          canCalibrate;
            bearingTestSection.Visible = canCalibrate;
            encoderLinearizationSection.Visible = canCalibrate;
            storeEventLogSection.Visible = canCalibrate;
            networkIdsSetupSection.Visible = canCalibrate;
            torqueCalibrationSection.Visible = canCalibrate;
            // The axial force section also needs the instrument to support DMA bending.
            axialForceCalibrationSection.Visible = instrument.SupportsDmaBending && canCalibrate;

            var instrumentKey = RestApiPythonDemoHelper.GetPythonExampleInstrumentKey();
            // The match ignores case, so a key of "hr" or "HR" shows the section, while null, ""
            // or any other key hides it.
            hrRestApiVerificationSection.Visible = canCalibrate && 
                                                   !string.IsNullOrEmpty(instrumentKey) && 
                                                   string.Equals(instrumentKey, "HR", StringComparison.OrdinalIgnoreCase);

            flowLayoutPanel.ResumeLayout();
            ResumeLayout();
        }

        private void InstrumentMasterChanged(object sender, EventArgs e)
        {
            // A master change is handled the same way as a run-state change: both are queued onto
            // the control's thread with BeginInvoke when raised elsewhere, so the raising thread
            // does not wait.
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
            // Passes the change on to every section, including hidden ones.
            foreach (CalibrationSectionBase section in _sections)
            {
                section.OnRunStateChanged();
            }
        }
        #endregion Public Write Properties
        #region Event Handlers
        /// <summary>
        /// Handles the control load event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event args.</param>
        private void ServiceTabLoad(object sender, EventArgs e)
        {
            // Skips instrument access while the form designer hosts the control.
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
                    RefreshFromSettings();
                }
            }
        }

        private void SectionExpanderOpened(object sender, EventArgs e)
        {
            // If the sender is not a CalibrationSectionBase, the cast gives null; because no
            // section equals null, every section is then closed.
            CloseOtherSections(sender as CalibrationSectionBase);
        }

        #endregion Event Handlers

        #region private Methods
        /// <summary>
        /// Make sure that the other section expanders are closed.
        /// </summary>
        /// <param name="openedSection">The opened section.</param>
        private void CloseOtherSections(CalibrationSectionBase openedSection)
        {
            foreach (CalibrationSectionBase tempSection in _sections)
            {
                // This is a reference comparison, so only the exact opened instance is left alone.
                if (tempSection != openedSection)
                {
                    tempSection.CloseExpander();
                }
            }
        }

        /// <summary>
        /// Converts a menu command name to section enumerator.
        /// </summary>
        /// <param name="command">The name of the command to convert.</param>
        /// <returns>The section for the command, or Unknown.</returns>
        private static ServiceSection MenuCommandToSection(string command)
        {
            ServiceSection retSection = ServiceSection.Unknown;
            switch (command)
            {
                // The one command this switch recognizes; add cases here, together with matching
                // ServiceSection values, to open other sections from settings.
                case "SmartSwapProgram":
                    retSection = ServiceSection.ProgramSmartSwap;
                    break;
            }
            return retSection;
        }
        #endregion

        #region Handlers
        private void TemperatureControlTemperatureSystemChanged(object sender, TemperatureSystemChangedEventArgs e)
        {
            // Marshals through the application's UI dispatcher rather than this control's
            // InvokeRequired; the empty array means ShowOrHideSections is called with no
            // arguments.
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.BeginInvokeForUI(new NoParametersDelegate(ShowOrHideSections), new object[0]);
            }
            else
            {
                ShowOrHideSections();
            }
        }
        #endregion

        #region Private delegate

        /// <summary>
        /// Shared signature for the parameterless callbacks that BeginInvoke queues.
        /// </summary>
        private delegate void NoParametersDelegate();

        #endregion Private delegate

        #region Private enumeration
        /// <summary>
        /// Enumerates the sections on the service tab.
        /// </summary>
        private enum ServiceSection
        {
            /// <summary>
            /// A non-specific section.
            /// </summary>
            Unknown = -1,

            /// <summary>
            /// Program geometry swap setting.
            /// </summary>
            ProgramSmartSwap = 2
        }

        #endregion Private enumeration

        #region Protected Methods

        /// <summary>
        /// Cleans up the managed and non-managed resources.  Unregisters for events.
        /// </summary>
        /// <param name="disposing">True to dispose the managed resources.</param>
        protected void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                // Events are unhooked from the instrument they were hooked to in ConnectEvents,
                // even if the active instrument changed after construction.
                DisconnectEvents();
                // Detaches the view from its settings after the instrument handlers are removed.
                _viewSettings.DisconnectView();
            }
        } // DisposeMain method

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

            // Runs in both the disposing and finalizing paths, but DisposeMain only acts when
            // disposing is true.
            DisposeMain(disposing);
            base.Dispose(disposing);
        }

        #endregion Protected Methods

        #region Component Designer generated code

        private FlowLayoutPanel flowLayoutPanel;
        private BearingTestSection bearingTestSection;
        private EncoderLinearizationSection encoderLinearizationSection;
        private ProgramSmartSwapSection programSmartSwapSection;
        private StoreEventLogSection storeEventLogSection;
        private EhpZeroHeatFlowCalibrationSection ehpZeroHeatFlowCalibrationSection1;
        private TriosHeaderControl triosHeaderControl;
        private NetworkIdsSetupSection networkIdsSetupSection;
        private HrRestApiVerificationSection hrRestApiVerificationSection;
        private TorqueCalibrationSection torqueCalibrationSection;
        private AxialForceCalibrationSection axialForceCalibrationSection;
        /// <summary>
        /// Never assigned in InitializeComponent, so the null check in Dispose skips it.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Creates each section, applies its localized layout from the resources, adds the sections
        /// to the panel in the same order as _sections and hooks each ExpanderOpened to
        /// SectionExpanderOpened; the Load handler is registered at the end.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ServiceTab));
            flowLayoutPanel = new FlowLayoutPanel();
            bearingTestSection = new BearingTestSection();
            encoderLinearizationSection = new EncoderLinearizationSection();
            programSmartSwapSection = new ProgramSmartSwapSection();
            storeEventLogSection = new StoreEventLogSection();
            ehpZeroHeatFlowCalibrationSection1 = new EhpZeroHeatFlowCalibrationSection();
            networkIdsSetupSection = new NetworkIdsSetupSection();
            hrRestApiVerificationSection = new HrRestApiVerificationSection();
            torqueCalibrationSection = new TorqueCalibrationSection();
            axialForceCalibrationSection = new AxialForceCalibrationSection();
            triosHeaderControl = new TriosHeaderControl();
            flowLayoutPanel.SuspendLayout();
            SuspendLayout();

            // flowLayoutPanel
            resources.ApplyResources(flowLayoutPanel, "flowLayoutPanel");
            flowLayoutPanel.Controls.Add(bearingTestSection);
            flowLayoutPanel.Controls.Add(encoderLinearizationSection);
            flowLayoutPanel.Controls.Add(programSmartSwapSection);
            flowLayoutPanel.Controls.Add(storeEventLogSection);
            flowLayoutPanel.Controls.Add(ehpZeroHeatFlowCalibrationSection1);
            flowLayoutPanel.Controls.Add(networkIdsSetupSection);
            flowLayoutPanel.Controls.Add(hrRestApiVerificationSection);
            flowLayoutPanel.Controls.Add(torqueCalibrationSection);
            flowLayoutPanel.Controls.Add(axialForceCalibrationSection);
            flowLayoutPanel.Name = "flowLayoutPanel";

            // bearingTestSection
            resources.ApplyResources(bearingTestSection, "bearingTestSection");
            bearingTestSection.BackColor = SystemColors.Window;
            bearingTestSection.Name = "bearingTestSection";
            bearingTestSection.ShowCalibration = false;
            bearingTestSection.State = default(CalibrationRequiredState);
            bearingTestSection.ExpanderOpened += SectionExpanderOpened;

            // encoderLinearizationSection
            resources.ApplyResources(encoderLinearizationSection, "encoderLinearizationSection");
            encoderLinearizationSection.BackColor = SystemColors.Window;
            encoderLinearizationSection.Name = "encoderLinearizationSection";
            encoderLinearizationSection.ShowCalibration = false;
            encoderLinearizationSection.State = default(CalibrationRequiredState);
            encoderLinearizationSection.ExpanderOpened += SectionExpanderOpened;

            // programSmartSwapSection
            resources.ApplyResources(programSmartSwapSection, "programSmartSwapSection");
            programSmartSwapSection.BackColor = SystemColors.Window;
            programSmartSwapSection.Name = "programSmartSwapSection";
            programSmartSwapSection.ShowCalibration = false;
            programSmartSwapSection.State = default(CalibrationRequiredState);
            programSmartSwapSection.ExpanderOpened += SectionExpanderOpened;

            // storeEventLogSection
            resources.ApplyResources(storeEventLogSection, "storeEventLogSection");
            storeEventLogSection.BackColor = SystemColors.Window;
            storeEventLogSection.Name = "storeEventLogSection";
            storeEventLogSection.ShowCalibration = false;
            storeEventLogSection.State = default(CalibrationRequiredState);
            storeEventLogSection.ExpanderOpened += SectionExpanderOpened;

            // ehpZeroHeatFlowCalibrationSection1
            resources.ApplyResources(ehpZeroHeatFlowCalibrationSection1, "ehpZeroHeatFlowCalibrationSection1");
            ehpZeroHeatFlowCalibrationSection1.BackColor = SystemColors.Window;
            ehpZeroHeatFlowCalibrationSection1.Name = "ehpZeroHeatFlowCalibrationSection1";
            ehpZeroHeatFlowCalibrationSection1.ShowCalibration = false;
            ehpZeroHeatFlowCalibrationSection1.State = default(CalibrationRequiredState);
            ehpZeroHeatFlowCalibrationSection1.ExpanderOpened += SectionExpanderOpened;

            // networkIdsSetupSection
            resources.ApplyResources(networkIdsSetupSection, "networkIdsSetupSection");
            networkIdsSetupSection.BackColor = SystemColors.Window;
            networkIdsSetupSection.Name = "networkIdsSetupSection";
            networkIdsSetupSection.ShowCalibration = false;
            networkIdsSetupSection.State = default(CalibrationRequiredState);
            networkIdsSetupSection.ExpanderOpened += SectionExpanderOpened;

            // hrRestApiVerificationSection
            resources.ApplyResources(hrRestApiVerificationSection, "hrRestApiVerificationSection");
            hrRestApiVerificationSection.BackColor = SystemColors.Window;
            hrRestApiVerificationSection.Name = "hrRestApiVerificationSection";
            hrRestApiVerificationSection.ShowCalibration = false;
            hrRestApiVerificationSection.State = default(CalibrationRequiredState);
            hrRestApiVerificationSection.ExpanderOpened += SectionExpanderOpened;

            // torqueCalibrationSection
            resources.ApplyResources(torqueCalibrationSection, "torqueCalibrationSection");
            torqueCalibrationSection.BackColor = SystemColors.Window;
            torqueCalibrationSection.Name = "torqueCalibrationSection";
            torqueCalibrationSection.ShowCalibration = false;
            torqueCalibrationSection.State = default(CalibrationRequiredState);
            torqueCalibrationSection.ExpanderOpened += SectionExpanderOpened;

            // axialForceCalibrationSection
            resources.ApplyResources(axialForceCalibrationSection, "axialForceCalibrationSection");
            axialForceCalibrationSection.BackColor = SystemColors.Window;
            axialForceCalibrationSection.Name = "axialForceCalibrationSection";
            axialForceCalibrationSection.ShowCalibration = false;
            axialForceCalibrationSection.State = default(CalibrationRequiredState);
            axialForceCalibrationSection.ExpanderOpened += SectionExpanderOpened;

            // triosHeaderControl
            resources.ApplyResources(triosHeaderControl, "triosHeaderControl");
            triosHeaderControl.HeaderImage = Properties.Resources.toolbox;
            triosHeaderControl.Name = "triosHeaderControl";

            // ServiceTab
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Window;
            Controls.Add(triosHeaderControl);
            Controls.Add(flowLayoutPanel);
            Name = "ServiceTab";
            Load += ServiceTabLoad;
            flowLayoutPanel.ResumeLayout(false);
            flowLayoutPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Component Designer generated code
    } // ServiceTab class
} // namespace
