namespace CalroVex.InstrumentARUI.GeometrySupport {
	partial class ArConstantsPage {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			} // if

			base.Dispose(disposing);
		} // Dispose

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated Code.")]
        private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArConstantsPage));
			this.textBoxGapTracking = new System.Windows.Forms.TextBox();
			this.labelGapTrackingUnits = new System.Windows.Forms.Label();
			this.labelGapTracking = new System.Windows.Forms.Label();
			this.textBoxCompliance = new System.Windows.Forms.TextBox();
			this.labelComplianceUnits = new System.Windows.Forms.Label();
			this.labelCompliance = new System.Windows.Forms.Label();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.checkBoxFrictionEnabled = new System.Windows.Forms.CheckBox();
			this.textBoxFriction = new System.Windows.Forms.TextBox();
			this.labelFriction = new System.Windows.Forms.Label();
			this.labelFrictionUnits = new System.Windows.Forms.Label();
			this.textBoxStressConstantFactor = new System.Windows.Forms.TextBox();
			this.labelStressConstantFactor = new System.Windows.Forms.Label();
			this.textBoxInertia = new System.Windows.Forms.TextBox();
			this.labelInertia = new System.Windows.Forms.Label();
			this.labelInertiaUnits = new System.Windows.Forms.Label();
			this.checkBoxThermalCompensationMode = new System.Windows.Forms.CheckBox();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.labelLinearStressConstantFactor = new System.Windows.Forms.Label();
            this.textBoxLinearStressConstantFactor = new System.Windows.Forms.TextBox();
            this.labelLinearCompliance = new System.Windows.Forms.Label();
            this.textBoxLinearCompliance = new System.Windows.Forms.TextBox();
			this.labelLinearComplianceUnits = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.tableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBoxGapTracking
			// 
			resources.ApplyResources(this.textBoxGapTracking, "textBoxGapTracking");
			this.textBoxGapTracking.Name = "textBoxGapTracking";
			this.textBoxGapTracking.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxGapTrackingValidating);
			this.textBoxGapTracking.Validated += new System.EventHandler(this.TextBoxGapTrackingValidated);
			// 
			// labelGapTrackingUnits
			// 
			resources.ApplyResources(this.labelGapTrackingUnits, "labelGapTrackingUnits");
			this.labelGapTrackingUnits.Name = "labelGapTrackingUnits";
			// 
			// labelGapTracking
			// 
			resources.ApplyResources(this.labelGapTracking, "labelGapTracking");
			this.labelGapTracking.Name = "labelGapTracking";
			// 
			// textBoxCompliance
			// 
			resources.ApplyResources(this.textBoxCompliance, "textBoxCompliance");
			this.textBoxCompliance.Name = "textBoxCompliance";
			this.textBoxCompliance.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxComplianceValidating);
			this.textBoxCompliance.Validated += new System.EventHandler(this.TextBoxComplianceValidated);
			// 
			// labelComplianceUnits
			// 
			resources.ApplyResources(this.labelComplianceUnits, "labelComplianceUnits");
			this.labelComplianceUnits.Name = "labelComplianceUnits";
			// 
			// labelCompliance
			// 
			resources.ApplyResources(this.labelCompliance, "labelCompliance");
			this.labelCompliance.Name = "labelCompliance";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// checkBoxFrictionEnabled
			// 
			resources.ApplyResources(this.checkBoxFrictionEnabled, "checkBoxFrictionEnabled");
			this.checkBoxFrictionEnabled.Name = "checkBoxFrictionEnabled";
			this.checkBoxFrictionEnabled.UseVisualStyleBackColor = true;
			this.checkBoxFrictionEnabled.CheckedChanged += new System.EventHandler(this.CheckBoxFrictionEnabledCheckedChanged);
			// 
			// textBoxFriction
			// 
			resources.ApplyResources(this.textBoxFriction, "textBoxFriction");
			this.textBoxFriction.Name = "textBoxFriction";
			this.textBoxFriction.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxFrictionValidating);
			this.textBoxFriction.Validated += new System.EventHandler(this.TextBoxFrictionValidated);
			// 
			// labelFriction
			// 
			resources.ApplyResources(this.labelFriction, "labelFriction");
			this.labelFriction.Name = "labelFriction";
			// 
			// labelFrictionUnits
			// 
			resources.ApplyResources(this.labelFrictionUnits, "labelFrictionUnits");
			this.labelFrictionUnits.Name = "labelFrictionUnits";
			// 
			// textBoxStressConstantFactor
			// 
			resources.ApplyResources(this.textBoxStressConstantFactor, "textBoxStressConstantFactor");
			this.textBoxStressConstantFactor.Name = "textBoxStressConstantFactor";
			this.textBoxStressConstantFactor.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxStressConstantFactorValidating);
			this.textBoxStressConstantFactor.Validated += new System.EventHandler(this.TextBoxStressConstantFactorValidated);
			// 
			// labelStressConstantFactor
			// 
			resources.ApplyResources(this.labelStressConstantFactor, "labelStressConstantFactor");
			this.labelStressConstantFactor.Name = "labelStressConstantFactor";
			// 
			// textBoxInertia
			// 
			resources.ApplyResources(this.textBoxInertia, "textBoxInertia");
			this.textBoxInertia.Name = "textBoxInertia";
			this.textBoxInertia.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxInertiaValidating);
			this.textBoxInertia.Validated += new System.EventHandler(this.TextBoxInertiaValidated);
			// 
			// labelInertia
			// 
			resources.ApplyResources(this.labelInertia, "labelInertia");
			this.labelInertia.Name = "labelInertia";
			// 
			// labelInertiaUnits
			// 
			resources.ApplyResources(this.labelInertiaUnits, "labelInertiaUnits");
			this.labelInertiaUnits.Name = "labelInertiaUnits";
			// 
			// checkBoxThermalCompensationMode
			// 
			resources.ApplyResources(this.checkBoxThermalCompensationMode, "checkBoxThermalCompensationMode");
			this.checkBoxThermalCompensationMode.Name = "checkBoxThermalCompensationMode";
			this.checkBoxThermalCompensationMode.UseVisualStyleBackColor = true;
			this.checkBoxThermalCompensationMode.CheckedChanged += new System.EventHandler(this.CheckBoxThermalCompensationModeCheckedChanged);
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.labelLinearComplianceUnits, 2, 2);
			this.tableLayoutPanel2.Controls.Add(this.textBoxLinearCompliance, 1, 2);
			this.tableLayoutPanel2.Controls.Add(this.labelLinearCompliance, 0, 2);
			this.tableLayoutPanel2.Controls.Add(this.labelLinearStressConstantFactor, 0, 6);
			this.tableLayoutPanel2.Controls.Add(this.labelComplianceUnits, 2, 1);
			this.tableLayoutPanel2.Controls.Add(this.checkBoxThermalCompensationMode, 3, 0);
			this.tableLayoutPanel2.Controls.Add(this.labelCompliance, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.textBoxCompliance, 1, 1);
			this.tableLayoutPanel2.Controls.Add(this.labelGapTrackingUnits, 2, 0);
			this.tableLayoutPanel2.Controls.Add(this.textBoxGapTracking, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.labelGapTracking, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.labelStressConstantFactor, 0, 5);
			this.tableLayoutPanel2.Controls.Add(this.textBoxStressConstantFactor, 1, 5);
			this.tableLayoutPanel2.Controls.Add(this.labelFriction, 0, 4);
			this.tableLayoutPanel2.Controls.Add(this.textBoxFriction, 1, 4);
			this.tableLayoutPanel2.Controls.Add(this.labelFrictionUnits, 2, 4);
			this.tableLayoutPanel2.Controls.Add(this.checkBoxFrictionEnabled, 3, 4);
			this.tableLayoutPanel2.Controls.Add(this.labelInertia, 0, 3);
			this.tableLayoutPanel2.Controls.Add(this.textBoxInertia, 1, 3);
			this.tableLayoutPanel2.Controls.Add(this.labelInertiaUnits, 2, 3);
            this.tableLayoutPanel2.Controls.Add(this.textBoxLinearStressConstantFactor, 1, 6);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// labelLinearStressConstantFactor
			// 
			resources.ApplyResources(this.labelLinearStressConstantFactor, "labelLinearStressConstantFactor");
			this.labelLinearStressConstantFactor.Name = "labelLinearStressConstantFactor";
			// 
			// textBoxLinearStressConstantFactor
			// 
			resources.ApplyResources(this.textBoxLinearStressConstantFactor, "textBoxLinearStressConstantFactor");
			this.textBoxLinearStressConstantFactor.Name = "textBoxLinearStressConstantFactor";
            this.textBoxLinearStressConstantFactor.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxLinearStressConstantFactor_Validating);
            this.textBoxLinearStressConstantFactor.Validated += new System.EventHandler(this.textBoxLinearStressConstantFactor_Validated);
            // 
            // labelLinearCompliance
            // 
            resources.ApplyResources(this.labelLinearCompliance, "labelLinearCompliance");
            this.labelLinearCompliance.Name = "labelLinearCompliance";
            //
            // textBoxLinearCompliance
            //
            resources.ApplyResources(this.textBoxLinearCompliance, "textBoxLinearCompliance");
            this.textBoxLinearCompliance.Name = "textBoxLinearCompliance";
            this.textBoxLinearCompliance.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxLinearComplianceValidating);
            this.textBoxLinearCompliance.Validated += new System.EventHandler(this.TextBoxLinearComplianceValidated);
            // 
            // labelLinearComplianceUnits
            // 
            resources.ApplyResources(this.labelLinearComplianceUnits, "labelLinearComplianceUnits");
            this.labelLinearComplianceUnits.Name = "labelLinearComplianceUnits";
            // 
            // ArConstantsPage
            // 
            resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel2);
			this.Name = "ArConstantsPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		} // InitializeComponent
		#endregion

		private System.Windows.Forms.TextBox textBoxGapTracking;
		private System.Windows.Forms.Label labelGapTrackingUnits;
		private System.Windows.Forms.Label labelGapTracking;
		private System.Windows.Forms.TextBox textBoxCompliance;
		private System.Windows.Forms.Label labelComplianceUnits;
		private System.Windows.Forms.Label labelCompliance;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.CheckBox checkBoxThermalCompensationMode;
		private System.Windows.Forms.TextBox textBoxInertia;
		private System.Windows.Forms.Label labelInertia;
		private System.Windows.Forms.Label labelInertiaUnits;
		private System.Windows.Forms.TextBox textBoxStressConstantFactor;
		private System.Windows.Forms.Label labelStressConstantFactor;
		private System.Windows.Forms.TextBox textBoxFriction;
		private System.Windows.Forms.Label labelFriction;
		private System.Windows.Forms.Label labelFrictionUnits;
		private System.Windows.Forms.CheckBox checkBoxFrictionEnabled;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.Label labelLinearStressConstantFactor;
        private System.Windows.Forms.TextBox textBoxLinearStressConstantFactor;
        private System.Windows.Forms.Label labelLinearCompliance;
        private System.Windows.Forms.Label labelLinearComplianceUnits;
        private System.Windows.Forms.TextBox textBoxLinearCompliance;
    } // class ArConstantsPage
} // namespace
