namespace Trios.Analysis
{
    partial class MonotonicAutoForm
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonotonicAutoForm));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonSaveAsDefaults = new System.Windows.Forms.Button();
            this.buttonRestoreDefaults = new System.Windows.Forms.Button();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.buttonAccept = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.labelWorking = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.labelMode = new System.Windows.Forms.Label();
            this.tabControlModel = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.checkBoxFindUltimateStrength = new System.Windows.Forms.CheckBox();
            this.checkBoxShowTips = new System.Windows.Forms.CheckBox();
            this.checkBoxFindBreakPoint = new System.Windows.Forms.CheckBox();
            this.checkBoxRemoveTail = new System.Windows.Forms.CheckBox();
            this.groupBoxToeCompensation = new System.Windows.Forms.GroupBox();
            this.labelToeCompensationLinearInitialClimbPercentageName = new System.Windows.Forms.Label();
            this.textBoxToeCompensationLinearInitialClimbPercentage = new System.Windows.Forms.TextBox();
            this.comboBoxToeCompensationTechnique = new System.Windows.Forms.ComboBox();
            this.labelToeCompensationTechnique = new System.Windows.Forms.Label();
            this.checkBoxToeCompensationAutoFind = new System.Windows.Forms.CheckBox();
            this.groupBoxAutoFind = new System.Windows.Forms.GroupBox();
            this.textBoxAutoFindMinimumYRangePercentageDefault = new System.Windows.Forms.TextBox();
            this.textBoxAutoFindMaximumQuartileResidualSlopeDefault = new System.Windows.Forms.TextBox();
            this.textBoxAutoFindMaximumNormalizedNoiseDefault = new System.Windows.Forms.TextBox();
            this.comboBoxAutoFindReportingLevel = new System.Windows.Forms.ComboBox();
            this.labelAutoFindReportingLevel = new System.Windows.Forms.Label();
            this.textBoxAutoFindMaximumNormalizedNoise = new System.Windows.Forms.TextBox();
            this.textBoxAutoFindMinimumYRangePercentage = new System.Windows.Forms.TextBox();
            this.textBoxAutoFindMaximumQuartileResidualSlope = new System.Windows.Forms.TextBox();
            this.labelAutoFindMinimumYRangePercentage = new System.Windows.Forms.Label();
            this.labelAutoFindMaximumNormalizedNoise = new System.Windows.Forms.Label();
            this.labelAutoFindMaximumQuartileResidualSlope = new System.Windows.Forms.Label();
            this.checkBoxAutoFindUseASTMSpecifiedAcceptanceCriteria = new System.Windows.Forms.CheckBox();
            this.checkBoxAutoFind = new System.Windows.Forms.CheckBox();
            this.groupBoxModulus = new System.Windows.Forms.GroupBox();
            this.textBoxModulusStress2 = new System.Windows.Forms.TextBox();
            this.textBoxModulusStress1 = new System.Windows.Forms.TextBox();
            this.layoutModulusStress2 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelModulusStress2Name = new System.Windows.Forms.Label();
            this.labelModulusStress2Unit = new System.Windows.Forms.Label();
            this.layoutModulusStress1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelModulusStress1Name = new System.Windows.Forms.Label();
            this.labelModulusStress1Unit = new System.Windows.Forms.Label();
            this.layoutModulusStrain2 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelModulusStrain2Name = new System.Windows.Forms.Label();
            this.labelModulusStrain2Unit = new System.Windows.Forms.Label();
            this.layoutModulusStrain1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelModulusStrain1Name = new System.Windows.Forms.Label();
            this.labelModulusStrain1Unit = new System.Windows.Forms.Label();
            this.textBoxModulusStrain2 = new System.Windows.Forms.TextBox();
            this.textBoxModulusStrain1 = new System.Windows.Forms.TextBox();
            this.comboBoxModulusTechnique = new System.Windows.Forms.ComboBox();
            this.label20 = new System.Windows.Forms.Label();
            this.checkBoxModulusUseAutoFound = new System.Windows.Forms.CheckBox();
            this.groupBoxYield = new System.Windows.Forms.GroupBox();
            this.layoutYieldOffsetStrain = new System.Windows.Forms.FlowLayoutPanel();
            this.label30 = new System.Windows.Forms.Label();
            this.labelYieldOffsetStrainUnit = new System.Windows.Forms.Label();
            this.textBoxYieldOffsetStrain = new System.Windows.Forms.TextBox();
            this.layoutYieldExtensionUnderLoadStress = new System.Windows.Forms.FlowLayoutPanel();
            this.label23 = new System.Windows.Forms.Label();
            this.labelYieldExtensionUnderLoadStressUnit = new System.Windows.Forms.Label();
            this.textBoxYieldExtensionUnderLoadStress = new System.Windows.Forms.TextBox();
            this.comboBoxYieldType = new System.Windows.Forms.ComboBox();
            this.label29 = new System.Windows.Forms.Label();
            this.checkBoxYieldUseLinearRegion = new System.Windows.Forms.CheckBox();
            this.groupBoxOther = new System.Windows.Forms.GroupBox();
            this.layoutBreakPercentStress = new System.Windows.Forms.FlowLayoutPanel();
            this.label21 = new System.Windows.Forms.Label();
            this.textBoxBreakPercentStress = new System.Windows.Forms.TextBox();
            this.checkBoxMarkBreakPointAtStress = new System.Windows.Forms.CheckBox();
            this.groupBoxBreak = new System.Windows.Forms.GroupBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlModel)).BeginInit();
            this.groupBoxToeCompensation.SuspendLayout();
            this.groupBoxAutoFind.SuspendLayout();
            this.groupBoxModulus.SuspendLayout();
            this.layoutModulusStress2.SuspendLayout();
            this.layoutModulusStress1.SuspendLayout();
            this.layoutModulusStrain2.SuspendLayout();
            this.layoutModulusStrain1.SuspendLayout();
            this.groupBoxYield.SuspendLayout();
            this.layoutYieldOffsetStrain.SuspendLayout();
            this.layoutYieldExtensionUnderLoadStress.SuspendLayout();
            this.groupBoxOther.SuspendLayout();
            this.layoutBreakPercentStress.SuspendLayout();
            this.groupBoxBreak.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl2
            // 
            resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel4, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel5, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.labelWorking, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel1, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // flowLayoutPanel4
            // 
            resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
            this.flowLayoutPanel4.Controls.Add(this.buttonSaveAsDefaults);
            this.flowLayoutPanel4.Controls.Add(this.buttonRestoreDefaults);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            // 
            // buttonSaveAsDefaults
            // 
            resources.ApplyResources(this.buttonSaveAsDefaults, "buttonSaveAsDefaults");
            this.buttonSaveAsDefaults.Name = "buttonSaveAsDefaults";
            this.toolTip.SetToolTip(this.buttonSaveAsDefaults, resources.GetString("buttonSaveAsDefaults.ToolTip"));
            this.buttonSaveAsDefaults.UseVisualStyleBackColor = true;
            this.buttonSaveAsDefaults.Click += new System.EventHandler(this.buttonSetAsDefaults_Click);
            // 
            // buttonRestoreDefaults
            // 
            resources.ApplyResources(this.buttonRestoreDefaults, "buttonRestoreDefaults");
            this.buttonRestoreDefaults.Name = "buttonRestoreDefaults";
            this.toolTip.SetToolTip(this.buttonRestoreDefaults, resources.GetString("buttonRestoreDefaults.ToolTip"));
            this.buttonRestoreDefaults.UseVisualStyleBackColor = true;
            this.buttonRestoreDefaults.Click += new System.EventHandler(this.buttonRestoreDefaults_Click);
            // 
            // flowLayoutPanel5
            // 
            resources.ApplyResources(this.flowLayoutPanel5, "flowLayoutPanel5");
            this.flowLayoutPanel5.Controls.Add(this.buttonUpdate);
            this.flowLayoutPanel5.Controls.Add(this.buttonAccept);
            this.flowLayoutPanel5.Controls.Add(this.button1);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            // 
            // buttonUpdate
            // 
            resources.ApplyResources(this.buttonUpdate, "buttonUpdate");
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.UseVisualStyleBackColor = true;
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            // 
            // buttonAccept
            // 
            resources.ApplyResources(this.buttonAccept, "buttonAccept");
            this.buttonAccept.Name = "buttonAccept";
            this.buttonAccept.UseVisualStyleBackColor = true;
            this.buttonAccept.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelWorking
            // 
            resources.ApplyResources(this.labelWorking, "labelWorking");
            this.labelWorking.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labelWorking.Name = "labelWorking";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(this.labelMode);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label1.Name = "label1";
            // 
            // labelMode
            // 
            resources.ApplyResources(this.labelMode, "labelMode");
            this.labelMode.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labelMode.Name = "labelMode";
            // 
            // tabControlModel
            // 
            resources.ApplyResources(this.tabControlModel, "tabControlModel");
            this.tabControlModel.Controls.Add(this.ultraTabPageControl2);
            this.tabControlModel.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabControlModel.Name = "tabControlModel";
            this.tabControlModel.SharedControlsPage = this.ultraTabSharedControlsPage1;
            ultraTab1.TabPage = this.ultraTabPageControl2;
            ultraTab1.Tag = "Parameters";
            resources.ApplyResources(ultraTab1, "ultraTab1");
            this.tabControlModel.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1});
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // checkBoxFindUltimateStrength
            // 
            resources.ApplyResources(this.checkBoxFindUltimateStrength, "checkBoxFindUltimateStrength");
            this.checkBoxFindUltimateStrength.Name = "checkBoxFindUltimateStrength";
            this.checkBoxFindUltimateStrength.UseVisualStyleBackColor = true;
            this.checkBoxFindUltimateStrength.CheckedChanged += new System.EventHandler(this.checkBoxFindUltimateStrength_CheckedChanged);
            // 
            // checkBoxShowTips
            // 
            resources.ApplyResources(this.checkBoxShowTips, "checkBoxShowTips");
            this.checkBoxShowTips.Name = "checkBoxShowTips";
            this.checkBoxShowTips.UseVisualStyleBackColor = true;
            this.checkBoxShowTips.CheckedChanged += new System.EventHandler(this.checkBoxShowTips_CheckedChanged);
            // 
            // checkBoxFindBreakPoint
            // 
            resources.ApplyResources(this.checkBoxFindBreakPoint, "checkBoxFindBreakPoint");
            this.checkBoxFindBreakPoint.Name = "checkBoxFindBreakPoint";
            this.checkBoxFindBreakPoint.UseVisualStyleBackColor = true;
            this.checkBoxFindBreakPoint.CheckedChanged += new System.EventHandler(this.checkBoxFindBreakPoint_CheckedChanged);
            // 
            // checkBoxRemoveTail
            // 
            resources.ApplyResources(this.checkBoxRemoveTail, "checkBoxRemoveTail");
            this.checkBoxRemoveTail.Name = "checkBoxRemoveTail";
            this.checkBoxRemoveTail.UseVisualStyleBackColor = true;
            this.checkBoxRemoveTail.CheckedChanged += new System.EventHandler(this.checkBoxRemoveTail_CheckedChanged);
            // 
            // groupBoxToeCompensation
            // 
            this.groupBoxToeCompensation.Controls.Add(this.labelToeCompensationLinearInitialClimbPercentageName);
            this.groupBoxToeCompensation.Controls.Add(this.textBoxToeCompensationLinearInitialClimbPercentage);
            this.groupBoxToeCompensation.Controls.Add(this.comboBoxToeCompensationTechnique);
            this.groupBoxToeCompensation.Controls.Add(this.labelToeCompensationTechnique);
            this.groupBoxToeCompensation.Controls.Add(this.checkBoxToeCompensationAutoFind);
            resources.ApplyResources(this.groupBoxToeCompensation, "groupBoxToeCompensation");
            this.groupBoxToeCompensation.Name = "groupBoxToeCompensation";
            this.groupBoxToeCompensation.TabStop = false;
            // 
            // labelToeCompensationLinearInitialClimbPercentageName
            // 
            resources.ApplyResources(this.labelToeCompensationLinearInitialClimbPercentageName, "labelToeCompensationLinearInitialClimbPercentageName");
            this.labelToeCompensationLinearInitialClimbPercentageName.Name = "labelToeCompensationLinearInitialClimbPercentageName";
            // 
            // textBoxToeCompensationLinearInitialClimbPercentage
            // 
            resources.ApplyResources(this.textBoxToeCompensationLinearInitialClimbPercentage, "textBoxToeCompensationLinearInitialClimbPercentage");
            this.textBoxToeCompensationLinearInitialClimbPercentage.Name = "textBoxToeCompensationLinearInitialClimbPercentage";
            this.textBoxToeCompensationLinearInitialClimbPercentage.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // comboBoxToeCompensationTechnique
            // 
            this.comboBoxToeCompensationTechnique.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxToeCompensationTechnique.FormattingEnabled = true;
            this.comboBoxToeCompensationTechnique.Items.AddRange(new object[] {
            resources.GetString("comboBoxToeCompensationTechnique.Items"),
            resources.GetString("comboBoxToeCompensationTechnique.Items1"),
            resources.GetString("comboBoxToeCompensationTechnique.Items2")});
            resources.ApplyResources(this.comboBoxToeCompensationTechnique, "comboBoxToeCompensationTechnique");
            this.comboBoxToeCompensationTechnique.Name = "comboBoxToeCompensationTechnique";
            this.comboBoxToeCompensationTechnique.SelectedIndexChanged += new System.EventHandler(this.comboBoxToeCompensationTechnique_SelectedIndexChanged);
            // 
            // labelToeCompensationTechnique
            // 
            resources.ApplyResources(this.labelToeCompensationTechnique, "labelToeCompensationTechnique");
            this.labelToeCompensationTechnique.Name = "labelToeCompensationTechnique";
            // 
            // checkBoxToeCompensationAutoFind
            // 
            resources.ApplyResources(this.checkBoxToeCompensationAutoFind, "checkBoxToeCompensationAutoFind");
            this.checkBoxToeCompensationAutoFind.Name = "checkBoxToeCompensationAutoFind";
            this.checkBoxToeCompensationAutoFind.UseVisualStyleBackColor = true;
            this.checkBoxToeCompensationAutoFind.CheckedChanged += new System.EventHandler(this.checkBoxToeCompensationAutoFind_CheckedChanged);
            // 
            // groupBoxAutoFind
            // 
            this.groupBoxAutoFind.Controls.Add(this.textBoxAutoFindMinimumYRangePercentageDefault);
            this.groupBoxAutoFind.Controls.Add(this.textBoxAutoFindMaximumQuartileResidualSlopeDefault);
            this.groupBoxAutoFind.Controls.Add(this.textBoxAutoFindMaximumNormalizedNoiseDefault);
            this.groupBoxAutoFind.Controls.Add(this.comboBoxAutoFindReportingLevel);
            this.groupBoxAutoFind.Controls.Add(this.labelAutoFindReportingLevel);
            this.groupBoxAutoFind.Controls.Add(this.textBoxAutoFindMaximumNormalizedNoise);
            this.groupBoxAutoFind.Controls.Add(this.textBoxAutoFindMinimumYRangePercentage);
            this.groupBoxAutoFind.Controls.Add(this.textBoxAutoFindMaximumQuartileResidualSlope);
            this.groupBoxAutoFind.Controls.Add(this.labelAutoFindMinimumYRangePercentage);
            this.groupBoxAutoFind.Controls.Add(this.labelAutoFindMaximumNormalizedNoise);
            this.groupBoxAutoFind.Controls.Add(this.labelAutoFindMaximumQuartileResidualSlope);
            this.groupBoxAutoFind.Controls.Add(this.checkBoxAutoFindUseASTMSpecifiedAcceptanceCriteria);
            this.groupBoxAutoFind.Controls.Add(this.checkBoxAutoFind);
            resources.ApplyResources(this.groupBoxAutoFind, "groupBoxAutoFind");
            this.groupBoxAutoFind.Name = "groupBoxAutoFind";
            this.groupBoxAutoFind.TabStop = false;
            // 
            // textBoxAutoFindMinimumYRangePercentageDefault
            // 
            resources.ApplyResources(this.textBoxAutoFindMinimumYRangePercentageDefault, "textBoxAutoFindMinimumYRangePercentageDefault");
            this.textBoxAutoFindMinimumYRangePercentageDefault.Name = "textBoxAutoFindMinimumYRangePercentageDefault";
            // 
            // textBoxAutoFindMaximumQuartileResidualSlopeDefault
            // 
            resources.ApplyResources(this.textBoxAutoFindMaximumQuartileResidualSlopeDefault, "textBoxAutoFindMaximumQuartileResidualSlopeDefault");
            this.textBoxAutoFindMaximumQuartileResidualSlopeDefault.Name = "textBoxAutoFindMaximumQuartileResidualSlopeDefault";
            // 
            // textBoxAutoFindMaximumNormalizedNoiseDefault
            // 
            resources.ApplyResources(this.textBoxAutoFindMaximumNormalizedNoiseDefault, "textBoxAutoFindMaximumNormalizedNoiseDefault");
            this.textBoxAutoFindMaximumNormalizedNoiseDefault.Name = "textBoxAutoFindMaximumNormalizedNoiseDefault";
            // 
            // comboBoxAutoFindReportingLevel
            // 
            this.comboBoxAutoFindReportingLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAutoFindReportingLevel.FormattingEnabled = true;
            this.comboBoxAutoFindReportingLevel.Items.AddRange(new object[] {
            resources.GetString("comboBoxAutoFindReportingLevel.Items"),
            resources.GetString("comboBoxAutoFindReportingLevel.Items1"),
            resources.GetString("comboBoxAutoFindReportingLevel.Items2")});
            resources.ApplyResources(this.comboBoxAutoFindReportingLevel, "comboBoxAutoFindReportingLevel");
            this.comboBoxAutoFindReportingLevel.Name = "comboBoxAutoFindReportingLevel";
            this.comboBoxAutoFindReportingLevel.SelectedIndexChanged += new System.EventHandler(this.comboBoxAutoFindReportingLevel_SelectedIndexChanged);
            // 
            // labelAutoFindReportingLevel
            // 
            resources.ApplyResources(this.labelAutoFindReportingLevel, "labelAutoFindReportingLevel");
            this.labelAutoFindReportingLevel.Name = "labelAutoFindReportingLevel";
            // 
            // textBoxAutoFindMaximumNormalizedNoise
            // 
            resources.ApplyResources(this.textBoxAutoFindMaximumNormalizedNoise, "textBoxAutoFindMaximumNormalizedNoise");
            this.textBoxAutoFindMaximumNormalizedNoise.Name = "textBoxAutoFindMaximumNormalizedNoise";
            this.textBoxAutoFindMaximumNormalizedNoise.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // textBoxAutoFindMinimumYRangePercentage
            // 
            resources.ApplyResources(this.textBoxAutoFindMinimumYRangePercentage, "textBoxAutoFindMinimumYRangePercentage");
            this.textBoxAutoFindMinimumYRangePercentage.Name = "textBoxAutoFindMinimumYRangePercentage";
            this.textBoxAutoFindMinimumYRangePercentage.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // textBoxAutoFindMaximumQuartileResidualSlope
            // 
            resources.ApplyResources(this.textBoxAutoFindMaximumQuartileResidualSlope, "textBoxAutoFindMaximumQuartileResidualSlope");
            this.textBoxAutoFindMaximumQuartileResidualSlope.Name = "textBoxAutoFindMaximumQuartileResidualSlope";
            this.textBoxAutoFindMaximumQuartileResidualSlope.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // labelAutoFindMinimumYRangePercentage
            // 
            resources.ApplyResources(this.labelAutoFindMinimumYRangePercentage, "labelAutoFindMinimumYRangePercentage");
            this.labelAutoFindMinimumYRangePercentage.Name = "labelAutoFindMinimumYRangePercentage";
            // 
            // labelAutoFindMaximumNormalizedNoise
            // 
            resources.ApplyResources(this.labelAutoFindMaximumNormalizedNoise, "labelAutoFindMaximumNormalizedNoise");
            this.labelAutoFindMaximumNormalizedNoise.Name = "labelAutoFindMaximumNormalizedNoise";
            // 
            // labelAutoFindMaximumQuartileResidualSlope
            // 
            resources.ApplyResources(this.labelAutoFindMaximumQuartileResidualSlope, "labelAutoFindMaximumQuartileResidualSlope");
            this.labelAutoFindMaximumQuartileResidualSlope.Name = "labelAutoFindMaximumQuartileResidualSlope";
            // 
            // checkBoxAutoFindUseASTMSpecifiedAcceptanceCriteria
            // 
            resources.ApplyResources(this.checkBoxAutoFindUseASTMSpecifiedAcceptanceCriteria, "checkBoxAutoFindUseASTMSpecifiedAcceptanceCriteria");
            this.checkBoxAutoFindUseASTMSpecifiedAcceptanceCriteria.Name = "checkBoxAutoFindUseASTMSpecifiedAcceptanceCriteria";
            this.checkBoxAutoFindUseASTMSpecifiedAcceptanceCriteria.UseVisualStyleBackColor = true;
            this.checkBoxAutoFindUseASTMSpecifiedAcceptanceCriteria.CheckedChanged += new System.EventHandler(this.checkBoxAutoFindAcceptability_CheckedChanged);
            // 
            // checkBoxAutoFind
            // 
            resources.ApplyResources(this.checkBoxAutoFind, "checkBoxAutoFind");
            this.checkBoxAutoFind.Name = "checkBoxAutoFind";
            this.checkBoxAutoFind.UseVisualStyleBackColor = true;
            this.checkBoxAutoFind.CheckedChanged += new System.EventHandler(this.checkBoxAutoFind_CheckedChanged);
            // 
            // groupBoxModulus
            // 
            this.groupBoxModulus.Controls.Add(this.textBoxModulusStress2);
            this.groupBoxModulus.Controls.Add(this.textBoxModulusStress1);
            this.groupBoxModulus.Controls.Add(this.layoutModulusStress2);
            this.groupBoxModulus.Controls.Add(this.layoutModulusStress1);
            this.groupBoxModulus.Controls.Add(this.layoutModulusStrain2);
            this.groupBoxModulus.Controls.Add(this.layoutModulusStrain1);
            this.groupBoxModulus.Controls.Add(this.textBoxModulusStrain2);
            this.groupBoxModulus.Controls.Add(this.textBoxModulusStrain1);
            this.groupBoxModulus.Controls.Add(this.comboBoxModulusTechnique);
            this.groupBoxModulus.Controls.Add(this.label20);
            this.groupBoxModulus.Controls.Add(this.checkBoxModulusUseAutoFound);
            resources.ApplyResources(this.groupBoxModulus, "groupBoxModulus");
            this.groupBoxModulus.Name = "groupBoxModulus";
            this.groupBoxModulus.TabStop = false;
            // 
            // textBoxModulusStress2
            // 
            resources.ApplyResources(this.textBoxModulusStress2, "textBoxModulusStress2");
            this.textBoxModulusStress2.Name = "textBoxModulusStress2";
            this.textBoxModulusStress2.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // textBoxModulusStress1
            // 
            resources.ApplyResources(this.textBoxModulusStress1, "textBoxModulusStress1");
            this.textBoxModulusStress1.Name = "textBoxModulusStress1";
            this.textBoxModulusStress1.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // layoutModulusStress2
            // 
            this.layoutModulusStress2.Controls.Add(this.labelModulusStress2Name);
            this.layoutModulusStress2.Controls.Add(this.labelModulusStress2Unit);
            resources.ApplyResources(this.layoutModulusStress2, "layoutModulusStress2");
            this.layoutModulusStress2.Name = "layoutModulusStress2";
            // 
            // labelModulusStress2Name
            // 
            resources.ApplyResources(this.labelModulusStress2Name, "labelModulusStress2Name");
            this.labelModulusStress2Name.Name = "labelModulusStress2Name";
            // 
            // labelModulusStress2Unit
            // 
            resources.ApplyResources(this.labelModulusStress2Unit, "labelModulusStress2Unit");
            this.labelModulusStress2Unit.Name = "labelModulusStress2Unit";
            // 
            // layoutModulusStress1
            // 
            this.layoutModulusStress1.Controls.Add(this.labelModulusStress1Name);
            this.layoutModulusStress1.Controls.Add(this.labelModulusStress1Unit);
            resources.ApplyResources(this.layoutModulusStress1, "layoutModulusStress1");
            this.layoutModulusStress1.Name = "layoutModulusStress1";
            // 
            // labelModulusStress1Name
            // 
            resources.ApplyResources(this.labelModulusStress1Name, "labelModulusStress1Name");
            this.labelModulusStress1Name.Name = "labelModulusStress1Name";
            // 
            // labelModulusStress1Unit
            // 
            resources.ApplyResources(this.labelModulusStress1Unit, "labelModulusStress1Unit");
            this.labelModulusStress1Unit.Name = "labelModulusStress1Unit";
            // 
            // layoutModulusStrain2
            // 
            this.layoutModulusStrain2.Controls.Add(this.labelModulusStrain2Name);
            this.layoutModulusStrain2.Controls.Add(this.labelModulusStrain2Unit);
            resources.ApplyResources(this.layoutModulusStrain2, "layoutModulusStrain2");
            this.layoutModulusStrain2.Name = "layoutModulusStrain2";
            // 
            // labelModulusStrain2Name
            // 
            resources.ApplyResources(this.labelModulusStrain2Name, "labelModulusStrain2Name");
            this.labelModulusStrain2Name.Name = "labelModulusStrain2Name";
            // 
            // labelModulusStrain2Unit
            // 
            resources.ApplyResources(this.labelModulusStrain2Unit, "labelModulusStrain2Unit");
            this.labelModulusStrain2Unit.Name = "labelModulusStrain2Unit";
            // 
            // layoutModulusStrain1
            // 
            this.layoutModulusStrain1.Controls.Add(this.labelModulusStrain1Name);
            this.layoutModulusStrain1.Controls.Add(this.labelModulusStrain1Unit);
            resources.ApplyResources(this.layoutModulusStrain1, "layoutModulusStrain1");
            this.layoutModulusStrain1.Name = "layoutModulusStrain1";
            // 
            // labelModulusStrain1Name
            // 
            resources.ApplyResources(this.labelModulusStrain1Name, "labelModulusStrain1Name");
            this.labelModulusStrain1Name.Name = "labelModulusStrain1Name";
            // 
            // labelModulusStrain1Unit
            // 
            resources.ApplyResources(this.labelModulusStrain1Unit, "labelModulusStrain1Unit");
            this.labelModulusStrain1Unit.Name = "labelModulusStrain1Unit";
            // 
            // textBoxModulusStrain2
            // 
            resources.ApplyResources(this.textBoxModulusStrain2, "textBoxModulusStrain2");
            this.textBoxModulusStrain2.Name = "textBoxModulusStrain2";
            this.textBoxModulusStrain2.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // textBoxModulusStrain1
            // 
            resources.ApplyResources(this.textBoxModulusStrain1, "textBoxModulusStrain1");
            this.textBoxModulusStrain1.Name = "textBoxModulusStrain1";
            this.textBoxModulusStrain1.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // comboBoxModulusTechnique
            // 
            this.comboBoxModulusTechnique.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxModulusTechnique.FormattingEnabled = true;
            this.comboBoxModulusTechnique.Items.AddRange(new object[] {
            resources.GetString("comboBoxModulusTechnique.Items"),
            resources.GetString("comboBoxModulusTechnique.Items1"),
            resources.GetString("comboBoxModulusTechnique.Items2"),
            resources.GetString("comboBoxModulusTechnique.Items3"),
            resources.GetString("comboBoxModulusTechnique.Items4"),
            resources.GetString("comboBoxModulusTechnique.Items5"),
            resources.GetString("comboBoxModulusTechnique.Items6"),
            resources.GetString("comboBoxModulusTechnique.Items7"),
            resources.GetString("comboBoxModulusTechnique.Items8")});
            resources.ApplyResources(this.comboBoxModulusTechnique, "comboBoxModulusTechnique");
            this.comboBoxModulusTechnique.Name = "comboBoxModulusTechnique";
            this.comboBoxModulusTechnique.SelectedIndexChanged += new System.EventHandler(this.comboBoxModulusTechnique_SelectedIndexChanged);
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // checkBoxModulusUseAutoFound
            // 
            resources.ApplyResources(this.checkBoxModulusUseAutoFound, "checkBoxModulusUseAutoFound");
            this.checkBoxModulusUseAutoFound.Name = "checkBoxModulusUseAutoFound";
            this.checkBoxModulusUseAutoFound.UseVisualStyleBackColor = true;
            // 
            // groupBoxYield
            // 
            this.groupBoxYield.Controls.Add(this.layoutYieldOffsetStrain);
            this.groupBoxYield.Controls.Add(this.textBoxYieldOffsetStrain);
            this.groupBoxYield.Controls.Add(this.layoutYieldExtensionUnderLoadStress);
            this.groupBoxYield.Controls.Add(this.textBoxYieldExtensionUnderLoadStress);
            this.groupBoxYield.Controls.Add(this.comboBoxYieldType);
            this.groupBoxYield.Controls.Add(this.label29);
            this.groupBoxYield.Controls.Add(this.checkBoxYieldUseLinearRegion);
            resources.ApplyResources(this.groupBoxYield, "groupBoxYield");
            this.groupBoxYield.Name = "groupBoxYield";
            this.groupBoxYield.TabStop = false;
            // 
            // layoutYieldOffsetStrain
            // 
            this.layoutYieldOffsetStrain.Controls.Add(this.label30);
            this.layoutYieldOffsetStrain.Controls.Add(this.labelYieldOffsetStrainUnit);
            resources.ApplyResources(this.layoutYieldOffsetStrain, "layoutYieldOffsetStrain");
            this.layoutYieldOffsetStrain.Name = "layoutYieldOffsetStrain";
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // labelYieldOffsetStrainUnit
            // 
            resources.ApplyResources(this.labelYieldOffsetStrainUnit, "labelYieldOffsetStrainUnit");
            this.labelYieldOffsetStrainUnit.Name = "labelYieldOffsetStrainUnit";
            // 
            // textBoxYieldOffsetStrain
            // 
            resources.ApplyResources(this.textBoxYieldOffsetStrain, "textBoxYieldOffsetStrain");
            this.textBoxYieldOffsetStrain.Name = "textBoxYieldOffsetStrain";
            this.textBoxYieldOffsetStrain.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // layoutYieldExtensionUnderLoadStress
            // 
            this.layoutYieldExtensionUnderLoadStress.Controls.Add(this.label23);
            this.layoutYieldExtensionUnderLoadStress.Controls.Add(this.labelYieldExtensionUnderLoadStressUnit);
            resources.ApplyResources(this.layoutYieldExtensionUnderLoadStress, "layoutYieldExtensionUnderLoadStress");
            this.layoutYieldExtensionUnderLoadStress.Name = "layoutYieldExtensionUnderLoadStress";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // labelYieldExtensionUnderLoadStressUnit
            // 
            resources.ApplyResources(this.labelYieldExtensionUnderLoadStressUnit, "labelYieldExtensionUnderLoadStressUnit");
            this.labelYieldExtensionUnderLoadStressUnit.Name = "labelYieldExtensionUnderLoadStressUnit";
            // 
            // textBoxYieldExtensionUnderLoadStress
            // 
            resources.ApplyResources(this.textBoxYieldExtensionUnderLoadStress, "textBoxYieldExtensionUnderLoadStress");
            this.textBoxYieldExtensionUnderLoadStress.Name = "textBoxYieldExtensionUnderLoadStress";
            this.textBoxYieldExtensionUnderLoadStress.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // comboBoxYieldType
            // 
            this.comboBoxYieldType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxYieldType.FormattingEnabled = true;
            this.comboBoxYieldType.Items.AddRange(new object[] {
            resources.GetString("comboBoxYieldType.Items"),
            resources.GetString("comboBoxYieldType.Items1"),
            resources.GetString("comboBoxYieldType.Items2"),
            resources.GetString("comboBoxYieldType.Items3")});
            resources.ApplyResources(this.comboBoxYieldType, "comboBoxYieldType");
            this.comboBoxYieldType.Name = "comboBoxYieldType";
            this.comboBoxYieldType.SelectedIndexChanged += new System.EventHandler(this.comboBoxYieldType_SelectedIndexChanged);
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // checkBoxYieldUseLinearRegion
            // 
            resources.ApplyResources(this.checkBoxYieldUseLinearRegion, "checkBoxYieldUseLinearRegion");
            this.checkBoxYieldUseLinearRegion.Name = "checkBoxYieldUseLinearRegion";
            this.checkBoxYieldUseLinearRegion.UseVisualStyleBackColor = true;
            this.checkBoxYieldUseLinearRegion.CheckedChanged += new System.EventHandler(this.checkBoxYieldUseLinearRegion_CheckedChanged);
            // 
            // groupBoxOther
            // 
            this.groupBoxOther.Controls.Add(this.checkBoxShowTips);
            this.groupBoxOther.Controls.Add(this.checkBoxFindUltimateStrength);
            resources.ApplyResources(this.groupBoxOther, "groupBoxOther");
            this.groupBoxOther.Name = "groupBoxOther";
            this.groupBoxOther.TabStop = false;
            // 
            // layoutBreakPercentStress
            // 
            this.layoutBreakPercentStress.Controls.Add(this.label21);
            resources.ApplyResources(this.layoutBreakPercentStress, "layoutBreakPercentStress");
            this.layoutBreakPercentStress.Name = "layoutBreakPercentStress";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // textBoxBreakPercentStress
            // 
            resources.ApplyResources(this.textBoxBreakPercentStress, "textBoxBreakPercentStress");
            this.textBoxBreakPercentStress.Name = "textBoxBreakPercentStress";
            this.textBoxBreakPercentStress.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // checkBoxMarkBreakPointAtStress
            // 
            resources.ApplyResources(this.checkBoxMarkBreakPointAtStress, "checkBoxMarkBreakPointAtStress");
            this.checkBoxMarkBreakPointAtStress.Name = "checkBoxMarkBreakPointAtStress";
            this.checkBoxMarkBreakPointAtStress.UseVisualStyleBackColor = true;
            this.checkBoxMarkBreakPointAtStress.CheckedChanged += new System.EventHandler(this.checkBoxFindBreakPoint_CheckedChanged);
            // 
            // groupBoxBreak
            // 
            this.groupBoxBreak.Controls.Add(this.checkBoxFindBreakPoint);
            this.groupBoxBreak.Controls.Add(this.checkBoxMarkBreakPointAtStress);
            this.groupBoxBreak.Controls.Add(this.textBoxBreakPercentStress);
            this.groupBoxBreak.Controls.Add(this.layoutBreakPercentStress);
            this.groupBoxBreak.Controls.Add(this.checkBoxRemoveTail);
            resources.ApplyResources(this.groupBoxBreak, "groupBoxBreak");
            this.groupBoxBreak.Name = "groupBoxBreak";
            this.groupBoxBreak.TabStop = false;
            // 
            // MonotonicAutoForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.groupBoxOther);
            this.Controls.Add(this.groupBoxYield);
            this.Controls.Add(this.groupBoxBreak);
            this.Controls.Add(this.groupBoxModulus);
            this.Controls.Add(this.groupBoxAutoFind);
            this.Controls.Add(this.groupBoxToeCompensation);
            this.Controls.Add(this.tabControlModel);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "MonotonicAutoForm";
            this.Load += new System.EventHandler(this.PullTestAutoForm_Load);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlModel)).EndInit();
            this.groupBoxToeCompensation.ResumeLayout(false);
            this.groupBoxToeCompensation.PerformLayout();
            this.groupBoxAutoFind.ResumeLayout(false);
            this.groupBoxAutoFind.PerformLayout();
            this.groupBoxModulus.ResumeLayout(false);
            this.groupBoxModulus.PerformLayout();
            this.layoutModulusStress2.ResumeLayout(false);
            this.layoutModulusStress2.PerformLayout();
            this.layoutModulusStress1.ResumeLayout(false);
            this.layoutModulusStress1.PerformLayout();
            this.layoutModulusStrain2.ResumeLayout(false);
            this.layoutModulusStrain2.PerformLayout();
            this.layoutModulusStrain1.ResumeLayout(false);
            this.layoutModulusStrain1.PerformLayout();
            this.groupBoxYield.ResumeLayout(false);
            this.groupBoxYield.PerformLayout();
            this.layoutYieldOffsetStrain.ResumeLayout(false);
            this.layoutYieldOffsetStrain.PerformLayout();
            this.layoutYieldExtensionUnderLoadStress.ResumeLayout(false);
            this.layoutYieldExtensionUnderLoadStress.PerformLayout();
            this.groupBoxOther.ResumeLayout(false);
            this.groupBoxOther.PerformLayout();
            this.layoutBreakPercentStress.ResumeLayout(false);
            this.layoutBreakPercentStress.PerformLayout();
            this.groupBoxBreak.ResumeLayout(false);
            this.groupBoxBreak.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.Button buttonSaveAsDefaults;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.Button buttonAccept;
        private System.Windows.Forms.Button button1;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tabControlModel;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private System.Windows.Forms.CheckBox checkBoxFindUltimateStrength;
        private System.Windows.Forms.Button buttonUpdate;
        private System.Windows.Forms.Label labelWorking;
        private System.Windows.Forms.CheckBox checkBoxShowTips;
        private System.Windows.Forms.CheckBox checkBoxFindBreakPoint;
        private System.Windows.Forms.CheckBox checkBoxRemoveTail;
        private System.Windows.Forms.GroupBox groupBoxToeCompensation;
        private System.Windows.Forms.ComboBox comboBoxToeCompensationTechnique;
        private System.Windows.Forms.Label labelToeCompensationTechnique;
        private System.Windows.Forms.GroupBox groupBoxAutoFind;
        private System.Windows.Forms.CheckBox checkBoxAutoFindUseASTMSpecifiedAcceptanceCriteria;
        private System.Windows.Forms.CheckBox checkBoxAutoFind;
        private System.Windows.Forms.TextBox textBoxAutoFindMaximumNormalizedNoise;
        private System.Windows.Forms.TextBox textBoxAutoFindMaximumQuartileResidualSlope;
        private System.Windows.Forms.Label labelAutoFindMaximumNormalizedNoise;
        private System.Windows.Forms.Label labelAutoFindMaximumQuartileResidualSlope;
        private System.Windows.Forms.CheckBox checkBoxToeCompensationAutoFind;
        private System.Windows.Forms.GroupBox groupBoxModulus;
        private System.Windows.Forms.FlowLayoutPanel layoutModulusStress2;
        private System.Windows.Forms.Label labelModulusStress2Name;
        private System.Windows.Forms.Label labelModulusStress2Unit;
        private System.Windows.Forms.FlowLayoutPanel layoutModulusStress1;
        private System.Windows.Forms.Label labelModulusStress1Name;
        private System.Windows.Forms.Label labelModulusStress1Unit;
        private System.Windows.Forms.FlowLayoutPanel layoutModulusStrain2;
        private System.Windows.Forms.Label labelModulusStrain2Name;
        private System.Windows.Forms.Label labelModulusStrain2Unit;
        private System.Windows.Forms.FlowLayoutPanel layoutModulusStrain1;
        private System.Windows.Forms.Label labelModulusStrain1Name;
        private System.Windows.Forms.Label labelModulusStrain1Unit;
        private System.Windows.Forms.TextBox textBoxModulusStrain2;
        private System.Windows.Forms.TextBox textBoxModulusStrain1;
        private System.Windows.Forms.ComboBox comboBoxModulusTechnique;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.CheckBox checkBoxModulusUseAutoFound;
        private System.Windows.Forms.GroupBox groupBoxYield;
        private System.Windows.Forms.FlowLayoutPanel layoutYieldExtensionUnderLoadStress;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label labelYieldExtensionUnderLoadStressUnit;
        private System.Windows.Forms.TextBox textBoxYieldExtensionUnderLoadStress;
        private System.Windows.Forms.ComboBox comboBoxYieldType;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.CheckBox checkBoxYieldUseLinearRegion;
        private System.Windows.Forms.FlowLayoutPanel layoutYieldOffsetStrain;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label labelYieldOffsetStrainUnit;
        private System.Windows.Forms.TextBox textBoxYieldOffsetStrain;
        private System.Windows.Forms.GroupBox groupBoxOther;
        private System.Windows.Forms.FlowLayoutPanel layoutBreakPercentStress;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox textBoxBreakPercentStress;
        private System.Windows.Forms.CheckBox checkBoxMarkBreakPointAtStress;
        private System.Windows.Forms.TextBox textBoxModulusStress2;
        private System.Windows.Forms.TextBox textBoxModulusStress1;
        private System.Windows.Forms.GroupBox groupBoxBreak;
        private System.Windows.Forms.Label labelToeCompensationLinearInitialClimbPercentageName;
        private System.Windows.Forms.TextBox textBoxToeCompensationLinearInitialClimbPercentage;
        private System.Windows.Forms.TextBox textBoxAutoFindMinimumYRangePercentage;
        private System.Windows.Forms.Label labelAutoFindMinimumYRangePercentage;
        private System.Windows.Forms.ComboBox comboBoxAutoFindReportingLevel;
        private System.Windows.Forms.Label labelAutoFindReportingLevel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelMode;
        private System.Windows.Forms.Button buttonRestoreDefaults;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TextBox textBoxAutoFindMaximumNormalizedNoiseDefault;
        private System.Windows.Forms.TextBox textBoxAutoFindMinimumYRangePercentageDefault;
        private System.Windows.Forms.TextBox textBoxAutoFindMaximumQuartileResidualSlopeDefault;
    }
}
