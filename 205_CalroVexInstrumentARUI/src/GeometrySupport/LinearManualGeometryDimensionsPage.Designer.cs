namespace CalroVex.InstrumentARUI.GeometrySupport
{
	partial class LinearManualGeometryDimensionsPage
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

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LinearManualGeometryDimensionsPage));
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.textBoxLinearStrainConstant = new System.Windows.Forms.TextBox();
			this.labelLinearStrainConstant = new System.Windows.Forms.Label();
			this.unitsLinearStrainConstant = new System.Windows.Forms.Label();
			this.textBoxLinearStressConstant = new System.Windows.Forms.TextBox();
			this.labelLinearStressConstant = new System.Windows.Forms.Label();
			this.unitsLinearStressConstant = new System.Windows.Forms.Label();
			this.textBoxBackoffDistance = new System.Windows.Forms.TextBox();
			this.labelBackoffDistance = new System.Windows.Forms.Label();
			this.unitsBackoffDistance = new System.Windows.Forms.Label();
			this.labelGap = new System.Windows.Forms.Label();
			this.unitsGap = new System.Windows.Forms.Label();
			this.textBoxGap = new System.Windows.Forms.TextBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.labelMaterial = new System.Windows.Forms.Label();
			this.labelSurfaceFinish = new System.Windows.Forms.Label();
			this.comboBoxMaterial = new System.Windows.Forms.ComboBox();
			this.comboBoxSurfaceFinish = new System.Windows.Forms.ComboBox();
			this.checkBoxDisposable = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			//
			// errorProvider
			//
			this.errorProvider.ContainerControl = this;
			//
			// textBoxLinearStrainConstant
			//
			resources.ApplyResources(this.textBoxLinearStrainConstant, "textBoxLinearStrainConstant");
			this.textBoxLinearStrainConstant.Name = "textBoxLinearStrainConstant";
			this.textBoxLinearStrainConstant.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxLinearStrainConstant_Validating);
			this.textBoxLinearStrainConstant.Validated += new System.EventHandler(this.textBoxLinearStrainConstant_Validated);
			//
			// labelLinearStrainConstant
			//
			resources.ApplyResources(this.labelLinearStrainConstant, "labelLinearStrainConstant");
			this.labelLinearStrainConstant.Name = "labelLinearStrainConstant";
			//
			// unitsLinearStrainConstant
			//
			resources.ApplyResources(this.unitsLinearStrainConstant, "unitsLinearStrainConstant");
			this.unitsLinearStrainConstant.Name = "unitsLinearStrainConstant";
			//
			// textBoxLinearStressConstant
			//
			resources.ApplyResources(this.textBoxLinearStressConstant, "textBoxLinearStressConstant");
			this.textBoxLinearStressConstant.Name = "textBoxLinearStressConstant";
			this.textBoxLinearStressConstant.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxLinearStressConstant_Validating);
			this.textBoxLinearStressConstant.Validated += new System.EventHandler(this.textBoxLinearStressConstant_Validated);
			//
			// labelLinearStressConstant
			//
			resources.ApplyResources(this.labelLinearStressConstant, "labelLinearStressConstant");
			this.labelLinearStressConstant.Name = "labelLinearStressConstant";
			//
			// unitsLinearStressConstant
			//
			resources.ApplyResources(this.unitsLinearStressConstant, "unitsLinearStressConstant");
			this.unitsLinearStressConstant.Name = "unitsLinearStressConstant";
			//
			// textBoxBackoffDistance
			//
			resources.ApplyResources(this.textBoxBackoffDistance, "textBoxBackoffDistance");
			this.textBoxBackoffDistance.Name = "textBoxBackoffDistance";
			this.textBoxBackoffDistance.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxBackoffDistance_Validating);
			this.textBoxBackoffDistance.Validated += new System.EventHandler(this.textBoxBackoffDistance_Validated);
			//
			// labelBackoffDistance
			//
			resources.ApplyResources(this.labelBackoffDistance, "labelBackoffDistance");
			this.labelBackoffDistance.Name = "labelBackoffDistance";
			//
			// unitsBackoffDistance
			//
			resources.ApplyResources(this.unitsBackoffDistance, "unitsBackoffDistance");
			this.unitsBackoffDistance.Name = "unitsBackoffDistance";
			//
			// labelGap
			//
			resources.ApplyResources(this.labelGap, "labelGap");
			this.labelGap.Name = "labelGap";
			//
			// unitsGap
			//
			resources.ApplyResources(this.unitsGap, "unitsGap");
			this.unitsGap.Name = "unitsGap";
			//
			// textBoxGap
			//
			resources.ApplyResources(this.textBoxGap, "textBoxGap");
			this.textBoxGap.Name = "textBoxGap";
			this.textBoxGap.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxGap_Validating);
			this.textBoxGap.Validated += new System.EventHandler(this.textBoxGap_Validated);
			//
			// tableLayoutPanel1
			//
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.labelLinearStressConstant, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.unitsBackoffDistance, 2, 3);
			this.tableLayoutPanel1.Controls.Add(this.unitsGap, 2, 2);
			this.tableLayoutPanel1.Controls.Add(this.labelGap, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.textBoxBackoffDistance, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.unitsLinearStrainConstant, 2, 1);
			this.tableLayoutPanel1.Controls.Add(this.textBoxGap, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.unitsLinearStressConstant, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.labelLinearStrainConstant, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.labelBackoffDistance, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.textBoxLinearStrainConstant, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.textBoxLinearStressConstant, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.labelMaterial, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.labelSurfaceFinish, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.comboBoxMaterial, 1, 4);
			this.tableLayoutPanel1.Controls.Add(this.comboBoxSurfaceFinish, 1, 5);
			this.tableLayoutPanel1.Controls.Add(this.checkBoxDisposable, 1, 6);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			//
			// labelMaterial
			//
			resources.ApplyResources(this.labelMaterial, "labelMaterial");
			this.labelMaterial.Name = "labelMaterial";
			//
			// labelSurfaceFinish
			//
			resources.ApplyResources(this.labelSurfaceFinish, "labelSurfaceFinish");
			this.labelSurfaceFinish.Name = "labelSurfaceFinish";
			//
			// comboBoxMaterial
			//
			this.tableLayoutPanel1.SetColumnSpan(this.comboBoxMaterial, 2);
			this.comboBoxMaterial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxMaterial.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxMaterial, "comboBoxMaterial");
			this.comboBoxMaterial.Name = "comboBoxMaterial";
			this.comboBoxMaterial.SelectedIndexChanged += new System.EventHandler(this.ComboBoxMaterialSelectedIndexChanged);
			//
			// comboBoxSurfaceFinish
			//
			this.tableLayoutPanel1.SetColumnSpan(this.comboBoxSurfaceFinish, 2);
			this.comboBoxSurfaceFinish.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSurfaceFinish.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxSurfaceFinish, "comboBoxSurfaceFinish");
			this.comboBoxSurfaceFinish.Name = "comboBoxSurfaceFinish";
			this.comboBoxSurfaceFinish.SelectedIndexChanged += new System.EventHandler(this.comboBoxSurfaceFinish_SelectedIndexChanged);
			//
			// checkBoxDisposable
			//
			resources.ApplyResources(this.checkBoxDisposable, "checkBoxDisposable");
			this.checkBoxDisposable.Name = "checkBoxDisposable";
			this.checkBoxDisposable.UseVisualStyleBackColor = true;
			this.checkBoxDisposable.CheckedChanged += new System.EventHandler(this.checkBoxDisposable_CheckedChanged);
			//
			// LinearManualGeometryDimensionsPage
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "LinearManualGeometryDimensionsPage";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.TextBox textBoxLinearStrainConstant;
		private System.Windows.Forms.Label labelLinearStrainConstant;
		private System.Windows.Forms.Label unitsLinearStrainConstant;
		private System.Windows.Forms.TextBox textBoxLinearStressConstant;
		private System.Windows.Forms.Label labelLinearStressConstant;
		private System.Windows.Forms.Label unitsLinearStressConstant;
		private System.Windows.Forms.TextBox textBoxBackoffDistance;
		private System.Windows.Forms.Label labelBackoffDistance;
		private System.Windows.Forms.Label unitsBackoffDistance;
		private System.Windows.Forms.Label labelGap;
		private System.Windows.Forms.Label unitsGap;
		private System.Windows.Forms.TextBox textBoxGap;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label labelMaterial;
		private System.Windows.Forms.Label labelSurfaceFinish;
		private System.Windows.Forms.ComboBox comboBoxMaterial;
		private System.Windows.Forms.ComboBox comboBoxSurfaceFinish;
		private System.Windows.Forms.CheckBox checkBoxDisposable;
	}
}
