/*
 * Presents a modal dialog for choosing which metadata categories to clean from a data file. The
 * constructor builds the controls, loads default choices from CleanDataFileOptions.CreateDefault
 * and copies them into the checkboxes. Select All and Deselect All change only the checkboxes.
 * Options is written back only when OK is pressed, and OK closes the dialog only if at least one
 * category is selected. Calibration metadata is forced off everywhere: its checkbox is disabled,
 * always shown unchecked, and its option is always written as false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler;
using Trios.Properties;

namespace Trios.Dialogs
{
    /// <summary>
    /// Dialog for configuring which metadata to remove when Cleaning a data file.
    /// </summary>
    public class CleanDataFileDialog : Form
    {
        /// <summary>
        /// The options selected by the user.
        /// </summary>
        public CleanDataFileOptions Options { get; private set; }

        private Panel dialogHeaderPanel;
        private Label labelHeader;
        private Panel contentPanel;
        private FlowLayoutPanel buttonFlowLayoutPanel;
        private FlowLayoutPanel selectButtonsPanel;
        private TableLayoutPanel tableLayoutPanel;
        private CheckBox chkSampleIdentification;
        private CheckBox chkOperatorUserInfo;
        private CheckBox chkFilePaths;
        private CheckBox chkInstrumentIdentity;
        private CheckBox chkOrganizationSoftware;
        private CheckBox chkCommentsAndLogs;
        private CheckBox chkTimestamps;
        private CheckBox chkCalibrationMetadata;
        private Label separatorLine;
        private CheckBox chkViewsAndAnalysis;
        private Button btnOk;
        private Button btnCancel;
        private Button btnSelectAll;
        private Button btnDeselectAll;
        private Label lblSampleDetail;
        private Label lblOperatorDetail;
        private Label lblFilePathsDetail;
        private Label lblInstrumentDetail;
        private Label lblOrgDetail;
        private Label lblCommentsDetail;
        private Label lblTimestampsDetail;
        private Label lblCalibrationDetail;
        private Label lblViewsDetail;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="CleanDataFileDialog"/> class.
        /// </summary>
        public CleanDataFileDialog()
        {
            InitializeComponent();
            // InitializeComponent must run first so the checkboxes exist, and Options must be set
            // before ApplyOptionsToControls reads it.
            Options = CleanDataFileOptions.CreateDefault();
            chkCalibrationMetadata.Enabled = false;
            ApplyOptionsToControls();
        }

        /// <summary>
        /// Copies each option flag into its checkbox. The calibration box is unchecked whatever the
        /// option says.
        /// </summary>
        private void ApplyOptionsToControls()
        {
            chkSampleIdentification.Checked = Options.CleanSampleIdentification;
            chkOperatorUserInfo.Checked = Options.CleanOperatorUserInfo;
            chkFilePaths.Checked = Options.CleanFilePaths;
            chkInstrumentIdentity.Checked = Options.CleanInstrumentIdentity;
            chkOrganizationSoftware.Checked = Options.CleanOrganizationSoftware;
            chkCommentsAndLogs.Checked = Options.CleanCommentsAndLogs;
            chkTimestamps.Checked = Options.CleanTimestamps;
            chkCalibrationMetadata.Checked = false;
            chkViewsAndAnalysis.Checked = Options.CleanViewsAndAnalysis;
        }

        /// <summary>
        /// This is the inverse of ApplyOptionsToControls and is called only from btnOk_Click. Until
        /// OK is pressed, Options still holds the defaults.
        /// </summary>
        private void ReadControlsIntoOptions()
        {
            Options.CleanSampleIdentification = chkSampleIdentification.Checked;
            Options.CleanOperatorUserInfo = chkOperatorUserInfo.Checked;
            Options.CleanFilePaths = chkFilePaths.Checked;
            Options.CleanInstrumentIdentity = chkInstrumentIdentity.Checked;
            Options.CleanOrganizationSoftware = chkOrganizationSoftware.Checked;
            Options.CleanCommentsAndLogs = chkCommentsAndLogs.Checked;
            Options.CleanTimestamps = chkTimestamps.Checked;
            Options.CleanCalibrationMetadata = false;
            Options.CleanViewsAndAnalysis = chkViewsAndAnalysis.Checked;
        }

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            SetAllCheckboxes(true);
        }

        private void btnDeselectAll_Click(object sender, EventArgs e)
        {
            SetAllCheckboxes(false);
        }

        /// <summary>
        /// Shared by both select buttons. Calibration stays unchecked even for Select All.
        /// </summary>
        private void SetAllCheckboxes(bool value)
        {
            chkSampleIdentification.Checked = value;
            chkOperatorUserInfo.Checked = value;
            chkFilePaths.Checked = value;
            chkInstrumentIdentity.Checked = value;
            chkOrganizationSoftware.Checked = value;
            chkCommentsAndLogs.Checked = value;
            chkTimestamps.Checked = value;
            chkCalibrationMetadata.Checked = false;
            chkViewsAndAnalysis.Checked = value;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            ReadControlsIntoOptions();

            // Options has already been overwritten at this point, so a rejected OK leaves every
            // flag false in Options. For example, Deselect All followed by OK shows the warning,
            // and returning keeps the dialog open.
            if (!Options.HasAnyCategorySelected)
            {
                MessageBox.Show(
                    this,
                    "Please select at least one category to clean.",
                    "Clean Data File",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return;
            }

            // Callers should read Options only when ShowDialog returns OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // btnCancel is also the form's CancelButton and carries DialogResult.Cancel, so Escape
            // closes the dialog the same way.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer Code

        /// <summary>
        /// Builds a four-row table: a 50 px header, the content panel filling the remaining space,
        /// and two auto-sized button rows. Checkbox rows are placed by hand at x 8, starting at y
        /// 12 and stepping 38 px. Each grey detail label sits 17 px lower at x 26, so the second
        /// checkbox is at y 50 with its label at y 67. The calibration row ends at y 278, the
        /// separator sits at y 320, and the views row is at y 328. OK is the AcceptButton, so Enter
        /// runs the same check.
        /// </summary>
        private void InitializeComponent()
        {
            this.dialogHeaderPanel = new System.Windows.Forms.Panel();
            this.labelHeader = new System.Windows.Forms.Label();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.buttonFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.chkSampleIdentification = new System.Windows.Forms.CheckBox();
            this.chkOperatorUserInfo = new System.Windows.Forms.CheckBox();
            this.chkFilePaths = new System.Windows.Forms.CheckBox();
            this.chkInstrumentIdentity = new System.Windows.Forms.CheckBox();
            this.chkOrganizationSoftware = new System.Windows.Forms.CheckBox();
            this.chkCommentsAndLogs = new System.Windows.Forms.CheckBox();
            this.chkTimestamps = new System.Windows.Forms.CheckBox();
            this.chkCalibrationMetadata = new System.Windows.Forms.CheckBox();
            this.separatorLine = new System.Windows.Forms.Label();
            this.chkViewsAndAnalysis = new System.Windows.Forms.CheckBox();
            this.lblSampleDetail = new System.Windows.Forms.Label();
            this.lblOperatorDetail = new System.Windows.Forms.Label();
            this.lblFilePathsDetail = new System.Windows.Forms.Label();
            this.lblInstrumentDetail = new System.Windows.Forms.Label();
            this.lblOrgDetail = new System.Windows.Forms.Label();
            this.lblCommentsDetail = new System.Windows.Forms.Label();
            this.lblTimestampsDetail = new System.Windows.Forms.Label();
            this.lblCalibrationDetail = new System.Windows.Forms.Label();
            this.lblViewsDetail = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.btnDeselectAll = new System.Windows.Forms.Button();
            this.selectButtonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.dialogHeaderPanel.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.buttonFlowLayoutPanel.SuspendLayout();
            this.selectButtonsPanel.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();

            // dialogHeaderPanel
            this.dialogHeaderPanel.BackColor = System.Drawing.SystemColors.Window;
            this.dialogHeaderPanel.BackgroundImage = global::Trios.Properties.Resources.Header;
            this.dialogHeaderPanel.Controls.Add(this.labelHeader);
            this.dialogHeaderPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.dialogHeaderPanel.Location = new System.Drawing.Point(0, 0);
            this.dialogHeaderPanel.Size = new System.Drawing.Size(534, 50);
            this.dialogHeaderPanel.Name = "dialogHeaderPanel";

            // labelHeader
            this.labelHeader.AutoSize = true;
            this.labelHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelHeader.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelHeader.Location = new System.Drawing.Point(12, 14);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Text = "Clean Data File";

            // contentPanel
            this.contentPanel.BackColor = System.Drawing.SystemColors.Window;
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.Padding = new System.Windows.Forms.Padding(16, 8, 16, 8);
            this.contentPanel.Name = "contentPanel";

            int y = 12;
            int rGap = 8;
            int subDy = 26;
            int rowStep = 38;

            this.chkSampleIdentification.AutoSize = true;
            this.chkSampleIdentification.Location = new System.Drawing.Point(rGap, y);
            this.chkSampleIdentification.Name = "chkSampleIdentification";
            this.chkSampleIdentification.Text = "Sample Identification";
            this.chkSampleIdentification.UseVisualStyleBackColor = true;

            this.lblSampleDetail.AutoSize = true;
            this.lblSampleDetail.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblSampleDetail.Location = new System.Drawing.Point(subDy, y + 17);
            this.lblSampleDetail.Name = "lblSampleDetail";
            this.lblSampleDetail.Text = "Results name; sample name, notes, and project";

            y += rowStep;
            this.chkOperatorUserInfo.AutoSize = true;
            this.chkOperatorUserInfo.Location = new System.Drawing.Point(rGap, y);
            this.chkOperatorUserInfo.Name = "chkOperatorUserInfo";
            this.chkOperatorUserInfo.Text = "Operator / User Information";
            this.chkOperatorUserInfo.UseVisualStyleBackColor = true;

            this.lblOperatorDetail.AutoSize = true;
            this.lblOperatorDetail.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblOperatorDetail.Location = new System.Drawing.Point(subDy, y + 17);
            this.lblOperatorDetail.Name = "lblOperatorDetail";
            this.lblOperatorDetail.Text = "Sample operator and logged-in user at run start";

            y += rowStep;
            this.chkFilePaths.AutoSize = true;
            this.chkFilePaths.Location = new System.Drawing.Point(rGap, y);
            this.chkFilePaths.Name = "chkFilePaths";
            this.chkFilePaths.Text = "File Paths and Directories";
            this.chkFilePaths.UseVisualStyleBackColor = true;

            this.lblFilePathsDetail.AutoSize = true;
            this.lblFilePathsDetail.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblFilePathsDetail.Location = new System.Drawing.Point(subDy, y + 17);
            this.lblFilePathsDetail.Name = "lblFilePathsDetail";
            this.lblFilePathsDetail.Text = "Full/original file names; sample directory, path, file name, template";

            y += rowStep;
            this.chkInstrumentIdentity.AutoSize = true;
            this.chkInstrumentIdentity.Location = new System.Drawing.Point(rGap, y);
            this.chkInstrumentIdentity.Name = "chkInstrumentIdentity";
            this.chkInstrumentIdentity.Text = "Instrument Identity and Network";
            this.chkInstrumentIdentity.UseVisualStyleBackColor = true;

            this.lblInstrumentDetail.AutoSize = true;
            this.lblInstrumentDetail.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblInstrumentDetail.Location = new System.Drawing.Point(subDy, y + 17);
            this.lblInstrumentDetail.Name = "lblInstrumentDetail";
            this.lblInstrumentDetail.Text = "Instrument name, serial number, and location (when present)";

            y += rowStep;
            this.chkOrganizationSoftware.AutoSize = true;
            this.chkOrganizationSoftware.Location = new System.Drawing.Point(rGap, y);
            this.chkOrganizationSoftware.Name = "chkOrganizationSoftware";
            this.chkOrganizationSoftware.Text = "Organization / Software Versions";
            this.chkOrganizationSoftware.UseVisualStyleBackColor = true;

            this.lblOrgDetail.AutoSize = true;
            this.lblOrgDetail.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblOrgDetail.Location = new System.Drawing.Point(subDy, y + 17);
            this.lblOrgDetail.Name = "lblOrgDetail";
            this.lblOrgDetail.Text = "Company name and TRIOS version (when present)";

            y += rowStep;
            this.chkCommentsAndLogs.AutoSize = true;
            this.chkCommentsAndLogs.Location = new System.Drawing.Point(rGap, y);
            this.chkCommentsAndLogs.Name = "chkCommentsAndLogs";
            this.chkCommentsAndLogs.Text = "Comments, Annotations, and Logs";
            this.chkCommentsAndLogs.UseVisualStyleBackColor = true;

            this.lblCommentsDetail.AutoSize = true;
            this.lblCommentsDetail.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblCommentsDetail.Location = new System.Drawing.Point(subDy, y + 17);
            this.lblCommentsDetail.Name = "lblCommentsDetail";
            this.lblCommentsDetail.Text = "All file comments (same scope as Remove All Comments)";

            y += rowStep;
            this.chkTimestamps.AutoSize = true;
            this.chkTimestamps.Location = new System.Drawing.Point(rGap, y);
            this.chkTimestamps.Name = "chkTimestamps";
            this.chkTimestamps.Text = "Dates / Timestamps";
            this.chkTimestamps.UseVisualStyleBackColor = true;

            this.lblTimestampsDetail.AutoSize = true;
            this.lblTimestampsDetail.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblTimestampsDetail.Location = new System.Drawing.Point(subDy, y + 17);
            this.lblTimestampsDetail.Name = "lblTimestampsDetail";
            this.lblTimestampsDetail.Text = "Run date and time only; other dates are not cleared";

            y += rowStep;
            this.chkCalibrationMetadata.AutoSize = true;
            this.chkCalibrationMetadata.Location = new System.Drawing.Point(rGap, y);
            this.chkCalibrationMetadata.Name = "chkCalibrationMetadata";
            this.chkCalibrationMetadata.Enabled = false;
            this.chkCalibrationMetadata.Text = "Calibration metadata (not available yet)";
            this.chkCalibrationMetadata.UseVisualStyleBackColor = true;

            this.lblCalibrationDetail.AutoSize = true;
            this.lblCalibrationDetail.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblCalibrationDetail.Location = new System.Drawing.Point(subDy, y + 17);
            this.lblCalibrationDetail.Name = "lblCalibrationDetail";
            this.lblCalibrationDetail.Text = "Instrument-specific; reserved for a future release";

            y += rowStep;
            this.separatorLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.separatorLine.Location = new System.Drawing.Point(rGap, y + 4);
            this.separatorLine.Size = new System.Drawing.Size(480, 2);
            this.separatorLine.Name = "separatorLine";

            y += 12;
            this.chkViewsAndAnalysis.AutoSize = true;
            this.chkViewsAndAnalysis.Location = new System.Drawing.Point(rGap, y);
            this.chkViewsAndAnalysis.Name = "chkViewsAndAnalysis";
            this.chkViewsAndAnalysis.Text = "Views and Analysis Results";
            this.chkViewsAndAnalysis.UseVisualStyleBackColor = true;

            this.lblViewsDetail.AutoSize = true;
            this.lblViewsDetail.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblViewsDetail.Location = new System.Drawing.Point(subDy, y + 17);
            this.lblViewsDetail.Name = "lblViewsDetail";
            this.lblViewsDetail.Text = "Graphs, Spreadsheet Views, Analysis Models and Results";

            this.contentPanel.Controls.Add(this.chkSampleIdentification);
            this.contentPanel.Controls.Add(this.lblSampleDetail);
            this.contentPanel.Controls.Add(this.chkOperatorUserInfo);
            this.contentPanel.Controls.Add(this.lblOperatorDetail);
            this.contentPanel.Controls.Add(this.chkFilePaths);
            this.contentPanel.Controls.Add(this.lblFilePathsDetail);
            this.contentPanel.Controls.Add(this.chkInstrumentIdentity);
            this.contentPanel.Controls.Add(this.lblInstrumentDetail);
            this.contentPanel.Controls.Add(this.chkOrganizationSoftware);
            this.contentPanel.Controls.Add(this.lblOrgDetail);
            this.contentPanel.Controls.Add(this.chkCommentsAndLogs);
            this.contentPanel.Controls.Add(this.lblCommentsDetail);
            this.contentPanel.Controls.Add(this.chkTimestamps);
            this.contentPanel.Controls.Add(this.lblTimestampsDetail);
            this.contentPanel.Controls.Add(this.chkCalibrationMetadata);
            this.contentPanel.Controls.Add(this.lblCalibrationDetail);
            this.contentPanel.Controls.Add(this.separatorLine);
            this.contentPanel.Controls.Add(this.chkViewsAndAnalysis);
            this.contentPanel.Controls.Add(this.lblViewsDetail);

            // selectButtonsPanel
            this.selectButtonsPanel.AutoSize = true;
            this.selectButtonsPanel.BackColor = System.Drawing.SystemColors.Window;
            this.selectButtonsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.selectButtonsPanel.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.selectButtonsPanel.Controls.Add(this.btnSelectAll);
            this.selectButtonsPanel.Controls.Add(this.btnDeselectAll);
            this.selectButtonsPanel.Name = "selectButtonsPanel";

            // btnSelectAll
            this.btnSelectAll.AutoSize = true;
            this.btnSelectAll.Text = "Select All";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);

            // btnDeselectAll
            this.btnDeselectAll.AutoSize = true;
            this.btnDeselectAll.Text = "Deselect All";
            this.btnDeselectAll.UseVisualStyleBackColor = true;
            this.btnDeselectAll.Click += new System.EventHandler(this.btnDeselectAll_Click);

            // btnOk / btnCancel
            this.btnOk.AutoSize = true;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);

            this.btnCancel.AutoSize = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);

            this.buttonFlowLayoutPanel.AutoSize = true;
            this.buttonFlowLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this.buttonFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonFlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.buttonFlowLayoutPanel.Padding = new System.Windows.Forms.Padding(0, 6, 8, 6);
            this.buttonFlowLayoutPanel.Controls.Add(this.btnCancel);
            this.buttonFlowLayoutPanel.Controls.Add(this.btnOk);
            this.buttonFlowLayoutPanel.Name = "buttonFlowLayoutPanel";

            // tableLayoutPanel
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100));
            this.tableLayoutPanel.RowCount = 4;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.dialogHeaderPanel, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.contentPanel, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.selectButtonsPanel, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.buttonFlowLayoutPanel, 0, 3);
            this.tableLayoutPanel.Name = "tableLayoutPanel";

            // CleanDataFileDialog
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(534, 530);
            this.Controls.Add(this.tableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CleanDataFileDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Clean Data File";
            this.dialogHeaderPanel.ResumeLayout(false);
            this.dialogHeaderPanel.PerformLayout();
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.selectButtonsPanel.ResumeLayout(false);
            this.selectButtonsPanel.PerformLayout();
            this.buttonFlowLayoutPanel.ResumeLayout(false);
            this.buttonFlowLayoutPanel.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
