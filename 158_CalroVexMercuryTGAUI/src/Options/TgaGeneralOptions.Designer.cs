namespace CalroVex.Mercury.TGAUI.Options
{
    partial class TgaGeneralOptions
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TgaGeneralOptions));
            this.chkStopWhenFlowChanged = new System.Windows.Forms.CheckBox();
            this.optionsBorderBox2 = new CalroVex.Utils.OptionsBorderBox();
            this.optionsBorderBox1 = new CalroVex.Utils.OptionsBorderBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.ContSequenceCB = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel12 = new System.Windows.Forms.FlowLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.txtSamplingInterval = new System.Windows.Forms.TextBox();
            this.lbltxtSamplingInterval = new System.Windows.Forms.Label();
            this.chkGasHeater = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.bulbKitCombo = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label5 = new System.Windows.Forms.Label();
            this.txtBalanceFlowRate = new System.Windows.Forms.TextBox();
            this.lbltxtBalanceFlowRate = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.labelGas3 = new System.Windows.Forms.Label();
            this.cmbGas3 = new System.Windows.Forms.ComboBox();
            this.cmbGas4 = new System.Windows.Forms.ComboBox();
            this.labelGas4 = new System.Windows.Forms.Label();
            this.cmbGas2 = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbGas1 = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.errorProvider2 = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProvider3 = new System.Windows.Forms.ErrorProvider(this.components);
            this.borderBoxAccessories = new CalroVex.Utils.OptionsBorderBox();
            this.chkSelfOpeningPans = new System.Windows.Forms.CheckBox();
            this.lblPurgeTime = new System.Windows.Forms.Label();
            this.tbPurgeTime = new System.Windows.Forms.TextBox();
            this.lblMinutes = new System.Windows.Forms.Label();
            this.purgeTimeErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel9 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel10 = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel12.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.purgeTimeErrorProvider)).BeginInit();
            this.flowLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            this.flowLayoutPanel7.SuspendLayout();
            this.flowLayoutPanel8.SuspendLayout();
            this.flowLayoutPanel9.SuspendLayout();
            this.flowLayoutPanel10.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkStopWhenFlowChanged
            // 
            resources.ApplyResources(this.chkStopWhenFlowChanged, "chkStopWhenFlowChanged");
            this.chkStopWhenFlowChanged.Name = "chkStopWhenFlowChanged";
            this.chkStopWhenFlowChanged.UseVisualStyleBackColor = true;
            this.chkStopWhenFlowChanged.CheckedChanged += new System.EventHandler(this.chkStopWhenFlowChanged_CheckedChanged);
            // 
            // optionsBorderBox2
            // 
            resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
            ((System.Windows.Forms.Control)this.optionsBorderBox2).BackColor = System.Drawing.SystemColors.Window;
            ((System.Windows.Forms.Control)this.optionsBorderBox2).Name = "optionsBorderBox2";
            ((System.Windows.Forms.Control)this.optionsBorderBox2).TabStop = false;
            // 
            // optionsBorderBox1
            // 
            resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
            ((System.Windows.Forms.Control)this.optionsBorderBox1).BackColor = System.Drawing.SystemColors.Window;
            ((System.Windows.Forms.Control)this.optionsBorderBox1).Name = "optionsBorderBox1";
            ((System.Windows.Forms.Control)this.optionsBorderBox1).TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.ContSequenceCB, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel12, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.chkGasHeater, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 0, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // ContSequenceCB
            // 
            resources.ApplyResources(this.ContSequenceCB, "ContSequenceCB");
            this.ContSequenceCB.Name = "ContSequenceCB";
            this.ContSequenceCB.UseVisualStyleBackColor = true;
            this.ContSequenceCB.CheckedChanged += new System.EventHandler(this.ContSequencePanErrorOnCheckedChanged);
            // 
            // flowLayoutPanel12
            // 
            resources.ApplyResources(this.flowLayoutPanel12, "flowLayoutPanel12");
            this.flowLayoutPanel12.Controls.Add(this.label4);
            this.flowLayoutPanel12.Controls.Add(this.txtSamplingInterval);
            this.flowLayoutPanel12.Controls.Add(this.lbltxtSamplingInterval);
            this.flowLayoutPanel12.Name = "flowLayoutPanel12";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // txtSamplingInterval
            // 
            resources.ApplyResources(this.txtSamplingInterval, "txtSamplingInterval");
            this.txtSamplingInterval.Name = "txtSamplingInterval";
            this.txtSamplingInterval.TextChanged += new System.EventHandler(this.TxtSamplingIntervalOnTextChanged);
            // 
            // lbltxtSamplingInterval
            // 
            resources.ApplyResources(this.lbltxtSamplingInterval, "lbltxtSamplingInterval");
            this.lbltxtSamplingInterval.Name = "lbltxtSamplingInterval";
            // 
            // chkGasHeater
            // 
            resources.ApplyResources(this.chkGasHeater, "chkGasHeater");
            this.chkGasHeater.Name = "chkGasHeater";
            this.chkGasHeater.UseVisualStyleBackColor = true;
            this.chkGasHeater.CheckedChanged += new System.EventHandler(this.ChkGasHeaterOnCheckedChanged);
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.label1);
            this.flowLayoutPanel2.Controls.Add(this.bulbKitCombo);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // bulbKitCombo
            // 
            this.bulbKitCombo.FormattingEnabled = true;
            resources.ApplyResources(this.bulbKitCombo, "bulbKitCombo");
            this.bulbKitCombo.Name = "bulbKitCombo";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label5);
            this.flowLayoutPanel1.Controls.Add(this.txtBalanceFlowRate);
            this.flowLayoutPanel1.Controls.Add(this.lbltxtBalanceFlowRate);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtBalanceFlowRate
            // 
            resources.ApplyResources(this.txtBalanceFlowRate, "txtBalanceFlowRate");
            this.txtBalanceFlowRate.Name = "txtBalanceFlowRate";
            this.txtBalanceFlowRate.TextChanged += new System.EventHandler(this.TxtBalanceFlowRateOnTextChanged);
            // 
            // lbltxtBalanceFlowRate
            // 
            resources.ApplyResources(this.lbltxtBalanceFlowRate, "lbltxtBalanceFlowRate");
            this.lbltxtBalanceFlowRate.Name = "lbltxtBalanceFlowRate";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this.Parent as System.Windows.Forms.ContainerControl;
            // 
            // labelGas3
            // 
            resources.ApplyResources(this.labelGas3, "labelGas3");
            this.labelGas3.Name = "labelGas3";
            // 
            // cmbGas3
            // 
            this.cmbGas3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGas3.FormattingEnabled = true;
            resources.ApplyResources(this.cmbGas3, "cmbGas3");
            this.cmbGas3.Name = "cmbGas3";
            this.cmbGas3.SelectedIndexChanged += new System.EventHandler(this.cmbGas3_SelectedIndexChanged);
            // 
            // cmbGas4
            // 
            this.cmbGas4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGas4.FormattingEnabled = true;
            resources.ApplyResources(this.cmbGas4, "cmbGas4");
            this.cmbGas4.Name = "cmbGas4";
            this.cmbGas4.SelectedIndexChanged += new System.EventHandler(this.cmbGas4_SelectedIndexChanged);
            // 
            // labelGas4
            // 
            resources.ApplyResources(this.labelGas4, "labelGas4");
            this.labelGas4.Name = "labelGas4";
            // 
            // cmbGas2
            // 
            this.cmbGas2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGas2.FormattingEnabled = true;
            resources.ApplyResources(this.cmbGas2, "cmbGas2");
            this.cmbGas2.Name = "cmbGas2";
            this.cmbGas2.SelectedIndexChanged += new System.EventHandler(this.cmbGas2_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cmbGas1
            // 
            this.cmbGas1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGas1.FormattingEnabled = true;
            resources.ApplyResources(this.cmbGas1, "cmbGas1");
            this.cmbGas1.Name = "cmbGas1";
            this.cmbGas1.SelectedIndexChanged += new System.EventHandler(this.cmbGas1_SelectedIndexChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // errorProvider2
            // 
            this.errorProvider2.ContainerControl = this.Parent as System.Windows.Forms.ContainerControl;
            // 
            // errorProvider3
            // 
            this.errorProvider3.ContainerControl = this.Parent as System.Windows.Forms.ContainerControl;
            // 
            // borderBoxAccessories
            // 
            resources.ApplyResources(this.borderBoxAccessories, "borderBoxAccessories");
            ((System.Windows.Forms.Control)this.borderBoxAccessories).BackColor = System.Drawing.SystemColors.Window;
            ((System.Windows.Forms.Control)this.borderBoxAccessories).Name = "borderBoxAccessories";
            ((System.Windows.Forms.Control)this.borderBoxAccessories).TabStop = false;
            // 
            // chkSelfOpeningPans
            // 
            resources.ApplyResources(this.chkSelfOpeningPans, "chkSelfOpeningPans");
            this.chkSelfOpeningPans.Name = "chkSelfOpeningPans";
            this.chkSelfOpeningPans.UseVisualStyleBackColor = true;
            this.chkSelfOpeningPans.CheckedChanged += new System.EventHandler(this.chkSelfOpeningPans_CheckedChanged);
            // 
            // lblPurgeTime
            // 
            resources.ApplyResources(this.lblPurgeTime, "lblPurgeTime");
            this.lblPurgeTime.Name = "lblPurgeTime";
            // 
            // tbPurgeTime
            // 
            resources.ApplyResources(this.tbPurgeTime, "tbPurgeTime");
            this.tbPurgeTime.Name = "tbPurgeTime";
            this.tbPurgeTime.TextChanged += new System.EventHandler(this.tbPurgeTime_TextChanged);
            // 
            // lblMinutes
            // 
            resources.ApplyResources(this.lblMinutes, "lblMinutes");
            this.lblMinutes.Name = "lblMinutes";
            // 
            // purgeTimeErrorProvider
            // 
            this.purgeTimeErrorProvider.ContainerControl = this.Parent as System.Windows.Forms.ContainerControl;
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Controls.Add(this.label6);
            this.flowLayoutPanel3.Controls.Add(this.cmbGas1);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // flowLayoutPanel4
            // 
            resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
            this.flowLayoutPanel4.Controls.Add(this.label2);
            this.flowLayoutPanel4.Controls.Add(this.cmbGas2);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            // 
            // flowLayoutPanel5
            // 
            resources.ApplyResources(this.flowLayoutPanel5, "flowLayoutPanel5");
            this.flowLayoutPanel5.Controls.Add(this.labelGas3);
            this.flowLayoutPanel5.Controls.Add(this.cmbGas3);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            // 
            // flowLayoutPanel6
            // 
            resources.ApplyResources(this.flowLayoutPanel6, "flowLayoutPanel6");
            this.flowLayoutPanel6.Controls.Add(this.labelGas4);
            this.flowLayoutPanel6.Controls.Add(this.cmbGas4);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            // 
            // flowLayoutPanel7
            // 
            resources.ApplyResources(this.flowLayoutPanel7, "flowLayoutPanel7");
            this.flowLayoutPanel7.Controls.Add(this.chkStopWhenFlowChanged);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            // 
            // flowLayoutPanel8
            // 
            resources.ApplyResources(this.flowLayoutPanel8, "flowLayoutPanel8");
            this.flowLayoutPanel8.Controls.Add(this.lblPurgeTime);
            this.flowLayoutPanel8.Controls.Add(this.tbPurgeTime);
            this.flowLayoutPanel8.Controls.Add(this.lblMinutes);
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            // 
            // flowLayoutPanel9
            // 
            resources.ApplyResources(this.flowLayoutPanel9, "flowLayoutPanel9");
            this.flowLayoutPanel9.Controls.Add(this.flowLayoutPanel1);
            this.flowLayoutPanel9.Controls.Add(this.flowLayoutPanel7);
            this.flowLayoutPanel9.Controls.Add(this.flowLayoutPanel3);
            this.flowLayoutPanel9.Controls.Add(this.flowLayoutPanel4);
            this.flowLayoutPanel9.Controls.Add(this.flowLayoutPanel5);
            this.flowLayoutPanel9.Controls.Add(this.flowLayoutPanel6);
            this.flowLayoutPanel9.Name = "flowLayoutPanel9";
            // 
            // flowLayoutPanel10
            // 
            resources.ApplyResources(this.flowLayoutPanel10, "flowLayoutPanel10");
            this.flowLayoutPanel10.Controls.Add(this.chkSelfOpeningPans);
            this.flowLayoutPanel10.Controls.Add(this.flowLayoutPanel8);
            this.flowLayoutPanel10.Name = "flowLayoutPanel10";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.optionsBorderBox1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel1, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.optionsBorderBox2, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel9, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.borderBoxAccessories, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel10, 0, 5);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // TgaGeneralOptions
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "TgaGeneralOptions";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel12.ResumeLayout(false);
            this.flowLayoutPanel12.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.purgeTimeErrorProvider)).EndInit();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            this.flowLayoutPanel6.ResumeLayout(false);
            this.flowLayoutPanel6.PerformLayout();
            this.flowLayoutPanel7.ResumeLayout(false);
            this.flowLayoutPanel7.PerformLayout();
            this.flowLayoutPanel8.ResumeLayout(false);
            this.flowLayoutPanel8.PerformLayout();
            this.flowLayoutPanel9.ResumeLayout(false);
            this.flowLayoutPanel9.PerformLayout();
            this.flowLayoutPanel10.ResumeLayout(false);
            this.flowLayoutPanel10.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private CalroVex.Utils.OptionsBorderBox optionsBorderBox1;
        private System.Windows.Forms.CheckBox chkStopWhenFlowChanged;
        private CalroVex.Utils.OptionsBorderBox optionsBorderBox2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox txtSamplingInterval;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox chkGasHeater;
        private System.Windows.Forms.Label lbltxtSamplingInterval;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtBalanceFlowRate;
        private System.Windows.Forms.Label lbltxtBalanceFlowRate;
        private System.Windows.Forms.Label labelGas3;
        private System.Windows.Forms.ComboBox cmbGas3;
        private System.Windows.Forms.ComboBox cmbGas4;
        private System.Windows.Forms.Label labelGas4;
        private System.Windows.Forms.ComboBox cmbGas2;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbGas1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ErrorProvider errorProvider2;
        private System.Windows.Forms.ErrorProvider errorProvider3;
        private System.Windows.Forms.CheckBox ContSequenceCB;
        private CalroVex.Utils.OptionsBorderBox borderBoxAccessories;
        private System.Windows.Forms.Label lblPurgeTime;
        private System.Windows.Forms.CheckBox chkSelfOpeningPans;
        private System.Windows.Forms.TextBox tbPurgeTime;
        private System.Windows.Forms.Label lblMinutes;
        private System.Windows.Forms.ErrorProvider purgeTimeErrorProvider;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox bulbKitCombo;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel6;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel7;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel8;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel10;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel9;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel12;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    }
}
