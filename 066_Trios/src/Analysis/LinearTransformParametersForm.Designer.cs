namespace Trios.Analysis
{
    partial class LinearTransformParametersForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LinearTransformParametersForm));
            this.tableLayoutPanelFullEquation = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelSubtractor = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxSubtract2 = new System.Windows.Forms.TextBox();
            this.tableLayoutPanelMainEquation = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxDivisor = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxSubtract1 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxMultiplier = new System.Windows.Forms.TextBox();
            this.tableLayoutPanelNewValueText = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.dialogHeaderPanel = new System.Windows.Forms.Panel();
            this.pictureHeader = new System.Windows.Forms.PictureBox();
            this.labelHeader = new System.Windows.Forms.Label();
            this.calculationErrorLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelFullEquation.SuspendLayout();
            this.tableLayoutPanelSubtractor.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            this.tableLayoutPanelMainEquation.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.tableLayoutPanelNewValueText.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.dialogHeaderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelFullEquation
            // 
            resources.ApplyResources(this.tableLayoutPanelFullEquation, "tableLayoutPanelFullEquation");
            this.tableLayoutPanelFullEquation.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanelFullEquation.Controls.Add(this.tableLayoutPanelSubtractor, 2, 0);
            this.tableLayoutPanelFullEquation.Controls.Add(this.tableLayoutPanelMainEquation, 1, 0);
            this.tableLayoutPanelFullEquation.Controls.Add(this.tableLayoutPanelNewValueText, 0, 0);
            this.tableLayoutPanelFullEquation.Name = "tableLayoutPanelFullEquation";
            // 
            // tableLayoutPanelSubtractor
            // 
            resources.ApplyResources(this.tableLayoutPanelSubtractor, "tableLayoutPanelSubtractor");
            this.tableLayoutPanelSubtractor.Controls.Add(this.flowLayoutPanel6, 0, 1);
            this.tableLayoutPanelSubtractor.Name = "tableLayoutPanelSubtractor";
            // 
            // flowLayoutPanel6
            // 
            resources.ApplyResources(this.flowLayoutPanel6, "flowLayoutPanel6");
            this.flowLayoutPanel6.Controls.Add(this.label8);
            this.flowLayoutPanel6.Controls.Add(this.textBoxSubtract2);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // textBoxSubtract2
            // 
            resources.ApplyResources(this.textBoxSubtract2, "textBoxSubtract2");
            this.textBoxSubtract2.Name = "textBoxSubtract2";
            this.textBoxSubtract2.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxSubtract2_Validating);
            this.textBoxSubtract2.Validated += new System.EventHandler(this.textBoxSubtract2_Validated);
            // 
            // tableLayoutPanelMainEquation
            // 
            resources.ApplyResources(this.tableLayoutPanelMainEquation, "tableLayoutPanelMainEquation");
            this.tableLayoutPanelMainEquation.Controls.Add(this.tableLayoutPanel5, 0, 3);
            this.tableLayoutPanelMainEquation.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanelMainEquation.Controls.Add(this.flowLayoutPanel5, 0, 1);
            this.tableLayoutPanelMainEquation.Name = "tableLayoutPanelMainEquation";
            // 
            // tableLayoutPanel5
            // 
            resources.ApplyResources(this.tableLayoutPanel5, "tableLayoutPanel5");
            this.tableLayoutPanel5.Controls.Add(this.textBoxDivisor, 1, 0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            // 
            // textBoxDivisor
            // 
            resources.ApplyResources(this.textBoxDivisor, "textBoxDivisor");
            this.textBoxDivisor.Name = "textBoxDivisor";
            this.textBoxDivisor.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxDivisor_Validating);
            this.textBoxDivisor.Validated += new System.EventHandler(this.textBoxDivisor_Validated);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label3.Name = "label3";
            // 
            // flowLayoutPanel5
            // 
            resources.ApplyResources(this.flowLayoutPanel5, "flowLayoutPanel5");
            this.flowLayoutPanel5.Controls.Add(this.label4);
            this.flowLayoutPanel5.Controls.Add(this.label5);
            this.flowLayoutPanel5.Controls.Add(this.label6);
            this.flowLayoutPanel5.Controls.Add(this.textBoxSubtract1);
            this.flowLayoutPanel5.Controls.Add(this.label7);
            this.flowLayoutPanel5.Controls.Add(this.textBoxMultiplier);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // textBoxSubtract1
            // 
            resources.ApplyResources(this.textBoxSubtract1, "textBoxSubtract1");
            this.textBoxSubtract1.Name = "textBoxSubtract1";
            this.textBoxSubtract1.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxSubtract1_Validating);
            this.textBoxSubtract1.Validated += new System.EventHandler(this.textBoxSubtract1_Validated);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // textBoxMultiplier
            // 
            resources.ApplyResources(this.textBoxMultiplier, "textBoxMultiplier");
            this.textBoxMultiplier.Name = "textBoxMultiplier";
            this.textBoxMultiplier.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxMultiplier_Validating);
            this.textBoxMultiplier.Validated += new System.EventHandler(this.textBoxMultiplier_Validated);
            // 
            // tableLayoutPanelNewValueText
            // 
            resources.ApplyResources(this.tableLayoutPanelNewValueText, "tableLayoutPanelNewValueText");
            this.tableLayoutPanelNewValueText.Controls.Add(this.flowLayoutPanel3, 0, 1);
            this.tableLayoutPanelNewValueText.Name = "tableLayoutPanelNewValueText";
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Controls.Add(this.label1);
            this.flowLayoutPanel3.Controls.Add(this.label2);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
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
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.CausesValidation = false;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // dialogHeaderPanel
            // 
            resources.ApplyResources(this.dialogHeaderPanel, "dialogHeaderPanel");
            this.dialogHeaderPanel.BackColor = System.Drawing.SystemColors.Window;
            this.dialogHeaderPanel.BackgroundImage = global::Trios.Properties.Resources.Header;
            this.dialogHeaderPanel.Controls.Add(this.pictureHeader);
            this.dialogHeaderPanel.Controls.Add(this.labelHeader);
            this.dialogHeaderPanel.Name = "dialogHeaderPanel";
            // 
            // pictureHeader
            // 
            this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
            this.pictureHeader.Image = global::Trios.Properties.Resources.baselinesub;
            resources.ApplyResources(this.pictureHeader, "pictureHeader");
            this.pictureHeader.Name = "pictureHeader";
            this.pictureHeader.TabStop = false;
            // 
            // labelHeader
            // 
            resources.ApplyResources(this.labelHeader, "labelHeader");
            this.labelHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelHeader.Name = "labelHeader";
            // 
            // calculationErrorLabel
            // 
            resources.ApplyResources(this.calculationErrorLabel, "calculationErrorLabel");
            this.calculationErrorLabel.ForeColor = System.Drawing.Color.Red;
            this.calculationErrorLabel.Name = "calculationErrorLabel";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel2.Controls.Add(this.calculationErrorLabel, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanelFullEquation, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // LinearTransformParametersForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this.dialogHeaderPanel);
            this.Controls.Add(this.flowLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LinearTransformParametersForm";
            this.Load += new System.EventHandler(this.LinearTransformParametersForm_Load);
            this.tableLayoutPanelFullEquation.ResumeLayout(false);
            this.tableLayoutPanelFullEquation.PerformLayout();
            this.tableLayoutPanelSubtractor.ResumeLayout(false);
            this.tableLayoutPanelSubtractor.PerformLayout();
            this.flowLayoutPanel6.ResumeLayout(false);
            this.flowLayoutPanel6.PerformLayout();
            this.tableLayoutPanelMainEquation.ResumeLayout(false);
            this.tableLayoutPanelMainEquation.PerformLayout();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            this.tableLayoutPanelNewValueText.ResumeLayout(false);
            this.tableLayoutPanelNewValueText.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.dialogHeaderPanel.ResumeLayout(false);
            this.dialogHeaderPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxSubtract1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBoxMultiplier;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxDivisor;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel6;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBoxSubtract2;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelFullEquation;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelSubtractor;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMainEquation;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelNewValueText;
        private System.Windows.Forms.Panel dialogHeaderPanel;
        private System.Windows.Forms.PictureBox pictureHeader;
        private System.Windows.Forms.Label labelHeader;
        private System.Windows.Forms.Label calculationErrorLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    }
}
