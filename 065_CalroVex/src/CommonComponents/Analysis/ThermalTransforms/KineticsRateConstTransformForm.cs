/*
 * A modal dialog that edits the start temperature, end temperature and point count of a
 * KineticsParameters object. The parameterless constructor only builds the controls. The transform
 * constructor also converts the temperature limits from Celsius to display units and sets the unit
 * labels. QueryForm loads the values into the text boxes through the inherited analysisFormatter
 * and shows the dialog. On OK it copies the edited values back. Validated handlers set or clear
 * ErrorProvider messages, and CanProcess turns those messages into the OK button's enabled state.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    public class KineticsRateConstTransformForm : KineticsFormBase
    {
        #region Private data

        /// <summary>
        /// Inclusive upper limit for the point count accepted by numPtsBox_Validated.
        /// </summary>
        private const int maxNumPt=1000;
        /// <summary>
        /// Starts in Celsius. formatUnits overwrites it with the display-unit equivalent, so after
        /// construction it holds whatever unit the preferences select.
        /// </summary>
        double minTemperature = -273.15;            // in C
        double maxTemperature = 10000;              // in C

        /// <summary>
        /// True while the options panel is shown. onOptions adds or removes the panel height based
        /// on this flag, so it must stay in step with optionPanel.Visible.
        /// </summary>
        private bool bExpand = false;
        private Panel ConvMasterPanel;
        private Button optionBtn;
        private Panel optionPanel;
        private Label label12;
        private TextBox numPtsBox;
        private Label labelUserVariablesHeader;
        private PictureBox pictureBox1;
        private Label startTempLbl;
        private TextBox startTempBox;
        private Label startTempUnitsLbl;
        private Label endTempLbl;
        private TextBox endTempBox;
        private Label endTempUnitsLbl;
        private Button cancelButton;
        private Button okButton;
        private FlowLayoutPanel flowLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel2;
        private Panel tempRangePanel;
        private ErrorProvider errorProvider1;
        private IContainer components = null;
        #endregion Private data

        #region de/constructors
        public KineticsRateConstTransformForm()
        {
            InitializeComponent();
        }

        public KineticsRateConstTransformForm(ResultsTransformation transform)
            : base(transform)
        {
            InitializeComponent();
            // Must run after InitializeComponent because it writes to the unit labels.
            formatUnits();
        }

        #endregion


        #region Public method

        /// <summary>
        /// Returns true and overwrites kinParam only when the dialog closes with OK. On Cancel,
        /// kinParam is left untouched.
        /// </summary>
        public bool QueryForm(KineticsParameters kinParam)
        {
            analysisFormatter.Add(startTempBox, VariableConstants.Temperature, kinParam.InitialTemp);
            analysisFormatter.Add(endTempBox, VariableConstants.Temperature, kinParam.FinalTemp);
            // Guid.Empty registers the point count with no variable, so the formatter applies no
            // unit conversion.
            analysisFormatter.Add(numPtsBox, Guid.Empty, kinParam.NumPoints);       // No units
            startTempUnitsLbl.Text = tempUnits;
            endTempUnitsLbl.Text = tempUnits;

            // okButton and cancelButton carry DialogResult values set in InitializeComponent, so
            // either button closes the dialog with that result.
            DialogResult diagResult = ShowDialog();
            if (diagResult == DialogResult.OK)
            {
                kinParam.InitialTemp = analysisFormatter.GetValue(startTempBox);
                kinParam.FinalTemp = analysisFormatter.GetValue(endTempBox);
                kinParam.NumPoints = analysisFormatter.GetIntValue(numPtsBox);
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion


        #region UI event handlers

        private void onOptions(object sender, EventArgs e)
        {
            // The form grows or shrinks by exactly the panel height, so toggling twice restores
            // the original size.
            int opnHeight = optionPanel.Height;
            if (bExpand == false)
            {
                Height += opnHeight;
                bExpand = true;
            }
            else
            {
                Height -= opnHeight;
                bExpand = false;
            }

            optionBtn.Text = bExpand
                ? Resources.KineticsConversionTransformForm_onOptions_Hide_Options____
                : Resources.KineticsConversionTransformForm_onOptions_Show_Options___;
            optionPanel.Visible = bExpand;
        }
        #endregion


        #region Local private methods

        private void formatUnits()
        {
            Variable tempVariable = VariablesManager.Instance.FindVariable(VariableConstants.Temperature);
            // Example: with Kelvin display units, -273.15 °C becomes 0, and a start temperature of
            // exactly 0 is then rejected.
            minTemperature = tempVariable.ConvertToDisplay(minTemperature, preferences);
            maxTemperature = tempVariable.ConvertToDisplay(maxTemperature, preferences);
            string tempUnits = tempVariable.GetCurrentUnits(preferences);
            startTempUnitsLbl.Text = tempUnits;
            endTempUnitsLbl.Text = tempUnits;
        }

        /// <summary>
        /// Shared by startTempBox and endTempBox. The accepted range is open at the minimum and
        /// closed at the maximum: a value equal to minTemperature is refused, a value equal to
        /// maxTemperature is accepted.
        /// </summary>
        private void tempTextBox_Validated(object sender, EventArgs e)
        {
            string errorMessage = string.Empty;
            if (!(sender is TextBox tb)) return;
            if (!double.TryParse(tb.Text, out var temp) ||
                temp <= minTemperature || temp > maxTemperature)
            {
                // Both unit labels hold the same text, so the start label's units serve for either
                // box.
                errorMessage = string.Format(Resources.RangeErrorWithUnitOpenClose,
                    minTemperature, maxTemperature, startTempUnitsLbl.Text);
            }

            // An empty string clears any earlier error on the box, which is what CanProcess tests
            // for.
            errorProvider1.SetError(tb, errorMessage);
            okButton.Enabled = CanProcess();
        }

        private void numPtsBox_Validated(object sender, EventArgs e)
        {
            string errorMessage = string.Empty;
            // Accepts 0 through maxNumPt inclusive; text that does not parse fails.
            if (!double.TryParse(numPtsBox.Text, out var pts) || pts < 0 || pts > maxNumPt)
            {
                errorMessage = string.Format(Resources.RangeErrorCloseClose, 0, maxNumPt);
            }

            errorProvider1.SetError(numPtsBox, errorMessage);
            okButton.Enabled = CanProcess();
        }

        /// <summary>
        /// A box that has never been validated has no error text, so it counts as acceptable here.
        /// </summary>
        private bool CanProcess()
        {
            return (errorProvider1.GetError(startTempBox) == string.Empty)
                && (errorProvider1.GetError(endTempBox) == string.Empty)
                && (errorProvider1.GetError(numPtsBox) == string.Empty);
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
        /// Designer-generated layout and wiring. It attaches the Validated handlers, binds
        /// errorProvider1 to this form, and makes okButton and cancelButton the Enter and Escape
        /// buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KineticsRateConstTransformForm));
            this.ConvMasterPanel = new System.Windows.Forms.Panel();
            this.optionBtn = new System.Windows.Forms.Button();
            this.optionPanel = new System.Windows.Forms.Panel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.label12 = new System.Windows.Forms.Label();
            this.numPtsBox = new System.Windows.Forms.TextBox();
            this.labelUserVariablesHeader = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tempRangePanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.endTempUnitsLbl = new System.Windows.Forms.Label();
            this.startTempUnitsLbl = new System.Windows.Forms.Label();
            this.startTempBox = new System.Windows.Forms.TextBox();
            this.startTempLbl = new System.Windows.Forms.Label();
            this.endTempBox = new System.Windows.Forms.TextBox();
            this.endTempLbl = new System.Windows.Forms.Label();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.ConvMasterPanel.SuspendLayout();
            this.optionPanel.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tempRangePanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // ConvMasterPanel
            // 
            resources.ApplyResources(this.ConvMasterPanel, "ConvMasterPanel");
            this.ConvMasterPanel.BackColor = System.Drawing.SystemColors.Window;
            this.ConvMasterPanel.BackgroundImage = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisHeader;
            this.ConvMasterPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ConvMasterPanel.Controls.Add(this.optionBtn);
            this.ConvMasterPanel.Controls.Add(this.optionPanel);
            this.ConvMasterPanel.Controls.Add(this.labelUserVariablesHeader);
            this.ConvMasterPanel.Controls.Add(this.pictureBox1);
            this.ConvMasterPanel.Controls.Add(this.tempRangePanel);
            this.ConvMasterPanel.Name = "ConvMasterPanel";
            // 
            // optionBtn
            // 
            resources.ApplyResources(this.optionBtn, "optionBtn");
            this.optionBtn.Name = "optionBtn";
            this.optionBtn.UseVisualStyleBackColor = true;
            this.optionBtn.Click += new System.EventHandler(this.onOptions);
            // 
            // optionPanel
            // 
            resources.ApplyResources(this.optionPanel, "optionPanel");
            this.optionPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.optionPanel.Controls.Add(this.flowLayoutPanel2);
            this.optionPanel.Name = "optionPanel";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.label12);
            this.flowLayoutPanel2.Controls.Add(this.numPtsBox);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // numPtsBox
            // 
            resources.ApplyResources(this.numPtsBox, "numPtsBox");
            this.numPtsBox.Name = "numPtsBox";
            this.numPtsBox.Validated += new System.EventHandler(this.numPtsBox_Validated);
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
            // tempRangePanel
            // 
            resources.ApplyResources(this.tempRangePanel, "tempRangePanel");
            this.tempRangePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tempRangePanel.Controls.Add(this.tableLayoutPanel1);
            this.tempRangePanel.Name = "tempRangePanel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.endTempUnitsLbl, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.startTempUnitsLbl, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.startTempBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.startTempLbl, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.endTempBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.endTempLbl, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // endTempUnitsLbl
            // 
            resources.ApplyResources(this.endTempUnitsLbl, "endTempUnitsLbl");
            this.endTempUnitsLbl.Name = "endTempUnitsLbl";
            // 
            // startTempUnitsLbl
            // 
            resources.ApplyResources(this.startTempUnitsLbl, "startTempUnitsLbl");
            this.startTempUnitsLbl.Name = "startTempUnitsLbl";
            // 
            // startTempBox
            // 
            resources.ApplyResources(this.startTempBox, "startTempBox");
            this.startTempBox.Name = "startTempBox";
            this.startTempBox.Validated += new System.EventHandler(this.tempTextBox_Validated);
            // 
            // startTempLbl
            // 
            resources.ApplyResources(this.startTempLbl, "startTempLbl");
            this.startTempLbl.Name = "startTempLbl";
            // 
            // endTempBox
            // 
            resources.ApplyResources(this.endTempBox, "endTempBox");
            this.endTempBox.Name = "endTempBox";
            this.endTempBox.Validated += new System.EventHandler(this.tempTextBox_Validated);
            // 
            // endTempLbl
            // 
            resources.ApplyResources(this.endTempLbl, "endTempLbl");
            this.endTempLbl.Name = "endTempLbl";
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.okButton);
            this.flowLayoutPanel1.Controls.Add(this.cancelButton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // KineticsRateConstTransformForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.ConvMasterPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KineticsRateConstTransformForm";
            this.ConvMasterPanel.ResumeLayout(false);
            this.ConvMasterPanel.PerformLayout();
            this.optionPanel.ResumeLayout(false);
            this.optionPanel.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tempRangePanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Local private methods
    }
}
