namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    using System;
    using System.Windows.Forms;

    public partial class StoreEventLogSection : CalroVex.InstrumentARUI.Panels.ArCalibrationSectionBase
    {
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.FlowLayoutPanel panelMain;
        private System.Windows.Forms.Button storeButton;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StoreEventLogSection));
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelMain = new System.Windows.Forms.FlowLayoutPanel();
            this.storeButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.storeButton);
            this.panelMain.Name = "panelMain";
            // 
            // storeButton
            // 
            resources.ApplyResources(this.storeButton, "storeButton");
            this.storeButton.Name = "storeButton";
            this.storeButton.Tag = "ARStoreEventLog";
            this.storeButton.UseVisualStyleBackColor = true;
            this.storeButton.Click += new System.EventHandler(this.StoreButtonClick);
            // 
            // StoreEventLogSection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panelMain);
            this.Name = "StoreEventLogSection";
            this.Controls.SetChildIndex(this.panelMain, 0);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Standard Overrides

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

    }
}
