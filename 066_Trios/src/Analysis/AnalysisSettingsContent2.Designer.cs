namespace Trios.Analysis
{
    partial class AnalysisSettingsContent2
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalysisSettingsContent2));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab7 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab8 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.tabPageCursors = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.tabPageInputParameters = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.tabPageInputParameters2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.tabPageAppearance = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.tabPageLabels = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.tabPageOutputParameters = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.tabPagePointValues = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.tabPagePassFail = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.tabControlModel = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonAccept = new System.Windows.Forms.Button();
            this.buttonSaveAsDefaults = new System.Windows.Forms.Button();
            this.buttonSaveAs = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlModel)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPageCursors
            // 
            resources.ApplyResources(this.tabPageCursors, "tabPageCursors");
            this.tabPageCursors.Name = "tabPageCursors";
            // 
            // tabPageInputParameters
            // 
            resources.ApplyResources(this.tabPageInputParameters, "tabPageInputParameters");
            this.tabPageInputParameters.Name = "tabPageInputParameters";
            // 
            // tabPageInputParameters2
            // 
            resources.ApplyResources(this.tabPageInputParameters2, "tabPageInputParameters2");
            this.tabPageInputParameters2.Name = "tabPageInputParameters2";
            // 
            // tabPageAppearance
            // 
            resources.ApplyResources(this.tabPageAppearance, "tabPageAppearance");
            this.tabPageAppearance.Name = "tabPageAppearance";
            // 
            // tabPageLabels
            // 
            resources.ApplyResources(this.tabPageLabels, "tabPageLabels");
            this.tabPageLabels.Name = "tabPageLabels";
            // 
            // tabPageOutputParameters
            // 
            resources.ApplyResources(this.tabPageOutputParameters, "tabPageOutputParameters");
            this.tabPageOutputParameters.Name = "tabPageOutputParameters";
            // 
            // tabPagePointValues
            // 
            resources.ApplyResources(this.tabPagePointValues, "tabPagePointValues");
            this.tabPagePointValues.Name = "tabPagePointValues";
            // 
            // tabPagePassFail
            // 
            resources.ApplyResources(this.tabPagePassFail, "tabPagePassFail");
            this.tabPagePassFail.Name = "tabPagePassFail";
            // 
            // tabControlModel
            // 
            resources.ApplyResources(this.tabControlModel, "tabControlModel");
            this.tabControlModel.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabControlModel.Controls.Add(this.tabPageCursors);
            this.tabControlModel.Controls.Add(this.tabPageInputParameters);
            this.tabControlModel.Controls.Add(this.tabPageInputParameters2);
            this.tabControlModel.Controls.Add(this.tabPageAppearance);
            this.tabControlModel.Controls.Add(this.tabPageLabels);
            this.tabControlModel.Controls.Add(this.tabPageOutputParameters);
            this.tabControlModel.Controls.Add(this.tabPagePointValues);
            this.tabControlModel.Controls.Add(this.tabPagePassFail);
            this.tabControlModel.Name = "tabControlModel";
            this.tabControlModel.ScrollButtons = Infragistics.Win.UltraWinTabs.TabScrollButtons.Default;
            this.tabControlModel.SharedControlsPage = this.ultraTabSharedControlsPage1;
            ultraTab1.TabPage = this.tabPageCursors;
            ultraTab1.Tag = "Cursors";
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab2.TabPage = this.tabPageInputParameters;
            ultraTab2.Tag = "Parameters";
            resources.ApplyResources(ultraTab2, "ultraTab2");
            ultraTab3.TabPage = this.tabPageInputParameters2;
            ultraTab3.Tag = "MoreParameters";
            resources.ApplyResources(ultraTab3, "ultraTab3");
            ultraTab4.TabPage = this.tabPageAppearance;
            ultraTab4.Tag = "Appearance";
            resources.ApplyResources(ultraTab4, "ultraTab4");
            ultraTab5.TabPage = this.tabPageLabels;
            ultraTab5.Tag = "Labels";
            resources.ApplyResources(ultraTab5, "ultraTab5");
            ultraTab6.TabPage = this.tabPageOutputParameters;
            ultraTab6.Tag = "OutputParameters";
            resources.ApplyResources(ultraTab6, "ultraTab6");
            ultraTab7.TabPage = this.tabPagePointValues;
            ultraTab7.Tag = "PointValues";
            resources.ApplyResources(ultraTab7, "ultraTab7");
            ultraTab8.TabPage = this.tabPagePassFail;
            ultraTab8.Tag = "PassFail";
            resources.ApplyResources(ultraTab8, "ultraTab8");
            this.tabControlModel.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5,
            ultraTab6,
            ultraTab7,
            ultraTab8});
            this.tabControlModel.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.tabControlModel_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonAccept
            // 
            resources.ApplyResources(this.buttonAccept, "buttonAccept");
            this.buttonAccept.Name = "buttonAccept";
            this.buttonAccept.UseVisualStyleBackColor = true;
            this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);
            // 
            // buttonSaveAsDefaults
            // 
            resources.ApplyResources(this.buttonSaveAsDefaults, "buttonSaveAsDefaults");
            this.buttonSaveAsDefaults.Name = "buttonSaveAsDefaults";
            this.buttonSaveAsDefaults.UseVisualStyleBackColor = true;
            this.buttonSaveAsDefaults.Click += new System.EventHandler(this.buttonSaveAsDefaults_Click);
            // 
            // buttonSaveAs
            // 
            resources.ApplyResources(this.buttonSaveAs, "buttonSaveAs");
            this.buttonSaveAs.Name = "buttonSaveAs";
            this.buttonSaveAs.UseVisualStyleBackColor = true;
            this.buttonSaveAs.Click += new System.EventHandler(this.buttonSaveAs_Click);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.buttonSaveAsDefaults);
            this.flowLayoutPanel1.Controls.Add(this.buttonSaveAs);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.buttonAccept);
            this.flowLayoutPanel2.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // AnalysisSettingsContent2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.tabControlModel);
            this.Name = "AnalysisSettingsContent2";
            ((System.ComponentModel.ISupportInitialize)(this.tabControlModel)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Infragistics.Win.UltraWinTabControl.UltraTabControl tabControlModel;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPageCursors;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPageInputParameters;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPageInputParameters2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPageLabels;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPageAppearance;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPageOutputParameters;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPagePointValues;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonAccept;
        private System.Windows.Forms.Button buttonSaveAsDefaults;
        private System.Windows.Forms.Button buttonSaveAs;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPagePassFail;
    }
}
