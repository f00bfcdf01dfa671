using QCFramework.Properties;

namespace QCFramework
{
    partial class QCMainUserControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QCMainUserControl));
            this._contentPanel = new System.Windows.Forms.Panel();
            this._statusPanel = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this._temperatureLabel = new System.Windows.Forms.Label();
            this._temperatureImage = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this._badge = new System.Windows.Forms.PictureBox();
            this._statusLabel = new System.Windows.Forms.Label();
            this._instrumentNameLabel = new System.Windows.Forms.Label();
            this._instrumentTypeLabel = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._slot0 = new System.Windows.Forms.Button();
            this._homeButton = new System.Windows.Forms.Button();
            this._backButton = new System.Windows.Forms.Button();
            this._slot_5 = new System.Windows.Forms.Button();
            this._slot_4 = new System.Windows.Forms.Button();
            this._slot_3 = new System.Windows.Forms.Button();
            this._slot_stop = new System.Windows.Forms.Button();
            this._slot_start = new System.Windows.Forms.Button();
            this._buttonBackgroundPanel = new System.Windows.Forms.Panel();
            this._statusPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._temperatureImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._badge)).BeginInit();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _contentPanel
            // 
            this._contentPanel.BackColor = System.Drawing.Color.White;
            this._contentPanel.Location = new System.Drawing.Point(2, 99);
            this._contentPanel.MaximumSize = new System.Drawing.Size(1280, 530);
            this._contentPanel.MinimumSize = new System.Drawing.Size(1280, 530);
            this._contentPanel.Name = "_contentPanel";
            this._contentPanel.Size = new System.Drawing.Size(1280, 530);
            this._contentPanel.TabIndex = 5;
            // 
            // _statusPanel
            // 
            this._statusPanel.BackColor = System.Drawing.Color.Gainsboro;
            this._statusPanel.Controls.Add(this.label2);
            this._statusPanel.Controls.Add(this._temperatureLabel);
            this._statusPanel.Controls.Add(this._temperatureImage);
            this._statusPanel.Controls.Add(this.label1);
            this._statusPanel.Controls.Add(this._badge);
            this._statusPanel.Controls.Add(this._statusLabel);
            this._statusPanel.Controls.Add(this._instrumentNameLabel);
            this._statusPanel.Controls.Add(this._instrumentTypeLabel);
            this._statusPanel.Location = new System.Drawing.Point(136, 0);
            this._statusPanel.Name = "_statusPanel";
            this._statusPanel.Size = new System.Drawing.Size(1141, 72);
            this._statusPanel.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(1088, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 52);
            this.label2.TabIndex = 6;
            this.label2.Text = "°C";
            // 
            // _temperatureLabel
            // 
            this._temperatureLabel.AutoSize = true;
            this._temperatureLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._temperatureLabel.Location = new System.Drawing.Point(940, 18);
            this._temperatureLabel.Name = "_temperatureLabel";
            this._temperatureLabel.Size = new System.Drawing.Size(71, 52);
            this._temperatureLabel.TabIndex = 5;
            this._temperatureLabel.Text = "25";
            // 
            // _temperatureImage
            // 
            this._temperatureImage.Image = global::QCFramework.Properties.Resources.temp_icon;
            this._temperatureImage.Location = new System.Drawing.Point(898, 0);
            this._temperatureImage.Name = "_temperatureImage";
            this._temperatureImage.Size = new System.Drawing.Size(36, 68);
            this._temperatureImage.TabIndex = 4;
            this._temperatureImage.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label1.Location = new System.Drawing.Point(518, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(158, 52);
            this.label1.TabIndex = 3;
            this.label1.Text = "Status:";
            // 
            // _badge
            // 
            this._badge.BackColor = System.Drawing.Color.Gainsboro;
            this._badge.Image = global::QCFramework.Properties.Resources.DSC2500;
            this._badge.Location = new System.Drawing.Point(4, 0);
            this._badge.Name = "_badge";
            this._badge.Size = new System.Drawing.Size(239, 69);
            this._badge.TabIndex = 2;
            this._badge.TabStop = false;
            // 
            // _statusLabel
            // 
            this._statusLabel.AutoSize = true;
            this._statusLabel.BackColor = System.Drawing.Color.Gainsboro;
            this._statusLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._statusLabel.Location = new System.Drawing.Point(513, 38);
            this._statusLabel.Name = "_statusLabel";
            this._statusLabel.Size = new System.Drawing.Size(178, 47);
            this._statusLabel.TabIndex = 1;
            this._statusLabel.Text = "<status>";
            // 
            // _instrumentNameLabel
            // 
            this._instrumentNameLabel.AutoSize = true;
            this._instrumentNameLabel.BackColor = System.Drawing.Color.Gainsboro;
            this._instrumentNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._instrumentNameLabel.Location = new System.Drawing.Point(264, 11);
            this._instrumentNameLabel.Name = "_instrumentNameLabel";
            this._instrumentNameLabel.Size = new System.Drawing.Size(294, 37);
            this._instrumentNameLabel.TabIndex = 1;
            this._instrumentNameLabel.Text = "<instrument name>";
            // 
            // _instrumentTypeLabel
            // 
            this._instrumentTypeLabel.AutoSize = true;
            this._instrumentTypeLabel.BackColor = System.Drawing.Color.Gainsboro;
            this._instrumentTypeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._instrumentTypeLabel.Location = new System.Drawing.Point(264, 36);
            this._instrumentTypeLabel.Name = "_instrumentTypeLabel";
            this._instrumentTypeLabel.Size = new System.Drawing.Size(273, 37);
            this._instrumentTypeLabel.TabIndex = 1;
            this._instrumentTypeLabel.Text = "<instrument type>";
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.Controls.Add(this.tableLayoutPanel1);
            this.panel2.Location = new System.Drawing.Point(3, 622);
            this.panel2.MaximumSize = new System.Drawing.Size(1280, 170);
            this.panel2.MinimumSize = new System.Drawing.Size(1280, 170);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1280, 170);
            this.panel2.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 9;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 131F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 131F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 131F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 131F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 131F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 131F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 131F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 131F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 226F));
            this.tableLayoutPanel1.Controls.Add(this._slot0, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._homeButton, 8, 0);
            this.tableLayoutPanel1.Controls.Add(this._backButton, 7, 0);
            this.tableLayoutPanel1.Controls.Add(this._slot_5, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this._slot_4, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this._slot_3, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this._slot_stop, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this._slot_start, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1274, 131);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // _slot0
            // 
            this._slot0.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this._slot0.FlatAppearance.BorderSize = 0;
            this._slot0.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this._slot0.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this._slot0.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._slot0.Location = new System.Drawing.Point(3, 3);
            this._slot0.MaximumSize = new System.Drawing.Size(131, 131);
            this._slot0.MinimumSize = new System.Drawing.Size(131, 131);
            this._slot0.Name = "_slot0";
            this._slot0.Size = new System.Drawing.Size(131, 131);
            this._slot0.TabIndex = 2;
            this._slot0.TabStop = false;
            this._slot0.UseVisualStyleBackColor = true;
            // 
            // _homeButton
            // 
            this._homeButton.BackgroundImage = global::QCFramework.Properties.Resources.home;
            this._homeButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this._homeButton.FlatAppearance.BorderSize = 0;
            this._homeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._homeButton.Location = new System.Drawing.Point(1051, 3);
            this._homeButton.MaximumSize = new System.Drawing.Size(131, 131);
            this._homeButton.MinimumSize = new System.Drawing.Size(131, 131);
            this._homeButton.Name = "_homeButton";
            this._homeButton.Size = new System.Drawing.Size(131, 131);
            this._homeButton.TabIndex = 0;
            this._homeButton.UseVisualStyleBackColor = true;
            // 
            // _backButton
            // 
            this._backButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this._backButton.FlatAppearance.BorderSize = 0;
            this._backButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._backButton.Image = global::QCFramework.Properties.Resources.back1;
            this._backButton.Location = new System.Drawing.Point(920, 3);
            this._backButton.MaximumSize = new System.Drawing.Size(131, 131);
            this._backButton.MinimumSize = new System.Drawing.Size(131, 131);
            this._backButton.Name = "_backButton";
            this._backButton.Size = new System.Drawing.Size(131, 131);
            this._backButton.TabIndex = 1;
            this._backButton.UseVisualStyleBackColor = true;
            // 
            // _slot_5
            // 
            this._slot_5.BackgroundImage = global::QCFramework.Properties.Resources.reset_auto;
            this._slot_5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this._slot_5.FlatAppearance.BorderSize = 0;
            this._slot_5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._slot_5.Location = new System.Drawing.Point(658, 3);
            this._slot_5.MaximumSize = new System.Drawing.Size(131, 131);
            this._slot_5.MinimumSize = new System.Drawing.Size(131, 131);
            this._slot_5.Name = "_slot_5";
            this._slot_5.Size = new System.Drawing.Size(131, 131);
            this._slot_5.TabIndex = 6;
            this._slot_5.UseVisualStyleBackColor = true;
            // 
            // _slot_4
            // 
            this._slot_4.BackgroundImage = global::QCFramework.Properties.Resources.open_close;
            this._slot_4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this._slot_4.FlatAppearance.BorderSize = 0;
            this._slot_4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._slot_4.Location = new System.Drawing.Point(527, 3);
            this._slot_4.MaximumSize = new System.Drawing.Size(131, 131);
            this._slot_4.MinimumSize = new System.Drawing.Size(131, 131);
            this._slot_4.Name = "_slot_4";
            this._slot_4.Size = new System.Drawing.Size(131, 131);
            this._slot_4.TabIndex = 7;
            this._slot_4.UseVisualStyleBackColor = true;
            // 
            // _slot_3
            // 
            this._slot_3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this._slot_3.FlatAppearance.BorderSize = 0;
            this._slot_3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._slot_3.Location = new System.Drawing.Point(396, 3);
            this._slot_3.MaximumSize = new System.Drawing.Size(131, 131);
            this._slot_3.MinimumSize = new System.Drawing.Size(131, 131);
            this._slot_3.Name = "_slot_3";
            this._slot_3.Size = new System.Drawing.Size(131, 131);
            this._slot_3.TabIndex = 5;
            this._slot_3.UseVisualStyleBackColor = true;
            // 
            // _slot_stop
            // 
            this._slot_stop.BackgroundImage = global::QCFramework.Properties.Resources.stop;
            this._slot_stop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this._slot_stop.FlatAppearance.BorderSize = 0;
            this._slot_stop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._slot_stop.Location = new System.Drawing.Point(265, 3);
            this._slot_stop.MaximumSize = new System.Drawing.Size(131, 131);
            this._slot_stop.MinimumSize = new System.Drawing.Size(131, 131);
            this._slot_stop.Name = "_slot_stop";
            this._slot_stop.Size = new System.Drawing.Size(131, 131);
            this._slot_stop.TabIndex = 3;
            this._slot_stop.UseVisualStyleBackColor = true;
            // 
            // _slot_start
            // 
            this._slot_start.BackgroundImage = global::QCFramework.Properties.Resources.start;
            this._slot_start.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this._slot_start.FlatAppearance.BorderSize = 0;
            this._slot_start.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._slot_start.Location = new System.Drawing.Point(134, 3);
            this._slot_start.MaximumSize = new System.Drawing.Size(131, 131);
            this._slot_start.MinimumSize = new System.Drawing.Size(131, 131);
            this._slot_start.Name = "_slot_start";
            this._slot_start.Size = new System.Drawing.Size(131, 131);
            this._slot_start.TabIndex = 4;
            this._slot_start.UseVisualStyleBackColor = true;
            // 
            // _buttonBackgroundPanel
            // 
            this._buttonBackgroundPanel.AutoSize = true;
            this._buttonBackgroundPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._buttonBackgroundPanel.BackColor = System.Drawing.Color.Gainsboro;
            this._buttonBackgroundPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_buttonBackgroundPanel.BackgroundImage")));
            this._buttonBackgroundPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this._buttonBackgroundPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._buttonBackgroundPanel.Location = new System.Drawing.Point(0, 0);
            this._buttonBackgroundPanel.MinimumSize = new System.Drawing.Size(966, 93);
            this._buttonBackgroundPanel.Name = "_buttonBackgroundPanel";
            this._buttonBackgroundPanel.Size = new System.Drawing.Size(1280, 93);
            this._buttonBackgroundPanel.TabIndex = 0;
            // 
            // QCMainUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this._contentPanel);
            this.Controls.Add(this._statusPanel);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this._buttonBackgroundPanel);
            this.DoubleBuffered = true;
            this.MaximumSize = new System.Drawing.Size(1280, 800);
            this.MinimumSize = new System.Drawing.Size(1280, 800);
            this.Name = "QCMainUserControl";
            this.Size = new System.Drawing.Size(1280, 800);
            this._statusPanel.ResumeLayout(false);
            this._statusPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._temperatureImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._badge)).EndInit();
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Panel _buttonBackgroundPanel;
        private System.Windows.Forms.Panel panel2;
        public System.Windows.Forms.Button _backButton;
        public System.Windows.Forms.Panel _contentPanel;
        private System.Windows.Forms.Panel _statusPanel;
        public System.Windows.Forms.Label _statusLabel;
        public System.Windows.Forms.Label _instrumentNameLabel;
        public System.Windows.Forms.Label _instrumentTypeLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.PictureBox _badge;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox _temperatureImage;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.Label _temperatureLabel;
        private System.Windows.Forms.Button _slot_4;
        private System.Windows.Forms.Button _slot_5;
        private System.Windows.Forms.Button _slot_3;
        public System.Windows.Forms.Button _slot_start;
        private System.Windows.Forms.Button _slot_stop;
        private System.Windows.Forms.Button _slot0;
        public System.Windows.Forms.Button _homeButton;
    }
}
