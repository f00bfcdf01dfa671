namespace Trios.Bqr.IntegrationTests
{
    partial class BqrMailboxProtocolTestUserControl
    {
        private global::System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BqrMailboxProtocolTestUserControl));
            this.btnYesNoForm = new System.Windows.Forms.Button();
            this.btnMailbox340 = new System.Windows.Forms.Button();
            this.tabControlMailbox = new System.Windows.Forms.TabControl();
            this.tabSend = new System.Windows.Forms.TabPage();
            this.txtMailboxNumber = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnSendToTouchscreen = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnGenerateMessage = new System.Windows.Forms.Button();
            this.txtGenerateMessageSize = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.lblInputSize = new System.Windows.Forms.Label();
            this.tabReceive = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblReceivedPayload = new System.Windows.Forms.Label();
            this.lblPayloadSize = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblMailboxIndexReceived = new System.Windows.Forms.Label();
            this.tabControlMailbox.SuspendLayout();
            this.tabSend.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabReceive.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnYesNoForm
            // 
            this.btnYesNoForm.Enabled = false;
            this.btnYesNoForm.Location = new System.Drawing.Point(737, 320);
            this.btnYesNoForm.Name = "btnYesNoForm";
            this.btnYesNoForm.Size = new System.Drawing.Size(75, 23);
            this.btnYesNoForm.TabIndex = 0;
            this.btnYesNoForm.Text = "YesNoForm";
            this.btnYesNoForm.UseVisualStyleBackColor = true;
            this.btnYesNoForm.Click += new System.EventHandler(this.btnYesNoForm_Click);
            // 
            // btnMailbox340
            // 
            this.btnMailbox340.Location = new System.Drawing.Point(656, 320);
            this.btnMailbox340.Name = "btnMailbox340";
            this.btnMailbox340.Size = new System.Drawing.Size(75, 23);
            this.btnMailbox340.TabIndex = 1;
            this.btnMailbox340.Text = "Mailbox 340";
            this.btnMailbox340.UseVisualStyleBackColor = true;
            this.btnMailbox340.Click += new System.EventHandler(this.btnMailbox340_Click);
            // 
            // tabControlMailbox
            // 
            this.tabControlMailbox.Controls.Add(this.tabSend);
            this.tabControlMailbox.Controls.Add(this.tabReceive);
            this.tabControlMailbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlMailbox.Location = new System.Drawing.Point(4, 4);
            this.tabControlMailbox.Name = "tabControlMailbox";
            this.tabControlMailbox.SelectedIndex = 0;
            this.tabControlMailbox.Size = new System.Drawing.Size(894, 388);
            this.tabControlMailbox.TabIndex = 2;
            // 
            // tabSend
            // 
            this.tabSend.Controls.Add(this.txtMailboxNumber);
            this.tabSend.Controls.Add(this.label3);
            this.tabSend.Controls.Add(this.btnSendToTouchscreen);
            this.tabSend.Controls.Add(this.groupBox1);
            this.tabSend.Controls.Add(this.btnYesNoForm);
            this.tabSend.Controls.Add(this.btnMailbox340);
            this.tabSend.Location = new System.Drawing.Point(4, 22);
            this.tabSend.Name = "tabSend";
            this.tabSend.Padding = new System.Windows.Forms.Padding(3);
            this.tabSend.Size = new System.Drawing.Size(886, 362);
            this.tabSend.TabIndex = 0;
            this.tabSend.Text = "Send";
            this.tabSend.UseVisualStyleBackColor = true;
            // 
            // txtMailboxNumber
            // 
            this.txtMailboxNumber.Location = new System.Drawing.Point(477, 53);
            this.txtMailboxNumber.Name = "txtMailboxNumber";
            this.txtMailboxNumber.Size = new System.Drawing.Size(123, 20);
            this.txtMailboxNumber.TabIndex = 15;
            this.txtMailboxNumber.Text = "0";
            this.txtMailboxNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(474, 36);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(99, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "Mailbox Index (0-9):";
            // 
            // btnSendToTouchscreen
            // 
            this.btnSendToTouchscreen.Location = new System.Drawing.Point(474, 108);
            this.btnSendToTouchscreen.Name = "btnSendToTouchscreen";
            this.btnSendToTouchscreen.Size = new System.Drawing.Size(126, 71);
            this.btnSendToTouchscreen.TabIndex = 12;
            this.btnSendToTouchscreen.Text = "Send To Touchscreen";
            this.btnSendToTouchscreen.UseVisualStyleBackColor = true;
            this.btnSendToTouchscreen.Click += new System.EventHandler(this.btnSendToTouchscreen_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnGenerateMessage);
            this.groupBox1.Controls.Add(this.txtGenerateMessageSize);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtInput);
            this.groupBox1.Controls.Add(this.lblInputSize);
            this.groupBox1.Location = new System.Drawing.Point(6, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(375, 333);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // btnGenerateMessage
            // 
            this.btnGenerateMessage.Location = new System.Drawing.Point(253, 16);
            this.btnGenerateMessage.Name = "btnGenerateMessage";
            this.btnGenerateMessage.Size = new System.Drawing.Size(116, 23);
            this.btnGenerateMessage.TabIndex = 10;
            this.btnGenerateMessage.Text = "Generate Message";
            this.btnGenerateMessage.UseVisualStyleBackColor = true;
            this.btnGenerateMessage.Click += new System.EventHandler(this.btnGenerateMessage_Click);
            // 
            // txtGenerateMessageSize
            // 
            this.txtGenerateMessageSize.Location = new System.Drawing.Point(153, 18);
            this.txtGenerateMessageSize.Name = "txtGenerateMessageSize";
            this.txtGenerateMessageSize.Size = new System.Drawing.Size(46, 20);
            this.txtGenerateMessageSize.TabIndex = 9;
            this.txtGenerateMessageSize.Text = "200";
            this.txtGenerateMessageSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(139, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Message Size To Generate:";
            // 
            // txtInput
            // 
            this.txtInput.Location = new System.Drawing.Point(9, 60);
            this.txtInput.Multiline = true;
            this.txtInput.Name = "txtInput";
            this.txtInput.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInput.Size = new System.Drawing.Size(360, 241);
            this.txtInput.TabIndex = 6;
            this.txtInput.Text = resources.GetString("txtInput.Text");
            this.txtInput.TextChanged += new System.EventHandler(this.textInput_TextChanged);
            // 
            // lblInputSize
            // 
            this.lblInputSize.AutoSize = true;
            this.lblInputSize.Location = new System.Drawing.Point(9, 308);
            this.lblInputSize.Name = "lblInputSize";
            this.lblInputSize.Size = new System.Drawing.Size(35, 13);
            this.lblInputSize.TabIndex = 7;
            this.lblInputSize.Text = "label3";
            // 
            // tabReceive
            // 
            this.tabReceive.Controls.Add(this.panel2);
            this.tabReceive.Controls.Add(this.panel1);
            this.tabReceive.Location = new System.Drawing.Point(4, 22);
            this.tabReceive.Name = "tabReceive";
            this.tabReceive.Padding = new System.Windows.Forms.Padding(3);
            this.tabReceive.Size = new System.Drawing.Size(886, 362);
            this.tabReceive.TabIndex = 1;
            this.tabReceive.Text = "Receive";
            this.tabReceive.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblReceivedPayload);
            this.panel2.Controls.Add(this.lblPayloadSize);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 35);
            this.panel2.Margin = new System.Windows.Forms.Padding(4);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(4);
            this.panel2.Size = new System.Drawing.Size(880, 324);
            this.panel2.TabIndex = 5;
            // 
            // lblReceivedPayload
            // 
            this.lblReceivedPayload.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblReceivedPayload.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblReceivedPayload.Location = new System.Drawing.Point(4, 17);
            this.lblReceivedPayload.Name = "lblReceivedPayload";
            this.lblReceivedPayload.Size = new System.Drawing.Size(872, 303);
            this.lblReceivedPayload.TabIndex = 3;
            this.lblReceivedPayload.Text = "<not set>";
            // 
            // lblPayloadSize
            // 
            this.lblPayloadSize.AutoSize = true;
            this.lblPayloadSize.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblPayloadSize.Location = new System.Drawing.Point(4, 4);
            this.lblPayloadSize.Name = "lblPayloadSize";
            this.lblPayloadSize.Size = new System.Drawing.Size(48, 13);
            this.lblPayloadSize.TabIndex = 2;
            this.lblPayloadSize.Text = "Payload:";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblMailboxIndexReceived);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(880, 32);
            this.panel1.TabIndex = 4;
            // 
            // lblMailboxIndexReceived
            // 
            this.lblMailboxIndexReceived.AutoSize = true;
            this.lblMailboxIndexReceived.Location = new System.Drawing.Point(3, 11);
            this.lblMailboxIndexReceived.Name = "lblMailboxIndexReceived";
            this.lblMailboxIndexReceived.Size = new System.Drawing.Size(72, 13);
            this.lblMailboxIndexReceived.TabIndex = 0;
            this.lblMailboxIndexReceived.Text = "MailboxIndex:";
            // 
            // BqrMailboxProtocolTestUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlMailbox);
            this.Name = "BqrMailboxProtocolTestUserControl";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.Size = new System.Drawing.Size(902, 396);
            this.tabControlMailbox.ResumeLayout(false);
            this.tabSend.ResumeLayout(false);
            this.tabSend.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabReceive.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
