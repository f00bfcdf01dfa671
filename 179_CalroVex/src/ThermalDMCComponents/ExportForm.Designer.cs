namespace CalroVex.ThermalDMCComponents
{
    partial class ExportForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.label1 = new System.Windows.Forms.Label();
            this.lstLocations = new System.Windows.Forms.ListView();
            this.FilePath = new System.Windows.Forms.ColumnHeader();
            this.NameSpace = new System.Windows.Forms.ColumnHeader();
            this.ckCreateInterfaceDll = new System.Windows.Forms.CheckBox();
            this.tbDllExportPath = new System.Windows.Forms.TextBox();
            this.btBrowseFile = new System.Windows.Forms.Button();
            this.btExport = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.btPreviewInterface = new System.Windows.Forms.Button();
            this.btPreviewProxyClass = new System.Windows.Forms.Button();
            this.btPreviewDataTypes = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(193, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Export Interface to Following Locations:";
            // 
            // lstLocations
            // 
            this.lstLocations.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lstLocations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lstLocations.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.FilePath,
            this.NameSpace});
            this.lstLocations.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstLocations.FullRowSelect = true;
            this.lstLocations.GridLines = true;
            this.lstLocations.HoverSelection = true;
            this.lstLocations.Location = new System.Drawing.Point(15, 30);
            this.lstLocations.MultiSelect = false;
            this.lstLocations.Name = "lstLocations";
            this.lstLocations.Size = new System.Drawing.Size(582, 196);
            this.lstLocations.TabIndex = 1;
            this.lstLocations.UseCompatibleStateImageBehavior = false;
            this.lstLocations.View = System.Windows.Forms.View.Details;
            this.lstLocations.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lstLocations_MouseUp);
            // 
            // FilePath
            // 
            this.FilePath.Text = "Output File Path";
            this.FilePath.Width = 366;
            // 
            // NameSpace
            // 
            this.NameSpace.Text = "Name Space";
            this.NameSpace.Width = 211;
            // 
            // ckCreateInterfaceDll
            // 
            this.ckCreateInterfaceDll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ckCreateInterfaceDll.AutoSize = true;
            this.ckCreateInterfaceDll.Location = new System.Drawing.Point(15, 248);
            this.ckCreateInterfaceDll.Name = "ckCreateInterfaceDll";
            this.ckCreateInterfaceDll.Size = new System.Drawing.Size(140, 17);
            this.ckCreateInterfaceDll.TabIndex = 2;
            this.ckCreateInterfaceDll.Text = "Create an Interface DLL";
            this.ckCreateInterfaceDll.UseVisualStyleBackColor = true;
            this.ckCreateInterfaceDll.Click += new System.EventHandler(this.OnCheckExportInterfaceDll);
            // 
            // tbDllExportPath
            // 
            this.tbDllExportPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDllExportPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbDllExportPath.Location = new System.Drawing.Point(164, 246);
            this.tbDllExportPath.Name = "tbDllExportPath";
            this.tbDllExportPath.ReadOnly = true;
            this.tbDllExportPath.Size = new System.Drawing.Size(407, 20);
            this.tbDllExportPath.TabIndex = 3;
            // 
            // btBrowseFile
            // 
            this.btBrowseFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btBrowseFile.Enabled = false;
            this.btBrowseFile.Location = new System.Drawing.Point(574, 244);
            this.btBrowseFile.Name = "btBrowseFile";
            this.btBrowseFile.Size = new System.Drawing.Size(23, 23);
            this.btBrowseFile.TabIndex = 4;
            this.btBrowseFile.Text = "...";
            this.btBrowseFile.UseVisualStyleBackColor = true;
            // 
            // btExport
            // 
            this.btExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btExport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btExport.Location = new System.Drawing.Point(442, 284);
            this.btExport.Name = "btExport";
            this.btExport.Size = new System.Drawing.Size(74, 26);
            this.btExport.TabIndex = 7;
            this.btExport.Text = "Export";
            this.btExport.UseVisualStyleBackColor = true;
            this.btExport.Click += new System.EventHandler(this.btExport_Click);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btCancel.Location = new System.Drawing.Point(523, 284);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(74, 26);
            this.btCancel.TabIndex = 8;
            this.btCancel.Text = "Close";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btPreviewInterface
            // 
            this.btPreviewInterface.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btPreviewInterface.Location = new System.Drawing.Point(15, 284);
            this.btPreviewInterface.Name = "btPreviewInterface";
            this.btPreviewInterface.Size = new System.Drawing.Size(114, 26);
            this.btPreviewInterface.TabIndex = 5;
            this.btPreviewInterface.Text = "Preview Interface";
            this.btPreviewInterface.UseVisualStyleBackColor = true;
            this.btPreviewInterface.Click += new System.EventHandler(this.OnPreviewInterfaceFile);
            // 
            // btPreviewProxyClass
            // 
            this.btPreviewProxyClass.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btPreviewProxyClass.Location = new System.Drawing.Point(135, 284);
            this.btPreviewProxyClass.Name = "btPreviewProxyClass";
            this.btPreviewProxyClass.Size = new System.Drawing.Size(114, 26);
            this.btPreviewProxyClass.TabIndex = 6;
            this.btPreviewProxyClass.Text = "Preview Proxy Class";
            this.btPreviewProxyClass.UseVisualStyleBackColor = true;
            this.btPreviewProxyClass.Click += new System.EventHandler(this.OnPreviewProxyClassFile);
            // 
            // btPreviewDataTypes
            // 
            this.btPreviewDataTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btPreviewDataTypes.Location = new System.Drawing.Point(255, 284);
            this.btPreviewDataTypes.Name = "btPreviewDataTypes";
            this.btPreviewDataTypes.Size = new System.Drawing.Size(114, 26);
            this.btPreviewDataTypes.TabIndex = 6;
            this.btPreviewDataTypes.Text = "Preview Data Types";
            this.btPreviewDataTypes.UseVisualStyleBackColor = true;
            this.btPreviewDataTypes.Click += new System.EventHandler(this.OnPreviewDataTypes);
            // 
            // ExportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(613, 324);
            this.Controls.Add(this.btPreviewDataTypes);
            this.Controls.Add(this.btPreviewProxyClass);
            this.Controls.Add(this.btPreviewInterface);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btExport);
            this.Controls.Add(this.btBrowseFile);
            this.Controls.Add(this.tbDllExportPath);
            this.Controls.Add(this.ckCreateInterfaceDll);
            this.Controls.Add(this.lstLocations);
            this.Controls.Add(this.label1);
            this.Name = "ExportForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export Interface";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView lstLocations;
        private System.Windows.Forms.ColumnHeader FilePath;
        private System.Windows.Forms.ColumnHeader NameSpace;
        private System.Windows.Forms.CheckBox ckCreateInterfaceDll;
        private System.Windows.Forms.TextBox tbDllExportPath;
        private System.Windows.Forms.Button btBrowseFile;
        private System.Windows.Forms.Button btExport;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btPreviewInterface;
        private System.Windows.Forms.Button btPreviewProxyClass;
        private System.Windows.Forms.Button btPreviewDataTypes;
    }
}
