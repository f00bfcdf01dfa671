/*
 * Input-parameter panel for the isothermal Arrhenius model. The model constructor lays out the
 * designer controls, loads one equation text per model type from a variable's switch labels, and
 * stacks a parameter control for each model parameter. Choosing a model in IsoArr_Model shows or
 * hides the controls at positions 1 and 2 and renders that model's equation into the read-only
 * rich text box. rtfModelList and ApcList must be filled before a selection change is handled,
 * because onModelChng indexes both.
 */
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using CalroVex.CommonComponents.Analysis.Models.Kinetics;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{

    public sealed class IsoArrheniusInputParametersForm : AnalysisFormThermal, IAnalysisInputParametersForm
    {
        // Indexes corresponding to the model parameters.
        internal const int iKParam = 0;
        internal const int iNParam = 1;
        internal const int iMParam = 2;

        /// <summary>
        /// Equation texts indexed by the integer value of IsoModelType; the list is empty when the
        /// source variable has no switch text.
        /// </summary>
        readonly List<string> rtfModelList = new List<string>();

        public IsoArrheniusInputParametersForm(IsoArrheniusModel model)
            : base(model) {
            InitializeComponent();
            rtfModelList = buildModelList();
            buildACPList();
            attachModel();
            calcComboWidth(IsoArr_Model);
            calcComboWidth(ConvRangeType);
        }

        /// <summary>
        /// Builds only the designer controls: no equation texts are loaded and no parameter
        /// controls are added.
        /// </summary>
        public IsoArrheniusInputParametersForm() {
            InitializeComponent();
        }

        private List<string> buildModelList() {
            // The switch labels of the variable with this fixed id supply the equation texts, one
            // per model type, in IsoModelType order.
            Guid varId = new Guid("467A0A74-99C8-4969-A6C8-4437A5875CA3");
            IVariablesHandler vh = (MainApp.App as IVariablesApp).VariablesHandler;
            Variable var = VariablesManager.Instance.FindVariable(varId);

            if (var.IsSwitchText) {
                string[] labels = var.GetSwitchText(vh.VariablePreferences, null);
                return new List<string>(labels);

            }
            return new List<string>();
        }

        private void buildACPList() {
            int ypos = 0;
            // Controls are added in Model.Parameters order, so ApcList[1] and ApcList[2] are the N
            // and M parameters that onModelChng toggles. Each sits 2 pixels below the previous
            // one, so heights of 20 give y positions 0, 22 and 44.
            foreach (AnalysisCalculatedParameter acp in Model.Parameters) {
                AnalysisParamControl apc = new AnalysisParamControl(acp);
                apc.Location = new Point(2, ypos);
                ypos += apc.Size.Height + 2;
                analysisParamPanel.Controls.Add(apc);
                ApcList.Add(apc);
            }
        }

        /// <summary>
        /// The visibility rules mirror the locking in IsoArrheniusStep.TweakInputParameters:
        /// autocatalyzed shows N and M, n-order shows only N, and the fixed-order models hide both
        /// because the step sets their values.
        /// </summary>
        private void onModelChng(object sender, EventArgs e) {
            IsoModelType mt = (IsoModelType)IsoArr_Model.SelectedIndex;
            switch (mt) {
                case IsoModelType.AutoCatalyzed:
                    ApcList[1].Visible = true;
                    ApcList[2].Visible = true;
                    break;
                case IsoModelType.NOrder:
                    ApcList[1].Visible = true;
                    ApcList[2].Visible = false;
                    break;
                case IsoModelType.FirstOrder:
                case IsoModelType.SecondOrder:
                case IsoModelType.ThirdOrder:
                    ApcList[1].Visible = false;
                    ApcList[2].Visible = false;
                    break;

            }
            makeRichText(mt);
        }

        private void makeRichText(IsoModelType modType) {
            string modeltxt = rtfModelList[(int)modType];
            // Both the raw text and its expansion go only to the trace output; the expansion is
            // repeated below for the box.
            Trace.WriteLine("original text " + modeltxt);
            Trace.WriteLine(
                VariablesRichTextHelper.ExpandVariableTextToRichText(modeltxt, equationRtfBox.Font));


            // The package combines the expanded equation with the box's font, the variable font
            // table, and a color table of the fore and back colors after an initial black entry.
            string msg = RichTextHandler.MakeRichTextPackage(
                VariablesRichTextHelper.ExpandVariableTextToRichText(modeltxt, equationRtfBox.Font),
            new FontSettings(equationRtfBox.Font),
            VariablesFontHelper.GetVariableFontTable(equationRtfBox.Font),
            RichTextHandler.MakeColorTableString(
                new Color[] { equationRtfBox.ForeColor, equationRtfBox.BackColor }, AddInitialBlackEntry.Yes));

            equationRtfBox.Rtf = msg;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IsoArrheniusInputParametersForm));
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.ConvRangeMin = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ConvRangeMax = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.ConvRangeType = new System.Windows.Forms.ComboBox();
            this.equationRtfBox = new System.Windows.Forms.RichTextBox();
            this.IsoArr_Model = new System.Windows.Forms.ComboBox();
            this.analysisParamPanel = new System.Windows.Forms.Panel();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBox3.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.flowLayoutPanel2);
            this.groupBox3.Controls.Add(this.flowLayoutPanel1);
            this.groupBox3.Controls.Add(this.equationRtfBox);
            this.groupBox3.Controls.Add(this.IsoArr_Model);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.label2);
            this.flowLayoutPanel2.Controls.Add(this.ConvRangeMin);
            this.flowLayoutPanel2.Controls.Add(this.label3);
            this.flowLayoutPanel2.Controls.Add(this.ConvRangeMax);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // ConvRangeMin
            // 
            resources.ApplyResources(this.ConvRangeMin, "ConvRangeMin");
            this.ConvRangeMin.Name = "ConvRangeMin";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // ConvRangeMax
            // 
            resources.ApplyResources(this.ConvRangeMax, "ConvRangeMax");
            this.ConvRangeMax.Name = "ConvRangeMax";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(this.ConvRangeType);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.ConvRangeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ConvRangeType.FormattingEnabled = true;
            this.ConvRangeType.Items.AddRange(new Object[] {
            resources.GetString("ConvRangeType.Items"),
            resources.GetString("ConvRangeType.Items1")});
            resources.ApplyResources(this.ConvRangeType, "ConvRangeType");
            this.ConvRangeType.Name = "ConvRangeType";
            // 
            // equationRtfBox
            // 
            this.equationRtfBox.BackColor = System.Drawing.SystemColors.Window;
            this.equationRtfBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.equationRtfBox, "equationRtfBox");
            this.equationRtfBox.Name = "equationRtfBox";
            this.equationRtfBox.ReadOnly = true;
            // 
            // IsoArr_Model
            // 
            this.IsoArr_Model.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.IsoArr_Model.FormattingEnabled = true;
            this.IsoArr_Model.Items.AddRange(new object[] {
            resources.GetString("IsoArr_Model.Items"),
            resources.GetString("IsoArr_Model.Items1")});
            resources.ApplyResources(this.IsoArr_Model, "IsoArr_Model");
            this.IsoArr_Model.Name = "IsoArr_Model";
            this.IsoArr_Model.SelectedIndexChanged += new System.EventHandler(onModelChng);
            // 
            // analysisParamPanel
            // 
            resources.ApplyResources(this.analysisParamPanel, "analysisParamPanel");
            this.analysisParamPanel.Name = "analysisParamPanel";
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Controls.Add(this.groupBox3);
            this.flowLayoutPanel3.Controls.Add(this.analysisParamPanel);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // IsoArrheniusInputParametersForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.flowLayoutPanel3);
            this.Name = "IsoArrheniusInputParametersForm";
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        private IContainer components = null;
        /// <summary>
        /// Its SelectedIndex is cast directly to IsoModelType, so the item order must match that
        /// enum.
        /// </summary>
        private ComboBox IsoArr_Model;
        private RichTextBox equationRtfBox;
        private GroupBox groupBox3;
        private TextBox ConvRangeMin;
        private TextBox ConvRangeMax;
        private Label label2;
        private Label label3;
        private Label label1;
        private ComboBox ConvRangeType;
        private FlowLayoutPanel flowLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel2;
        private Panel analysisParamPanel;
        private FlowLayoutPanel flowLayoutPanel3;

        #endregion


    }
}
