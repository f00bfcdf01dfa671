namespace CalroVex.InstrumentARUI.GeometrySupport
{
  partial class ArAnnularRingAndPlateDimensionsPage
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArAnnularRingAndPlateDimensionsPage));
			this.panelSerialNumber = new System.Windows.Forms.FlowLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.labelSerialNumber = new System.Windows.Forms.Label();
			this.dimensionsPanel = new System.Windows.Forms.TableLayoutPanel();
			this.panelInsideCupDiameter = new System.Windows.Forms.Panel();
			this.panelBackoffDistance = new System.Windows.Forms.Panel();
			this.panelOutsideBobDiameter = new System.Windows.Forms.Panel();
			this.panelInsideBobDiameter = new System.Windows.Forms.Panel();
			this.panelGap = new System.Windows.Forms.Panel();
			this.panelOutsideCupDiameter = new System.Windows.Forms.Panel();
			this.textBoxBackoffDistance = new System.Windows.Forms.TextBox();
			this.labelBackoffDistance = new System.Windows.Forms.Label();
			this.textBoxOutsideBobDiameter = new System.Windows.Forms.TextBox();
			this.labelOutsideBobDiameter = new System.Windows.Forms.Label();
			this.unitsOutsideBobDiameter = new System.Windows.Forms.Label();
			this.textBoxInsideBobDiameter = new System.Windows.Forms.TextBox();
			this.labelInsideBobDiameter = new System.Windows.Forms.Label();
			this.unitsInsideBobDiameter = new System.Windows.Forms.Label();
			this.textBoxGap = new System.Windows.Forms.TextBox();
			this.unitsGap = new System.Windows.Forms.Label();
			this.labelGap = new System.Windows.Forms.Label();
			this.unitsBackoffDistance = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.dimensionsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.labelEnvironmentalSystem = new System.Windows.Forms.Label();
			this.comboBoxEnvironmentalSystem = new System.Windows.Forms.ComboBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.labelTrimGapOffset = new System.Windows.Forms.Label();
			this.textBoxTrimGapOffset = new System.Windows.Forms.TextBox();
			this.unitsTrimGapOffset = new System.Windows.Forms.Label();
			this.panelSerialNumber.SuspendLayout();
			this.dimensionsPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.dimensionsTableLayoutPanel.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelSerialNumber
			// 
			resources.ApplyResources(this.panelSerialNumber, "panelSerialNumber");
			this.panelSerialNumber.Controls.Add(this.label1);
			this.panelSerialNumber.Controls.Add(this.labelSerialNumber);
			this.panelSerialNumber.Name = "panelSerialNumber";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// labelSerialNumber
			// 
			resources.ApplyResources(this.labelSerialNumber, "labelSerialNumber");
			this.labelSerialNumber.Name = "labelSerialNumber";
			// 
			// dimensionsPanel
			// 
			resources.ApplyResources(this.dimensionsPanel, "dimensionsPanel");
			this.dimensionsPanel.Controls.Add(this.panelInsideCupDiameter, 0, 0);
			this.dimensionsPanel.Controls.Add(this.panelBackoffDistance, 0, 7);
			this.dimensionsPanel.Controls.Add(this.panelOutsideBobDiameter, 0, 2);
			this.dimensionsPanel.Controls.Add(this.panelInsideBobDiameter, 0, 1);
			this.dimensionsPanel.Controls.Add(this.panelGap, 0, 6);
			this.dimensionsPanel.Controls.Add(this.panelOutsideCupDiameter, 0, 3);
			this.dimensionsPanel.Name = "dimensionsPanel";
			// 
			// panelInsideCupDiameter
			// 
			resources.ApplyResources(this.panelInsideCupDiameter, "panelInsideCupDiameter");
			this.panelInsideCupDiameter.Name = "panelInsideCupDiameter";
			// 
			// panelBackoffDistance
			// 
			resources.ApplyResources(this.panelBackoffDistance, "panelBackoffDistance");
			this.panelBackoffDistance.Name = "panelBackoffDistance";
			// 
			// panelOutsideBobDiameter
			// 
			resources.ApplyResources(this.panelOutsideBobDiameter, "panelOutsideBobDiameter");
			this.panelOutsideBobDiameter.Name = "panelOutsideBobDiameter";
			// 
			// panelInsideBobDiameter
			// 
			resources.ApplyResources(this.panelInsideBobDiameter, "panelInsideBobDiameter");
			this.panelInsideBobDiameter.Name = "panelInsideBobDiameter";
			// 
			// panelGap
			// 
			resources.ApplyResources(this.panelGap, "panelGap");
			this.panelGap.Name = "panelGap";
			// 
			// panelOutsideCupDiameter
			// 
			resources.ApplyResources(this.panelOutsideCupDiameter, "panelOutsideCupDiameter");
			this.panelOutsideCupDiameter.Name = "panelOutsideCupDiameter";
			// 
			// textBoxBackoffDistance
			// 
			resources.ApplyResources(this.textBoxBackoffDistance, "textBoxBackoffDistance");
			this.textBoxBackoffDistance.Name = "textBoxBackoffDistance";
			this.textBoxBackoffDistance.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxBackoffDistanceValidating);
			this.textBoxBackoffDistance.Validated += new System.EventHandler(this.TextBoxBackoffDistanceValidated);
			// 
			// labelBackoffDistance
			// 
			resources.ApplyResources(this.labelBackoffDistance, "labelBackoffDistance");
			this.labelBackoffDistance.Name = "labelBackoffDistance";
			// 
			// textBoxOutsideBobDiameter
			// 
			resources.ApplyResources(this.textBoxOutsideBobDiameter, "textBoxOutsideBobDiameter");
			this.textBoxOutsideBobDiameter.Name = "textBoxOutsideBobDiameter";
			this.textBoxOutsideBobDiameter.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxOutsideBobDiameterValidating);
			this.textBoxOutsideBobDiameter.Validated += new System.EventHandler(this.TextBoxOutsideBobDiameterValidated);
			// 
			// labelOutsideBobDiameter
			// 
			resources.ApplyResources(this.labelOutsideBobDiameter, "labelOutsideBobDiameter");
			this.labelOutsideBobDiameter.Name = "labelOutsideBobDiameter";
			// 
			// unitsOutsideBobDiameter
			// 
			resources.ApplyResources(this.unitsOutsideBobDiameter, "unitsOutsideBobDiameter");
			this.unitsOutsideBobDiameter.Name = "unitsOutsideBobDiameter";
			// 
			// textBoxInsideBobDiameter
			// 
			resources.ApplyResources(this.textBoxInsideBobDiameter, "textBoxInsideBobDiameter");
			this.textBoxInsideBobDiameter.Name = "textBoxInsideBobDiameter";
			this.textBoxInsideBobDiameter.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxInsideBobDiameterValidating);
			this.textBoxInsideBobDiameter.Validated += new System.EventHandler(this.TextBoxInsideBobDiameterValidated);
			// 
			// labelInsideBobDiameter
			// 
			resources.ApplyResources(this.labelInsideBobDiameter, "labelInsideBobDiameter");
			this.labelInsideBobDiameter.Name = "labelInsideBobDiameter";
			// 
			// unitsInsideBobDiameter
			// 
			resources.ApplyResources(this.unitsInsideBobDiameter, "unitsInsideBobDiameter");
			this.unitsInsideBobDiameter.Name = "unitsInsideBobDiameter";
			// 
			// textBoxGap
			// 
			resources.ApplyResources(this.textBoxGap, "textBoxGap");
			this.textBoxGap.Name = "textBoxGap";
			this.textBoxGap.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxGapValidating);
			this.textBoxGap.Validated += new System.EventHandler(this.TextBoxGapValidated);
			// 
			// unitsGap
			// 
			resources.ApplyResources(this.unitsGap, "unitsGap");
			this.unitsGap.Name = "unitsGap";
			// 
			// labelGap
			// 
			resources.ApplyResources(this.labelGap, "labelGap");
			this.labelGap.Name = "labelGap";
			// 
			// unitsBackoffDistance
			// 
			resources.ApplyResources(this.unitsBackoffDistance, "unitsBackoffDistance");
			this.unitsBackoffDistance.Name = "unitsBackoffDistance";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// dimensionsTableLayoutPanel
			// 
			resources.ApplyResources(this.dimensionsTableLayoutPanel, "dimensionsTableLayoutPanel");
			this.dimensionsTableLayoutPanel.Controls.Add(this.unitsTrimGapOffset, 2, 3);
			this.dimensionsTableLayoutPanel.Controls.Add(this.textBoxTrimGapOffset, 1, 3);
			this.dimensionsTableLayoutPanel.Controls.Add(this.labelTrimGapOffset, 0, 3);
			this.dimensionsTableLayoutPanel.Controls.Add(this.labelEnvironmentalSystem, 0, 6);
			this.dimensionsTableLayoutPanel.Controls.Add(this.comboBoxEnvironmentalSystem, 1, 6);
			this.dimensionsTableLayoutPanel.Controls.Add(this.unitsBackoffDistance, 2, 5);
			this.dimensionsTableLayoutPanel.Controls.Add(this.unitsGap, 2, 2);
			this.dimensionsTableLayoutPanel.Controls.Add(this.unitsOutsideBobDiameter, 2, 1);
			this.dimensionsTableLayoutPanel.Controls.Add(this.unitsInsideBobDiameter, 2, 0);
			this.dimensionsTableLayoutPanel.Controls.Add(this.textBoxBackoffDistance, 1, 5);
			this.dimensionsTableLayoutPanel.Controls.Add(this.textBoxGap, 1, 2);
			this.dimensionsTableLayoutPanel.Controls.Add(this.textBoxOutsideBobDiameter, 1, 1);
			this.dimensionsTableLayoutPanel.Controls.Add(this.textBoxInsideBobDiameter, 1, 0);
			this.dimensionsTableLayoutPanel.Controls.Add(this.labelBackoffDistance, 0, 5);
			this.dimensionsTableLayoutPanel.Controls.Add(this.labelGap, 0, 2);
			this.dimensionsTableLayoutPanel.Controls.Add(this.labelOutsideBobDiameter, 0, 1);
			this.dimensionsTableLayoutPanel.Controls.Add(this.labelInsideBobDiameter, 0, 0);
			this.dimensionsTableLayoutPanel.Name = "dimensionsTableLayoutPanel";
			// 
			// labelEnvironmentalSystem
			// 
			resources.ApplyResources(this.labelEnvironmentalSystem, "labelEnvironmentalSystem");
			this.labelEnvironmentalSystem.Name = "labelEnvironmentalSystem";
			// 
			// comboBoxEnvironmentalSystem
			// 
			this.dimensionsTableLayoutPanel.SetColumnSpan(this.comboBoxEnvironmentalSystem, 2);
			this.comboBoxEnvironmentalSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxEnvironmentalSystem.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxEnvironmentalSystem, "comboBoxEnvironmentalSystem");
			this.comboBoxEnvironmentalSystem.Name = "comboBoxEnvironmentalSystem";
			this.comboBoxEnvironmentalSystem.SelectedIndexChanged += new System.EventHandler(this.comboBoxEnvironmentalSystem_SelectedIndexChanged);
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.dimensionsTableLayoutPanel, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// labelTrimGapOffset
			// 
			resources.ApplyResources(this.labelTrimGapOffset, "labelTrimGapOffset");
			this.labelTrimGapOffset.Name = "labelTrimGapOffset";
			// 
			// textBoxTrimGapOffset
			// 
			resources.ApplyResources(this.textBoxTrimGapOffset, "textBoxTrimGapOffset");
			this.textBoxTrimGapOffset.Name = "textBoxTrimGapOffset";
			this.textBoxTrimGapOffset.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxTrimGapOffset_Validating);
			this.textBoxTrimGapOffset.Validated += new System.EventHandler(this.textBoxTrimGapOffset_Validated);
			// 
			// unitsTrimGapOffset
			// 
			resources.ApplyResources(this.unitsTrimGapOffset, "unitsTrimGapOffset");
			this.unitsTrimGapOffset.Name = "unitsTrimGapOffset";
			// 
			// ArAnnularRingAndPlateDimensionsPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.dimensionsPanel);
			this.Controls.Add(this.panelSerialNumber);
			this.Name = "ArAnnularRingAndPlateDimensionsPage";
			this.panelSerialNumber.ResumeLayout(false);
			this.panelSerialNumber.PerformLayout();
			this.dimensionsPanel.ResumeLayout(false);
			this.dimensionsPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.dimensionsTableLayoutPanel.ResumeLayout(false);
			this.dimensionsTableLayoutPanel.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

    #endregion

    private System.Windows.Forms.FlowLayoutPanel panelSerialNumber;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label labelSerialNumber;
    private System.Windows.Forms.TableLayoutPanel dimensionsPanel;
    private System.Windows.Forms.Panel panelInsideCupDiameter;
    private System.Windows.Forms.Panel panelBackoffDistance;
    private System.Windows.Forms.TextBox textBoxBackoffDistance;
    private System.Windows.Forms.Label labelBackoffDistance;
    private System.Windows.Forms.Panel panelOutsideBobDiameter;
    private System.Windows.Forms.TextBox textBoxOutsideBobDiameter;
    private System.Windows.Forms.Label labelOutsideBobDiameter;
    private System.Windows.Forms.Label unitsOutsideBobDiameter;
    private System.Windows.Forms.Panel panelInsideBobDiameter;
    private System.Windows.Forms.TextBox textBoxInsideBobDiameter;
    private System.Windows.Forms.Label labelInsideBobDiameter;
    private System.Windows.Forms.Label unitsInsideBobDiameter;
    private System.Windows.Forms.Panel panelGap;
    private System.Windows.Forms.TextBox textBoxGap;
    private System.Windows.Forms.Label unitsGap;
    private System.Windows.Forms.Label labelGap;
    private System.Windows.Forms.Panel panelOutsideCupDiameter;
    private System.Windows.Forms.Label unitsBackoffDistance;
    private System.Windows.Forms.ToolTip toolTip1;
    private System.Windows.Forms.ErrorProvider errorProvider;
    private System.Windows.Forms.TableLayoutPanel dimensionsTableLayoutPanel;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.Label labelEnvironmentalSystem;
    private System.Windows.Forms.ComboBox comboBoxEnvironmentalSystem;
    private System.Windows.Forms.Label labelTrimGapOffset;
    private System.Windows.Forms.Label unitsTrimGapOffset;
    private System.Windows.Forms.TextBox textBoxTrimGapOffset;
  }
}
