namespace CalroVex.Rheology.InstrumentARUI.OWCh
{
    partial class PlayForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayForm));
            this.panelContent = new System.Windows.Forms.Panel();
            this.tableLayoutPanelAutoStrain = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxMaxTorque = new System.Windows.Forms.TextBox();
            this.textBoxMinTorque = new System.Windows.Forms.TextBox();
            this.textBoxMaxDisplacement = new System.Windows.Forms.TextBox();
            this.textBoxMinDisplacement = new System.Windows.Forms.TextBox();
            this.textBoxAutoStrainAdjust = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.tableLayoutPanelStep = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxSoakTimeAfterRamp = new System.Windows.Forms.TextBox();
            this.textBoxTemperatureStep = new System.Windows.Forms.TextBox();
            this.textBoxEndTemperature = new System.Windows.Forms.TextBox();
            this.textBoxStartTemperature = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.checkBoxWaitForTemperature = new System.Windows.Forms.CheckBox();
            this.label33 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.textBoxSoakTime = new System.Windows.Forms.TextBox();
            this.textBoxRampTime = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.tableLayoutPaneLooplIsothermal = new System.Windows.Forms.TableLayoutPanel();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxIsothermalDuration = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.textBoxIsothermalTemperature = new System.Windows.Forms.TextBox();
            this.checkBoxIsothermalWaitForTemperature = new System.Windows.Forms.CheckBox();
            this.label24 = new System.Windows.Forms.Label();
            this.textBoxIsothermalSoakTime = new System.Windows.Forms.TextBox();
            this.tableLayoutPanelLoop = new System.Windows.Forms.TableLayoutPanel();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.textBoxGap = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.textBoxAxialForce = new System.Windows.Forms.TextBox();
            this.checkBoxWaitForGapOrAxialForce = new System.Windows.Forms.CheckBox();
            this.label16 = new System.Windows.Forms.Label();
            this.comboBoxBetweenChirpTorqueOrVelocity = new System.Windows.Forms.ComboBox();
            this.checkBoxWaitForTorqueOrVelocity = new System.Windows.Forms.CheckBox();
            this.label17 = new System.Windows.Forms.Label();
            this.textBoxVelocityTolerance = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.textBoxTorqueTolerance = new System.Windows.Forms.TextBox();
            this.checkBoxEquilibrate = new System.Windows.Forms.CheckBox();
            this.textBoxEquilibrateTime = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.comboBoxBetweenChirpGapOrAxialForce = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.textBoxFolder = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxWaitForAnalysis = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxTqAmp = new System.Windows.Forms.TextBox();
            this.textBoxPosAmp = new System.Windows.Forms.TextBox();
            this.textBoxEndPad = new System.Windows.Forms.TextBox();
            this.textBoxStartPad = new System.Windows.Forms.TextBox();
            this.textBoxCycles = new System.Windows.Forms.TextBox();
            this.textBoxMotor = new System.Windows.Forms.TextBox();
            this.textBoxFile = new System.Windows.Forms.TextBox();
            this.textBoxIp = new System.Windows.Forms.TextBox();
            this.comboBoxControlMode = new System.Windows.Forms.ComboBox();
            this.checkBoxLoop = new System.Windows.Forms.CheckBox();
            this.comboBoxSampleRate = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.comboBoxLoopType = new System.Windows.Forms.ComboBox();
            this.checkBoxEnableAutoStrain = new System.Windows.Forms.CheckBox();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.pictureHeader = new System.Windows.Forms.PictureBox();
            this.labelHeader = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.panelButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelContent.SuspendLayout();
            this.tableLayoutPanelAutoStrain.SuspendLayout();
            this.tableLayoutPanelStep.SuspendLayout();
            this.tableLayoutPaneLooplIsothermal.SuspendLayout();
            this.tableLayoutPanelLoop.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.BackColor = System.Drawing.SystemColors.Window;
            this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelContent.Controls.Add(this.tableLayoutPanelAutoStrain);
            this.panelContent.Controls.Add(this.tableLayoutPanelStep);
            this.panelContent.Controls.Add(this.tableLayoutPaneLooplIsothermal);
            this.panelContent.Controls.Add(this.tableLayoutPanelLoop);
            this.panelContent.Controls.Add(this.button1);
            this.panelContent.Controls.Add(this.label11);
            this.panelContent.Controls.Add(this.textBoxFolder);
            this.panelContent.Controls.Add(this.tableLayoutPanel3);
            this.panelContent.Cursor = System.Windows.Forms.Cursors.Default;
            this.panelContent.Name = "panelContent";
            // 
            // tableLayoutPanelAutoStrain
            // 
            resources.ApplyResources(this.tableLayoutPanelAutoStrain, "tableLayoutPanelAutoStrain");
            this.tableLayoutPanelAutoStrain.Controls.Add(this.textBoxMaxTorque, 1, 4);
            this.tableLayoutPanelAutoStrain.Controls.Add(this.textBoxMinTorque, 1, 3);
            this.tableLayoutPanelAutoStrain.Controls.Add(this.textBoxMaxDisplacement, 1, 2);
            this.tableLayoutPanelAutoStrain.Controls.Add(this.textBoxMinDisplacement, 1, 1);
            this.tableLayoutPanelAutoStrain.Controls.Add(this.textBoxAutoStrainAdjust, 1, 0);
            this.tableLayoutPanelAutoStrain.Controls.Add(this.label32, 0, 4);
            this.tableLayoutPanelAutoStrain.Controls.Add(this.label22, 0, 0);
            this.tableLayoutPanelAutoStrain.Controls.Add(this.label23, 0, 1);
            this.tableLayoutPanelAutoStrain.Controls.Add(this.label29, 0, 2);
            this.tableLayoutPanelAutoStrain.Controls.Add(this.label31, 0, 3);
            this.tableLayoutPanelAutoStrain.Name = "tableLayoutPanelAutoStrain";
            // 
            // textBoxMaxTorque
            // 
            resources.ApplyResources(this.textBoxMaxTorque, "textBoxMaxTorque");
            this.textBoxMaxTorque.Name = "textBoxMaxTorque";
            // 
            // textBoxMinTorque
            // 
            resources.ApplyResources(this.textBoxMinTorque, "textBoxMinTorque");
            this.textBoxMinTorque.Name = "textBoxMinTorque";
            // 
            // textBoxMaxDisplacement
            // 
            resources.ApplyResources(this.textBoxMaxDisplacement, "textBoxMaxDisplacement");
            this.textBoxMaxDisplacement.Name = "textBoxMaxDisplacement";
            // 
            // textBoxMinDisplacement
            // 
            resources.ApplyResources(this.textBoxMinDisplacement, "textBoxMinDisplacement");
            this.textBoxMinDisplacement.Name = "textBoxMinDisplacement";
            // 
            // textBoxAutoStrainAdjust
            // 
            resources.ApplyResources(this.textBoxAutoStrainAdjust, "textBoxAutoStrainAdjust");
            this.textBoxAutoStrainAdjust.Name = "textBoxAutoStrainAdjust";
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // tableLayoutPanelStep
            // 
            resources.ApplyResources(this.tableLayoutPanelStep, "tableLayoutPanelStep");
            this.tableLayoutPanelStep.Controls.Add(this.textBoxSoakTimeAfterRamp, 1, 5);
            this.tableLayoutPanelStep.Controls.Add(this.textBoxTemperatureStep, 1, 2);
            this.tableLayoutPanelStep.Controls.Add(this.textBoxEndTemperature, 1, 1);
            this.tableLayoutPanelStep.Controls.Add(this.textBoxStartTemperature, 1, 0);
            this.tableLayoutPanelStep.Controls.Add(this.label27, 0, 2);
            this.tableLayoutPanelStep.Controls.Add(this.label26, 0, 1);
            this.tableLayoutPanelStep.Controls.Add(this.checkBoxWaitForTemperature, 0, 6);
            this.tableLayoutPanelStep.Controls.Add(this.label33, 0, 5);
            this.tableLayoutPanelStep.Controls.Add(this.label28, 0, 4);
            this.tableLayoutPanelStep.Controls.Add(this.label30, 0, 3);
            this.tableLayoutPanelStep.Controls.Add(this.textBoxSoakTime, 1, 4);
            this.tableLayoutPanelStep.Controls.Add(this.textBoxRampTime, 1, 3);
            this.tableLayoutPanelStep.Controls.Add(this.label25, 0, 0);
            this.tableLayoutPanelStep.Name = "tableLayoutPanelStep";
            // 
            // textBoxSoakTimeAfterRamp
            // 
            resources.ApplyResources(this.textBoxSoakTimeAfterRamp, "textBoxSoakTimeAfterRamp");
            this.textBoxSoakTimeAfterRamp.Name = "textBoxSoakTimeAfterRamp";
            // 
            // textBoxTemperatureStep
            // 
            resources.ApplyResources(this.textBoxTemperatureStep, "textBoxTemperatureStep");
            this.textBoxTemperatureStep.Name = "textBoxTemperatureStep";
            // 
            // textBoxEndTemperature
            // 
            resources.ApplyResources(this.textBoxEndTemperature, "textBoxEndTemperature");
            this.textBoxEndTemperature.Name = "textBoxEndTemperature";
            // 
            // textBoxStartTemperature
            // 
            resources.ApplyResources(this.textBoxStartTemperature, "textBoxStartTemperature");
            this.textBoxStartTemperature.Name = "textBoxStartTemperature";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // checkBoxWaitForTemperature
            // 
            resources.ApplyResources(this.checkBoxWaitForTemperature, "checkBoxWaitForTemperature");
            this.checkBoxWaitForTemperature.Name = "checkBoxWaitForTemperature";
            this.checkBoxWaitForTemperature.UseVisualStyleBackColor = true;
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // textBoxSoakTime
            // 
            resources.ApplyResources(this.textBoxSoakTime, "textBoxSoakTime");
            this.textBoxSoakTime.Name = "textBoxSoakTime";
            // 
            // textBoxRampTime
            // 
            resources.ApplyResources(this.textBoxRampTime, "textBoxRampTime");
            this.textBoxRampTime.Name = "textBoxRampTime";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // tableLayoutPaneLooplIsothermal
            // 
            resources.ApplyResources(this.tableLayoutPaneLooplIsothermal, "tableLayoutPaneLooplIsothermal");
            this.tableLayoutPaneLooplIsothermal.Controls.Add(this.label10, 0, 3);
            this.tableLayoutPaneLooplIsothermal.Controls.Add(this.textBoxIsothermalDuration, 1, 3);
            this.tableLayoutPaneLooplIsothermal.Controls.Add(this.label21, 0, 0);
            this.tableLayoutPaneLooplIsothermal.Controls.Add(this.textBoxIsothermalTemperature, 1, 0);
            this.tableLayoutPaneLooplIsothermal.Controls.Add(this.checkBoxIsothermalWaitForTemperature, 0, 1);
            this.tableLayoutPaneLooplIsothermal.Controls.Add(this.label24, 0, 2);
            this.tableLayoutPaneLooplIsothermal.Controls.Add(this.textBoxIsothermalSoakTime, 1, 2);
            this.tableLayoutPaneLooplIsothermal.Name = "tableLayoutPaneLooplIsothermal";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // textBoxIsothermalDuration
            // 
            resources.ApplyResources(this.textBoxIsothermalDuration, "textBoxIsothermalDuration");
            this.textBoxIsothermalDuration.Name = "textBoxIsothermalDuration";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // textBoxIsothermalTemperature
            // 
            resources.ApplyResources(this.textBoxIsothermalTemperature, "textBoxIsothermalTemperature");
            this.textBoxIsothermalTemperature.Name = "textBoxIsothermalTemperature";
            // 
            // checkBoxIsothermalWaitForTemperature
            // 
            resources.ApplyResources(this.checkBoxIsothermalWaitForTemperature, "checkBoxIsothermalWaitForTemperature");
            this.checkBoxIsothermalWaitForTemperature.Name = "checkBoxIsothermalWaitForTemperature";
            this.checkBoxIsothermalWaitForTemperature.UseVisualStyleBackColor = true;
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // textBoxIsothermalSoakTime
            // 
            resources.ApplyResources(this.textBoxIsothermalSoakTime, "textBoxIsothermalSoakTime");
            this.textBoxIsothermalSoakTime.Name = "textBoxIsothermalSoakTime";
            // 
            // tableLayoutPanelLoop
            // 
            resources.ApplyResources(this.tableLayoutPanelLoop, "tableLayoutPanelLoop");
            this.tableLayoutPanelLoop.Controls.Add(this.label13, 0, 0);
            this.tableLayoutPanelLoop.Controls.Add(this.label14, 0, 1);
            this.tableLayoutPanelLoop.Controls.Add(this.textBoxGap, 1, 1);
            this.tableLayoutPanelLoop.Controls.Add(this.label15, 0, 2);
            this.tableLayoutPanelLoop.Controls.Add(this.textBoxAxialForce, 1, 2);
            this.tableLayoutPanelLoop.Controls.Add(this.checkBoxWaitForGapOrAxialForce, 0, 3);
            this.tableLayoutPanelLoop.Controls.Add(this.label16, 0, 4);
            this.tableLayoutPanelLoop.Controls.Add(this.comboBoxBetweenChirpTorqueOrVelocity, 1, 4);
            this.tableLayoutPanelLoop.Controls.Add(this.checkBoxWaitForTorqueOrVelocity, 0, 5);
            this.tableLayoutPanelLoop.Controls.Add(this.label17, 0, 6);
            this.tableLayoutPanelLoop.Controls.Add(this.textBoxVelocityTolerance, 1, 6);
            this.tableLayoutPanelLoop.Controls.Add(this.label18, 0, 7);
            this.tableLayoutPanelLoop.Controls.Add(this.textBoxTorqueTolerance, 1, 7);
            this.tableLayoutPanelLoop.Controls.Add(this.checkBoxEquilibrate, 0, 8);
            this.tableLayoutPanelLoop.Controls.Add(this.textBoxEquilibrateTime, 1, 9);
            this.tableLayoutPanelLoop.Controls.Add(this.label19, 0, 9);
            this.tableLayoutPanelLoop.Controls.Add(this.comboBoxBetweenChirpGapOrAxialForce, 1, 0);
            this.tableLayoutPanelLoop.Name = "tableLayoutPanelLoop";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // textBoxGap
            // 
            resources.ApplyResources(this.textBoxGap, "textBoxGap");
            this.textBoxGap.Name = "textBoxGap";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // textBoxAxialForce
            // 
            resources.ApplyResources(this.textBoxAxialForce, "textBoxAxialForce");
            this.textBoxAxialForce.Name = "textBoxAxialForce";
            // 
            // checkBoxWaitForGapOrAxialForce
            // 
            resources.ApplyResources(this.checkBoxWaitForGapOrAxialForce, "checkBoxWaitForGapOrAxialForce");
            this.checkBoxWaitForGapOrAxialForce.Name = "checkBoxWaitForGapOrAxialForce";
            this.checkBoxWaitForGapOrAxialForce.UseVisualStyleBackColor = true;
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // comboBoxBetweenChirpTorqueOrVelocity
            // 
            this.comboBoxBetweenChirpTorqueOrVelocity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBetweenChirpTorqueOrVelocity.FormattingEnabled = true;
            this.comboBoxBetweenChirpTorqueOrVelocity.Items.AddRange(new object[] {
            resources.GetString("comboBoxBetweenChirpTorqueOrVelocity.Items"),
            resources.GetString("comboBoxBetweenChirpTorqueOrVelocity.Items1"),
            resources.GetString("comboBoxBetweenChirpTorqueOrVelocity.Items2")});
            resources.ApplyResources(this.comboBoxBetweenChirpTorqueOrVelocity, "comboBoxBetweenChirpTorqueOrVelocity");
            this.comboBoxBetweenChirpTorqueOrVelocity.Name = "comboBoxBetweenChirpTorqueOrVelocity";
            this.comboBoxBetweenChirpTorqueOrVelocity.SelectedIndexChanged += new System.EventHandler(this.comboBoxBetweenChirpTorqueOrVelocity_SelectedIndexChanged);
            // 
            // checkBoxWaitForTorqueOrVelocity
            // 
            resources.ApplyResources(this.checkBoxWaitForTorqueOrVelocity, "checkBoxWaitForTorqueOrVelocity");
            this.checkBoxWaitForTorqueOrVelocity.Name = "checkBoxWaitForTorqueOrVelocity";
            this.checkBoxWaitForTorqueOrVelocity.UseVisualStyleBackColor = true;
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // textBoxVelocityTolerance
            // 
            resources.ApplyResources(this.textBoxVelocityTolerance, "textBoxVelocityTolerance");
            this.textBoxVelocityTolerance.Name = "textBoxVelocityTolerance";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // textBoxTorqueTolerance
            // 
            resources.ApplyResources(this.textBoxTorqueTolerance, "textBoxTorqueTolerance");
            this.textBoxTorqueTolerance.Name = "textBoxTorqueTolerance";
            // 
            // checkBoxEquilibrate
            // 
            resources.ApplyResources(this.checkBoxEquilibrate, "checkBoxEquilibrate");
            this.checkBoxEquilibrate.Name = "checkBoxEquilibrate";
            this.checkBoxEquilibrate.UseVisualStyleBackColor = true;
            this.checkBoxEquilibrate.CheckedChanged += new System.EventHandler(this.checkBoxEquilibrate_CheckedChanged);
            // 
            // textBoxEquilibrateTime
            // 
            resources.ApplyResources(this.textBoxEquilibrateTime, "textBoxEquilibrateTime");
            this.textBoxEquilibrateTime.Name = "textBoxEquilibrateTime";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // comboBoxBetweenChirpGapOrAxialForce
            // 
            this.comboBoxBetweenChirpGapOrAxialForce.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBetweenChirpGapOrAxialForce.FormattingEnabled = true;
            this.comboBoxBetweenChirpGapOrAxialForce.Items.AddRange(new object[] {
            resources.GetString("comboBoxBetweenChirpGapOrAxialForce.Items"),
            resources.GetString("comboBoxBetweenChirpGapOrAxialForce.Items1"),
            resources.GetString("comboBoxBetweenChirpGapOrAxialForce.Items2")});
            resources.ApplyResources(this.comboBoxBetweenChirpGapOrAxialForce, "comboBoxBetweenChirpGapOrAxialForce");
            this.comboBoxBetweenChirpGapOrAxialForce.Name = "comboBoxBetweenChirpGapOrAxialForce";
            this.comboBoxBetweenChirpGapOrAxialForce.SelectedIndexChanged += new System.EventHandler(this.comboBoxBetweenChirpGapOrAxialForce_SelectedIndexChanged);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // textBoxFolder
            // 
            resources.ApplyResources(this.textBoxFolder, "textBoxFolder");
            this.textBoxFolder.Name = "textBoxFolder";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.checkBoxWaitForAnalysis, 0, 13);
            this.tableLayoutPanel3.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.label3, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this.label4, 0, 4);
            this.tableLayoutPanel3.Controls.Add(this.label5, 0, 5);
            this.tableLayoutPanel3.Controls.Add(this.label6, 0, 6);
            this.tableLayoutPanel3.Controls.Add(this.label7, 0, 7);
            this.tableLayoutPanel3.Controls.Add(this.label8, 0, 8);
            this.tableLayoutPanel3.Controls.Add(this.label9, 0, 9);
            this.tableLayoutPanel3.Controls.Add(this.textBoxTqAmp, 1, 3);
            this.tableLayoutPanel3.Controls.Add(this.textBoxPosAmp, 1, 4);
            this.tableLayoutPanel3.Controls.Add(this.textBoxEndPad, 1, 6);
            this.tableLayoutPanel3.Controls.Add(this.textBoxStartPad, 1, 5);
            this.tableLayoutPanel3.Controls.Add(this.textBoxCycles, 1, 7);
            this.tableLayoutPanel3.Controls.Add(this.textBoxMotor, 1, 8);
            this.tableLayoutPanel3.Controls.Add(this.textBoxFile, 1, 9);
            this.tableLayoutPanel3.Controls.Add(this.textBoxIp, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.comboBoxControlMode, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.checkBoxLoop, 0, 10);
            this.tableLayoutPanel3.Controls.Add(this.comboBoxSampleRate, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.label12, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.label20, 0, 11);
            this.tableLayoutPanel3.Controls.Add(this.comboBoxLoopType, 1, 11);
            this.tableLayoutPanel3.Controls.Add(this.checkBoxEnableAutoStrain, 0, 12);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // checkBoxWaitForAnalysis
            // 
            resources.ApplyResources(this.checkBoxWaitForAnalysis, "checkBoxWaitForAnalysis");
            this.checkBoxWaitForAnalysis.Name = "checkBoxWaitForAnalysis";
            this.checkBoxWaitForAnalysis.UseVisualStyleBackColor = true;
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
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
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
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // textBoxTqAmp
            // 
            resources.ApplyResources(this.textBoxTqAmp, "textBoxTqAmp");
            this.textBoxTqAmp.Name = "textBoxTqAmp";
            // 
            // textBoxPosAmp
            // 
            resources.ApplyResources(this.textBoxPosAmp, "textBoxPosAmp");
            this.textBoxPosAmp.Name = "textBoxPosAmp";
            // 
            // textBoxEndPad
            // 
            resources.ApplyResources(this.textBoxEndPad, "textBoxEndPad");
            this.textBoxEndPad.Name = "textBoxEndPad";
            // 
            // textBoxStartPad
            // 
            resources.ApplyResources(this.textBoxStartPad, "textBoxStartPad");
            this.textBoxStartPad.Name = "textBoxStartPad";
            // 
            // textBoxCycles
            // 
            resources.ApplyResources(this.textBoxCycles, "textBoxCycles");
            this.textBoxCycles.Name = "textBoxCycles";
            // 
            // textBoxMotor
            // 
            resources.ApplyResources(this.textBoxMotor, "textBoxMotor");
            this.textBoxMotor.Name = "textBoxMotor";
            // 
            // textBoxFile
            // 
            resources.ApplyResources(this.textBoxFile, "textBoxFile");
            this.textBoxFile.Name = "textBoxFile";
            // 
            // textBoxIp
            // 
            resources.ApplyResources(this.textBoxIp, "textBoxIp");
            this.textBoxIp.Name = "textBoxIp";
            // 
            // comboBoxControlMode
            // 
            this.comboBoxControlMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxControlMode.FormattingEnabled = true;
            this.comboBoxControlMode.Items.AddRange(new object[] {
            resources.GetString("comboBoxControlMode.Items"),
            resources.GetString("comboBoxControlMode.Items1")});
            resources.ApplyResources(this.comboBoxControlMode, "comboBoxControlMode");
            this.comboBoxControlMode.Name = "comboBoxControlMode";
            // 
            // checkBoxLoop
            // 
            resources.ApplyResources(this.checkBoxLoop, "checkBoxLoop");
            this.checkBoxLoop.Name = "checkBoxLoop";
            this.checkBoxLoop.UseVisualStyleBackColor = true;
            this.checkBoxLoop.CheckedChanged += new System.EventHandler(this.checkBoxLoop_CheckedChanged);
            // 
            // comboBoxSampleRate
            // 
            this.comboBoxSampleRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSampleRate.FormattingEnabled = true;
            this.comboBoxSampleRate.Items.AddRange(new object[] {
            resources.GetString("comboBoxSampleRate.Items"),
            resources.GetString("comboBoxSampleRate.Items1")});
            resources.ApplyResources(this.comboBoxSampleRate, "comboBoxSampleRate");
            this.comboBoxSampleRate.Name = "comboBoxSampleRate";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // comboBoxLoopType
            // 
            this.comboBoxLoopType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLoopType.FormattingEnabled = true;
            this.comboBoxLoopType.Items.AddRange(new object[] {
            resources.GetString("comboBoxLoopType.Items"),
            resources.GetString("comboBoxLoopType.Items1"),
            resources.GetString("comboBoxLoopType.Items2")});
            resources.ApplyResources(this.comboBoxLoopType, "comboBoxLoopType");
            this.comboBoxLoopType.Name = "comboBoxLoopType";
            this.comboBoxLoopType.SelectedIndexChanged += new System.EventHandler(this.comboBoxLoopType_SelectedIndexChanged);
            // 
            // checkBoxEnableAutoStrain
            // 
            resources.ApplyResources(this.checkBoxEnableAutoStrain, "checkBoxEnableAutoStrain");
            this.checkBoxEnableAutoStrain.Name = "checkBoxEnableAutoStrain";
            this.checkBoxEnableAutoStrain.UseVisualStyleBackColor = true;
            this.checkBoxEnableAutoStrain.CheckedChanged += new System.EventHandler(this.checkBoxEnableAutoStrain_CheckedChanged);
            // 
            // panelHeader
            // 
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.BackColor = System.Drawing.SystemColors.Window;
            this.panelHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelHeader.Controls.Add(this.pictureHeader);
            this.panelHeader.Controls.Add(this.labelHeader);
            this.panelHeader.Cursor = System.Windows.Forms.Cursors.Default;
            this.panelHeader.Name = "panelHeader";
            // 
            // pictureHeader
            // 
            this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
            this.pictureHeader.Cursor = System.Windows.Forms.Cursors.Default;
            this.pictureHeader.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.nav_right_green32;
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
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Controls.Add(this.buttonOk);
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Name = "panelButtons";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // PlayForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelHeader);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PlayForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.PlayForm_Load);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.tableLayoutPanelAutoStrain.ResumeLayout(false);
            this.tableLayoutPanelAutoStrain.PerformLayout();
            this.tableLayoutPanelStep.ResumeLayout(false);
            this.tableLayoutPanelStep.PerformLayout();
            this.tableLayoutPaneLooplIsothermal.ResumeLayout(false);
            this.tableLayoutPaneLooplIsothermal.PerformLayout();
            this.tableLayoutPanelLoop.ResumeLayout(false);
            this.tableLayoutPanelLoop.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.PictureBox pictureHeader;
        private System.Windows.Forms.Label labelHeader;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.FlowLayoutPanel panelButtons;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox textBoxTqAmp;
        private System.Windows.Forms.TextBox textBoxPosAmp;
        private System.Windows.Forms.TextBox textBoxEndPad;
        private System.Windows.Forms.TextBox textBoxStartPad;
        private System.Windows.Forms.TextBox textBoxCycles;
        private System.Windows.Forms.TextBox textBoxMotor;
        private System.Windows.Forms.TextBox textBoxFile;
        private System.Windows.Forms.TextBox textBoxIp;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxControlMode;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox textBoxFolder;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox textBoxIsothermalDuration;
        private System.Windows.Forms.ComboBox comboBoxSampleRate;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox comboBoxBetweenChirpGapOrAxialForce;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox textBoxGap;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.CheckBox checkBoxWaitForGapOrAxialForce;
        private System.Windows.Forms.CheckBox checkBoxEquilibrate;
        private System.Windows.Forms.TextBox textBoxAxialForce;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.ComboBox comboBoxBetweenChirpTorqueOrVelocity;
        private System.Windows.Forms.CheckBox checkBoxWaitForTorqueOrVelocity;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox textBoxVelocityTolerance;
        private System.Windows.Forms.TextBox textBoxTorqueTolerance;
        private System.Windows.Forms.TextBox textBoxEquilibrateTime;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelLoop;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.ComboBox comboBoxLoopType;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPaneLooplIsothermal;
        private System.Windows.Forms.TextBox textBoxIsothermalTemperature;
        private System.Windows.Forms.CheckBox checkBoxIsothermalWaitForTemperature;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox textBoxIsothermalSoakTime;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelStep;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox textBoxSoakTime;
        private System.Windows.Forms.TextBox textBoxTemperatureStep;
        private System.Windows.Forms.TextBox textBoxEndTemperature;
        private System.Windows.Forms.TextBox textBoxStartTemperature;
        private System.Windows.Forms.CheckBox checkBoxWaitForTemperature;
        private System.Windows.Forms.TextBox textBoxRampTime;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.TextBox textBoxSoakTimeAfterRamp;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelAutoStrain;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox textBoxMaxTorque;
        private System.Windows.Forms.TextBox textBoxMinTorque;
        private System.Windows.Forms.TextBox textBoxMaxDisplacement;
        private System.Windows.Forms.TextBox textBoxMinDisplacement;
        private System.Windows.Forms.TextBox textBoxAutoStrainAdjust;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.CheckBox checkBoxEnableAutoStrain;
        private System.Windows.Forms.CheckBox checkBoxLoop;
        private System.Windows.Forms.CheckBox checkBoxWaitForAnalysis;
    }
}
