/*
 * Provides the instrument section for running an oscillatory mapping calibration, editing its
 * parameters and listing or clearing the stored maps. OnConnected fetches the calibration handler
 * from the instrument, subscribes to its state changes, its scalar pool and the instrument's maps
 * list, then calls UpdateControls; Disconnect removes those subscriptions. Each notification is
 * moved to the UI thread with BeginInvoke when needed and ends in UpdateControls or a listbox
 * refresh. UpdateControls enables the buttons, swaps the parameter panel for the progress panel
 * during a run, and shows only the input and unit controls that fit the selected test type,
 * frequency type and controlled variable.
 */
#region using directives

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.Misc.CustomControls;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.InstrumentARUI.Options;
#endregion

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    /// <summary>
    /// Summary description for OscillatoryMappingSection.
    /// </summary>
    public class OscillatoryMappingSection : ArCalibrationSectionBase
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Collapses and expands panelCalibration; the constructor hands it to the base class as
        /// Expander.
        /// </summary>
        private ControlExpander controlExpander;
        private FlowLayoutPanel buttonsPanel;
        private Button cancelButton;
        private Button calibrateButton;
        private ErrorProvider errorProvider1;
        private FlowLayoutPanel panelMappings;
        private FlowLayoutPanel panelCalibration;
        private FlowLayoutPanel panelMain;
        private Button clearAllButton;
        /// <summary>
        /// Collapses and expands panelMappings; its ExpandedStateChanged event is wired to
        /// ControlExpanderMappingsExpandedStateChanged.
        /// </summary>
        private ControlExpander controlExpanderMappings;
        private ListBox listBoxMappings;
        private FlowLayoutPanel panelOscillatoryMapping;
        private GroupBox groupBoxTestType;
        private RadioButton Link_OscMapType_0;
        private GroupBox groupBoxParameters;
        private RadioButton Link_OscMapType_1;
        private ComboBox Link_ProcedureFrequencyType_E;
        private TextBox Link_ProcedureFrequency_E;
        private Label Link_ProcedureEndFrequency_U;
        private TextBox Link_ProcedureEndFrequency__E;
        private Label labelFrequencyTo;
        private TextBox Link_ProcedureAngularFrequency_E;
        private TextBox Link_ProcedureEndAngularFrequency_E;
        private Label Link_ProcedureEndAngularFrequency_U;
        private ComboBox Link_OscMapControlledVariable_N;
        private TextBox Link_OscMapNumberOfPoints_E;
        private TextBox Link_OscMapDisplacement_E;
        private Label labelDisplacementTo;
        private TextBox Link_OscMapEndDisplacement_E;
        private Label Link_OscMapEndDisplacement_U;
        private TextBox Link_OscMapStrain_E;
        private TextBox Link_OscMapEndStrain_E;
        private Label Link_OscMapEndStrain_U;
        private TextBox Link_OscMapStrainPercent_E;
        private TextBox Link_OscMapEndStrainPercent_E;
        private Label Link_OscMapEndStrainPercent_U;
        private TableLayoutPanel tableLayoutPanel1;
        private OscillationTimingControl oscillationTimingControl1;
        private FlowLayoutPanel panel2;
        /// <summary>
        /// Collapses and expands layoutPanelAdvanced, which holds the timing control, the tolerance
        /// and tries boxes and the reference position group.
        /// </summary>
        private ControlExpander advancedExpander;
        private Panel panel1;
        private TextBox Link_OscMapMaxNumberOfTries_D;
        private Label label3;
        private Label Link_OscMapPercentTolerance_U;
        private TextBox Link_OscMapPercentTolerance_D;
        private Label label1;
        private Label label5;
        private Label Link_OscMapPointNumber_E;
        private Label label2;
        private Label Link_OscMapNumberOfPoints__E;
        private Label label4;
        private TableLayoutPanel layoutPanelAdvanced;
        private FlowLayoutPanel panelPerforming;
        private Panel panelReferencePosition;
        private Label label6;
        private TextBox Link_OscMapSlotNumber_E;
        private Label label8;
        private Label label7;
        private GroupBox groupBoxReferencePosition;
        private FlowLayoutPanel flowLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        private Panel panel3;
        private Panel panel4;
        private Panel panel5;
        private Panel panel6;
        private Panel panel7;
        private Panel panel8;
        private FlowLayoutPanel flowLayoutPanel2;
        private Panel panel9;
        private Panel panel10;
        private Label Link_ProcedureFrequency_U;
        private Label Link_ProcedureAngularFrequency_U;
        private Label Link_OscMapDisplacement_U;
        private Label Link_OscMapStrain_U;
        private Label Link_OscMapStrainPercent_U;

        /// <summary>
        /// Owns errorProvider1 and is disposed in Dispose; it is also passed to
        /// InitializePanelHelper once a handler exists.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// All controls are created inside InitializeComponent, so it must run before any field is
        /// used.
        /// </summary>
        public OscillatoryMappingSection()
        {
            InitializeComponent();

            // controlExpander is still null until InitializeComponent has run, so this assignment
            // has to follow it.
            Expander = controlExpander;
        }

        #endregion

        #region Abstract Implementation

        /// <summary>
        /// Returns panelCalibration, the container holding the progress panel, the parameter panel
        /// and the calibrate and cancel buttons.
        /// </summary>
        protected override Control MasterForm
        {
            get { return panelCalibration; }
        }

        /// <summary>
        /// Always yields the same value; UpdateControls copies it into the base State on every
        /// call, including when the buttons are disabled.
        /// </summary>
        protected override CalibrationRequiredState CalibrationState
        {
            get
            {
                // OscillatoryGapMapping
                return CalibrationRequiredState.OscillatoryGapMapping;
            }
        }

        /// <summary>
        /// True when the first test type radio button is checked. In that mode a single frequency
        /// is shown together with an amplitude range. Otherwise a frequency range is shown together
        /// with a single amplitude.
        /// </summary>
        private bool ConstantFrequency { get { return Link_OscMapType_0.Checked; } }

        #endregion

        #region Connection

        /// <summary>
        /// The base class runs first, so ArInstrument and Instrument are ready before the handler
        /// is fetched.
        /// </summary>
        protected override void OnConnected()
        {
            base.OnConnected();

            IInstrumentAr arInst = ArInstrument;
            // cast a ArInstrument to OscillatoryGapMapper
            CalibrationHandler = arInst.GetOscillatoryMapper();

            // When the handler is null, every subscription below is skipped, but the expanders are
            // still set and UpdateControls still runs. It then takes its else branch and disables
            // all three buttons.
            CheckParameter.ForAsFailure(CalibrationHandler, "CalibrationHandler as ICalibrationBase");
            if (CalibrationHandler != null)
            {
                // Be notified of events that might change our UI state (Events don't belong to interface, so we can use events)
                CalibrationHandler.CalibrationStateChanged += calibrationHandler_CalibrationStateChanged;

                // The scalar pool feeds ScalarsChanged, which redraws the layout only when one of
                // three selector scalars changes.
                CheckParameter.ForNull(CalibrationHandler.ScalarPool, "CalibrationHandler.ScalarPool");
                CalibrationHandler.ScalarPool.Events.OnChanged += ScalarsChanged;

                // Initialize helper
                InitializePanelHelper(Instrument, components, CalibrationHandler.ScalarPool);

                // Initialize timing controls
                oscillationTimingControl1.Initialize(Instrument, CalibrationHandler.ScalarPool, errorProvider1);

                // Binds the listbox to the same list that OnMapsListChanged later rebinds.
                listBoxMappings.DataSource = ArInstrument.OscillatoryMapHandler.Maps;
                // Listen to changes to the maps list in order to be able to update the list box
                ArInstrument.OscillatoryMapHandler.Maps.ListChanged += MapsListChanged;
            }

            // Every connect starts with the mappings and advanced parts collapsed, while the
            // calibration part follows ShowCalibration.
            controlExpanderMappings.ExpandedState = false;
            controlExpander.ExpandedState = ShowCalibration;

            Trace.WriteLine("OnConnected - close the advanced expander");
            advancedExpander.ExpandedState = false;

            UpdateControls();
        }

        #endregion

        #region Commands

        /// <summary>
        /// Runs on the UI thread. It is reached from OnConnected, from the state change and scalar
        /// handlers, and through BeginInvoke when those handlers fire on another thread.
        /// </summary>
        protected override void UpdateControls()
        {
            // Full updating needs both a handler and master status; otherwise the else branch only
            // disables the three buttons and leaves visibility as it was.
            if (CalibrationHandler != null && Instrument.IsMaster)
            {
                // Busy and running both block Calibrate and Clear All. Cancel depends only on
                // whether the handler reports that it is calibrating.
                bool isBusy = (Instrument.IsBusy || Instrument.IsRunning);
                cancelButton.Enabled = CalibrationHandler.IsCalibrating;
                calibrateButton.Enabled = ((CalibrationHandler.IsIdle ||
                                            CalibrationHandler.IsCompleted) && !isBusy);
                clearAllButton.Enabled = !isBusy;

                // Must stay paired with ResumeAllLayout below, so that the many Visible changes
                // cause one layout pass instead of one per control.
                SuspendAllLayout();

                // The two panels are exclusive. While calibrating, only the progress panel (point
                // number of number of points) shows; in any other state only the parameter panel
                // shows.
                panelPerforming.Visible = CalibrationHandler.CalibratingState == CalibratingState.Calibrating;
                panelOscillatoryMapping.Visible = CalibrationHandler.CalibratingState != CalibratingState.Calibrating;

                ShowOrHideFrequencyControls();
                ShowOrHideAmplitudeControls();

                // The maps list cannot be opened while a calibration runs or the instrument is
                // busy or running, so Clear All cannot be used mid-run.
                controlExpanderMappings.Enabled = CalibrationHandler.CalibratingState != CalibratingState.Calibrating && !Instrument.IsBusy && !Instrument.IsRunning;
                ResumeAllLayout();
            }
            else
            {
                cancelButton.Enabled = false;
                calibrateButton.Enabled = false;
                clearAllButton.Enabled = false;
            }

            // Pass status to base class so that it can update the status bar accordingly
            State = CalibrationState;
        }

        /// <summary>
        /// Index 0 selects displacement, 1 strain and 2 percent strain, and each case shows only
        /// its own pair. Example: index 1 with ConstantFrequency true shows the strain start box,
        /// the end strain box and its unit. Any other index, such as -1 with nothing selected,
        /// leaves the boxes unchanged and only updates labelDisplacementTo.
        /// </summary>
        private void ShowOrHideAmplitudeControls()
        {
            switch (Link_OscMapControlledVariable_N.SelectedIndex)
            {
                case 0:
                    ShowOrHideDisplacement(true);
                    ShowOrHideEndDisplacement(ConstantFrequency);

                    ShowOrHideStrain(false);
                    ShowOrHideEndStrain(false);

                    ShowOrHidePercentStrain(false);
                    ShowOrHideEndPercentStrain(false);
                    break;
                case 1:
                    ShowOrHideDisplacement(false);
                    ShowOrHideEndDisplacement(false);

                    ShowOrHideStrain(true);
                    ShowOrHideEndStrain(ConstantFrequency);

                    ShowOrHidePercentStrain(false);
                    ShowOrHideEndPercentStrain(false);
                    break;
                case 2:
                    ShowOrHideDisplacement(false);
                    ShowOrHideEndDisplacement(false);

                    ShowOrHideStrain(false);
                    ShowOrHideEndStrain(false);

                    ShowOrHidePercentStrain(true);
                    ShowOrHideEndPercentStrain(ConstantFrequency);
                    break;
            }

            // The "to" label between start and end amplitude appears only in constant-frequency
            // mode, the only mode that shows an end amplitude.
            labelDisplacementTo.Visible = ConstantFrequency;
        }

        /// <summary>
        /// Index 0 shows the frequency boxes and any other index shows the angular frequency boxes.
        /// The end box appears only when frequency is swept, meaning ConstantFrequency is false.
        /// </summary>
        private void ShowOrHideFrequencyControls()
        {
            if (Link_ProcedureFrequencyType_E.SelectedIndex == 0)
            {
                ShowOrHideFrequency(true);
                ShowOrHideEndFrequency(!ConstantFrequency);

                ShowOrHideAngularFrequency(false);
                ShowOrHideEndAngularFrequency(false);
            }
            else
            {
                ShowOrHideFrequency(false);
                ShowOrHideEndFrequency(false);

                ShowOrHideAngularFrequency(true);
                ShowOrHideEndAngularFrequency(!ConstantFrequency);
            }

            labelFrequencyTo.Visible = !ConstantFrequency;
        }

        /// <summary>
        /// In each pair of helpers the unit label sits after whichever box ends the row. For the
        /// start frequency that holds only when ConstantFrequency is true, because no end box
        /// follows. Example: with a frequency sweep, start and end frequency are both visible but
        /// only the end unit label shows.
        /// </summary>
        private void ShowOrHideFrequency(bool doShow)
        {
            Link_ProcedureFrequency_E.Visible = doShow;
            Link_ProcedureFrequency_U.Visible = doShow && ConstantFrequency;
        }
        private void ShowOrHideEndFrequency(bool doShow)
        {
            Link_ProcedureEndFrequency__E.Visible = doShow;
            Link_ProcedureEndFrequency_U.Visible = doShow && !ConstantFrequency;
        }
        private void ShowOrHideAngularFrequency(bool doShow)
        {
            Link_ProcedureAngularFrequency_E.Visible = doShow;
            Link_ProcedureAngularFrequency_U.Visible = doShow && ConstantFrequency;
        }
        private void ShowOrHideEndAngularFrequency(bool doShow)
        {
            Link_ProcedureEndAngularFrequency_E.Visible = doShow;
            Link_ProcedureEndAngularFrequency_U.Visible = doShow && !ConstantFrequency;
        }

        /// <summary>
        /// Amplitude mirrors frequency. The start unit shows only when no end amplitude follows
        /// (ConstantFrequency false), and the end unit shows only in constant-frequency mode.
        /// </summary>
        private void ShowOrHideDisplacement(bool doShow)
        {
            Link_OscMapDisplacement_E.Visible = doShow;
            Link_OscMapDisplacement_U.Visible = doShow && !ConstantFrequency;
        }
        private void ShowOrHideEndDisplacement(bool doShow)
        {
            Link_OscMapEndDisplacement_E.Visible = doShow;
            Link_OscMapEndDisplacement_U.Visible = doShow && ConstantFrequency;
        }
        private void ShowOrHideStrain(bool doShow)
        {
            Link_OscMapStrain_E.Visible = doShow;
            Link_OscMapStrain_U.Visible = doShow && !ConstantFrequency;
        }
        private void ShowOrHideEndStrain(bool doShow)
        {
            Link_OscMapEndStrain_E.Visible = doShow;
            Link_OscMapEndStrain_U.Visible = doShow && ConstantFrequency;
        }
        private void ShowOrHidePercentStrain(bool doShow)
        {
            Link_OscMapStrainPercent_E.Visible = doShow;
            Link_OscMapStrainPercent_U.Visible = doShow && !ConstantFrequency;
        }
        private void ShowOrHideEndPercentStrain(bool doShow)
        {
            Link_OscMapEndStrainPercent_E.Visible = doShow;
            Link_OscMapEndStrainPercent_U.Visible = doShow && ConstantFrequency;
        }

        /// <summary>
        /// Resumes the same containers that SuspendAllLayout suspended and ends errorProvider1's
        /// BeginInit. Calling it without a matching suspend would unbalance the layout and init
        /// counts.
        /// </summary>
        private void ResumeAllLayout()
        {
            panelCalibration.ResumeLayout(false);
            panelCalibration.PerformLayout();
            panelOscillatoryMapping.ResumeLayout(false);
            panelOscillatoryMapping.PerformLayout();
            groupBoxTestType.ResumeLayout(false);
            groupBoxTestType.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            groupBoxParameters.ResumeLayout(false);
            groupBoxParameters.PerformLayout();
            buttonsPanel.ResumeLayout(false);
            panelMappings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            panelMain.ResumeLayout(false);
            panelMain.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            layoutPanelAdvanced.ResumeLayout(false);
            layoutPanelAdvanced.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Suspends a subset of the containers that InitializeComponent suspends, matching the
        /// panels whose children UpdateControls shows or hides.
        /// </summary>
        private void SuspendAllLayout()
        {
            panelCalibration.SuspendLayout();
            panelOscillatoryMapping.SuspendLayout();
            groupBoxTestType.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            groupBoxParameters.SuspendLayout();
            buttonsPanel.SuspendLayout();
            panelMappings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            panelMain.SuspendLayout();
            panel2.SuspendLayout();
            layoutPanelAdvanced.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
        }

        /// <summary>
        /// Event handler for our calibration handler's state changed.  
        /// Note: Does NOT belong to ICalibrationHandler interface, so we must cast away from the interface to be able to hook this
        ///       event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void calibrationHandler_CalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            // The handler may fire on a non-UI thread. BeginInvoke queues
            // OnCalibrationStateChanged without waiting, so the update happens after this handler
            // has returned.
            if (InvokeRequired)
            {
                BeginInvoke(new NoParametersDelegate(OnCalibrationStateChanged));
            }
            else
            {
                OnCalibrationStateChanged();
            }
        }

        /// <summary>
        /// The base class update runs before UpdateControls, so button and panel state reflect
        /// whatever it changes.
        /// </summary>
        private void OnCalibrationStateChanged()
        {
            UpdateOnCalibrationStateChanged();

            // In any case, updating our buttons state is OK.
            UpdateControls();

            // Close this section if calibration has failed... 
            if (CalibrationHandler.CalibratingState == CalibratingState.Failed && !CalibrationHandler.FailReason.IsUserAborted)
            {
                // A user abort also ends in Failed but skips this branch, so no failure message
                // appears and the section stays open.
                InformCalibrationFailed(Resources.OscillatoryMappingTitle, false);
                ShowCalibration = false;
            }
                // Close this section if calibration is done. (for now)
            else if (CalibrationHandler.CalibratingState == CalibratingState.Completed)
            {
                // A completed run collapses the section just as a failure does, only without the
                // message.
                ShowCalibration = false;
            }
        }

        private void CalibrateButtonClick(object sender, EventArgs e)
        {
            StartCalibration(false);
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            CancelCalibration();
        }

        #endregion

        #region Oscillatory Mapping
        /// <summary>
        /// Event handler for our maps observable list. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MapsListChanged(object sender, ListChangedEventArgs e)
        {
            // Same marshalling as the calibration state handler, since the maps list may change on
            // another thread.
            if (InvokeRequired)
            {
                BeginInvoke(new NoParametersDelegate(OnMapsListChanged));
            }
            else
            {
                OnMapsListChanged();
            }
        }

        /// <summary>
        /// The observable list has changed or is about to change, 
        /// update the listbox
        /// </summary>
        private void OnMapsListChanged()
        {
            // Setting the source to null and back makes the listbox rebuild its items from the
            // current list contents, whatever kind of change was reported.
            listBoxMappings.DataSource = null;
            listBoxMappings.DataSource = ArInstrument.OscillatoryMapHandler.Maps;
        }

        /// <summary>
        /// Clear all maps button click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClearAllButtonClick(object sender, EventArgs e)
        {
            ClearAllMaps();
        }

        /// <summary>
        /// Changes to the list reach the listbox through MapsListChanged, not by a refresh here.
        /// </summary>
        private void ClearAllMaps()
        {
            ArInstrument.OscillatoryMapHandler.ClearMaps();
        }
        #endregion

        #region Base Class Overrides

        /// <summary>
        /// Open or close all expanders within this section
        /// </summary>
        public override void OpenExpander()
        {
            // The base class opens its own expander first; the maps list is then expanded as well.
            Trace.WriteLine("OpenExpander");
            base.OpenExpander();

            controlExpanderMappings.ExpandedState = true;
        }

        /// <summary>
        /// Open or close all expanders within this section
        /// </summary>
        public override void CloseExpander()
        {
            Trace.WriteLine("CloseExpander");
            base.CloseExpander();
            controlExpanderMappings.ExpandedState = false;
        }

        /// <summary>
        /// Only the change to expanded triggers OnExpanderOpened; collapsing does nothing.
        /// </summary>
        private void ControlExpanderMappingsExpandedStateChanged(object sender, EventArgs e)
        {
            if (controlExpanderMappings.ExpandedState)
                OnExpanderOpened();
        }

        /// <summary>
        /// Undoes each subscription made in OnConnected. The maps list subscription is removed
        /// unconditionally, while the handler and pool subscriptions are removed only when a
        /// handler exists.
        /// </summary>
        protected override void Disconnect()
        {
            ArInstrument.OscillatoryMapHandler.Maps.ListChanged -= MapsListChanged;

            if (null != CalibrationHandler)
            {
                CheckParameter.ForNull(CalibrationHandler.ScalarPool, "CalibrationHandler.ScalarPool");
                CalibrationHandler.ScalarPool.Events.OnChanged -= ScalarsChanged;

                CalibrationHandler.CalibrationStateChanged -= calibrationHandler_CalibrationStateChanged;
            }
        }
        /// <summary>
        /// Senders that are not a ScalarPool are ignored. Otherwise the scan runs inside a
        /// Transaction opened on the pool and disposed when the using block ends.
        /// </summary>
        private void ScalarsChanged(object sender, MultipleEventArgs e)
        {
            ScalarPool pool = sender as ScalarPool;
            if (pool != null)
            {
                using (Transaction t = Transaction.On(pool))
                {
                    bool doReset = false;

                    // Looks for frequency type, controlled variable or test type among the changed
                    // scalars. The first match stops the scan, so a batch of changes yields at
                    // most one UpdateControls call.
                    for (int i = 0; i < e.Count; ++i)
                    {
                        Guid id = ScalarEventHelper.GetScalarIdFromEventArgs(e[i]);

                        if (id == RheologyScalarIds.ProcedureFrequencyType
                            || id == ARScalarIds.OscMapControlledVariable
                            || id == ARScalarIds.OscMapType)
                        {
                            doReset = true;
                            break;
                        }
                    }

                    // Other scalar changes do not alter which controls are visible, so they skip
                    // the redraw.
                    if (doReset)
                    {
                        // Like the other handlers, it is queued onto the UI thread when called
                        // from elsewhere.
                        if (InvokeRequired)
                        {
                            BeginInvoke(new NoParametersDelegate(UpdateControls));
                        }
                        else
                        {
                            UpdateControls();
                        }
                    }
                }
            }
        }
        #endregion Base Class Overrides

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only disposes components (and so errorProvider1) on an explicit dispose; the base
            // class then disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OscillatoryMappingSection));
            this.controlExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panelCalibration = new System.Windows.Forms.FlowLayoutPanel();
            this.panelPerforming = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.Link_OscMapPointNumber_E = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.Link_OscMapNumberOfPoints__E = new System.Windows.Forms.Label();
            this.panelOscillatoryMapping = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxTestType = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.Link_OscMapType_0 = new System.Windows.Forms.RadioButton();
            this.Link_OscMapType_1 = new System.Windows.Forms.RadioButton();
            this.panel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.advancedExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.layoutPanelAdvanced = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.Link_OscMapMaxNumberOfTries_D = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.Link_OscMapPercentTolerance_D = new System.Windows.Forms.TextBox();
            this.Link_OscMapPercentTolerance_U = new System.Windows.Forms.Label();
            this.oscillationTimingControl1 = new CalroVex.InstrumentARUI.Options.OscillationTimingControl();
            this.groupBoxReferencePosition = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.label6 = new System.Windows.Forms.Label();
            this.Link_OscMapSlotNumber_E = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBoxParameters = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.Link_OscMapNumberOfPoints_E = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.Link_ProcedureFrequencyType_E = new System.Windows.Forms.ComboBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.Link_ProcedureFrequency_E = new System.Windows.Forms.TextBox();
            this.Link_ProcedureAngularFrequency_E = new System.Windows.Forms.TextBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.Link_ProcedureEndFrequency__E = new System.Windows.Forms.TextBox();
            this.Link_ProcedureEndAngularFrequency_E = new System.Windows.Forms.TextBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.Link_ProcedureEndFrequency_U = new System.Windows.Forms.Label();
            this.Link_ProcedureEndAngularFrequency_U = new System.Windows.Forms.Label();
            this.Link_OscMapControlledVariable_N = new System.Windows.Forms.ComboBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.Link_OscMapDisplacement_E = new System.Windows.Forms.TextBox();
            this.Link_OscMapStrain_E = new System.Windows.Forms.TextBox();
            this.Link_OscMapStrainPercent_E = new System.Windows.Forms.TextBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.Link_OscMapEndDisplacement_E = new System.Windows.Forms.TextBox();
            this.Link_OscMapEndStrain_E = new System.Windows.Forms.TextBox();
            this.Link_OscMapEndStrainPercent_E = new System.Windows.Forms.TextBox();
            this.panel8 = new System.Windows.Forms.Panel();
            this.Link_OscMapEndDisplacement_U = new System.Windows.Forms.Label();
            this.Link_OscMapEndStrain_U = new System.Windows.Forms.Label();
            this.Link_OscMapEndStrainPercent_U = new System.Windows.Forms.Label();
            this.panel9 = new System.Windows.Forms.Panel();
            this.labelFrequencyTo = new System.Windows.Forms.Label();
            this.Link_ProcedureFrequency_U = new System.Windows.Forms.Label();
            this.Link_ProcedureAngularFrequency_U = new System.Windows.Forms.Label();
            this.panel10 = new System.Windows.Forms.Panel();
            this.labelDisplacementTo = new System.Windows.Forms.Label();
            this.Link_OscMapDisplacement_U = new System.Windows.Forms.Label();
            this.Link_OscMapStrain_U = new System.Windows.Forms.Label();
            this.Link_OscMapStrainPercent_U = new System.Windows.Forms.Label();
            this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.calibrateButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.panelMappings = new System.Windows.Forms.FlowLayoutPanel();
            this.listBoxMappings = new System.Windows.Forms.ListBox();
            this.clearAllButton = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelMain = new System.Windows.Forms.FlowLayoutPanel();
            this.controlExpanderMappings = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panelReferencePosition = new System.Windows.Forms.Panel();
            this.panelCalibration.SuspendLayout();
            this.panelPerforming.SuspendLayout();
            this.panelOscillatoryMapping.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxTestType.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.layoutPanelAdvanced.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.groupBoxReferencePosition.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.groupBoxParameters.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel10.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.panelMappings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlExpander
            // 
            this.controlExpander.AttachedPanel = this.panelCalibration;
            resources.ApplyResources(this.controlExpander, "controlExpander");
            this.controlExpander.BackColor = System.Drawing.Color.Transparent;
            this.controlExpander.ExclusiveOpen = true;
            this.controlExpander.ExpandedState = true;
            this.controlExpander.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.controlExpander.ForwardFocus = false;
            this.controlExpander.Name = "controlExpander";
            this.controlExpander.SimpleExpander = true;
            // 
            // panelCalibration
            // 
            resources.ApplyResources(this.panelCalibration, "panelCalibration");
            this.panelCalibration.Controls.Add(this.panelPerforming);
            this.panelCalibration.Controls.Add(this.panelOscillatoryMapping);
            this.panelCalibration.Controls.Add(this.buttonsPanel);
            this.panelCalibration.Name = "panelCalibration";
            // 
            // panelPerforming
            // 
            resources.ApplyResources(this.panelPerforming, "panelPerforming");
            this.panelPerforming.Controls.Add(this.label2);
            this.panelPerforming.Controls.Add(this.Link_OscMapPointNumber_E);
            this.panelPerforming.Controls.Add(this.label4);
            this.panelPerforming.Controls.Add(this.Link_OscMapNumberOfPoints__E);
            this.panelPerforming.Name = "panelPerforming";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Link_OscMapPointNumber_E
            // 
            resources.ApplyResources(this.Link_OscMapPointNumber_E, "Link_OscMapPointNumber_E");
            this.Link_OscMapPointNumber_E.Name = "Link_OscMapPointNumber_E";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // Link_OscMapNumberOfPoints__E
            // 
            resources.ApplyResources(this.Link_OscMapNumberOfPoints__E, "Link_OscMapNumberOfPoints__E");
            this.Link_OscMapNumberOfPoints__E.Name = "Link_OscMapNumberOfPoints__E";
            // 
            // panelOscillatoryMapping
            // 
            this.panelOscillatoryMapping.AllowDrop = true;
            resources.ApplyResources(this.panelOscillatoryMapping, "panelOscillatoryMapping");
            this.panelOscillatoryMapping.Controls.Add(this.tableLayoutPanel1);
            this.panelOscillatoryMapping.Name = "panelOscillatoryMapping";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.groupBoxTestType, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxParameters, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // groupBoxTestType
            // 
            resources.ApplyResources(this.groupBoxTestType, "groupBoxTestType");
            this.groupBoxTestType.Controls.Add(this.flowLayoutPanel1);
            this.groupBoxTestType.Name = "groupBoxTestType";
            this.groupBoxTestType.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.Link_OscMapType_0);
            this.flowLayoutPanel1.Controls.Add(this.Link_OscMapType_1);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // Link_OscMapType_0
            // 
            resources.ApplyResources(this.Link_OscMapType_0, "Link_OscMapType_0");
            this.Link_OscMapType_0.Name = "Link_OscMapType_0";
            this.Link_OscMapType_0.TabStop = true;
            this.Link_OscMapType_0.UseVisualStyleBackColor = true;
            // 
            // Link_OscMapType_1
            // 
            resources.ApplyResources(this.Link_OscMapType_1, "Link_OscMapType_1");
            this.Link_OscMapType_1.Name = "Link_OscMapType_1";
            this.Link_OscMapType_1.TabStop = true;
            this.Link_OscMapType_1.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.advancedExpander);
            this.panel2.Controls.Add(this.layoutPanelAdvanced);
            this.panel2.Name = "panel2";
            // 
            // advancedExpander
            // 
            this.advancedExpander.AttachedPanel = this.layoutPanelAdvanced;
            resources.ApplyResources(this.advancedExpander, "advancedExpander");
            this.advancedExpander.BackColor = System.Drawing.Color.Transparent;
            this.advancedExpander.ExclusiveOpen = false;
            this.advancedExpander.ExpandedState = true;
            this.advancedExpander.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.advancedExpander.ForwardFocus = false;
            this.advancedExpander.Name = "advancedExpander";
            this.advancedExpander.SimpleExpander = true;
            // 
            // layoutPanelAdvanced
            // 
            resources.ApplyResources(this.layoutPanelAdvanced, "layoutPanelAdvanced");
            this.layoutPanelAdvanced.Controls.Add(this.panel1, 0, 1);
            this.layoutPanelAdvanced.Controls.Add(this.oscillationTimingControl1, 0, 0);
            this.layoutPanelAdvanced.Controls.Add(this.groupBoxReferencePosition, 0, 2);
            this.layoutPanelAdvanced.Name = "layoutPanelAdvanced";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.tableLayoutPanel2);
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.Link_OscMapMaxNumberOfTries_D, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.label3, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.Link_OscMapPercentTolerance_D, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_OscMapPercentTolerance_U, 2, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // Link_OscMapMaxNumberOfTries_D
            // 
            resources.ApplyResources(this.Link_OscMapMaxNumberOfTries_D, "Link_OscMapMaxNumberOfTries_D");
            this.Link_OscMapMaxNumberOfTries_D.Name = "Link_OscMapMaxNumberOfTries_D";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Link_OscMapPercentTolerance_D
            // 
            resources.ApplyResources(this.Link_OscMapPercentTolerance_D, "Link_OscMapPercentTolerance_D");
            this.Link_OscMapPercentTolerance_D.Name = "Link_OscMapPercentTolerance_D";
            // 
            // Link_OscMapPercentTolerance_U
            // 
            resources.ApplyResources(this.Link_OscMapPercentTolerance_U, "Link_OscMapPercentTolerance_U");
            this.Link_OscMapPercentTolerance_U.Name = "Link_OscMapPercentTolerance_U";
            // 
            // oscillationTimingControl1
            // 
            resources.ApplyResources(this.oscillationTimingControl1, "oscillationTimingControl1");
            this.oscillationTimingControl1.BackColor = System.Drawing.SystemColors.Window;
            this.oscillationTimingControl1.Name = "oscillationTimingControl1";
            // 
            // groupBoxReferencePosition
            // 
            resources.ApplyResources(this.groupBoxReferencePosition, "groupBoxReferencePosition");
            this.groupBoxReferencePosition.Controls.Add(this.flowLayoutPanel2);
            this.groupBoxReferencePosition.Controls.Add(this.label8);
            this.groupBoxReferencePosition.Controls.Add(this.label7);
            this.groupBoxReferencePosition.Name = "groupBoxReferencePosition";
            this.groupBoxReferencePosition.TabStop = false;
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.label6);
            this.flowLayoutPanel2.Controls.Add(this.Link_OscMapSlotNumber_E);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // Link_OscMapSlotNumber_E
            // 
            resources.ApplyResources(this.Link_OscMapSlotNumber_E, "Link_OscMapSlotNumber_E");
            this.Link_OscMapSlotNumber_E.Name = "Link_OscMapSlotNumber_E";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // groupBoxParameters
            // 
            resources.ApplyResources(this.groupBoxParameters, "groupBoxParameters");
            this.groupBoxParameters.Controls.Add(this.tableLayoutPanel3);
            this.groupBoxParameters.Name = "groupBoxParameters";
            this.groupBoxParameters.TabStop = false;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.Link_OscMapNumberOfPoints_E, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.label5, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.Link_ProcedureFrequencyType_E, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.panel3, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.panel4, 3, 0);
            this.tableLayoutPanel3.Controls.Add(this.panel5, 4, 0);
            this.tableLayoutPanel3.Controls.Add(this.Link_OscMapControlledVariable_N, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.panel6, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.panel7, 3, 1);
            this.tableLayoutPanel3.Controls.Add(this.panel8, 4, 1);
            this.tableLayoutPanel3.Controls.Add(this.panel9, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.panel10, 2, 1);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // Link_OscMapNumberOfPoints_E
            // 
            resources.ApplyResources(this.Link_OscMapNumberOfPoints_E, "Link_OscMapNumberOfPoints_E");
            this.Link_OscMapNumberOfPoints_E.Name = "Link_OscMapNumberOfPoints_E";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // Link_ProcedureFrequencyType_E
            // 
            this.Link_ProcedureFrequencyType_E.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_ProcedureFrequencyType_E.FormattingEnabled = true;
            resources.ApplyResources(this.Link_ProcedureFrequencyType_E, "Link_ProcedureFrequencyType_E");
            this.Link_ProcedureFrequencyType_E.Name = "Link_ProcedureFrequencyType_E";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.Link_ProcedureFrequency_E);
            this.panel3.Controls.Add(this.Link_ProcedureAngularFrequency_E);
            this.panel3.Name = "panel3";
            // 
            // Link_ProcedureFrequency_E
            // 
            resources.ApplyResources(this.Link_ProcedureFrequency_E, "Link_ProcedureFrequency_E");
            this.Link_ProcedureFrequency_E.Name = "Link_ProcedureFrequency_E";
            // 
            // Link_ProcedureAngularFrequency_E
            // 
            resources.ApplyResources(this.Link_ProcedureAngularFrequency_E, "Link_ProcedureAngularFrequency_E");
            this.Link_ProcedureAngularFrequency_E.Name = "Link_ProcedureAngularFrequency_E";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Controls.Add(this.Link_ProcedureEndFrequency__E);
            this.panel4.Controls.Add(this.Link_ProcedureEndAngularFrequency_E);
            this.panel4.Name = "panel4";
            // 
            // Link_ProcedureEndFrequency__E
            // 
            resources.ApplyResources(this.Link_ProcedureEndFrequency__E, "Link_ProcedureEndFrequency__E");
            this.Link_ProcedureEndFrequency__E.Name = "Link_ProcedureEndFrequency__E";
            // 
            // Link_ProcedureEndAngularFrequency_E
            // 
            resources.ApplyResources(this.Link_ProcedureEndAngularFrequency_E, "Link_ProcedureEndAngularFrequency_E");
            this.Link_ProcedureEndAngularFrequency_E.Name = "Link_ProcedureEndAngularFrequency_E";
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Controls.Add(this.Link_ProcedureEndFrequency_U);
            this.panel5.Controls.Add(this.Link_ProcedureEndAngularFrequency_U);
            this.panel5.Name = "panel5";
            // 
            // Link_ProcedureEndFrequency_U
            // 
            resources.ApplyResources(this.Link_ProcedureEndFrequency_U, "Link_ProcedureEndFrequency_U");
            this.Link_ProcedureEndFrequency_U.Name = "Link_ProcedureEndFrequency_U";
            // 
            // Link_ProcedureEndAngularFrequency_U
            // 
            resources.ApplyResources(this.Link_ProcedureEndAngularFrequency_U, "Link_ProcedureEndAngularFrequency_U");
            this.Link_ProcedureEndAngularFrequency_U.Name = "Link_ProcedureEndAngularFrequency_U";
            // 
            // Link_OscMapControlledVariable_N
            // 
            this.Link_OscMapControlledVariable_N.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_OscMapControlledVariable_N.FormattingEnabled = true;
            resources.ApplyResources(this.Link_OscMapControlledVariable_N, "Link_OscMapControlledVariable_N");
            this.Link_OscMapControlledVariable_N.Name = "Link_OscMapControlledVariable_N";
            // 
            // panel6
            // 
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Controls.Add(this.Link_OscMapDisplacement_E);
            this.panel6.Controls.Add(this.Link_OscMapStrain_E);
            this.panel6.Controls.Add(this.Link_OscMapStrainPercent_E);
            this.panel6.Name = "panel6";
            // 
            // Link_OscMapDisplacement_E
            // 
            resources.ApplyResources(this.Link_OscMapDisplacement_E, "Link_OscMapDisplacement_E");
            this.Link_OscMapDisplacement_E.Name = "Link_OscMapDisplacement_E";
            // 
            // Link_OscMapStrain_E
            // 
            resources.ApplyResources(this.Link_OscMapStrain_E, "Link_OscMapStrain_E");
            this.Link_OscMapStrain_E.Name = "Link_OscMapStrain_E";
            // 
            // Link_OscMapStrainPercent_E
            // 
            resources.ApplyResources(this.Link_OscMapStrainPercent_E, "Link_OscMapStrainPercent_E");
            this.Link_OscMapStrainPercent_E.Name = "Link_OscMapStrainPercent_E";
            // 
            // panel7
            // 
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Controls.Add(this.Link_OscMapEndDisplacement_E);
            this.panel7.Controls.Add(this.Link_OscMapEndStrain_E);
            this.panel7.Controls.Add(this.Link_OscMapEndStrainPercent_E);
            this.panel7.Name = "panel7";
            // 
            // Link_OscMapEndDisplacement_E
            // 
            resources.ApplyResources(this.Link_OscMapEndDisplacement_E, "Link_OscMapEndDisplacement_E");
            this.Link_OscMapEndDisplacement_E.Name = "Link_OscMapEndDisplacement_E";
            // 
            // Link_OscMapEndStrain_E
            // 
            resources.ApplyResources(this.Link_OscMapEndStrain_E, "Link_OscMapEndStrain_E");
            this.Link_OscMapEndStrain_E.Name = "Link_OscMapEndStrain_E";
            // 
            // Link_OscMapEndStrainPercent_E
            // 
            resources.ApplyResources(this.Link_OscMapEndStrainPercent_E, "Link_OscMapEndStrainPercent_E");
            this.Link_OscMapEndStrainPercent_E.Name = "Link_OscMapEndStrainPercent_E";
            // 
            // panel8
            // 
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Controls.Add(this.Link_OscMapEndDisplacement_U);
            this.panel8.Controls.Add(this.Link_OscMapEndStrain_U);
            this.panel8.Controls.Add(this.Link_OscMapEndStrainPercent_U);
            this.panel8.Name = "panel8";
            // 
            // Link_OscMapEndDisplacement_U
            // 
            resources.ApplyResources(this.Link_OscMapEndDisplacement_U, "Link_OscMapEndDisplacement_U");
            this.Link_OscMapEndDisplacement_U.Name = "Link_OscMapEndDisplacement_U";
            // 
            // Link_OscMapEndStrain_U
            // 
            resources.ApplyResources(this.Link_OscMapEndStrain_U, "Link_OscMapEndStrain_U");
            this.Link_OscMapEndStrain_U.Name = "Link_OscMapEndStrain_U";
            // 
            // Link_OscMapEndStrainPercent_U
            // 
            resources.ApplyResources(this.Link_OscMapEndStrainPercent_U, "Link_OscMapEndStrainPercent_U");
            this.Link_OscMapEndStrainPercent_U.Name = "Link_OscMapEndStrainPercent_U";
            // 
            // panel9
            // 
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.Controls.Add(this.labelFrequencyTo);
            this.panel9.Controls.Add(this.Link_ProcedureFrequency_U);
            this.panel9.Controls.Add(this.Link_ProcedureAngularFrequency_U);
            this.panel9.Name = "panel9";
            // 
            // labelFrequencyTo
            // 
            resources.ApplyResources(this.labelFrequencyTo, "labelFrequencyTo");
            this.labelFrequencyTo.Name = "labelFrequencyTo";
            // 
            // Link_ProcedureFrequency_U
            // 
            resources.ApplyResources(this.Link_ProcedureFrequency_U, "Link_ProcedureFrequency_U");
            this.Link_ProcedureFrequency_U.Name = "Link_ProcedureFrequency_U";
            // 
            // Link_ProcedureAngularFrequency_U
            // 
            resources.ApplyResources(this.Link_ProcedureAngularFrequency_U, "Link_ProcedureAngularFrequency_U");
            this.Link_ProcedureAngularFrequency_U.Name = "Link_ProcedureAngularFrequency_U";
            // 
            // panel10
            // 
            resources.ApplyResources(this.panel10, "panel10");
            this.panel10.Controls.Add(this.labelDisplacementTo);
            this.panel10.Controls.Add(this.Link_OscMapDisplacement_U);
            this.panel10.Controls.Add(this.Link_OscMapStrain_U);
            this.panel10.Controls.Add(this.Link_OscMapStrainPercent_U);
            this.panel10.Name = "panel10";
            // 
            // labelDisplacementTo
            // 
            resources.ApplyResources(this.labelDisplacementTo, "labelDisplacementTo");
            this.labelDisplacementTo.Name = "labelDisplacementTo";
            // 
            // Link_OscMapDisplacement_U
            // 
            resources.ApplyResources(this.Link_OscMapDisplacement_U, "Link_OscMapDisplacement_U");
            this.Link_OscMapDisplacement_U.Name = "Link_OscMapDisplacement_U";
            // 
            // Link_OscMapStrain_U
            // 
            resources.ApplyResources(this.Link_OscMapStrain_U, "Link_OscMapStrain_U");
            this.Link_OscMapStrain_U.Name = "Link_OscMapStrain_U";
            // 
            // Link_OscMapStrainPercent_U
            // 
            resources.ApplyResources(this.Link_OscMapStrainPercent_U, "Link_OscMapStrainPercent_U");
            this.Link_OscMapStrainPercent_U.Name = "Link_OscMapStrainPercent_U";
            // 
            // buttonsPanel
            // 
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Controls.Add(this.calibrateButton);
            this.buttonsPanel.Controls.Add(this.cancelButton);
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // calibrateButton
            // 
            resources.ApplyResources(this.calibrateButton, "calibrateButton");
            this.calibrateButton.Name = "calibrateButton";
            this.calibrateButton.UseVisualStyleBackColor = true;
            this.calibrateButton.Click += new System.EventHandler(this.CalibrateButtonClick);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // panelMappings
            // 
            resources.ApplyResources(this.panelMappings, "panelMappings");
            this.panelMappings.Controls.Add(this.listBoxMappings);
            this.panelMappings.Controls.Add(this.clearAllButton);
            this.panelMappings.Name = "panelMappings";
            // 
            // listBoxMappings
            // 
            this.listBoxMappings.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxMappings, "listBoxMappings");
            this.listBoxMappings.Name = "listBoxMappings";
            // 
            // clearAllButton
            // 
            resources.ApplyResources(this.clearAllButton, "clearAllButton");
            this.clearAllButton.Name = "clearAllButton";
            this.clearAllButton.UseVisualStyleBackColor = true;
            this.clearAllButton.Click += new System.EventHandler(this.ClearAllButtonClick);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.controlExpanderMappings);
            this.panelMain.Controls.Add(this.panelMappings);
            this.panelMain.Controls.Add(this.controlExpander);
            this.panelMain.Controls.Add(this.panelCalibration);
            this.panelMain.Controls.Add(this.panelReferencePosition);
            this.panelMain.Name = "panelMain";
            // 
            // controlExpanderMappings
            // 
            this.controlExpanderMappings.AttachedPanel = this.panelMappings;
            resources.ApplyResources(this.controlExpanderMappings, "controlExpanderMappings");
            this.controlExpanderMappings.BackColor = System.Drawing.Color.Transparent;
            this.controlExpanderMappings.ExclusiveOpen = true;
            this.controlExpanderMappings.ExpandedState = true;
            this.controlExpanderMappings.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.controlExpanderMappings.ForwardFocus = false;
            this.controlExpanderMappings.Name = "controlExpanderMappings";
            this.controlExpanderMappings.SimpleExpander = true;
            this.controlExpanderMappings.ExpandedStateChanged += new System.EventHandler(this.ControlExpanderMappingsExpandedStateChanged);
            // 
            // panelReferencePosition
            // 
            resources.ApplyResources(this.panelReferencePosition, "panelReferencePosition");
            this.panelReferencePosition.Name = "panelReferencePosition";
            // 
            // OscillatoryMappingSection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panelMain);
            this.Name = "OscillatoryMappingSection";
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.panelCalibration.ResumeLayout(false);
            this.panelCalibration.PerformLayout();
            this.panelPerforming.ResumeLayout(false);
            this.panelPerforming.PerformLayout();
            this.panelOscillatoryMapping.ResumeLayout(false);
            this.panelOscillatoryMapping.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBoxTestType.ResumeLayout(false);
            this.groupBoxTestType.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.layoutPanelAdvanced.ResumeLayout(false);
            this.layoutPanelAdvanced.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.groupBoxReferencePosition.ResumeLayout(false);
            this.groupBoxReferencePosition.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.groupBoxParameters.ResumeLayout(false);
            this.groupBoxParameters.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.panel10.ResumeLayout(false);
            this.panel10.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            this.panelMappings.ResumeLayout(false);
            this.panelMappings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Used with BeginInvoke for OnCalibrationStateChanged, OnMapsListChanged and
        /// UpdateControls, all of which take no arguments.
        /// </summary>
        private delegate void NoParametersDelegate();

        #endregion
    }
}
