namespace CalroVex.InstrumentARUI.GeometrySupport
{
  partial class RheoImpedanceParallelPlateDimentionsPage
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RheoImpedanceParallelPlateDimentionsPage));
      this.labelDiameter = new System.Windows.Forms.Label();
      this.comboBoxDiameter = new System.Windows.Forms.ComboBox();
      this.unitsDiameter = new System.Windows.Forms.Label();
      this.labelMaterial = new System.Windows.Forms.Label();
      this.comboBoxMaterial = new System.Windows.Forms.ComboBox();
      this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.labelGap = new System.Windows.Forms.Label();
      this.textBoxGap = new System.Windows.Forms.TextBox();
      this.unitsGap = new System.Windows.Forms.Label();
      this.textBoxBackoffDistance = new System.Windows.Forms.TextBox();
      this.unitsBackoffDistance = new System.Windows.Forms.Label();
      this.labelBackoffDistance = new System.Windows.Forms.Label();
      this.textBoxTrimGap = new System.Windows.Forms.TextBox();
      this.unitsTrimGap = new System.Windows.Forms.Label();
      this.labelTrimGap = new System.Windows.Forms.Label();
      this.comboBoxEnvironmentalSystem = new System.Windows.Forms.ComboBox();
      this.labelEnvironmentalSystem = new System.Windows.Forms.Label();
      this.panelSerialNumber = new System.Windows.Forms.FlowLayoutPanel();
      this.label1 = new System.Windows.Forms.Label();
      this.labelSerialNumber = new System.Windows.Forms.Label();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.labelDielectricConstantFactor = new System.Windows.Forms.Label();
      this.textBoxElectrodeSpacing = new System.Windows.Forms.TextBox();
      this.unitsDielectricConstantFactor = new System.Windows.Forms.Label();
      this.labelSurfaceFinish = new System.Windows.Forms.Label();
      this.checkBoxSolventTrap = new System.Windows.Forms.CheckBox();
      this.checkBoxDisposable = new System.Windows.Forms.CheckBox();
      this.comboBoxSurfaceFinish = new System.Windows.Forms.ComboBox();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.panelSerialNumber.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // labelDiameter
      // 
      resources.ApplyResources(this.labelDiameter, "labelDiameter");
      this.labelDiameter.Name = "labelDiameter";
      // 
      // comboBoxDiameter
      // 
      resources.ApplyResources(this.comboBoxDiameter, "comboBoxDiameter");
      this.comboBoxDiameter.FormattingEnabled = true;
      this.comboBoxDiameter.Name = "comboBoxDiameter";
      // 
      // unitsDiameter
      // 
      resources.ApplyResources(this.unitsDiameter, "unitsDiameter");
      this.unitsDiameter.Name = "unitsDiameter";
      // 
      // labelMaterial
      // 
      resources.ApplyResources(this.labelMaterial, "labelMaterial");
      this.labelMaterial.Name = "labelMaterial";
      // 
      // comboBoxMaterial
      // 
      this.tableLayoutPanel1.SetColumnSpan(this.comboBoxMaterial, 2);
      this.comboBoxMaterial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.comboBoxMaterial, "comboBoxMaterial");
      this.comboBoxMaterial.Name = "comboBoxMaterial";
      // 
      // errorProvider
      // 
      this.errorProvider.ContainerControl = this;
      // 
      // labelGap
      // 
      resources.ApplyResources(this.labelGap, "labelGap");
      this.labelGap.Name = "labelGap";
      // 
      // textBoxGap
      // 
      resources.ApplyResources(this.textBoxGap, "textBoxGap");
      this.textBoxGap.Name = "textBoxGap";
      // 
      // unitsGap
      // 
      resources.ApplyResources(this.unitsGap, "unitsGap");
      this.unitsGap.Name = "unitsGap";
      // 
      // textBoxBackoffDistance
      // 
      resources.ApplyResources(this.textBoxBackoffDistance, "textBoxBackoffDistance");
      this.textBoxBackoffDistance.Name = "textBoxBackoffDistance";
      // 
      // unitsBackoffDistance
      // 
      resources.ApplyResources(this.unitsBackoffDistance, "unitsBackoffDistance");
      this.unitsBackoffDistance.Name = "unitsBackoffDistance";
      // 
      // labelBackoffDistance
      // 
      resources.ApplyResources(this.labelBackoffDistance, "labelBackoffDistance");
      this.labelBackoffDistance.Name = "labelBackoffDistance";
      // 
      // textBoxTrimGap
      // 
      resources.ApplyResources(this.textBoxTrimGap, "textBoxTrimGap");
      this.textBoxTrimGap.Name = "textBoxTrimGap";
      // 
      // unitsTrimGap
      // 
      resources.ApplyResources(this.unitsTrimGap, "unitsTrimGap");
      this.unitsTrimGap.Name = "unitsTrimGap";
      // 
      // labelTrimGap
      // 
      resources.ApplyResources(this.labelTrimGap, "labelTrimGap");
      this.labelTrimGap.Name = "labelTrimGap";
      // 
      // comboBoxEnvironmentalSystem
      // 
      resources.ApplyResources(this.comboBoxEnvironmentalSystem, "comboBoxEnvironmentalSystem");
      this.tableLayoutPanel1.SetColumnSpan(this.comboBoxEnvironmentalSystem, 2);
      this.comboBoxEnvironmentalSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxEnvironmentalSystem.FormattingEnabled = true;
      this.comboBoxEnvironmentalSystem.Name = "comboBoxEnvironmentalSystem";
      // 
      // labelEnvironmentalSystem
      // 
      resources.ApplyResources(this.labelEnvironmentalSystem, "labelEnvironmentalSystem");
      this.labelEnvironmentalSystem.Name = "labelEnvironmentalSystem";
      // 
      // panelSerialNumber
      // 
      resources.ApplyResources(this.panelSerialNumber, "panelSerialNumber");
      this.panelSerialNumber.BackColor = System.Drawing.SystemColors.Control;
      this.tableLayoutPanel1.SetColumnSpan(this.panelSerialNumber, 3);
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
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
      this.tableLayoutPanel1.Controls.Add(this.labelDielectricConstantFactor, 0, 4);
      this.tableLayoutPanel1.Controls.Add(this.panelSerialNumber, 0, 10);
      this.tableLayoutPanel1.Controls.Add(this.textBoxElectrodeSpacing, 1, 4);
      this.tableLayoutPanel1.Controls.Add(this.unitsDielectricConstantFactor, 2, 4);
      this.tableLayoutPanel1.Controls.Add(this.labelSurfaceFinish, 0, 9);
      this.tableLayoutPanel1.Controls.Add(this.checkBoxSolventTrap, 1, 6);
      this.tableLayoutPanel1.Controls.Add(this.comboBoxEnvironmentalSystem, 1, 8);
      this.tableLayoutPanel1.Controls.Add(this.comboBoxMaterial, 1, 7);
      this.tableLayoutPanel1.Controls.Add(this.checkBoxDisposable, 1, 5);
      this.tableLayoutPanel1.Controls.Add(this.labelEnvironmentalSystem, 0, 8);
      this.tableLayoutPanel1.Controls.Add(this.labelMaterial, 0, 7);
      this.tableLayoutPanel1.Controls.Add(this.unitsBackoffDistance, 2, 3);
      this.tableLayoutPanel1.Controls.Add(this.textBoxBackoffDistance, 1, 3);
      this.tableLayoutPanel1.Controls.Add(this.unitsTrimGap, 2, 2);
      this.tableLayoutPanel1.Controls.Add(this.labelBackoffDistance, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.unitsGap, 2, 1);
      this.tableLayoutPanel1.Controls.Add(this.textBoxGap, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.labelTrimGap, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.unitsDiameter, 2, 0);
      this.tableLayoutPanel1.Controls.Add(this.comboBoxDiameter, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.labelGap, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.labelDiameter, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.textBoxTrimGap, 1, 2);
      this.tableLayoutPanel1.Controls.Add(this.comboBoxSurfaceFinish, 1, 9);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // labelDielectricConstantFactor
      // 
      resources.ApplyResources(this.labelDielectricConstantFactor, "labelDielectricConstantFactor");
      this.labelDielectricConstantFactor.Name = "labelDielectricConstantFactor";
      // 
      // textBoxElectrodeSpacing
      // 
      resources.ApplyResources(this.textBoxElectrodeSpacing, "textBoxElectrodeSpacing");
      this.textBoxElectrodeSpacing.Name = "textBoxElectrodeSpacing";
      // 
      // unitsDielectricConstantFactor
      // 
      resources.ApplyResources(this.unitsDielectricConstantFactor, "unitsDielectricConstantFactor");
      this.unitsDielectricConstantFactor.Name = "unitsDielectricConstantFactor";
      // 
      // labelSurfaceFinish
      // 
      resources.ApplyResources(this.labelSurfaceFinish, "labelSurfaceFinish");
      this.labelSurfaceFinish.Name = "labelSurfaceFinish";
      // 
      // checkBoxSolventTrap
      // 
      resources.ApplyResources(this.checkBoxSolventTrap, "checkBoxSolventTrap");
      this.checkBoxSolventTrap.Name = "checkBoxSolventTrap";
      this.checkBoxSolventTrap.UseVisualStyleBackColor = true;
      // 
      // checkBoxDisposable
      // 
      resources.ApplyResources(this.checkBoxDisposable, "checkBoxDisposable");
      this.tableLayoutPanel1.SetColumnSpan(this.checkBoxDisposable, 2);
      this.checkBoxDisposable.Name = "checkBoxDisposable";
      this.checkBoxDisposable.UseVisualStyleBackColor = true;
      // 
      // comboBoxSurfaceFinish
      // 
      resources.ApplyResources(this.comboBoxSurfaceFinish, "comboBoxSurfaceFinish");
      this.tableLayoutPanel1.SetColumnSpan(this.comboBoxSurfaceFinish, 2);
      this.comboBoxSurfaceFinish.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxSurfaceFinish.FormattingEnabled = true;
      this.comboBoxSurfaceFinish.Name = "comboBoxSurfaceFinish";
      // 
      // RheoImpedanceParallelPlateDimentionsPage
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.Controls.Add(this.tableLayoutPanel1);
      this.Name = "RheoImpedanceParallelPlateDimentionsPage";
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.panelSerialNumber.ResumeLayout(false);
      this.panelSerialNumber.PerformLayout();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Label labelDiameter;
    private System.Windows.Forms.ComboBox comboBoxDiameter;
    private System.Windows.Forms.Label unitsDiameter;
    private System.Windows.Forms.Label labelMaterial;
    private System.Windows.Forms.ComboBox comboBoxMaterial;
    private System.Windows.Forms.ErrorProvider errorProvider;
    private System.Windows.Forms.ToolTip toolTip1;
    private System.Windows.Forms.Label labelGap;
    private System.Windows.Forms.TextBox textBoxGap;
    private System.Windows.Forms.Label unitsGap;
    private System.Windows.Forms.TextBox textBoxBackoffDistance;
    private System.Windows.Forms.Label unitsBackoffDistance;
    private System.Windows.Forms.Label labelBackoffDistance;
    private System.Windows.Forms.ComboBox comboBoxEnvironmentalSystem;
    private System.Windows.Forms.Label labelEnvironmentalSystem;
    private System.Windows.Forms.FlowLayoutPanel panelSerialNumber;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label labelSerialNumber;
    private System.Windows.Forms.TextBox textBoxTrimGap;
    private System.Windows.Forms.Label unitsTrimGap;
    private System.Windows.Forms.Label labelTrimGap;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.CheckBox checkBoxDisposable;
    private System.Windows.Forms.Label labelSurfaceFinish;
    private System.Windows.Forms.CheckBox checkBoxSolventTrap;
    private System.Windows.Forms.ComboBox comboBoxSurfaceFinish;
    private System.Windows.Forms.Label labelDielectricConstantFactor;
    private System.Windows.Forms.TextBox textBoxElectrodeSpacing;
    private System.Windows.Forms.Label unitsDielectricConstantFactor;
  }
}
