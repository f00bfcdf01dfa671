/*
 * Shows a modal error dialog for a failed AutoPilot script, built either from a notification or
 * from a file name, exception type and traceback lines. The static DisplayNotification overloads
 * marshal onto the UI thread, construct the form and show it through a DialogWrapper owned by the
 * main window. Each constructor runs InitializeComponent first, stores its inputs in private
 * properties and then calls format, which picks the traceback or notification layout from
 * IsTraceBack. The Details button flips Verbose and reruns the same formatter, so the error text
 * is rebuilt from the stored inputs each time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;

using TANotificationCenter;
using CalroVex.CommonComponents;
using CalroVex.CommonComponents.TriosScripting;
using CalroVex.CommonComponents.ResultsHandler;
using static CalroVex.Utils.MainApp;
using CalroVex.Utils.PyThunk;

namespace Trios
{
    /// <summary>
    /// Error Form for scripting.
    /// </summary>
    public class AutoPilotErrorForm : Form
    {
        private Panel panel1;
        private Label titleHeader;
        private PictureBox pictureBox1;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button okButton;
        private GroupBox groupBox1;
        private TextBox errorBox;
        private TextBox messageBox;
        private Button detailsBtn;
        private IContainer components = null;

        /// <summary>
        /// Displays the notification.
        /// </summary>
        /// <param name="note">The note.</param>
        public static void DisplayNotification(INotification note)
        {
            //Display a message box with the error message.
            App.InvokeForUI(new Action(() =>
            {
                // The form is constructed inside the UI-thread action, and the using block
                // disposes the wrapper once the modal call returns.
                using (DialogWrapper<AutoPilotErrorForm> dlg = DialogWrapper.CreateFromForm<AutoPilotErrorForm>(new AutoPilotErrorForm(note)))
                {
                    // The lambda is passed to the wrapper with the owner window; it asks the
                    // registered ITriosModalDialogDefaultResultProvider for a result for this
                    // notification and runs only if the wrapper invokes it.
                    dlg.ShowDialog(App.MainForm, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().UI_AutoPilotErrorForm_PromptDisplayNotification(note));
                }
            }));
        }

        /// <summary>
        /// Displays the notification.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="exType">Type of the ex.</param>
        /// <param name="traceBack">The trace back.</param>
        public static void DisplayNotification(string fileName, string exType, string[] traceBack)
        {
            App.InvokeForUI(new Action(() =>
            {
                using (DialogWrapper<AutoPilotErrorForm> dlg = DialogWrapper.CreateFromForm<AutoPilotErrorForm>(new AutoPilotErrorForm(fileName, exType, traceBack)))
                {
                    // Same flow as the notification overload, but the callback forwards the raw
                    // file name, exception type and traceback to the provider.
                    dlg.ShowDialog(App.MainForm, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().UI_AutoPilotErrorForm_PromptDisplayNotification(fileName, exType, traceBack));
                }
            }));
        }

        /// <summary>
        /// autopilot error form this will only used as an inherited form data
        /// </summary>
        public AutoPilotErrorForm() 
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoPilotErrorForm"/> class.
        /// </summary>
        /// <param name="note">The note.</param>
        public AutoPilotErrorForm(INotification note)
        {
            InitializeComponent();

            //set the parameters
            Note = note;

            // Note must be assigned before format runs, because formatNotify reads it.
            IsTraceBack = false;

            format();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoPilotErrorForm"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="exType">Type of the ex.</param>
        /// <param name="traceBack">The trace back.</param>
        public AutoPilotErrorForm(string fileName, string exType, string[] traceBack)
        {
            InitializeComponent();

            // Title and message line show the same resource text filled with exType;
            // formatTrackback writes only errorBox, so these stay fixed when Details is toggled.
            titleHeader.Text = string.Format(Properties.Resources.AutoPilotErrorForm_ExceptionMsg, exType);
            messageBox.Text = string.Format(Properties.Resources.AutoPilotErrorForm_ExceptionMsg, exType);

            IsTraceBack = true;

            // TraceBack must be set before format, and must be non-empty, since the condensed view
            // reads its last element.
            TraceBack = traceBack;
            FileName = fileName;
            
            format();
        }

        #region properties



        /// <summary>
        /// False at construction, so the first format shows the condensed view; only
        /// onToggleVerbose changes it.
        /// </summary>
        private bool Verbose { get; set; }
        private string[] TraceBack { get; set; }
        private string FileName { get; set; }
        private bool IsTraceBack { get; set; }
        private INotification Note { get; set; }

        #endregion

        #region private methods

        private void format()
        {
            if (IsTraceBack)
                formatTrackback();
            else
                formatNotify();
        }

        private void formatTrackback()
        {
            StringBuilder sb = new StringBuilder();

            // The type line always reports the fixed SH_EXCEPTION code, whatever exType was.
            sb.AppendLine(string.Format(Properties.Resources.AutoPilotErrorForm_Type, "SH_EXCEPTION"));
            if (Verbose)
            {
                string fileName = "File: " + FileName;

                sb.AppendLine(fileName);
                foreach (string line in TraceBack)
                    sb.AppendLine(line);
            }
            else
            {
                // Condensed view keeps only the last traceback line; with three lines, only the
                // third is shown.
                string msg = TraceBack[TraceBack.Length - 1];
                sb.AppendLine(msg);
            }

            // Assigning Text raises TextChanged, which resizes errorBox through onTextChng.
            errorBox.Text = sb.ToString();
        }

        private void formatNotify()
        {
            StringBuilder sb = new StringBuilder();
            
            sb.AppendLine("Type: " + Note.name);
            sb.AppendLine(NotificationMessageFactory.GetErrorMsg(Note));
            string func = NotificationMessageFactory.GetBlocklyFunction(Note);
            // The Blockly function line is added only when the factory returns one.
            if (func != null)
                sb.AppendLine(func);
            if (Verbose)
                sb.AppendLine(ProxyHelpers.BuildNotificationDictString(Note));

            errorBox.Text = sb.ToString();

            // Without an info dictionary, the title and message keep their current text, which on
            // first format is the designer title and an empty message.
            if (Note.info != null)
            {
                if (Note.info.ContainsKey("Title"))
                    titleHeader.Text = "AutoPilot: " + Note.info["Title"];

                // Message falls back to the stock error string for the notification name; Title
                // has no fallback.
                if (Note.info.ContainsKey("Message"))
                    messageBox.Text = Note.info["Message"];
                else
                    messageBox.Text = NotifyMsg.GetErrorString(Note.name);
            }
        }

        private void onToggleVerbose(object sender, EventArgs e)
        {
            Verbose = !Verbose;

            if (IsTraceBack)
                formatTrackback();
            else
                formatNotify();

            detailsBtn.Text = Verbose ?
                Properties.Resources.AutoPilotErrorForm_VerboseTrue :
                Properties.Resources.AutoPilotErrorForm_VerboseFalse;
        }

        private void onTextChng(object sender, EventArgs e)
        {
            // Sizes errorBox to the measured text, so a multi-line trace makes it about one font
            // line tall per line and as wide as its widest line.
            Size size = TextRenderer.MeasureText(errorBox.Text, errorBox.Font);
            errorBox.Width = size.Width;
            errorBox.Height = size.Height;
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this form, so only the base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a header with icon and title at the top, Close and Details in a
        /// right-to-left strip at the bottom, and a fill group with the bold one-line message above
        /// the read-only error box. Close carries DialogResult.OK and is the accept button; Details
        /// is the only click handler wired, and ControlBox is off, so the title bar has no close
        /// box.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.titleHeader = new Label();
            this.pictureBox1 = new PictureBox();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.okButton = new Button();
            this.detailsBtn = new Button();
            this.groupBox1 = new GroupBox();
            this.errorBox = new TextBox();
            this.messageBox = new TextBox();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.BackgroundImage = global::Trios.Properties.Resources.Header;
            this.panel1.BackgroundImageLayout = ImageLayout.Stretch;
            this.panel1.Controls.Add(this.titleHeader);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Margin = new Padding(4, 4, 4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(573, 62);
            this.panel1.TabIndex = 7;
            // 
            // titleHeader
            // 
            this.titleHeader.AutoSize = true;
            this.titleHeader.BackColor = Color.Transparent;
            this.titleHeader.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.titleHeader.ForeColor = SystemColors.HotTrack;
            this.titleHeader.ImeMode = ImeMode.NoControl;
            this.titleHeader.Location = new Point(93, 21);
            this.titleHeader.Margin = new Padding(4, 0, 4, 0);
            this.titleHeader.Name = "titleHeader";
            this.titleHeader.Size = new Size(541, 36);
            this.titleHeader.TabIndex = 4;
            this.titleHeader.Text = "AutoPilot Script Execution Stopped";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.pictureBox1.BackColor = Color.Transparent;
            this.pictureBox1.Image = global::Trios.Properties.Resources.autopilot_32x32;
            this.pictureBox1.ImeMode = ImeMode.NoControl;
            this.pictureBox1.Location = new Point(15, 12);
            this.pictureBox1.Margin = new Padding(3, 2, 3, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(45, 42);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Controls.Add(this.okButton);
            this.flowLayoutPanel1.Controls.Add(this.detailsBtn);
            this.flowLayoutPanel1.Dock = DockStyle.Bottom;
            this.flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new Point(0, 310);
            this.flowLayoutPanel1.Margin = new Padding(4, 4, 4, 4);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(573, 40);
            this.flowLayoutPanel1.TabIndex = 10;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.okButton.AutoSize = true;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.ImeMode = ImeMode.NoControl;
            this.okButton.Location = new Point(469, 4);
            this.okButton.Margin = new Padding(4, 4, 4, 4);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(100, 32);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "&Close";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // detailsBtn
            // 
            this.detailsBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.detailsBtn.AutoSize = true;
            this.detailsBtn.ImeMode = ImeMode.NoControl;
            this.detailsBtn.Location = new Point(360, 4);
            this.detailsBtn.Margin = new Padding(4, 4, 4, 4);
            this.detailsBtn.Name = "detailsBtn";
            this.detailsBtn.Size = new Size(101, 32);
            this.detailsBtn.TabIndex = 0;
            this.detailsBtn.Text = "Details >>";
            this.detailsBtn.UseVisualStyleBackColor = true;
            this.detailsBtn.Click += new EventHandler(this.onToggleVerbose);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.errorBox);
            this.groupBox1.Controls.Add(this.messageBox);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new Point(0, 62);
            this.groupBox1.Margin = new Padding(4, 4, 4, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(4, 4, 4, 4);
            this.groupBox1.Size = new Size(573, 248);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            // 
            // errorBox
            // 
            this.errorBox.BackColor = SystemColors.Window;
            this.errorBox.Dock = DockStyle.Fill;
            this.errorBox.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.errorBox.Location = new Point(4, 45);
            this.errorBox.Margin = new Padding(4, 4, 4, 4);
            this.errorBox.Multiline = true;
            this.errorBox.Name = "errorBox";
            this.errorBox.ReadOnly = true;
            this.errorBox.ScrollBars = ScrollBars.Vertical;
            this.errorBox.Size = new Size(565, 199);
            this.errorBox.TabIndex = 0;
            this.errorBox.TextChanged += new EventHandler(this.onTextChng);
            // 
            // messageBox
            // 
            this.messageBox.BackColor = SystemColors.Window;
            this.messageBox.Dock = DockStyle.Top;
            this.messageBox.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.messageBox.Location = new Point(4, 19);
            this.messageBox.Margin = new Padding(4, 4, 4, 4);
            this.messageBox.Name = "messageBox";
            this.messageBox.ReadOnly = true;
            this.messageBox.Size = new Size(565, 26);
            this.messageBox.TabIndex = 1;
            // 
            // AutoPilotErrorForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new Size(573, 350);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Margin = new Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(589, 358);
            this.Name = "AutoPilotErrorForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "CalroVex TRIOS";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
