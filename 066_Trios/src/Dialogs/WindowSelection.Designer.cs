namespace Trios.Dialogs
{
	partial class WindowSelection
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WindowSelection));
			this.activate = new System.Windows.Forms.Button();
			this.close = new System.Windows.Forms.Button();
			this.ok = new System.Windows.Forms.Button();
			this.panelHeader = new System.Windows.Forms.Panel();
			this.pictureHeader = new System.Windows.Forms.PictureBox();
			this.labelHeader = new System.Windows.Forms.Label();
			this.windows = new System.Windows.Forms.ListView();
			this.name = new System.Windows.Forms.ColumnHeader();
			this.path = new System.Windows.Forms.ColumnHeader();
			this.cancelButton = new System.Windows.Forms.Button();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.panelHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// activate
			// 
			resources.ApplyResources(this.activate, "activate");
			this.activate.BackColor = System.Drawing.SystemColors.Control;
			this.activate.Name = "activate";
			this.activate.UseVisualStyleBackColor = true;
			this.activate.Click += new System.EventHandler(this.activate_Click);
			// 
			// close
			// 
			resources.ApplyResources(this.close, "close");
			this.close.BackColor = System.Drawing.SystemColors.Control;
			this.close.Name = "close";
			this.close.UseVisualStyleBackColor = true;
			this.close.Click += new System.EventHandler(this.close_Click);
			// 
			// ok
			// 
			resources.ApplyResources(this.ok, "ok");
			this.ok.BackColor = System.Drawing.SystemColors.Control;
			this.ok.Name = "ok";
			this.ok.UseVisualStyleBackColor = true;
			this.ok.Click += new System.EventHandler(this.ok_Click);
			// 
			// panelHeader
			// 
			resources.ApplyResources(this.panelHeader, "panelHeader");
			this.panelHeader.BackColor = System.Drawing.SystemColors.Window;
			this.panelHeader.BackgroundImage = global::Trios.Properties.Resources.Header;
			this.panelHeader.Controls.Add(this.pictureHeader);
			this.panelHeader.Controls.Add(this.labelHeader);
			this.panelHeader.Name = "panelHeader";
			// 
			// pictureHeader
			// 
			this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
			this.pictureHeader.BackgroundImage = global::Trios.Properties.Resources.GraphPreferences;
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
			// windows
			// 
			resources.ApplyResources(this.windows, "windows");
			this.windows.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.name,
            this.path});
			this.windows.FullRowSelect = true;
			this.windows.Name = "windows";
			this.windows.UseCompatibleStateImageBehavior = false;
			this.windows.View = System.Windows.Forms.View.Details;
			// 
			// name
			// 
			resources.ApplyResources(this.name, "name");
			// 
			// path
			// 
			resources.ApplyResources(this.path, "path");
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.BackColor = System.Drawing.SystemColors.Control;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.windows, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this.panel1.Controls.Add(this.activate);
			this.panel1.Controls.Add(this.close);
			this.panel1.Name = "panel1";
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.ok);
			this.flowLayoutPanel1.Controls.Add(this.cancelButton);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// WindowSelection
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.panelHeader);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WindowSelection";
			this.ShowIcon = false;
			this.panelHeader.ResumeLayout(false);
			this.panelHeader.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button activate;
		private System.Windows.Forms.Button close;
		private System.Windows.Forms.Button ok;
		private System.Windows.Forms.Panel panelHeader;
		private System.Windows.Forms.PictureBox pictureHeader;
		private System.Windows.Forms.Label labelHeader;
		private System.Windows.Forms.ListView windows;
		private System.Windows.Forms.ColumnHeader name;
		private System.Windows.Forms.ColumnHeader path;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
	}
}
