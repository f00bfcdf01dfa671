namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery
{
    partial class BqrGuranteedDeliveryProtocolTestUserControl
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

        private void InitializeComponent()
        {
            this.lblGuaranteedDeliveryProtocolPlaceHolder = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblGuaranteedDeliveryProtocolPlaceHolder
            // 
            this.lblGuaranteedDeliveryProtocolPlaceHolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblGuaranteedDeliveryProtocolPlaceHolder.Font = new System.Drawing.Font("Impact", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGuaranteedDeliveryProtocolPlaceHolder.Location = new System.Drawing.Point(0, 0);
            this.lblGuaranteedDeliveryProtocolPlaceHolder.Name = "lblGuaranteedDeliveryProtocolPlaceHolder";
            this.lblGuaranteedDeliveryProtocolPlaceHolder.Size = new System.Drawing.Size(150, 150);
            this.lblGuaranteedDeliveryProtocolPlaceHolder.TabIndex = 2;
            this.lblGuaranteedDeliveryProtocolPlaceHolder.Text = "The Guaranteed Delvery Protocol Test Page is Coming Soon";
            this.lblGuaranteedDeliveryProtocolPlaceHolder.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BqrGuranteedDeliveryProtocolTestUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblGuaranteedDeliveryProtocolPlaceHolder);
            this.Name = "BqrGuranteedDeliveryProtocolTestUserControl";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblGuaranteedDeliveryProtocolPlaceHolder;
    }
}
