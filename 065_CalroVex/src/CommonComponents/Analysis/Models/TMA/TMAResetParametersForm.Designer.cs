using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.Models.Kinetics;

namespace CalroVex.CommonComponents.Analysis.Models.TMA
{
    public partial class TMAResetParametersForm : AnalysisFormThermal, IAnalysisInputParametersForm
    {

        private AnalysisParameterHelper _paramHelper;
        private TextBox TMAReset_NormalizedDimensionChange;
        private Label Units_TMAReset_DimensionChange;
        private Label Units_TMAReset_NormalizedDimensionChange;
        private TextBox TMAReset_DimensionChange;
        private Label label1;
        private Label initial;
        private Label label2;
        private Label Units_TMAReset_InitialLength;
        private TextBox TMAReset_InitialLength;
        private TextBox TMAReset_DesiredNormalizedDimensionChange;
        private Label label3;
        private Label Units_TMAReset_DesiredNormalizedDimensionChange;
        private TableLayoutPanel tableLayoutPanel1;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public TMAResetParametersForm()
        {
            InitializeComponent();

        }
        public TMAResetParametersForm(TMAResetModel model)
            : base(model)
        {
            InitializeComponent();
            _paramHelper = new AnalysisParameterHelper(model.Step);
            attachModel();
        }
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TMAResetParametersForm));
            this.TMAReset_NormalizedDimensionChange = new System.Windows.Forms.TextBox();
            this.Units_TMAReset_DimensionChange = new System.Windows.Forms.Label();
            this.Units_TMAReset_NormalizedDimensionChange = new System.Windows.Forms.Label();
            this.TMAReset_DimensionChange = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.initial = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.Units_TMAReset_InitialLength = new System.Windows.Forms.Label();
            this.TMAReset_InitialLength = new System.Windows.Forms.TextBox();
            this.TMAReset_DesiredNormalizedDimensionChange = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.Units_TMAReset_DesiredNormalizedDimensionChange = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TMAReset_NormalizedDimensionChange
            // 
            resources.ApplyResources(this.TMAReset_NormalizedDimensionChange, "TMAReset_NormalizedDimensionChange");
            this.TMAReset_NormalizedDimensionChange.Name = "TMAReset_NormalizedDimensionChange";
            this.TMAReset_NormalizedDimensionChange.ReadOnly = true;
            this.TMAReset_NormalizedDimensionChange.TabStop = false;
            // 
            // Units_TMAReset_DimensionChange
            // 
            resources.ApplyResources(this.Units_TMAReset_DimensionChange, "Units_TMAReset_DimensionChange");
            this.Units_TMAReset_DimensionChange.Name = "Units_TMAReset_DimensionChange";
            // 
            // Units_TMAReset_NormalizedDimensionChange
            // 
            resources.ApplyResources(this.Units_TMAReset_NormalizedDimensionChange, "Units_TMAReset_NormalizedDimensionChange");
            this.Units_TMAReset_NormalizedDimensionChange.Name = "Units_TMAReset_NormalizedDimensionChange";
            // 
            // TMAReset_DimensionChange
            // 
            resources.ApplyResources(this.TMAReset_DimensionChange, "TMAReset_DimensionChange");
            this.TMAReset_DimensionChange.Name = "TMAReset_DimensionChange";
            this.TMAReset_DimensionChange.ReadOnly = true;
            this.TMAReset_DimensionChange.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // initial
            // 
            resources.ApplyResources(this.initial, "initial");
            this.initial.Name = "initial";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Units_TMAReset_InitialLength
            // 
            resources.ApplyResources(this.Units_TMAReset_InitialLength, "Units_TMAReset_InitialLength");
            this.Units_TMAReset_InitialLength.Name = "Units_TMAReset_InitialLength";
            // 
            // TMAReset_InitialLength
            // 
            resources.ApplyResources(this.TMAReset_InitialLength, "TMAReset_InitialLength");
            this.TMAReset_InitialLength.Name = "TMAReset_InitialLength";
            this.TMAReset_InitialLength.ReadOnly = true;
            this.TMAReset_InitialLength.TabStop = false;
            // 
            // TMAReset_DesiredNormalizedDimensionChange
            // 
            resources.ApplyResources(this.TMAReset_DesiredNormalizedDimensionChange, "TMAReset_DesiredNormalizedDimensionChange");
            this.TMAReset_DesiredNormalizedDimensionChange.Name = "TMAReset_DesiredNormalizedDimensionChange";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Units_TMAReset_DesiredNormalizedDimensionChange
            // 
            resources.ApplyResources(this.Units_TMAReset_DesiredNormalizedDimensionChange, "Units_TMAReset_DesiredNormalizedDimensionChange");
            this.Units_TMAReset_DesiredNormalizedDimensionChange.Name = "Units_TMAReset_DesiredNormalizedDimensionChange";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.Units_TMAReset_DesiredNormalizedDimensionChange, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.Units_TMAReset_NormalizedDimensionChange, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.Units_TMAReset_DimensionChange, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.TMAReset_DesiredNormalizedDimensionChange, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.Units_TMAReset_InitialLength, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.TMAReset_NormalizedDimensionChange, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.TMAReset_InitialLength, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.initial, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.TMAReset_DimensionChange, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // TMAResetParametersForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "TMAResetParametersForm";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        
    }
}
