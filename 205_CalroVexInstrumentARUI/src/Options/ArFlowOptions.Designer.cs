using System.Drawing;
using System.Windows.Forms;


namespace CalroVex.InstrumentARUI.Options
{
    partial class ArFlowOptions : ArOptionsBase
    {
        #region Fields, Properties and Constants
        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;




        #endregion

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArFlowOptions));
            this.optionsPanel = new CalroVex.InstrumentARUI.Options.ArOptionsPanel();
            this.mainLayoutPanel = new System.Windows.Forms.Panel();
            this.flowOptionsBorderBox = new CalroVex.Utils.OptionsBorderBox();
            this.flowOptionsPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.Link_ArFlowMinimumVelocity_U = new System.Windows.Forms.Label();
            this.Link_ArFlowMinimumVelocity_E = new System.Windows.Forms.TextBox();
            this.Link_ArFlowCollectAllPoints_E = new System.Windows.Forms.CheckBox();
            this.Link_ArFlowCollectNegativeShearRateData_E = new System.Windows.Forms.CheckBox();
            this.Link_ArFlowInertiaCorrection_E = new System.Windows.Forms.CheckBox();
            this.Link_ArFlowZeroStrainAtStartOfStep_E = new System.Windows.Forms.CheckBox();
            this.limitsBorderBox = new CalroVex.Utils.OptionsBorderBox();
            this.limitsPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.Link_ARFlowVelocityTolerance_U = new System.Windows.Forms.Label();
            this.Link_ARFlowVelocityTolerance_E = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ARFlowVelocityLimit_U = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.Link_ARFlowTorqueLimit_U = new System.Windows.Forms.Label();
            this.Link_ARFlowVelocityLimit_E = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.Link_ARFlowTorqueLimit_E = new System.Windows.Forms.TextBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.optionsPanel.SuspendLayout();
            this.mainLayoutPanel.SuspendLayout();
            this.flowOptionsPanel.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.limitsPanel.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // optionsPanel
            // 
            resources.ApplyResources(this.optionsPanel, "optionsPanel");
            this.optionsPanel.Controls.Add(this.mainLayoutPanel);
            this.optionsPanel.Name = "optionsPanel";
            this.optionsPanel.PanelName = null;
            this.optionsPanel.ParentPanel = null;
            // 
            // mainLayoutPanel
            // 
            resources.ApplyResources(this.mainLayoutPanel, "mainLayoutPanel");
            this.mainLayoutPanel.Controls.Add(this.flowOptionsBorderBox);
            this.mainLayoutPanel.Controls.Add(this.flowOptionsPanel);
            this.mainLayoutPanel.Controls.Add(this.limitsBorderBox);
            this.mainLayoutPanel.Controls.Add(this.limitsPanel);
            this.mainLayoutPanel.Name = "mainLayoutPanel";
            // 
            // flowOptionsBorderBox
            // 
            resources.ApplyResources(this.flowOptionsBorderBox, "flowOptionsBorderBox");
            this.flowOptionsBorderBox.BackColor = System.Drawing.SystemColors.MenuBar;
            this.flowOptionsBorderBox.Name = "flowOptionsBorderBox";
            this.flowOptionsBorderBox.TabStop = false;
            // 
            // flowOptionsPanel
            // 
            resources.ApplyResources(this.flowOptionsPanel, "flowOptionsPanel");
            this.flowOptionsPanel.Controls.Add(this.tableLayoutPanel3);
            this.flowOptionsPanel.Controls.Add(this.Link_ArFlowCollectAllPoints_E);
            this.flowOptionsPanel.Controls.Add(this.Link_ArFlowCollectNegativeShearRateData_E);
            this.flowOptionsPanel.Controls.Add(this.Link_ArFlowInertiaCorrection_E);
            this.flowOptionsPanel.Controls.Add(this.Link_ArFlowZeroStrainAtStartOfStep_E);
            this.flowOptionsPanel.Name = "flowOptionsPanel";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.Link_ArFlowMinimumVelocity_U, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.Link_ArFlowMinimumVelocity_E, 1, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Link_ArFlowMinimumVelocity_U
            // 
            resources.ApplyResources(this.Link_ArFlowMinimumVelocity_U, "Link_ArFlowMinimumVelocity_U");
            this.Link_ArFlowMinimumVelocity_U.Name = "Link_ArFlowMinimumVelocity_U";
            this.Link_ArFlowMinimumVelocity_U.Tag = "";
            // 
            // Link_ArFlowMinimumVelocity_E
            // 
            resources.ApplyResources(this.Link_ArFlowMinimumVelocity_E, "Link_ArFlowMinimumVelocity_E");
            this.Link_ArFlowMinimumVelocity_E.Name = "Link_ArFlowMinimumVelocity_E";
            this.Link_ArFlowMinimumVelocity_E.Tag = "";
            // 
            // Link_ArFlowCollectAllPoints_E
            // 
            resources.ApplyResources(this.Link_ArFlowCollectAllPoints_E, "Link_ArFlowCollectAllPoints_E");
            this.Link_ArFlowCollectAllPoints_E.Name = "Link_ArFlowCollectAllPoints_E";
            this.Link_ArFlowCollectAllPoints_E.Tag = "";
            this.Link_ArFlowCollectAllPoints_E.UseVisualStyleBackColor = true;
            // 
            // Link_ArFlowCollectNegativeShearRateData_E
            // 
            resources.ApplyResources(this.Link_ArFlowCollectNegativeShearRateData_E, "Link_ArFlowCollectNegativeShearRateData_E");
            this.Link_ArFlowCollectNegativeShearRateData_E.Name = "Link_ArFlowCollectNegativeShearRateData_E";
            this.Link_ArFlowCollectNegativeShearRateData_E.Tag = "";
            this.Link_ArFlowCollectNegativeShearRateData_E.UseVisualStyleBackColor = true;
            // 
            // Link_ArFlowInertiaCorrection_E
            // 
            resources.ApplyResources(this.Link_ArFlowInertiaCorrection_E, "Link_ArFlowInertiaCorrection_E");
            this.Link_ArFlowInertiaCorrection_E.Name = "Link_ArFlowInertiaCorrection_E";
            this.Link_ArFlowInertiaCorrection_E.Tag = "";
            this.Link_ArFlowInertiaCorrection_E.UseVisualStyleBackColor = true;
            // 
            // Link_ArFlowZeroStrainAtStartOfStep_E
            // 
            resources.ApplyResources(this.Link_ArFlowZeroStrainAtStartOfStep_E, "Link_ArFlowZeroStrainAtStartOfStep_E");
            this.Link_ArFlowZeroStrainAtStartOfStep_E.Name = "Link_ArFlowZeroStrainAtStartOfStep_E";
            this.Link_ArFlowZeroStrainAtStartOfStep_E.Tag = "";
            this.Link_ArFlowZeroStrainAtStartOfStep_E.UseVisualStyleBackColor = true;
            // 
            // limitsBorderBox
            // 
            resources.ApplyResources(this.limitsBorderBox, "limitsBorderBox");
            this.limitsBorderBox.BackColor = System.Drawing.SystemColors.MenuBar;
            this.limitsBorderBox.Name = "limitsBorderBox";
            this.limitsBorderBox.TabStop = false;
            // 
            // limitsPanel
            // 
            resources.ApplyResources(this.limitsPanel, "limitsPanel");
            this.limitsPanel.Controls.Add(this.tableLayoutPanel2);
            this.limitsPanel.Controls.Add(this.groupBox1);
            this.limitsPanel.Name = "limitsPanel";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.label4, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARFlowVelocityTolerance_U, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARFlowVelocityTolerance_E, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // Link_ARFlowVelocityTolerance_U
            // 
            resources.ApplyResources(this.Link_ARFlowVelocityTolerance_U, "Link_ARFlowVelocityTolerance_U");
            this.Link_ARFlowVelocityTolerance_U.Name = "Link_ARFlowVelocityTolerance_U";
            this.Link_ARFlowVelocityTolerance_U.Tag = "";
            // 
            // Link_ARFlowVelocityTolerance_E
            // 
            resources.ApplyResources(this.Link_ARFlowVelocityTolerance_E, "Link_ARFlowVelocityTolerance_E");
            this.Link_ARFlowVelocityTolerance_E.Name = "Link_ARFlowVelocityTolerance_E";
            this.Link_ARFlowVelocityTolerance_E.Tag = "";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.Link_ARFlowVelocityLimit_U, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.Link_ARFlowTorqueLimit_U, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.Link_ARFlowVelocityLimit_E, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.Link_ARFlowTorqueLimit_E, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // Link_ARFlowVelocityLimit_U
            // 
            resources.ApplyResources(this.Link_ARFlowVelocityLimit_U, "Link_ARFlowVelocityLimit_U");
            this.Link_ARFlowVelocityLimit_U.Name = "Link_ARFlowVelocityLimit_U";
            this.Link_ARFlowVelocityLimit_U.Tag = "";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Link_ARFlowTorqueLimit_U
            // 
            resources.ApplyResources(this.Link_ARFlowTorqueLimit_U, "Link_ARFlowTorqueLimit_U");
            this.Link_ARFlowTorqueLimit_U.Name = "Link_ARFlowTorqueLimit_U";
            this.Link_ARFlowTorqueLimit_U.Tag = "";
            // 
            // Link_ARFlowVelocityLimit_E
            // 
            resources.ApplyResources(this.Link_ARFlowVelocityLimit_E, "Link_ARFlowVelocityLimit_E");
            this.Link_ARFlowVelocityLimit_E.Name = "Link_ARFlowVelocityLimit_E";
            this.Link_ARFlowVelocityLimit_E.Tag = "";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // Link_ARFlowTorqueLimit_E
            // 
            resources.ApplyResources(this.Link_ARFlowTorqueLimit_E, "Link_ARFlowTorqueLimit_E");
            this.Link_ARFlowTorqueLimit_E.Name = "Link_ARFlowTorqueLimit_E";
            this.Link_ARFlowTorqueLimit_E.Tag = "";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // ArFlowOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.optionsPanel);
            this.Name = PanelName;
            this.optionsPanel.ResumeLayout(false);
            this.optionsPanel.PerformLayout();
            this.mainLayoutPanel.ResumeLayout(false);
            this.mainLayoutPanel.PerformLayout();
            this.flowOptionsPanel.ResumeLayout(false);
            this.flowOptionsPanel.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.limitsPanel.ResumeLayout(false);
            this.limitsPanel.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private CalroVex.InstrumentARUI.Options.ArOptionsPanel optionsPanel;
        private CalroVex.Utils.OptionsBorderBox limitsBorderBox;
        private CalroVex.Utils.OptionsBorderBox flowOptionsBorderBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private ErrorProvider errorProvider;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private Panel mainLayoutPanel;
        private Panel flowOptionsPanel;
        private Panel limitsPanel;
        private Label label4;
        private GroupBox groupBox1;
        private Label label2;
        private Label Link_ARFlowVelocityLimit_U;
        private TextBox Link_ARFlowVelocityLimit_E;
        private Label label5;
        private Label Link_ARFlowTorqueLimit_U;
        private TextBox Link_ARFlowTorqueLimit_E;
        private Label Link_ARFlowVelocityTolerance_U;
        private TextBox Link_ARFlowVelocityTolerance_E;
        private Label label1;
        private CheckBox Link_ArFlowCollectAllPoints_E;
        private TextBox Link_ArFlowMinimumVelocity_E;
        private Label Link_ArFlowMinimumVelocity_U;
        private CheckBox Link_ArFlowCollectNegativeShearRateData_E;
        private CheckBox Link_ArFlowInertiaCorrection_E;
        private CheckBox Link_ArFlowZeroStrainAtStartOfStep_E;

    }

}
