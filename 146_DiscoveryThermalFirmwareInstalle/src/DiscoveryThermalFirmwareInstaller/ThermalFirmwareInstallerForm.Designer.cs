namespace DiscoveryThermalFirmwareInstaller
{
    partial class ThermalFirmwareInstallerForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThermalFirmwareInstallerForm));
            this.homePanel = new System.Windows.Forms.Panel();
            this.homeAboutPanel = new System.Windows.Forms.Panel();
            this.versionLabel = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.backButton = new System.Windows.Forms.Button();
            this.versionsLabel = new System.Windows.Forms.Label();
            this.statusUpdatesLabel = new System.Windows.Forms.Label();
            this.statusLabel = new System.Windows.Forms.Label();
            this.errorCodesLabel = new System.Windows.Forms.Label();
            this.errorLabel = new System.Windows.Forms.Label();
            this.saVLabel = new System.Windows.Forms.Label();
            this.saLabel = new System.Windows.Forms.Label();
            this.sdtVLabel = new System.Windows.Forms.Label();
            this.sdtLabel = new System.Windows.Forms.Label();
            this.tgaVLabel = new System.Windows.Forms.Label();
            this.tgaInstFlash = new System.Windows.Forms.Label();
            this.dscVLabel = new System.Windows.Forms.Label();
            this.dscInstLabel = new System.Windows.Forms.Label();
            this.flashVLabel = new System.Windows.Forms.Label();
            this.flashLabel = new System.Windows.Forms.Label();
            this.usbVLabel = new System.Windows.Forms.Label();
            this.usbVersionLabel = new System.Windows.Forms.Label();
            this.bootVLabel = new System.Windows.Forms.Label();
            this.bootversionLabel = new System.Windows.Forms.Label();
            this.helpAboutButton = new System.Windows.Forms.Button();
            this.installButton = new System.Windows.Forms.Button();
            this.fileButton = new System.Windows.Forms.Button();
            this.connectButton = new System.Windows.Forms.Button();
            this.IPEntry = new System.Windows.Forms.TextBox();
            this.IPLabel = new System.Windows.Forms.Label();
            this.homePanel.SuspendLayout();
            this.homeAboutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // homePanel
            // 
            this.homePanel.Controls.Add(this.homeAboutPanel);
            this.homePanel.Controls.Add(this.versionsLabel);
            this.homePanel.Controls.Add(this.statusUpdatesLabel);
            this.homePanel.Controls.Add(this.statusLabel);
            this.homePanel.Controls.Add(this.errorCodesLabel);
            this.homePanel.Controls.Add(this.errorLabel);
            this.homePanel.Controls.Add(this.saVLabel);
            this.homePanel.Controls.Add(this.saLabel);
            this.homePanel.Controls.Add(this.sdtVLabel);
            this.homePanel.Controls.Add(this.sdtLabel);
            this.homePanel.Controls.Add(this.tgaVLabel);
            this.homePanel.Controls.Add(this.tgaInstFlash);
            this.homePanel.Controls.Add(this.dscVLabel);
            this.homePanel.Controls.Add(this.dscInstLabel);
            this.homePanel.Controls.Add(this.flashVLabel);
            this.homePanel.Controls.Add(this.flashLabel);
            this.homePanel.Controls.Add(this.usbVLabel);
            this.homePanel.Controls.Add(this.usbVersionLabel);
            this.homePanel.Controls.Add(this.bootVLabel);
            this.homePanel.Controls.Add(this.bootversionLabel);
            this.homePanel.Controls.Add(this.helpAboutButton);
            this.homePanel.Controls.Add(this.installButton);
            this.homePanel.Controls.Add(this.fileButton);
            this.homePanel.Controls.Add(this.connectButton);
            this.homePanel.Controls.Add(this.IPEntry);
            this.homePanel.Controls.Add(this.IPLabel);
            this.homePanel.Location = new System.Drawing.Point(0, 0);
            this.homePanel.Name = "homePanel";
            this.homePanel.Size = new System.Drawing.Size(369, 364);
            this.homePanel.TabIndex = 0;
            // 
            // homeAboutPanel
            // 
            this.homeAboutPanel.Controls.Add(this.versionLabel);
            this.homeAboutPanel.Controls.Add(this.textBox1);
            this.homeAboutPanel.Controls.Add(this.backButton);
            this.homeAboutPanel.Location = new System.Drawing.Point(0, 0);
            this.homeAboutPanel.Name = "homeAboutPanel";
            this.homeAboutPanel.Size = new System.Drawing.Size(369, 364);
            this.homeAboutPanel.TabIndex = 25;
            this.homeAboutPanel.Visible = false;
            // 
            // versionLabel
            // 
            this.versionLabel.AutoSize = true;
            this.versionLabel.Location = new System.Drawing.Point(147, 290);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(75, 13);
            this.versionLabel.TabIndex = 2;
            this.versionLabel.Text = "Version 1.0.12";
            // 
            // textBox1
            // 
            this.textBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox1.Location = new System.Drawing.Point(25, 20);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(320, 250);
            this.textBox1.TabIndex = 1;
            this.textBox1.Text = resources.GetString("textBox1.Text");
            // 
            // backButton
            // 
            this.backButton.Location = new System.Drawing.Point(144, 320);
            this.backButton.Name = "backButton";
            this.backButton.Size = new System.Drawing.Size(75, 23);
            this.backButton.TabIndex = 0;
            this.backButton.Text = "Back";
            this.backButton.UseVisualStyleBackColor = true;
            this.backButton.Click += new System.EventHandler(this.backButton_Click);
            // 
            // versionsLabel
            // 
            this.versionsLabel.Location = new System.Drawing.Point(209, 26);
            this.versionsLabel.Name = "versionsLabel";
            this.versionsLabel.Size = new System.Drawing.Size(119, 23);
            this.versionsLabel.TabIndex = 24;
            this.versionsLabel.Text = "Versions";
            this.versionsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // statusUpdatesLabel
            // 
            this.statusUpdatesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusUpdatesLabel.ForeColor = System.Drawing.Color.Blue;
            this.statusUpdatesLabel.Location = new System.Drawing.Point(42, 275);
            this.statusUpdatesLabel.Name = "statusUpdatesLabel";
            this.statusUpdatesLabel.Size = new System.Drawing.Size(287, 40);
            this.statusUpdatesLabel.TabIndex = 23;
            this.statusUpdatesLabel.Text = "Not Connected";
            this.statusUpdatesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // statusLabel
            // 
            this.statusLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusLabel.Location = new System.Drawing.Point(42, 250);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(287, 20);
            this.statusLabel.TabIndex = 22;
            this.statusLabel.Text = "Status:";
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // errorCodesLabel
            // 
            this.errorCodesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.errorCodesLabel.ForeColor = System.Drawing.Color.Red;
            this.errorCodesLabel.Location = new System.Drawing.Point(42, 225);
            this.errorCodesLabel.Name = "errorCodesLabel";
            this.errorCodesLabel.Size = new System.Drawing.Size(287, 20);
            this.errorCodesLabel.TabIndex = 21;
            this.errorCodesLabel.Text = "None";
            this.errorCodesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // errorLabel
            // 
            this.errorLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.errorLabel.Location = new System.Drawing.Point(43, 200);
            this.errorLabel.Name = "errorLabel";
            this.errorLabel.Size = new System.Drawing.Size(287, 20);
            this.errorLabel.TabIndex = 20;
            this.errorLabel.Text = "Errors:";
            this.errorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // saVLabel
            // 
            this.saVLabel.AutoSize = true;
            this.saVLabel.Location = new System.Drawing.Point(287, 170);
            this.saVLabel.Name = "saVLabel";
            this.saVLabel.Size = new System.Drawing.Size(53, 13);
            this.saVLabel.TabIndex = 19;
            this.saVLabel.Text = "Unknown";
            // 
            // saLabel
            // 
            this.saLabel.AutoSize = true;
            this.saLabel.Location = new System.Drawing.Point(195, 170);
            this.saLabel.Name = "saLabel";
            this.saLabel.Size = new System.Drawing.Size(21, 13);
            this.saLabel.TabIndex = 18;
            this.saLabel.Text = "SA";
            // 
            // sdtVLabel
            // 
            this.sdtVLabel.AutoSize = true;
            this.sdtVLabel.Location = new System.Drawing.Point(287, 150);
            this.sdtVLabel.Name = "sdtVLabel";
            this.sdtVLabel.Size = new System.Drawing.Size(53, 13);
            this.sdtVLabel.TabIndex = 17;
            this.sdtVLabel.Text = "Unknown";
            // 
            // sdtLabel
            // 
            this.sdtLabel.AutoSize = true;
            this.sdtLabel.Location = new System.Drawing.Point(195, 150);
            this.sdtLabel.Name = "sdtLabel";
            this.sdtLabel.Size = new System.Drawing.Size(29, 13);
            this.sdtLabel.TabIndex = 16;
            this.sdtLabel.Text = "SDT";
            // 
            // tgaVLabel
            // 
            this.tgaVLabel.AutoSize = true;
            this.tgaVLabel.Location = new System.Drawing.Point(287, 130);
            this.tgaVLabel.Name = "tgaVLabel";
            this.tgaVLabel.Size = new System.Drawing.Size(53, 13);
            this.tgaVLabel.TabIndex = 15;
            this.tgaVLabel.Text = "Unknown";
            // 
            // tgaInstFlash
            // 
            this.tgaInstFlash.AutoSize = true;
            this.tgaInstFlash.Location = new System.Drawing.Point(195, 130);
            this.tgaInstFlash.Name = "tgaInstFlash";
            this.tgaInstFlash.Size = new System.Drawing.Size(29, 13);
            this.tgaInstFlash.TabIndex = 14;
            this.tgaInstFlash.Text = "TGA";
            // 
            // dscVLabel
            // 
            this.dscVLabel.AutoSize = true;
            this.dscVLabel.Location = new System.Drawing.Point(287, 110);
            this.dscVLabel.Name = "dscVLabel";
            this.dscVLabel.Size = new System.Drawing.Size(53, 13);
            this.dscVLabel.TabIndex = 13;
            this.dscVLabel.Text = "Unknown";
            // 
            // dscInstLabel
            // 
            this.dscInstLabel.AutoSize = true;
            this.dscInstLabel.Location = new System.Drawing.Point(195, 110);
            this.dscInstLabel.Name = "dscInstLabel";
            this.dscInstLabel.Size = new System.Drawing.Size(29, 13);
            this.dscInstLabel.TabIndex = 12;
            this.dscInstLabel.Text = "DSC";
            // 
            // flashVLabel
            // 
            this.flashVLabel.AutoSize = true;
            this.flashVLabel.Location = new System.Drawing.Point(287, 90);
            this.flashVLabel.Name = "flashVLabel";
            this.flashVLabel.Size = new System.Drawing.Size(53, 13);
            this.flashVLabel.TabIndex = 11;
            this.flashVLabel.Text = "Unknown";
            // 
            // flashLabel
            // 
            this.flashLabel.AutoSize = true;
            this.flashLabel.Location = new System.Drawing.Point(195, 90);
            this.flashLabel.Name = "flashLabel";
            this.flashLabel.Size = new System.Drawing.Size(32, 13);
            this.flashLabel.TabIndex = 10;
            this.flashLabel.Text = "Flash";
            // 
            // usbVLabel
            // 
            this.usbVLabel.AutoSize = true;
            this.usbVLabel.Location = new System.Drawing.Point(287, 70);
            this.usbVLabel.Name = "usbVLabel";
            this.usbVLabel.Size = new System.Drawing.Size(53, 13);
            this.usbVLabel.TabIndex = 9;
            this.usbVLabel.Text = "Unknown";
            // 
            // usbVersionLabel
            // 
            this.usbVersionLabel.AutoSize = true;
            this.usbVersionLabel.Location = new System.Drawing.Point(195, 70);
            this.usbVersionLabel.Name = "usbVersionLabel";
            this.usbVersionLabel.Size = new System.Drawing.Size(43, 13);
            this.usbVersionLabel.TabIndex = 8;
            this.usbVersionLabel.Text = "USBsvr";
            // 
            // bootVLabel
            // 
            this.bootVLabel.AutoSize = true;
            this.bootVLabel.Location = new System.Drawing.Point(287, 50);
            this.bootVLabel.Name = "bootVLabel";
            this.bootVLabel.Size = new System.Drawing.Size(53, 13);
            this.bootVLabel.TabIndex = 7;
            this.bootVLabel.Text = "Unknown";
            // 
            // bootversionLabel
            // 
            this.bootversionLabel.AutoSize = true;
            this.bootversionLabel.Location = new System.Drawing.Point(195, 50);
            this.bootversionLabel.Name = "bootversionLabel";
            this.bootversionLabel.Size = new System.Drawing.Size(56, 13);
            this.bootversionLabel.TabIndex = 6;
            this.bootversionLabel.Text = "BootScript";
            // 
            // helpAboutButton
            // 
            this.helpAboutButton.Location = new System.Drawing.Point(124, 318);
            this.helpAboutButton.Name = "helpAboutButton";
            this.helpAboutButton.Size = new System.Drawing.Size(117, 23);
            this.helpAboutButton.TabIndex = 5;
            this.helpAboutButton.Text = "Help/About";
            this.helpAboutButton.UseVisualStyleBackColor = true;
            this.helpAboutButton.Click += new System.EventHandler(this.helpAboutButton_Click);
            // 
            // installButton
            // 
            this.installButton.Enabled = false;
            this.installButton.Location = new System.Drawing.Point(36, 135);
            this.installButton.Name = "installButton";
            this.installButton.Size = new System.Drawing.Size(100, 23);
            this.installButton.TabIndex = 4;
            this.installButton.Text = "Upgrade";
            this.installButton.UseVisualStyleBackColor = true;
            this.installButton.Click += new System.EventHandler(this.installButton_Click_1);
            // 
            // fileButton
            // 
            this.fileButton.Enabled = false;
            this.fileButton.Location = new System.Drawing.Point(36, 100);
            this.fileButton.Name = "fileButton";
            this.fileButton.Size = new System.Drawing.Size(100, 23);
            this.fileButton.TabIndex = 3;
            this.fileButton.Text = "Select Files";
            this.fileButton.UseVisualStyleBackColor = true;
            this.fileButton.Click += new System.EventHandler(this.fileButton_Click_1);
            // 
            // connectButton
            // 
            this.connectButton.Location = new System.Drawing.Point(36, 65);
            this.connectButton.Name = "connectButton";
            this.connectButton.Size = new System.Drawing.Size(100, 23);
            this.connectButton.TabIndex = 2;
            this.connectButton.Text = "Connect";
            this.connectButton.UseVisualStyleBackColor = true;
            this.connectButton.Click += new System.EventHandler(this.connectButton_Click_1);
            // 
            // IPEntry
            // 
            this.IPEntry.Location = new System.Drawing.Point(36, 30);
            this.IPEntry.Name = "IPEntry";
            this.IPEntry.Size = new System.Drawing.Size(100, 20);
            this.IPEntry.TabIndex = 1;
            this.IPEntry.Text = "X.X.X.X";
            this.IPEntry.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // IPLabel
            // 
            this.IPLabel.Location = new System.Drawing.Point(36, 9);
            this.IPLabel.Name = "IPLabel";
            this.IPLabel.Size = new System.Drawing.Size(100, 17);
            this.IPLabel.TabIndex = 0;
            this.IPLabel.Text = "IP Address";
            this.IPLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ThermalFirmwareInstallerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(369, 362);
            this.Controls.Add(this.homePanel);
            this.Name = "ThermalFirmwareInstallerForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Firmware Installer";
            this.homePanel.ResumeLayout(false);
            this.homePanel.PerformLayout();
            this.homeAboutPanel.ResumeLayout(false);
            this.homeAboutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel homePanel;
        private System.Windows.Forms.Label versionsLabel;
        private System.Windows.Forms.Label statusUpdatesLabel;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Label errorCodesLabel;
        private System.Windows.Forms.Label errorLabel;
        private System.Windows.Forms.Label saVLabel;
        private System.Windows.Forms.Label saLabel;
        private System.Windows.Forms.Label sdtVLabel;
        private System.Windows.Forms.Label sdtLabel;
        private System.Windows.Forms.Label tgaVLabel;
        private System.Windows.Forms.Label tgaInstFlash;
        private System.Windows.Forms.Label dscVLabel;
        private System.Windows.Forms.Label dscInstLabel;
        private System.Windows.Forms.Label flashVLabel;
        private System.Windows.Forms.Label flashLabel;
        private System.Windows.Forms.Label usbVLabel;
        private System.Windows.Forms.Label usbVersionLabel;
        private System.Windows.Forms.Label bootVLabel;
        private System.Windows.Forms.Label bootversionLabel;
        private System.Windows.Forms.Button helpAboutButton;
        private System.Windows.Forms.Button installButton;
        private System.Windows.Forms.Button fileButton;
        private System.Windows.Forms.Button connectButton;
        private System.Windows.Forms.TextBox IPEntry;
        private System.Windows.Forms.Label IPLabel;
        private System.Windows.Forms.Panel homeAboutPanel;
        private System.Windows.Forms.Button backButton;
        private System.Windows.Forms.Label versionLabel;
        private System.Windows.Forms.TextBox textBox1;
    }
}
