namespace Trios.Bqr.IntegrationTests
{
    partial class BqrGetMethodsTestUserControl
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
            this.lvMethods = new System.Windows.Forms.ListView();
            this.btnGetMethodList = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblMethodDetails = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvMethods
            // 
            this.lvMethods.Font = new System.Drawing.Font("Segoe UI", 20.1F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvMethods.FullRowSelect = true;
            this.lvMethods.GridLines = true;
            this.lvMethods.HideSelection = false;
            this.lvMethods.Location = new System.Drawing.Point(115, 207);
            this.lvMethods.Margin = new System.Windows.Forms.Padding(20);
            this.lvMethods.MinimumSize = new System.Drawing.Size(100, 50);
            this.lvMethods.MultiSelect = false;
            this.lvMethods.Name = "lvMethods";
            this.lvMethods.Size = new System.Drawing.Size(693, 800);
            this.lvMethods.TabIndex = 1;
            this.lvMethods.TileSize = new System.Drawing.Size(100, 30);
            this.lvMethods.UseCompatibleStateImageBehavior = false;
            this.lvMethods.ItemActivate += new System.EventHandler(this.ListViewMethods_ItemActivate);
            this.lvMethods.ItemMouseHover += new System.Windows.Forms.ListViewItemMouseHoverEventHandler(this.ListViewMethods_ItemMouseHover);
            // 
            // btnGetMethodList
            // 
            this.btnGetMethodList.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGetMethodList.Location = new System.Drawing.Point(217, 36);
            this.btnGetMethodList.Name = "btnGetMethodList";
            this.btnGetMethodList.Size = new System.Drawing.Size(450, 135);
            this.btnGetMethodList.TabIndex = 2;
            this.btnGetMethodList.Text = "Get All Methods";
            this.btnGetMethodList.UseVisualStyleBackColor = true;
            this.btnGetMethodList.Click += new System.EventHandler(this.btnGetMethodList_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblMethodDetails);
            this.groupBox1.Location = new System.Drawing.Point(862, 190);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(891, 816);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Method Details";
            // 
            // lblMethodDetails
            // 
            this.lblMethodDetails.AutoSize = true;
            this.lblMethodDetails.Location = new System.Drawing.Point(39, 64);
            this.lblMethodDetails.Name = "lblMethodDetails";
            this.lblMethodDetails.Size = new System.Drawing.Size(92, 32);
            this.lblMethodDetails.TabIndex = 0;
            this.lblMethodDetails.Text = "label1";
            // 
            // BqrGetMethodsTestUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnGetMethodList);
            this.Controls.Add(this.lvMethods);
            this.DoubleBuffered = true;
            this.Name = "BqrGetMethodsTestUserControl";
            this.Size = new System.Drawing.Size(1804, 1193);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.ListView lvMethods;
        private System.Windows.Forms.Button btnGetMethodList;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblMethodDetails;
    }
}
