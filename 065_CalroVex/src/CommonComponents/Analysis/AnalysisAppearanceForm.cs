/*
 * Lets the user edit the appearance settings held by an AnalysisModel: shading, line and label
 * colours, and whether label names are suppressed. UpdateFromStep copies the model's values into
 * the controls with _writeChangesToStep cleared, so the change handlers fired while loading do not
 * write back. Once the flag is set again, each handler writes its control's new value straight
 * into _model.Appearance. Each colour picker maps its custom button to
 * AnalysisStepColor.MatchCurve and any picked colour to Manual.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using CalroVex.CommonComponents.GeneralUI;

namespace CalroVex.CommonComponents.Analysis
{
    public class AnalysisAppearanceForm : UserControl
    {
        #region Construction

        /// <summary>
        /// The model is kept for the control's whole lifetime, and every later edit goes directly
        /// into it.
        /// </summary>
        public AnalysisAppearanceForm(AnalysisModel model)
        {
            InitializeComponent();
            SetTopLevel(false);     // without this, Designer can't validate the form
            _model = model;
            // Runs after InitializeComponent, because it writes into the controls that
            // InitializeComponent creates.
            UpdateFromStep();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Can be called again after the model changes elsewhere, to refresh the controls without
        /// sending those values back into the model.
        /// </summary>
        public void UpdateFromStep()
        {
            _writeChangesToStep = false;
            // When shading is unsupported, the shading values in the model are left unread and the
            // three shading controls are hidden. No line in this method sets them visible again,
            // so a later call cannot bring them back.
            if (_model.SupportsShading)
            {
                checkBoxShading.Checked = _model.Appearance.UseShading;
                // The custom button stands for "match curve". The stored colour is still loaded so
                // the picker shows it if the user turns the custom choice off.
                colorPickerShading.CustomButtonSelected = _model.Appearance.ShadingColorType == AnalysisStepColor.MatchCurve;
                colorPickerShading.Color = _model.Appearance.ShadingColor;
                colorPickerShading.SelectedIndex = 0;  // get "custom" display (color grid visible bug)
            }
            else
            {
                checkBoxShading.Visible = false;
                colorPickerShading.Visible = false;
                labelShading.Visible = false;
            }
            colorPickerLines.CustomButtonSelected = _model.Appearance.LinesColorType == AnalysisStepColor.MatchCurve;
            colorPickerLines.Color = _model.Appearance.LinesColor;
            colorPickerLines.SelectedIndex = 0;  // get "custom" display (color grid visible bug)

            colorPickerLabels.CustomButtonSelected = _model.Appearance.LabelsColorType == AnalysisStepColor.MatchCurve;
            colorPickerLabels.Color = _model.Appearance.LabelsColor;
            colorPickerLabels.SelectedIndex = 0;  // get "custom" display (color grid visible bug)

            checkBoxSuppressLabelNames.Checked = _model.Appearance.SuppressLabelNames;

            // Re-enabled only after every control is loaded. From here on, user edits reach the
            // model.
            _writeChangesToStep = true;
        }
        
        #endregion

        #region Private Methods

        private void checkBoxShadePeak_CheckedChanged(object sender, EventArgs e)
        {
            if (_writeChangesToStep)
            {
                _model.Appearance.UseShading = checkBoxShading.Checked;
            }
        }

        private void checkBoxSuppressLabelNames_CheckedChanged(object sender, EventArgs e)
        {
            if (_writeChangesToStep)
            {
                _model.Appearance.SuppressLabelNames = checkBoxSuppressLabelNames.Checked;
            }
        }

        private void colorPickerLines_SelectedColorChanged(object sender, EventArgs e)
        {
            if (_writeChangesToStep)
            {
                // Choosing match-curve changes only the colour type. LinesColor keeps its last
                // manual value, so switching back to manual keeps it until a new colour is picked.
                if (colorPickerLines.CustomButtonSelected)
                {
                    _model.Appearance.LinesColorType = AnalysisStepColor.MatchCurve;
                }
                else
                {
                    _model.Appearance.LinesColor = colorPickerLines.Color;
                    _model.Appearance.LinesColorType = AnalysisStepColor.Manual;
                }
            }
        }

        private void colorPickerLabels_SelectedColorChanged(object sender, EventArgs e)
        {
            if (_writeChangesToStep)
            {
                if (colorPickerLabels.CustomButtonSelected)
                {
                    _model.Appearance.LabelsColorType = AnalysisStepColor.MatchCurve;
                }
                else
                {
                    _model.Appearance.LabelsColor = colorPickerLabels.Color;
                    _model.Appearance.LabelsColorType = AnalysisStepColor.Manual;
                }
            }
        }

        /// <summary>
        /// Hidden when the model does not support shading, so it only writes to the model when the
        /// shading option exists.
        /// </summary>
        private void colorPickerShading_SelectedColorChanged(object sender, EventArgs e)
        {
            if (_writeChangesToStep)
            {
                if (colorPickerShading.CustomButtonSelected)
                {
                    _model.Appearance.ShadingColorType = AnalysisStepColor.MatchCurve;
                }
                else
                {
                    _model.Appearance.ShadingColor = colorPickerShading.Color;
                    _model.Appearance.ShadingColorType = AnalysisStepColor.Manual;
                }
            }
        }

        #endregion

        #region Private Fields

        private readonly AnalysisModel _model;
        /// <summary>
        /// False while UpdateFromStep loads the controls. Every event handler checks it before
        /// touching the model.
        /// </summary>
        private bool _writeChangesToStep;

        #region Windows Form Designer Generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private CheckBox checkBoxShading;
        private CheckBox checkBoxSuppressLabelNames;
        private Label label1;
        private Label label2;
        private ColorPickerComboBox colorPickerLines;
        private ColorPickerComboBox colorPickerLabels;
        private Label labelShading;
        private ColorPickerComboBox colorPickerShading;
        private TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the managed components container is released on explicit disposal. Child
            // controls are disposed by the base class.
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalysisAppearanceForm));
            this.checkBoxShading = new System.Windows.Forms.CheckBox();
            this.checkBoxSuppressLabelNames = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelShading = new System.Windows.Forms.Label();
            this.colorPickerShading = new CalroVex.CommonComponents.GeneralUI.ColorPickerComboBox();
            this.colorPickerLabels = new CalroVex.CommonComponents.GeneralUI.ColorPickerComboBox();
            this.colorPickerLines = new CalroVex.CommonComponents.GeneralUI.ColorPickerComboBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // checkBoxShading
            //
            resources.ApplyResources(this.checkBoxShading, "checkBoxShading");
            this.checkBoxShading.Name = "checkBoxShading";
            this.checkBoxShading.UseVisualStyleBackColor = true;
            this.checkBoxShading.CheckedChanged += new System.EventHandler(this.checkBoxShadePeak_CheckedChanged);
            //
            // checkBoxSuppressLabelNames
            //
            resources.ApplyResources(this.checkBoxSuppressLabelNames, "checkBoxSuppressLabelNames");
            this.checkBoxSuppressLabelNames.Name = "checkBoxSuppressLabelNames";
            this.checkBoxSuppressLabelNames.UseVisualStyleBackColor = true;
            this.checkBoxSuppressLabelNames.CheckedChanged += new System.EventHandler(this.checkBoxSuppressLabelNames_CheckedChanged);
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            //
            // label2
            //
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            //
            // labelShading
            //
            resources.ApplyResources(this.labelShading, "labelShading");
            this.labelShading.Name = "labelShading";
            //
            // colorPickerShading
            //
            resources.ApplyResources(this.colorPickerShading, "colorPickerShading");
            this.colorPickerShading.Color = System.Drawing.Color.Black;
            this.colorPickerShading.CustomButtonSelected = false;
            this.colorPickerShading.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.colorPickerShading.DropDownHeight = 1;
            this.colorPickerShading.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.colorPickerShading.DropDownWidth = 1;
            this.colorPickerShading.FormattingEnabled = true;
            this.colorPickerShading.Items.AddRange(new object[] {
            resources.GetString("colorPickerShading.Items"),
            resources.GetString("colorPickerShading.Items1"),
            resources.GetString("colorPickerShading.Items2"),
            resources.GetString("colorPickerShading.Items3"),
            resources.GetString("colorPickerShading.Items4"),
            resources.GetString("colorPickerShading.Items5"),
            resources.GetString("colorPickerShading.Items6"),
            resources.GetString("colorPickerShading.Items7"),
            resources.GetString("colorPickerShading.Items8"),
            resources.GetString("colorPickerShading.Items9"),
            resources.GetString("colorPickerShading.Items10"),
            resources.GetString("colorPickerShading.Items11"),
            resources.GetString("colorPickerShading.Items12"),
            resources.GetString("colorPickerShading.Items13"),
            resources.GetString("colorPickerShading.Items14")});
            this.colorPickerShading.Name = "colorPickerShading";
            this.colorPickerShading.ShowCustomButton = true;
            this.colorPickerShading.SelectedColorChanged += new System.EventHandler(this.colorPickerShading_SelectedColorChanged);
            //
            // colorPickerLabels
            //
            resources.ApplyResources(this.colorPickerLabels, "colorPickerLabels");
            this.colorPickerLabels.Color = System.Drawing.Color.Black;
            this.colorPickerLabels.CustomButtonSelected = false;
            this.colorPickerLabels.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.colorPickerLabels.DropDownHeight = 1;
            this.colorPickerLabels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.colorPickerLabels.DropDownWidth = 1;
            this.colorPickerLabels.FormattingEnabled = true;
            this.colorPickerLabels.Items.AddRange(new object[] {
            resources.GetString("colorPickerLabels.Items"),
            resources.GetString("colorPickerLabels.Items1"),
            resources.GetString("colorPickerLabels.Items2"),
            resources.GetString("colorPickerLabels.Items3"),
            resources.GetString("colorPickerLabels.Items4"),
            resources.GetString("colorPickerLabels.Items5"),
            resources.GetString("colorPickerLabels.Items6"),
            resources.GetString("colorPickerLabels.Items7"),
            resources.GetString("colorPickerLabels.Items8"),
            resources.GetString("colorPickerLabels.Items9"),
            resources.GetString("colorPickerLabels.Items10"),
            resources.GetString("colorPickerLabels.Items11"),
            resources.GetString("colorPickerLabels.Items12"),
            resources.GetString("colorPickerLabels.Items13")});
            this.colorPickerLabels.Name = "colorPickerLabels";
            this.colorPickerLabels.ShowCustomButton = true;
            this.colorPickerLabels.SelectedColorChanged += new System.EventHandler(this.colorPickerLabels_SelectedColorChanged);
            //
            // colorPickerLines
            //
            resources.ApplyResources(this.colorPickerLines, "colorPickerLines");
            this.colorPickerLines.Color = System.Drawing.Color.Black;
            this.colorPickerLines.CustomButtonSelected = false;
            this.colorPickerLines.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.colorPickerLines.DropDownHeight = 1;
            this.colorPickerLines.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.colorPickerLines.DropDownWidth = 1;
            this.colorPickerLines.FormattingEnabled = true;
            this.colorPickerLines.Items.AddRange(new object[] {
            resources.GetString("colorPickerLines.Items"),
            resources.GetString("colorPickerLines.Items1"),
            resources.GetString("colorPickerLines.Items2"),
            resources.GetString("colorPickerLines.Items3"),
            resources.GetString("colorPickerLines.Items4"),
            resources.GetString("colorPickerLines.Items5"),
            resources.GetString("colorPickerLines.Items6"),
            resources.GetString("colorPickerLines.Items7"),
            resources.GetString("colorPickerLines.Items8"),
            resources.GetString("colorPickerLines.Items9"),
            resources.GetString("colorPickerLines.Items10"),
            resources.GetString("colorPickerLines.Items11"),
            resources.GetString("colorPickerLines.Items12"),
            resources.GetString("colorPickerLines.Items13")});
            this.colorPickerLines.Name = "colorPickerLines";
            this.colorPickerLines.ShowCustomButton = true;
            this.colorPickerLines.SelectedColorChanged += new System.EventHandler(this.colorPickerLines_SelectedColorChanged);
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.colorPickerShading, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxShading, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxSuppressLabelNames, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelShading, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.colorPickerLines, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.colorPickerLabels, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            //
            // AnalysisAppearanceForm
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "AnalysisAppearanceForm";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #endregion
    }
}
