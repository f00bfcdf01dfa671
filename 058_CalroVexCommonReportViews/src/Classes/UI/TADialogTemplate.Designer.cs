#region

using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.Common.ReportViews.Properties;

#endregion

namespace CalroVex.Common.ReportViews.Classes.UI
{
    /// <summary>
    ///     Visual prompt host dialog. Derived classes may override OnOk, OnCancel and OnClientButtonClicked.
    /// </summary>
    public class TADialogTemplate : Form, ITADialogHost
    {
        #region Private fields

        /// <summary>
        ///     The "Cancel allowed" parameter is very important. A value of "False" means that the host form must remain open
        ///     while the client is interacting with it!
        /// </summary>
        private bool _cancelAllowed = true;

        private bool _cancelButtonClicked;

        private bool _okButtonClicked;

        private Image _fileIconImage;

        #endregion Private fields

        #region Constructor

        /// <summary>
        ///     Constructor
        /// </summary>
        public TADialogTemplate()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region Properties

        public string Title
        {
            get { return labelHeader.Text; }
            set { labelHeader.Text = value; }
        }

        public Image IconImage
        {
            get { return pictureHeader.Image; }
            set { pictureHeader.Image = value; }
        }

        #endregion Properties

        #region Public Protected and Private Methods

        /// <summary>
        ///     Attempt to load an image from a file
        /// </summary>
        /// <param name="fileName"></param>
        public virtual void SetIconImageFromFile(string fileName)
        {
            //  We ignore failure creating the image
            Image originalImage = null;
            try
            {
                using (var loadedImage = Image.FromFile(fileName))
                {
                    originalImage = new Bitmap(loadedImage);
                }
            }
            catch (Exception)
            {
            }

            //  Case of an image created
            if (originalImage != null)
            {
                pictureHeader.Image = originalImage;
                if (_fileIconImage != null)
                {
                    _fileIconImage.Dispose();
                }

                _fileIconImage = originalImage;
            }
        }

        public void EnableClientButton(int index, string label)
        {
            switch (index)
            {
                case 1:
                    dialogButton2.Visible = true;
                    dialogButton2.Enabled = true;
                    dialogButton2.Text = label;
                    return;
                case 2:
                    dialogButton3.Visible = true;
                    dialogButton3.Enabled = true;
                    dialogButton3.Text = label;
                    return;
            }

            throw new IndexOutOfRangeException();
        }

        public void SetContentPanel(UserControl uc)
        {
            SuspendLayout();
            uc.ResumeLayout(true);

            //  Compute just the amount to increase by (do not consider present size)
            var w = uc.Width - panelContent.Width;
            var h = uc.Height - panelContent.Height;

            //  Add the delta width and height to the host to allow for the client content control
            Width = Width + w;
            Height = Height + h;

            panelContent.SuspendLayout();
            panelContent.Controls.Clear();
            panelContent.Controls.Add(uc);

            //  Control is being swapped -- always adjust the header panel to match
            panelHeader.Width = uc.Width;

            panelContent.Width = uc.Width;
            panelContent.Height = uc.Height;
            panelContent.ResumeLayout();
            ResumeLayout();
        }

        public void EnableOk(bool state, string label)
        {
            if (null == label)
            {
                throw new ArgumentNullException("label");
            }

            EnableOk(state);
            buttonOk.Text = label;
        }

        public void EnableOk(bool state)
        {
            buttonOk.Enabled = state;
        }

        public void ShowOk(bool state)
        {
            buttonOk.Visible = state;
        }

        public void EnableCancel(bool state, string label = null)
        {
            if (_cancelAllowed)
            {
                buttonCancel.Enabled = state;
                buttonCancel.Visible = true;
                if (!string.IsNullOrWhiteSpace(label))
                {
                    buttonCancel.Text = label;
                }
            }
        }

        public void ShowCancel(bool state)
        {
            buttonCancel.Visible = state;
        }

        /// <summary>
        ///     This is an operation you should call on the host before showing it. It cannot be changed at runtime.
        /// </summary>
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
            // No work to do. Just here for derived classes.
        }

