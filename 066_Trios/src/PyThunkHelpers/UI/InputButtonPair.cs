/*
 * Shows a modal two-button question and mirrors it on external displays through RequestCenter.
 * ShowDialogWithRequest registers the form as a handler, sends a display request and blocks in
 * ShowDialog. The dialog then closes in one of three ways: a local button click, a result request
 * handled by HandleRequest, or the timer seeing a script termination. After it closes the handler
 * is removed, and unless a result request closed it, a second request carries the final
 * DialogResult out to the displays.
 */
using System;
using System.Windows.Forms;
using Trios.PyThunkHelpers.UI;
using CalroVex.CommonComponents.UI;

namespace Trios.PyThunkHelpers.UI
{

    /// <summary>
    /// The chosen button's text is returned through ReturnString, not through the DialogResult,
    /// which is OK for either button.
    /// </summary>
    internal class InputButtonPair : Form, RequestCenter.IRequestHandler
    {
        private string _prompt = null;
        /// <summary>
        /// Set when a result request closes the dialog, so ShowDialogWithRequest knows not to send
        /// the closing request.
        /// </summary>
        private bool formClosedByRequest = false;

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button twoButton;
        private System.Windows.Forms.Button oneButton;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label titleHeader;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ImageTextPanel imageTextPanel;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Dialog that displays two buttons for user input.
        /// </summary>
        /// <param name="buttonText">The texts of the two buttons; used only when exactly two are given.</param>
        public InputButtonPair(string [] buttonText)
        {
            this.InitializeComponent();


            this.StartPosition = FormStartPosition.CenterScreen;
            // With any other number of texts the buttons keep their designer captions "one" and
            // "two".
            if( 2 == buttonText.Length )
            {
                this.oneButton.Text = buttonText[0];
                this.twoButton.Text = buttonText[1];
            }
        }

        public InputTypeMode InputMode { get; set; }

        public string FormTitle
        {
            set { this.titleHeader.Text = value; }
            get { return this.titleHeader.Text; }
        }

        /// <summary>
        /// String to be displayed to the user as a header.
        /// </summary>
        public string Prompt
        {
            set
            {
                this._prompt = value;
                // Each set passes the string to SetupUI, which adds controls to the panel, so the
                // prompt is meant to be set once before showing.
                imageTextPanel.SetupUI(this._prompt);
                this.Refresh();
            }

            get { return this._prompt; }
        }

        /// <summary>
        /// Identify which button was pressed
        /// </summary>
        public string ReturnString { get; set; }

        /// <summary>
        /// Shared by both buttons; their DialogResult of OK closes the form after this sets
        /// ReturnString. Enter clicks oneButton and Escape clicks twoButton.
        /// </summary>
        private void onClick(object sender, EventArgs e)
        {
            this.ReturnString = ((Button) sender).Text;
        }

        private void onTick(object sender, EventArgs e)
        {
            // The timer is enabled from the start and polls the termination flag on each tick,
            // closing the dialog without a button result.
            if( ScriptKiller.CheckTerminate() )
            {
                this.timer1.Stop();
                this.Close();
            }
        }

        /// <summary>
        /// Handle a request
        /// </summary>
        /// <param name="request">The request</param>
        /// <returns>whether or not the host can process the specific request</returns>
        public bool HandleRequest(RequestCenter.IRequest request)
        {
            // InfoEx must be a string-keyed dictionary holding an int under "ReturnSelection",
            // otherwise the casts throw.
            if ((request.Facility == "ExternalDisplay") && (request.Command == "BlockyInputButtonPairResult"))
            {
                object state = (object)((System.Collections.Generic.Dictionary<string, object>)request.InfoEx)["State"];
                int selection = (int)((System.Collections.Generic.Dictionary<string, object>)request.InfoEx)["ReturnSelection"];

                // Set before the close is queued, so it is already true when ShowDialog returns in
                // ShowDialogWithRequest.
                this.formClosedByRequest = true;

                // We're on a thread different from the dialog's GUI thread, so synchronize it
                this.BeginInvoke((MethodInvoker)(() =>
                {
                    // Only selection 1 picks the first button; any other value, such as 0, picks
                    // the second.
                    switch (selection)
                    {
                        case 1:
                            this.ReturnString = oneButton.Text;
                            break;
                        default:
                            this.ReturnString = twoButton.Text;
                            break;
                    }

                    this.Close();
                }));

                return true;
            }

            return false;
        }

