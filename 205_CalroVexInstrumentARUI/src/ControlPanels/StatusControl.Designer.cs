namespace CalroVex.InstrumentARUI.ControlPanels {
  partial class StatusControl {
    System.ComponentModel.IContainer components = null;

    #region Component Designer generated code
    void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( StatusControl ) );
      this.mainPanel = new System.Windows.Forms.TableLayoutPanel();
      this.statusTextPanel3 = new System.Windows.Forms.Panel();
      this.Link_StatusText3_E = new System.Windows.Forms.Label();
      this.statusTextPanel2 = new System.Windows.Forms.Panel();
      this.Link_StatusText2_E = new System.Windows.Forms.Label();
      this.statusTextPanel1 = new System.Windows.Forms.Panel();
      this.Link_StatusText1_E = new System.Windows.Forms.Label();
      this.overrideOnlyButton = new System.Windows.Forms.Button();
      this.timeLeftPanel = new System.Windows.Forms.Panel();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.Link_StatusTimeTaken_P = new System.Windows.Forms.ProgressBar();
      this.overrideButton = new System.Windows.Forms.Button();
      this.timeLeftTextPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.label4 = new System.Windows.Forms.Label();
      this.Link_StatusTimeLeft_E = new System.Windows.Forms.Label();
      this.Link_StatusTimeLeft_U = new System.Windows.Forms.Label();
      this.pointNumberPanel = new System.Windows.Forms.Panel();
      this.pointNumberTextPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.label2 = new System.Windows.Forms.Label();
      this.Link_StatusPointNumber_E = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.Link_StatusNumberOfPoints_E = new System.Windows.Forms.Label();
      this.Link_StatusPointNumber_P = new System.Windows.Forms.ProgressBar();
      this.valuesPanel = new System.Windows.Forms.TableLayoutPanel();
      this.label1 = new System.Windows.Forms.Label();
      this.Link_StatusCurrentValue_E = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.Link_StatusRequiredValue_E = new System.Windows.Forms.Label();
      this.errorProvider = new System.Windows.Forms.ErrorProvider( this.components );
      this.mainPanel.SuspendLayout();
      this.statusTextPanel3.SuspendLayout();
      this.statusTextPanel2.SuspendLayout();
      this.statusTextPanel1.SuspendLayout();
      this.timeLeftPanel.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.timeLeftTextPanel.SuspendLayout();
      this.pointNumberPanel.SuspendLayout();
      this.pointNumberTextPanel.SuspendLayout();
      this.valuesPanel.SuspendLayout();
      ( (System.ComponentModel.ISupportInitialize)( this.errorProvider ) ).BeginInit();
      this.SuspendLayout();
      //
      // mainPanel
      //
      resources.ApplyResources( this.mainPanel, "mainPanel" );
      this.mainPanel.Controls.Add( this.statusTextPanel3, 0, 2 );
      this.mainPanel.Controls.Add( this.statusTextPanel2, 0, 1 );
      this.mainPanel.Controls.Add( this.statusTextPanel1, 0, 0 );
      this.mainPanel.Controls.Add( this.overrideOnlyButton, 0, 6 );
      this.mainPanel.Controls.Add( this.timeLeftPanel, 0, 5 );
      this.mainPanel.Controls.Add( this.pointNumberPanel, 0, 4 );
      this.mainPanel.Controls.Add( this.valuesPanel, 0, 3 );
      this.mainPanel.Name = "mainPanel";
      //
      // statusTextPanel3
      //
      resources.ApplyResources( this.statusTextPanel3, "statusTextPanel3" );
      this.statusTextPanel3.Controls.Add( this.Link_StatusText3_E );
      this.statusTextPanel3.Name = "statusTextPanel3";
      //
      // Link_StatusText3_E
      //
      resources.ApplyResources( this.Link_StatusText3_E, "Link_StatusText3_E" );
      this.Link_StatusText3_E.Name = "Link_StatusText3_E";
      //
      // statusTextPanel2
      //
      resources.ApplyResources( this.statusTextPanel2, "statusTextPanel2" );
      this.statusTextPanel2.Controls.Add( this.Link_StatusText2_E );
      this.statusTextPanel2.Name = "statusTextPanel2";
      //
      // Link_StatusText2_E
      //
      resources.ApplyResources( this.Link_StatusText2_E, "Link_StatusText2_E" );
      this.Link_StatusText2_E.Name = "Link_StatusText2_E";
      //
      // statusTextPanel1
      //
      resources.ApplyResources( this.statusTextPanel1, "statusTextPanel1" );
      this.statusTextPanel1.Controls.Add( this.Link_StatusText1_E );
      this.statusTextPanel1.Name = "statusTextPanel1";
      //
      // Link_StatusText1_E
      //
      resources.ApplyResources( this.Link_StatusText1_E, "Link_StatusText1_E" );
      this.Link_StatusText1_E.Name = "Link_StatusText1_E";
      //
      // overrideOnlyButton
      //
      this.overrideOnlyButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.override_16;
      resources.ApplyResources( this.overrideOnlyButton, "overrideOnlyButton" );
      this.overrideOnlyButton.Name = "overrideOnlyButton";
      this.overrideOnlyButton.UseVisualStyleBackColor = true;
      this.overrideOnlyButton.Click += new System.EventHandler( this.OverrideOnlyButtonClick );
      //
      // timeLeftPanel
      //
      resources.ApplyResources( this.timeLeftPanel, "timeLeftPanel" );
      this.timeLeftPanel.Controls.Add( this.tableLayoutPanel1 );
      this.timeLeftPanel.Controls.Add( this.timeLeftTextPanel );
      this.timeLeftPanel.Name = "timeLeftPanel";
      //
      // tableLayoutPanel1
      //
      resources.ApplyResources( this.tableLayoutPanel1, "tableLayoutPanel1" );
      this.tableLayoutPanel1.Controls.Add( this.Link_StatusTimeTaken_P, 1, 0 );
      this.tableLayoutPanel1.Controls.Add( this.overrideButton, 0, 0 );
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      //
      // Link_StatusTimeTaken_P
      //
      resources.ApplyResources( this.Link_StatusTimeTaken_P, "Link_StatusTimeTaken_P" );
      this.Link_StatusTimeTaken_P.Name = "Link_StatusTimeTaken_P";
      //
      // overrideButton
      //
      this.overrideButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.override_16;
      resources.ApplyResources( this.overrideButton, "overrideButton" );
      this.overrideButton.Name = "overrideButton";
      this.overrideButton.UseVisualStyleBackColor = true;
      this.overrideButton.Click += new System.EventHandler( this.OverrideButtonClick );
      //
      // timeLeftTextPanel
      //
      this.timeLeftTextPanel.Controls.Add( this.label4 );
      this.timeLeftTextPanel.Controls.Add( this.Link_StatusTimeLeft_E );
      this.timeLeftTextPanel.Controls.Add( this.Link_StatusTimeLeft_U );
      resources.ApplyResources( this.timeLeftTextPanel, "timeLeftTextPanel" );
      this.timeLeftTextPanel.Name = "timeLeftTextPanel";
      //
      // label4
      //
      resources.ApplyResources( this.label4, "label4" );
      this.label4.Name = "label4";
      //
      // Link_StatusTimeLeft_E
      //
      resources.ApplyResources( this.Link_StatusTimeLeft_E, "Link_StatusTimeLeft_E" );
      this.Link_StatusTimeLeft_E.Name = "Link_StatusTimeLeft_E";
      //
      // Link_StatusTimeLeft_U
      //
      resources.ApplyResources( this.Link_StatusTimeLeft_U, "Link_StatusTimeLeft_U" );
      this.Link_StatusTimeLeft_U.Name = "Link_StatusTimeLeft_U";
      //
      // pointNumberPanel
      //
      resources.ApplyResources( this.pointNumberPanel, "pointNumberPanel" );
      this.pointNumberPanel.Controls.Add( this.pointNumberTextPanel );
      this.pointNumberPanel.Controls.Add( this.Link_StatusPointNumber_P );
      this.pointNumberPanel.Name = "pointNumberPanel";
      //
      // pointNumberTextPanel
      //
      this.pointNumberTextPanel.Controls.Add( this.label2 );
      this.pointNumberTextPanel.Controls.Add( this.Link_StatusPointNumber_E );
      this.pointNumberTextPanel.Controls.Add( this.label5 );
      this.pointNumberTextPanel.Controls.Add( this.Link_StatusNumberOfPoints_E );
      resources.ApplyResources( this.pointNumberTextPanel, "pointNumberTextPanel" );
      this.pointNumberTextPanel.Name = "pointNumberTextPanel";
      //
      // label2
      //
      resources.ApplyResources( this.label2, "label2" );
      this.label2.Name = "label2";
      //
      // Link_StatusPointNumber_E
      //
      resources.ApplyResources( this.Link_StatusPointNumber_E, "Link_StatusPointNumber_E" );
      this.Link_StatusPointNumber_E.Name = "Link_StatusPointNumber_E";
      //
      // label5
      //
      resources.ApplyResources( this.label5, "label5" );
      this.label5.Name = "label5";
      //
      // Link_StatusNumberOfPoints_E
      //
      resources.ApplyResources( this.Link_StatusNumberOfPoints_E, "Link_StatusNumberOfPoints_E" );
      this.Link_StatusNumberOfPoints_E.Name = "Link_StatusNumberOfPoints_E";
      //
      // Link_StatusPointNumber_P
      //
      resources.ApplyResources( this.Link_StatusPointNumber_P, "Link_StatusPointNumber_P" );
      this.Link_StatusPointNumber_P.Name = "Link_StatusPointNumber_P";
      //
      // valuesPanel
      //
      resources.ApplyResources( this.valuesPanel, "valuesPanel" );
      this.valuesPanel.Controls.Add( this.label1, 0, 0 );
      this.valuesPanel.Controls.Add( this.Link_StatusCurrentValue_E, 1, 0 );
      this.valuesPanel.Controls.Add( this.label3, 0, 1 );
      this.valuesPanel.Controls.Add( this.Link_StatusRequiredValue_E, 1, 1 );
      this.valuesPanel.Name = "valuesPanel";
      //
      // label1
      //
      resources.ApplyResources( this.label1, "label1" );
      this.label1.Name = "label1";
      //
      // Link_StatusCurrentValue_E
      //
      resources.ApplyResources( this.Link_StatusCurrentValue_E, "Link_StatusCurrentValue_E" );
      this.Link_StatusCurrentValue_E.Name = "Link_StatusCurrentValue_E";
      //
      // label3
      //
      resources.ApplyResources( this.label3, "label3" );
      this.label3.Name = "label3";
      //
      // Link_StatusRequiredValue_E
      //
      resources.ApplyResources( this.Link_StatusRequiredValue_E, "Link_StatusRequiredValue_E" );
      this.Link_StatusRequiredValue_E.Name = "Link_StatusRequiredValue_E";
      //
      // errorProvider
      //
      this.errorProvider.ContainerControl = this;
      //
      // StatusControl
      //
      resources.ApplyResources( this, "$this" );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add( this.mainPanel );
      this.Name = "StatusControl";
      this.mainPanel.ResumeLayout( false );
      this.statusTextPanel3.ResumeLayout( false );
      this.statusTextPanel2.ResumeLayout( false );
      this.statusTextPanel1.ResumeLayout( false );
      this.timeLeftPanel.ResumeLayout( false );
      this.tableLayoutPanel1.ResumeLayout( false );
      this.timeLeftTextPanel.ResumeLayout( false );
      this.timeLeftTextPanel.PerformLayout();
      this.pointNumberPanel.ResumeLayout( false );
      this.pointNumberTextPanel.ResumeLayout( false );
      this.pointNumberTextPanel.PerformLayout();
      this.valuesPanel.ResumeLayout( false );
      this.valuesPanel.PerformLayout();
      ( (System.ComponentModel.ISupportInitialize)( this.errorProvider ) ).EndInit();
      this.ResumeLayout( false );
      this.PerformLayout();
    }
    #endregion

    System.Windows.Forms.TableLayoutPanel mainPanel;
    System.Windows.Forms.Panel statusTextPanel1;
    System.Windows.Forms.Label Link_StatusText1_E;
    System.Windows.Forms.Panel pointNumberPanel;
    System.Windows.Forms.TableLayoutPanel valuesPanel;
    System.Windows.Forms.Label label1;
    System.Windows.Forms.Label Link_StatusCurrentValue_E;
    System.Windows.Forms.Label label3;
    System.Windows.Forms.Label Link_StatusRequiredValue_E;
    System.Windows.Forms.FlowLayoutPanel pointNumberTextPanel;
    System.Windows.Forms.Label label2;
    System.Windows.Forms.Label Link_StatusPointNumber_E;
    System.Windows.Forms.Label label5;
    System.Windows.Forms.Label Link_StatusNumberOfPoints_E;
    System.Windows.Forms.ProgressBar Link_StatusPointNumber_P;
    System.Windows.Forms.Button overrideButton;
    System.Windows.Forms.ProgressBar Link_StatusTimeTaken_P;
    System.Windows.Forms.Panel timeLeftPanel;
    System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    System.Windows.Forms.FlowLayoutPanel timeLeftTextPanel;
    System.Windows.Forms.Label label4;
    System.Windows.Forms.Label Link_StatusTimeLeft_E;
    System.Windows.Forms.Label Link_StatusTimeLeft_U;
    System.Windows.Forms.ErrorProvider errorProvider;
    System.Windows.Forms.Button overrideOnlyButton;
    System.Windows.Forms.Panel statusTextPanel3;
    System.Windows.Forms.Label Link_StatusText3_E;
    System.Windows.Forms.Panel statusTextPanel2;
    System.Windows.Forms.Label Link_StatusText2_E;
  }
}
