/*
 * Modal single-value input dialog for scripts that mirrors itself to an external display through
 * the request center. ShowDialogWithRequest registers the form as a handler, announces the dialog
 * with its title, prompt, field text and input mode, blocks in ShowDialog, then unregisters and,
 * unless the display closed it, sends the final state. The display can reply with a result request
 * that sets ReturnString and the dialog result and closes the form. formClosedByRequest is the
 * shared flag that keeps the closing handler and the final announcement from overwriting that
 * reply. A timer also closes the dialog when the script is being terminated.
 */
using RequestCenter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.UI;

namespace Trios.PyThunkHelpers.UI
{
    /// <summary>
    /// Form to allow the user to enter a value (int, float, or string)
    /// </summary>
    public class InputFormSingle : Form, IRequestHandler
    {
        string _prompt;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button cancelButton;
        private Button okButton;
        private Panel panel1;
        private Label titleHeader;
        private PictureBox pictureBox1;
        private TextBox textBox1;
        private FlowLayoutPanel flowLayoutPanel3;
        private TableLayoutPanel tableLayoutPanel1;
        private Timer timer1;
        private ImageTextPanel imageTextPanel1;

        /// <summary>
        /// Used to determine if the form was closed by an external display request
        /// to prevent triggering the result response
        /// </summary>
        bool formClosedByRequest = false;

        /// <summary>
        /// Owns timer1 once InitializeComponent runs, so disposing it disposes the timer with the
        /// form.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="InputFormSingle"/> class.
        /// </summary>
        public InputFormSingle(InputTypeMode inputMode =InputTypeMode.String)
        {
            // Only onKeyPress reads InputMode, so it can also be changed after construction;
            // String mode leaves key presses unfiltered.
            this.InputMode = inputMode;
            InitializeComponent();

            // Centres on the screen rather than on the owner passed to ShowDialogWithRequest.
            StartPosition = FormStartPosition.CenterScreen;
        }
        /// <summary>
        /// Gets or sets the input mode.
        /// </summary>
        /// <value>
        /// The input mode.
        /// </value>
        public InputTypeMode InputMode { get; set; }

        /// <summary>
        /// Gets or sets the form title.
        /// </summary>
        /// <value>
        /// The form title.
        /// </value>
        public string FormTitle
        {
            get { return titleHeader.Text; }
            set { titleHeader.Text = value; }
        }
        /// <summary>
        /// Gets or sets the prompt.
        /// </summary>
        /// <value>
        /// The prompt.
        /// </value>
        public string Prompt
        {
            get { return _prompt; }
            // Hands the text to the image-and-text panel for layout, then repaints so an already
            // visible form shows it.
            set { _prompt = value; imageTextPanel1.SetupUI(_prompt); this.Refresh(); }
        }
        /// <summary>
        /// Gets or sets the field desired value and set by the dialog with the return value
        /// </summary>
        /// <value>
        /// The field string.
        /// </value>
        public string FieldString
        {
            // Reads the live text box, so the closing announcement sends whatever is typed at that
            // moment.
            get { return textBox1.Text; }
            set { textBox1.Text = value; }
        }

        /// <summary>
        /// Gets or sets the return string.
        /// </summary>
        /// <value>
        /// The return string.
        /// </value>
        public string ReturnString
        {
            // Set from the text box when the user closes the form, or from the external display's
            // result request; null until one of these runs.
            get;
            set;
        }

        /// <summary>
        /// Events that occur when form closes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InputFormSingle_FormClosing(object sender, FormClosingEventArgs e)
        {
            // If the form was not closed by an external display request
            if (!formClosedByRequest)
            {
                // Capture the final result in the field ReturnString
                ReturnString = textBox1.Text;
            }
        }

        /// <summary>
        /// Constrains the input to only numeric characters
        /// </summary>
        /// <param name="sender">
        /// The sender and sender must be a <c>System.Windows.Forms.TextBox</c> object.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void onKeyPress(object sender, KeyPressEventArgs e)
        {
            char key = e.KeyChar;
            if (InputMode == InputTypeMode.Float)
            {
                const string ExtraAllowedChars = "+-eE";
                // Only the first character of the culture's decimal separator counts; under a
                // comma culture, '.' is rejected and ',' is accepted.
                char decimalPoint = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0];
                bool hasDecimalPoint = key == decimalPoint;

                // Control keys such as Backspace pass so editing works; only the separator is
                // limited to one occurrence, while +, -, e and E may repeat, as in "1,5e-3".
                if (!char.IsControl(key) && !char.IsDigit(key) && !hasDecimalPoint && ExtraAllowedChars.IndexOf(key) == -1)
                    e.Handled = true;
                else if (hasDecimalPoint && ((sender as TextBox).Text.IndexOf(decimalPoint) != -1))
                    e.Handled = true;
            }
            else if (InputMode == InputTypeMode.Int)
            {
                // Int mode admits only digits and control keys, so a minus sign cannot be typed.
                if (!char.IsControl(key) && !char.IsDigit(key))
                    e.Handled = true;
            }
        }

