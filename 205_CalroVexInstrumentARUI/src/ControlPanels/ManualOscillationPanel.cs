/*
 * A WinForms user control for setting up and triggering a manual oscillation point on an
 * instrument. The instrument constructor builds the designer layout. It then binds the panel's
 * inputs to the instrument's manual oscillation scalars through a WinFormScalarFormControlHelper,
 * which uses the instrument's limits and a shared error provider. The combo box selections and the
 * selected geometry decide which value rows are shown: the rotational table for non-linear
 * geometry, the axial table for linear geometry. A 500 ms timer enables or disables the input
 * tables depending on whether the instrument is busy or running. Run-state events set the whole
 * main panel from whether the instrument is master. Dispose reaches Disconnect, which removes the
 * event subscriptions and disposes the helper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.Misc.CustomControls;
using CalroVex.CommonComponents.ResultsHandler;
using Properties = CalroVex.Rheology.AR.InstrumentARUI.Properties;


namespace CalroVex.InstrumentARUI.ControlPanels
{
    public class ManualOscillationPanel : UserControl
    {
        #region Construction

        /// <summary>
        /// Builds only the layout: with no instrument, no helper is created, no instrument events
        /// are subscribed, and the Load handler skips showing, hiding and enabling.
        /// </summary>
        public ManualOscillationPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Also used as the control's Name in InitializeComponent.
        /// </summary>
        public const string KeyStr = "ManualOscillationPanel";
        /// <summary>
        /// Instrument must be assigned before InitializePanelHelper runs, because that method does
        /// nothing without it; Initializing is true only while the helper is being set up.
        /// </summary>
        public ManualOscillationPanel(IInstrumentAr instrument)
        {
            Instrument = instrument;
            InitializeComponent();

            //Create a dummy components for null components.
            if (components == null)
            {
                components = new Container();
            }

            // The subscription is made only when MainApp.App is set, while Disconnect removes the
            // handler without that check; removing a handler that was never added has no effect.
            if (MainApp.App != null)
            {
                AppVariablesHelper.VariablesApp.UnitDisplayNamesChanged += UnitDisplayNamesChanged;
            }

            Initializing = true;
            InitializePanelHelper(components);
            Initializing = false;
        }

        #endregion

        #region Public Properties

        #endregion

        #region Protected Properties

        /// <summary>
        /// Null when the parameterless constructor was used; the guarded methods check this before
        /// touching the instrument.
        /// </summary>
        protected IInstrumentAr Instrument { get; private set; }

        protected bool Initializing { get; set; }

        /// <summary>
        /// panelMain is a TableLayoutPanel, which derives from Panel, so the "is Panel" checks
        /// before InitializeForm pass; its Enabled state follows the instrument's master status.
        /// </summary>
        protected Control MasterForm
        {
            get { return panelMain; }
        }

        protected WinFormScalarFormControlHelper PanelHelper { get; private set; }

        #endregion

        #region Private Properties
        /// <summary>
        /// Fetched from the instrument on every access rather than cached.
        /// </summary>
        private IArInstrumentGeometry InstrumentGeometry
        {
            get { return Instrument.GetInstrumentGeometry(); }
        }

        /// <summary>
        /// True only when a geometry manager exists and its selected geometry reports itself
        /// linear; this picks the axial table over the rotational one.
        /// </summary>
        private bool IsLinearGeometry
        {
            get
            {
                var geometryManager = InstrumentGeometry.GeometryManager;
                if (geometryManager != null)
                {
                    var geometry = geometryManager.SelectedGeometry as RheologyGeometry;
                    return geometry.GetIsLinearGeometry();
                }

                return false;
            }
        }

        #endregion

        #region Panel Initialization

        /// <summary>
        /// Creates the error provider only if InitializeComponent has not already done so, then
        /// builds the scalar helper over the handler's scalars, the application's variable
        /// preferences and the instrument's limits, and lays it onto MasterForm.
        /// </summary>
        protected void InitializePanelHelper(IContainer componentsToUse)
        {
            if (errorProvider == null)
            {
                errorProvider = new ErrorProvider(componentsToUse);
                ((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
                errorProvider.ContainerControl = this;
                ((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
            }

            if (Instrument != null)
            {
                // Kept in a field so UnitNamesChanged can rebuild the helper with the same limits.
                _limits = new List<ILimitsPool>() { Instrument.GetInstrumentDataSupport().Limits};
                var variablesHandler = ApplicationHelper.VariablesHandler;
                PanelHelper = new WinFormScalarFormControlHelper(Instrument.ManualOscillationHandler.Scalars,
                    variablesHandler, variablesHandler.VariablePreferences, _limits, null, 0, this)
                {
                    ErrorProvider = errorProvider
                };

                if (PanelHelper != null
                    && MasterForm != null
                    && MasterForm is Panel)
                    PanelHelper.InitializeForm(MasterForm as Panel);

                //UpdateEnableStatus sets the panels Enabled status.
                UpdateEnableStatus();
                // Each subscription made here has a matching removal in Disconnect, which must be
                // kept in step.
                Instrument.RunStateChanged += InstrumentRunStateChanged;

                var geometryManager = InstrumentGeometry.GeometryManager;
                if (geometryManager != null)
                {
                    geometryManager.SelectedGeometryChanged += GeometryManagerSelectedGeometryChanged;
                }
            }
        }

        /// <summary>
        /// Applies visibility from the current combo selections and geometry, then the busy/running
        /// enabled state, once the control loads.
        /// </summary>
        private void ManualOscillationPanel2Load(object sender, EventArgs e)
        {
            if (Instrument != null)
            {
                ShowOrHideControls();
                EnableControls();
            }
        }

        /// <summary>
        /// Undoes the subscriptions made in the constructor and InitializePanelHelper, then
        /// disposes the helper and clears it to null so later null checks skip it.
        /// </summary>
        protected void Disconnect()
        {
            if (Instrument != null)
            {
                Instrument.RunStateChanged -= InstrumentRunStateChanged;
                var geometryManager = InstrumentGeometry.GeometryManager;
                if (geometryManager != null)
                {
                    geometryManager.SelectedGeometryChanged -= GeometryManagerSelectedGeometryChanged;
                }
            }
            AppVariablesHelper.VariablesApp.UnitDisplayNamesChanged -= UnitDisplayNamesChanged;

            if (PanelHelper != null)
            {
                PanelHelper.Dispose();
                PanelHelper = null;
            }
        }

        /// <summary>
        /// Called on every timer tick.
        /// </summary>
        protected void UpdateControlsState()
        {
            EnableControls();
        }

        #endregion

        #region Show/Hide controls

        /// <summary>
        /// Layout is suspended on the four containers so the many Visible changes cost one layout
        /// pass; they resume outermost-last, then layout is forced from the innermost out.
        /// </summary>
        private void ShowOrHideControls()
        {
            panelMain.SuspendLayout();
            panelControlledValueSelection.SuspendLayout();
            panelAxialControlledValueSelection.SuspendLayout();
            panelFrequency.SuspendLayout();

            ShowOrHideControlledValueControls();
            ShowOrHideFrequencyControls();

            panelFrequency.ResumeLayout();
            panelAxialControlledValueSelection.ResumeLayout();
            panelControlledValueSelection.ResumeLayout();
            panelMain.ResumeLayout();

            panelFrequency.PerformLayout();
            panelAxialControlledValueSelection.PerformLayout();
            panelControlledValueSelection.PerformLayout();
            panelMain.PerformLayout();
        }

        /// <summary>
        /// Each entry box and unit label is visible only when its enum value equals the combo's
        /// SelectedIndex cast to that enum, so the order of the combo items must match the order of
        /// the enum members. For example, choosing the Stress item shows
        /// Link_ManualOscillatoryStress_E and _U and hides every other rotational row. Only the
        /// text box and label change; their containing row panels stay visible.
        /// </summary>
        private void ShowOrHideControlledValueControls()
        {
            var linearGeometry = IsLinearGeometry;
            //Show/Hide table panels
            panelControlledValueSelection.Visible = !linearGeometry;
            panelAxialControlledValueSelection.Visible = linearGeometry;

            //Rotational
            var selectedVariable = (ControlledOscillationVariable)Link_ArProcedureManualOscillationControlledVariable_N.SelectedIndex;
            Link_ManualOscillatoryTorque_E.Visible = selectedVariable == ControlledOscillationVariable.Torque;
            Link_ManualOscillatoryTorque_U.Visible = selectedVariable == ControlledOscillationVariable.Torque;
            Link_ManualOscillatoryStress_E.Visible = selectedVariable == ControlledOscillationVariable.Stress;
            Link_ManualOscillatoryStress_U.Visible = selectedVariable == ControlledOscillationVariable.Stress;
            Link_ManualOscillatoryDisplacement_U.Visible = selectedVariable == ControlledOscillationVariable.Displacement;
            Link_ManualOscillatoryDisplacement_E.Visible = selectedVariable == ControlledOscillationVariable.Displacement;
            Link_ManualOscillatoryStrain_E.Visible = selectedVariable == ControlledOscillationVariable.Strain;
            Link_ManualOscillatoryStrain_U.Visible = selectedVariable == ControlledOscillationVariable.Strain;
            Link_ManualOscillatoryStrainPercent_E.Visible = selectedVariable == ControlledOscillationVariable.PercentStrain;
            Link_ManualOscillatoryStrainPercent_U.Visible = selectedVariable == ControlledOscillationVariable.PercentStrain;

            //Axial
            var selectedAxialVariable = (ControlledAxialOscillationVariable)Link_ArProcedureOscillationAxialControlledVariable_N.SelectedIndex;
            Link_ArProcedureOscillatoryAxialDisplacement_U.Visible = selectedAxialVariable == ControlledAxialOscillationVariable.Displacement;
            Link_ArProcedureOscillatoryAxialDisplacement_E.Visible = selectedAxialVariable == ControlledAxialOscillationVariable.Displacement;
            Link_ArProcedureOscillatoryAxialStrain_E.Visible = selectedAxialVariable == ControlledAxialOscillationVariable.Strain;
            Link_ArProcedureOscillatoryAxialStrain_U.Visible = selectedAxialVariable == ControlledAxialOscillationVariable.Strain;
            Link_ArProcedureOscillatoryAxialStrainPercent_E.Visible = selectedAxialVariable == ControlledAxialOscillationVariable.PercentStrain;
            Link_ArProcedureOscillatoryAxialStrainPercent_U.Visible = selectedAxialVariable == ControlledAxialOscillationVariable.PercentStrain;

        }

        /// <summary>
        /// Same index-to-enum mapping as the controlled-value rows: the two frequency items map to
        /// Frequency and AngularFrequency in that order.
        /// </summary>
        private void ShowOrHideFrequencyControls()
        {
            var selectedFrequency = (FrequencyType)Link_ProcedureFrequencyType_N.SelectedIndex;
            Link_ProcedureFrequency_E.Visible = selectedFrequency == FrequencyType.Frequency;
            Link_ProcedureFrequency_U.Visible = selectedFrequency == FrequencyType.Frequency;
            Link_ProcedureAngularFrequency_E.Visible = selectedFrequency == FrequencyType.AngularFrequency;
            Link_ProcedureAngularFrequency_U.Visible = selectedFrequency == FrequencyType.AngularFrequency;
        }

        /// <summary>
        /// The input tables are enabled only when an instrument exists and is neither busy nor
        /// running, so with no instrument they stay disabled. The perform button sits outside these
        /// tables and follows only panelMain's master-driven state. Toolbar button states are then
        /// refreshed through the command router.
        /// </summary>
        private void EnableControls()
        {
            bool controlsEnabled = false;

            if (Instrument != null)
            {
                controlsEnabled = !Instrument.IsBusy && !Instrument.IsRunning;
            }

            panelControlledValueSelection.Enabled = controlsEnabled;
            panelAxialControlledValueSelection.Enabled = controlsEnabled;
            panelFrequency.Enabled = controlsEnabled;

            ApplicationHelper.CommandRouter.CheckAllVisibleButtons(toolStrip.Items);
        }

        #endregion

        #region Motor Control

        /// <summary>
        /// The command comes from the sender's Tag, and either a Button or a ToolStripItem is
        /// accepted; a sender without a Tag is ignored. For example, EndManualOscillationButton's
        /// Tag "EndManualOscillation" is converted by GetCommandFromTag, then sent to the motor
        /// controller.
        /// </summary>
        private void ButtonClicked(object sender, EventArgs e)
        {
            MotorControlCommand command;

            var button = sender as Button;
            if (button != null && button.Tag != null)
            {
                command = button.Tag.ToString().GetCommandFromTag();
            }
            else
            {
                var item = sender as ToolStripItem;

                if (item != null && item.Tag != null)
                {
                    command = item.Tag.ToString().GetCommandFromTag();
                }
                else
                {
                    return;
                }
            }
            Trace.WriteLine("ManualOscillationPanel ButtonClicked: " + command.ToString());
            Instrument.GetInstrumentControllers().MotorControl.DoCommand(command);
        }

        /// <summary>
        /// Routes the click through the application's command consumer, which receives the sender
        /// wrapped so its Tag, set in InitializeComponent, is available.
        /// </summary>
        private void OptionButtonClick(object sender, EventArgs e)
        {
            ApplicationHelper.CommandConsumer.HandleCmd(new MenuItemWrapper(sender));
        }

        #endregion

        #region Event Handlers

        private static void SaveVariableSettings()
        {
        }

        /// <summary>
        /// Recomputes visibility first, so the focus search sees the new rows. It then puts the
        /// caret in the first visible, enabled box of the given table, ready for the user to type
        /// the new value.
        /// </summary>
        private void VariableSwitchSelectedIndexChanged(Panel panel)
        {
            ShowOrHideControls();
            SaveVariableSettings();

            if (panel.Visible)
            {
                SetFocusToTextBox(panel);
            }
        }

        /// <summary>
        /// Does nothing when the expander has no attached panel or that panel holds no usable text
        /// box.
        /// </summary>
        protected void SetFocusToTextBox(ControlExpander expander)
        {
            var panel = expander.AttachedPanel;
            if (panel != null)
            {
                var firstTextBox = FindFirstActiveTextBox(panel);
                if (firstTextBox != null)
                {
                    firstTextBox.Focus();
                }
            }
        }

        protected void SetFocusToTextBox(Panel panel)
        {
            var firstTextBox = FindFirstActiveTextBox(panel);
            if (firstTextBox != null)
            {
                firstTextBox.Focus();
            }          
        }

        /// <summary>
        /// A depth-first search over the Controls collection in its order: every nested Panel,
        /// TableLayoutPanel included, is searched recursively, and the first TextBox that is both
        /// Visible and Enabled is returned. Because the show/hide methods hide the other rows'
        /// boxes, this finds the box for the selected variable. It returns null when nothing
        /// qualifies.
        /// </summary>
        private static TextBox FindFirstActiveTextBox(Control panel)
        {
            TextBox result = null;
            foreach (Control control in panel.Controls)
            {
                //Need to search one level deeper to find first editable textbox
                var subPanel = control as Panel;
                if (subPanel != null)
                {
                    result = FindFirstActiveTextBox(subPanel);
                }
                else
                {
                    var textBox = control as TextBox;
                    if (textBox != null)
                    {
                        if (textBox.Visible && textBox.Enabled)
                        {
                            result = textBox;
                        }
                    }
                }

                // A hit inside a sub-panel also ends the outer loop, so the earliest match in
                // collection order wins.
                if (result != null) break;
            }

            return result;
        }

        private void FrequencySwitchSelectedIndexChanged(object sender, EventArgs e)
        {
            VariableSwitchSelectedIndexChanged(panelFrequency);
        }

        private void ControlledValueSwitchSelectedIndexChanged(object sender, EventArgs e)
        {
            VariableSwitchSelectedIndexChanged(panelControlledValueSelection);
        }

        /// <summary>
        /// An out-of-range value flagged by the helper blocks the point and shows a prompt instead;
        /// only when no bound control is in error is the handler asked to perform.
        /// </summary>
        private void ButtonPerformManualPointClick(object sender, EventArgs e)
        {
            if (PanelHelper.HasControlsInError)
            {
                TAMessageBox.Show(MainApp.App.MainForm,
                    Properties.Resources.ManualOscillationOptionsText,
                    Properties.Resources.PromptFixOutOfRangeValues,
                    MessageBoxIcon.None);
            }
            else
            {
                Instrument.ManualOscillationHandler.Perform();
            }
        }

        /// <summary>
        /// The timer is created enabled with a 500 ms interval, so the busy/running enabled state
        /// is polled about twice a second rather than driven by events.
        /// </summary>
        private void Timer1Tick(object sender, EventArgs e)
        {
            UpdateControlsState();
        }

        /// <summary>
        /// Virtual hook called from Dispose; disconnection happens only on managed disposal, when
        /// disposing is true.
        /// </summary>
        protected virtual void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                Disconnect();
            }
        }

        /// <summary>
        /// The run-state event can arrive off the UI thread, so the update is queued with
        /// BeginInvokeForUI and runs later; on the UI thread it runs at once.
        /// </summary>
        private void InstrumentRunStateChanged(object sender, RunStateEventArgs e)
        {
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.BeginInvokeForUI(new NoParametersDelegate(UpdateEnableStatus), null);
            }
            else
            {
                UpdateEnableStatus();
            }
        }

        /// <summary>
        /// Disabling panelMain disables the perform button and every input table, whatever
        /// EnableControls last set on the tables.
        /// </summary>
        private void UpdateEnableStatus()
        {
            MasterForm.Enabled = Instrument.IsMaster;
        }

        /// <summary>
        /// A geometry change can switch between linear and rotational, so visibility is recomputed,
        /// marshalled to the UI thread the same way as run-state changes.
        /// </summary>
        private void GeometryManagerSelectedGeometryChanged(object sender, AppDocEventArgs e)
        {
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.BeginInvokeForUI(new NoParametersDelegate(ShowOrHideControls), null);
            }
            else
            {
                ShowOrHideControls();
            }
        }
        #endregion

        #region Scalar related
        private void UnitDisplayNamesChanged(object sender, EventArgs e)
        {
            UnitNamesChanged();
        }

        /// <summary>
        /// Rebuilds the helper from scratch so the unit labels pick up new display names; the old
        /// helper is disposed before being replaced. It does nothing until InitializePanelHelper
        /// has stored _limits, which happens only with an instrument.
        /// </summary>
        protected virtual void UnitNamesChanged()
        {
            if (Instrument != null && _limits != null)
            {
                var variablesHandler = ApplicationHelper.VariablesHandler;

                if (PanelHelper != null)
                {
                    PanelHelper.Dispose();
                }

                PanelHelper = new WinFormScalarFormControlHelper(
                    Instrument.ManualOscillationHandler.Scalars,
                    variablesHandler, variablesHandler.VariablePreferences, _limits,
                    null, 0, this)
                {
                    ErrorProvider = errorProvider
                };

                if (PanelHelper != null
                    && MasterForm != null
                    && MasterForm is Panel)
                    PanelHelper.InitializeForm(MasterForm as Panel);
            }
        }
        #endregion

        #region Disposal

        /// <summary>
        /// The components container, holding the timer and error provider, is disposed first, so
        /// ticks stop before DisposeMain disconnects events and the helper.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            DisposeMain(disposing);

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// panelMain holds three selection tables (rotational, axial and frequency) in rows 0 to 2
        /// and the perform button in row 3. Each table pairs a drop-down list with a panel of
        /// stacked rows, each an entry box and a unit label. The combo items come from resources in
        /// a fixed order, and the show/hide methods rely on that order.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ManualOscillationPanel));
            toolStripContainer = new ToolStripContainer();
            panelMain = new TableLayoutPanel();
            buttonPerformManualPoint = new Button();
            panelControlledValueSelection = new TableLayoutPanel();
            Link_ArProcedureManualOscillationControlledVariable_N = new ComboBox();
            panelControlledValues = new Panel();
            panelPercentStrain = new Panel();
            Link_ManualOscillatoryStrainPercent_E = new TextBox();
            Link_ManualOscillatoryStrainPercent_U = new Label();
            panelStrain = new Panel();
            Link_ManualOscillatoryStrain_E = new TextBox();
            Link_ManualOscillatoryStrain_U = new Label();
            panelDisplacement = new Panel();
            Link_ManualOscillatoryDisplacement_E = new TextBox();
            Link_ManualOscillatoryDisplacement_U = new Label();
            panelStress = new Panel();
            Link_ManualOscillatoryStress_E = new TextBox();
            Link_ManualOscillatoryStress_U = new Label();
            panelTorque = new Panel();
            Link_ManualOscillatoryTorque_E = new TextBox();
            Link_ManualOscillatoryTorque_U = new Label();
            panelAxialControlledValueSelection = new TableLayoutPanel();
            Link_ArProcedureOscillationAxialControlledVariable_N = new ComboBox();
            panelAxialControlledValues = new Panel();
            panelAxialStrainPercent = new Panel();
            Link_ArProcedureOscillatoryAxialStrainPercent_E = new TextBox();
            Link_ArProcedureOscillatoryAxialStrainPercent_U = new Label();
            panelAxialStrain = new Panel();
            Link_ArProcedureOscillatoryAxialStrain_E = new TextBox();
            Link_ArProcedureOscillatoryAxialStrain_U = new Label();
            panelAxialDisplacement = new Panel();
            Link_ArProcedureOscillatoryAxialDisplacement_E = new TextBox();
            Link_ArProcedureOscillatoryAxialDisplacement_U = new Label();
            panelFrequency = new TableLayoutPanel();
            Link_ProcedureFrequencyType_N = new ComboBox();
            panelFrequencyValues = new Panel();
            panelAngularFrequencyValue = new Panel();
            Link_ProcedureAngularFrequency_E = new TextBox();
            Link_ProcedureAngularFrequency_U = new Label();
            panelFrequencyValue = new Panel();
            Link_ProcedureFrequency_E = new TextBox();
            Link_ProcedureFrequency_U = new Label();
            toolStrip = new ToolStripNoDrag();
            EndManualOscillationButton = new ToolStripButton();
            OptionButton = new ToolStripButton();
            timer1 = new Timer(components);
            errorProvider = new ErrorProvider(components);
            toolStripContainer.ContentPanel.SuspendLayout();
            toolStripContainer.TopToolStripPanel.SuspendLayout();
            toolStripContainer.SuspendLayout();
            panelMain.SuspendLayout();
            panelControlledValueSelection.SuspendLayout();
            panelControlledValues.SuspendLayout();
            panelPercentStrain.SuspendLayout();
            panelStrain.SuspendLayout();
            panelDisplacement.SuspendLayout();
            panelStress.SuspendLayout();
            panelTorque.SuspendLayout();
            panelAxialControlledValueSelection.SuspendLayout();
            panelAxialControlledValues.SuspendLayout();
            panelAxialStrainPercent.SuspendLayout();
            panelAxialStrain.SuspendLayout();
            panelAxialDisplacement.SuspendLayout();
            panelFrequency.SuspendLayout();
            panelFrequencyValues.SuspendLayout();
            panelAngularFrequencyValue.SuspendLayout();
            panelFrequencyValue.SuspendLayout();
            toolStrip.SuspendLayout();
            ((ISupportInitialize)errorProvider).BeginInit();
            SuspendLayout();
            // 
            // toolStripContainer
            // 
            toolStripContainer.BottomToolStripPanelVisible = false;
            toolStripContainer.ContentPanel.BackColor = SystemColors.Window;
            toolStripContainer.ContentPanel.Controls.Add(panelMain);
            resources.ApplyResources(toolStripContainer.ContentPanel, "toolStripContainer.ContentPanel");
            resources.ApplyResources(toolStripContainer, "toolStripContainer");
            toolStripContainer.LeftToolStripPanelVisible = false;
            toolStripContainer.Name = "toolStripContainer";
            toolStripContainer.RightToolStripPanelVisible = false;
            toolStripContainer.TopToolStripPanel.Controls.Add(toolStrip);
            // 
            // panelMain
            // 
            resources.ApplyResources(panelMain, "panelMain");
            panelMain.Controls.Add(buttonPerformManualPoint, 0, 3);
            panelMain.Controls.Add(panelControlledValueSelection, -1, 0);
            panelMain.Controls.Add(panelAxialControlledValueSelection, -1, 1);
            panelMain.Controls.Add(panelFrequency, -1, 2);
            panelMain.Name = "panelMain";
            // 
            // buttonPerformManualPoint
            // 
            resources.ApplyResources(buttonPerformManualPoint, "buttonPerformManualPoint");
            buttonPerformManualPoint.BackColor = SystemColors.Control;
            buttonPerformManualPoint.Image = Properties.Resources.Enter;
            buttonPerformManualPoint.Name = "buttonPerformManualPoint";
            buttonPerformManualPoint.Tag = "PerformManual";
            buttonPerformManualPoint.UseVisualStyleBackColor = true;
            buttonPerformManualPoint.Click += ButtonPerformManualPointClick;
            // 
            // panelControlledValueSelection
            // 
            resources.ApplyResources(panelControlledValueSelection, "panelControlledValueSelection");
            panelControlledValueSelection.Controls.Add(Link_ArProcedureManualOscillationControlledVariable_N, 0, 0);
            panelControlledValueSelection.Controls.Add(panelControlledValues, 1, 0);
            panelControlledValueSelection.Name = "panelControlledValueSelection";
            // 
            // Link_ArProcedureManualOscillationControlledVariable_N
            // 
            Link_ArProcedureManualOscillationControlledVariable_N.DropDownStyle = ComboBoxStyle.DropDownList;
            Link_ArProcedureManualOscillationControlledVariable_N.FormattingEnabled = true;
            Link_ArProcedureManualOscillationControlledVariable_N.Items.AddRange(new object[] {
                resources.GetString("Link_ArProcedureManualOscillationControlledVariable_N.Items"),
                resources.GetString("Link_ArProcedureManualOscillationControlledVariable_N.Items1"),
                resources.GetString("Link_ArProcedureManualOscillationControlledVariable_N.Items2"),
                resources.GetString("Link_ArProcedureManualOscillationControlledVariable_N.Items3"),
                resources.GetString("Link_ArProcedureManualOscillationControlledVariable_N.Items4")});
            resources.ApplyResources(Link_ArProcedureManualOscillationControlledVariable_N, "Link_ArProcedureManualOscillationControlledVariable_N");
            Link_ArProcedureManualOscillationControlledVariable_N.Name = "Link_ArProcedureManualOscillationControlledVariable_N";
            Link_ArProcedureManualOscillationControlledVariable_N.SelectedIndexChanged += ControlledValueSwitchSelectedIndexChanged;
            // 
            // panelControlledValues
            // 
            resources.ApplyResources(panelControlledValues, "panelControlledValues");
            panelControlledValues.Controls.Add(panelPercentStrain);
            panelControlledValues.Controls.Add(panelStrain);
            panelControlledValues.Controls.Add(panelDisplacement);
            panelControlledValues.Controls.Add(panelStress);
            panelControlledValues.Controls.Add(panelTorque);
            panelControlledValues.Name = "panelControlledValues";
            // 
            // panelPercentStrain
            // 
            resources.ApplyResources(panelPercentStrain, "panelPercentStrain");
            panelPercentStrain.Controls.Add(Link_ManualOscillatoryStrainPercent_E);
            panelPercentStrain.Controls.Add(Link_ManualOscillatoryStrainPercent_U);
            panelPercentStrain.Name = "panelPercentStrain";
            // 
            // Link_ManualOscillatoryStrainPercent_E
            // 
            resources.ApplyResources(Link_ManualOscillatoryStrainPercent_E, "Link_ManualOscillatoryStrainPercent_E");
            Link_ManualOscillatoryStrainPercent_E.Name = "Link_ManualOscillatoryStrainPercent_E";
            // 
            // Link_ManualOscillatoryStrainPercent_U
            // 
            resources.ApplyResources(Link_ManualOscillatoryStrainPercent_U, "Link_ManualOscillatoryStrainPercent_U");
            Link_ManualOscillatoryStrainPercent_U.Name = "Link_ManualOscillatoryStrainPercent_U";
            // 
            // panelStrain
            // 
            resources.ApplyResources(panelStrain, "panelStrain");
            panelStrain.Controls.Add(Link_ManualOscillatoryStrain_E);
            panelStrain.Controls.Add(Link_ManualOscillatoryStrain_U);
            panelStrain.Name = "panelStrain";
            // 
            // Link_ManualOscillatoryStrain_E
            // 
            resources.ApplyResources(Link_ManualOscillatoryStrain_E, "Link_ManualOscillatoryStrain_E");
            Link_ManualOscillatoryStrain_E.Name = "Link_ManualOscillatoryStrain_E";
            // 
            // Link_ManualOscillatoryStrain_U
            // 
            resources.ApplyResources(Link_ManualOscillatoryStrain_U, "Link_ManualOscillatoryStrain_U");
            Link_ManualOscillatoryStrain_U.BackColor = SystemColors.Window;
            Link_ManualOscillatoryStrain_U.Name = "Link_ManualOscillatoryStrain_U";
            // 
            // panelDisplacement
            // 
            resources.ApplyResources(panelDisplacement, "panelDisplacement");
            panelDisplacement.Controls.Add(Link_ManualOscillatoryDisplacement_E);
            panelDisplacement.Controls.Add(Link_ManualOscillatoryDisplacement_U);
            panelDisplacement.Name = "panelDisplacement";
            // 
            // Link_ManualOscillatoryDisplacement_E
            // 
            resources.ApplyResources(Link_ManualOscillatoryDisplacement_E, "Link_ManualOscillatoryDisplacement_E");
            Link_ManualOscillatoryDisplacement_E.Name = "Link_ManualOscillatoryDisplacement_E";
            // 
            // Link_ManualOscillatoryDisplacement_U
            // 
            resources.ApplyResources(Link_ManualOscillatoryDisplacement_U, "Link_ManualOscillatoryDisplacement_U");
            Link_ManualOscillatoryDisplacement_U.BackColor = SystemColors.Window;
            Link_ManualOscillatoryDisplacement_U.Name = "Link_ManualOscillatoryDisplacement_U";
            // 
            // panelStress
            // 
            resources.ApplyResources(panelStress, "panelStress");
            panelStress.Controls.Add(Link_ManualOscillatoryStress_E);
            panelStress.Controls.Add(Link_ManualOscillatoryStress_U);
            panelStress.Name = "panelStress";
            // 
            // Link_ManualOscillatoryStress_E
            // 
            resources.ApplyResources(Link_ManualOscillatoryStress_E, "Link_ManualOscillatoryStress_E");
            Link_ManualOscillatoryStress_E.Name = "Link_ManualOscillatoryStress_E";
            // 
            // Link_ManualOscillatoryStress_U
            // 
            resources.ApplyResources(Link_ManualOscillatoryStress_U, "Link_ManualOscillatoryStress_U");
            Link_ManualOscillatoryStress_U.BackColor = SystemColors.Window;
            Link_ManualOscillatoryStress_U.Name = "Link_ManualOscillatoryStress_U";
            // 
            // panelTorque
            // 
            resources.ApplyResources(panelTorque, "panelTorque");
            panelTorque.Controls.Add(Link_ManualOscillatoryTorque_E);
            panelTorque.Controls.Add(Link_ManualOscillatoryTorque_U);
            panelTorque.Name = "panelTorque";
            // 
            // Link_ManualOscillatoryTorque_E
            // 
            resources.ApplyResources(Link_ManualOscillatoryTorque_E, "Link_ManualOscillatoryTorque_E");
            Link_ManualOscillatoryTorque_E.Name = "Link_ManualOscillatoryTorque_E";
            // 
            // Link_ManualOscillatoryTorque_U
            // 
            resources.ApplyResources(Link_ManualOscillatoryTorque_U, "Link_ManualOscillatoryTorque_U");
            Link_ManualOscillatoryTorque_U.BackColor = SystemColors.Window;
            Link_ManualOscillatoryTorque_U.Name = "Link_ManualOscillatoryTorque_U";
            // 
            // panelAxialControlledValueSelection
            // 
            resources.ApplyResources(panelAxialControlledValueSelection, "panelAxialControlledValueSelection");
            panelAxialControlledValueSelection.Controls.Add(Link_ArProcedureOscillationAxialControlledVariable_N, 0, 0);
            panelAxialControlledValueSelection.Controls.Add(panelAxialControlledValues, 1, 0);
            panelAxialControlledValueSelection.Name = "panelAxialControlledValueSelection";
            // 
            // Link_ArProcedureOscillationAxialControlledVariable_N
            // 
            Link_ArProcedureOscillationAxialControlledVariable_N.DropDownStyle = ComboBoxStyle.DropDownList;
            Link_ArProcedureOscillationAxialControlledVariable_N.FormattingEnabled = true;
            Link_ArProcedureOscillationAxialControlledVariable_N.Items.AddRange(new object[] {
                resources.GetString("Link_ArProcedureOscillationAxialControlledVariable_N.Items"),
                resources.GetString("Link_ArProcedureOscillationAxialControlledVariable_N.Items1"),
                resources.GetString("Link_ArProcedureOscillationAxialControlledVariable_N.Items2"),
                resources.GetString("Link_ArProcedureOscillationAxialControlledVariable_N.Items3"),
                resources.GetString("Link_ArProcedureOscillationAxialControlledVariable_N.Items4")});
            resources.ApplyResources(Link_ArProcedureOscillationAxialControlledVariable_N, "Link_ArProcedureOscillationAxialControlledVariable_N");
            Link_ArProcedureOscillationAxialControlledVariable_N.Name = "Link_ArProcedureOscillationAxialControlledVariable_N";
            Link_ArProcedureOscillationAxialControlledVariable_N.SelectedIndexChanged += ControlledValueSwitchSelectedIndexChanged;
            // 
            // panelAxialControlledValues
            // 
            resources.ApplyResources(panelAxialControlledValues, "panelAxialControlledValues");
            panelAxialControlledValues.Controls.Add(panelAxialStrainPercent);
            panelAxialControlledValues.Controls.Add(panelAxialStrain);
            panelAxialControlledValues.Controls.Add(panelAxialDisplacement);
            panelAxialControlledValues.Name = "panelAxialControlledValues";
            // 
            // panelAxialStrainPercent
            // 
            resources.ApplyResources(panelAxialStrainPercent, "panelAxialStrainPercent");
            panelAxialStrainPercent.Controls.Add(Link_ArProcedureOscillatoryAxialStrainPercent_E);
            panelAxialStrainPercent.Controls.Add(Link_ArProcedureOscillatoryAxialStrainPercent_U);
            panelAxialStrainPercent.Name = "panelAxialStrainPercent";
            // 
            // Link_ArProcedureOscillatoryAxialStrainPercent_E
            // 
            resources.ApplyResources(Link_ArProcedureOscillatoryAxialStrainPercent_E, "Link_ArProcedureOscillatoryAxialStrainPercent_E");
            Link_ArProcedureOscillatoryAxialStrainPercent_E.Name = "Link_ArProcedureOscillatoryAxialStrainPercent_E";
            // 
            // Link_ArProcedureOscillatoryAxialStrainPercent_U
            // 
            resources.ApplyResources(Link_ArProcedureOscillatoryAxialStrainPercent_U, "Link_ArProcedureOscillatoryAxialStrainPercent_U");
            Link_ArProcedureOscillatoryAxialStrainPercent_U.Name = "Link_ArProcedureOscillatoryAxialStrainPercent_U";
            // 
            // panelAxialStrain
            // 
            resources.ApplyResources(panelAxialStrain, "panelAxialStrain");
            panelAxialStrain.Controls.Add(Link_ArProcedureOscillatoryAxialStrain_E);
            panelAxialStrain.Controls.Add(Link_ArProcedureOscillatoryAxialStrain_U);
            panelAxialStrain.Name = "panelAxialStrain";
            // 
            // Link_ArProcedureOscillatoryAxialStrain_E
            // 
            resources.ApplyResources(Link_ArProcedureOscillatoryAxialStrain_E, "Link_ArProcedureOscillatoryAxialStrain_E");
            Link_ArProcedureOscillatoryAxialStrain_E.Name = "Link_ArProcedureOscillatoryAxialStrain_E";
            // 
            // Link_ArProcedureOscillatoryAxialStrain_U
            // 
            resources.ApplyResources(Link_ArProcedureOscillatoryAxialStrain_U, "Link_ArProcedureOscillatoryAxialStrain_U");
            Link_ArProcedureOscillatoryAxialStrain_U.BackColor = SystemColors.Window;
            Link_ArProcedureOscillatoryAxialStrain_U.Name = "Link_ArProcedureOscillatoryAxialStrain_U";
            // 
            // panelAxialDisplacement
            // 
            resources.ApplyResources(panelAxialDisplacement, "panelAxialDisplacement");
            panelAxialDisplacement.Controls.Add(Link_ArProcedureOscillatoryAxialDisplacement_E);
            panelAxialDisplacement.Controls.Add(Link_ArProcedureOscillatoryAxialDisplacement_U);
            panelAxialDisplacement.Name = "panelAxialDisplacement";
            // 
            // Link_ArProcedureOscillatoryAxialDisplacement_E
            // 
            resources.ApplyResources(Link_ArProcedureOscillatoryAxialDisplacement_E, "Link_ArProcedureOscillatoryAxialDisplacement_E");
            Link_ArProcedureOscillatoryAxialDisplacement_E.Name = "Link_ArProcedureOscillatoryAxialDisplacement_E";
            // 
            // Link_ArProcedureOscillatoryAxialDisplacement_U
            // 
            resources.ApplyResources(Link_ArProcedureOscillatoryAxialDisplacement_U, "Link_ArProcedureOscillatoryAxialDisplacement_U");
            Link_ArProcedureOscillatoryAxialDisplacement_U.BackColor = SystemColors.Window;
            Link_ArProcedureOscillatoryAxialDisplacement_U.Name = "Link_ArProcedureOscillatoryAxialDisplacement_U";
            // 
            // panelFrequency
            // 
            resources.ApplyResources(panelFrequency, "panelFrequency");
            panelFrequency.Controls.Add(Link_ProcedureFrequencyType_N, 0, 0);
            panelFrequency.Controls.Add(panelFrequencyValues, 1, 0);
            panelFrequency.Name = "panelFrequency";
            // 
            // Link_ProcedureFrequencyType_N
            // 
            Link_ProcedureFrequencyType_N.DropDownStyle = ComboBoxStyle.DropDownList;
            Link_ProcedureFrequencyType_N.FormattingEnabled = true;
            resources.ApplyResources(Link_ProcedureFrequencyType_N, "Link_ProcedureFrequencyType_N");
            Link_ProcedureFrequencyType_N.Items.AddRange(new object[] {
                resources.GetString("Link_ProcedureFrequencyType_N.Items"),
                resources.GetString("Link_ProcedureFrequencyType_N.Items1")});
            Link_ProcedureFrequencyType_N.Name = "Link_ProcedureFrequencyType_N";
            Link_ProcedureFrequencyType_N.SelectedIndexChanged += FrequencySwitchSelectedIndexChanged;
            // 
            // panelFrequencyValues
            // 
            resources.ApplyResources(panelFrequencyValues, "panelFrequencyValues");
            panelFrequencyValues.Controls.Add(panelAngularFrequencyValue);
            panelFrequencyValues.Controls.Add(panelFrequencyValue);
            panelFrequencyValues.Name = "panelFrequencyValues";
            // 
            // panelAngularFrequencyValue
            // 
            resources.ApplyResources(panelAngularFrequencyValue, "panelAngularFrequencyValue");
            panelAngularFrequencyValue.Controls.Add(Link_ProcedureAngularFrequency_E);
            panelAngularFrequencyValue.Controls.Add(Link_ProcedureAngularFrequency_U);
            panelAngularFrequencyValue.Name = "panelAngularFrequencyValue";
            // 
            // Link_ProcedureAngularFrequency_E
            // 
            resources.ApplyResources(Link_ProcedureAngularFrequency_E, "Link_ProcedureAngularFrequency_E");
            Link_ProcedureAngularFrequency_E.Name = "Link_ProcedureAngularFrequency_E";
            // 
            // Link_ProcedureAngularFrequency_U
            // 
            resources.ApplyResources(Link_ProcedureAngularFrequency_U, "Link_ProcedureAngularFrequency_U");
            Link_ProcedureAngularFrequency_U.BackColor = SystemColors.Window;
            Link_ProcedureAngularFrequency_U.Name = "Link_ProcedureAngularFrequency_U";
            // 
            // panelFrequencyValue
            // 
            resources.ApplyResources(panelFrequencyValue, "panelFrequencyValue");
            panelFrequencyValue.Controls.Add(Link_ProcedureFrequency_E);
            panelFrequencyValue.Controls.Add(Link_ProcedureFrequency_U);
            panelFrequencyValue.Name = "panelFrequencyValue";
            // 
            // Link_ProcedureFrequency_E
            // 
            resources.ApplyResources(Link_ProcedureFrequency_E, "Link_ProcedureFrequency_E");
            Link_ProcedureFrequency_E.Name = "Link_ProcedureFrequency_E";
            // 
            // Link_ProcedureFrequency_U
            // 
            resources.ApplyResources(Link_ProcedureFrequency_U, "Link_ProcedureFrequency_U");
            Link_ProcedureFrequency_U.BackColor = SystemColors.Window;
            Link_ProcedureFrequency_U.Name = "Link_ProcedureFrequency_U";
            // 
            // toolStrip
            // 
            resources.ApplyResources(toolStrip, "toolStrip");
            toolStrip.Items.AddRange(new ToolStripItem[] {
                EndManualOscillationButton,
                OptionButton});
            toolStrip.Name = "toolStrip";
            // 
            // EndManualOscillationButton
            // 
            EndManualOscillationButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            EndManualOscillationButton.Image = Properties.Resources.sinewavecross16;
            resources.ApplyResources(EndManualOscillationButton, "EndManualOscillationButton");
            EndManualOscillationButton.Name = "EndManualOscillationButton";
            EndManualOscillationButton.Tag = "EndManualOscillation";
            EndManualOscillationButton.Click += ButtonClicked;
            // 
            // OptionButton
            // 
            OptionButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            OptionButton.Image = Properties.Resources.form_green;
            resources.ApplyResources(OptionButton, "OptionButton");
            OptionButton.Name = "OptionButton";
            OptionButton.Tag = "ToolsOptions|ArManualOscillationOptions";
            OptionButton.Click += OptionButtonClick;
            // 
            // timer1
            // 
            timer1.Enabled = true;
            timer1.Interval = 500;
            timer1.Tick += Timer1Tick;
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // ManualOscillationPanel
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Window;
            Controls.Add(toolStripContainer);
            Name = KeyStr;
            Load += ManualOscillationPanel2Load;
            toolStripContainer.ContentPanel.ResumeLayout(false);
            toolStripContainer.ContentPanel.PerformLayout();
            toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            toolStripContainer.TopToolStripPanel.PerformLayout();
            toolStripContainer.ResumeLayout(false);
            toolStripContainer.PerformLayout();
            panelMain.ResumeLayout(false);
            panelMain.PerformLayout();
            panelControlledValueSelection.ResumeLayout(false);
            panelControlledValueSelection.PerformLayout();
            panelControlledValues.ResumeLayout(false);
            panelControlledValues.PerformLayout();
            panelPercentStrain.ResumeLayout(false);
            panelPercentStrain.PerformLayout();
            panelStrain.ResumeLayout(false);
            panelStrain.PerformLayout();
            panelDisplacement.ResumeLayout(false);
            panelDisplacement.PerformLayout();
            panelStress.ResumeLayout(false);
            panelStress.PerformLayout();
            panelTorque.ResumeLayout(false);
            panelTorque.PerformLayout();
            panelAxialControlledValueSelection.ResumeLayout(false);
            panelAxialControlledValueSelection.PerformLayout();
            panelAxialControlledValues.ResumeLayout(false);
            panelAxialControlledValues.PerformLayout();
            panelAxialStrainPercent.ResumeLayout(false);
            panelAxialStrainPercent.PerformLayout();
            panelAxialStrain.ResumeLayout(false);
            panelAxialStrain.PerformLayout();
            panelAxialDisplacement.ResumeLayout(false);
            panelAxialDisplacement.PerformLayout();
            panelFrequency.ResumeLayout(false);
            panelFrequency.PerformLayout();
            panelFrequencyValues.ResumeLayout(false);
            panelFrequencyValues.PerformLayout();
            panelAngularFrequencyValue.ResumeLayout(false);
            panelAngularFrequencyValue.PerformLayout();
            panelFrequencyValue.ResumeLayout(false);
            panelFrequencyValue.PerformLayout();
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ((ISupportInitialize)errorProvider).EndInit();
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Used to queue parameterless methods onto the UI thread through BeginInvokeForUI.
        /// </summary>
        protected delegate void NoParametersDelegate();
        /// <summary>
        /// Null until InitializePanelHelper runs with an instrument; UnitNamesChanged depends on it
        /// being set.
        /// </summary>
        private List<ILimitsPool> _limits;

        private ToolStripContainer toolStripContainer;
        private ToolStripNoDrag toolStrip;
        private Label Link_ManualOscillatoryTorque_U;
        private TextBox Link_ManualOscillatoryTorque_E;
        private ComboBox Link_ArProcedureManualOscillationControlledVariable_N;
        private Label Link_ManualOscillatoryStress_U;
        private TextBox Link_ManualOscillatoryStress_E;
        private Label Link_ManualOscillatoryStrain_U;
        private TextBox Link_ManualOscillatoryStrain_E;
        private Label Link_ManualOscillatoryDisplacement_U;
        private TextBox Link_ManualOscillatoryDisplacement_E;
        private TextBox Link_ManualOscillatoryStrainPercent_E;
        private Label Link_ManualOscillatoryStrainPercent_U;
        private ToolStripButton EndManualOscillationButton;
        private ToolStripButton OptionButton;
        private Label Link_ProcedureAngularFrequency_U;
        private TextBox Link_ProcedureAngularFrequency_E;
        private Label Link_ProcedureFrequency_U;
        private TextBox Link_ProcedureFrequency_E;
        private ComboBox Link_ProcedureFrequencyType_N;
        private Button buttonPerformManualPoint;
        /// <summary>
        /// Drives UpdateControlsState periodically; owned by components.
        /// </summary>
        private Timer timer1;
        /// <summary>
        /// Shared with every helper instance, including the ones rebuilt when unit names change.
        /// </summary>
        private ErrorProvider errorProvider;
        private TableLayoutPanel panelMain;
        private Label Link_ArProcedureOscillatoryAxialStrainPercent_U;
        private TextBox Link_ArProcedureOscillatoryAxialStrainPercent_E;
        private ComboBox Link_ArProcedureOscillationAxialControlledVariable_N;
        private Label Link_ArProcedureOscillatoryAxialStrain_U;
        private TextBox Link_ArProcedureOscillatoryAxialStrain_E;
        private Label Link_ArProcedureOscillatoryAxialDisplacement_U;
        private TextBox Link_ArProcedureOscillatoryAxialDisplacement_E;
        private TableLayoutPanel panelControlledValueSelection;
        private TableLayoutPanel panelAxialControlledValueSelection;
        private TableLayoutPanel panelFrequency;
        private Panel panelControlledValues;
        private Panel panelPercentStrain;
        private Panel panelStrain;
        private Panel panelDisplacement;
        private Panel panelStress;
        private Panel panelTorque;
        private Panel panelAxialControlledValues;
        private Panel panelAxialStrainPercent;
        private Panel panelAxialStrain;
        private Panel panelAxialDisplacement;
        private Panel panelFrequencyValues;
        private Panel panelAngularFrequencyValue;
        private Panel panelFrequencyValue;
        /// <summary>
        /// Owns the timer and error provider, and is disposed first in Dispose.
        /// </summary>
        private IContainer components = null;
    }
}
