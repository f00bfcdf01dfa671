/*
 * Shows a prompt with a header title and image, a chosen mix of Yes, No and OK buttons, and a "do
 * not show again" check box. When built with withRequest, the form registers itself with the
 * RequestCenter manager and sends a DisplayYesNoForm request with State 0, so an external display
 * can mirror it. An incoming YesNoFormAction request closes the form with the state and check box
 * value it carries. If the form is closed locally instead, a second DisplayYesNoForm request
 * reports the chosen result. The handler is removed on every close.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using RequestCenter;

namespace CalroVex.Utils
{
    /// <summary>
    /// This class implements a form that pops up to prompt the user to 
    /// select either Yes or No, as well as presents the option of testing whether
    /// the check box to continue showing the form should be disabled (the form
    /// from that point on is automatically answered with Yes by default).
    /// An example of the use of this form is the disabling of warning messages and
    /// in the UserApp, the requests from the instrument to perform an action.
    /// </summary>
    public class YesNoForm : Form, IRequestHandler
    {
        /// <summary>
        /// Values are distinct bits so they can be combined, as the constructor default Yes | No
        /// does.
        /// </summary>
        public enum ButtonsOption
        {
            Yes = 1,
            No = 2,
            Ok = 4,
        }

        /// <summary>
        /// Decides whether closing the form must report its result through RequestCenter.
        /// </summary>
        private bool _withRequest;
        /// <summary>
        /// Set when an external action closes the form, so OnFormClosed does not send that result
        /// back out.
        /// </summary>
        private bool _closedFromExternalApp;

        private TextBox textBoxPrompt;
        private CheckBox checkBoxDoShow;
        private Button yesButton;
        private Button noButton;
        private PictureBox pictureHeader;
        private Label labelHeader;
        private Panel panelHeader;
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel1;
        private System.ComponentModel.IContainer components = null;
        private Button okButton;

        public YesNoForm(string prompt, string title, Bitmap image, bool withRequest = false, ButtonsOption option = ButtonsOption.Yes | ButtonsOption.No)
        {
            InitializeComponent();

            // Each button is visible only if its bit is set; for example, option 3 (Yes | No)
            // hides OK.
            this.yesButton.Visible = (option & ButtonsOption.Yes) != 0;
            this.noButton.Visible = (option & ButtonsOption.No) != 0;
            this.okButton.Visible = (option & ButtonsOption.Ok) != 0;

            this.textBoxPrompt.Text = prompt;
            this.labelHeader.Text = title;
            this.pictureHeader.Image = image;
            this.checkBoxDoShow.Checked = false;

            this._withRequest = withRequest;
            this._closedFromExternalApp = false;

            // Registering before sending the request lets this form receive a YesNoFormAction
            // answer to it. DoNotShowAgain is still false here.
            if (withRequest)
            {
                RequestCenter.RequestCenter.Manager.RegisterHandler(this);
                (RequestCenter.RequestCenter.Manager as IRequestHandler).HandleRequest(
                    new RequestCenter.Request
                    {
                        Facility = "ExternalDisplay",
                        Command = "DisplayYesNoForm",
                        InfoEx = new Dictionary<string, Object>
                        {
                            { "State", 0 },
                            { "Title", title },
                            { "Message", prompt },
                            { "DoNotShowAgain", DoNotShowAgain }
                        }
                    });
            }
        }

        // The test for determining if the user does not wish 
        // the form to continue showing.
        public bool DoNotShowAgain
        {
            get { return checkBoxDoShow.Checked; }
            set { checkBoxDoShow.Checked = value; }
        }

        /// <summary>
        /// Returns true only for ExternalDisplay / YesNoFormAction and leaves other requests to
        /// other handlers. InfoEx must be a dictionary holding "State" and a bool
        /// "DoNotDisplayAgain", or the lookups and casts throw.
        /// </summary>
        public bool HandleRequest(IRequest request)
        {
            if (request.Facility == "ExternalDisplay")
            {
                if (request.Command == "YesNoFormAction")
                {
                    _closedFromExternalApp = true;
                    Object state = ((Dictionary<string, Object>)request.InfoEx)["State"];
                    bool doNotShowAgain = (bool)((Dictionary<string, Object>)request.InfoEx)["DoNotDisplayAgain"];
                    // BeginInvoke runs the update, close and dispose on the thread that owns the
                    // form.
                    BeginInvoke(new MethodInvoker( () => 
                        {
                            this.DoNotShowAgain = doNotShowAgain;
                            // The incoming state is read as a DialogResult number, the same
                            // numbering that OnFormClosed sends as an int.
                            this.DialogResult = (DialogResult)state;
                            this.Close();
                            this.Dispose();
                        } ) );
                    return true;
                }
            }
            return false;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Only a request-backed form that was closed locally reports its DialogResult; Title
            // and Message go out empty.
            if (_withRequest && !_closedFromExternalApp)
            {
                (RequestCenter.RequestCenter.Manager as IRequestHandler).HandleRequest(
                    new RequestCenter.Request
                    {
                        Facility = "ExternalDisplay",
                        Command = "DisplayYesNoForm",
                        InfoEx = new Dictionary<string, Object>
                        {
                            { "State", (int)this.DialogResult },
                            { "Title", ""},
                            { "Message", ""},
                            { "DoNotShowAgain", DoNotShowAgain },
                        }
                    });
            }
            // This runs whether or not withRequest was set, so the manager stops routing requests
            // to a closed form.
            RequestCenter.RequestCenter.Manager.RemoveHandler(this);
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Resources supply sizes and texts. Each button's DialogResult becomes the form's result
        /// when that button is clicked.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(YesNoForm));
            this.textBoxPrompt = new System.Windows.Forms.TextBox();
            this.checkBoxDoShow = new System.Windows.Forms.CheckBox();
            this.yesButton = new System.Windows.Forms.Button();
            this.noButton = new System.Windows.Forms.Button();
            this.pictureHeader = new System.Windows.Forms.PictureBox();
            this.labelHeader = new System.Windows.Forms.Label();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.okButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
            this.panelHeader.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxPrompt
            // 
            resources.ApplyResources(this.textBoxPrompt, "textBoxPrompt");
            this.textBoxPrompt.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxPrompt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxPrompt.Name = "textBoxPrompt";
            this.textBoxPrompt.ReadOnly = true;
            this.textBoxPrompt.TabStop = false;
            // 
            // checkBoxDoShow
            // 
            resources.ApplyResources(this.checkBoxDoShow, "checkBoxDoShow");
            this.checkBoxDoShow.Name = "checkBoxDoShow";
            this.checkBoxDoShow.UseVisualStyleBackColor = true;
            // 
            // yesButton
            // 
            resources.ApplyResources(this.yesButton, "yesButton");
            this.yesButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.yesButton.Name = "yesButton";
            this.yesButton.UseVisualStyleBackColor = true;
            // 
            // noButton
            // 
            resources.ApplyResources(this.noButton, "noButton");
            this.noButton.DialogResult = System.Windows.Forms.DialogResult.No;
            this.noButton.Name = "noButton";
            this.noButton.UseVisualStyleBackColor = true;
            // 
            // pictureHeader
            // 
            this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureHeader, "pictureHeader");
            this.pictureHeader.Name = "pictureHeader";
            this.pictureHeader.TabStop = false;
            // 
            // labelHeader
            // 
            resources.ApplyResources(this.labelHeader, "labelHeader");
            this.labelHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelHeader.Name = "labelHeader";
            // 
            // panelHeader
            // 
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.BackColor = System.Drawing.SystemColors.Window;
            this.panelHeader.Controls.Add(this.pictureHeader);
            this.panelHeader.Controls.Add(this.labelHeader);
            this.panelHeader.Name = "panelHeader";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxDoShow, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.yesButton);
            this.flowLayoutPanel1.Controls.Add(this.noButton);
            this.flowLayoutPanel1.Controls.Add(this.okButton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // YesNoForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.textBoxPrompt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "YesNoForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
