namespace Trios.Bqr.IntegrationTests.MultiMailbox
{
    partial class IntegrationTestUserControl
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
            this.sendReceiveSplitContainer = new System.Windows.Forms.SplitContainer();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.responseStatusMessageTextArea = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.responseStatusCode = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.responseMessageTypeLabel = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.sendButton = new System.Windows.Forms.Button();
            this.sendMessageTextArea = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.generateMessageButton = new System.Windows.Forms.Button();
            this.sendSizeTextField = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.receivedMessageTextArea = new System.Windows.Forms.TextBox();
            this.lblMessageReceived = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.txtSendTimeoutMs = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.sendReceiveSplitContainer)).BeginInit();
            this.sendReceiveSplitContainer.Panel1.SuspendLayout();
            this.sendReceiveSplitContainer.Panel2.SuspendLayout();
            this.sendReceiveSplitContainer.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // sendReceiveSplitContainer
            // 
            this.sendReceiveSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sendReceiveSplitContainer.Location = new System.Drawing.Point(0, 31);
            this.sendReceiveSplitContainer.Name = "sendReceiveSplitContainer";
            this.sendReceiveSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // sendReceiveSplitContainer.Panel1
            // 
            this.sendReceiveSplitContainer.Panel1.Controls.Add(this.txtSendTimeoutMs);
            this.sendReceiveSplitContainer.Panel1.Controls.Add(this.label1);
            this.sendReceiveSplitContainer.Panel1.Controls.Add(this.groupBox1);
            this.sendReceiveSplitContainer.Panel1.Controls.Add(this.sendButton);
            this.sendReceiveSplitContainer.Panel1.Controls.Add(this.sendMessageTextArea);
            this.sendReceiveSplitContainer.Panel1.Controls.Add(this.panel1);
            this.sendReceiveSplitContainer.Panel1.Controls.Add(this.label3);
            // 
            // sendReceiveSplitContainer.Panel2
            // 
            this.sendReceiveSplitContainer.Panel2.Controls.Add(this.receivedMessageTextArea);
            this.sendReceiveSplitContainer.Panel2.Controls.Add(this.lblMessageReceived);
            this.sendReceiveSplitContainer.Panel2.Controls.Add(this.label12);
            this.sendReceiveSplitContainer.Size = new System.Drawing.Size(1219, 887);
            this.sendReceiveSplitContainer.SplitterDistance = 419;
            this.sendReceiveSplitContainer.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.responseStatusMessageTextArea);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.responseStatusCode);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.responseMessageTypeLabel);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Location = new System.Drawing.Point(4, 236);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(1212, 180);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Instrument Response";
            // 
            // responseStatusMessageTextArea
            // 
            this.responseStatusMessageTextArea.Location = new System.Drawing.Point(7, 94);
            this.responseStatusMessageTextArea.Multiline = true;
            this.responseStatusMessageTextArea.Name = "responseStatusMessageTextArea";
            this.responseStatusMessageTextArea.ReadOnly = true;
            this.responseStatusMessageTextArea.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.responseStatusMessageTextArea.Size = new System.Drawing.Size(1205, 90);
            this.responseStatusMessageTextArea.TabIndex = 5;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(10, 73);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(86, 13);
            this.label9.TabIndex = 4;
            this.label9.Text = "Status Message:";
            // 
            // responseStatusCode
            // 
            this.responseStatusCode.AutoSize = true;
            this.responseStatusCode.Location = new System.Drawing.Point(96, 45);
            this.responseStatusCode.Name = "responseStatusCode";
            this.responseStatusCode.Size = new System.Drawing.Size(51, 13);
            this.responseStatusCode.TabIndex = 3;
            this.responseStatusCode.Text = "<not set>";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(7, 46);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(68, 13);
            this.label7.TabIndex = 2;
            this.label7.Text = "Status Code:";
            // 
            // responseMessageTypeLabel
            // 
            this.responseMessageTypeLabel.AutoSize = true;
            this.responseMessageTypeLabel.Location = new System.Drawing.Point(93, 20);
            this.responseMessageTypeLabel.Name = "responseMessageTypeLabel";
            this.responseMessageTypeLabel.Size = new System.Drawing.Size(51, 13);
            this.responseMessageTypeLabel.TabIndex = 1;
            this.responseMessageTypeLabel.Text = "<not set>";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 20);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(80, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Message Type:";
            // 
            // sendButton
            // 
            this.sendButton.Location = new System.Drawing.Point(4, 206);
            this.sendButton.Name = "sendButton";
            this.sendButton.Size = new System.Drawing.Size(130, 23);
            this.sendButton.TabIndex = 3;
            this.sendButton.Text = "Send Message";
            this.sendButton.UseVisualStyleBackColor = true;
            this.sendButton.Click += new System.EventHandler(this.sendButton_Click);
            // 
            // sendMessageTextArea
            // 
            this.sendMessageTextArea.Location = new System.Drawing.Point(4, 58);
            this.sendMessageTextArea.Multiline = true;
            this.sendMessageTextArea.Name = "sendMessageTextArea";
            this.sendMessageTextArea.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sendMessageTextArea.Size = new System.Drawing.Size(1212, 124);
            this.sendMessageTextArea.TabIndex = 2;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.generateMessageButton);
            this.panel1.Controls.Add(this.sendSizeTextField);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 22);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1219, 29);
            this.panel1.TabIndex = 1;
            // 
            // generateMessageButton
            // 
            this.generateMessageButton.Location = new System.Drawing.Point(212, 2);
            this.generateMessageButton.Name = "generateMessageButton";
            this.generateMessageButton.Size = new System.Drawing.Size(75, 23);
            this.generateMessageButton.TabIndex = 2;
            this.generateMessageButton.Text = "Generate";
            this.generateMessageButton.UseVisualStyleBackColor = true;
            this.generateMessageButton.Click += new System.EventHandler(this.generateMessageButton_Click);
            // 
            // sendSizeTextField
            // 
            this.sendSizeTextField.Location = new System.Drawing.Point(129, 5);
            this.sendSizeTextField.Name = "sendSizeTextField";
            this.sendSizeTextField.Size = new System.Drawing.Size(54, 20);
            this.sendSizeTextField.TabIndex = 1;
            this.sendSizeTextField.Text = "100";
            this.sendSizeTextField.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(0, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(121, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Message Size (1 - 4946)";
            // 
            // label3
            // 
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Font = new System.Drawing.Font("Verdana", 12F, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(1219, 22);
            this.label3.TabIndex = 0;
            this.label3.Text = "Send to RheoGuide";
            // 
            // receivedMessageTextArea
            // 
            this.receivedMessageTextArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.receivedMessageTextArea.Location = new System.Drawing.Point(0, 51);
            this.receivedMessageTextArea.Multiline = true;
            this.receivedMessageTextArea.Name = "receivedMessageTextArea";
            this.receivedMessageTextArea.ReadOnly = true;
            this.receivedMessageTextArea.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.receivedMessageTextArea.Size = new System.Drawing.Size(1219, 413);
            this.receivedMessageTextArea.TabIndex = 15;
            // 
            // lblMessageReceived
            // 
            this.lblMessageReceived.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblMessageReceived.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessageReceived.Location = new System.Drawing.Point(0, 28);
            this.lblMessageReceived.Name = "lblMessageReceived";
            this.lblMessageReceived.Size = new System.Drawing.Size(1219, 23);
            this.lblMessageReceived.TabIndex = 14;
            this.lblMessageReceived.Text = "Message Received:";
            this.lblMessageReceived.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.Dock = System.Windows.Forms.DockStyle.Top;
            this.label12.Font = new System.Drawing.Font("Verdana", 12F, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(0, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(1219, 28);
            this.label12.TabIndex = 12;
            this.label12.Text = "Received from RheoGuide";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new System.Windows.Forms.Padding(4);
            this.lblTitle.Size = new System.Drawing.Size(1219, 31);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Channel x Integration Test";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.sendReceiveSplitContainer);
            this.panel2.Controls.Add(this.lblTitle);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1219, 918);
            this.panel2.TabIndex = 16;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(147, 212);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Timeout (ms):";
            // 
            // txtSendTimeoutMs
            // 
            this.txtSendTimeoutMs.Location = new System.Drawing.Point(223, 208);
            this.txtSendTimeoutMs.Name = "txtSendTimeoutMs";
            this.txtSendTimeoutMs.Size = new System.Drawing.Size(100, 20);
            this.txtSendTimeoutMs.TabIndex = 6;
            this.txtSendTimeoutMs.Text = "10000";
            this.txtSendTimeoutMs.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // IntegrationTestUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Name = "IntegrationTestUserControl";
            this.Size = new System.Drawing.Size(1219, 918);
            this.sendReceiveSplitContainer.Panel1.ResumeLayout(false);
            this.sendReceiveSplitContainer.Panel1.PerformLayout();
            this.sendReceiveSplitContainer.Panel2.ResumeLayout(false);
            this.sendReceiveSplitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sendReceiveSplitContainer)).EndInit();
            this.sendReceiveSplitContainer.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.SplitContainer sendReceiveSplitContainer;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox sendMessageTextArea;
        private System.Windows.Forms.Button generateMessageButton;
        private System.Windows.Forms.TextBox sendSizeTextField;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox responseStatusMessageTextArea;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label responseStatusCode;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label responseMessageTypeLabel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button sendButton;
        private System.Windows.Forms.TextBox receivedMessageTextArea;
        private System.Windows.Forms.Label lblMessageReceived;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox txtSendTimeoutMs;
        private System.Windows.Forms.Label label1;
    }
}
