/*
 * Builds the input panel for the isothermal kinetics model: a model picker with its rendered rate
 * equation, a conversion-range picker, and one parameter control per model parameter. The model
 * constructor first creates the designer controls, then loads one equation text per model from a
 * switch-text variable into rtfModelList, then stacks an AnalysisParamControl for each model
 * parameter into analysisParamPanel and ApcList. When the model selection changes, onModelChng
 * shows or hides the second and third parameter controls and redraws the equation from
 * rtfModelList. Both handlers turn a combo's SelectedIndex straight into an enum, so the order of
 * the combo items, of the equation texts and of ApcList must match the order of those enums.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.RichText;
using TANotificationCenter;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.Analysis.Models.Kinetics;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    public sealed class IsoKineticsInputParametersForm : AnalysisFormThermal, IAnalysisInputParametersForm
    {
        /// <summary>
        /// Fixed parameter positions 0 to 2; onModelChng uses the same positions as literal ApcList
        /// indexes.
        /// </summary>
        internal const int iKParam = 0;
        internal const int iNParam = 1;
        internal const int iMParam = 2;

        private System.Windows.Forms.ComboBox IsoKin_Model;
        private System.Windows.Forms.RichTextBox equationRtfBox;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Panel analysisParamPanel;
        private System.Windows.Forms.TextBox ConvRangeMax;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox ConvRangeMin;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox ConvRangeType;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel explicitRangeFlowPanel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// One equation text per model, indexed by the IsoModelType value; it is replaced in the
        /// model constructor.
        /// </summary>
        private readonly List<string> rtfModelList = new List<string>();

        private System.ComponentModel.IContainer components = null;

        #region exposed functions

        public IsoKineticsInputParametersForm(IsoKineticsModel model) : base(model)
        {
            // Controls must exist before the lists below fill analysisParamPanel and the combos
            // are sized.
            InitializeComponent();
            rtfModelList = buildModelList();
            buildACPList();
            attachModel();
            calcComboWidth(IsoKin_Model);
            calcComboWidth(ConvRangeType);
        }
        /// <summary>
        /// Runs only the designer setup, so rtfModelList and ApcList stay empty and the model
        /// handlers have nothing to index.
        /// </summary>
        public IsoKineticsInputParametersForm()
        {
            InitializeComponent();
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Returns the switch-text arms of the variable with this fixed id, in their stored order,
        /// or an empty list if that variable is not switch text.
        /// </summary>
        private List<string> buildModelList()
        {
            Guid g = new Guid("4C637E52-C6CF-4FB9-9E32-FCFB7B89ADA9");
            IVariablesHandler vh = (CalroVex.Utils.MainApp.App as IVariablesApp).VariablesHandler;

            Variable var = VariablesManager.Instance.FindVariable(g);
            if (var.IsSwitchText)
            {
                string[] arms = var.GetSwitchText(vh.VariablePreferences, null);
                return new List<string>(arms);
            }
            return new List<string>();
        }
        private void buildACPList()
        {
            // Stacks controls from the top with a 2-pixel gap; for example, controls 24 pixels
            // high land at y = 0, 26 and 52.
            int yoffset = 0;
            // build ACP list and Control to change
            foreach (AnalysisCalculatedParameter acp in Model.Parameters)
            {
                AnalysisParamControl apc = new AnalysisParamControl(acp);
                apc.Location = new System.Drawing.Point(2, yoffset);
                yoffset += apc.Size.Height + 2;
                analysisParamPanel.Controls.Add(apc);
                ApcList.Add(apc);
            }
        }
        /// <summary>
        /// Needs at least three entries in ApcList; the first control keeps its visibility for
        /// every model.
        /// </summary>
        private void onModelChng(object sender, EventArgs e)
        {
            IsoModelType modType = (IsoModelType)IsoKin_Model.SelectedIndex;
            switch (modType)
            {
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
            ApcList[1].updateUI();
            ApcList[2].updateUI();
            // Refreshes all three controls after the visibility changes, so each control draws to
            // match its new state.
            ApcList[0].updateUI();

            makeRichText(modType);
        }
        private void makeRichText(IsoModelType modType)
        {
            // The cast enum value is used as a list position, so the model must have a matching
            // entry in rtfModelList.
            string textEqn = rtfModelList[(int)modType];
            Trace.WriteLine("original text " + textEqn);
            Trace.WriteLine(VariablesRichTextHelper.ExpandVariableTextToRichText(textEqn, equationRtfBox.Font));

            // Expands variable placeholders to rich text in the box's font, then packs it with
            // that font, the variable font table and a color table of the box's fore and back
            // colors.
            string rtfText = RichTextHandler.MakeRichTextPackage(
                VariablesRichTextHelper.ExpandVariableTextToRichText(textEqn, equationRtfBox.Font),
                new FontSettings(equationRtfBox.Font),
                VariablesFontHelper.GetVariableFontTable(equationRtfBox.Font),
                RichTextHandler.MakeColorTableString(
            new Color[] { equationRtfBox.ForeColor, equationRtfBox.BackColor },
            AddInitialBlackEntry.Yes));

            equationRtfBox.Rtf = rtfText;
        }
        private void onConvRangeTypeChng(object sender, EventArgs e)
        {
            // Only the Explicit choice shows the min/max range boxes; every other index, including
            // none selected, hides them.
            ConvRangeType val = (ConvRangeType)ConvRangeType.SelectedIndex;
            switch (val)
            {
                case CalroVex.CommonComponents.Analysis.Models.Kinetics.ConvRangeType.Explicit:
                    explicitRangeFlowPanel.Visible = true;
                    break;
                default:
                    explicitRangeFlowPanel.Visible = false;
                    break;
            }
        }
        #endregion

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The table puts the model combo at column 0, row 0, the equation box beside it, the
        /// range-type row below, and the explicit range row at row 2, with both lower rows spanning
        /// two columns; the two SelectedIndexChanged handlers are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IsoKineticsInputParametersForm));
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.equationRtfBox = new System.Windows.Forms.RichTextBox();
            this.IsoKin_Model = new System.Windows.Forms.ComboBox();
            this.explicitRangeFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.ConvRangeMin = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ConvRangeMax = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.ConvRangeType = new System.Windows.Forms.ComboBox();
            this.analysisParamPanel = new System.Windows.Forms.Panel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBox3.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.explicitRangeFlowPanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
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
            this.tableLayoutPanel1.Controls.Add(this.equationRtfBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.IsoKin_Model, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.explicitRangeFlowPanel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // equationRtfBox
            // 
            this.equationRtfBox.BackColor = System.Drawing.SystemColors.Window;
            this.equationRtfBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.equationRtfBox, "equationRtfBox");
            this.equationRtfBox.Name = "equationRtfBox";
            this.equationRtfBox.ReadOnly = true;
            this.equationRtfBox.TabStop = false;
            // 
            // IsoKin_Model
            // 
            this.IsoKin_Model.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.IsoKin_Model.FormattingEnabled = true;
            resources.ApplyResources(this.IsoKin_Model, "IsoKin_Model");
            this.IsoKin_Model.Name = "IsoKin_Model";
            this.IsoKin_Model.SelectedIndexChanged += new System.EventHandler(this.onModelChng);
            // 
            // explicitRangeFlowPanel
            // 
            resources.ApplyResources(this.explicitRangeFlowPanel, "explicitRangeFlowPanel");
            this.tableLayoutPanel1.SetColumnSpan(this.explicitRangeFlowPanel, 2);
            this.explicitRangeFlowPanel.Controls.Add(this.label2);
            this.explicitRangeFlowPanel.Controls.Add(this.ConvRangeMin);
            this.explicitRangeFlowPanel.Controls.Add(this.label3);
            this.explicitRangeFlowPanel.Controls.Add(this.ConvRangeMax);
            this.explicitRangeFlowPanel.Name = "explicitRangeFlowPanel";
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
            this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel1, 2);
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(this.ConvRangeType);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ConvRangeType
            // 
            this.ConvRangeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ConvRangeType.FormattingEnabled = true;
            this.ConvRangeType.Items.AddRange(new object[] {
            resources.GetString("ConvRangeType.Items"),
            resources.GetString("ConvRangeType.Items1")});
            resources.ApplyResources(this.ConvRangeType, "ConvRangeType");
            this.ConvRangeType.Name = "ConvRangeType";
            this.ConvRangeType.SelectedIndexChanged += new System.EventHandler(this.onConvRangeTypeChng);
            // 
            // analysisParamPanel
            // 
            resources.ApplyResources(this.analysisParamPanel, "analysisParamPanel");
            this.analysisParamPanel.Name = "analysisParamPanel";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.groupBox3);
            this.flowLayoutPanel2.Controls.Add(this.analysisParamPanel);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // IsoKineticsInputParametersForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.flowLayoutPanel2);
            this.Name = "IsoKineticsInputParametersForm";
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.explicitRangeFlowPanel.ResumeLayout(false);
            this.explicitRangeFlowPanel.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
