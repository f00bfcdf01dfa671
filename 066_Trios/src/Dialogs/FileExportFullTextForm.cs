/*
 * Shows a modal dialog where the user either keeps the original folder for a full-text export or
 * picks another one, and exposes the choice through UseOriginalFolder and Folder after the dialog
 * closes. The constructor fills in the header, the check box and the text box. The check box
 * handler copies its state into UseOriginalFolder and hides the folder controls while it is
 * checked. OK copies the text box into Folder, and Browse opens a folder browser that starts at
 * the current text. OK and Cancel carry DialogResult values, so clicking either one closes the
 * modal form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.UIComponents;
using CalroVex.Common.General.ModalDialogSentinel;

namespace Trios.Dialogs
{
    public class FileExportFullTextForm : Form
    {
        private Button okButton;
        private Button cancelButton;
        private Panel panel1;
        private Label labelUserVariablesHeader;
        private PictureBox pictureBoxHeaderImage;

        private FlowLayoutPanel flowLayoutPanel1;
        private CheckBox useOriginalDirectoryCheckBox;
        private Label directoryLabel;
        private TextBox directoryTextBox;
        private Button browseButton;

        /// <summary>
        /// Set only by the check box handler. It still matches a box checked through the
        /// constructor, because setting Checked to true raises CheckedChanged.
        /// </summary>
        public bool UseOriginalFolder { get; private set; }
        /// <summary>
        /// Assigned only when OK is clicked. After Cancel it keeps its earlier value, which is null
        /// on a new form.
        /// </summary>
        public string Folder { get; private set; }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="headerText">The text for the header</param>
        /// <param name="headerImage">The image for the header</param>
        public FileExportFullTextForm(String headerText, Image headerImage, String folder, bool useOriginalFolder)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.labelUserVariablesHeader.Text = headerText;
            this.pictureBoxHeaderImage.Image = headerImage;

            // Changing Checked from its unchecked default runs the CheckedChanged handler, which
            // also hides the folder controls. An unchecked start leaves those controls visible.
            this.useOriginalDirectoryCheckBox.Checked = useOriginalFolder;
            this.directoryTextBox.Text = folder;            
        }

        private void useOriginalDirectoryCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.UseOriginalFolder = this.useOriginalDirectoryCheckBox.Checked;

            bool controlsEnabled = !this.UseOriginalFolder;
            this.directoryLabel.Visible = controlsEnabled;
            this.directoryTextBox.Visible = controlsEnabled;
            this.browseButton.Visible = controlsEnabled;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            this.Folder = this.directoryTextBox.Text;
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            TAFolderBrowser folderBrowserDialog = new TAFolderBrowser(this.directoryTextBox.Text);
            // The browser opens at the current text box path. The function passed with it asks the
            // located default-result provider for a result, based on that same initial directory.
            Func<(DialogResult, string)> f = () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_Dialogs_FileExportFullTextForm_GetDefaultDirectory(folderBrowserDialog.InitialDirectory);
            DialogResult folderBrowserResult = folderBrowserDialog.ShowDialogTAFolderBrowser(f);
            
            // Only an OK result replaces the text box contents. Any other result keeps the path
            // the user typed.
            if (folderBrowserResult == DialogResult.OK)
            {
                this.directoryTextBox.Text = folderBrowserDialog.SelectedDirectory;
            }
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
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileExportFullTextForm));
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelUserVariablesHeader = new System.Windows.Forms.Label();
            this.pictureBoxHeaderImage = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.useOriginalDirectoryCheckBox = new System.Windows.Forms.CheckBox();
            this.directoryLabel = new System.Windows.Forms.Label();
            this.directoryTextBox = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHeaderImage)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackgroundImage = global::Trios.Properties.Resources.Header;
            this.panel1.Controls.Add(this.labelUserVariablesHeader);
            this.panel1.Controls.Add(this.pictureBoxHeaderImage);
            this.panel1.Name = "panel1";
            // 
            // labelUserVariablesHeader
            // 
            resources.ApplyResources(this.labelUserVariablesHeader, "labelUserVariablesHeader");
            this.labelUserVariablesHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelUserVariablesHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelUserVariablesHeader.Name = "labelUserVariablesHeader";
            // 
            // pictureBoxHeaderImage
            // 
            resources.ApplyResources(this.pictureBoxHeaderImage, "pictureBoxHeaderImage");
            this.pictureBoxHeaderImage.Image = global::Trios.Properties.Resources.FileExport32;
            this.pictureBoxHeaderImage.Name = "pictureBoxHeaderImage";
            this.pictureBoxHeaderImage.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.cancelButton);
            this.flowLayoutPanel1.Controls.Add(this.okButton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // useOriginalDirectoryCheckBox
            // 
            resources.ApplyResources(this.useOriginalDirectoryCheckBox, "useOriginalDirectoryCheckBox");
            this.useOriginalDirectoryCheckBox.Name = "useOriginalDirectoryCheckBox";
            this.useOriginalDirectoryCheckBox.UseVisualStyleBackColor = true;
            this.useOriginalDirectoryCheckBox.CheckedChanged += new System.EventHandler(this.useOriginalDirectoryCheckBox_CheckedChanged);
            // 
            // directoryLabel
            // 
            resources.ApplyResources(this.directoryLabel, "directoryLabel");
            this.directoryLabel.Name = "directoryLabel";
            // 
            // directoryTextBox
            // 
            resources.ApplyResources(this.directoryTextBox, "directoryTextBox");
            this.directoryTextBox.Name = "directoryTextBox";
            // 
            // browseButton
            // 
            resources.ApplyResources(this.browseButton, "browseButton");
            this.browseButton.BackColor = System.Drawing.SystemColors.Control;
            this.browseButton.Name = "browseButton";
            this.browseButton.TabStop = false;
            this.browseButton.UseVisualStyleBackColor = false;
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // FileExportFullTextForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.useOriginalDirectoryCheckBox);
            this.Controls.Add(this.directoryLabel);
            this.Controls.Add(this.directoryTextBox);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileExportFullTextForm";
            this.ShowIcon = false;
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHeaderImage)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
