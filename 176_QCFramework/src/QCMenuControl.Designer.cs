namespace QCFramework
{
    partial class QCMenuControl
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
            this._label = new System.Windows.Forms.Label();
            this._button = new QCImageButton();
            this.SuspendLayout();
            // 
            // _label
            // 
            this._label.Dock = System.Windows.Forms.DockStyle.Top;
            this._label.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._label.Location = new System.Drawing.Point(0, 0);
            this._label.Name = "_label";
            this._label.Size = new System.Drawing.Size(352, 29);
            this._label.TabIndex = 2;
            this._label.Text = "label1";
            this._label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // _button
            // 
            this._button.Dock = System.Windows.Forms.DockStyle.Top;
            this._button.FlatAppearance.BorderSize = 0;
            this._button.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this._button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this._button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._button.Image = global::QCFramework.Properties.Resources.utilities_pressed;
            this._button.Location = new System.Drawing.Point(0, 29);
            this._button.MaximumSize = new System.Drawing.Size(352, 220);
            this._button.MinimumSize = new System.Drawing.Size(220, 220);
            this._button.Name = "_button";
            this._button.Size = new System.Drawing.Size(352, 220);
            this._button.TabIndex = 3;
            this._button.UseVisualStyleBackColor = true;
            // 
            // QCMenuControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._button);
            this.Controls.Add(this._label);
            this.MaximumSize = new System.Drawing.Size(352, 246);
            this.MinimumSize = new System.Drawing.Size(352, 246);
            this.Name = "QCMenuControl";
            this.Size = new System.Drawing.Size(352, 246);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label _label;
        private QCImageButton _button;

        public System.Windows.Forms.Label Label { get { return _label; } }
        public System.Windows.Forms.Button Button { get { return _button; } }
    }
}
