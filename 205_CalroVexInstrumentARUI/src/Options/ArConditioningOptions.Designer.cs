using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.InstrumentARUI.Options
{
    partial class ArConditioningOptions : ArOptionsBase
    {
        #region Fields, Properties and Constants
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Protected Methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArConditioningOptions));
            this.optionsPanel = new CalroVex.InstrumentARUI.Options.ArOptionsPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.otherPanel = new System.Windows.Forms.Panel();
            this.groupBoxPreshear = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ARZeroSpeedAfterPreshear_E = new System.Windows.Forms.ComboBox();
            this.Link_ARVelocityWaitTolerance_U = new System.Windows.Forms.Label();
            this.Link_ARVelocityWaitTolerance_E = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.Link_ARZeroNormalForceBeforeRun_E = new System.Windows.Forms.CheckBox();
            this.otherBorderBox = new CalroVex.Utils.OptionsBorderBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.optionsPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.otherPanel.SuspendLayout();
            this.groupBoxPreshear.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // optionsPanel
            // 
            resources.ApplyResources(this.optionsPanel, "optionsPanel");
            this.optionsPanel.Controls.Add(this.panel1);
            this.optionsPanel.Name = "optionsPanel";
            this.optionsPanel.PanelName = null;
            this.optionsPanel.ParentPanel = null;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.otherPanel);
            this.panel1.Controls.Add(this.otherBorderBox);
            this.panel1.Name = "panel1";
            // 
            // otherPanel
            // 
            resources.ApplyResources(this.otherPanel, "otherPanel");
            this.otherPanel.Controls.Add(this.groupBoxPreshear);
            this.otherPanel.Controls.Add(this.Link_ARZeroNormalForceBeforeRun_E);
            this.otherPanel.Name = "otherPanel";
            // 
            // groupBoxPreshear
            // 
            resources.ApplyResources(this.groupBoxPreshear, "groupBoxPreshear");
            this.groupBoxPreshear.Controls.Add(this.tableLayoutPanel1);
            this.groupBoxPreshear.Name = "groupBoxPreshear";
            this.groupBoxPreshear.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.Link_ARVelocityWaitTolerance_U, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.Link_ARVelocityWaitTolerance_E, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label6, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.Link_ARZeroSpeedAfterPreshear_E, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // Link_ARZeroSpeedAfterPreshear_E
            // 
            resources.ApplyResources(this.Link_ARZeroSpeedAfterPreshear_E, "Link_ARZeroSpeedAfterPreshear_E");
            this.tableLayoutPanel1.SetColumnSpan(this.Link_ARZeroSpeedAfterPreshear_E, 2);
            this.Link_ARZeroSpeedAfterPreshear_E.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_ARZeroSpeedAfterPreshear_E.FormattingEnabled = true;
            this.Link_ARZeroSpeedAfterPreshear_E.Name = "Link_ARZeroSpeedAfterPreshear_E";
            // 
            // Link_ARVelocityWaitTolerance_U
            // 
            resources.ApplyResources(this.Link_ARVelocityWaitTolerance_U, "Link_ARVelocityWaitTolerance_U");
            this.Link_ARVelocityWaitTolerance_U.Name = "Link_ARVelocityWaitTolerance_U";
            // 
            // Link_ARVelocityWaitTolerance_E
            // 
            resources.ApplyResources(this.Link_ARVelocityWaitTolerance_E, "Link_ARVelocityWaitTolerance_E");
            this.Link_ARVelocityWaitTolerance_E.Name = "Link_ARVelocityWaitTolerance_E";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // Link_ARZeroNormalForceBeforeRun_E
            // 
            resources.ApplyResources(this.Link_ARZeroNormalForceBeforeRun_E, "Link_ARZeroNormalForceBeforeRun_E");
            this.Link_ARZeroNormalForceBeforeRun_E.Name = "Link_ARZeroNormalForceBeforeRun_E";
            this.Link_ARZeroNormalForceBeforeRun_E.UseVisualStyleBackColor = true;
            // 
            // otherBorderBox
            // 
            resources.ApplyResources(this.otherBorderBox, "otherBorderBox");
            this.otherBorderBox.BackColor = System.Drawing.SystemColors.MenuBar;
            this.otherBorderBox.Name = "otherBorderBox";
            this.otherBorderBox.TabStop = false;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // ArConditioningOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.optionsPanel);
            this.Name = PanelName;
            this.optionsPanel.ResumeLayout(false);
            this.optionsPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.otherPanel.ResumeLayout(false);
            this.otherPanel.PerformLayout();
            this.groupBoxPreshear.ResumeLayout(false);
            this.groupBoxPreshear.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #region Control Variables

        private CalroVex.InstrumentARUI.Options.ArOptionsPanel optionsPanel;
        private ErrorProvider errorProvider;
        private Panel panel1;
        private Panel otherPanel;
        private CheckBox Link_ARZeroNormalForceBeforeRun_E;
        private ComboBox Link_ARZeroSpeedAfterPreshear_E;
        private Label label6;
        private Label label4;
        private Label Link_ARVelocityWaitTolerance_U;
        private TextBox Link_ARVelocityWaitTolerance_E;
        private CalroVex.Utils.OptionsBorderBox otherBorderBox;
        private System.Windows.Forms.GroupBox groupBoxPreshear;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        #endregion

    }



}