        /// <summary>
        /// Shows this dialog, sends a request to the external displays and waits
        /// </summary>
        /// <param name="owner">IWin32Window parent owner</param>
        /// <returns>The dialog result</returns>
        public DialogResult ShowDialogWithRequest(IWin32Window owner)
        {
            // Create a request 
            RequestCenter.Request req = new RequestCenter.Request();

            // Reset for each showing, because a result request from an earlier showing may have
            // set it.
            formClosedByRequest = false;

            // Set request's facility
            req.Facility = "ExternalDisplay";

            // Set command
            req.Command = "DisplayBlockyInputButtonPair";

            // enclosing contents
            var dictionary = new System.Collections.Generic.Dictionary<string, object>();
            // State None and selection 0 mark an open dialog with no answer yet.
            dictionary.Add("State", DialogResult.None);
            dictionary.Add("ReturnSelection", 0);
            dictionary.Add("Title", this.FormTitle);
            dictionary.Add("Prompt", this.Prompt);
            dictionary.Add("Button1Text", this.oneButton.Text);
            dictionary.Add("Button2Text", this.twoButton.Text);

            // Set information
            req.InfoEx = dictionary;

            // Register outself to receive a result request
            RequestCenter.RequestCenter.Manager.RegisterHandler(this);

            // Send the request to open this dialog
            ((RequestCenter.IRequestHandler)RequestCenter.RequestCenter.Manager).HandleRequest(req);

            // Show dialog
            DialogResult result = this.ShowDialog(owner);

            // Stop receiving result requests
            RequestCenter.RequestCenter.Manager.RemoveHandler(this);

            // Send a request to close the opened dialog by the result's DialogResult
            if (!this.formClosedByRequest)
            {
                // Reuses the display command with the final DialogResult as State, which tells the
                // displays the local dialog has closed.
                RequestCenter.Request closeReq = new RequestCenter.Request();
                closeReq.Facility = "ExternalDisplay";
                closeReq.Command = "DisplayBlockyInputButtonPair";

                var closeDictionary = new System.Collections.Generic.Dictionary<string, object>();
                closeDictionary.Add("State", this.DialogResult);
                closeDictionary.Add("ReturnSelection", 0);
                closeDictionary.Add("Title", this.FormTitle);
                closeDictionary.Add("Prompt", this.Prompt);
                closeDictionary.Add("Button1Text", this.oneButton.Text);
                closeDictionary.Add("Button2Text", this.twoButton.Text);
                closeReq.InfoEx = closeDictionary;

                ((RequestCenter.IRequestHandler)RequestCenter.RequestCenter.Manager).HandleRequest(closeReq);
            }

            // Result of the local ShowDialog, which is OK for either button whether the choice
            // came locally or by request.
            return result;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the child controls are released by the
            // base Form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.twoButton = new System.Windows.Forms.Button();
            this.oneButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.titleHeader = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.imageTextPanel = new ImageTextPanel();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.flowLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.flowLayoutPanel1.Controls.Add(this.twoButton);
            this.flowLayoutPanel1.Controls.Add(this.oneButton);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 62);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.MinimumSize = new System.Drawing.Size(240, 40);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(240, 42);
            this.flowLayoutPanel1.TabIndex = 5;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // twoButton
            // 
            this.twoButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.twoButton.AutoSize = true;
            this.twoButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.twoButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.twoButton.Location = new System.Drawing.Point(155, 8);
            this.twoButton.Margin = new System.Windows.Forms.Padding(3, 8, 10, 8);
            this.twoButton.Name = "twoButton";
            this.twoButton.Size = new System.Drawing.Size(75, 26);
            this.twoButton.TabIndex = 2;
            this.twoButton.Text = "two";
            this.twoButton.UseVisualStyleBackColor = true;
            this.twoButton.Click += new System.EventHandler(this.onClick);
            // 
            // oneButton
            // 
            this.oneButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.oneButton.AutoSize = true;
            this.oneButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.oneButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.oneButton.Location = new System.Drawing.Point(74, 8);
            this.oneButton.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
            this.oneButton.Name = "oneButton";
            this.oneButton.Size = new System.Drawing.Size(75, 26);
            this.oneButton.TabIndex = 1;
            this.oneButton.Text = "one";
            this.oneButton.UseVisualStyleBackColor = true;
            this.oneButton.Click += new System.EventHandler(this.onClick);
            // 
            // panel1
            // 
            this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panel1.AutoSize = true;
            this.panel1.BackgroundImage = global::Trios.Properties.Resources.Header;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.titleHeader);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.MinimumSize = new System.Drawing.Size(240, 40);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 50);
            this.panel1.TabIndex = 6;
            // 
            // titleHeader
            // 
            this.titleHeader.AutoSize = true;
            this.titleHeader.BackColor = System.Drawing.Color.Transparent;
            this.titleHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 14f);
            this.titleHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.titleHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.titleHeader.Location = new System.Drawing.Point(70, 17);
            this.titleHeader.Name = "titleHeader";
            this.titleHeader.Size = new System.Drawing.Size(100, 24);
            this.titleHeader.TabIndex = 4;
            this.titleHeader.Text = "titleHeader";
            this.titleHeader.UseMnemonic = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = global::Trios.Properties.Resources.autopilot_32x32;
            this.pictureBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBox1.Location = new System.Drawing.Point(11, 10);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(34, 34);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.AutoSize = true;
            this.flowLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel3.BackColor = System.Drawing.SystemColors.Window;
            this.flowLayoutPanel3.Controls.Add(this.panel1);
            this.flowLayoutPanel3.Controls.Add(this.tableLayoutPanel1);
            this.flowLayoutPanel3.Controls.Add(this.flowLayoutPanel1);
            this.flowLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel3.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(239, 121);
            this.flowLayoutPanel3.TabIndex = 8;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.onTick);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.imageTextPanel, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 53);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23f));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(234, 6);
            this.tableLayoutPanel1.TabIndex = 8;
            // 
            // imageTextPanel
            // 
            this.imageTextPanel.AutoSize = true;
            this.imageTextPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.imageTextPanel.ColumnCount = 2;
            this.imageTextPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.imageTextPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.imageTextPanel.Location = new System.Drawing.Point(3, 3);
            this.imageTextPanel.Name = "imageTextPanel";
            this.imageTextPanel.RowCount = 1;
            this.imageTextPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.imageTextPanel.Size = new System.Drawing.Size(0, 0);
            this.imageTextPanel.TabIndex = 2;
            // 
            // InputButtonPair
            // 
            this.AcceptButton = this.oneButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.twoButton;
            this.ClientSize = new System.Drawing.Size(239, 121);
            this.Controls.Add(this.flowLayoutPanel3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputButtonPair";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "CalroVex TRIOS";
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
