/*
 * Modal dialog for choosing an iso-kinetics set model and a solution type; it shows the model's
 * equation as rich text and up to four of its parameters for editing. The constructor builds the
 * equation list and parameter controls, then sets the combo indices. Setting those indices fires
 * the change handlers, which create or reuse a cached AnalysisModel per model type, refill the
 * parameter slots and redraw the equation. The chosen model and solution type live in static
 * fields, so they carry over between dialog instances. QueryForm shows the dialog and stores the
 * choices only on OK.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using CalroVex.Utils;

using CalroVex.CommonComponents.Analysis.Models.Kinetics;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.Variables;
using System.Drawing;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    public class IsoKineticsSetTransformForm : KineticsFormBase
    {
        /// <summary>
        /// Equation text per model type, indexed by the IsoKineticsSetModel value; filled once by
        /// buildModelList.
        /// </summary>
        private readonly List<string> rtfModelList = new List<string>();
        /// <summary>
        /// One AnalysisModel per model type, created the first time that type is selected and
        /// reused afterwards, so parameter edits survive switching types.
        /// </summary>
        private readonly Dictionary<IsoKineticsSetModel, AnalysisModel> modelDict = new Dictionary<IsoKineticsSetModel, AnalysisModel>();
        /// <summary>
        /// The apcCnt controls made by buildApc; updateACPList fills them from index 0.
        /// </summary>
        private readonly List<AnalysisParamControl> apcList = new List<AnalysisParamControl>();
        /// <summary>
        /// Scalar ids that isParameterVisible shows only for certain IsoModelType values.
        /// </summary>
        private readonly Guid IsoArr_N = new Guid("EF3784E5-82B1-4653-B727-E7FA5AD3FFEB");
        private readonly Guid IsoArr_M = new Guid("DE8FFFFA-1AAF-4621-B550-C4CA5169A696");

        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label labelUserVariablesHeader;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.ComboBox isoModelModeCombo;
        private System.Windows.Forms.Label label4;
        private RichTextBox equationRtfBox;
        private ComboBox solutionTypeCombo;
        private Label label1;
        private GroupBox paramPanel;
        private Panel analysisParamPanel;
        private Label simultaneousLabel;
        private Label separateLabel;
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel isoConvModePanel;
        private Panel panel1;
        private FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// Number of parameter slots; only a model's first four parameters are ever examined.
        /// </summary>
        private const int apcCnt = 4;

        public IsoKineticsSetTransformForm()
            : base()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Order matters: the list and the controls must exist before the SelectedIndex assignments
        /// fire the change handlers, which index rtfModelList and fill apcList.
        /// </summary>
        public IsoKineticsSetTransformForm(IsoKineticsSetTransformation transform)
            :base(transform)
        {
            InitializeComponent();

            rtfModelList = buildModelList();
            buildApc();

            isoModelModeCombo.SelectedIndex = (int)IsoModel;
            solutionTypeCombo.SelectedIndex = (int)SolutionType;

            calcComboWidth(isoModelModeCombo);
            calcComboWidth(solutionTypeCombo);

            // Called directly so the labels match the solution type even if setting the index
            // raised no change event.
            onSolutionTypeChng(null, null);
        }

        /// <summary>
        /// Static, so the last accepted model type is shared by all instances and preselected the
        /// next time the dialog opens.
        /// </summary>
        static private IsoKineticsSetModel _isoModel = IsoKineticsSetModel.AutoCatalyzed;
        public IsoKineticsSetModel IsoModel
        {
            get { return _isoModel; }
            set { _isoModel = value; }
        }
        static private KineticsThreading _solutionType = KineticsThreading.SeparateFgThrd;
        public KineticsThreading SolutionType
        {
            get { return _solutionType; }
            set { _solutionType = value; }
        }

        public override bool QueryForm()
        {
            // Gotta reset the selected index
            isoModelModeCombo.SelectedIndex = (int)IsoModel;
            // The solution combo always starts at index 0 here rather than at SolutionType; an
            // index change fires onSolutionTypeChng to update the labels.
            solutionTypeCombo.SelectedIndex = 0;
            // Avrami and Malkin offer no solution type choice, so the combo is locked for them.
            solutionTypeCombo.Enabled = IsoModel != IsoKineticsSetModel.Avrami && IsoModel != IsoKineticsSetModel.Malkin;

            // okButton and cancelButton carry DialogResult values, so either one closes the
            // dialog; only OK stores the choices.
            DialogResult v = this.ShowDialog();
            if (v == DialogResult.OK)
            {
                // These casts rely on the combo items being in the same order as the enum values.
                IsoModel = (IsoKineticsSetModel)isoModelModeCombo.SelectedIndex;
                SolutionType = (KineticsThreading)solutionTypeCombo.SelectedIndex;

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// You need this so that the app can call you back and supply the cached models
        /// that you edited prior to an OK to the transform that the app is creating
        /// </summary>
        public Dictionary<IsoKineticsSetModel, AnalysisModel> ModelDict { get { return modelDict; } }

        /// <summary>
        /// Stacks the controls with a 2-pixel gap: for a control height of 20, the y positions are
        /// 0, 22, 44 and 66.
        /// </summary>
        private void buildApc()
        {
            int yPos = 0;
            for (int i = 0; i < apcCnt; i++)
            {
                AnalysisParamControl apc = new AnalysisParamControl();
                apc.Location = new Point(2, yPos);
                yPos += apc.Size.Height + 2;

                analysisParamPanel.Controls.Add(apc);
                apcList.Add(apc);
            }
        }

        /// <summary>
        /// Also reached from the constructor and QueryForm when they set SelectedIndex.
        /// </summary>
        private void onIsoModelModeComboChng(object sender, EventArgs e)
        {
            IsoKineticsSetModel mType = (IsoKineticsSetModel)isoModelModeCombo.SelectedIndex;

            solutionTypeCombo.Enabled = mType != IsoKineticsSetModel.Avrami && mType != IsoKineticsSetModel.Malkin;
            if (mType == IsoKineticsSetModel.Avrami || mType == IsoKineticsSetModel.Malkin)
            {
                solutionTypeCombo.SelectedIndex = 0;
            }

            Guid id = IsoKineticsSet.GetModelId(mType);

            // Place in the dict so the app can get back to them
            AnalysisModel am;
            if (modelDict.ContainsKey(mType))
                am = modelDict[mType];
            else
            {
                // First selection of this type: the model is created by id, and an Arrhenius step
                // is told which set model it serves before the model is cached.
                am = AnalysisManager.Instance.Create(id);

                if (am.Step is IsoArrheniusStep)
                {
                    (am.Step as IsoArrheniusStep).SetIsoKineticsSetModel(mType);
                }

                modelDict.Add(mType, am);
            }

            // Both calls read the entry for mType, so the cache entry must exist first, as it does
            // here.
            updateACPList(mType);
            makeRichText(mType);
        }

        /// <summary>
        /// The solution type combo and its label show only when the option checked here is enabled.
        /// </summary>
        private void onFormLoad(object sender, EventArgs e)
        {
            solutionTypeCombo.Visible
                = label1.Visible = AnalysisManager.Instance.IsOptionEnabled(65536L);
        }

        /// <summary>
        /// Fills slots from 0 with the parameters this model type allows, then blanks and hides the
        /// rest. Only the first min(Count, apcCnt) parameters are examined, so with six parameters,
        /// indices 4 and 5 are never shown. cnt2 never exceeds cnt, so apcList indexing stays in
        /// range.
        /// </summary>
        private void updateACPList(IsoKineticsSetModel mType)
        {
            AnalysisModel am = modelDict[mType];

            int cnt = am.Parameters.Count > apcCnt
                ? apcCnt : am.Parameters.Count;

            int cnt1 = 0;
            int cnt2 = 0;
            for (; cnt1 < cnt; cnt1++)
            {
                AnalysisCalculatedParameter ap = am.Parameters[cnt1];

                if (isParameterVisible(am, ap))
                {
                    // The uber isoconv list
                    if (mType >= IsoKineticsSetModel.Uber1stPt && mType <= IsoKineticsSetModel.Uber4thPt)
                    {
                        // For the four Uber types, found by a range check on enum order, only the
                        // IsoKin_K parameter gets a slot.
                        if (ap.Variable.Id == AnalysisThermalVariableConstants.IsoKin_K)
                        {
                            AnalysisParamControl apc = apcList[cnt2++];
                            apc.Parameter = ap;
                            apc.Visible = true;
                        }
                    }
                    else if (mType == IsoKineticsSetModel.NthOrder)
                    {
                        // NthOrder shows only IsoKin_K and IsoKin_N.
                        if (ap.Variable.Id == AnalysisThermalVariableConstants.IsoKin_K
                            || ap.Variable.Id == AnalysisThermalVariableConstants.IsoKin_N)
                        {
                            AnalysisParamControl apc = apcList[cnt2++];
                            apc.Parameter = ap;
                            apc.Visible = true;
                        }
                    }
                    else
                    {
                        // Every other model type shows all its visible parameters in order.
                        AnalysisParamControl apc = apcList[cnt2++];
                        apc.Parameter = ap;
                        apc.Visible = true;
                    }
                }
            }

            for (int i = cnt2; i < apcCnt; i++)
            {
                // Unused slots get a fresh empty parameter, so they no longer hold a parameter
                // from the previously shown model.
                apcList[i].Parameter = new AnalysisCalculatedParameter();
                apcList[i].Visible = false;
            }
        }

        /// <summary>
        /// Non-Arrhenius models show every parameter. For Arrhenius steps, IsoArr_N shows only for
        /// Kamal or AutoCatalyzed, IsoArr_M only for AutoCatalyzed, and any other scalar always.
        /// </summary>
        private bool isParameterVisible(AnalysisModel model, AnalysisCalculatedParameter ap)
        {
            if (model.Step is IsoArrheniusStep)
            {
                IsoModelType iType = (model.Step as IsoArrheniusStep).ModelType;
                if (ap.Scalar.Id == IsoArr_N)
                    return iType == IsoModelType.Kamal || iType == IsoModelType.AutoCatalyzed;
                else if (ap.Scalar.Id == IsoArr_M)
                    return iType == IsoModelType.AutoCatalyzed;
                else
                    return true;
            }
            else 
                return true; 
        }

        private void makeRichText(IsoKineticsSetModel modType)
        {
            // Indexed by the enum value, so rtfModelList needs an entry per model type; an empty
            // list makes this throw.
            string rtf = rtfModelList[(int)modType];
            // Packages the expanded equation text with the box's font, the variable font table and
            // a color table of the box's fore and back colors after an initial black entry.
            string richText = RichTextHandler.MakeRichTextPackage(
                VariablesRichTextHelper.ExpandVariableTextToRichText(rtf, equationRtfBox.Font),
                new FontSettings(equationRtfBox.Font),
                VariablesFontHelper.GetVariableFontTable(equationRtfBox.Font),
                RichTextHandler.MakeColorTableString(new Color[] { equationRtfBox.ForeColor, equationRtfBox.BackColor }, AddInitialBlackEntry.Yes));

            equationRtfBox.Rtf = richText;
        }

        /// <summary>
        /// The equation texts are the switch text of one fixed variable, rendered with the current
        /// variable preferences; if that variable has no switch text, the list is empty.
        /// </summary>
        private List<string> buildModelList()
        {
            Guid id = new Guid("467A0A74-99C8-4969-A6C8-4437A5875CA3");
            IVariablesHandler vh = (Utils.MainApp.App as IVariablesApp).VariablesHandler;

            Variable v = VariablesManager.Instance.FindVariable(id);
            if (v.IsSwitchText)
            {
                string[] strList = v.GetSwitchText(vh.VariablePreferences, null);
                return new List<string>(strList);
            }

            return new List<string>();
        }
        /// <summary>
        /// Each threading type matches one label, whether foreground or background. The handler
        /// accepts null arguments because the constructor calls it directly.
        /// </summary>
        private void onSolutionTypeChng(object sender, EventArgs e)
        {
            KineticsThreading kType = (KineticsThreading)solutionTypeCombo.SelectedIndex;

            separateLabel.Visible = (kType == KineticsThreading.SeparateBkThrd
                || kType == KineticsThreading.SeparateFgThrd);

            simultaneousLabel.Visible = (kType == KineticsThreading.SimultaneousBkThrd
                || kType == KineticsThreading.SimultaneousFgThrd);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer container, which holds errorProvider1, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout. Wires SelectedIndexChanged on both combos and Load to their handlers,
        /// and gives the OK and Cancel buttons their dialog results. The model combo's items map to
        /// IsoKineticsSetModel by index.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IsoKineticsSetTransformForm));
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.paramPanel = new System.Windows.Forms.GroupBox();
            this.analysisParamPanel = new System.Windows.Forms.Panel();
            this.isoConvModePanel = new System.Windows.Forms.TableLayoutPanel();
            this.solutionTypeCombo = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.separateLabel = new System.Windows.Forms.Label();
            this.simultaneousLabel = new System.Windows.Forms.Label();
            this.equationRtfBox = new System.Windows.Forms.RichTextBox();
            this.isoModelModeCombo = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.labelUserVariablesHeader = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel2.SuspendLayout();
            this.paramPanel.SuspendLayout();
            this.isoConvModePanel.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.SystemColors.Window;
            this.panel2.BackgroundImage = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisHeader;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.paramPanel);
            this.panel2.Controls.Add(this.isoConvModePanel);
            this.panel2.Controls.Add(this.labelUserVariablesHeader);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Name = "panel2";
            // 
            // paramPanel
            // 
            resources.ApplyResources(this.paramPanel, "paramPanel");
            this.paramPanel.Controls.Add(this.analysisParamPanel);
            this.paramPanel.Name = "paramPanel";
            this.paramPanel.TabStop = false;
            // 
            // analysisParamPanel
            // 
            resources.ApplyResources(this.analysisParamPanel, "analysisParamPanel");
            this.analysisParamPanel.Name = "analysisParamPanel";
            // 
            // isoConvModePanel
            // 
            resources.ApplyResources(this.isoConvModePanel, "isoConvModePanel");
            this.isoConvModePanel.Controls.Add(this.solutionTypeCombo, 3, 0);
            this.isoConvModePanel.Controls.Add(this.label1, 2, 0);
            this.isoConvModePanel.Controls.Add(this.panel1, 0, 1);
            this.isoConvModePanel.Controls.Add(this.equationRtfBox, 0, 2);
            this.isoConvModePanel.Controls.Add(this.isoModelModeCombo, 1, 0);
            this.isoConvModePanel.Controls.Add(this.label4, 0, 0);
            this.isoConvModePanel.Name = "isoConvModePanel";
            // 
            // solutionTypeCombo
            // 
            this.solutionTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.solutionTypeCombo.FormattingEnabled = true;
            this.solutionTypeCombo.Items.AddRange(new object[] {
            resources.GetString("solutionTypeCombo.Items"),
            resources.GetString("solutionTypeCombo.Items1")});
            resources.ApplyResources(this.solutionTypeCombo, "solutionTypeCombo");
            this.solutionTypeCombo.Name = "solutionTypeCombo";
            this.solutionTypeCombo.SelectedIndexChanged += new System.EventHandler(this.onSolutionTypeChng);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panel1
            // 
            this.isoConvModePanel.SetColumnSpan(this.panel1, 4);
            this.panel1.Controls.Add(this.separateLabel);
            this.panel1.Controls.Add(this.simultaneousLabel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // separateLabel
            // 
            resources.ApplyResources(this.separateLabel, "separateLabel");
            this.separateLabel.Name = "separateLabel";
            // 
            // simultaneousLabel
            // 
            resources.ApplyResources(this.simultaneousLabel, "simultaneousLabel");
            this.simultaneousLabel.Name = "simultaneousLabel";
            // 
            // equationRtfBox
            // 
            this.equationRtfBox.BackColor = System.Drawing.SystemColors.Window;
            this.equationRtfBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.isoConvModePanel.SetColumnSpan(this.equationRtfBox, 4);
            resources.ApplyResources(this.equationRtfBox, "equationRtfBox");
            this.equationRtfBox.Name = "equationRtfBox";
            this.equationRtfBox.ReadOnly = true;
            // 
            // isoModelModeCombo
            // 
            this.isoModelModeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.isoModelModeCombo.FormattingEnabled = true;
            this.isoModelModeCombo.Items.AddRange(new object[] {
            resources.GetString("isoModelModeCombo.Items"),
            resources.GetString("isoModelModeCombo.Items1"),
            resources.GetString("isoModelModeCombo.Items2"),
            resources.GetString("isoModelModeCombo.Items3"),
            resources.GetString("isoModelModeCombo.Items4"),
            resources.GetString("isoModelModeCombo.Items5"),
            resources.GetString("isoModelModeCombo.Items6"),
            resources.GetString("isoModelModeCombo.Items7")});
            resources.ApplyResources(this.isoModelModeCombo, "isoModelModeCombo");
            this.isoModelModeCombo.Name = "isoModelModeCombo";
            this.isoModelModeCombo.SelectedIndexChanged += new System.EventHandler(this.onIsoModelModeComboChng);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // labelUserVariablesHeader
            // 
            resources.ApplyResources(this.labelUserVariablesHeader, "labelUserVariablesHeader");
            this.labelUserVariablesHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelUserVariablesHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelUserVariablesHeader.Name = "labelUserVariablesHeader";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisLimits;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.okButton);
            this.flowLayoutPanel1.Controls.Add(this.cancelButton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // IsoKineticsSetTransformForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IsoKineticsSetTransformForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.onFormLoad);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.paramPanel.ResumeLayout(false);
            this.paramPanel.PerformLayout();
            this.isoConvModePanel.ResumeLayout(false);
            this.isoConvModePanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion
    }
}
