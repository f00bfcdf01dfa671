/*
 * Shows and edits an instrument's oscillation limits and tolerances. The constructor that takes an
 * instrument registers six edit boxes and takes a Clone of the instrument's oscillation options.
 * It then hands that object's scalar pool and the error provider to the panel helper. The designer
 * code tags each edit box and unit label with a binding to one property of IArOscillationOptions.
 * SaveDataChanges assigns the edited object back to the instrument's options, and
 * UpdateEnableStatus locks the panel while the instrument is running or busy.
 */
namespace CalroVex.InstrumentARUI.Options
{
    using System.ComponentModel;
    using System.Windows.Forms;

    using CalroVex.CommonComponents.InstrumentAR;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.General;

    using CalroVex.Rheology.AR.InstrumentAR;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
    /// <summary>
    /// Contains UI controls to change the oscillation options
    /// </summary>
    internal class ArOscillationOptions : ArOptionsBase
    {
        /// <summary>
        /// Builds the controls only: no instrument is passed, no edit boxes are registered and
        /// OscillationOptions stays null.
        /// </summary>
        public ArOscillationOptions()
            : base()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        public ArOscillationOptions(IInstrumentAr instrument)
            : base(instrument)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Must follow InitializeComponent, because these fields are null until it creates
            // them.
            AddControl(Link_AROscillationDisplacementLimit_E);
            AddControl(Link_AROscillationDisplacementTolerance_E);
            AddControl(Link_AROscillationRawPhaseLimit_E);
            AddControl(Link_AROscillationTorqueLimit_E);
            AddControl(Link_AROscillationTorqueTolerance_E);
            AddControl(Link_AROscillationVelocityTolerance_E);

            // The cast to IArBaseOptions reaches Clone; the as-cast yields null when the result is
            // not IArOscillationOptions, which the check and null test below deal with.
            this.OscillationOptions = ((IArBaseOptions)InstrumentOptions.OscillationOptions).Clone() as IArOscillationOptions;
            CheckParameter.ForAsFailure(OscillationOptions, null);
            // With null options the panel helper is never initialized, so the tagged fields are
            // not given a scalar pool.
            if (this.OscillationOptions != null)
            {
                this.InitializePanelHelper(this.Instrument,
                                           this.OscillationOptions.GetScalarPool(),
                                           this.errorProvider);
            }

            // Set here because InitializeComponent resets both ParentPanel and PanelName to null.
            this.optionsPanel.ParentPanel = this;
            this.optionsPanel.PanelName = ArOscillationOptions.PanelName;
        }

        #region Properties

        /// <summary>
        /// Also used as this control's Name in InitializeComponent.
        /// </summary>
        public const string PanelName = "ArOscillationOptions";

        /// <summary>
        /// Returns the inner options panel rather than this control, so the host shows only that
        /// panel.
        /// </summary>
        public override Panel MasterForm
        {
            get 
            { 
                return this.optionsPanel; 
            }
        }

        public IArOscillationOptions OscillationOptions { get; set; }

        #endregion

        #region Methods


        /// <summary>
        /// The base save runs first. The edited options are assigned only when all four conditions
        /// hold: the instrument is not running, not busy, no field has an error and something
        /// changed. For example, a valid edit made while a run is in progress is not written and
        /// stays only in this control.
        /// </summary>
        public override void SaveDataChanges()
        {
            base.SaveDataChanges();

            if (!Instrument.IsRunning && !Instrument.IsBusy)
            {
                if (!this.AnyErrors() && this.AnyChanges)
                {
                    InstrumentOptions.OscillationOptions = this.OscillationOptions;
                }
            }
        }

