/*
 * Input panel for the ASTM kinetics model. A group box holds a flow panel with a label and a
 * drop-down-only combo box, and the two choices, the text and the layout all come from the form's
 * resources. The model constructor builds the controls, then calls the inherited attachModel and
 * calcComboWidth on that combo.
 */
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    public sealed class ASTMKineticsInputParametersForm : AnalysisFormThermal, IAnalysisInputParametersForm
    {
        private System.Windows.Forms.ComboBox ASTMKin_CalcMethod;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label1;
        private FlowLayoutPanel flowLayoutPanel1;

        private System.ComponentModel.IContainer components = null;

        public ASTMKineticsInputParametersForm()
        {
            InitializeComponent();
        }

        public ASTMKineticsInputParametersForm(ASTMKineticsModel model) : base(model)
        {
            InitializeComponent();

            attachModel();

            // This call has to follow InitializeComponent, which creates the combo and adds its
            // items; before that, the field is null.
            calcComboWidth(ASTMKin_CalcMethod);
        }
        

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when it is not null and managed cleanup was requested.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ASTMKineticsInputParametersForm));
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ASTMKin_CalcMethod = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBox3.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.flowLayoutPanel1);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ASTMKin_CalcMethod
            // 
            this.ASTMKin_CalcMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ASTMKin_CalcMethod.FormattingEnabled = true;
            this.ASTMKin_CalcMethod.Items.AddRange(new object[] {
            resources.GetString("ASTMKin_CalcMethod.Items"),
            resources.GetString("ASTMKin_CalcMethod.Items1")});
            resources.ApplyResources(this.ASTMKin_CalcMethod, "ASTMKin_CalcMethod");
            this.ASTMKin_CalcMethod.Name = "ASTMKin_CalcMethod";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(this.ASTMKin_CalcMethod);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // ASTMKineticsInputParametersForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.groupBox3);
            this.Name = "ASTMKineticsInputParametersForm";
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion        
    }
}
