/*
 * A dialog that lists the file-name tokens from a FileTokenHelper and inserts the selected ones
 * into a linked edit control. Each token is written as its upper-case name in angle brackets, with
 * spaces removed. The Insert button and the Enter key insert and leave the dialog open, while a
 * double-click inserts and closes it with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;

namespace CalroVex.Utils
{
    public class TokenDialog : Form
    {
        #region Properties

        private FileTokenHelper Tokens { get; set; }
        /// <summary>
        /// Either a WPF TextBox or a WinForms RichTextBox; for any other object, Insert does
        /// nothing.
        /// </summary>
        private readonly object _linkedEditControl;

        private System.Windows.Forms.Button buttonInsert;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox listBoxTokens;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.PictureBox pictureHeader;
        private System.Windows.Forms.Label labelHeader;
        private System.ComponentModel.IContainer components = null;

        #endregion
        #region Methods

        public TokenDialog(object editControl, FileTokenHelper tokens = null)
        {
            InitializeComponent();
            Tokens = tokens ?? new FileTokenHelper();
            List<FileNameToken> f = Tokens.Tokens;
            foreach (FileNameToken item in f)
            {
                listBoxTokens.Items.Add(item);
            }

            // The first token starts out selected.
            listBoxTokens.SelectedIndex = 0;
            _linkedEditControl = editControl;
        }

        private void buttonInsert_Click(object sender, EventArgs e)
        {
            string tokenInsert = "";

            // Selected tokens are joined in list order; for example "File Name" and "Date" give
            // "<FILENAME><DATE>".
            if (listBoxTokens.SelectedItems != null && listBoxTokens.SelectedItems.Count > 0)
            {
                foreach (object selectedItem in listBoxTokens.SelectedItems)
                    tokenInsert += "<" + selectedItem.ToString().Replace(" ","").ToUpper() + ">";

                // The inserted text replaces the current selection, and the caret then moves to
                // the end of the inserted text.
                if (_linkedEditControl is System.Windows.Controls.TextBox)
                {
                    System.Windows.Controls.TextBox tb = _linkedEditControl as System.Windows.Controls.TextBox;
                    tb.SelectedText = tokenInsert;
                    tb.Select(tb.SelectionStart + tb.SelectionLength, 0);
                }
                else if (_linkedEditControl is RichTextBox)
                {
                    RichTextBox rt = _linkedEditControl as RichTextBox;
                    rt.SelectedText = tokenInsert;
                    rt.SelectionStart = rt.SelectionStart + rt.SelectionLength;
                }
            }
        }

        private void listBoxTokens_SelectionDoubleClicked(object sender, EventArgs e)
        {
            buttonInsert_Click(sender, e);
            DialogResult = DialogResult.OK;
            Close();
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TokenDialog));
            this.buttonInsert = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.listBoxTokens = new System.Windows.Forms.ListBox();
            this.panelContent = new System.Windows.Forms.Panel();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.pictureHeader = new System.Windows.Forms.PictureBox();
            this.labelHeader = new System.Windows.Forms.Label();
            this.panelContent.SuspendLayout();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonInsert
            // 
            resources.ApplyResources(this.buttonInsert, "buttonInsert");
            this.buttonInsert.BackColor = System.Drawing.SystemColors.Control;
            this.buttonInsert.Name = "buttonInsert";
            this.buttonInsert.UseVisualStyleBackColor = true;
            this.buttonInsert.Click += new System.EventHandler(this.buttonInsert_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // listBoxTokens
            // 
            resources.ApplyResources(this.listBoxTokens, "listBoxTokens");
            this.listBoxTokens.FormattingEnabled = true;
            this.listBoxTokens.Name = "listBoxTokens";
            this.listBoxTokens.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxTokens.DoubleClick += new System.EventHandler(this.listBoxTokens_SelectionDoubleClicked);
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.BackColor = System.Drawing.SystemColors.Window;
            this.panelContent.Controls.Add(this.label1);
            this.panelContent.Controls.Add(this.listBoxTokens);
            this.panelContent.Controls.Add(this.buttonInsert);
            this.panelContent.Name = "panelContent";
            // 
            // panelHeader
            // 
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.BackColor = System.Drawing.SystemColors.Window;
            this.panelHeader.Controls.Add(this.pictureHeader);
            this.panelHeader.Controls.Add(this.labelHeader);
            this.panelHeader.Name = "panelHeader";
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
            // TokenDialog
            // 
            this.AcceptButton = this.buttonInsert;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TokenDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        #region Static Methods

        /// <summary>
        /// Returns the token's MetadataName when the helper finds the token, otherwise the token
        /// unchanged; a null helper is replaced by a new one.
        /// </summary>
        public static string GetMetadataEquivalent(string token, FileTokenHelper tokens = null)
        {
            if (tokens == null)
                tokens = new FileTokenHelper();

            FileNameToken foundToken = tokens.FindToken(token);
            if (foundToken != null)
                return foundToken.MetadataName;

            return token;
        }
        #endregion
    }
}
