namespace CalroVex.Mercury.TmaUI.Options
{
    partial class TMAGeneralOptionsv2
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                ((System.ComponentModel.INotifyPropertyChanged)_tmaInstrument.Cortex).PropertyChanged -= CortexOnPropertyChanged;

                coolerCombo.SelectedValueChanged -= coolerComboOnSelectedValueChanged;

                chkStopWhenFlowChanged.CheckStateChanged -= ChkStopWhenFlowChangedOnCheckStateChanged;

                cmbGas2.SelectedIndexChanged -= CmbGas2OnSelectedIndexChanged;

                pressureGasCombo.SelectedIndexChanged -= pressureGasCombo_SelectedIndexChanged;
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(TMAGeneralOptionsv2));
            this.btnApply = new global::System.Windows.Forms.Button();
            this.optionsBorderBox2 = new global::CalroVex.Utils.OptionsBorderBox();
            this.optionsBorderBox6 = new global::CalroVex.Utils.OptionsBorderBox();
            this.optionsBorderBox1 = new global::CalroVex.Utils.OptionsBorderBox();
            this.tableLayoutPanel1 = new global::System.Windows.Forms.TableLayoutPanel();
            this.offsetCombo = new System.Windows.Forms.ComboBox();
            this.label1 = new global::System.Windows.Forms.Label();
            this.poissonsLabel = new global::System.Windows.Forms.Label();
            this.poissonsUnitLabel = new global::System.Windows.Forms.Label();
            this.label4 = new global::System.Windows.Forms.Label();
            this.txtSamplingInterval = new global::System.Windows.Forms.TextBox();
            this.poissonsTB = new global::System.Windows.Forms.TextBox();
            this.lbltxtSamplingInterval = new global::System.Windows.Forms.Label();
            this.pressureGasLabel = new global::System.Windows.Forms.Label();
            this.cmbGas2 = new global::System.Windows.Forms.ComboBox();
            this.tableLayoutPanel2 = new global::System.Windows.Forms.TableLayoutPanel();
            this.label2 = new global::System.Windows.Forms.Label();
            this.chkStopWhenFlowChanged = new global::System.Windows.Forms.CheckBox();
            this.pressureGasCombo = new global::System.Windows.Forms.ComboBox();
            this.coolerCombo = new global::System.Windows.Forms.ComboBox();
            this.coolerLabel = new global::System.Windows.Forms.Label();
            this.errorProvider1 = new global::System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanel3 = new global::System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel4 = new global::System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            // 
            // optionsBorderBox2
            // 
            resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
            this.optionsBorderBox2.BackColor = global::System.Drawing.SystemColors.Window;
            this.optionsBorderBox2.Name = "optionsBorderBox2";
            this.optionsBorderBox2.TabStop = false;
            // 
            // optionsBorderBox6
            // 
            resources.ApplyResources(this.optionsBorderBox6, "optionsBorderBox6");
            this.optionsBorderBox6.BackColor = global::System.Drawing.SystemColors.Window;
            this.optionsBorderBox6.Name = "optionsBorderBox6";
            this.optionsBorderBox6.TabStop = false;
            // 
            // optionsBorderBox1
            // 
            resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
            this.optionsBorderBox1.BackColor = global::System.Drawing.SystemColors.Window;
            this.optionsBorderBox1.Name = "optionsBorderBox1";
            this.optionsBorderBox1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.offsetCombo, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.label1, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.poissonsLabel, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.poissonsUnitLabel, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.label4, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtSamplingInterval, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.poissonsTB, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.lbltxtSamplingInterval, 4, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // offsetCombo
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.offsetCombo, 3);
            this.offsetCombo.FormattingEnabled = true;
            resources.ApplyResources(this.offsetCombo, "offsetCombo");
            this.offsetCombo.Name = "offsetCombo";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // poissonsLabel
            // 
            resources.ApplyResources(this.poissonsLabel, "poissonsLabel");
            this.poissonsLabel.Name = "poissonsLabel";
            // 
            // poissonsUnitLabel
            // 
            resources.ApplyResources(this.poissonsUnitLabel, "poissonsUnitLabel");
            this.poissonsUnitLabel.Name = "poissonsUnitLabel";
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
            // 
            // poissonsTB
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.poissonsTB, 2);
            resources.ApplyResources(this.poissonsTB, "poissonsTB");
            this.poissonsTB.Name = "poissonsTB";
            this.poissonsTB.TextChanged += new global::System.EventHandler(this.poissonsTB_TextChanged);
            // 
            // lbltxtSamplingInterval
            // 
            resources.ApplyResources(this.lbltxtSamplingInterval, "lbltxtSamplingInterval");
            this.lbltxtSamplingInterval.Name = "lbltxtSamplingInterval";
            // 
            // pressureGasLabel
            // 
            resources.ApplyResources(this.pressureGasLabel, "pressureGasLabel");
            this.pressureGasLabel.Name = "pressureGasLabel";
            // 
            // cmbGas2
            // 
            this.cmbGas2.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGas2.FormattingEnabled = true;
            resources.ApplyResources(this.cmbGas2, "cmbGas2");
            this.cmbGas2.Name = "cmbGas2";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.pressureGasLabel, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.label2, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.chkStopWhenFlowChanged, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.pressureGasCombo, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.cmbGas2, 1, 2);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // chkStopWhenFlowChanged
            // 
            resources.ApplyResources(this.chkStopWhenFlowChanged, "chkStopWhenFlowChanged");
            this.chkStopWhenFlowChanged.Name = "chkStopWhenFlowChanged";
            this.chkStopWhenFlowChanged.UseVisualStyleBackColor = true;
            // 
            // pressureGasCombo
            // 
            this.pressureGasCombo.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pressureGasCombo.FormattingEnabled = true;
            resources.ApplyResources(this.pressureGasCombo, "pressureGasCombo");
            this.pressureGasCombo.Name = "pressureGasCombo";
            // 
            // coolerCombo
            // 
            resources.ApplyResources(this.coolerCombo, "coolerCombo");
            this.coolerCombo.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.coolerCombo.FormattingEnabled = true;
            this.coolerCombo.Name = "coolerCombo";
            // 
            // coolerLabel
            // 
            resources.ApplyResources(this.coolerLabel, "coolerLabel");
            this.coolerLabel.Name = "coolerLabel";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.Controls.Add(this.optionsBorderBox1, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.optionsBorderBox2, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel2, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this.optionsBorderBox6, 0, 4);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel4, 0, 5);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel1, 0, 1);
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.Controls.Add(this.coolerLabel, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.coolerCombo, 1, 1);
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // TMAGeneralOptionsv2
            // 
            this.BackColor = global::System.Drawing.SystemColors.Window;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel3);
            this.Controls.Add(this.btnApply);
            this.Name = "TMAGeneralOptionsv2";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button btnApply;
        private global::CalroVex.Utils.OptionsBorderBox optionsBorderBox2;
        private global::System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private global::CalroVex.Utils.OptionsBorderBox optionsBorderBox6;
        private global::System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private global::CalroVex.Utils.OptionsBorderBox optionsBorderBox1;
        private global::System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private global::System.Windows.Forms.Label label2;
        private global::System.Windows.Forms.Label poissonsLabel;
        private global::System.Windows.Forms.Label poissonsUnitLabel;
        private global::System.Windows.Forms.CheckBox chkStopWhenFlowChanged;
        private global::System.Windows.Forms.ComboBox cmbGas2;
        private global::System.Windows.Forms.ErrorProvider errorProvider1;
        private global::System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private global::System.Windows.Forms.Label pressureGasLabel;
        private global::System.Windows.Forms.ComboBox pressureGasCombo;
        private global::System.Windows.Forms.TextBox poissonsTB;
        private global::System.Windows.Forms.Label coolerLabel;
        private global::System.Windows.Forms.ComboBox coolerCombo;
        private global::System.Windows.Forms.Label label4;
        private global::System.Windows.Forms.TextBox txtSamplingInterval;
        private global::System.Windows.Forms.Label lbltxtSamplingInterval;
        private global::System.Windows.Forms.ComboBox offsetCombo;
        private global::System.Windows.Forms.Label label1;
    }
}
