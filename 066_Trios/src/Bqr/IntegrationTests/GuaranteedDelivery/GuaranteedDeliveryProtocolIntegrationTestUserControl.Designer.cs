namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery
{
    partial class GuaranteedDeliveryProtocolIntegrationTestUserControl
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
            this.sendReceiveSplitContainer = new System.Windows.Forms.SplitContainer();
            this.cbGenerateMessageOnSend = new System.Windows.Forms.CheckBox();
            this.txtSendTimeoutMs = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.responseStatusMessageTextArea = new System.Windows.Forms.TextBox();
            this.lblMessageReturned = new System.Windows.Forms.Label();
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
            this.splitResponse = new System.Windows.Forms.SplitContainer();
            this.receivedMessageTextArea = new System.Windows.Forms.TextBox();
            this.lblReceivedMessage = new System.Windows.Forms.Label();
            this.cbPrefixDateTime = new System.Windows.Forms.CheckBox();
            this.txtResponseToSend = new System.Windows.Forms.TextBox();
            this.lblResponseToSendBack = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblConnected = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.sendReceiveSplitContainer)).BeginInit();
            this.sendReceiveSplitContainer.Panel1.SuspendLayout();
            this.sendReceiveSplitContainer.Panel2.SuspendLayout();
            this.sendReceiveSplitContainer.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitResponse)).BeginInit();
            this.splitResponse.Panel1.SuspendLayout();
            this.splitResponse.Panel2.SuspendLayout();
            this.splitResponse.SuspendLayout();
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
            this.sendReceiveSplitContainer.Panel1.Controls.Add(this.cbGenerateMessageOnSend);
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
            this.sendReceiveSplitContainer.Panel2.Controls.Add(this.splitResponse);
            this.sendReceiveSplitContainer.Panel2.Controls.Add(this.label12);
            this.sendReceiveSplitContainer.Size = new System.Drawing.Size(1219, 887);
            this.sendReceiveSplitContainer.SplitterDistance = 419;
            this.sendReceiveSplitContainer.TabIndex = 0;
            // 
            // cbGenerateMessageOnSend
            // 
            this.cbGenerateMessageOnSend.AutoSize = true;
            this.cbGenerateMessageOnSend.Checked = true;
            this.cbGenerateMessageOnSend.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbGenerateMessageOnSend.Location = new System.Drawing.Point(414, 210);
            this.cbGenerateMessageOnSend.Name = "cbGenerateMessageOnSend";
            this.cbGenerateMessageOnSend.Size = new System.Drawing.Size(159, 17);
            this.cbGenerateMessageOnSend.TabIndex = 7;
            this.cbGenerateMessageOnSend.Text = "Generate Message on Send";
            this.cbGenerateMessageOnSend.UseVisualStyleBackColor = true;
            // 
            // txtSendTimeoutMs
            // 
            this.txtSendTimeoutMs.Location = new System.Drawing.Point(242, 208);
            this.txtSendTimeoutMs.Name = "txtSendTimeoutMs";
            this.txtSendTimeoutMs.Size = new System.Drawing.Size(100, 20);
            this.txtSendTimeoutMs.TabIndex = 6;
            this.txtSendTimeoutMs.Text = "30000";
            this.txtSendTimeoutMs.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(166, 211);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Timeout (ms):";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.responseStatusMessageTextArea);
            this.groupBox1.Controls.Add(this.lblMessageReturned);
            this.groupBox1.Controls.Add(this.responseStatusCode);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.responseMessageTypeLabel);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Location = new System.Drawing.Point(4, 236);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(1212, 180);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "RheoGuide Response";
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
            // lblMessageReturned
            // 
            this.lblMessageReturned.AutoSize = true;
            this.lblMessageReturned.Location = new System.Drawing.Point(10, 73);
            this.lblMessageReturned.Name = "lblMessageReturned";
            this.lblMessageReturned.Size = new System.Drawing.Size(100, 13);
            this.lblMessageReturned.TabIndex = 4;
            this.lblMessageReturned.Text = "Message Returned:";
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
            this.sendButton.Click += new System.EventHandler(this.SendButton_Click);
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
            this.panel1.Controls.Add(this.lblConnected);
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
            this.generateMessageButton.Location = new System.Drawing.Point(233, 4);
            this.generateMessageButton.Name = "generateMessageButton";
            this.generateMessageButton.Size = new System.Drawing.Size(75, 23);
            this.generateMessageButton.TabIndex = 2;
            this.generateMessageButton.Text = "Generate";
            this.generateMessageButton.UseVisualStyleBackColor = true;
            this.generateMessageButton.Click += new System.EventHandler(this.GenerateMessageButton_Click);
            // 
            // sendSizeTextField
            // 
            this.sendSizeTextField.Location = new System.Drawing.Point(129, 6);
            this.sendSizeTextField.Name = "sendSizeTextField";
            this.sendSizeTextField.Size = new System.Drawing.Size(98, 20);
            this.sendSizeTextField.TabIndex = 1;
            this.sendSizeTextField.Text = "10000";
            this.sendSizeTextField.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(0, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(123, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Message Size (unlimited)";
            // 
            // label3
            // 
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(1219, 22);
            this.label3.TabIndex = 0;
            this.label3.Text = "Send to RheoGuide";
            // 
            // splitResponse
            // 
            this.splitResponse.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitResponse.Location = new System.Drawing.Point(0, 28);
            this.splitResponse.Name = "splitResponse";
            // 
            // splitResponse.Panel1
            // 
            this.splitResponse.Panel1.Controls.Add(this.receivedMessageTextArea);
            this.splitResponse.Panel1.Controls.Add(this.lblReceivedMessage);
            this.splitResponse.Panel1.Padding = new System.Windows.Forms.Padding(4);
            // 
            // splitResponse.Panel2
            // 
            this.splitResponse.Panel2.Controls.Add(this.cbPrefixDateTime);
            this.splitResponse.Panel2.Controls.Add(this.txtResponseToSend);
            this.splitResponse.Panel2.Controls.Add(this.lblResponseToSendBack);
            this.splitResponse.Panel2.Padding = new System.Windows.Forms.Padding(4);
            this.splitResponse.Size = new System.Drawing.Size(1219, 436);
            this.splitResponse.SplitterDistance = 406;
            this.splitResponse.TabIndex = 16;
            // 
            // receivedMessageTextArea
            // 
            this.receivedMessageTextArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.receivedMessageTextArea.Location = new System.Drawing.Point(4, 27);
            this.receivedMessageTextArea.Multiline = true;
            this.receivedMessageTextArea.Name = "receivedMessageTextArea";
            this.receivedMessageTextArea.ReadOnly = true;
            this.receivedMessageTextArea.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.receivedMessageTextArea.Size = new System.Drawing.Size(398, 405);
            this.receivedMessageTextArea.TabIndex = 15;
            // 
            // lblReceivedMessage
            // 
            this.lblReceivedMessage.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblReceivedMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblReceivedMessage.Location = new System.Drawing.Point(4, 4);
            this.lblReceivedMessage.Name = "lblReceivedMessage";
            this.lblReceivedMessage.Size = new System.Drawing.Size(398, 23);
            this.lblReceivedMessage.TabIndex = 14;
            this.lblReceivedMessage.Text = "Message Received:";
            this.lblReceivedMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbPrefixDateTime
            // 
            this.cbPrefixDateTime.AutoSize = true;
            this.cbPrefixDateTime.Checked = true;
            this.cbPrefixDateTime.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbPrefixDateTime.Location = new System.Drawing.Point(371, 8);
            this.cbPrefixDateTime.Name = "cbPrefixDateTime";
            this.cbPrefixDateTime.Size = new System.Drawing.Size(106, 17);
            this.cbPrefixDateTime.TabIndex = 17;
            this.cbPrefixDateTime.Text = "Prefix Date/Time";
            this.cbPrefixDateTime.UseVisualStyleBackColor = true;
            // 
            // txtResponseToSend
            // 
            this.txtResponseToSend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtResponseToSend.Location = new System.Drawing.Point(4, 27);
            this.txtResponseToSend.Margin = new System.Windows.Forms.Padding(8);
            this.txtResponseToSend.Multiline = true;
            this.txtResponseToSend.Name = "txtResponseToSend";
            this.txtResponseToSend.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtResponseToSend.Size = new System.Drawing.Size(801, 405);
            this.txtResponseToSend.TabIndex = 16;
            this.txtResponseToSend.Text = "Right Back At Ya!!!";
            this.txtResponseToSend.WordWrap = false;
            // 
            // lblResponseToSendBack
            // 
            this.lblResponseToSendBack.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblResponseToSendBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblResponseToSendBack.Location = new System.Drawing.Point(4, 4);
            this.lblResponseToSendBack.Name = "lblResponseToSendBack";
            this.lblResponseToSendBack.Size = new System.Drawing.Size(801, 23);
            this.lblResponseToSendBack.TabIndex = 15;
            this.lblResponseToSendBack.Text = "Response To Send Back:";
            this.lblResponseToSendBack.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.Dock = System.Windows.Forms.DockStyle.Top;
            this.label12.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.lblTitle.Text = "Guaranteed Delivery Protocol Integration Test";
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
            // lblConnected
            // 
            this.lblConnected.AutoSize = true;
            this.lblConnected.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConnected.Location = new System.Drawing.Point(411, 9);
            this.lblConnected.Name = "lblConnected";
            this.lblConnected.Size = new System.Drawing.Size(156, 19);
            this.lblConnected.TabIndex = 3;
            this.lblConnected.Text = "Connected: FALSE";
            // 
            // GuaranteedDeliveryProtocolIntegrationTestUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Name = "GuaranteedDeliveryProtocolIntegrationTestUserControl";
            this.Size = new System.Drawing.Size(1219, 918);
            this.sendReceiveSplitContainer.Panel1.ResumeLayout(false);
            this.sendReceiveSplitContainer.Panel1.PerformLayout();
            this.sendReceiveSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sendReceiveSplitContainer)).EndInit();
            this.sendReceiveSplitContainer.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.splitResponse.Panel1.ResumeLayout(false);
            this.splitResponse.Panel1.PerformLayout();
            this.splitResponse.Panel2.ResumeLayout(false);
            this.splitResponse.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitResponse)).EndInit();
            this.splitResponse.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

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
        private System.Windows.Forms.Label lblMessageReturned;
        private System.Windows.Forms.Label responseStatusCode;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label responseMessageTypeLabel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button sendButton;
        private System.Windows.Forms.TextBox receivedMessageTextArea;
        private System.Windows.Forms.Label lblReceivedMessage;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox txtSendTimeoutMs;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.SplitContainer splitResponse;
        private System.Windows.Forms.TextBox txtResponseToSend;
        private System.Windows.Forms.Label lblResponseToSendBack;
        private System.Windows.Forms.CheckBox cbPrefixDateTime;
        private System.Windows.Forms.CheckBox cbGenerateMessageOnSend;
        private System.Windows.Forms.Label lblConnected;
    }
}