        /// <summary>
        /// Called when [tick].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void onTick(object sender, EventArgs e)
        {
            // Polled on each tick of the timer; stopping it first keeps a later tick from closing
            // again, and this close is not a request close, so ReturnString takes the text box
            // value.
            if (ScriptKiller.CheckTerminate())
            {
                timer1.Stop();
                this.Close();
            }
        }

        /// <summary>
        /// Handles the request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        public bool HandleRequest(IRequest request)
        {
            // Only this facility and command are claimed; any other request returns false as not
            // handled here.
            if (request.Facility == "ExternalDisplay" && request.Command == "BlockyInputFormSingleResult")
            {
                // InfoEx must be a Dictionary<string, object> holding State and ReturnString;
                // State is cast to DialogResult only later, on the UI thread.
                var info = (Dictionary<string, object>)request.InfoEx;
                var tempResult = info["State"];
                ReturnString = (string)info["ReturnString"];
                // Set before the close is queued, so FormClosing keeps the ReturnString just read
                // and ShowDialogWithRequest skips its closing announcement.
                formClosedByRequest = true;

                // Close form on UI thread
                BeginInvoke(new MethodInvoker(() =>
                {
                    // Runs later on the form's thread through BeginInvoke, which returns at once,
                    // so HandleRequest can report true without waiting for the close.
                    DialogResult = (DialogResult)tempResult;
                    Close();
                }));
                return true;
            }
            return false;
        }     

        /// <summary>
        /// Displays the dialog and send notification to the external display on dialog creation
        /// and on dialog close.
        /// </summary>
        /// <param name="owner"></param>
        /// <returns>The dialog result.</returns>
        public DialogResult ShowDialogWithRequest(IWin32Window owner)
        {
            // Allows external display to override the result and close the dialog
            formClosedByRequest = false;
            // Registered before the opening announcement so a result request sent in reply is
            // already routed to this form.
            RequestCenter.RequestCenter.Manager.RegisterHandler(this);
            // State None marks the dialog as open; FieldString carries any preset value.
            RequestCenter.RequestCenter.Manager.HandleRequest(new Request
            {
                Facility = "ExternalDisplay",
                Command = "DisplayBlockyInputFormSingle",
                InfoEx = new Dictionary<string, object>
                {
                    { "State", DialogResult.None },
                    { "ReturnString", FieldString },
                    { "Title", FormTitle },
                    { "Prompt", Prompt },
                    { "InputMode", InputMode }
                }
            });
            // Blocks until the form closes by button, Enter, Escape, the terminate timer or
            // HandleRequest.
            DialogResult res = ShowDialog(owner);
            // Removed once the dialog is gone, so later result requests no longer reach it.
            RequestCenter.RequestCenter.Manager.RemoveHandler(this);

            // If the form was not closed by an external display request
            if (!formClosedByRequest)
            {
                // Reports the closing result with the text at close, for example State OK and
                // ReturnString "42".
                RequestCenter.RequestCenter.Manager.HandleRequest(new Request
                {
                    Facility = "ExternalDisplay",
                    Command = "DisplayBlockyInputFormSingle",
                    InfoEx = new Dictionary<string, object>
                    {
                        { "State", DialogResult },
                        { "ReturnString", FieldString },
                        { "Title", FormTitle },
                        { "Prompt", Prompt },
                        { "InputMode", InputMode }
                    }
                });
            }
            return res;
        }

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

