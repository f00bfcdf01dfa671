namespace QCFramework
{
    partial class UserBrowse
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
            this._browseButton = new System.Windows.Forms.Button();
            this._label = new System.Windows.Forms.Label();
            this._textBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _browseButton
            // 
            this._browseButton.Location = new System.Drawing.Point(515, 0);
            this._browseButton.Name = "_browseButton";
            this._browseButton.Size = new System.Drawing.Size(75, 23);
            this._browseButton.TabIndex = 0;
            this._browseButton.Text = "browse";
            this._browseButton.UseVisualStyleBackColor = true;
            // 
            // _label
            // 
            this._label.AutoSize = true;
            this._label.Location = new System.Drawing.Point(3, 5);
            this._label.Name = "_label";
            this._label.Size = new System.Drawing.Size(53, 13);
            this._label.TabIndex = 1;
            this._label.Text = "<browse>";
            // 
            // _textBox
            // 
            this._textBox.Location = new System.Drawing.Point(177, 2);
            this._textBox.Name = "_textBox";
            this._textBox.Size = new System.Drawing.Size(332, 20);
            this._textBox.TabIndex = 2;
            // 
            // UserBrowse
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._textBox);
            this.Controls.Add(this._label);
            this.Controls.Add(this._browseButton);
            this.Name = "UserBrowse";
            this.Size = new System.Drawing.Size(590, 26);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button _browseButton;
        public System.Windows.Forms.Label _label;
        public System.Windows.Forms.TextBox _textBox;
    }
}
