namespace CalroVex.CommonComponents.RheologyGeneralUI.GeometrySupport
{
    partial class GeometryCalibrationTab
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private CalroVex.InstrumentGeneralUI.TriosHeaderControl headerControl;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeometryCalibrationTab));
            this.headerControl = new CalroVex.InstrumentGeneralUI.TriosHeaderControl();
            this.SuspendLayout();
            // 
            // headerControl
            // 
            resources.ApplyResources(this.headerControl, "headerControl");
            this.headerControl.HeaderImage = null;
            this.headerControl.HeaderText = "<<header>>";
            ((System.Windows.Forms.Control)this.headerControl).Name = "headerControl";
            // 
            // GeometryCalibrationTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.headerControl);
            this.Name = "GeometryCalibrationTab";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
