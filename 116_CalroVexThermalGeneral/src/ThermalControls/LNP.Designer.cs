namespace CalroVex.ThermalGeneral.ThermalControls
{
    partial class LNP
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LNP));
            this.txtGDMSerialNo = new System.Windows.Forms.TextBox();
            this.btnApplyLNPSerialNo = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.LNPProgressBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.label12 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.setEmptyButton = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.ventOpenRadioButton = new System.Windows.Forms.RadioButton();
            this.setFullButton = new System.Windows.Forms.Button();
            this.labelGasLevel = new System.Windows.Forms.Label();
            this.buttonFillToNeck = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtGDMSerialNo
            // 
            this.txtGDMSerialNo.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.txtGDMSerialNo, "txtGDMSerialNo");
            this.txtGDMSerialNo.Name = "txtGDMSerialNo";
            this.txtGDMSerialNo.TabStop = false;
            // 
            // btnApplyLNPSerialNo
            // 
            resources.ApplyResources(this.btnApplyLNPSerialNo, "btnApplyLNPSerialNo");
            this.btnApplyLNPSerialNo.Name = "btnApplyLNPSerialNo";
            this.btnApplyLNPSerialNo.UseVisualStyleBackColor = true;
            this.btnApplyLNPSerialNo.Click += new System.EventHandler(this.BtnApplyLnpSerialNoClick);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // LNPProgressBar
            // 
            resources.ApplyResources(this.LNPProgressBar, "LNPProgressBar");
            this.LNPProgressBar.Name = "LNPProgressBar";
            this.LNPProgressBar.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.LNPProgressBar.TextVisible = false;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // setEmptyButton
            // 
            resources.ApplyResources(this.setEmptyButton, "setEmptyButton");
            this.setEmptyButton.Name = "setEmptyButton";
            this.setEmptyButton.UseVisualStyleBackColor = true;
            this.setEmptyButton.Click += new System.EventHandler(this.OnStatusChange);
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.DoLevelSensorCalibration);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButton2);
            this.groupBox1.Controls.Add(this.ventOpenRadioButton);
            this.groupBox1.Controls.Add(this.setFullButton);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // radioButton2
            // 
            resources.ApplyResources(this.radioButton2, "radioButton2");
            this.radioButton2.Checked = true;
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.TabStop = true;
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // ventOpenRadioButton
            // 
            resources.ApplyResources(this.ventOpenRadioButton, "ventOpenRadioButton");
            this.ventOpenRadioButton.Name = "ventOpenRadioButton";
            this.ventOpenRadioButton.UseVisualStyleBackColor = true;
            // 
            // setFullButton
            // 
            resources.ApplyResources(this.setFullButton, "setFullButton");
            this.setFullButton.Name = "setFullButton";
            this.setFullButton.UseVisualStyleBackColor = true;
            this.setFullButton.Click += new System.EventHandler(this.OnStatusChange);
            // 
            // labelGasLevel
            // 
            resources.ApplyResources(this.labelGasLevel, "labelGasLevel");
            this.labelGasLevel.Name = "labelGasLevel";
            // 
            // buttonFillToNeck
            // 
            resources.ApplyResources(this.buttonFillToNeck, "buttonFillToNeck");
            this.buttonFillToNeck.Name = "buttonFillToNeck";
            this.buttonFillToNeck.UseVisualStyleBackColor = true;
            this.buttonFillToNeck.Click += new System.EventHandler(this.buttonFillToNeck_Click);
            // 
            // LNP
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.buttonFillToNeck);
            this.Controls.Add(this.labelGasLevel);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.setEmptyButton);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.LNPProgressBar);
            this.Controls.Add(this.txtGDMSerialNo);
            this.Controls.Add(this.btnApplyLNPSerialNo);
            this.Controls.Add(this.label10);
            this.Name = "LNP";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtGDMSerialNo;
        private System.Windows.Forms.Button btnApplyLNPSerialNo;
        private System.Windows.Forms.Label label10;
        private Infragistics.Win.UltraWinProgressBar.UltraProgressBar LNPProgressBar;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button setEmptyButton;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton ventOpenRadioButton;
        private System.Windows.Forms.Button setFullButton;
        private System.Windows.Forms.Label labelGasLevel;
        private System.Windows.Forms.Button buttonFillToNeck;
    }
}