        protected virtual void OnOk()
        {
            // No work to do. Just here for derived classes.
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.WindowsShutDown)
            {
                return;
            }

            if ((false == _cancelAllowed) && (false == _okButtonClicked))
            {
                e.Cancel = true;
            }

            base.OnFormClosing(e);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            _cancelButtonClicked = true;
            OnCancel();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            _okButtonClicked = true;
            OnOk();
        }

        private void dialogButton2_Click(object sender, EventArgs e)
        {
            OnClientButtonClicked(1);
        }

        private void dialogButton3_Click(object sender, EventArgs e)
        {
            OnClientButtonClicked(2);
        }

        /// <summary>
        ///     This method will run when the closing is not caused by OK/Cancel button. Fire OnCancel if none of those occur.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TADialogTemplate_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!e.Cancel && !_cancelButtonClicked && !_okButtonClicked)
            {
                OnCancel();
            }
        }

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            if (disposing && _fileIconImage != null)
            {
                _fileIconImage.Dispose();
                _fileIconImage = null;
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code. Effectively not sealed.

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(TADialogTemplate));
            panelHeader = new Panel();
            pictureHeader = new PictureBox();
            labelHeader = new Label();
            buttonCancel = new Button();
            buttonOk = new Button();
            panelContent = new Panel();
            dialogButton2 = new Button();
            dialogButton3 = new Button();
            panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureHeader).BeginInit();
            SuspendLayout();
            // 
            // panelHeader
            // 
            resources.ApplyResources(panelHeader, "panelHeader");
            panelHeader.BackColor = SystemColors.Window;
            panelHeader.BackgroundImage = Resources.Header;
            panelHeader.Controls.Add(pictureHeader);
            panelHeader.Controls.Add(labelHeader);
            panelHeader.Name = "panelHeader";
            // 
            // pictureHeader
            // 
            pictureHeader.BackColor = Color.Transparent;
            pictureHeader.Image = Resources.GraphPreferences;
            resources.ApplyResources(pictureHeader, "pictureHeader");
            pictureHeader.Name = "pictureHeader";
            pictureHeader.TabStop = false;
            // 
            // labelHeader
            // 
            resources.ApplyResources(labelHeader, "labelHeader");
            labelHeader.BackColor = Color.Transparent;
            labelHeader.ForeColor = SystemColors.HotTrack;
            labelHeader.Name = "labelHeader";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.Name = "buttonOk";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += new EventHandler(buttonOk_Click);
            // 
            // panelContent
            // 
            resources.ApplyResources(panelContent, "panelContent");
            panelContent.BackColor = SystemColors.Window;
            panelContent.Name = "panelContent";
            // 
            // dialogButton2
            // 
            resources.ApplyResources(dialogButton2, "dialogButton2");
            dialogButton2.Name = "dialogButton2";
            dialogButton2.UseVisualStyleBackColor = true;
            dialogButton2.Click += new EventHandler(dialogButton2_Click);
            // 
            // dialogButton3
            // 
            resources.ApplyResources(dialogButton3, "dialogButton3");
            dialogButton3.Name = "dialogButton3";
            dialogButton3.UseVisualStyleBackColor = true;
            dialogButton3.Click += new EventHandler(dialogButton3_Click);
            // 
            // TADialogTemplate
            // 
            AcceptButton = buttonOk;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            CancelButton = buttonCancel;
            Controls.Add(dialogButton3);
            Controls.Add(dialogButton2);
            Controls.Add(panelContent);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOk);
            Controls.Add(panelHeader);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "TADialogTemplate";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            FormClosing += TADialogTemplate_FormClosing;
            panelHeader.ResumeLayout(false);
            panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureHeader).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #endregion Public Protected and Private Methods

        #region Private data

        /// <summary>
        ///     Required dataMember for the Designer support
        /// </summary>
        private System.ComponentModel.IContainer components;

        //  Fields
        private Panel panelHeader;
        private PictureBox pictureHeader;
        private Label labelHeader;
        private Button buttonCancel;
        private Button buttonOk;
        private Panel panelContent;
        private Button dialogButton2;
        private Button dialogButton3;

        #endregion Private data
    }
}
