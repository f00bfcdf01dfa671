/*
 * Provides the input panel for the BD kinetics model: text boxes for the conversion limits, the
 * interval count and a fixed reaction order, plus a mode combo box. The model-taking constructor
 * builds the controls, attaches the model through the base class, sizes the combo and then sets
 * the order box's visibility; later mode changes rerun that rule through the combo's
 * SelectedIndexChanged handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{

    public sealed class BDKineticsInputParametersForm : AnalysisFormThermal, IAnalysisInputParametersForm
    {
        #region Data Members
        private GroupBox groupBox1;
        private Label label1;
        private Label label6;
        private TextBox BDKin_ConvMin;
        private Label label8;
        private TextBox BDKin_ConvMax;
        private TextBox BDKin_NumIntervals;
        private Label rxnOrderLabel;
        private TextBox BDKin_RxnOrderFixed;
        private Label label2;
        private ComboBox BDKin_RxnMode;
        TableLayoutPanel tableLayoutPanel1;
        private IContainer components = null;
        #endregion Data Members

        #region Constructor(s) and Destructor
        /// <summary>
        /// Constructs a <see cref="BDKineticsInputParametersForm"/> given the <see cref="BDKineticModel"/> object to configure.
        /// </summary>
        /// <param name="model">The <see cref="BDKineticModel"/> to configure.</param>
        public BDKineticsInputParametersForm(BDKineticModel model) : base(model)
        {
            // The controls must exist before attachModel and calcComboWidth use them, so
            // InitializeComponent runs first.
            InitializeComponent();
            attachModel();
            calcComboWidth(BDKin_RxnMode);
            // Called once directly so the order box matches the mode that is selected once the
            // model is attached, without waiting for a selection change.
            onCalcTypeChng();
        }

        public BDKineticsInputParametersForm()
        {
            InitializeComponent();
        }
        #endregion Constructor(s) and Destructor

        /// <summary>
        /// Index 0 hides the fixed-order box and its label, and any other index, including -1 for
        /// no selection, shows them. The default arguments let it be called directly as well as act
        /// as the event handler.
        /// </summary>
        private void onCalcTypeChng(object sender = null, EventArgs e = null)
        {
            BDKin_RxnOrderFixed.Visible = BDKin_RxnMode.SelectedIndex != 0;
            rxnOrderLabel.Visible = BDKin_RxnMode.SelectedIndex != 0;
        }

        #region Methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BDKineticsInputParametersForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.BDKin_ConvMin = new System.Windows.Forms.TextBox();
            this.BDKin_RxnMode = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.BDKin_ConvMax = new System.Windows.Forms.TextBox();
            this.BDKin_NumIntervals = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.BDKin_RxnOrderFixed = new System.Windows.Forms.TextBox();
            this.rxnOrderLabel = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.BDKin_ConvMin, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.BDKin_RxnMode, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.BDKin_ConvMax, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.BDKin_NumIntervals, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label6, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label8, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.BDKin_RxnOrderFixed, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.rxnOrderLabel, 2, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // BDKin_ConvMin
            // 
            resources.ApplyResources(this.BDKin_ConvMin, "BDKin_ConvMin");
            this.BDKin_ConvMin.Name = "BDKin_ConvMin";
            // 
            // BDKin_RxnMode
            // 
            this.BDKin_RxnMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.BDKin_RxnMode.FormattingEnabled = true;
            resources.ApplyResources(this.BDKin_RxnMode, "BDKin_RxnMode");
            this.BDKin_RxnMode.Name = "BDKin_RxnMode";
            this.BDKin_RxnMode.SelectedIndexChanged += new System.EventHandler(this.onCalcTypeChng);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // BDKin_ConvMax
            // 
            resources.ApplyResources(this.BDKin_ConvMax, "BDKin_ConvMax");
            this.BDKin_ConvMax.Name = "BDKin_ConvMax";
            // 
            // BDKin_NumIntervals
            // 
            resources.ApplyResources(this.BDKin_NumIntervals, "BDKin_NumIntervals");
            this.BDKin_NumIntervals.Name = "BDKin_NumIntervals";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // BDKin_RxnOrderFixed
            // 
            resources.ApplyResources(this.BDKin_RxnOrderFixed, "BDKin_RxnOrderFixed");
            this.BDKin_RxnOrderFixed.Name = "BDKin_RxnOrderFixed";
            // 
            // rxnOrderLabel
            // 
            resources.ApplyResources(this.rxnOrderLabel, "rxnOrderLabel");
            this.rxnOrderLabel.Name = "rxnOrderLabel";
            // 
            // BDKineticsInputParametersForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.groupBox1);
            this.Name = "BDKineticsInputParametersForm";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Designer generated code
        #endregion Methods
    }
}
