namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.Temperature_KCell
{
    partial class TempKcellCalTab
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TempKcellCalTab));
            this.triosHeaderControl1 = new CalroVex.InstrumentGeneralUI.TriosHeaderControl();
            this.elementHost1 = new CalroVex.Utils.LifetimeProvidingElementHost();
            this.SuspendLayout();
            // 
            // triosHeaderControl1
            // 
            resources.ApplyResources(this.triosHeaderControl1, "triosHeaderControl1");
            this.triosHeaderControl1.HeaderImage = ((System.Drawing.Image)(resources.GetObject("triosHeaderControl1.HeaderImage")));
            this.triosHeaderControl1.Name = "triosHeaderControl1";
            // 
            // elementHost1
            // 
            resources.ApplyResources(this.elementHost1, "elementHost1");
            this.elementHost1.BackColor = System.Drawing.SystemColors.Window;
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // TempKcellCalTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.elementHost1);
            this.Controls.Add(this.triosHeaderControl1);
            this.Name = "TempKcellCalTab";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private CalroVex.InstrumentGeneralUI.TriosHeaderControl triosHeaderControl1;
        private CalroVex.Utils.LifetimeProvidingElementHost elementHost1;
    }
}