        protected override void UpdateEnableStatus()
        {
            base.UpdateEnableStatus();

            // Uses the same running or busy test as SaveDataChanges, so the fields cannot be
            // edited while a save would be refused.
            this.optionsPanel.Enabled = !(Instrument.IsRunning || Instrument.IsBusy);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ArOscillationOptions));
            this.optionsPanel = new ArOptionsPanel();
            this.mainLayoutPanel = new System.Windows.Forms.Panel();
            this.limitsBorderBox = new CalroVex.Utils.OptionsBorderBox();
            this.limitsPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.Link_AROscillationVelocityTolerance_U = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.Link_AROscillationVelocityTolerance_E = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.Link_AROscillationTorqueTolerance_E = new System.Windows.Forms.TextBox();
            this.Link_AROscillationTorqueTolerance_U = new System.Windows.Forms.Label();
            this.Link_AROscillationDisplacementTolerance_U = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.Link_AROscillationDisplacementTolerance_E = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.Link_AROscillationRawPhaseLimit_U = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.Link_AROscillationRawPhaseLimit_E = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.Link_AROscillationTorqueLimit_E = new System.Windows.Forms.TextBox();
            this.Link_AROscillationTorqueLimit_U = new System.Windows.Forms.Label();
            this.Link_AROscillationDisplacementLimit_U = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.Link_AROscillationDisplacementLimit_E = new System.Windows.Forms.TextBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.Link_AROscillationResetAutoStrainAtStartOfStep_E = new System.Windows.Forms.CheckBox();
            this.optionsPanel.SuspendLayout();
            this.mainLayoutPanel.SuspendLayout();
            this.limitsPanel.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // optionsPanel
            // 
            resources.ApplyResources(this.optionsPanel, "optionsPanel");
            this.optionsPanel.Controls.Add(this.mainLayoutPanel);
            this.optionsPanel.Name = "optionsPanel";
            this.optionsPanel.PanelName = null;
            this.optionsPanel.ParentPanel = null;
            // 
            // mainLayoutPanel
            // 
            resources.ApplyResources(this.mainLayoutPanel, "mainLayoutPanel");
            this.mainLayoutPanel.Controls.Add(this.limitsBorderBox);
            this.mainLayoutPanel.Controls.Add(this.limitsPanel);
            this.mainLayoutPanel.Name = "mainLayoutPanel";
            // 
            // limitsBorderBox
            // 
            resources.ApplyResources(this.limitsBorderBox, "limitsBorderBox");
            this.limitsBorderBox.BackColor = System.Drawing.SystemColors.MenuBar;
            this.limitsBorderBox.Name = "limitsBorderBox";
            this.limitsBorderBox.TabStop = false;
            // 
            // limitsPanel
            // 
            resources.ApplyResources(this.limitsPanel, "limitsPanel");
            this.limitsPanel.Controls.Add(this.Link_AROscillationResetAutoStrainAtStartOfStep_E);
            this.limitsPanel.Controls.Add(this.tableLayoutPanel2);
            this.limitsPanel.Controls.Add(this.groupBox3);
            this.limitsPanel.Name = "limitsPanel";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.Link_AROscillationVelocityTolerance_U, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.label14, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.Link_AROscillationVelocityTolerance_E, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.label6, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_AROscillationTorqueTolerance_E, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_AROscillationTorqueTolerance_U, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_AROscillationDisplacementTolerance_U, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.label12, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.Link_AROscillationDisplacementTolerance_E, 1, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // Link_AROscillationVelocityTolerance_U
            // 
            resources.ApplyResources(this.Link_AROscillationVelocityTolerance_U, "Link_AROscillationVelocityTolerance_U");
            this.Link_AROscillationVelocityTolerance_U.Name = "Link_AROscillationVelocityTolerance_U";
            this.Link_AROscillationVelocityTolerance_U.Tag = PARAM.BoundUnits<IArOscillationOptions>(_ => _.VelocityTolerance);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // Link_AROscillationVelocityTolerance_E
            // 
            resources.ApplyResources(this.Link_AROscillationVelocityTolerance_E, "Link_AROscillationVelocityTolerance_E");
            this.Link_AROscillationVelocityTolerance_E.Name = "Link_AROscillationVelocityTolerance_E";
            this.Link_AROscillationVelocityTolerance_E.Tag = PARAM.BoundField<IArOscillationOptions>(_ => _.VelocityTolerance);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // Link_AROscillationTorqueTolerance_E
            // 
            resources.ApplyResources(this.Link_AROscillationTorqueTolerance_E, "Link_AROscillationTorqueTolerance_E");
            this.Link_AROscillationTorqueTolerance_E.Name = "Link_AROscillationTorqueTolerance_E";
            this.Link_AROscillationTorqueTolerance_E.Tag = PARAM.BoundField<IArOscillationOptions>(_ => _.TorqueTolerance);
            // 
            // Link_AROscillationTorqueTolerance_U
            // 
            resources.ApplyResources(this.Link_AROscillationTorqueTolerance_U, "Link_AROscillationTorqueTolerance_U");
            this.Link_AROscillationTorqueTolerance_U.Name = "Link_AROscillationTorqueTolerance_U";
            this.Link_AROscillationTorqueTolerance_U.Tag = PARAM.BoundUnits<IArOscillationOptions>(_ => _.TorqueTolerance);
            // 
            // Link_AROscillationDisplacementTolerance_U
            // 
            resources.ApplyResources(this.Link_AROscillationDisplacementTolerance_U, "Link_AROscillationDisplacementTolerance_U");
            this.Link_AROscillationDisplacementTolerance_U.Name = "Link_AROscillationDisplacementTolerance_U";
            this.Link_AROscillationDisplacementTolerance_U.Tag = PARAM.BoundUnits<IArOscillationOptions>(_ => _.DisplacementTolerance);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // Link_AROscillationDisplacementTolerance_E
            // 
            resources.ApplyResources(this.Link_AROscillationDisplacementTolerance_E, "Link_AROscillationDisplacementTolerance_E");
            this.Link_AROscillationDisplacementTolerance_E.Name = "Link_AROscillationDisplacementTolerance_E";
            this.Link_AROscillationDisplacementTolerance_E.Tag = PARAM.BoundField<IArOscillationOptions>(_ => _.DisplacementTolerance);
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.tableLayoutPanel1);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.Link_AROscillationRawPhaseLimit_U, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.label16, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.Link_AROscillationRawPhaseLimit_E, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label9, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.Link_AROscillationTorqueLimit_E, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.Link_AROscillationTorqueLimit_U, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.Link_AROscillationDisplacementLimit_U, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.label7, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.Link_AROscillationDisplacementLimit_E, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // Link_AROscillationRawPhaseLimit_U
            // 
            resources.ApplyResources(this.Link_AROscillationRawPhaseLimit_U, "Link_AROscillationRawPhaseLimit_U");
            this.Link_AROscillationRawPhaseLimit_U.Name = "Link_AROscillationRawPhaseLimit_U";
            this.Link_AROscillationRawPhaseLimit_U.Tag = PARAM.BoundUnits<IArOscillationOptions>(_ => _.PhaseLimit);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // Link_AROscillationRawPhaseLimit_E
            // 
            resources.ApplyResources(this.Link_AROscillationRawPhaseLimit_E, "Link_AROscillationRawPhaseLimit_E");
            this.Link_AROscillationRawPhaseLimit_E.Name = "Link_AROscillationRawPhaseLimit_E";
            this.Link_AROscillationRawPhaseLimit_E.Tag = PARAM.BoundField<IArOscillationOptions>(_ => _.PhaseLimit);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // Link_AROscillationTorqueLimit_E
            // 
            resources.ApplyResources(this.Link_AROscillationTorqueLimit_E, "Link_AROscillationTorqueLimit_E");
            this.Link_AROscillationTorqueLimit_E.Name = "Link_AROscillationTorqueLimit_E";
            this.Link_AROscillationTorqueLimit_E.Tag = PARAM.BoundField<IArOscillationOptions>(_ => _.TorqueLimit);
            // 
            // Link_AROscillationTorqueLimit_U
            // 
            resources.ApplyResources(this.Link_AROscillationTorqueLimit_U, "Link_AROscillationTorqueLimit_U");
            this.Link_AROscillationTorqueLimit_U.Name = "Link_AROscillationTorqueLimit_U";
            this.Link_AROscillationTorqueLimit_U.Tag = PARAM.BoundUnits<IArOscillationOptions>(_ => _.TorqueLimit);
            // 
            // Link_AROscillationDisplacementLimit_U
            // 
            resources.ApplyResources(this.Link_AROscillationDisplacementLimit_U, "Link_AROscillationDisplacementLimit_U");
            this.Link_AROscillationDisplacementLimit_U.Name = "Link_AROscillationDisplacementLimit_U";
            this.Link_AROscillationDisplacementLimit_U.Tag = PARAM.BoundUnits<IArOscillationOptions>(_ => _.DisplacementLimit);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // Link_AROscillationDisplacementLimit_E
            // 
            resources.ApplyResources(this.Link_AROscillationDisplacementLimit_E, "Link_AROscillationDisplacementLimit_E");
            this.Link_AROscillationDisplacementLimit_E.Name = "Link_AROscillationDisplacementLimit_E";
            this.Link_AROscillationDisplacementLimit_E.Tag = PARAM.BoundField<IArOscillationOptions>(_ => _.DisplacementLimit);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // Link_AROscillationResetAutoStrainAtStartOfStep_E
            // 
            resources.ApplyResources(this.Link_AROscillationResetAutoStrainAtStartOfStep_E, "Link_AROscillationResetAutoStrainAtStartOfStep_E");
            this.Link_AROscillationResetAutoStrainAtStartOfStep_E.Name = "Link_AROscillationResetAutoStrainAtStartOfStep_E";
            this.Link_AROscillationResetAutoStrainAtStartOfStep_E.UseVisualStyleBackColor = true;
            // 
            // ArOscillationOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.optionsPanel);
            this.Name = ArOscillationOptions.PanelName;
            this.optionsPanel.ResumeLayout(false);
            this.optionsPanel.PerformLayout();
            this.mainLayoutPanel.ResumeLayout(false);
            this.mainLayoutPanel.PerformLayout();
            this.limitsPanel.ResumeLayout(false);
            this.limitsPanel.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Owns the ErrorProvider created in InitializeComponent, and Dispose releases it through
        /// this container.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ArOptionsPanel optionsPanel;
        private CalroVex.Utils.OptionsBorderBox limitsBorderBox;
        private ErrorProvider errorProvider;
        private System.Windows.Forms.Panel mainLayoutPanel;
        private System.Windows.Forms.Panel limitsPanel;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label Link_AROscillationVelocityTolerance_U;
        private System.Windows.Forms.TextBox Link_AROscillationVelocityTolerance_E;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label Link_AROscillationDisplacementTolerance_U;
        private System.Windows.Forms.TextBox Link_AROscillationDisplacementTolerance_E;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label Link_AROscillationRawPhaseLimit_U;
        private System.Windows.Forms.TextBox Link_AROscillationRawPhaseLimit_E;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label Link_AROscillationDisplacementLimit_U;
        private System.Windows.Forms.TextBox Link_AROscillationDisplacementLimit_E;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label Link_AROscillationTorqueLimit_U;
        private System.Windows.Forms.TextBox Link_AROscillationTorqueLimit_E;
        private System.Windows.Forms.Label Link_AROscillationTorqueTolerance_U;
        private System.Windows.Forms.TextBox Link_AROscillationTorqueTolerance_E;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox Link_AROscillationResetAutoStrainAtStartOfStep_E;
    }
}
