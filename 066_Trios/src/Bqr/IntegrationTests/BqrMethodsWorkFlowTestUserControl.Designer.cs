namespace Trios.Bqr.IntegrationTests
{
    partial class BqrMethodsWorkFlowTestUserControl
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
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabGetMethods = new System.Windows.Forms.TabPage();
            this.tabValidateGeometry = new System.Windows.Forms.TabPage();
            this.tabGeometryCalibration = new System.Windows.Forms.TabPage();
            this.tabRunExperiment = new System.Windows.Forms.TabPage();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabGetMethods);
            this.tabControl.Controls.Add(this.tabValidateGeometry);
            this.tabControl.Controls.Add(this.tabGeometryCalibration);
            this.tabControl.Controls.Add(this.tabRunExperiment);
            this.tabControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControl.Location = new System.Drawing.Point(60, 79);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(2627, 1640);
            this.tabControl.TabIndex = 0;
            // 
            // tabGetMethods
            // 
            this.tabGetMethods.Location = new System.Drawing.Point(10, 55);
            this.tabGetMethods.Name = "tabGetMethods";
            this.tabGetMethods.Padding = new System.Windows.Forms.Padding(3);
            this.tabGetMethods.Size = new System.Drawing.Size(2607, 1575);
            this.tabGetMethods.TabIndex = 0;
            this.tabGetMethods.Text = "Method List";
            this.tabGetMethods.UseVisualStyleBackColor = true;
            // 
            // tabValidateGeometry
            // 
            this.tabValidateGeometry.Location = new System.Drawing.Point(10, 55);
            this.tabValidateGeometry.Name = "tabValidateGeometry";
            this.tabValidateGeometry.Padding = new System.Windows.Forms.Padding(3);
            this.tabValidateGeometry.Size = new System.Drawing.Size(1354, 1112);
            this.tabValidateGeometry.TabIndex = 1;
            this.tabValidateGeometry.Text = "Geometry";
            this.tabValidateGeometry.UseVisualStyleBackColor = true;
            // 
            // tabGeometryCalibration
            // 
            this.tabGeometryCalibration.Location = new System.Drawing.Point(10, 55);
            this.tabGeometryCalibration.Name = "tabGeometryCalibration";
            this.tabGeometryCalibration.Padding = new System.Windows.Forms.Padding(3);
            this.tabGeometryCalibration.Size = new System.Drawing.Size(1354, 1112);
            this.tabGeometryCalibration.TabIndex = 2;
            this.tabGeometryCalibration.Text = "Geometry Calibration";
            this.tabGeometryCalibration.UseVisualStyleBackColor = true;
            // 
            // tabRunExperiment
            // 
            this.tabRunExperiment.Location = new System.Drawing.Point(10, 55);
            this.tabRunExperiment.Name = "tabRunExperiment";
            this.tabRunExperiment.Padding = new System.Windows.Forms.Padding(3);
            this.tabRunExperiment.Size = new System.Drawing.Size(1354, 1112);
            this.tabRunExperiment.TabIndex = 3;
            this.tabRunExperiment.Text = "Run Experiment";
            this.tabRunExperiment.UseVisualStyleBackColor = true;
            // 
            // BqrMethodsWorkFlowTestUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tabControl);
            this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.Name = "BqrMethodsWorkFlowTestUserControl";
            this.Size = new System.Drawing.Size(2743, 1754);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabGetMethods;
        private System.Windows.Forms.TabPage tabValidateGeometry;
        private System.Windows.Forms.TabPage tabGeometryCalibration;
        private System.Windows.Forms.TabPage tabRunExperiment;
    }
}
