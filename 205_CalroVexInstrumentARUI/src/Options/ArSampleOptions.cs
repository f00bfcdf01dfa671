/*
 * A Windows Forms options page for sample properties, with two text fields and their units labels
 * in a table. The instrument-bound constructor clones the instrument's sample options and passes
 * the clone's scalar pool and this page's error provider to the base class's
 * InitializePanelHelper. Hosts show the inner panel returned by MasterForm. SaveDataChanges writes
 * the clone back only when the instrument is idle, no field is in error and something changed, and
 * UpdateEnableStatus disables editing while the instrument is running or busy.
 */
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI.Options
{
    /// <summary>
    /// Options of the sample: fluid density and Poisson's ratio.
    /// </summary>
    internal class ArSampleOptions : ArOptionsBase
    {
        /// <summary>
        /// Used as both this control's Name and optionsPanel.PanelName.
        /// </summary>
        public const string PanelName = "ArSampleOptions";    // Configuration panel name

        /// <summary>
        /// Holds the error provider so Dispose can release it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ArOptionsPanel optionsPanel;
        private TableLayoutPanel tableLayoutPanel1;
        private ErrorProvider errorProvider;
        /// <summary>
        /// Each edit box and the label after it form one row: the value in column 1 and its units
        /// in column 2.
        /// </summary>
        private TextBox Link_SampleFluidDensity_E;
        private Label Link_SampleFluidDensity_U;
        private TextBox Link_SamplePoissonsRatio_E;
        private Label Link_SamplePoissonsRatio_U;

        public ArSampleOptions()
        {
            // Layout only: SampleOptions remains null and no scalar pool is linked.
            InitializeComponent();
        }

        /// <summary>
        /// The page edits a clone, so the instrument's options change only when SaveDataChanges
        /// assigns the clone back.
        /// </summary>
        public ArSampleOptions(IInstrumentAr instrument)
            : base(instrument)
        {
            InitializeComponent();

            // If the clone is not an IArSampleOptions, `as` yields null, and the null test below
            // skips InitializePanelHelper.
            SampleOptions = ((IArBaseOptions)InstrumentOptions.SampleOptions).Clone() as IArSampleOptions;
            CheckParameter.ForNull(SampleOptions);
            if (SampleOptions != null)
            {
                InitializePanelHelper(Instrument, SampleOptions.GetScalarPool(), errorProvider);
            }

            // Because MasterForm hands out optionsPanel instead of this page, the panel keeps a
            // reference to the page and the page name.
            optionsPanel.ParentPanel = this;
            optionsPanel.PanelName = PanelName;
        }

        public override Panel MasterForm
        {
            get { return optionsPanel; }
        }

        public IArSampleOptions SampleOptions { get; set; }

        public override void SaveDataChanges()
        {
            // The base class's save step runs before the write-back condition is checked.
            base.SaveDataChanges();
            // Nothing is written back while the instrument runs or is busy, while a field is in
            // error, or when nothing was edited.
            if (!Instrument.IsRunning && !Instrument.IsBusy && !AnyErrors() && AnyChanges)
            {
                // The edited clone replaces the instrument's sample options object.
                InstrumentOptions.SampleOptions = SampleOptions;
            }
        }

        protected override void UpdateEnableStatus()
        {
            base.UpdateEnableStatus();
            // This is the same running or busy test that blocks write-back, so the fields are
            // locked exactly when saving them is impossible.
            optionsPanel.Enabled = !Instrument.IsRunning && !Instrument.IsBusy;
        }

        /// <summary>
        /// Caption in column 0, editor in column 1 anchored to both sides so it widens with the
        /// column, and units in column 2 when not null.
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
        /// Layout stays suspended across all rows and is performed once at the end, from the inner
        /// table out to this control.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            optionsPanel = new ArOptionsPanel { Dock = DockStyle.Fill, AutoScroll = true };
            tableLayoutPanel1 = new TableLayoutPanel { ColumnCount = 3, AutoSize = true, Dock = DockStyle.Top };
            errorProvider = new ErrorProvider(components) { ContainerControl = this };
            Link_SampleFluidDensity_E = new TextBox { Name = "Link_SampleFluidDensity_E" };
            Link_SampleFluidDensity_U = new Label { Name = "Link_SampleFluidDensity_U" };
            Link_SamplePoissonsRatio_E = new TextBox { Name = "Link_SamplePoissonsRatio_E" };
            Link_SamplePoissonsRatio_U = new Label { Name = "Link_SamplePoissonsRatio_U" };

            optionsPanel.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            AddRow(0, "Fluid density", Link_SampleFluidDensity_E, Link_SampleFluidDensity_U);
            AddRow(1, "Poisson's ratio", Link_SamplePoissonsRatio_E, Link_SamplePoissonsRatio_U);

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
        /// Releases components and the error provider it owns before the base class disposes the
        /// controls.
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
