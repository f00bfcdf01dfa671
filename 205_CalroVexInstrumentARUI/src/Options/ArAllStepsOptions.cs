/*
 * A Windows Forms options page for settings that apply to every step of an experiment: three
 * numeric text fields, each with a units label, and an encoder checkbox, laid out in a
 * three-column table. The instrument-bound constructor clones the instrument's all-steps options
 * and passes the clone's scalar pool and this page's error provider to the base class's
 * InitializePanelHelper. Host code reaches the page through MasterForm, which returns the inner
 * panel rather than the page itself. SaveDataChanges copies the clone back, and UpdateEnableStatus
 * locks the panel in the same instrument states where that copy is skipped.
 */
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI.Options
{
    /// <summary>
    /// Options that apply to all the steps of an experiment: normal force limits, temperature tolerance and zeroing the encoder at the start.
    /// </summary>
    internal class ArAllStepsOptions : ArOptionsBase
    {
        /// <summary>
        /// The same string becomes this control's Name and optionsPanel.PanelName, so changing it
        /// renames both.
        /// </summary>
        public const string PanelName = "ArAllStepsOptions";    // Configuration panel name

        /// <summary>
        /// Owns the error provider and is released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ArOptionsPanel optionsPanel;
        private TableLayoutPanel tableLayoutPanel1;
        private ErrorProvider errorProvider;
        /// <summary>
        /// Each text box shares a table row with the label after it; the checkbox has no units
        /// label.
        /// </summary>
        private TextBox Link_ARExperimentNormalForceLimitMin_E;
        private Label Link_ARExperimentNormalForceLimitMin_U;
        private TextBox Link_ARExperimentNormalForceLimitMax_E;
        private Label Link_ARExperimentNormalForceLimitMax_U;
        private TextBox Link_ARExperimentValueTemperatureTolerance_E;
        private Label Link_ARExperimentValueTemperatureTolerance_U;
        private CheckBox Link_ARExperimentZeroEncoderOnStart_E;

        public ArAllStepsOptions()
        {
            // Builds the layout only; nothing is cloned, so AllStepsOptions stays null and
            // InitializePanelHelper is never called.
            InitializeComponent();
        }

        /// <summary>
        /// The page edits a clone, so the instrument's options change only when SaveDataChanges
        /// assigns the clone back.
        /// </summary>
        public ArAllStepsOptions(IInstrumentAr instrument)
            : base(instrument)
        {
            InitializeComponent();

            // The `as` cast gives null if the clone is not an IArExperimentAllStepsOptions, and
            // the null test below then skips InitializePanelHelper.
            AllStepsOptions = ((IArBaseOptions)InstrumentOptions.AllStepsOptions).Clone() as IArExperimentAllStepsOptions;
            CheckParameter.ForNull(AllStepsOptions);
            if (AllStepsOptions != null)
            {
                InitializePanelHelper(Instrument, AllStepsOptions.GetScalarPool(), errorProvider);
            }

            // Hosts receive optionsPanel, not this page, so the panel is given a reference back to
            // its page and the page name.
            optionsPanel.ParentPanel = this;
            optionsPanel.PanelName = PanelName;
        }

        public override Panel MasterForm
        {
            get { return optionsPanel; }
        }

        public IArExperimentAllStepsOptions AllStepsOptions { get; set; }

        public override void SaveDataChanges()
        {
            // The base class runs first, before the write-back test.
            base.SaveDataChanges();
            // Nothing is written back while the instrument runs or is busy, while a field is in
            // error, or when nothing was edited.
            if (!Instrument.IsRunning && !Instrument.IsBusy && !AnyErrors() && AnyChanges)
            {
                // Write-back replaces the whole all-steps options object with the edited clone.
                InstrumentOptions.AllStepsOptions = AllStepsOptions;
            }
        }

        protected override void UpdateEnableStatus()
        {
            base.UpdateEnableStatus();
            // This matches the running and busy part of the SaveDataChanges guard, so fields
            // cannot be edited in states where they would not be saved.
            optionsPanel.Enabled = !Instrument.IsRunning && !Instrument.IsBusy;
        }

        /// <summary>
        /// Puts the caption in column 0 and the editor in column 1, stretched to the column width.
        /// The units label goes in column 2 only when one is given.
        /// </summary>
        private void AddRow(int row, string text, Control value, Label units)
        {
            tableLayoutPanel1.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            value.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            tableLayoutPanel1.Controls.Add(value, 1, row);
            if (units != null)
            {
                units.AutoSize = true;
                units.Anchor = AnchorStyles.Left;
                tableLayoutPanel1.Controls.Add(units, 2, row);
            }
        }

        /// <summary>
        /// Layout is suspended on all three containers while rows are added and resumed at the end,
        /// so the table is laid out once. The checkbox goes in row 3, column 1, aligned with the
        /// editors and without a caption.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            optionsPanel = new ArOptionsPanel { Dock = DockStyle.Fill, AutoScroll = true };
            tableLayoutPanel1 = new TableLayoutPanel { ColumnCount = 3, AutoSize = true, Dock = DockStyle.Top };
            errorProvider = new ErrorProvider(components) { ContainerControl = this };
            Link_ARExperimentNormalForceLimitMin_E = new TextBox { Name = "Link_ARExperimentNormalForceLimitMin_E" };
            Link_ARExperimentNormalForceLimitMin_U = new Label { Name = "Link_ARExperimentNormalForceLimitMin_U" };
            Link_ARExperimentNormalForceLimitMax_E = new TextBox { Name = "Link_ARExperimentNormalForceLimitMax_E" };
            Link_ARExperimentNormalForceLimitMax_U = new Label { Name = "Link_ARExperimentNormalForceLimitMax_U" };
            Link_ARExperimentValueTemperatureTolerance_E = new TextBox { Name = "Link_ARExperimentValueTemperatureTolerance_E" };
            Link_ARExperimentValueTemperatureTolerance_U = new Label { Name = "Link_ARExperimentValueTemperatureTolerance_U" };
            Link_ARExperimentZeroEncoderOnStart_E = new CheckBox { Name = "Link_ARExperimentZeroEncoderOnStart_E", Text = "Zero the encoder at the start", AutoSize = true };

            optionsPanel.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            AddRow(0, "Normal force limit minimum", Link_ARExperimentNormalForceLimitMin_E, Link_ARExperimentNormalForceLimitMin_U);
            AddRow(1, "Normal force limit maximum", Link_ARExperimentNormalForceLimitMax_E, Link_ARExperimentNormalForceLimitMax_U);
            AddRow(2, "Temperature tolerance", Link_ARExperimentValueTemperatureTolerance_E, Link_ARExperimentValueTemperatureTolerance_U);
            tableLayoutPanel1.Controls.Add(Link_ARExperimentZeroEncoderOnStart_E, 1, 3);

            optionsPanel.Controls.Add(tableLayoutPanel1);
            Controls.Add(optionsPanel);
            Name = PanelName;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            optionsPanel.ResumeLayout(false);
            optionsPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Disposing components also disposes the error provider it owns; base.Dispose then handles
        /// the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
