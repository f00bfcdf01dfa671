/*
 * Provides an options page for the sample's material properties: fluid density, Poisson's ratio
 * and thermal expansion coefficient. The instrument constructor builds the controls, fills the
 * three text boxes and two unit labels from scalar values through svh, and hooks the inner panel
 * into the base layout handler. The limit-check override validates a box against its scalar's
 * limits and reports through errorProvider1. SaveDataChanges writes the boxes back only when
 * CanCalibrate is true, and the same flag enables the reset button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI.G3.Options
{
    public sealed class AresSampleOptions : AresOptionsBase
    {
        private AresOptionsPanel aresOptionsPanel1;
        private Panel materialPropPanel;
        private Label label12;
        private Label label16;
        private Utils.OptionsBorderBox optionsBorderBox3;
        private TextBox Link_SampleFluidDensity_E;
        private TextBox Link_SamplePoissonsRatio_E;
        private Label Link_SampleFluidDensity_U;
        private Button resetMaterialPropertiesButton;
        private Label Link_ThermalExpansionCoefficient_U;
        private Label label1;
        private TextBox Link_ThermalExpansionCoefficient_E;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private ErrorProvider errorProvider1;
        private System.ComponentModel.IContainer components = null;
        [Localizable(false)]
        public static string PanelName = "ARESSampleOptions";

        /// <summary>
        /// Builds the controls only: no fields are filled and the inner panel is not linked to this
        /// page.
        /// </summary>
        public AresSampleOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent must run before InitFields, because InitFields writes into text
        /// boxes and the reset button that are null until the designer code creates them.
        /// </summary>
        public AresSampleOptions(IAresG3Instrument aresG3)
            : base(aresG3)
        {
            InitializeComponent();

            InitFields();

            // The designer code sets both of these to null, so the real values are assigned here,
            // after InitializeComponent.
            aresOptionsPanel1.ParentPanel = this;
            aresOptionsPanel1.PanelName = PanelName;

            // The handler is hooked to the inner panel rather than this control, because
            // OptionForm hands that panel to the host.
            aresOptionsPanel1.Layout += AresOptionsBase_Layout;
        }

        /// <summary>
        /// Base fields are filled first. Poisson's ratio has no unit label, so only its text box is
        /// filled.
        /// </summary>
        public override void InitFields()
        {
            base.InitFields();

            svh.FillTextBox(Link_SampleFluidDensity_E, ScalarIds.SampleFluidDensity, 0, CanCalibrate);
            svh.SetUnits(Link_SampleFluidDensity_U, ScalarIds.SampleFluidDensity);

            svh.FillTextBox(Link_SamplePoissonsRatio_E, ScalarIds.SamplePoissonsRatio, 0, CanCalibrate);

            svh.FillTextBox(Link_ThermalExpansionCoefficient_E, RheologyScalarIds.ThermalExpansionCoefficient, 0, CanCalibrate);
            svh.SetUnits(Link_ThermalExpansionCoefficient_U, RheologyScalarIds.ThermalExpansionCoefficient);
                        
            MakeToolTip(Link_SampleFluidDensity_E, svh.GetToolTipString(Link_SampleFluidDensity_E, ScalarIds.SampleFluidDensity));
            MakeToolTip(Link_SamplePoissonsRatio_E, svh.GetToolTipString(Link_SamplePoissonsRatio_E, ScalarIds.SamplePoissonsRatio));
            MakeToolTip(Link_ThermalExpansionCoefficient_E, svh.GetToolTipString(Link_ThermalExpansionCoefficient_E, RheologyScalarIds.ThermalExpansionCoefficient));

            // This uses the same flag that gates saving.
            resetMaterialPropertiesButton.Enabled = CanCalibrate;
        }

        /// <summary>
        /// Dispatches on the sender reference; any other sender is ignored. All three boxes share
        /// one range message resource.
        /// </summary>
        protected override void Textbox_Leave_CheckLimits(object sender, EventArgs e)
        {
            if (sender == Link_SampleFluidDensity_E)
                svh.CheckScalarWithinLimitsEx(Link_SampleFluidDensity_E, ScalarIds.SampleFluidDensity, errorProvider1, Properties.Resources.ScalarFormHelperEnterValueInRange);
            else if (sender == Link_SamplePoissonsRatio_E)
                svh.CheckScalarWithinLimitsEx(Link_SamplePoissonsRatio_E, ScalarIds.SamplePoissonsRatio, errorProvider1, Properties.Resources.ScalarFormHelperEnterValueInRange);
            else if (sender == Link_ThermalExpansionCoefficient_E)
                svh.CheckScalarWithinLimitsEx(Link_ThermalExpansionCoefficient_E, RheologyScalarIds.ThermalExpansionCoefficient, errorProvider1, Properties.Resources.ScalarFormHelperEnterValueInRange);
        }

        /// <summary>
        /// The base save always runs. The three scalars are written only when CanCalibrate is true,
        /// so edits made otherwise are dropped.
        /// </summary>
        public override void SaveDataChanges()
        {
            base.SaveDataChanges();

            // only save on allowed conditions
            if (CanCalibrate)
            {
                svh.SaveTextBox(Link_SampleFluidDensity_E, ScalarIds.SampleFluidDensity);
                svh.SaveTextBox(Link_SamplePoissonsRatio_E, ScalarIds.SamplePoissonsRatio);
                svh.SaveTextBox(Link_ThermalExpansionCoefficient_E, RheologyScalarIds.ThermalExpansionCoefficient);
            }
        }

        /// <summary>
        /// Returns the same resource as LabelHeaderBase.
        /// </summary>
        public override string ComboListString
        {
            get { return Resources.MaterialProperties; }
        }

        public override Panel OptionForm
        {
            get { return aresOptionsPanel1; }
        }

        public override string LabelHeaderBase
        {
            get { return Resources.MaterialProperties; }
        }

        /// <summary>
        /// Only replaces the box texts with defaults; nothing reaches the scalars until
        /// SaveDataChanges runs with CanCalibrate true.
        /// </summary>
        private void resetMaterialPropertiesButton_Click(object sender, EventArgs e)
        {
            svh.FillDefaultTextBox(Link_SampleFluidDensity_E, ScalarIds.SampleFluidDensity, 0);
            svh.FillDefaultTextBox(Link_SamplePoissonsRatio_E, ScalarIds.SamplePoissonsRatio, 0);
            svh.FillDefaultTextBox(Link_ThermalExpansionCoefficient_E, RheologyScalarIds.ThermalExpansionCoefficient, 0);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// errorProvider1 is created with components as its container, so disposing components also
        /// releases it.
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
        /// tableLayoutPanel1 rows are 0 fluid density, 1 Poisson's ratio and 2 thermal expansion.
        /// Its columns are label, box and unit, and the Poisson row has no unit cell. Localized
        /// sizes and texts come from the resource manager.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AresSampleOptions));
            this.aresOptionsPanel1 = new CalroVex.CommonComponents.TartUI.G3.Options.AresOptionsPanel();
            this.optionsBorderBox3 = new CalroVex.Utils.OptionsBorderBox();
            this.materialPropPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.resetMaterialPropertiesButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.Link_SamplePoissonsRatio_E = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.Link_ThermalExpansionCoefficient_U = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.Link_SampleFluidDensity_U = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.Link_ThermalExpansionCoefficient_E = new System.Windows.Forms.TextBox();
            this.Link_SampleFluidDensity_E = new System.Windows.Forms.TextBox();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.aresOptionsPanel1.SuspendLayout();
            this.materialPropPanel.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // aresOptionsPanel1
            // 
            resources.ApplyResources(this.aresOptionsPanel1, "aresOptionsPanel1");
            this.aresOptionsPanel1.Controls.Add(this.optionsBorderBox3);
            this.aresOptionsPanel1.Controls.Add(this.materialPropPanel);
            this.aresOptionsPanel1.Name = "aresOptionsPanel1";
            this.aresOptionsPanel1.PanelName = null;
            this.aresOptionsPanel1.ParentPanel = null;
            // 
            // optionsBorderBox3
            // 
            resources.ApplyResources(this.optionsBorderBox3, "optionsBorderBox3");
            this.optionsBorderBox3.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox3.Name = "optionsBorderBox3";
            this.optionsBorderBox3.TabStop = false;
            // 
            // materialPropPanel
            // 
            resources.ApplyResources(this.materialPropPanel, "materialPropPanel");
            this.materialPropPanel.Controls.Add(this.tableLayoutPanel2);
            this.materialPropPanel.Name = "materialPropPanel";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.resetMaterialPropertiesButton, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // resetMaterialPropertiesButton
            // 
            resources.ApplyResources(this.resetMaterialPropertiesButton, "resetMaterialPropertiesButton");
            this.resetMaterialPropertiesButton.Name = "resetMaterialPropertiesButton";
            this.resetMaterialPropertiesButton.UseVisualStyleBackColor = true;
            this.resetMaterialPropertiesButton.Click += new System.EventHandler(this.resetMaterialPropertiesButton_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.Link_SamplePoissonsRatio_E, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label12, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.Link_ThermalExpansionCoefficient_U, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.label16, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.Link_SampleFluidDensity_U, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.Link_ThermalExpansionCoefficient_E, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.Link_SampleFluidDensity_E, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // Link_SamplePoissonsRatio_E
            // 
            resources.ApplyResources(this.Link_SamplePoissonsRatio_E, "Link_SamplePoissonsRatio_E");
            this.Link_SamplePoissonsRatio_E.Name = "Link_SamplePoissonsRatio_E";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // Link_ThermalExpansionCoefficient_U
            // 
            resources.ApplyResources(this.Link_ThermalExpansionCoefficient_U, "Link_ThermalExpansionCoefficient_U");
            this.Link_ThermalExpansionCoefficient_U.Name = "Link_ThermalExpansionCoefficient_U";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // Link_SampleFluidDensity_U
            // 
            resources.ApplyResources(this.Link_SampleFluidDensity_U, "Link_SampleFluidDensity_U");
            this.Link_SampleFluidDensity_U.Name = "Link_SampleFluidDensity_U";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Link_ThermalExpansionCoefficient_E
            // 
            resources.ApplyResources(this.Link_ThermalExpansionCoefficient_E, "Link_ThermalExpansionCoefficient_E");
            this.Link_ThermalExpansionCoefficient_E.Name = "Link_ThermalExpansionCoefficient_E";
            // 
            // Link_SampleFluidDensity_E
            // 
            resources.ApplyResources(this.Link_SampleFluidDensity_E, "Link_SampleFluidDensity_E");
            this.Link_SampleFluidDensity_E.Name = "Link_SampleFluidDensity_E";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // AresSampleOptions
            // 

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.aresOptionsPanel1);
            this.Name = "AresSampleOptions";
            this.aresOptionsPanel1.ResumeLayout(false);
            this.aresOptionsPanel1.PerformLayout();
            this.materialPropPanel.ResumeLayout(false);
            this.materialPropPanel.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
