/*
 * A fixed-size dialog with a header (title label and icon), a content panel, OK and Cancel buttons
 * and two extra buttons that EnableClientButton reveals. SetContentPanel embeds a UserControl and
 * resizes the form by the size difference. Derived classes react through the virtual OnOk,
 * OnCancel and OnClientButtonClicked hooks, which the click handlers call. The click flags and the
 * cancel-allowed flag are shared with closing: after DisallowCancelOperation the form refuses to
 * close until OK is clicked, and a close reached without either button also calls OnCancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.GeneralUI;


namespace CalroVex.CommonComponents.GeneralUI
{
    /// <summary>
    /// Defines a dialog with a header at the top and caption string.
    /// Used to provided users with a consistent look.
    /// </summary>
    // Designer-produced warning 1591: no documentation required for designer-produced event handlers etc (they get excluded from the doc by Doxygen also).
    #pragma warning disable 1591
    public class TADialogTemplate : Form, ITADialogHost
    {
        /// <summary>
        /// Cleared only by DisallowCancelOperation. Once it is false, EnableCancel does nothing and
        /// OnFormClosing refuses any close not preceded by an OK click.
        /// </summary>
        private bool _cancelAllowed = true;
        /// <summary>
        /// Set by the click handlers and never reset. TADialogTemplate_FormClosing reads both flags
        /// to tell a button close from any other close.
        /// </summary>
        private bool _cancelButtonClicked = false;
        private bool _okButtonClicked = false;
        /// <summary>
        /// Bitmap created by SetIconImageFromFile and owned by this form. It is disposed when
        /// another loaded icon replaces it, and in Dispose.
        /// </summary>
        private Image _fileIconImage;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.PictureBox pictureHeader;
        private System.Windows.Forms.Label labelHeader;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Panel panelContent;
        private Button dialogButton2;
        private Button dialogButton3;

        public TADialogTemplate()
        {
            InitializeComponent();
        }

        public string Title { get => labelHeader.Text; set => labelHeader.Text = value; }
        public Image IconImage { get => pictureHeader.Image; set => pictureHeader.Image = value; }

        public virtual void SetIconImageFromFile(string fileName)
        {
            Image img = null;

            try
            {
                // The loaded image is copied into a new Bitmap and disposed at once. Any load
                // failure is swallowed and the current icon stays.
                using (var loadedImage = Image.FromFile(fileName))
                    img = new Bitmap(loadedImage);
            }
            catch (Exception)
            { }

            if(img != null)
            {
                pictureHeader.Image = img;
                // The old bitmap is disposed only after the picture box holds the new one. An icon
                // assigned through IconImage is not tracked here.
                _fileIconImage?.Dispose();
                _fileIconImage = img;
            }
        }

        /// <summary>
        /// Index 1 shows, enables and labels dialogButton2, and index 2 does the same for
        /// dialogButton3. Any other index throws IndexOutOfRangeException. The same index comes
        /// back through OnClientButtonClicked.
        /// </summary>
        public void EnableClientButton(int index, string label)
        {
            switch(index)
            {
                case 1:
                    dialogButton2.Visible = true;
                    dialogButton2.Enabled = true;
                    dialogButton2.Text = label;
                    break;

                case 2:
                    dialogButton3.Visible = true;
                    dialogButton3.Enabled = true;
                    dialogButton3.Text = label;
                    break;

                default:
                    throw new IndexOutOfRangeException();
            }
        }

        public void SetContentPanel(UserControl uc)
        {
            SuspendLayout();

            // resume layout on usercontrol? Otherwise the call to Add(uc) will resuse layout, at wrong point.
            uc.ResumeLayout();

            // Compute required size change for the content panel
            int incrementWidth = uc.Width - panelContent.Width;
            // Example: a 400x300 control in a 350x250 panel gives increments of 50 and 50, so the
            // form grows by that much. A smaller control gives negative increments and shrinks it.
            int incrementHeight = uc.Height - panelContent.Height;

            // Resize this form.
            Width = Width + incrementWidth;
            Height = Height + incrementHeight;

            // Fix the panel sizes
            panelContent.SuspendLayout();
            panelContent.Controls.Clear();
            panelContent.Controls.Add(uc);
            panelHeader.Width = uc.Width;
            panelContent.Width = uc.Width;
            panelContent.Height = uc.Height;
            panelContent.ResumeLayout();

            ResumeLayout();
        }

        public void EnableOk(bool state, string label)
        {
            // Unlike EnableCancel, a null label throws here instead of keeping the current text.
            if (label == null)
                throw new ArgumentNullException(nameof(label));

            EnableOk(state);
            buttonOk.Text = label;
        }

        public void EnableOk(bool state) => buttonOk.Enabled = state;
        public void ShowOk(bool state) => buttonOk.Visible = state;

        public void EnableCancel(bool state, string label = null)
        {
            // When cancelling is allowed, the button is always made visible, even when state
            // disables it. A null or blank label keeps the current text.
            if (_cancelAllowed)
            {
                buttonCancel.Enabled = state;
                buttonCancel.Visible = true;
                if (!string.IsNullOrWhiteSpace(label))
                    buttonCancel.Text = label;
            }
        }
        public void ShowCancel(bool state) => buttonCancel.Visible = state;

        public void DisallowCancelOperation()
        {
            buttonCancel.Visible = false;
            buttonCancel.Enabled = false;
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;

            _cancelAllowed = false;
        }
        protected virtual void OnClientButtonClicked(int index)
        {
        }

        protected virtual void OnCancel()
        {
        }
        protected virtual void OnOk()
        {
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Form.FormClosing event.
        /// </summary>
        /// <param name="e">A System.Windows.Forms.FormClosingEventArgs that contains the event data.</param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // In this case we are shutting down, don't do any interaction with client.
            if (e.CloseReason == CloseReason.WindowsShutDown)
                return;

            // Window closing restriction, with a flag that certain derived forms can use to set the restriction
            if (!_cancelAllowed && !_okButtonClicked)
            {
                // Setting Cancel here also makes TADialogTemplate_FormClosing skip OnCancel, since
                // that handler checks e.Cancel.
                e.Cancel = true;
            }

            // The base call raises FormClosing, which runs TADialogTemplate_FormClosing, so the
            // early return on shutdown skips that handler too.
            base.OnFormClosing(e);
        }


        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // The flag is set before the hook so that the close which follows from the button's
            // DialogResult in a modal dialog does not call OnCancel a second time.
            _cancelButtonClicked = true;
            OnCancel();
        }

        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            _okButtonClicked = true;
            OnOk();
        }

        private void dialogButton2_Click(object sender, System.EventArgs e)
        {
            OnClientButtonClicked(1);
        }

        private void dialogButton3_Click(object sender, System.EventArgs e)
        {
            OnClientButtonClicked(2);
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
                _fileIconImage?.Dispose();
            base.Dispose(disposing);
        }

        private void TADialogTemplate_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing without Ok or Cancel having been clicked counts as a cancel,
            // because the client may want to tidy up things after a dialog box Close.
            if (!e.Cancel && !(_cancelButtonClicked || _okButtonClicked))
                OnCancel();
        }

        /// <summary>
        /// AcceptButton and CancelButton below map Enter to buttonOk and Esc to buttonCancel.
        /// Layout, texts and sizes come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TADialogTemplate));
            this.panelHeader = new System.Windows.Forms.Panel();
            this.pictureHeader = new System.Windows.Forms.PictureBox();
            this.labelHeader = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.panelContent = new System.Windows.Forms.Panel();
            this.dialogButton2 = new System.Windows.Forms.Button();
            this.dialogButton3 = new System.Windows.Forms.Button();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
            this.SuspendLayout();
            // 
            // panelHeader
            // 
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.BackColor = System.Drawing.SystemColors.Window;
            this.panelHeader.BackgroundImage = global::CalroVex.CommonComponents.GeneralUI.Properties.Resources.Header;
            this.panelHeader.Controls.Add(this.pictureHeader);
            this.panelHeader.Controls.Add(this.labelHeader);
            this.panelHeader.Name = "panelHeader";
            // 
            // pictureHeader
            // 
            this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
            this.pictureHeader.Image = global::CalroVex.CommonComponents.GeneralUI.Properties.Resources.GraphPreferences;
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
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.BackColor = System.Drawing.SystemColors.Window;
            this.panelContent.Name = "panelContent";
            // 
            // dialogButton2
            // 
            resources.ApplyResources(this.dialogButton2, "dialogButton2");
            this.dialogButton2.Name = "dialogButton2";
            this.dialogButton2.UseVisualStyleBackColor = true;
            this.dialogButton2.Click += new System.EventHandler(this.dialogButton2_Click);
            // 
            // dialogButton3
            // 
            resources.ApplyResources(this.dialogButton3, "dialogButton3");
            this.dialogButton3.Name = "dialogButton3";
            this.dialogButton3.UseVisualStyleBackColor = true;
            this.dialogButton3.Click += new System.EventHandler(this.dialogButton3_Click);
            // 
            // TADialogTemplate
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.dialogButton3);
            this.Controls.Add(this.dialogButton2);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.panelHeader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TADialogTemplate";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TADialogTemplate_FormClosing);
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
