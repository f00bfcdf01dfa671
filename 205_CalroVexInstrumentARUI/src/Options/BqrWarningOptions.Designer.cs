namespace CalroVex.InstrumentARUI.Options
{
    partial class BqrWarningOptions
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BqrWarningOptions));
            this.optionsPanel = new ArOptionsPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.cleaningTempWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.initialTempWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.optionsPanel.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // optionsPanel
            // 
            resources.ApplyResources(this.optionsPanel, "optionsPanel");
            this.optionsPanel.Controls.Add(this.tableLayoutPanel3);
            this.optionsPanel.Name = "optionsPanel";
            this.optionsPanel.PanelName = null;
            this.optionsPanel.ParentPanel = null;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.cleaningTempWarningCheckBox, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.initialTempWarningCheckBox, 0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // cleaningTempWarningCheckBox
            // 
            resources.ApplyResources(this.cleaningTempWarningCheckBox, "cleaningTempWarningCheckBox");
            this.cleaningTempWarningCheckBox.Name = "cleaningTempWarningCheckBox";
            this.cleaningTempWarningCheckBox.UseVisualStyleBackColor = true;
            // 
            // initialTempWarningCheckBox
            // 
            resources.ApplyResources(this.initialTempWarningCheckBox, "initialTempWarningCheckBox");
            this.initialTempWarningCheckBox.Name = "initialTempWarningCheckBox";
            this.initialTempWarningCheckBox.UseVisualStyleBackColor = true;
            // 
            // BqrWarningOptions
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.optionsPanel);
            this.Name = "BqrWarningOptions";
            this.optionsPanel.ResumeLayout(false);
            this.optionsPanel.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private ArOptionsPanel optionsPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.CheckBox cleaningTempWarningCheckBox;
        private System.Windows.Forms.CheckBox initialTempWarningCheckBox;
    }
}
