namespace CalroVex.Asphalt
{
	partial class CalibrateReportPanel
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
			DisposeMain();
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.cancelButton = new System.Windows.Forms.Button();
			this.calibrateButton = new System.Windows.Forms.Button();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.errorProvider2 = new System.Windows.Forms.ErrorProvider(this.components);
			this.checkButton = new System.Windows.Forms.Button();
			this.tableLayoutPanel1 = new AsphaltAdd.TableLayoutPanelNoFlicker();
			this.currentValuesControlpanel = new System.Windows.Forms.Panel();
			this.groupBoxCurrentValues = new System.Windows.Forms.GroupBox();
			this.currentValuesClearButton = new AsphaltAdd.CustomButton();
			this.currentValuesAcceptButton = new AsphaltAdd.CustomButton();
			this.currentValuesChangeButton = new AsphaltAdd.CustomButton();
			this.unitsLabel = new System.Windows.Forms.Label();
			this.editBox2 = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.editBox1 = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.verifyButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider2)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.currentValuesControlpanel.SuspendLayout();
			this.groupBoxCurrentValues.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(12, 147);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(71, 26);
			this.label1.TabIndex = 3;
			this.label1.Text = "Line 1";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.Location = new System.Drawing.Point(12, 196);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(71, 26);
			this.label2.TabIndex = 4;
			this.label2.Text = "Line 2";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.Location = new System.Drawing.Point(12, 245);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(71, 26);
			this.label3.TabIndex = 5;
			this.label3.Text = "Line 3";
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.pictureBox1.Location = new System.Drawing.Point(645, 190);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(160, 150);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBox1.TabIndex = 6;
			this.pictureBox1.TabStop = false;
			// 
			// cancelButton
			// 
			this.cancelButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.cancelButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.cancelButton.FlatAppearance.BorderSize = 0;
			this.cancelButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.cancelButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cancelButton.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold);
			this.cancelButton.ForeColor = System.Drawing.Color.White;
			this.cancelButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
			this.cancelButton.Location = new System.Drawing.Point(237, 327);
			this.cancelButton.Margin = new System.Windows.Forms.Padding(10, 5, 10, 35);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(202, 52);
			this.cancelButton.TabIndex = 7;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			this.cancelButton.MouseEnter += new System.EventHandler(this.OnMouseEnter);
			this.cancelButton.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			// 
			// calibrateButton
			// 
			this.calibrateButton.BackColor = System.Drawing.Color.Transparent;
			this.calibrateButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.calibrateButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.calibrateButton.FlatAppearance.BorderSize = 0;
			this.calibrateButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.calibrateButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.calibrateButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.calibrateButton.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold);
			this.calibrateButton.ForeColor = System.Drawing.Color.White;
			this.calibrateButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
			this.calibrateButton.Location = new System.Drawing.Point(17, 327);
			this.calibrateButton.Margin = new System.Windows.Forms.Padding(10, 5, 10, 35);
			this.calibrateButton.Name = "calibrateButton";
			this.calibrateButton.Size = new System.Drawing.Size(202, 52);
			this.calibrateButton.TabIndex = 8;
			this.calibrateButton.Text = "Calibrate";
			this.calibrateButton.UseVisualStyleBackColor = false;
			this.calibrateButton.Click += new System.EventHandler(this.calibrateButton_Click);
			this.calibrateButton.MouseEnter += new System.EventHandler(this.OnMouseEnter);
			this.calibrateButton.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// errorProvider2
			// 
			this.errorProvider2.ContainerControl = this;
			// 
			// checkButton
			// 
			this.checkButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.checkButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.checkButton.FlatAppearance.BorderSize = 0;
			this.checkButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.checkButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.checkButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkButton.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold);
			this.checkButton.ForeColor = System.Drawing.Color.White;
			this.checkButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
			this.checkButton.Location = new System.Drawing.Point(126, 387);
			this.checkButton.Margin = new System.Windows.Forms.Padding(10, 5, 10, 35);
			this.checkButton.Name = "checkButton";
			this.checkButton.Size = new System.Drawing.Size(202, 52);
			this.checkButton.TabIndex = 11;
			this.checkButton.Text = "Check";
			this.checkButton.UseVisualStyleBackColor = true;
			this.checkButton.Visible = false;
			this.checkButton.Click += new System.EventHandler(this.checkButton_Click);
			this.checkButton.MouseEnter += new System.EventHandler(this.OnMouseEnter);
			this.checkButton.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Controls.Add(this.currentValuesControlpanel, 0, 0);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 27);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 92.23301F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.76699F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(647, 90);
			this.tableLayoutPanel1.TabIndex = 10;
			// 
			// currentValuesControlpanel
			// 
			this.currentValuesControlpanel.BackColor = System.Drawing.Color.Transparent;
			this.currentValuesControlpanel.Controls.Add(this.groupBoxCurrentValues);
			this.currentValuesControlpanel.Location = new System.Drawing.Point(3, 3);
			this.currentValuesControlpanel.Name = "currentValuesControlpanel";
			this.currentValuesControlpanel.Size = new System.Drawing.Size(641, 77);
			this.currentValuesControlpanel.TabIndex = 11;
			// 
			// groupBoxCurrentValues
			// 
			this.groupBoxCurrentValues.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxCurrentValues.Controls.Add(this.currentValuesClearButton);
			this.groupBoxCurrentValues.Controls.Add(this.currentValuesAcceptButton);
			this.groupBoxCurrentValues.Controls.Add(this.currentValuesChangeButton);
			this.groupBoxCurrentValues.Controls.Add(this.unitsLabel);
			this.groupBoxCurrentValues.Controls.Add(this.editBox2);
			this.groupBoxCurrentValues.Controls.Add(this.label8);
			this.groupBoxCurrentValues.Controls.Add(this.editBox1);
			this.groupBoxCurrentValues.Controls.Add(this.label7);
			this.groupBoxCurrentValues.Location = new System.Drawing.Point(3, 3);
			this.groupBoxCurrentValues.Name = "groupBoxCurrentValues";
			this.groupBoxCurrentValues.Size = new System.Drawing.Size(635, 66);
			this.groupBoxCurrentValues.TabIndex = 11;
			this.groupBoxCurrentValues.TabStop = false;
			this.groupBoxCurrentValues.Text = "Current values";
			// 
			// currentValuesClearButton
			// 
			this.currentValuesClearButton.BackColor = System.Drawing.Color.Black;
			this.currentValuesClearButton.ForeColor = System.Drawing.Color.White;
			this.currentValuesClearButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.currentValuesClearButton.Location = new System.Drawing.Point(403, 19);
			this.currentValuesClearButton.Name = "currentValuesClearButton";
			this.currentValuesClearButton.Size = new System.Drawing.Size(100, 38);
			this.currentValuesClearButton.TabIndex = 47;
			this.currentValuesClearButton.Text = "Default";
			this.currentValuesClearButton.UseVisualStyleBackColor = false;
			this.currentValuesClearButton.Click += new System.EventHandler(this.currValuesButton_Click);
			// 
			// currentValuesAcceptButton
			// 
			this.currentValuesAcceptButton.BackColor = System.Drawing.Color.Black;
			this.currentValuesAcceptButton.ForeColor = System.Drawing.Color.White;
			this.currentValuesAcceptButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.currentValuesAcceptButton.Location = new System.Drawing.Point(412, 30);
			this.currentValuesAcceptButton.Name = "currentValuesAcceptButton";
			this.currentValuesAcceptButton.Size = new System.Drawing.Size(100, 38);
			this.currentValuesAcceptButton.TabIndex = 46;
			this.currentValuesAcceptButton.Text = "Accept";
			this.currentValuesAcceptButton.UseVisualStyleBackColor = false;
			this.currentValuesAcceptButton.Click += new System.EventHandler(this.currValuesButton_Click);
			// 
			// currentValuesChangeButton
			// 
			this.currentValuesChangeButton.BackColor = System.Drawing.Color.Black;
			this.currentValuesChangeButton.ForeColor = System.Drawing.Color.White;
			this.currentValuesChangeButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.currentValuesChangeButton.Location = new System.Drawing.Point(518, 19);
			this.currentValuesChangeButton.Name = "currentValuesChangeButton";
			this.currentValuesChangeButton.Size = new System.Drawing.Size(100, 38);
			this.currentValuesChangeButton.TabIndex = 45;
			this.currentValuesChangeButton.Text = "Change";
			this.currentValuesChangeButton.UseVisualStyleBackColor = false;
			this.currentValuesChangeButton.Click += new System.EventHandler(this.currValuesButton_Click);
			// 
			// unitsLabel
			// 
			this.unitsLabel.AutoSize = true;
			this.unitsLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.unitsLabel.Location = new System.Drawing.Point(341, 29);
			this.unitsLabel.Name = "unitsLabel";
			this.unitsLabel.Size = new System.Drawing.Size(53, 13);
			this.unitsLabel.TabIndex = 4;
			this.unitsLabel.Text = "<<units>>";
			// 
			// editBox2
			// 
			this.editBox2.Enabled = false;
			this.editBox2.Location = new System.Drawing.Point(240, 26);
			this.editBox2.Name = "editBox2";
			this.editBox2.Size = new System.Drawing.Size(96, 20);
			this.editBox2.TabIndex = 3;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label8.Location = new System.Drawing.Point(175, 30);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(35, 13);
			this.label8.TabIndex = 2;
			this.label8.Text = "Offset";
			// 
			// editBox1
			// 
			this.editBox1.Enabled = false;
			this.editBox1.Location = new System.Drawing.Point(65, 26);
			this.editBox1.Name = "editBox1";
			this.editBox1.Size = new System.Drawing.Size(96, 20);
			this.editBox1.TabIndex = 1;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label7.Location = new System.Drawing.Point(6, 30);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(32, 13);
			this.label7.TabIndex = 0;
			this.label7.Text = "Span";
			// 
			// verifyButton
			// 
			this.verifyButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.verifyButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.verifyButton.FlatAppearance.BorderSize = 0;
			this.verifyButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.verifyButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.verifyButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.verifyButton.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold);
			this.verifyButton.ForeColor = System.Drawing.Color.White;
			this.verifyButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
			this.verifyButton.Location = new System.Drawing.Point(348, 387);
			this.verifyButton.Margin = new System.Windows.Forms.Padding(10, 5, 10, 35);
			this.verifyButton.Name = "verifyButton";
			this.verifyButton.Size = new System.Drawing.Size(202, 52);
			this.verifyButton.TabIndex = 12;
			this.verifyButton.Text = "Verify";
			this.verifyButton.UseVisualStyleBackColor = true;
			this.verifyButton.Visible = false;
			this.verifyButton.Click += new System.EventHandler(this.verifyButton_Click);
			// 
			// CalibrateReportPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.verifyButton);
			this.Controls.Add(this.checkButton);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.calibrateButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Name = "CalibrateReportPanel";
			this.Size = new System.Drawing.Size(950, 585);
			this.Load += new System.EventHandler(this.CalibrateReportPanel_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider2)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.currentValuesControlpanel.ResumeLayout(false);
			this.groupBoxCurrentValues.ResumeLayout(false);
			this.groupBoxCurrentValues.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.PictureBox pictureBox1;
		protected System.Windows.Forms.Button cancelButton;
		protected System.Windows.Forms.Button calibrateButton;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.Windows.Forms.ErrorProvider errorProvider2;
		private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel1;
		private System.Windows.Forms.Button checkButton;
		private System.Windows.Forms.Panel currentValuesControlpanel;
		private System.Windows.Forms.GroupBox groupBoxCurrentValues;
		private AsphaltAdd.CustomButton currentValuesClearButton;
		private AsphaltAdd.CustomButton currentValuesAcceptButton;
		private AsphaltAdd.CustomButton currentValuesChangeButton;
		private System.Windows.Forms.Label unitsLabel;
		private System.Windows.Forms.TextBox editBox2;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox editBox1;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Button verifyButton;
	}
}
