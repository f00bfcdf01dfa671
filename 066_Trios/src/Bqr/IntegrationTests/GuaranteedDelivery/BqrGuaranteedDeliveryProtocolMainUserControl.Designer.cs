namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery
{
    partial class BqrGuaranteedDeliveryProtocolMainUserControl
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
            this.tabs = new System.Windows.Forms.TabControl();
            this.tabLoopback = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.tabChannel1Integration = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.tabChannel2Integration = new System.Windows.Forms.TabPage();
            this.tabs.SuspendLayout();
            this.tabLoopback.SuspendLayout();
            this.tabChannel1Integration.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabs
            // 
            this.tabs.Controls.Add(this.tabLoopback);
            this.tabs.Controls.Add(this.tabChannel1Integration);
            this.tabs.Controls.Add(this.tabChannel2Integration);
            this.tabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabs.Location = new System.Drawing.Point(0, 0);
            this.tabs.Name = "tabs";
            this.tabs.SelectedIndex = 0;
            this.tabs.Size = new System.Drawing.Size(1219, 918);
            this.tabs.TabIndex = 0;
            // 
            // tabLoopback
            // 
            this.tabLoopback.Controls.Add(this.label2);
            this.tabLoopback.Location = new System.Drawing.Point(4, 22);
            this.tabLoopback.Name = "tabLoopback";
            this.tabLoopback.Padding = new System.Windows.Forms.Padding(3);
            this.tabLoopback.Size = new System.Drawing.Size(1211, 892);
            this.tabLoopback.TabIndex = 0;
            this.tabLoopback.Text = "Loopback";
            this.tabLoopback.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Font = new System.Drawing.Font("Impact", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(3, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(1205, 886);
            this.label2.TabIndex = 4;
            this.label2.Text = "The Multi-Mailbox Protocol Loopback Test Page is Coming Soon";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tabChannel1Integration
            // 
            this.tabChannel1Integration.Controls.Add(this.label1);
            this.tabChannel1Integration.Location = new System.Drawing.Point(4, 22);
            this.tabChannel1Integration.Name = "tabChannel1Integration";
            this.tabChannel1Integration.Padding = new System.Windows.Forms.Padding(3);
            this.tabChannel1Integration.Size = new System.Drawing.Size(1211, 892);
            this.tabChannel1Integration.TabIndex = 1;
            this.tabChannel1Integration.Text = "Channel 1 Integration";
            this.tabChannel1Integration.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Impact", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(1205, 886);
            this.label1.TabIndex = 4;
            this.label1.Text = "The Multi-Mailbox Protocol Integration Test Page is Coming Soon";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tabChannel2Integration
            // 
            this.tabChannel2Integration.Location = new System.Drawing.Point(4, 22);
            this.tabChannel2Integration.Name = "tabChannel2Integration";
            this.tabChannel2Integration.Size = new System.Drawing.Size(1211, 892);
            this.tabChannel2Integration.TabIndex = 2;
            this.tabChannel2Integration.Text = "Channel 2 Integration";
            this.tabChannel2Integration.UseVisualStyleBackColor = true;
            // 
            // BqrGuaranteedDeliveryProtocolMainUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabs);
            this.Name = "BqrMultiMailboxProtocolMainUserControl";
            this.Size = new System.Drawing.Size(1219, 918);
            this.tabs.ResumeLayout(false);
            this.tabLoopback.ResumeLayout(false);
            this.tabChannel1Integration.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabs;
        private System.Windows.Forms.TabPage tabLoopback;
        private System.Windows.Forms.TabPage tabChannel1Integration;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tabChannel2Integration;
    }
}
