namespace CalroVex.InstrumentARUI.Options
{
    partial class ARHiokiLcrMeterOptions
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
            if (disposing && components != null)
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ARHiokiLcrMeterOptions));
            optionsPanel = new ArOptionsPanel();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            _comboBoxLcrBaudRate = new System.Windows.Forms.ComboBox();
            _comboBoxLcrPort = new System.Windows.Forms.ComboBox();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            optionsBorderBox2 = new CalroVex.Utils.OptionsBorderBox();
            _buttonDisconnectHiokiLcr = new System.Windows.Forms.Button();
            _buttonConnectHiokiLcr = new System.Windows.Forms.Button();
            errorProvider = new System.Windows.Forms.ErrorProvider(components);
            optionsPanel.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
            SuspendLayout();
            // 
            // optionsPanel
            // 
            resources.ApplyResources(optionsPanel, "optionsPanel");
            optionsPanel.Controls.Add(tableLayoutPanel2);
            optionsPanel.Controls.Add(optionsBorderBox2);
            optionsPanel.Controls.Add(_buttonDisconnectHiokiLcr);
            optionsPanel.Controls.Add(_buttonConnectHiokiLcr);
            optionsPanel.Name = "optionsPanel";
            optionsPanel.PanelName = null;
            optionsPanel.ParentPanel = null;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.Controls.Add(_comboBoxLcrBaudRate, 1, 1);
            tableLayoutPanel2.Controls.Add(_comboBoxLcrPort, 1, 0);
            tableLayoutPanel2.Controls.Add(label3, 0, 1);
            tableLayoutPanel2.Controls.Add(label2, 0, 0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // _comboBoxLcrBaudRate
            // 
            _comboBoxLcrBaudRate.FormattingEnabled = true;
            resources.ApplyResources(_comboBoxLcrBaudRate, "_comboBoxLcrBaudRate");
            _comboBoxLcrBaudRate.Name = "_comboBoxLcrBaudRate";
            // 
            // _comboBoxLcrPort
            // 
            _comboBoxLcrPort.FormattingEnabled = true;
            resources.ApplyResources(_comboBoxLcrPort, "_comboBoxLcrPort");
            _comboBoxLcrPort.Name = "_comboBoxLcrPort";
            _comboBoxLcrPort.SelectedIndexChanged += comboBoxLcrPort_SelectedIndexChanged;
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // optionsBorderBox2
            // 
            resources.ApplyResources(optionsBorderBox2, "optionsBorderBox2");
            optionsBorderBox2.BackColor = System.Drawing.SystemColors.MenuBar;
            optionsBorderBox2.Name = "optionsBorderBox2";
            optionsBorderBox2.TabStop = false;
            // 
            // _buttonDisconnectHiokiLcr
            // 
            resources.ApplyResources(_buttonDisconnectHiokiLcr, "_buttonDisconnectHiokiLcr");
            _buttonDisconnectHiokiLcr.Name = "_buttonDisconnectHiokiLcr";
            _buttonDisconnectHiokiLcr.UseVisualStyleBackColor = true;
            _buttonDisconnectHiokiLcr.MouseClick += buttonDisconnectHiokiLcr_MouseClick;
            // 
            // _buttonConnectHiokiLcr
            // 
            resources.ApplyResources(_buttonConnectHiokiLcr, "_buttonConnectHiokiLcr");
            _buttonConnectHiokiLcr.Name = "_buttonConnectHiokiLcr";
            _buttonConnectHiokiLcr.UseVisualStyleBackColor = true;
            _buttonConnectHiokiLcr.MouseClick += buttonConnectHiokiLcr_MouseClick;
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // ARHiokiLcrMeterOptions
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(optionsPanel);
            Name = PanelName;
            optionsPanel.ResumeLayout(false);
            optionsPanel.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

        private ArOptionsPanel optionsPanel;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Button _buttonDisconnectHiokiLcr;
        private System.Windows.Forms.Button _buttonConnectHiokiLcr;
        private CalroVex.Utils.OptionsBorderBox optionsBorderBox2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.ComboBox _comboBoxLcrBaudRate;
        private System.Windows.Forms.ComboBox _comboBoxLcrPort;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
    }
}
