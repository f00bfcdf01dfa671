/*
 * Provides the input panel for the kinetics conversion model: a mode combo box and three
 * alternative panels, one holding a label, one with initial and final boxes, and one with an
 * enthalpy mode combo, a value box and a units label. Once the model is attached, onConvLimitChng
 * shows only the panel matching the selected mode, and it reruns on each selection change.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public sealed class KineticsConversionInputParametersForm : AnalysisFormThermal, IAnalysisInputParametersForm
    {
        #region Data Members
        private GroupBox groupBox1;
        private Label label3;
        private ComboBox ConversionLimitType;
        private TextBox ReactionEnthalpy;
        private Label label5;
        private TextBox ReactionFinal;
        private Label label4;
        private Panel panelFull;
        private Label label6;
        private TextBox ReactionInitial;
        private Label label7;
        private ComboBox EnthalpyLimitType;
        private Label label8;
        private Label Units_ReactionEnthalpy;
        private TableLayoutPanel panelEnthalpy;
        private TableLayoutPanel panelExtent;
        private FlowLayoutPanel flowLayoutPanel1;
        private IContainer components = null;
        #endregion Data Members

        #region Constructor(s) and Destructor
        /// <summary>
        /// Constructs a <see cref="KineticsConversionInputParametersForm"/> given the <see cref="KineticsConversionModel"/> object to configure.
        /// </summary>
        /// <param name="model">The <see cref="KineticsConversionModel"/> to configure.</param>
        public KineticsConversionInputParametersForm(KineticsConversionModel model) : base(model)
        {
            // The controls must exist before attachModel and the combo width calculations use
            // them.
            InitializeComponent();
            attachModel();
            calcComboWidth(EnthalpyLimitType);
            calcComboWidth(ConversionLimitType);
            // Called once directly so panel visibility matches the mode that is in effect once the
            // model is attached.
            onConvLimitChng(null, null);
        }

        /// <summary>
        /// Builds the controls only, with no model attached and no panel visibility set.
        /// </summary>
        public KineticsConversionInputParametersForm()
        {
            InitializeComponent();
        }
        #endregion Constructor(s) and Destructor

        void onConvLimitChng(object sender, EventArgs e)
        {
            // The combo index is cast directly to ConversionLimitMode, so the item order must
            // match the enum order. An index that matches none of Full, FromMax or Enthalpy hides
            // all three panels.
            ConversionLimitMode mode = (ConversionLimitMode)ConversionLimitType.SelectedIndex;
            panelFull.Visible = mode == ConversionLimitMode.Full;
            panelExtent.Visible = mode == ConversionLimitMode.FromMax;
            panelEnthalpy.Visible = mode == ConversionLimitMode.Enthalpy;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KineticsConversionInputParametersForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.ConversionLimitType = new System.Windows.Forms.ComboBox();
            this.panelExtent = new System.Windows.Forms.TableLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.ReactionInitial = new System.Windows.Forms.TextBox();
            this.ReactionFinal = new System.Windows.Forms.TextBox();
            this.panelEnthalpy = new System.Windows.Forms.TableLayoutPanel();
            this.Units_ReactionEnthalpy = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.ReactionEnthalpy = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.EnthalpyLimitType = new System.Windows.Forms.ComboBox();
            this.panelFull = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panelExtent.SuspendLayout();
            this.panelEnthalpy.SuspendLayout();
            this.panelFull.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.flowLayoutPanel1);
            this.groupBox1.Controls.Add(this.panelExtent);
            this.groupBox1.Controls.Add(this.panelEnthalpy);
            this.groupBox1.Controls.Add(this.panelFull);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label3);
            this.flowLayoutPanel1.Controls.Add(this.ConversionLimitType);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // ConversionLimitType
            // 
            this.ConversionLimitType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ConversionLimitType.FormattingEnabled = true;
            resources.ApplyResources(this.ConversionLimitType, "ConversionLimitType");
            this.ConversionLimitType.Name = "ConversionLimitType";
            this.ConversionLimitType.SelectedIndexChanged += new System.EventHandler(this.onConvLimitChng);
            // 
            // panelExtent
            // 
            resources.ApplyResources(this.panelExtent, "panelExtent");
            this.panelExtent.Controls.Add(this.label4, 0, 1);
            this.panelExtent.Controls.Add(this.label7, 0, 0);
            this.panelExtent.Controls.Add(this.ReactionInitial, 1, 0);
            this.panelExtent.Controls.Add(this.ReactionFinal, 1, 1);
            this.panelExtent.Name = "panelExtent";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // ReactionInitial
            // 
            resources.ApplyResources(this.ReactionInitial, "ReactionInitial");
            this.ReactionInitial.Name = "ReactionInitial";
            // 
            // ReactionFinal
            // 
            resources.ApplyResources(this.ReactionFinal, "ReactionFinal");
            this.ReactionFinal.Name = "ReactionFinal";
            // 
            // panelEnthalpy
            // 
            resources.ApplyResources(this.panelEnthalpy, "panelEnthalpy");
            this.panelEnthalpy.Controls.Add(this.Units_ReactionEnthalpy, 2, 1);
            this.panelEnthalpy.Controls.Add(this.label5, 0, 0);
            this.panelEnthalpy.Controls.Add(this.ReactionEnthalpy, 1, 1);
            this.panelEnthalpy.Controls.Add(this.label8, 0, 1);
            this.panelEnthalpy.Controls.Add(this.EnthalpyLimitType, 1, 0);
            this.panelEnthalpy.Name = "panelEnthalpy";
            // 
            // Units_ReactionEnthalpy
            // 
            resources.ApplyResources(this.Units_ReactionEnthalpy, "Units_ReactionEnthalpy");
            this.Units_ReactionEnthalpy.Name = "Units_ReactionEnthalpy";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // ReactionEnthalpy
            // 
            resources.ApplyResources(this.ReactionEnthalpy, "ReactionEnthalpy");
            this.ReactionEnthalpy.Name = "ReactionEnthalpy";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // EnthalpyLimitType
            // 
            this.EnthalpyLimitType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.EnthalpyLimitType.FormattingEnabled = true;
            this.EnthalpyLimitType.Items.AddRange(new object[] {
            resources.GetString("EnthalpyLimitType.Items"),
            resources.GetString("EnthalpyLimitType.Items1"),
            resources.GetString("EnthalpyLimitType.Items2"),
            resources.GetString("EnthalpyLimitType.Items3")});
            resources.ApplyResources(this.EnthalpyLimitType, "EnthalpyLimitType");
            this.EnthalpyLimitType.Name = "EnthalpyLimitType";
            // 
            // panelFull
            // 
            resources.ApplyResources(this.panelFull, "panelFull");
            this.panelFull.Controls.Add(this.label6);
            this.panelFull.Name = "panelFull";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // KineticsConversionInputParametersForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.groupBox1);
            this.Name = "KineticsConversionInputParametersForm";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panelExtent.ResumeLayout(false);
            this.panelExtent.PerformLayout();
            this.panelEnthalpy.ResumeLayout(false);
            this.panelEnthalpy.PerformLayout();
            this.panelFull.ResumeLayout(false);
            this.panelFull.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Designer generated code
        #endregion Methods
    }
}
