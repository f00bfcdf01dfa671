/*
 * A WinForms control that shows one analysis parameter as a name label, a value text box and a
 * mode button. Binding a parameter through the constructor or the Parameter setter refreshes the
 * label and then the status display. Each button click advances the parameter's input status
 * through three states and then raises ModeBtnClicked. When the text box is validated, parsable
 * text is written back as the parameter's input value and the box is reformatted. Number
 * formatting uses the application's variable preferences, read once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    public class AnalysisParamControl : UserControl
    {
        /// <summary>
        /// The bound parameter, shared by every method here. The default constructor sets an empty
        /// instance; updateUI(acpIn) replaces it and may set it to null, after which IsValid is
        /// false.
        /// </summary>
        private AnalysisCalculatedParameter acp;

        private readonly IVariablePreferences varPrefs;
 
        /// <summary>
        /// Placeholder text shown when no valid parameter is bound or the parameter is locked.
        /// </summary>
        private const string emptyValueStr = " ---------";

        public enum VarNameType { Display, Symbolic, ShortName };
        /// <summary>
        /// Indexed by the integer value of the input status, so this order must match imageList1's
        /// image order (unlock, unlock with hint, lock) and the three values bumpInputStatus cycles
        /// through.
        /// </summary>
        private readonly List<string> modeBtnText = new List<string>{
            Properties.Resources.AnalysisParamControl_modeBtnText_Free,
            Properties.Resources.AnalysisParamControl_modeBtnText_Guess,
            Properties.Resources.AnalysisParamControl_modeBtnText_Lock
        };
        private TextBox valueBox;
        private Button modeBtn;
        private ImageList imageList1;
        private System.ComponentModel.IContainer components = null;

        public VarNameType NameType { get; set; }

        /// <summary>
        /// Public delegate field, invoked with null sender and null args after each input-status
        /// change from the button.
        /// </summary>
        public EventHandler ModeBtnClicked;
        private Label nameBox;
        private FlowLayoutPanel flowLayoutPanel1;

        public AnalysisParamControl()
        {
            InitializeComponent();

            // The running application must implement IVariablesApp; the preferences are read once
            // here and used for all later formatting.
            varPrefs = ((CalroVex.Utils.MainApp.App as IVariablesApp)).VariablesHandler.VariablePreferences;
            acp = new AnalysisCalculatedParameter();
            NameType = VarNameType.Symbolic;
        }

        /// <summary>
        /// this() runs first and sets NameType to Symbolic, so the label built by updateUI uses
        /// symbolic names.
        /// </summary>
        public AnalysisParamControl(AnalysisCalculatedParameter acp)
            : this()
        {
            updateUI(acp);
        }

        public bool IsValid
        {
            get { return acp != null && acp.Scalar != null; }
        }

        public AnalysisCalculatedParameter Parameter
        {
            get { return acp; }
            // Setting rebinds the label text and the status display. Changing NameType alone does
            // not refresh the label until a parameter is set again.
            set { updateUI(value); }
        }

        public bool Disable
        {
            get { return !valueBox.Enabled; }
            // A later updateUI sets valueBox.Enabled again from the input status, while modeBtn
            // keeps the value set here.
            set { valueBox.Enabled = !value; modeBtn.Enabled = !value; }
        }

        private void formatValue()
        {
            // A locked parameter shows the placeholder rather than its input value.
            valueBox.Text = IsValid && acp.InputStatus != AnalysisCalculatedParameterInputStatus.Locked
                                ? formatValue(acp.InputValue)
                                : emptyValueStr;
        }

        private string formatValue(double x)
        {
            return IsValid ? acp.Variable.Format(x, varPrefs) : emptyValueStr;
        }

        public static Guid ActivationEnergyId = new Guid("9af27a48-43ef-48e5-8952-af6064dca0dd");
        private void onChngInputStatus(object sender, EventArgs e)
        {
            bumpInputStatus();
            if (ModeBtnClicked != null)
                ModeBtnClicked(null, null);
        }

        private void bumpInputStatus()
        {
            if (acp == null) return;
            int bInputStatus = (int)acp.InputStatus; 
            // Cycles the status as an integer modulo 3. For example, status 2 becomes 3 % 3 = 0,
            // so a locked parameter returns to the first state.
            acp.InputStatus = (AnalysisCalculatedParameterInputStatus)(++bInputStatus % 3);
            updateUI();
        }

        /// <summary>
        /// Order of precedence: the null-name resource when invalid, then "E" for the
        /// activation-energy id, then a non-empty symbolic or short name matching NameType, and
        /// finally the parameter's own name text. The Display type always falls through to the
        /// final case.
        /// </summary>
        private string getName()
        {
            if (!IsValid) return Properties.Resources.AnalysisParamControl_getName__null_;
            var ivar = acp.Variable;
            var var = ivar as Variable;
            //Easiest basically push through the Activation Energy variable
            if (var != null && var.Id == AnalysisParamControl.ActivationEnergyId) return "E";
            if (var != null && var.SymbolicName != null && NameType == VarNameType.Symbolic)
            {
                if (var.SymbolicName.Length > 0) return var.SymbolicName;
            }
            else if (var != null && NameType == VarNameType.ShortName)
            {
                if (var.ShortName.Length > 0) return var.ShortName;
            }
            return acp.GetNameText(varPrefs);
        }

        /// <summary>
        /// Does nothing when the parameter is invalid, so the controls keep their previous text.
        /// The name label is not refreshed here.
        /// </summary>
        public void updateUI()
        {
            if (IsValid)
            {
                modeBtn.ImageIndex = (int)acp.InputStatus;
                modeBtn.Text = (string)modeBtnText[(int)acp.InputStatus];
                formatValue();
                valueBox.Enabled = acp.InputStatus != AnalysisCalculatedParameterInputStatus.Locked; 
            }
        }

        private void updateUI(AnalysisCalculatedParameter acpIn)
        {
            acp = acpIn;
            nameBox.Text = getName();
            updateUI();
        }

        /// <summary>
        /// Text that fails to parse leaves InputValue unchanged. For example, entering "abc"
        /// restores the formatted previous value.
        /// </summary>
        private void OnValidateValue(object sender, CancelEventArgs e)
        {
            double x;
            if (acp == null) { valueBox.Text = emptyValueStr; return; }
            if (double.TryParse(valueBox.Text, out x))
                acp.InputValue = x;
            valueBox.Text = formatValue(acp.InputValue);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalysisParamControl));
            this.valueBox = new System.Windows.Forms.TextBox();
            this.modeBtn = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.nameBox = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // valueBox
            // 
            resources.ApplyResources(this.valueBox, "valueBox");
            this.valueBox.Name = "valueBox";
            this.valueBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidateValue);
            // 
            // modeBtn
            // 
            resources.ApplyResources(this.modeBtn, "modeBtn");
            this.modeBtn.ImageList = this.imageList1;
            this.modeBtn.Name = "modeBtn";
            this.modeBtn.UseVisualStyleBackColor = true;
            this.modeBtn.Click += new System.EventHandler(this.onChngInputStatus);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "AnalysisUnlock16.png");
            this.imageList1.Images.SetKeyName(1, "AnalysisUnlockWithHint16.png");
            this.imageList1.Images.SetKeyName(2, "AnalysisLock16.png");
            // 
            // nameBox
            // 
            resources.ApplyResources(this.nameBox, "nameBox");
            this.nameBox.Name = "nameBox";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.nameBox);
            this.flowLayoutPanel1.Controls.Add(this.valueBox);
            this.flowLayoutPanel1.Controls.Add(this.modeBtn);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // AnalysisParamControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "AnalysisParamControl";
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