        /// <summary>
        /// Stacks the header, a two-column table with the prompt panel left of the text box, and a
        /// right-to-left Cancel and OK strip in one top-down auto-sized panel. The timer is created
        /// in components and enabled here, so it ticks at its default 100 ms interval once a
        /// message loop runs; OK and Cancel carry their dialog results and are the accept and
        /// cancel buttons, so Enter and Escape also close the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.cancelButton = new Button();
            this.okButton = new Button();
            this.panel1 = new Panel();
            this.titleHeader = new Label();
            this.pictureBox1 = new PictureBox();
            this.textBox1 = new TextBox();
            this.flowLayoutPanel3 = new FlowLayoutPanel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.imageTextPanel1 = new ImageTextPanel();
            this.timer1 = new Timer(this.components);
            this.flowLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.flowLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.BackColor = SystemColors.Window;
            this.flowLayoutPanel1.Controls.Add(this.cancelButton);
            this.flowLayoutPanel1.Controls.Add(this.okButton);
            this.flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new Point(0, 82);
            this.flowLayoutPanel1.Margin = new Padding(0);
            this.flowLayoutPanel1.MinimumSize = new Size(240, 40);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(241, 46);
            this.flowLayoutPanel1.TabIndex = 2;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cancelButton.AutoSize = true;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.ImeMode = ImeMode.NoControl;
            this.cancelButton.Location = new Point(160, 8);
            this.cancelButton.Margin = new Padding(3, 8, 6, 8);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 30);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.okButton.AutoSize = true;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.ImeMode = ImeMode.NoControl;
            this.okButton.Location = new Point(79, 8);
            this.okButton.Margin = new Padding(3, 8, 3, 8);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 30);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.AutoSize = true;
            this.panel1.BackgroundImage = global::Trios.Properties.Resources.Header;
            this.panel1.BackgroundImageLayout = ImageLayout.Stretch;
            this.panel1.Controls.Add(this.titleHeader);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Location = new Point(0, 0);
            this.panel1.Margin = new Padding(0);
            this.panel1.MinimumSize = new Size(240, 40);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(241, 50);
            this.panel1.TabIndex = 0;
            // 
            // titleHeader
            // 
            this.titleHeader.AutoSize = true;
            this.titleHeader.BackColor = Color.Transparent;
            this.titleHeader.Font = new Font("Microsoft Sans Serif", 14F);
            this.titleHeader.ForeColor = SystemColors.HotTrack;
            this.titleHeader.ImeMode = ImeMode.NoControl;
            this.titleHeader.Location = new Point(70, 17);
            this.titleHeader.Name = "titleHeader";
            this.titleHeader.Size = new Size(100, 24);
            this.titleHeader.TabIndex = 4;
            this.titleHeader.Text = "titleHeader";
            this.titleHeader.UseMnemonic = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.pictureBox1.BackColor = Color.Transparent;
            this.pictureBox1.Image = global::Trios.Properties.Resources.autopilot_32x32;
            this.pictureBox1.ImeMode = ImeMode.NoControl;
            this.pictureBox1.Location = new Point(11, 10);
            this.pictureBox1.Margin = new Padding(2, 2, 2, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(34, 34);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // textBox1
            // 
            this.textBox1.Dock = DockStyle.Bottom;
            this.textBox1.Location = new Point(9, 3);
            this.textBox1.MinimumSize = new Size(195, 20);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(223, 20);
            this.textBox1.TabIndex = 1;
            this.textBox1.KeyPress += new KeyPressEventHandler(this.onKeyPress);
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.AutoSize = true;
            this.flowLayoutPanel3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel3.BackColor = SystemColors.Window;
            this.flowLayoutPanel3.Controls.Add(this.panel1);
            this.flowLayoutPanel3.Controls.Add(this.tableLayoutPanel1);
            this.flowLayoutPanel3.Controls.Add(this.flowLayoutPanel1);
            this.flowLayoutPanel3.FlowDirection = FlowDirection.TopDown;
            this.flowLayoutPanel3.Location = new Point(0, 0);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new Size(241, 128);
            this.flowLayoutPanel3.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.BackColor = SystemColors.Window;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.imageTextPanel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBox1, 1, 0);
            this.tableLayoutPanel1.Location = new Point(3, 53);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            this.tableLayoutPanel1.Size = new Size(235, 26);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // imageTextPanel1
            // 
            this.imageTextPanel1.AutoSize = true;
            this.imageTextPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.imageTextPanel1.ColumnCount = 2;
            this.imageTextPanel1.ColumnStyles.Add(new ColumnStyle());
            this.imageTextPanel1.ColumnStyles.Add(new ColumnStyle());
            this.imageTextPanel1.Location = new Point(3, 3);
            this.imageTextPanel1.Name = "imageTextPanel1";
            this.imageTextPanel1.RowCount = 1;
            this.imageTextPanel1.RowStyles.Add(new RowStyle());
            this.imageTextPanel1.Size = new Size(0, 0);
            this.imageTextPanel1.TabIndex = 2;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new EventHandler(this.onTick);
            // 
            // InputFormSingle
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(513, 285);
            this.Controls.Add(this.flowLayoutPanel3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputFormSingle2";
            this.ShowIcon = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.Text = "CalroVex TRIOS";
            this.FormClosing += new FormClosingEventHandler(this.InputFormSingle_FormClosing);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
