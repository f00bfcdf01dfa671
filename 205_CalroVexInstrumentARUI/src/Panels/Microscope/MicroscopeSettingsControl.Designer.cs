namespace CalroVex.InstrumentARUI.Panels.Microscope
{
    public partial class MicroscopeSettingsControl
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
            DisposeMain();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MicroscopeSettingsControl));
            this.Link_ARMicroscopeIlluminationEntered__E = new System.Windows.Forms.TrackBar();
            this.illuminationGroupBox = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.illuminationOnOffPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.Link_ARMicroscopeIlluminationOn_0 = new System.Windows.Forms.RadioButton();
            this.Link_ARMicroscopeIlluminationOn_1 = new System.Windows.Forms.RadioButton();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.label5 = new System.Windows.Forms.Label();
            this.Link_ARMicroscopeIllumination_E = new System.Windows.Forms.Label();
            this.Link_ARMicroscopeIlluminationEntered_D = new System.Windows.Forms.Label();
            this.Link_ARMicroscopeIlluminationEntered_E = new System.Windows.Forms.TextBox();
            this.Link_ARMicroscopeIlluminationEntered_U = new System.Windows.Forms.Label();
            this.focusGroupBox = new System.Windows.Forms.GroupBox();
            this.focusPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.focusEntryPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label6 = new System.Windows.Forms.Label();
            this.Link_ArMicroscopePiezoPosition_E = new System.Windows.Forms.Label();
            this.Link_ArMicroscopePiezoPositionEntered_D = new System.Windows.Forms.Label();
            this.Link_ArMicroscopePiezoPositionEntered_E = new System.Windows.Forms.TextBox();
            this.Link_ArMicroscopePiezoPositionEntered_U = new System.Windows.Forms.Label();
            this.Link_ArMicroscopePiezoPositionEntered__E = new System.Windows.Forms.TrackBar();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.mainPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.cameraNamePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.Link_ARMicroscopeCameraName_E = new System.Windows.Forms.Label();
            this.runningInformationGroupBox = new System.Windows.Forms.GroupBox();
            this.runningInformationPanel = new System.Windows.Forms.TableLayoutPanel();
            this.testRunningPanel = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ArMicroscopeRecordingTypeRunning__E = new System.Windows.Forms.Label();
            this.pictureBoxRecordingTest = new System.Windows.Forms.PictureBox();
            this.runningLabel = new System.Windows.Forms.Label();
            this.videoRunningPanel = new System.Windows.Forms.TableLayoutPanel();
            this.recordingStatusPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label11 = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeVideoRecordingStatus_E = new System.Windows.Forms.Label();
            this.timeLeftAndFrameCountPanel = new System.Windows.Forms.TableLayoutPanel();
            this.recordingTimeLeftPanel = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ArMicroscopeRecordingTimeLeft_U = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeRecordingTimeLeft_E = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.frameCountPanel = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ArMicroscopeFrameCount_E = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.threeDStackRunningPanel = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ArMicroscopePiezoPosition__U = new System.Windows.Forms.Label();
            this.Link_ArMicroscopePiezoPosition__E = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.Link_ARMicroscope3DStackNumber_E = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.checkBoxShowSettings = new System.Windows.Forms.CheckBox();
            this.summaryPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.frameRateSummaryPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeFrameRateEntered___E = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeFrameRateEntered__U = new System.Windows.Forms.Label();
            this.exposureTimeSummaryPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeExposureTimeEntered___E = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeExposureTimeEntered__U = new System.Windows.Forms.Label();
            this.settingsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.instrumentExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.instrumentPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.cameraSettingsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.cameraExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.cameraPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBoxFrameRate = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel12 = new System.Windows.Forms.FlowLayoutPanel();
            this.label8 = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeFrameRate_E = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeFrameRateEntered_E = new System.Windows.Forms.TextBox();
            this.Link_ArMicroscopeFrameRateEntered_U = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeFrameRateEntered__E = new System.Windows.Forms.TrackBar();
            this.groupBoxExposureTime = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel13 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel14 = new System.Windows.Forms.FlowLayoutPanel();
            this.label9 = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeExposureTime_E = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeExposureTimeEntered_E = new System.Windows.Forms.TextBox();
            this.Link_ArMicroscopeExposureTimeEntered_U = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeExposureTimeEntered__E = new System.Windows.Forms.TrackBar();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel15 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel17 = new System.Windows.Forms.FlowLayoutPanel();
            this.label17 = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeGainAuto_L = new System.Windows.Forms.ComboBox();
            this.panelGainSettings = new System.Windows.Forms.FlowLayoutPanel();
            this.label22 = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeGain_E = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeGainEntered_E = new System.Windows.Forms.TextBox();
            this.Link_ArMicroscopeGainEntered_U = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeGainEntered__E = new System.Windows.Forms.TrackBar();
            this.captureExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.capturePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.imageGroupBox = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.Link_ARMicroscopeImageFormat_L = new System.Windows.Forms.ComboBox();
            this.buttonCaptureImage = new System.Windows.Forms.Button();
            this.videoGroupBox = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel10 = new System.Windows.Forms.FlowLayoutPanel();
            this.videoSettingsPanel = new System.Windows.Forms.TableLayoutPanel();
            this.buttonCaptureVideo = new System.Windows.Forms.Button();
            this.Link_ArMicroscopeRecordingType_L = new System.Windows.Forms.ComboBox();
            this.panelVideo = new System.Windows.Forms.FlowLayoutPanel();
            this.motorCommandPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.Link_ARMicroscopeDoWaitMotor_E = new System.Windows.Forms.CheckBox();
            this.estimatedFrameCountPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeEstimatedFrameCount__E = new System.Windows.Forms.Label();
            this.estimatedFrameCountPerStackPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label15 = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeEstimatedFrameCount___E = new System.Windows.Forms.Label();
            this.singleVideoPanel = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ArMicroscopeVideoCompressed_E = new System.Windows.Forms.CheckBox();
            this.Link_ArMicroscopeRecordingDelayTime_U = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeRecordingDelayTime_E = new System.Windows.Forms.TextBox();
            this.Link_ArMicroscopeRecordingDelayTime_D = new System.Windows.Forms.Label();
            this.Link_ARMicroscopeVideoFormat_L = new System.Windows.Forms.ComboBox();
            this.Link_ARMicroscopeVideoFormat_D = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeRecordingLength_D = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeRecordingLength_E = new System.Windows.Forms.TextBox();
            this.Link_ArMicroscopeRecordingLength_U = new System.Windows.Forms.Label();
            this.timeLapseVideoPanel = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ArMicroscopeRecordingDelayTime__U = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeRecordingDelayTime__E = new System.Windows.Forms.TextBox();
            this.Link_ArMicroscopeRecordingDelayTime__D = new System.Windows.Forms.Label();
            this.Link_ARMicroscopeVideoFormat__L = new System.Windows.Forms.ComboBox();
            this.Link_ARMicroscopeImageFormat__L = new System.Windows.Forms.ComboBox();
            this.Link_ARMicroscopeImageFormat__D = new System.Windows.Forms.Label();
            this.flowLayoutPanel9 = new System.Windows.Forms.FlowLayoutPanel();
            this.Link_ArMicroscopeRecordingTimeLapseImageOrVideo_0 = new System.Windows.Forms.RadioButton();
            this.Link_ArMicroscopeRecordingTimeLapseImageOrVideo_1 = new System.Windows.Forms.RadioButton();
            this.Link_ArMicroscopeRecordingLength__D = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeRecordingLength__E = new System.Windows.Forms.TextBox();
            this.Link_ArMicroscopeRecordingLength__U = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeRecordingTimeLapse_D = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeRecordingTimeLapse_E = new System.Windows.Forms.TextBox();
            this.Link_ArMicroscopeRecordingTimeLapse_U = new System.Windows.Forms.Label();
            this.Link_ARMicroscopeVideoFormat__D = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeVideoCompressed__E = new System.Windows.Forms.CheckBox();
            this.Link_ArMicroscopeStrobeLighting_E = new System.Windows.Forms.CheckBox();
            this.panel3DStack = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ArMicroscopeVideoCompressed___E = new System.Windows.Forms.CheckBox();
            this.Link_ArMicroscopeRecordingDelayTime___U = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeRecordingDelayTime___E = new System.Windows.Forms.TextBox();
            this.Link_ArMicroscopeRecordingDelayTime___D = new System.Windows.Forms.Label();
            this.Link_ArMicroscope3dStackCount_D = new System.Windows.Forms.Label();
            this.Link_ArMicroscope3dStackCount_E = new System.Windows.Forms.TextBox();
            this.Link_ArMicroscope3dStackTimeBetween_D = new System.Windows.Forms.Label();
            this.Link_ArMicroscope3dStackTimeBetween_E = new System.Windows.Forms.TextBox();
            this.Link_ArMicroscope3dStackInitialLocation_D = new System.Windows.Forms.Label();
            this.Link_ArMicroscope3dStackTimeBetween_U = new System.Windows.Forms.Label();
            this.Link_ArMicroscope3dStackInitialLocation_E = new System.Windows.Forms.TextBox();
            this.Link_ArMicroscope3dStackInitialLocation_U = new System.Windows.Forms.Label();
            this.Link_ArMicroscope3dStackFinalLocation_D = new System.Windows.Forms.Label();
            this.Link_ArMicroscope3dStackFinalLocation_E = new System.Windows.Forms.TextBox();
            this.Link_ArMicroscope3dStackFinalLocation_U = new System.Windows.Forms.Label();
            this.Link_ArMicroscope3dStackStepSize_D = new System.Windows.Forms.Label();
            this.Link_ArMicroscope3dStackStepSize_E = new System.Windows.Forms.TextBox();
            this.Link_ArMicroscope3dStackStepSize_U = new System.Windows.Forms.Label();
            this.Link_ArMicroscope3dStackStepRecordingLength_D = new System.Windows.Forms.Label();
            this.Link_ArMicroscope3dStackStepRecordingLength_E = new System.Windows.Forms.TextBox();
            this.Link_ArMicroscope3dStackStepRecordingLength_U = new System.Windows.Forms.Label();
            this.Link_ARMicroscopeVideoFormat___D = new System.Windows.Forms.Label();
            this.Link_ARMicroscopeVideoFormat___L = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.opticsExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.objectivesPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.label7 = new System.Windows.Forms.Label();
            this.comboBoxObjectives = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ArMicroscopeFilter_L = new System.Windows.Forms.ComboBox();
            this.Link_ArMicroscopeObjectiveRadialPosition_U = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeObjectiveRadialPosition_E = new System.Windows.Forms.TextBox();
            this.Link_ArMicroscopeObjectiveRadialPosition_D = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeFocusCorrectionFactor_D = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeFocusCorrectionFactor_E = new System.Windows.Forms.TextBox();
            this.Link_ArMicroscopeFocusCorrectionFactor_U = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeInitialLocationOffset_D = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeInitialLocationOffset_E = new System.Windows.Forms.TextBox();
            this.Link_ArMicroscopeInitialLocationOffset_U = new System.Windows.Forms.Label();
            this.Link_ArMicroscopePolarizationOn_E = new System.Windows.Forms.CheckBox();
            this.label16 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.Link_ARMicroscopeIlluminationEntered__E)).BeginInit();
            this.illuminationGroupBox.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.illuminationOnOffPanel.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.focusGroupBox.SuspendLayout();
            this.focusPanel.SuspendLayout();
            this.focusEntryPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Link_ArMicroscopePiezoPositionEntered__E)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.mainPanel.SuspendLayout();
            this.cameraNamePanel.SuspendLayout();
            this.runningInformationGroupBox.SuspendLayout();
            this.runningInformationPanel.SuspendLayout();
            this.testRunningPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRecordingTest)).BeginInit();
            this.videoRunningPanel.SuspendLayout();
            this.recordingStatusPanel.SuspendLayout();
            this.timeLeftAndFrameCountPanel.SuspendLayout();
            this.recordingTimeLeftPanel.SuspendLayout();
            this.frameCountPanel.SuspendLayout();
            this.threeDStackRunningPanel.SuspendLayout();
            this.summaryPanel.SuspendLayout();
            this.frameRateSummaryPanel.SuspendLayout();
            this.exposureTimeSummaryPanel.SuspendLayout();
            this.settingsPanel.SuspendLayout();
            this.instrumentPanel.SuspendLayout();
            this.cameraSettingsPanel.SuspendLayout();
            this.cameraPanel.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.groupBoxFrameRate.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.flowLayoutPanel12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Link_ArMicroscopeFrameRateEntered__E)).BeginInit();
            this.groupBoxExposureTime.SuspendLayout();
            this.flowLayoutPanel13.SuspendLayout();
            this.flowLayoutPanel14.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Link_ArMicroscopeExposureTimeEntered__E)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.flowLayoutPanel15.SuspendLayout();
            this.flowLayoutPanel17.SuspendLayout();
            this.panelGainSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Link_ArMicroscopeGainEntered__E)).BeginInit();
            this.capturePanel.SuspendLayout();
            this.imageGroupBox.SuspendLayout();
            this.flowLayoutPanel7.SuspendLayout();
            this.videoGroupBox.SuspendLayout();
            this.flowLayoutPanel10.SuspendLayout();
            this.videoSettingsPanel.SuspendLayout();
            this.panelVideo.SuspendLayout();
            this.motorCommandPanel.SuspendLayout();
            this.estimatedFrameCountPanel.SuspendLayout();
            this.estimatedFrameCountPerStackPanel.SuspendLayout();
            this.singleVideoPanel.SuspendLayout();
            this.timeLapseVideoPanel.SuspendLayout();
            this.flowLayoutPanel9.SuspendLayout();
            this.panel3DStack.SuspendLayout();
            this.objectivesPanel.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // Link_ARMicroscopeIlluminationEntered__E
            // 
            resources.ApplyResources(this.Link_ARMicroscopeIlluminationEntered__E, "Link_ARMicroscopeIlluminationEntered__E");
            this.Link_ARMicroscopeIlluminationEntered__E.BackColor = System.Drawing.SystemColors.Window;
            this.Link_ARMicroscopeIlluminationEntered__E.Maximum = 100;
            this.Link_ARMicroscopeIlluminationEntered__E.Name = "Link_ARMicroscopeIlluminationEntered__E";
            this.Link_ARMicroscopeIlluminationEntered__E.TickFrequency = 10;
            // 
            // illuminationGroupBox
            // 
            resources.ApplyResources(this.illuminationGroupBox, "illuminationGroupBox");
            this.illuminationGroupBox.Controls.Add(this.flowLayoutPanel2);
            this.illuminationGroupBox.Name = "illuminationGroupBox";
            this.illuminationGroupBox.TabStop = false;
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.illuminationOnOffPanel);
            this.flowLayoutPanel2.Controls.Add(this.flowLayoutPanel3);
            this.flowLayoutPanel2.Controls.Add(this.Link_ARMicroscopeIlluminationEntered__E);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // illuminationOnOffPanel
            // 
            resources.ApplyResources(this.illuminationOnOffPanel, "illuminationOnOffPanel");
            this.illuminationOnOffPanel.Controls.Add(this.Link_ARMicroscopeIlluminationOn_0);
            this.illuminationOnOffPanel.Controls.Add(this.Link_ARMicroscopeIlluminationOn_1);
            this.illuminationOnOffPanel.Name = "illuminationOnOffPanel";
            // 
            // Link_ARMicroscopeIlluminationOn_0
            // 
            resources.ApplyResources(this.Link_ARMicroscopeIlluminationOn_0, "Link_ARMicroscopeIlluminationOn_0");
            this.Link_ARMicroscopeIlluminationOn_0.Name = "Link_ARMicroscopeIlluminationOn_0";
            this.Link_ARMicroscopeIlluminationOn_0.TabStop = true;
            this.Link_ARMicroscopeIlluminationOn_0.UseVisualStyleBackColor = true;
            this.Link_ARMicroscopeIlluminationOn_0.CheckedChanged += new System.EventHandler(this.illuminationOffButton_CheckedChanged);
            // 
            // Link_ARMicroscopeIlluminationOn_1
            // 
            resources.ApplyResources(this.Link_ARMicroscopeIlluminationOn_1, "Link_ARMicroscopeIlluminationOn_1");
            this.Link_ARMicroscopeIlluminationOn_1.Name = "Link_ARMicroscopeIlluminationOn_1";
            this.Link_ARMicroscopeIlluminationOn_1.TabStop = true;
            this.Link_ARMicroscopeIlluminationOn_1.UseVisualStyleBackColor = true;
            this.Link_ARMicroscopeIlluminationOn_1.CheckedChanged += new System.EventHandler(this.illuminationOnButton_CheckedChanged);
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.Controls.Add(this.label5);
            this.flowLayoutPanel3.Controls.Add(this.Link_ARMicroscopeIllumination_E);
            this.flowLayoutPanel3.Controls.Add(this.Link_ARMicroscopeIlluminationEntered_D);
            this.flowLayoutPanel3.Controls.Add(this.Link_ARMicroscopeIlluminationEntered_E);
            this.flowLayoutPanel3.Controls.Add(this.Link_ARMicroscopeIlluminationEntered_U);
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // Link_ARMicroscopeIllumination_E
            // 
            resources.ApplyResources(this.Link_ARMicroscopeIllumination_E, "Link_ARMicroscopeIllumination_E");
            this.Link_ARMicroscopeIllumination_E.Name = "Link_ARMicroscopeIllumination_E";
            // 
            // Link_ARMicroscopeIlluminationEntered_D
            // 
            resources.ApplyResources(this.Link_ARMicroscopeIlluminationEntered_D, "Link_ARMicroscopeIlluminationEntered_D");
            this.Link_ARMicroscopeIlluminationEntered_D.Name = "Link_ARMicroscopeIlluminationEntered_D";
            // 
            // Link_ARMicroscopeIlluminationEntered_E
            // 
            resources.ApplyResources(this.Link_ARMicroscopeIlluminationEntered_E, "Link_ARMicroscopeIlluminationEntered_E");
            this.Link_ARMicroscopeIlluminationEntered_E.Name = "Link_ARMicroscopeIlluminationEntered_E";
            // 
            // Link_ARMicroscopeIlluminationEntered_U
            // 
            resources.ApplyResources(this.Link_ARMicroscopeIlluminationEntered_U, "Link_ARMicroscopeIlluminationEntered_U");
            this.Link_ARMicroscopeIlluminationEntered_U.Name = "Link_ARMicroscopeIlluminationEntered_U";
            // 
            // focusGroupBox
            // 
            resources.ApplyResources(this.focusGroupBox, "focusGroupBox");
            this.focusGroupBox.Controls.Add(this.focusPanel);
            this.focusGroupBox.Name = "focusGroupBox";
            this.focusGroupBox.TabStop = false;
            // 
            // focusPanel
            // 
            resources.ApplyResources(this.focusPanel, "focusPanel");
            this.focusPanel.Controls.Add(this.focusEntryPanel);
            this.focusPanel.Controls.Add(this.Link_ArMicroscopePiezoPositionEntered__E);
            this.focusPanel.Name = "focusPanel";
            // 
            // focusEntryPanel
            // 
            resources.ApplyResources(this.focusEntryPanel, "focusEntryPanel");
            this.focusEntryPanel.Controls.Add(this.label6);
            this.focusEntryPanel.Controls.Add(this.Link_ArMicroscopePiezoPosition_E);
            this.focusEntryPanel.Controls.Add(this.Link_ArMicroscopePiezoPositionEntered_D);
            this.focusEntryPanel.Controls.Add(this.Link_ArMicroscopePiezoPositionEntered_E);
            this.focusEntryPanel.Controls.Add(this.Link_ArMicroscopePiezoPositionEntered_U);
            this.focusEntryPanel.Name = "focusEntryPanel";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // Link_ArMicroscopePiezoPosition_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopePiezoPosition_E, "Link_ArMicroscopePiezoPosition_E");
            this.Link_ArMicroscopePiezoPosition_E.Name = "Link_ArMicroscopePiezoPosition_E";
            // 
            // Link_ArMicroscopePiezoPositionEntered_D
            // 
            resources.ApplyResources(this.Link_ArMicroscopePiezoPositionEntered_D, "Link_ArMicroscopePiezoPositionEntered_D");
            this.Link_ArMicroscopePiezoPositionEntered_D.Name = "Link_ArMicroscopePiezoPositionEntered_D";
            // 
            // Link_ArMicroscopePiezoPositionEntered_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopePiezoPositionEntered_E, "Link_ArMicroscopePiezoPositionEntered_E");
            this.Link_ArMicroscopePiezoPositionEntered_E.Name = "Link_ArMicroscopePiezoPositionEntered_E";
            // 
            // Link_ArMicroscopePiezoPositionEntered_U
            // 
            resources.ApplyResources(this.Link_ArMicroscopePiezoPositionEntered_U, "Link_ArMicroscopePiezoPositionEntered_U");
            this.Link_ArMicroscopePiezoPositionEntered_U.Name = "Link_ArMicroscopePiezoPositionEntered_U";
            // 
            // Link_ArMicroscopePiezoPositionEntered__E
            // 
            resources.ApplyResources(this.Link_ArMicroscopePiezoPositionEntered__E, "Link_ArMicroscopePiezoPositionEntered__E");
            this.Link_ArMicroscopePiezoPositionEntered__E.Maximum = 100;
            this.Link_ArMicroscopePiezoPositionEntered__E.Name = "Link_ArMicroscopePiezoPositionEntered__E";
            this.Link_ArMicroscopePiezoPositionEntered__E.TickFrequency = 10;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Controls.Add(this.cameraNamePanel);
            this.mainPanel.Controls.Add(this.runningInformationGroupBox);
            this.mainPanel.Controls.Add(this.checkBoxShowSettings);
            this.mainPanel.Controls.Add(this.summaryPanel);
            this.mainPanel.Controls.Add(this.settingsPanel);
            this.mainPanel.Name = "mainPanel";
            // 
            // cameraNamePanel
            // 
            resources.ApplyResources(this.cameraNamePanel, "cameraNamePanel");
            this.cameraNamePanel.Controls.Add(this.label4);
            this.cameraNamePanel.Controls.Add(this.Link_ARMicroscopeCameraName_E);
            this.cameraNamePanel.Name = "cameraNamePanel";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // Link_ARMicroscopeCameraName_E
            // 
            resources.ApplyResources(this.Link_ARMicroscopeCameraName_E, "Link_ARMicroscopeCameraName_E");
            this.Link_ARMicroscopeCameraName_E.Name = "Link_ARMicroscopeCameraName_E";
            // 
            // runningInformationGroupBox
            // 
            resources.ApplyResources(this.runningInformationGroupBox, "runningInformationGroupBox");
            this.runningInformationGroupBox.Controls.Add(this.runningInformationPanel);
            this.runningInformationGroupBox.Name = "runningInformationGroupBox";
            this.runningInformationGroupBox.TabStop = false;
            // 
            // runningInformationPanel
            // 
            resources.ApplyResources(this.runningInformationPanel, "runningInformationPanel");
            this.runningInformationPanel.Controls.Add(this.testRunningPanel, 0, 0);
            this.runningInformationPanel.Controls.Add(this.videoRunningPanel, 0, 1);
            this.runningInformationPanel.Name = "runningInformationPanel";
            // 
            // testRunningPanel
            // 
            resources.ApplyResources(this.testRunningPanel, "testRunningPanel");
            this.testRunningPanel.BackColor = System.Drawing.SystemColors.Window;
            this.testRunningPanel.Controls.Add(this.Link_ArMicroscopeRecordingTypeRunning__E, 1, 0);
            this.testRunningPanel.Controls.Add(this.pictureBoxRecordingTest, 0, 0);
            this.testRunningPanel.Controls.Add(this.runningLabel, 1, 0);
            this.testRunningPanel.Name = "testRunningPanel";
            // 
            // Link_ArMicroscopeRecordingTypeRunning__E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingTypeRunning__E, "Link_ArMicroscopeRecordingTypeRunning__E");
            this.Link_ArMicroscopeRecordingTypeRunning__E.Name = "Link_ArMicroscopeRecordingTypeRunning__E";
            // 
            // pictureBoxRecordingTest
            // 
            this.pictureBoxRecordingTest.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.nav_plain_red;
            resources.ApplyResources(this.pictureBoxRecordingTest, "pictureBoxRecordingTest");
            this.pictureBoxRecordingTest.Name = "pictureBoxRecordingTest";
            this.pictureBoxRecordingTest.TabStop = false;
            // 
            // runningLabel
            // 
            resources.ApplyResources(this.runningLabel, "runningLabel");
            this.runningLabel.Name = "runningLabel";
            // 
            // videoRunningPanel
            // 
            resources.ApplyResources(this.videoRunningPanel, "videoRunningPanel");
            this.videoRunningPanel.Controls.Add(this.recordingStatusPanel, 0, 0);
            this.videoRunningPanel.Controls.Add(this.timeLeftAndFrameCountPanel, 0, 1);
            this.videoRunningPanel.Controls.Add(this.threeDStackRunningPanel, 0, 2);
            this.videoRunningPanel.Name = "videoRunningPanel";
            // 
            // recordingStatusPanel
            // 
            resources.ApplyResources(this.recordingStatusPanel, "recordingStatusPanel");
            this.recordingStatusPanel.Controls.Add(this.label11);
            this.recordingStatusPanel.Controls.Add(this.Link_ArMicroscopeVideoRecordingStatus_E);
            this.recordingStatusPanel.Name = "recordingStatusPanel";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // Link_ArMicroscopeVideoRecordingStatus_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeVideoRecordingStatus_E, "Link_ArMicroscopeVideoRecordingStatus_E");
            this.Link_ArMicroscopeVideoRecordingStatus_E.Name = "Link_ArMicroscopeVideoRecordingStatus_E";
            // 
            // timeLeftAndFrameCountPanel
            // 
            resources.ApplyResources(this.timeLeftAndFrameCountPanel, "timeLeftAndFrameCountPanel");
            this.timeLeftAndFrameCountPanel.Controls.Add(this.recordingTimeLeftPanel, 0, 0);
            this.timeLeftAndFrameCountPanel.Controls.Add(this.frameCountPanel, 1, 0);
            this.timeLeftAndFrameCountPanel.Name = "timeLeftAndFrameCountPanel";
            // 
            // recordingTimeLeftPanel
            // 
            resources.ApplyResources(this.recordingTimeLeftPanel, "recordingTimeLeftPanel");
            this.recordingTimeLeftPanel.Controls.Add(this.Link_ArMicroscopeRecordingTimeLeft_U, 2, 0);
            this.recordingTimeLeftPanel.Controls.Add(this.Link_ArMicroscopeRecordingTimeLeft_E, 1, 0);
            this.recordingTimeLeftPanel.Controls.Add(this.label12, 0, 0);
            this.recordingTimeLeftPanel.Name = "recordingTimeLeftPanel";
            // 
            // Link_ArMicroscopeRecordingTimeLeft_U
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingTimeLeft_U, "Link_ArMicroscopeRecordingTimeLeft_U");
            this.Link_ArMicroscopeRecordingTimeLeft_U.Name = "Link_ArMicroscopeRecordingTimeLeft_U";
            // 
            // Link_ArMicroscopeRecordingTimeLeft_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingTimeLeft_E, "Link_ArMicroscopeRecordingTimeLeft_E");
            this.Link_ArMicroscopeRecordingTimeLeft_E.Name = "Link_ArMicroscopeRecordingTimeLeft_E";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // frameCountPanel
            // 
            resources.ApplyResources(this.frameCountPanel, "frameCountPanel");
            this.frameCountPanel.Controls.Add(this.Link_ArMicroscopeFrameCount_E, 1, 0);
            this.frameCountPanel.Controls.Add(this.label10, 0, 0);
            this.frameCountPanel.Name = "frameCountPanel";
            // 
            // Link_ArMicroscopeFrameCount_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeFrameCount_E, "Link_ArMicroscopeFrameCount_E");
            this.Link_ArMicroscopeFrameCount_E.Name = "Link_ArMicroscopeFrameCount_E";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // threeDStackRunningPanel
            // 
            resources.ApplyResources(this.threeDStackRunningPanel, "threeDStackRunningPanel");
            this.threeDStackRunningPanel.Controls.Add(this.Link_ArMicroscopePiezoPosition__U, 4, 0);
            this.threeDStackRunningPanel.Controls.Add(this.Link_ArMicroscopePiezoPosition__E, 3, 0);
            this.threeDStackRunningPanel.Controls.Add(this.label14, 2, 0);
            this.threeDStackRunningPanel.Controls.Add(this.Link_ARMicroscope3DStackNumber_E, 1, 0);
            this.threeDStackRunningPanel.Controls.Add(this.label13, 0, 0);
            this.threeDStackRunningPanel.Name = "threeDStackRunningPanel";
            // 
            // Link_ArMicroscopePiezoPosition__U
            // 
            resources.ApplyResources(this.Link_ArMicroscopePiezoPosition__U, "Link_ArMicroscopePiezoPosition__U");
            this.Link_ArMicroscopePiezoPosition__U.Name = "Link_ArMicroscopePiezoPosition__U";
            // 
            // Link_ArMicroscopePiezoPosition__E
            // 
            resources.ApplyResources(this.Link_ArMicroscopePiezoPosition__E, "Link_ArMicroscopePiezoPosition__E");
            this.Link_ArMicroscopePiezoPosition__E.Name = "Link_ArMicroscopePiezoPosition__E";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // Link_ARMicroscope3DStackNumber_E
            // 
            resources.ApplyResources(this.Link_ARMicroscope3DStackNumber_E, "Link_ARMicroscope3DStackNumber_E");
            this.Link_ARMicroscope3DStackNumber_E.Name = "Link_ARMicroscope3DStackNumber_E";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // checkBoxShowSettings
            // 
            resources.ApplyResources(this.checkBoxShowSettings, "checkBoxShowSettings");
            this.checkBoxShowSettings.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.checkBoxShowSettings.Checked = true;
            this.checkBoxShowSettings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowSettings.Name = "checkBoxShowSettings";
            this.checkBoxShowSettings.UseVisualStyleBackColor = false;
            this.checkBoxShowSettings.CheckedChanged += new System.EventHandler(this.checkBoxShowSettings_CheckedChanged);
            // 
            // summaryPanel
            // 
            resources.ApplyResources(this.summaryPanel, "summaryPanel");
            this.summaryPanel.Controls.Add(this.frameRateSummaryPanel);
            this.summaryPanel.Controls.Add(this.exposureTimeSummaryPanel);
            this.summaryPanel.Name = "summaryPanel";
            // 
            // frameRateSummaryPanel
            // 
            resources.ApplyResources(this.frameRateSummaryPanel, "frameRateSummaryPanel");
            this.frameRateSummaryPanel.Controls.Add(this.label3);
            this.frameRateSummaryPanel.Controls.Add(this.Link_ArMicroscopeFrameRateEntered___E);
            this.frameRateSummaryPanel.Controls.Add(this.Link_ArMicroscopeFrameRateEntered__U);
            this.frameRateSummaryPanel.Name = "frameRateSummaryPanel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Link_ArMicroscopeFrameRateEntered___E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeFrameRateEntered___E, "Link_ArMicroscopeFrameRateEntered___E");
            this.Link_ArMicroscopeFrameRateEntered___E.Name = "Link_ArMicroscopeFrameRateEntered___E";
            // 
            // Link_ArMicroscopeFrameRateEntered__U
            // 
            resources.ApplyResources(this.Link_ArMicroscopeFrameRateEntered__U, "Link_ArMicroscopeFrameRateEntered__U");
            this.Link_ArMicroscopeFrameRateEntered__U.Name = "Link_ArMicroscopeFrameRateEntered__U";
            // 
            // exposureTimeSummaryPanel
            // 
            resources.ApplyResources(this.exposureTimeSummaryPanel, "exposureTimeSummaryPanel");
            this.exposureTimeSummaryPanel.Controls.Add(this.label2);
            this.exposureTimeSummaryPanel.Controls.Add(this.Link_ArMicroscopeExposureTimeEntered___E);
            this.exposureTimeSummaryPanel.Controls.Add(this.Link_ArMicroscopeExposureTimeEntered__U);
            this.exposureTimeSummaryPanel.Name = "exposureTimeSummaryPanel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Link_ArMicroscopeExposureTimeEntered___E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeExposureTimeEntered___E, "Link_ArMicroscopeExposureTimeEntered___E");
            this.Link_ArMicroscopeExposureTimeEntered___E.Name = "Link_ArMicroscopeExposureTimeEntered___E";
            // 
            // Link_ArMicroscopeExposureTimeEntered__U
            // 
            resources.ApplyResources(this.Link_ArMicroscopeExposureTimeEntered__U, "Link_ArMicroscopeExposureTimeEntered__U");
            this.Link_ArMicroscopeExposureTimeEntered__U.Name = "Link_ArMicroscopeExposureTimeEntered__U";
            // 
            // settingsPanel
            // 
            resources.ApplyResources(this.settingsPanel, "settingsPanel");
            this.settingsPanel.Controls.Add(this.instrumentExpander);
            this.settingsPanel.Controls.Add(this.instrumentPanel);
            this.settingsPanel.Controls.Add(this.cameraSettingsPanel);
            this.settingsPanel.Name = "settingsPanel";
            // 
            // instrumentExpander
            // 
            this.instrumentExpander.AttachedPanel = this.instrumentPanel;
            resources.ApplyResources(this.instrumentExpander, "instrumentExpander");
            this.instrumentExpander.BackColor = System.Drawing.Color.Transparent;
            this.instrumentExpander.ExclusiveOpen = false;
            this.instrumentExpander.ExpandedState = true;
            this.instrumentExpander.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.instrumentExpander.ForwardFocus = false;
            this.instrumentExpander.Name = "instrumentExpander";
            this.instrumentExpander.SimpleExpander = true;
            // 
            // instrumentPanel
            // 
            resources.ApplyResources(this.instrumentPanel, "instrumentPanel");
            this.instrumentPanel.Controls.Add(this.illuminationGroupBox);
            this.instrumentPanel.Controls.Add(this.focusGroupBox);
            this.instrumentPanel.Name = "instrumentPanel";
            // 
            // cameraSettingsPanel
            // 
            resources.ApplyResources(this.cameraSettingsPanel, "cameraSettingsPanel");
            this.cameraSettingsPanel.Controls.Add(this.cameraExpander);
            this.cameraSettingsPanel.Controls.Add(this.cameraPanel);
            this.cameraSettingsPanel.Controls.Add(this.captureExpander);
            this.cameraSettingsPanel.Controls.Add(this.capturePanel);
            this.cameraSettingsPanel.Controls.Add(this.opticsExpander);
            this.cameraSettingsPanel.Controls.Add(this.objectivesPanel);
            this.cameraSettingsPanel.Name = "cameraSettingsPanel";
            // 
            // cameraExpander
            // 
            this.cameraExpander.AttachedPanel = this.cameraPanel;
            resources.ApplyResources(this.cameraExpander, "cameraExpander");
            this.cameraExpander.BackColor = System.Drawing.Color.Transparent;
            this.cameraExpander.ExclusiveOpen = true;
            this.cameraExpander.ExpandedState = true;
            this.cameraExpander.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.cameraExpander.ForwardFocus = false;
            this.cameraExpander.Name = "cameraExpander";
            this.cameraExpander.SimpleExpander = true;
            // 
            // cameraPanel
            // 
            resources.ApplyResources(this.cameraPanel, "cameraPanel");
            this.cameraPanel.Controls.Add(this.flowLayoutPanel4);
            this.cameraPanel.Name = "cameraPanel";
            // 
            // flowLayoutPanel4
            // 
            resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
            this.flowLayoutPanel4.Controls.Add(this.groupBoxFrameRate);
            this.flowLayoutPanel4.Controls.Add(this.groupBoxExposureTime);
            this.flowLayoutPanel4.Controls.Add(this.groupBox1);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            // 
            // groupBoxFrameRate
            // 
            resources.ApplyResources(this.groupBoxFrameRate, "groupBoxFrameRate");
            this.groupBoxFrameRate.Controls.Add(this.flowLayoutPanel5);
            this.groupBoxFrameRate.Name = "groupBoxFrameRate";
            this.groupBoxFrameRate.TabStop = false;
            // 
            // flowLayoutPanel5
            // 
            resources.ApplyResources(this.flowLayoutPanel5, "flowLayoutPanel5");
            this.flowLayoutPanel5.Controls.Add(this.flowLayoutPanel12);
            this.flowLayoutPanel5.Controls.Add(this.Link_ArMicroscopeFrameRateEntered__E);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            // 
            // flowLayoutPanel12
            // 
            resources.ApplyResources(this.flowLayoutPanel12, "flowLayoutPanel12");
            this.flowLayoutPanel12.Controls.Add(this.label8);
            this.flowLayoutPanel12.Controls.Add(this.Link_ArMicroscopeFrameRate_E);
            this.flowLayoutPanel12.Controls.Add(this.label20);
            this.flowLayoutPanel12.Controls.Add(this.Link_ArMicroscopeFrameRateEntered_E);
            this.flowLayoutPanel12.Controls.Add(this.Link_ArMicroscopeFrameRateEntered_U);
            this.flowLayoutPanel12.Name = "flowLayoutPanel12";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // Link_ArMicroscopeFrameRate_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeFrameRate_E, "Link_ArMicroscopeFrameRate_E");
            this.Link_ArMicroscopeFrameRate_E.Name = "Link_ArMicroscopeFrameRate_E";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // Link_ArMicroscopeFrameRateEntered_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeFrameRateEntered_E, "Link_ArMicroscopeFrameRateEntered_E");
            this.Link_ArMicroscopeFrameRateEntered_E.Name = "Link_ArMicroscopeFrameRateEntered_E";
            // 
            // Link_ArMicroscopeFrameRateEntered_U
            // 
            resources.ApplyResources(this.Link_ArMicroscopeFrameRateEntered_U, "Link_ArMicroscopeFrameRateEntered_U");
            this.Link_ArMicroscopeFrameRateEntered_U.Name = "Link_ArMicroscopeFrameRateEntered_U";
            // 
            // Link_ArMicroscopeFrameRateEntered__E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeFrameRateEntered__E, "Link_ArMicroscopeFrameRateEntered__E");
            this.Link_ArMicroscopeFrameRateEntered__E.Maximum = 100;
            this.Link_ArMicroscopeFrameRateEntered__E.Name = "Link_ArMicroscopeFrameRateEntered__E";
            this.Link_ArMicroscopeFrameRateEntered__E.TickFrequency = 10;
            // 
            // groupBoxExposureTime
            // 
            resources.ApplyResources(this.groupBoxExposureTime, "groupBoxExposureTime");
            this.groupBoxExposureTime.Controls.Add(this.flowLayoutPanel13);
            this.groupBoxExposureTime.Name = "groupBoxExposureTime";
            this.groupBoxExposureTime.TabStop = false;
            // 
            // flowLayoutPanel13
            // 
            resources.ApplyResources(this.flowLayoutPanel13, "flowLayoutPanel13");
            this.flowLayoutPanel13.Controls.Add(this.flowLayoutPanel14);
            this.flowLayoutPanel13.Controls.Add(this.Link_ArMicroscopeExposureTimeEntered__E);
            this.flowLayoutPanel13.Name = "flowLayoutPanel13";
            // 
            // flowLayoutPanel14
            // 
            resources.ApplyResources(this.flowLayoutPanel14, "flowLayoutPanel14");
            this.flowLayoutPanel14.Controls.Add(this.label9);
            this.flowLayoutPanel14.Controls.Add(this.Link_ArMicroscopeExposureTime_E);
            this.flowLayoutPanel14.Controls.Add(this.label23);
            this.flowLayoutPanel14.Controls.Add(this.Link_ArMicroscopeExposureTimeEntered_E);
            this.flowLayoutPanel14.Controls.Add(this.Link_ArMicroscopeExposureTimeEntered_U);
            this.flowLayoutPanel14.Name = "flowLayoutPanel14";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // Link_ArMicroscopeExposureTime_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeExposureTime_E, "Link_ArMicroscopeExposureTime_E");
            this.Link_ArMicroscopeExposureTime_E.Name = "Link_ArMicroscopeExposureTime_E";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // Link_ArMicroscopeExposureTimeEntered_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeExposureTimeEntered_E, "Link_ArMicroscopeExposureTimeEntered_E");
            this.Link_ArMicroscopeExposureTimeEntered_E.Name = "Link_ArMicroscopeExposureTimeEntered_E";
            // 
            // Link_ArMicroscopeExposureTimeEntered_U
            // 
            resources.ApplyResources(this.Link_ArMicroscopeExposureTimeEntered_U, "Link_ArMicroscopeExposureTimeEntered_U");
            this.Link_ArMicroscopeExposureTimeEntered_U.Name = "Link_ArMicroscopeExposureTimeEntered_U";
            // 
            // Link_ArMicroscopeExposureTimeEntered__E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeExposureTimeEntered__E, "Link_ArMicroscopeExposureTimeEntered__E");
            this.Link_ArMicroscopeExposureTimeEntered__E.Maximum = 100;
            this.Link_ArMicroscopeExposureTimeEntered__E.Name = "Link_ArMicroscopeExposureTimeEntered__E";
            this.Link_ArMicroscopeExposureTimeEntered__E.TickFrequency = 10;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.flowLayoutPanel15);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // flowLayoutPanel15
            // 
            resources.ApplyResources(this.flowLayoutPanel15, "flowLayoutPanel15");
            this.flowLayoutPanel15.Controls.Add(this.flowLayoutPanel17);
            this.flowLayoutPanel15.Controls.Add(this.panelGainSettings);
            this.flowLayoutPanel15.Controls.Add(this.Link_ArMicroscopeGainEntered__E);
            this.flowLayoutPanel15.Name = "flowLayoutPanel15";
            // 
            // flowLayoutPanel17
            // 
            resources.ApplyResources(this.flowLayoutPanel17, "flowLayoutPanel17");
            this.flowLayoutPanel17.Controls.Add(this.label17);
            this.flowLayoutPanel17.Controls.Add(this.Link_ArMicroscopeGainAuto_L);
            this.flowLayoutPanel17.Name = "flowLayoutPanel17";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // Link_ArMicroscopeGainAuto_L
            // 
            this.Link_ArMicroscopeGainAuto_L.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_ArMicroscopeGainAuto_L.FormattingEnabled = true;
            resources.ApplyResources(this.Link_ArMicroscopeGainAuto_L, "Link_ArMicroscopeGainAuto_L");
            this.Link_ArMicroscopeGainAuto_L.Name = "Link_ArMicroscopeGainAuto_L";
            this.Link_ArMicroscopeGainAuto_L.SelectedIndexChanged += new System.EventHandler(this.Link_ArMicroscopeGainAuto_L_SelectedIndexChanged);
            // 
            // panelGainSettings
            // 
            resources.ApplyResources(this.panelGainSettings, "panelGainSettings");
            this.panelGainSettings.Controls.Add(this.label22);
            this.panelGainSettings.Controls.Add(this.Link_ArMicroscopeGain_E);
            this.panelGainSettings.Controls.Add(this.label25);
            this.panelGainSettings.Controls.Add(this.Link_ArMicroscopeGainEntered_E);
            this.panelGainSettings.Controls.Add(this.Link_ArMicroscopeGainEntered_U);
            this.panelGainSettings.Name = "panelGainSettings";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // Link_ArMicroscopeGain_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeGain_E, "Link_ArMicroscopeGain_E");
            this.Link_ArMicroscopeGain_E.Name = "Link_ArMicroscopeGain_E";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // Link_ArMicroscopeGainEntered_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeGainEntered_E, "Link_ArMicroscopeGainEntered_E");
            this.Link_ArMicroscopeGainEntered_E.Name = "Link_ArMicroscopeGainEntered_E";
            // 
            // Link_ArMicroscopeGainEntered_U
            // 
            resources.ApplyResources(this.Link_ArMicroscopeGainEntered_U, "Link_ArMicroscopeGainEntered_U");
            this.Link_ArMicroscopeGainEntered_U.Name = "Link_ArMicroscopeGainEntered_U";
            // 
            // Link_ArMicroscopeGainEntered__E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeGainEntered__E, "Link_ArMicroscopeGainEntered__E");
            this.Link_ArMicroscopeGainEntered__E.Maximum = 100;
            this.Link_ArMicroscopeGainEntered__E.Name = "Link_ArMicroscopeGainEntered__E";
            this.Link_ArMicroscopeGainEntered__E.TickFrequency = 10;
            // 
            // captureExpander
            // 
            this.captureExpander.AttachedPanel = this.capturePanel;
            resources.ApplyResources(this.captureExpander, "captureExpander");
            this.captureExpander.BackColor = System.Drawing.Color.Transparent;
            this.captureExpander.ExclusiveOpen = true;
            this.captureExpander.ExpandedState = true;
            this.captureExpander.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.captureExpander.ForwardFocus = false;
            this.captureExpander.Name = "captureExpander";
            this.captureExpander.SimpleExpander = true;
            // 
            // capturePanel
            // 
            resources.ApplyResources(this.capturePanel, "capturePanel");
            this.capturePanel.Controls.Add(this.imageGroupBox);
            this.capturePanel.Controls.Add(this.videoGroupBox);
            this.capturePanel.Name = "capturePanel";
            // 
            // imageGroupBox
            // 
            resources.ApplyResources(this.imageGroupBox, "imageGroupBox");
            this.imageGroupBox.Controls.Add(this.flowLayoutPanel7);
            this.imageGroupBox.Name = "imageGroupBox";
            this.imageGroupBox.TabStop = false;
            // 
            // flowLayoutPanel7
            // 
            resources.ApplyResources(this.flowLayoutPanel7, "flowLayoutPanel7");
            this.flowLayoutPanel7.Controls.Add(this.Link_ARMicroscopeImageFormat_L);
            this.flowLayoutPanel7.Controls.Add(this.buttonCaptureImage);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            // 
            // Link_ARMicroscopeImageFormat_L
            // 
            this.Link_ARMicroscopeImageFormat_L.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_ARMicroscopeImageFormat_L.FormattingEnabled = true;
            resources.ApplyResources(this.Link_ARMicroscopeImageFormat_L, "Link_ARMicroscopeImageFormat_L");
            this.Link_ARMicroscopeImageFormat_L.Name = "Link_ARMicroscopeImageFormat_L";
            // 
            // buttonCaptureImage
            // 
            resources.ApplyResources(this.buttonCaptureImage, "buttonCaptureImage");
            this.buttonCaptureImage.Name = "buttonCaptureImage";
            this.buttonCaptureImage.UseVisualStyleBackColor = true;
            this.buttonCaptureImage.Click += new System.EventHandler(this.buttonCaptureImage_Click);
            // 
            // videoGroupBox
            // 
            resources.ApplyResources(this.videoGroupBox, "videoGroupBox");
            this.videoGroupBox.Controls.Add(this.flowLayoutPanel10);
            this.videoGroupBox.Name = "videoGroupBox";
            this.videoGroupBox.TabStop = false;
            // 
            // flowLayoutPanel10
            // 
            resources.ApplyResources(this.flowLayoutPanel10, "flowLayoutPanel10");
            this.flowLayoutPanel10.Controls.Add(this.videoSettingsPanel);
            this.flowLayoutPanel10.Controls.Add(this.panelVideo);
            this.flowLayoutPanel10.Name = "flowLayoutPanel10";
            // 
            // videoSettingsPanel
            // 
            resources.ApplyResources(this.videoSettingsPanel, "videoSettingsPanel");
            this.videoSettingsPanel.BackColor = System.Drawing.SystemColors.Window;
            this.videoSettingsPanel.Controls.Add(this.buttonCaptureVideo, 2, 0);
            this.videoSettingsPanel.Controls.Add(this.Link_ArMicroscopeRecordingType_L, 0, 0);
            this.videoSettingsPanel.Name = "videoSettingsPanel";
            // 
            // buttonCaptureVideo
            // 
            resources.ApplyResources(this.buttonCaptureVideo, "buttonCaptureVideo");
            this.buttonCaptureVideo.Name = "buttonCaptureVideo";
            this.buttonCaptureVideo.UseVisualStyleBackColor = true;
            this.buttonCaptureVideo.Click += new System.EventHandler(this.buttonCaptureVideo_Click);
            // 
            // Link_ArMicroscopeRecordingType_L
            // 
            this.Link_ArMicroscopeRecordingType_L.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_ArMicroscopeRecordingType_L.FormattingEnabled = true;
            resources.ApplyResources(this.Link_ArMicroscopeRecordingType_L, "Link_ArMicroscopeRecordingType_L");
            this.Link_ArMicroscopeRecordingType_L.Name = "Link_ArMicroscopeRecordingType_L";
            // 
            // panelVideo
            // 
            resources.ApplyResources(this.panelVideo, "panelVideo");
            this.panelVideo.Controls.Add(this.motorCommandPanel);
            this.panelVideo.Controls.Add(this.singleVideoPanel);
            this.panelVideo.Controls.Add(this.timeLapseVideoPanel);
            this.panelVideo.Controls.Add(this.panel3DStack);
            this.panelVideo.Name = "panelVideo";
            // 
            // motorCommandPanel
            // 
            resources.ApplyResources(this.motorCommandPanel, "motorCommandPanel");
            this.motorCommandPanel.Controls.Add(this.Link_ARMicroscopeDoWaitMotor_E);
            this.motorCommandPanel.Controls.Add(this.estimatedFrameCountPanel);
            this.motorCommandPanel.Controls.Add(this.estimatedFrameCountPerStackPanel);
            this.motorCommandPanel.Name = "motorCommandPanel";
            // 
            // Link_ARMicroscopeDoWaitMotor_E
            // 
            resources.ApplyResources(this.Link_ARMicroscopeDoWaitMotor_E, "Link_ARMicroscopeDoWaitMotor_E");
            this.Link_ARMicroscopeDoWaitMotor_E.Name = "Link_ARMicroscopeDoWaitMotor_E";
            this.Link_ARMicroscopeDoWaitMotor_E.UseVisualStyleBackColor = true;
            // 
            // estimatedFrameCountPanel
            // 
            resources.ApplyResources(this.estimatedFrameCountPanel, "estimatedFrameCountPanel");
            this.estimatedFrameCountPanel.Controls.Add(this.label1);
            this.estimatedFrameCountPanel.Controls.Add(this.Link_ArMicroscopeEstimatedFrameCount__E);
            this.estimatedFrameCountPanel.Name = "estimatedFrameCountPanel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Link_ArMicroscopeEstimatedFrameCount__E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeEstimatedFrameCount__E, "Link_ArMicroscopeEstimatedFrameCount__E");
            this.Link_ArMicroscopeEstimatedFrameCount__E.Name = "Link_ArMicroscopeEstimatedFrameCount__E";
            // 
            // estimatedFrameCountPerStackPanel
            // 
            resources.ApplyResources(this.estimatedFrameCountPerStackPanel, "estimatedFrameCountPerStackPanel");
            this.estimatedFrameCountPerStackPanel.Controls.Add(this.label15);
            this.estimatedFrameCountPerStackPanel.Controls.Add(this.Link_ArMicroscopeEstimatedFrameCount___E);
            this.estimatedFrameCountPerStackPanel.Name = "estimatedFrameCountPerStackPanel";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // Link_ArMicroscopeEstimatedFrameCount___E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeEstimatedFrameCount___E, "Link_ArMicroscopeEstimatedFrameCount___E");
            this.Link_ArMicroscopeEstimatedFrameCount___E.Name = "Link_ArMicroscopeEstimatedFrameCount___E";
            // 
            // singleVideoPanel
            // 
            resources.ApplyResources(this.singleVideoPanel, "singleVideoPanel");
            this.singleVideoPanel.Controls.Add(this.Link_ArMicroscopeVideoCompressed_E, 0, 3);
            this.singleVideoPanel.Controls.Add(this.Link_ArMicroscopeRecordingDelayTime_U, 2, 1);
            this.singleVideoPanel.Controls.Add(this.Link_ArMicroscopeRecordingDelayTime_E, 1, 1);
            this.singleVideoPanel.Controls.Add(this.Link_ArMicroscopeRecordingDelayTime_D, 0, 1);
            this.singleVideoPanel.Controls.Add(this.Link_ARMicroscopeVideoFormat_L, 1, 2);
            this.singleVideoPanel.Controls.Add(this.Link_ARMicroscopeVideoFormat_D, 0, 2);
            this.singleVideoPanel.Controls.Add(this.Link_ArMicroscopeRecordingLength_D, 0, 0);
            this.singleVideoPanel.Controls.Add(this.Link_ArMicroscopeRecordingLength_E, 1, 0);
            this.singleVideoPanel.Controls.Add(this.Link_ArMicroscopeRecordingLength_U, 2, 0);
            this.singleVideoPanel.Name = "singleVideoPanel";
            // 
            // Link_ArMicroscopeVideoCompressed_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeVideoCompressed_E, "Link_ArMicroscopeVideoCompressed_E");
            this.singleVideoPanel.SetColumnSpan(this.Link_ArMicroscopeVideoCompressed_E, 3);
            this.Link_ArMicroscopeVideoCompressed_E.Name = "Link_ArMicroscopeVideoCompressed_E";
            this.Link_ArMicroscopeVideoCompressed_E.UseVisualStyleBackColor = true;
            // 
            // Link_ArMicroscopeRecordingDelayTime_U
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingDelayTime_U, "Link_ArMicroscopeRecordingDelayTime_U");
            this.Link_ArMicroscopeRecordingDelayTime_U.Name = "Link_ArMicroscopeRecordingDelayTime_U";
            // 
            // Link_ArMicroscopeRecordingDelayTime_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingDelayTime_E, "Link_ArMicroscopeRecordingDelayTime_E");
            this.Link_ArMicroscopeRecordingDelayTime_E.Name = "Link_ArMicroscopeRecordingDelayTime_E";
            // 
            // Link_ArMicroscopeRecordingDelayTime_D
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingDelayTime_D, "Link_ArMicroscopeRecordingDelayTime_D");
            this.Link_ArMicroscopeRecordingDelayTime_D.Name = "Link_ArMicroscopeRecordingDelayTime_D";
            // 
            // Link_ARMicroscopeVideoFormat_L
            // 
            this.singleVideoPanel.SetColumnSpan(this.Link_ARMicroscopeVideoFormat_L, 2);
            this.Link_ARMicroscopeVideoFormat_L.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_ARMicroscopeVideoFormat_L.FormattingEnabled = true;
            this.Link_ARMicroscopeVideoFormat_L.Items.AddRange(new object[] {
            resources.GetString("Link_ARMicroscopeVideoFormat_L.Items"),
            resources.GetString("Link_ARMicroscopeVideoFormat_L.Items1"),
            resources.GetString("Link_ARMicroscopeVideoFormat_L.Items2"),
            resources.GetString("Link_ARMicroscopeVideoFormat_L.Items3"),
            resources.GetString("Link_ARMicroscopeVideoFormat_L.Items4"),
            resources.GetString("Link_ARMicroscopeVideoFormat_L.Items5")});
            resources.ApplyResources(this.Link_ARMicroscopeVideoFormat_L, "Link_ARMicroscopeVideoFormat_L");
            this.Link_ARMicroscopeVideoFormat_L.Name = "Link_ARMicroscopeVideoFormat_L";
            // 
            // Link_ARMicroscopeVideoFormat_D
            // 
            resources.ApplyResources(this.Link_ARMicroscopeVideoFormat_D, "Link_ARMicroscopeVideoFormat_D");
            this.Link_ARMicroscopeVideoFormat_D.Name = "Link_ARMicroscopeVideoFormat_D";
            // 
            // Link_ArMicroscopeRecordingLength_D
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingLength_D, "Link_ArMicroscopeRecordingLength_D");
            this.Link_ArMicroscopeRecordingLength_D.Name = "Link_ArMicroscopeRecordingLength_D";
            // 
            // Link_ArMicroscopeRecordingLength_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingLength_E, "Link_ArMicroscopeRecordingLength_E");
            this.Link_ArMicroscopeRecordingLength_E.Name = "Link_ArMicroscopeRecordingLength_E";
            // 
            // Link_ArMicroscopeRecordingLength_U
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingLength_U, "Link_ArMicroscopeRecordingLength_U");
            this.Link_ArMicroscopeRecordingLength_U.Name = "Link_ArMicroscopeRecordingLength_U";
            // 
            // timeLapseVideoPanel
            // 
            resources.ApplyResources(this.timeLapseVideoPanel, "timeLapseVideoPanel");
            this.timeLapseVideoPanel.Controls.Add(this.Link_ArMicroscopeRecordingDelayTime__U, 2, 1);
            this.timeLapseVideoPanel.Controls.Add(this.Link_ArMicroscopeRecordingDelayTime__E, 1, 1);
            this.timeLapseVideoPanel.Controls.Add(this.Link_ArMicroscopeRecordingDelayTime__D, 0, 1);
            this.timeLapseVideoPanel.Controls.Add(this.Link_ARMicroscopeVideoFormat__L, 1, 6);
            this.timeLapseVideoPanel.Controls.Add(this.Link_ARMicroscopeImageFormat__L, 1, 5);
            this.timeLapseVideoPanel.Controls.Add(this.Link_ARMicroscopeImageFormat__D, 0, 5);
            this.timeLapseVideoPanel.Controls.Add(this.flowLayoutPanel9, 0, 4);
            this.timeLapseVideoPanel.Controls.Add(this.Link_ArMicroscopeRecordingLength__D, 0, 0);
            this.timeLapseVideoPanel.Controls.Add(this.Link_ArMicroscopeRecordingLength__E, 1, 0);
            this.timeLapseVideoPanel.Controls.Add(this.Link_ArMicroscopeRecordingLength__U, 2, 0);
            this.timeLapseVideoPanel.Controls.Add(this.Link_ArMicroscopeRecordingTimeLapse_D, 0, 2);
            this.timeLapseVideoPanel.Controls.Add(this.Link_ArMicroscopeRecordingTimeLapse_E, 1, 2);
            this.timeLapseVideoPanel.Controls.Add(this.Link_ArMicroscopeRecordingTimeLapse_U, 2, 2);
            this.timeLapseVideoPanel.Controls.Add(this.Link_ARMicroscopeVideoFormat__D, 0, 6);
            this.timeLapseVideoPanel.Controls.Add(this.Link_ArMicroscopeVideoCompressed__E, 0, 7);
            this.timeLapseVideoPanel.Controls.Add(this.Link_ArMicroscopeStrobeLighting_E, 0, 3);
            this.timeLapseVideoPanel.Name = "timeLapseVideoPanel";
            // 
            // Link_ArMicroscopeRecordingDelayTime__U
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingDelayTime__U, "Link_ArMicroscopeRecordingDelayTime__U");
            this.Link_ArMicroscopeRecordingDelayTime__U.Name = "Link_ArMicroscopeRecordingDelayTime__U";
            // 
            // Link_ArMicroscopeRecordingDelayTime__E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingDelayTime__E, "Link_ArMicroscopeRecordingDelayTime__E");
            this.Link_ArMicroscopeRecordingDelayTime__E.Name = "Link_ArMicroscopeRecordingDelayTime__E";
            // 
            // Link_ArMicroscopeRecordingDelayTime__D
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingDelayTime__D, "Link_ArMicroscopeRecordingDelayTime__D");
            this.Link_ArMicroscopeRecordingDelayTime__D.Name = "Link_ArMicroscopeRecordingDelayTime__D";
            // 
            // Link_ARMicroscopeVideoFormat__L
            // 
            this.timeLapseVideoPanel.SetColumnSpan(this.Link_ARMicroscopeVideoFormat__L, 2);
            this.Link_ARMicroscopeVideoFormat__L.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_ARMicroscopeVideoFormat__L.FormattingEnabled = true;
            this.Link_ARMicroscopeVideoFormat__L.Items.AddRange(new object[] {
            resources.GetString("Link_ARMicroscopeVideoFormat__L.Items")});
            resources.ApplyResources(this.Link_ARMicroscopeVideoFormat__L, "Link_ARMicroscopeVideoFormat__L");
            this.Link_ARMicroscopeVideoFormat__L.Name = "Link_ARMicroscopeVideoFormat__L";
            // 
            // Link_ARMicroscopeImageFormat__L
            // 
            this.timeLapseVideoPanel.SetColumnSpan(this.Link_ARMicroscopeImageFormat__L, 2);
            this.Link_ARMicroscopeImageFormat__L.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_ARMicroscopeImageFormat__L.FormattingEnabled = true;
            this.Link_ARMicroscopeImageFormat__L.Items.AddRange(new object[] {
            resources.GetString("Link_ARMicroscopeImageFormat__L.Items"),
            resources.GetString("Link_ARMicroscopeImageFormat__L.Items1"),
            resources.GetString("Link_ARMicroscopeImageFormat__L.Items2"),
            resources.GetString("Link_ARMicroscopeImageFormat__L.Items3"),
            resources.GetString("Link_ARMicroscopeImageFormat__L.Items4"),
            resources.GetString("Link_ARMicroscopeImageFormat__L.Items5")});
            resources.ApplyResources(this.Link_ARMicroscopeImageFormat__L, "Link_ARMicroscopeImageFormat__L");
            this.Link_ARMicroscopeImageFormat__L.Name = "Link_ARMicroscopeImageFormat__L";
            // 
            // Link_ARMicroscopeImageFormat__D
            // 
            resources.ApplyResources(this.Link_ARMicroscopeImageFormat__D, "Link_ARMicroscopeImageFormat__D");
            this.Link_ARMicroscopeImageFormat__D.Name = "Link_ARMicroscopeImageFormat__D";
            // 
            // flowLayoutPanel9
            // 
            resources.ApplyResources(this.flowLayoutPanel9, "flowLayoutPanel9");
            this.timeLapseVideoPanel.SetColumnSpan(this.flowLayoutPanel9, 3);
            this.flowLayoutPanel9.Controls.Add(this.Link_ArMicroscopeRecordingTimeLapseImageOrVideo_0);
            this.flowLayoutPanel9.Controls.Add(this.Link_ArMicroscopeRecordingTimeLapseImageOrVideo_1);
            this.flowLayoutPanel9.Name = "flowLayoutPanel9";
            // 
            // Link_ArMicroscopeRecordingTimeLapseImageOrVideo_0
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingTimeLapseImageOrVideo_0, "Link_ArMicroscopeRecordingTimeLapseImageOrVideo_0");
            this.Link_ArMicroscopeRecordingTimeLapseImageOrVideo_0.Name = "Link_ArMicroscopeRecordingTimeLapseImageOrVideo_0";
            this.Link_ArMicroscopeRecordingTimeLapseImageOrVideo_0.TabStop = true;
            this.Link_ArMicroscopeRecordingTimeLapseImageOrVideo_0.UseVisualStyleBackColor = true;
            // 
            // Link_ArMicroscopeRecordingTimeLapseImageOrVideo_1
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingTimeLapseImageOrVideo_1, "Link_ArMicroscopeRecordingTimeLapseImageOrVideo_1");
            this.Link_ArMicroscopeRecordingTimeLapseImageOrVideo_1.Name = "Link_ArMicroscopeRecordingTimeLapseImageOrVideo_1";
            this.Link_ArMicroscopeRecordingTimeLapseImageOrVideo_1.TabStop = true;
            this.Link_ArMicroscopeRecordingTimeLapseImageOrVideo_1.UseVisualStyleBackColor = true;
            // 
            // Link_ArMicroscopeRecordingLength__D
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingLength__D, "Link_ArMicroscopeRecordingLength__D");
            this.Link_ArMicroscopeRecordingLength__D.Name = "Link_ArMicroscopeRecordingLength__D";
            // 
            // Link_ArMicroscopeRecordingLength__E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingLength__E, "Link_ArMicroscopeRecordingLength__E");
            this.Link_ArMicroscopeRecordingLength__E.Name = "Link_ArMicroscopeRecordingLength__E";
            // 
            // Link_ArMicroscopeRecordingLength__U
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingLength__U, "Link_ArMicroscopeRecordingLength__U");
            this.Link_ArMicroscopeRecordingLength__U.Name = "Link_ArMicroscopeRecordingLength__U";
            // 
            // Link_ArMicroscopeRecordingTimeLapse_D
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingTimeLapse_D, "Link_ArMicroscopeRecordingTimeLapse_D");
            this.Link_ArMicroscopeRecordingTimeLapse_D.Name = "Link_ArMicroscopeRecordingTimeLapse_D";
            // 
            // Link_ArMicroscopeRecordingTimeLapse_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingTimeLapse_E, "Link_ArMicroscopeRecordingTimeLapse_E");
            this.Link_ArMicroscopeRecordingTimeLapse_E.Name = "Link_ArMicroscopeRecordingTimeLapse_E";
            // 
            // Link_ArMicroscopeRecordingTimeLapse_U
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingTimeLapse_U, "Link_ArMicroscopeRecordingTimeLapse_U");
            this.Link_ArMicroscopeRecordingTimeLapse_U.Name = "Link_ArMicroscopeRecordingTimeLapse_U";
            // 
            // Link_ARMicroscopeVideoFormat__D
            // 
            resources.ApplyResources(this.Link_ARMicroscopeVideoFormat__D, "Link_ARMicroscopeVideoFormat__D");
            this.Link_ARMicroscopeVideoFormat__D.Name = "Link_ARMicroscopeVideoFormat__D";
            // 
            // Link_ArMicroscopeVideoCompressed__E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeVideoCompressed__E, "Link_ArMicroscopeVideoCompressed__E");
            this.timeLapseVideoPanel.SetColumnSpan(this.Link_ArMicroscopeVideoCompressed__E, 3);
            this.Link_ArMicroscopeVideoCompressed__E.Name = "Link_ArMicroscopeVideoCompressed__E";
            this.Link_ArMicroscopeVideoCompressed__E.UseVisualStyleBackColor = true;
            // 
            // Link_ArMicroscopeStrobeLighting_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeStrobeLighting_E, "Link_ArMicroscopeStrobeLighting_E");
            this.timeLapseVideoPanel.SetColumnSpan(this.Link_ArMicroscopeStrobeLighting_E, 3);
            this.Link_ArMicroscopeStrobeLighting_E.Name = "Link_ArMicroscopeStrobeLighting_E";
            this.Link_ArMicroscopeStrobeLighting_E.UseVisualStyleBackColor = true;
            // 
            // panel3DStack
            // 
            resources.ApplyResources(this.panel3DStack, "panel3DStack");
            this.panel3DStack.Controls.Add(this.Link_ArMicroscopeVideoCompressed___E, 0, 11);
            this.panel3DStack.Controls.Add(this.Link_ArMicroscopeRecordingDelayTime___U, 2, 8);
            this.panel3DStack.Controls.Add(this.Link_ArMicroscopeRecordingDelayTime___E, 1, 8);
            this.panel3DStack.Controls.Add(this.Link_ArMicroscopeRecordingDelayTime___D, 0, 8);
            this.panel3DStack.Controls.Add(this.Link_ArMicroscope3dStackCount_D, 0, 7);
            this.panel3DStack.Controls.Add(this.Link_ArMicroscope3dStackCount_E, 1, 7);
            this.panel3DStack.Controls.Add(this.Link_ArMicroscope3dStackTimeBetween_D, 0, 9);
            this.panel3DStack.Controls.Add(this.Link_ArMicroscope3dStackTimeBetween_E, 1, 9);
            this.panel3DStack.Controls.Add(this.Link_ArMicroscope3dStackInitialLocation_D, 0, 2);
            this.panel3DStack.Controls.Add(this.Link_ArMicroscope3dStackTimeBetween_U, 2, 9);
            this.panel3DStack.Controls.Add(this.Link_ArMicroscope3dStackInitialLocation_E, 1, 2);
            this.panel3DStack.Controls.Add(this.Link_ArMicroscope3dStackInitialLocation_U, 2, 2);
            this.panel3DStack.Controls.Add(this.Link_ArMicroscope3dStackFinalLocation_D, 0, 3);
            this.panel3DStack.Controls.Add(this.Link_ArMicroscope3dStackFinalLocation_E, 1, 3);
            this.panel3DStack.Controls.Add(this.Link_ArMicroscope3dStackFinalLocation_U, 2, 3);
            this.panel3DStack.Controls.Add(this.Link_ArMicroscope3dStackStepSize_D, 0, 4);
            this.panel3DStack.Controls.Add(this.Link_ArMicroscope3dStackStepSize_E, 1, 4);
            this.panel3DStack.Controls.Add(this.Link_ArMicroscope3dStackStepSize_U, 2, 4);
            this.panel3DStack.Controls.Add(this.Link_ArMicroscope3dStackStepRecordingLength_D, 0, 5);
            this.panel3DStack.Controls.Add(this.Link_ArMicroscope3dStackStepRecordingLength_E, 1, 5);
            this.panel3DStack.Controls.Add(this.Link_ArMicroscope3dStackStepRecordingLength_U, 2, 5);
            this.panel3DStack.Controls.Add(this.Link_ARMicroscopeVideoFormat___D, 0, 10);
            this.panel3DStack.Controls.Add(this.Link_ARMicroscopeVideoFormat___L, 1, 10);
            this.panel3DStack.Controls.Add(this.panel1, 0, 6);
            this.panel3DStack.Name = "panel3DStack";
            // 
            // Link_ArMicroscopeVideoCompressed___E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeVideoCompressed___E, "Link_ArMicroscopeVideoCompressed___E");
            this.panel3DStack.SetColumnSpan(this.Link_ArMicroscopeVideoCompressed___E, 3);
            this.Link_ArMicroscopeVideoCompressed___E.Name = "Link_ArMicroscopeVideoCompressed___E";
            this.Link_ArMicroscopeVideoCompressed___E.UseVisualStyleBackColor = true;
            // 
            // Link_ArMicroscopeRecordingDelayTime___U
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingDelayTime___U, "Link_ArMicroscopeRecordingDelayTime___U");
            this.Link_ArMicroscopeRecordingDelayTime___U.Name = "Link_ArMicroscopeRecordingDelayTime___U";
            // 
            // Link_ArMicroscopeRecordingDelayTime___E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingDelayTime___E, "Link_ArMicroscopeRecordingDelayTime___E");
            this.Link_ArMicroscopeRecordingDelayTime___E.Name = "Link_ArMicroscopeRecordingDelayTime___E";
            // 
            // Link_ArMicroscopeRecordingDelayTime___D
            // 
            resources.ApplyResources(this.Link_ArMicroscopeRecordingDelayTime___D, "Link_ArMicroscopeRecordingDelayTime___D");
            this.Link_ArMicroscopeRecordingDelayTime___D.Name = "Link_ArMicroscopeRecordingDelayTime___D";
            // 
            // Link_ArMicroscope3dStackCount_D
            // 
            resources.ApplyResources(this.Link_ArMicroscope3dStackCount_D, "Link_ArMicroscope3dStackCount_D");
            this.Link_ArMicroscope3dStackCount_D.Name = "Link_ArMicroscope3dStackCount_D";
            // 
            // Link_ArMicroscope3dStackCount_E
            // 
            resources.ApplyResources(this.Link_ArMicroscope3dStackCount_E, "Link_ArMicroscope3dStackCount_E");
            this.Link_ArMicroscope3dStackCount_E.Name = "Link_ArMicroscope3dStackCount_E";
            // 
            // Link_ArMicroscope3dStackTimeBetween_D
            // 
            resources.ApplyResources(this.Link_ArMicroscope3dStackTimeBetween_D, "Link_ArMicroscope3dStackTimeBetween_D");
            this.Link_ArMicroscope3dStackTimeBetween_D.Name = "Link_ArMicroscope3dStackTimeBetween_D";
            // 
            // Link_ArMicroscope3dStackTimeBetween_E
            // 
            resources.ApplyResources(this.Link_ArMicroscope3dStackTimeBetween_E, "Link_ArMicroscope3dStackTimeBetween_E");
            this.Link_ArMicroscope3dStackTimeBetween_E.Name = "Link_ArMicroscope3dStackTimeBetween_E";
            // 
            // Link_ArMicroscope3dStackInitialLocation_D
            // 
            resources.ApplyResources(this.Link_ArMicroscope3dStackInitialLocation_D, "Link_ArMicroscope3dStackInitialLocation_D");
            this.Link_ArMicroscope3dStackInitialLocation_D.Name = "Link_ArMicroscope3dStackInitialLocation_D";
            // 
            // Link_ArMicroscope3dStackTimeBetween_U
            // 
            resources.ApplyResources(this.Link_ArMicroscope3dStackTimeBetween_U, "Link_ArMicroscope3dStackTimeBetween_U");
            this.Link_ArMicroscope3dStackTimeBetween_U.Name = "Link_ArMicroscope3dStackTimeBetween_U";
            // 
            // Link_ArMicroscope3dStackInitialLocation_E
            // 
            resources.ApplyResources(this.Link_ArMicroscope3dStackInitialLocation_E, "Link_ArMicroscope3dStackInitialLocation_E");
            this.Link_ArMicroscope3dStackInitialLocation_E.Name = "Link_ArMicroscope3dStackInitialLocation_E";
            // 
            // Link_ArMicroscope3dStackInitialLocation_U
            // 
            resources.ApplyResources(this.Link_ArMicroscope3dStackInitialLocation_U, "Link_ArMicroscope3dStackInitialLocation_U");
            this.Link_ArMicroscope3dStackInitialLocation_U.Name = "Link_ArMicroscope3dStackInitialLocation_U";
            // 
            // Link_ArMicroscope3dStackFinalLocation_D
            // 
            resources.ApplyResources(this.Link_ArMicroscope3dStackFinalLocation_D, "Link_ArMicroscope3dStackFinalLocation_D");
            this.Link_ArMicroscope3dStackFinalLocation_D.Name = "Link_ArMicroscope3dStackFinalLocation_D";
            // 
            // Link_ArMicroscope3dStackFinalLocation_E
            // 
            resources.ApplyResources(this.Link_ArMicroscope3dStackFinalLocation_E, "Link_ArMicroscope3dStackFinalLocation_E");
            this.Link_ArMicroscope3dStackFinalLocation_E.Name = "Link_ArMicroscope3dStackFinalLocation_E";
            // 
            // Link_ArMicroscope3dStackFinalLocation_U
            // 
            resources.ApplyResources(this.Link_ArMicroscope3dStackFinalLocation_U, "Link_ArMicroscope3dStackFinalLocation_U");
            this.Link_ArMicroscope3dStackFinalLocation_U.Name = "Link_ArMicroscope3dStackFinalLocation_U";
            // 
            // Link_ArMicroscope3dStackStepSize_D
            // 
            resources.ApplyResources(this.Link_ArMicroscope3dStackStepSize_D, "Link_ArMicroscope3dStackStepSize_D");
            this.Link_ArMicroscope3dStackStepSize_D.Name = "Link_ArMicroscope3dStackStepSize_D";
            // 
            // Link_ArMicroscope3dStackStepSize_E
            // 
            resources.ApplyResources(this.Link_ArMicroscope3dStackStepSize_E, "Link_ArMicroscope3dStackStepSize_E");
            this.Link_ArMicroscope3dStackStepSize_E.Name = "Link_ArMicroscope3dStackStepSize_E";
            // 
            // Link_ArMicroscope3dStackStepSize_U
            // 
            resources.ApplyResources(this.Link_ArMicroscope3dStackStepSize_U, "Link_ArMicroscope3dStackStepSize_U");
            this.Link_ArMicroscope3dStackStepSize_U.Name = "Link_ArMicroscope3dStackStepSize_U";
            // 
            // Link_ArMicroscope3dStackStepRecordingLength_D
            // 
            resources.ApplyResources(this.Link_ArMicroscope3dStackStepRecordingLength_D, "Link_ArMicroscope3dStackStepRecordingLength_D");
            this.Link_ArMicroscope3dStackStepRecordingLength_D.Name = "Link_ArMicroscope3dStackStepRecordingLength_D";
            // 
            // Link_ArMicroscope3dStackStepRecordingLength_E
            // 
            resources.ApplyResources(this.Link_ArMicroscope3dStackStepRecordingLength_E, "Link_ArMicroscope3dStackStepRecordingLength_E");
            this.Link_ArMicroscope3dStackStepRecordingLength_E.Name = "Link_ArMicroscope3dStackStepRecordingLength_E";
            // 
            // Link_ArMicroscope3dStackStepRecordingLength_U
            // 
            resources.ApplyResources(this.Link_ArMicroscope3dStackStepRecordingLength_U, "Link_ArMicroscope3dStackStepRecordingLength_U");
            this.Link_ArMicroscope3dStackStepRecordingLength_U.Name = "Link_ArMicroscope3dStackStepRecordingLength_U";
            // 
            // Link_ARMicroscopeVideoFormat___D
            // 
            resources.ApplyResources(this.Link_ARMicroscopeVideoFormat___D, "Link_ARMicroscopeVideoFormat___D");
            this.Link_ARMicroscopeVideoFormat___D.Name = "Link_ARMicroscopeVideoFormat___D";
            // 
            // Link_ARMicroscopeVideoFormat___L
            // 
            this.panel3DStack.SetColumnSpan(this.Link_ARMicroscopeVideoFormat___L, 2);
            this.Link_ARMicroscopeVideoFormat___L.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_ARMicroscopeVideoFormat___L.FormattingEnabled = true;
            this.Link_ARMicroscopeVideoFormat___L.Items.AddRange(new object[] {
            resources.GetString("Link_ARMicroscopeVideoFormat___L.Items")});
            resources.ApplyResources(this.Link_ARMicroscopeVideoFormat___L, "Link_ARMicroscopeVideoFormat___L");
            this.Link_ARMicroscopeVideoFormat___L.Name = "Link_ARMicroscopeVideoFormat___L";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3DStack.SetColumnSpan(this.panel1, 3);
            this.panel1.Name = "panel1";
            // 
            // opticsExpander
            // 
            this.opticsExpander.AttachedPanel = this.objectivesPanel;
            resources.ApplyResources(this.opticsExpander, "opticsExpander");
            this.opticsExpander.BackColor = System.Drawing.Color.Transparent;
            this.opticsExpander.ExclusiveOpen = true;
            this.opticsExpander.ExpandedState = true;
            this.opticsExpander.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.opticsExpander.ForwardFocus = false;
            this.opticsExpander.Name = "opticsExpander";
            this.opticsExpander.SimpleExpander = true;
            // 
            // objectivesPanel
            // 
            resources.ApplyResources(this.objectivesPanel, "objectivesPanel");
            this.objectivesPanel.Controls.Add(this.flowLayoutPanel6);
            this.objectivesPanel.Controls.Add(this.groupBox2);
            this.objectivesPanel.Name = "objectivesPanel";
            // 
            // flowLayoutPanel6
            // 
            resources.ApplyResources(this.flowLayoutPanel6, "flowLayoutPanel6");
            this.flowLayoutPanel6.Controls.Add(this.label7);
            this.flowLayoutPanel6.Controls.Add(this.comboBoxObjectives);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // comboBoxObjectives
            // 
            this.comboBoxObjectives.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxObjectives.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxObjectives, "comboBoxObjectives");
            this.comboBoxObjectives.Name = "comboBoxObjectives";
            this.comboBoxObjectives.SelectedIndexChanged += new System.EventHandler(this.comboBoxObjectives_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.tableLayoutPanel2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.Link_ArMicroscopeFilter_L, 1, 4);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArMicroscopeObjectiveRadialPosition_U, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArMicroscopeObjectiveRadialPosition_E, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArMicroscopeObjectiveRadialPosition_D, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArMicroscopeFocusCorrectionFactor_D, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArMicroscopeFocusCorrectionFactor_E, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArMicroscopeFocusCorrectionFactor_U, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArMicroscopeInitialLocationOffset_D, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArMicroscopeInitialLocationOffset_E, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArMicroscopeInitialLocationOffset_U, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArMicroscopePolarizationOn_E, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.label16, 0, 4);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // Link_ArMicroscopeFilter_L
            // 
            this.tableLayoutPanel2.SetColumnSpan(this.Link_ArMicroscopeFilter_L, 2);
            this.Link_ArMicroscopeFilter_L.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_ArMicroscopeFilter_L.FormattingEnabled = true;
            this.Link_ArMicroscopeFilter_L.Items.AddRange(new object[] {
            resources.GetString("Link_ArMicroscopeFilter_L.Items")});
            resources.ApplyResources(this.Link_ArMicroscopeFilter_L, "Link_ArMicroscopeFilter_L");
            this.Link_ArMicroscopeFilter_L.Name = "Link_ArMicroscopeFilter_L";
            // 
            // Link_ArMicroscopeObjectiveRadialPosition_U
            // 
            resources.ApplyResources(this.Link_ArMicroscopeObjectiveRadialPosition_U, "Link_ArMicroscopeObjectiveRadialPosition_U");
            this.Link_ArMicroscopeObjectiveRadialPosition_U.Name = "Link_ArMicroscopeObjectiveRadialPosition_U";
            // 
            // Link_ArMicroscopeObjectiveRadialPosition_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeObjectiveRadialPosition_E, "Link_ArMicroscopeObjectiveRadialPosition_E");
            this.Link_ArMicroscopeObjectiveRadialPosition_E.Name = "Link_ArMicroscopeObjectiveRadialPosition_E";
            // 
            // Link_ArMicroscopeObjectiveRadialPosition_D
            // 
            resources.ApplyResources(this.Link_ArMicroscopeObjectiveRadialPosition_D, "Link_ArMicroscopeObjectiveRadialPosition_D");
            this.Link_ArMicroscopeObjectiveRadialPosition_D.Name = "Link_ArMicroscopeObjectiveRadialPosition_D";
            // 
            // Link_ArMicroscopeFocusCorrectionFactor_D
            // 
            resources.ApplyResources(this.Link_ArMicroscopeFocusCorrectionFactor_D, "Link_ArMicroscopeFocusCorrectionFactor_D");
            this.Link_ArMicroscopeFocusCorrectionFactor_D.Name = "Link_ArMicroscopeFocusCorrectionFactor_D";
            // 
            // Link_ArMicroscopeFocusCorrectionFactor_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeFocusCorrectionFactor_E, "Link_ArMicroscopeFocusCorrectionFactor_E");
            this.Link_ArMicroscopeFocusCorrectionFactor_E.Name = "Link_ArMicroscopeFocusCorrectionFactor_E";
            // 
            // Link_ArMicroscopeFocusCorrectionFactor_U
            // 
            resources.ApplyResources(this.Link_ArMicroscopeFocusCorrectionFactor_U, "Link_ArMicroscopeFocusCorrectionFactor_U");
            this.Link_ArMicroscopeFocusCorrectionFactor_U.Name = "Link_ArMicroscopeFocusCorrectionFactor_U";
            // 
            // Link_ArMicroscopeInitialLocationOffset_D
            // 
            resources.ApplyResources(this.Link_ArMicroscopeInitialLocationOffset_D, "Link_ArMicroscopeInitialLocationOffset_D");
            this.Link_ArMicroscopeInitialLocationOffset_D.Name = "Link_ArMicroscopeInitialLocationOffset_D";
            // 
            // Link_ArMicroscopeInitialLocationOffset_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeInitialLocationOffset_E, "Link_ArMicroscopeInitialLocationOffset_E");
            this.Link_ArMicroscopeInitialLocationOffset_E.Name = "Link_ArMicroscopeInitialLocationOffset_E";
            // 
            // Link_ArMicroscopeInitialLocationOffset_U
            // 
            resources.ApplyResources(this.Link_ArMicroscopeInitialLocationOffset_U, "Link_ArMicroscopeInitialLocationOffset_U");
            this.Link_ArMicroscopeInitialLocationOffset_U.Name = "Link_ArMicroscopeInitialLocationOffset_U";
            // 
            // Link_ArMicroscopePolarizationOn_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopePolarizationOn_E, "Link_ArMicroscopePolarizationOn_E");
            this.tableLayoutPanel2.SetColumnSpan(this.Link_ArMicroscopePolarizationOn_E, 3);
            this.Link_ArMicroscopePolarizationOn_E.Name = "Link_ArMicroscopePolarizationOn_E";
            this.Link_ArMicroscopePolarizationOn_E.UseVisualStyleBackColor = true;
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.mainPanel);
            this.Name = "MicroscopeSettingsControl";
            this.Load += new System.EventHandler(this.MicroscopeSettingsControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.Link_ARMicroscopeIlluminationEntered__E)).EndInit();
            this.illuminationGroupBox.ResumeLayout(false);
            this.illuminationGroupBox.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.illuminationOnOffPanel.ResumeLayout(false);
            this.illuminationOnOffPanel.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.focusGroupBox.ResumeLayout(false);
            this.focusGroupBox.PerformLayout();
            this.focusPanel.ResumeLayout(false);
            this.focusPanel.PerformLayout();
            this.focusEntryPanel.ResumeLayout(false);
            this.focusEntryPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Link_ArMicroscopePiezoPositionEntered__E)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.cameraNamePanel.ResumeLayout(false);
            this.cameraNamePanel.PerformLayout();
            this.runningInformationGroupBox.ResumeLayout(false);
            this.runningInformationGroupBox.PerformLayout();
            this.runningInformationPanel.ResumeLayout(false);
            this.runningInformationPanel.PerformLayout();
            this.testRunningPanel.ResumeLayout(false);
            this.testRunningPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRecordingTest)).EndInit();
            this.videoRunningPanel.ResumeLayout(false);
            this.videoRunningPanel.PerformLayout();
            this.recordingStatusPanel.ResumeLayout(false);
            this.recordingStatusPanel.PerformLayout();
            this.timeLeftAndFrameCountPanel.ResumeLayout(false);
            this.timeLeftAndFrameCountPanel.PerformLayout();
            this.recordingTimeLeftPanel.ResumeLayout(false);
            this.recordingTimeLeftPanel.PerformLayout();
            this.frameCountPanel.ResumeLayout(false);
            this.frameCountPanel.PerformLayout();
            this.threeDStackRunningPanel.ResumeLayout(false);
            this.threeDStackRunningPanel.PerformLayout();
            this.summaryPanel.ResumeLayout(false);
            this.summaryPanel.PerformLayout();
            this.frameRateSummaryPanel.ResumeLayout(false);
            this.frameRateSummaryPanel.PerformLayout();
            this.exposureTimeSummaryPanel.ResumeLayout(false);
            this.exposureTimeSummaryPanel.PerformLayout();
            this.settingsPanel.ResumeLayout(false);
            this.settingsPanel.PerformLayout();
            this.instrumentPanel.ResumeLayout(false);
            this.instrumentPanel.PerformLayout();
            this.cameraSettingsPanel.ResumeLayout(false);
            this.cameraSettingsPanel.PerformLayout();
            this.cameraPanel.ResumeLayout(false);
            this.cameraPanel.PerformLayout();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            this.groupBoxFrameRate.ResumeLayout(false);
            this.groupBoxFrameRate.PerformLayout();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            this.flowLayoutPanel12.ResumeLayout(false);
            this.flowLayoutPanel12.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Link_ArMicroscopeFrameRateEntered__E)).EndInit();
            this.groupBoxExposureTime.ResumeLayout(false);
            this.groupBoxExposureTime.PerformLayout();
            this.flowLayoutPanel13.ResumeLayout(false);
            this.flowLayoutPanel13.PerformLayout();
            this.flowLayoutPanel14.ResumeLayout(false);
            this.flowLayoutPanel14.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Link_ArMicroscopeExposureTimeEntered__E)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.flowLayoutPanel15.ResumeLayout(false);
            this.flowLayoutPanel15.PerformLayout();
            this.flowLayoutPanel17.ResumeLayout(false);
            this.flowLayoutPanel17.PerformLayout();
            this.panelGainSettings.ResumeLayout(false);
            this.panelGainSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Link_ArMicroscopeGainEntered__E)).EndInit();
            this.capturePanel.ResumeLayout(false);
            this.capturePanel.PerformLayout();
            this.imageGroupBox.ResumeLayout(false);
            this.imageGroupBox.PerformLayout();
            this.flowLayoutPanel7.ResumeLayout(false);
            this.flowLayoutPanel7.PerformLayout();
            this.videoGroupBox.ResumeLayout(false);
            this.videoGroupBox.PerformLayout();
            this.flowLayoutPanel10.ResumeLayout(false);
            this.flowLayoutPanel10.PerformLayout();
            this.videoSettingsPanel.ResumeLayout(false);
            this.videoSettingsPanel.PerformLayout();
            this.panelVideo.ResumeLayout(false);
            this.panelVideo.PerformLayout();
            this.motorCommandPanel.ResumeLayout(false);
            this.motorCommandPanel.PerformLayout();
            this.estimatedFrameCountPanel.ResumeLayout(false);
            this.estimatedFrameCountPanel.PerformLayout();
            this.estimatedFrameCountPerStackPanel.ResumeLayout(false);
            this.estimatedFrameCountPerStackPanel.PerformLayout();
            this.singleVideoPanel.ResumeLayout(false);
            this.singleVideoPanel.PerformLayout();
            this.timeLapseVideoPanel.ResumeLayout(false);
            this.timeLapseVideoPanel.PerformLayout();
            this.flowLayoutPanel9.ResumeLayout(false);
            this.flowLayoutPanel9.PerformLayout();
            this.panel3DStack.ResumeLayout(false);
            this.panel3DStack.PerformLayout();
            this.objectivesPanel.ResumeLayout(false);
            this.objectivesPanel.PerformLayout();
            this.flowLayoutPanel6.ResumeLayout(false);
            this.flowLayoutPanel6.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region IFormHelper

        private CalroVex.CommonComponents.FormHelper.WinFormScalarFormControlHelper PanelHelper { get; set; }

        private bool PanelHelperInitialized { get; set; }

        private bool Initializing { get; set; }

        #endregion

        private System.Windows.Forms.TrackBar Link_ARMicroscopeIlluminationEntered__E;
        private System.Windows.Forms.GroupBox illuminationGroupBox;
        private System.Windows.Forms.FlowLayoutPanel illuminationOnOffPanel;
        private System.Windows.Forms.RadioButton Link_ARMicroscopeIlluminationOn_1;
        private System.Windows.Forms.RadioButton Link_ARMicroscopeIlluminationOn_0;
        private System.Windows.Forms.GroupBox focusGroupBox;
        private System.Windows.Forms.TrackBar Link_ArMicroscopePiezoPositionEntered__E;
        private System.Windows.Forms.FlowLayoutPanel focusEntryPanel;
        private System.Windows.Forms.Label Link_ArMicroscopePiezoPositionEntered_D;
        private System.Windows.Forms.TextBox Link_ArMicroscopePiezoPositionEntered_E;
        private System.Windows.Forms.Label Link_ArMicroscopePiezoPositionEntered_U;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.FlowLayoutPanel mainPanel;
        private System.Windows.Forms.Label Link_ARMicroscopeIllumination_E;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.Label Link_ARMicroscopeIlluminationEntered_D;
        private System.Windows.Forms.TextBox Link_ARMicroscopeIlluminationEntered_E;
        private System.Windows.Forms.Label Link_ARMicroscopeIlluminationEntered_U;
        private Misc.CustomControls.ControlExpander instrumentExpander;
        private System.Windows.Forms.FlowLayoutPanel instrumentPanel;
        private System.Windows.Forms.FlowLayoutPanel settingsPanel;
        private System.Windows.Forms.CheckBox checkBoxShowSettings;
        private System.Windows.Forms.FlowLayoutPanel summaryPanel;
        private Misc.CustomControls.ControlExpander cameraExpander;
        private System.Windows.Forms.FlowLayoutPanel cameraPanel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.TextBox Link_ArMicroscopeFrameRateEntered_E;
        private System.Windows.Forms.Label Link_ArMicroscopeFrameRateEntered_U;
        private System.Windows.Forms.TrackBar Link_ArMicroscopeFrameRateEntered__E;
        private System.Windows.Forms.TextBox Link_ArMicroscopeExposureTimeEntered_E;
        private System.Windows.Forms.Label Link_ArMicroscopeExposureTimeEntered_U;
        private System.Windows.Forms.TrackBar Link_ArMicroscopeExposureTimeEntered__E;
        private Misc.CustomControls.ControlExpander captureExpander;
        private System.Windows.Forms.FlowLayoutPanel capturePanel;
        private System.Windows.Forms.GroupBox imageGroupBox;
        private System.Windows.Forms.Button buttonCaptureImage;
        private System.Windows.Forms.ComboBox Link_ARMicroscopeImageFormat_L;
        private System.Windows.Forms.FlowLayoutPanel frameRateSummaryPanel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label Link_ArMicroscopeFrameRateEntered___E;
        private System.Windows.Forms.Label Link_ArMicroscopeFrameRateEntered__U;
        private System.Windows.Forms.FlowLayoutPanel exposureTimeSummaryPanel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label Link_ArMicroscopeExposureTimeEntered___E;
        private System.Windows.Forms.Label Link_ArMicroscopeExposureTimeEntered__U;
        private System.Windows.Forms.GroupBox videoGroupBox;
        private System.Windows.Forms.Button buttonCaptureVideo;
        private Misc.CustomControls.ControlExpander opticsExpander;
        private System.Windows.Forms.FlowLayoutPanel objectivesPanel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.FlowLayoutPanel focusPanel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label Link_ArMicroscopePiezoPosition_E;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox comboBoxObjectives;
        private System.Windows.Forms.Label Link_ArMicroscopeObjectiveRadialPosition_D;
        private System.Windows.Forms.TextBox Link_ArMicroscopeObjectiveRadialPosition_E;
        private System.Windows.Forms.Label Link_ArMicroscopeObjectiveRadialPosition_U;
        private System.Windows.Forms.FlowLayoutPanel cameraNamePanel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label Link_ARMicroscopeCameraName_E;
        private System.Windows.Forms.ComboBox Link_ArMicroscopeRecordingType_L;
        private System.Windows.Forms.TableLayoutPanel singleVideoPanel;
        private System.Windows.Forms.ComboBox Link_ARMicroscopeVideoFormat_L;
        private System.Windows.Forms.Label Link_ARMicroscopeVideoFormat_D;
        private System.Windows.Forms.Label Link_ArMicroscopeRecordingLength_D;
        private System.Windows.Forms.TextBox Link_ArMicroscopeRecordingLength_E;
        private System.Windows.Forms.Label Link_ArMicroscopeRecordingLength_U;
        private System.Windows.Forms.TableLayoutPanel timeLapseVideoPanel;
        private System.Windows.Forms.ComboBox Link_ARMicroscopeVideoFormat__L;
        private System.Windows.Forms.ComboBox Link_ARMicroscopeImageFormat__L;
        private System.Windows.Forms.Label Link_ARMicroscopeImageFormat__D;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel9;
        private System.Windows.Forms.RadioButton Link_ArMicroscopeRecordingTimeLapseImageOrVideo_0;
        private System.Windows.Forms.RadioButton Link_ArMicroscopeRecordingTimeLapseImageOrVideo_1;
        private System.Windows.Forms.Label Link_ArMicroscopeRecordingLength__D;
        private System.Windows.Forms.TextBox Link_ArMicroscopeRecordingLength__E;
        private System.Windows.Forms.Label Link_ArMicroscopeRecordingLength__U;
        private System.Windows.Forms.Label Link_ArMicroscopeRecordingTimeLapse_D;
        private System.Windows.Forms.TextBox Link_ArMicroscopeRecordingTimeLapse_E;
        private System.Windows.Forms.Label Link_ArMicroscopeRecordingTimeLapse_U;
        private System.Windows.Forms.Label Link_ARMicroscopeVideoFormat__D;
        private System.Windows.Forms.TableLayoutPanel panel3DStack;
        private System.Windows.Forms.ComboBox Link_ARMicroscopeVideoFormat___L;
        private System.Windows.Forms.Label Link_ArMicroscope3dStackCount_D;
        private System.Windows.Forms.TextBox Link_ArMicroscope3dStackCount_E;
        private System.Windows.Forms.Label Link_ArMicroscope3dStackTimeBetween_D;
        private System.Windows.Forms.TextBox Link_ArMicroscope3dStackTimeBetween_E;
        private System.Windows.Forms.Label Link_ArMicroscope3dStackInitialLocation_D;
        private System.Windows.Forms.Label Link_ArMicroscope3dStackTimeBetween_U;
        private System.Windows.Forms.TextBox Link_ArMicroscope3dStackInitialLocation_E;
        private System.Windows.Forms.Label Link_ArMicroscope3dStackInitialLocation_U;
        private System.Windows.Forms.Label Link_ArMicroscopeInitialLocationOffset_D;
        private System.Windows.Forms.TextBox Link_ArMicroscopeInitialLocationOffset_E;
        private System.Windows.Forms.Label Link_ArMicroscopeInitialLocationOffset_U;
        private System.Windows.Forms.Label Link_ArMicroscope3dStackFinalLocation_D;
        private System.Windows.Forms.TextBox Link_ArMicroscope3dStackFinalLocation_E;
        private System.Windows.Forms.Label Link_ArMicroscope3dStackFinalLocation_U;
        private System.Windows.Forms.Label Link_ArMicroscope3dStackStepSize_D;
        private System.Windows.Forms.TextBox Link_ArMicroscope3dStackStepSize_E;
        private System.Windows.Forms.Label Link_ArMicroscope3dStackStepSize_U;
        private System.Windows.Forms.Label Link_ArMicroscope3dStackStepRecordingLength_D;
        private System.Windows.Forms.TextBox Link_ArMicroscope3dStackStepRecordingLength_E;
        private System.Windows.Forms.Label Link_ArMicroscope3dStackStepRecordingLength_U;
        private System.Windows.Forms.Label Link_ARMicroscopeVideoFormat___D;
        private System.Windows.Forms.FlowLayoutPanel panelVideo;
        private System.Windows.Forms.Label Link_ArMicroscopeFrameRate_E;
        private System.Windows.Forms.Label Link_ArMicroscopeExposureTime_E;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel10;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label Link_ArMicroscopeFocusCorrectionFactor_D;
        private System.Windows.Forms.TextBox Link_ArMicroscopeFocusCorrectionFactor_E;
        private System.Windows.Forms.Label Link_ArMicroscopeFocusCorrectionFactor_U;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel7;
        private System.Windows.Forms.Label Link_ArMicroscopeRecordingDelayTime_U;
        private System.Windows.Forms.TextBox Link_ArMicroscopeRecordingDelayTime_E;
        private System.Windows.Forms.Label Link_ArMicroscopeRecordingDelayTime_D;
        private System.Windows.Forms.Label Link_ArMicroscopeRecordingDelayTime__U;
        private System.Windows.Forms.TextBox Link_ArMicroscopeRecordingDelayTime__E;
        private System.Windows.Forms.Label Link_ArMicroscopeRecordingDelayTime__D;
        private System.Windows.Forms.FlowLayoutPanel recordingStatusPanel;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label Link_ArMicroscopeRecordingTimeLeft_E;
        private System.Windows.Forms.Label Link_ArMicroscopeRecordingTimeLeft_U;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label Link_ARMicroscope3DStackNumber_E;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label Link_ArMicroscopeVideoRecordingStatus_E;
        private System.Windows.Forms.Label Link_ArMicroscopeRecordingDelayTime___U;
        private System.Windows.Forms.TextBox Link_ArMicroscopeRecordingDelayTime___E;
        private System.Windows.Forms.Label Link_ArMicroscopeRecordingDelayTime___D;
        private System.Windows.Forms.Label Link_ArMicroscopePiezoPosition__E;
        private System.Windows.Forms.Label Link_ArMicroscopePiezoPosition__U;
        private System.Windows.Forms.FlowLayoutPanel motorCommandPanel;
        private System.Windows.Forms.CheckBox Link_ARMicroscopeDoWaitMotor_E;
        private System.Windows.Forms.FlowLayoutPanel cameraSettingsPanel;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.ComboBox Link_ArMicroscopeGainAuto_L;
        private System.Windows.Forms.TextBox Link_ArMicroscopeGainEntered_E;
        private System.Windows.Forms.Label Link_ArMicroscopeGainEntered_U;
        private System.Windows.Forms.Label Link_ArMicroscopeGain_E;
        private System.Windows.Forms.TrackBar Link_ArMicroscopeGainEntered__E;
        private System.Windows.Forms.TableLayoutPanel videoSettingsPanel;
        private System.Windows.Forms.GroupBox groupBoxFrameRate;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel12;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.GroupBox groupBoxExposureTime;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel13;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel14;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel15;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel17;
        private System.Windows.Forms.FlowLayoutPanel panelGainSettings;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.CheckBox Link_ArMicroscopeVideoCompressed__E;
        private System.Windows.Forms.CheckBox Link_ArMicroscopeVideoCompressed_E;
        private System.Windows.Forms.CheckBox Link_ArMicroscopeVideoCompressed___E;
        private System.Windows.Forms.FlowLayoutPanel estimatedFrameCountPanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label Link_ArMicroscopeEstimatedFrameCount__E;
        private System.Windows.Forms.FlowLayoutPanel estimatedFrameCountPerStackPanel;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label Link_ArMicroscopeEstimatedFrameCount___E;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox Link_ArMicroscopeFilter_L;
        private System.Windows.Forms.CheckBox Link_ArMicroscopePolarizationOn_E;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.CheckBox Link_ArMicroscopeStrobeLighting_E;
        private System.Windows.Forms.TableLayoutPanel testRunningPanel;
        private System.Windows.Forms.PictureBox pictureBoxRecordingTest;
        private System.Windows.Forms.Label runningLabel;
        private System.Windows.Forms.TableLayoutPanel runningInformationPanel;
        private System.Windows.Forms.TableLayoutPanel videoRunningPanel;
        private System.Windows.Forms.TableLayoutPanel timeLeftAndFrameCountPanel;
        private System.Windows.Forms.TableLayoutPanel frameCountPanel;
        private System.Windows.Forms.TableLayoutPanel recordingTimeLeftPanel;
        private System.Windows.Forms.TableLayoutPanel threeDStackRunningPanel;
        private System.Windows.Forms.Label Link_ArMicroscopeRecordingTypeRunning__E;
        private System.Windows.Forms.GroupBox runningInformationGroupBox;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label Link_ArMicroscopeFrameCount_E;
        private System.Windows.Forms.Label label10;
    }
}
