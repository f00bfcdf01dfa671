/*
 * Shows a modal dialog that offers the user a chance to change a molecular weight, and returns the
 * result to a caller that may be on any thread. QueryMolecularWt marshals onto the main form's
 * thread when needed, then QueryForm builds the form, shows it centred on the main form and reads
 * back MwChangeFlag and MolecularWt. The text box is formatted through the variable behind the
 * purity molecular-weight scalar, and the user's preferences. Its Validating handler rejects
 * values that are not positive numbers. The Leave handler stores and reformats each value that
 * parses.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.Analysis;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using static CalroVex.Utils.MainApp;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    public class MolecularWeightNagForm : Form
    {
        /// <summary>
        /// Preferences and variable used together by formatMw to turn MolecularWt into display
        /// text.
        /// </summary>
        IVariablePreferences preferences;
        private Variable mwVar;

        private Panel panel2;
        private Label labelUserVariablesHeader;
        private PictureBox pictureBox1;
        private TextBox mwTextBox;
        private Label label1;
        private Label labelReduceTo;
        private Button buttonCancel;
        private Button buttonOk;
        private ErrorProvider errorProvider1;
        private FlowLayoutPanel flowLayoutPanel2;
        private FlowLayoutPanel flowLayoutPanel1;

        private IContainer components = null;

        /// <summary>
        /// Signature matching QueryForm, so Control.Invoke can call it through a typed delegate.
        /// </summary>
        delegate double queryMolecularWtDel(double mwIn);

        /// <summary>
        /// Offer an opportunity to reduce a molecular weight
        /// </summary>
        /// <param name="mwIn"></param>
        /// <returns>If cancel, NaN. Otherwise, the updated molecular weight based on MwChangeFlag.  The
        /// data handler will update thr molecular weight if and only if the MwChangeFlag is true,
        /// </returns>
        public static double QueryForm(double mwIn)
        {
            using (var dialog = DialogWrapper.CreateFromForm<MolecularWeightNagForm>(new MolecularWeightNagForm(mwIn)))
            {
                // The third delegate supplies a fallback flag-and-weight pair from the default
                // result provider registered with the sentinel locator; the second copies the pair
                // off the form.
                var (result, (mwChangeFlag, molecularWt)) = dialog
                    .ShowDialog<(bool, double)>(
                        MainApp.App.MainForm,
                       frm =>
                       {
                           frm.StartPosition = FormStartPosition.CenterParent;
                       },
                       (res, dlg) => (dlg.MwChangeFlag, dlg.MolecularWt),
                       () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                                 .Get < ICommon_Analysis_ModalDialogDefaultResultProvider > ()
                                 .CommonComponents_Analysis_Models_Kinetics_GetMwChangeFlagAndMolecularWeight());
                // Only OK yields a number: with mwIn 250 and the flag set after entering 200, the
                // result is 200; with the flag clear it stays 250; Cancel gives NaN.
                if (result == DialogResult.OK)
                {
                    if (mwChangeFlag)
                        mwIn = molecularWt;
                    return mwIn;
                }
                return double.NaN;
            }
        }

        /// <summary>
        /// Handle any threading, return molecular weight
        /// </summary>
        /// <param name="mwIn"></param>
        /// <returns></returns>
        public static double QueryMolecularWt(double mwIn)
        {
            // Invoke blocks until QueryForm has run on the UI thread, and the boxed double it
            // returns is unboxed here.
            if (MainApp.App.MainForm.InvokeRequired)
            {
                object result = MainApp.App.MainForm.Invoke(new queryMolecularWtDel(QueryForm), new object[] { mwIn });
                return (double)result;
            }
            else
                return QueryForm(mwIn);
        }

        public double MolecularWt
        {
            get;
            set;
        }

        public bool MwChangeFlag
        {
            get;
            set;
        }

        public MolecularWeightNagForm()
        {
            InitializeComponent();
        }

        public MolecularWeightNagForm(double mw)
        {
            MwChangeFlag = false;
            this.MolecularWt = mw;
            // The preferences and the variable must be found before formatMw runs, since it uses
            // both.
            preferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
            var scalarDefn = ScalarManager2.Instance.GetScalarDefinition(AnalysisThermalScalarIds.Purity_MW);
            mwVar = VariablesManager.Instance.FindVariable(scalarDefn.VariableId);
            
            InitializeComponent();

            // Called after InitializeComponent because the text box exists only from then on, and
            // TextChanged is already wired.
            formatMw();
        }

        private void formatMw()
        {
            mwTextBox.Text = mwVar.Format(this.MolecularWt, preferences);
        }
        private void onLeaveMwBox(object sender, EventArgs e)
        {
            double tmp = this.MolecularWt;
            // On a failed parse MolecularWt and the typed text are both left as they are, so
            // Validating can still flag the entry.
            if (double.TryParse(mwTextBox.Text, out tmp))
            {
                this.MolecularWt = tmp;
                formatMw();
            }
        }

        /// <summary>
        /// Returns NaN for text that does not parse, which onValidateMw treats like a non-positive
        /// value.
        /// </summary>
        private double getMW()
        {
            double tmp = this.MolecularWt;
            if (double.TryParse(mwTextBox.Text, out tmp))
                return tmp;
            else
                return double.NaN;
        }

        private void onMwBoxTextChng(object sender, EventArgs e)
        {
            MwChangeFlag = true;
        }

        private void onValidateMw(object sender, CancelEventArgs e)
        {
            double mw = getMW();
            // Entries such as "0", "-5" or "abc" show the error and cancel the focus change,
            // keeping the user in the box.
            if (mw <= 0 || double.IsNaN(mw))
            {
                errorProvider1.SetError(mwTextBox, Resources.PurityMwNagLimit);
                e.Cancel = true;
            }
        }
        private void onValidatedMw(object sender, EventArgs e)
        {
            // Clears any earlier error once the value has passed validation.
            errorProvider1.SetError(mwTextBox, "");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and text come from the form's resources, and the four text box events are wired
        /// here. The OK and Cancel buttons carry DialogResult values, so clicking one closes the
        /// modal dialog with that result.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MolecularWeightNagForm));
            this.panel2 = new Panel();
            this.flowLayoutPanel2 = new FlowLayoutPanel();
            this.labelReduceTo = new Label();
            this.mwTextBox = new TextBox();
            this.label1 = new Label();
            this.labelUserVariablesHeader = new Label();
            this.pictureBox1 = new PictureBox();
            this.buttonCancel = new Button();
            this.buttonOk = new Button();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.panel2.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = SystemColors.Window;
            this.panel2.BackgroundImage = Resources.AnalysisHeader;
            this.panel2.BorderStyle = BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.flowLayoutPanel2);
            this.panel2.Controls.Add(this.labelUserVariablesHeader);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Name = "panel2";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.labelReduceTo);
            this.flowLayoutPanel2.Controls.Add(this.mwTextBox);
            this.flowLayoutPanel2.Controls.Add(this.label1);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // labelReduceTo
            // 
            resources.ApplyResources(this.labelReduceTo, "labelReduceTo");
            this.labelReduceTo.Name = "labelReduceTo";
            // 
            // mwTextBox
            // 
            resources.ApplyResources(this.mwTextBox, "mwTextBox");
            this.mwTextBox.Name = "mwTextBox";
            this.mwTextBox.TextChanged += new EventHandler(this.onMwBoxTextChng);
            this.mwTextBox.Leave += new EventHandler(this.onLeaveMwBox);
            this.mwTextBox.Validating += new CancelEventHandler(this.onValidateMw);
            this.mwTextBox.Validated += new EventHandler(this.onValidatedMw);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelUserVariablesHeader
            // 
            resources.ApplyResources(this.labelUserVariablesHeader, "labelUserVariablesHeader");
            this.labelUserVariablesHeader.BackColor = Color.Transparent;
            this.labelUserVariablesHeader.ForeColor = SystemColors.HotTrack;
            this.labelUserVariablesHeader.Name = "labelUserVariablesHeader";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Resources.AnalysisLimits;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.buttonOk);
            this.flowLayoutPanel1.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // MolecularWeightNagForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MolecularWeightNagForm";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.errorProvider1)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
