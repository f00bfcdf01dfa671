using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;

namespace CalroVex.CommonComponents.SimpleStep
{
	partial class ClampManager
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button exitBtn;
        private System.Windows.Forms.Button newBtn;
        private System.Windows.Forms.Button deleteBtn;
        private System.Windows.Forms.FlowLayoutPanel buttonPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ClampListViewControl clampList;
        private FormHeaderWinForms formHeaderWinForms1;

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
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ClampManager ) );
            this.newBtn = new System.Windows.Forms.Button();
            this.deleteBtn = new System.Windows.Forms.Button();
            this.exitBtn = new System.Windows.Forms.Button();
            this.buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.clampList = new ClampListViewControl();
            this.formHeaderWinForms1 = new CalroVex.CommonComponents.GeneralUI.FormHeaderWinForms();
            this.buttonPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // newBtn
            // 
            resources.ApplyResources( this.newBtn, "newBtn" );
            this.newBtn.Name = "newBtn";
            this.newBtn.UseVisualStyleBackColor = true;
            this.newBtn.Click += new System.EventHandler( this.onNewClamp );
            // 
            // deleteBtn
            // 
            resources.ApplyResources( this.deleteBtn, "deleteBtn" );
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.UseVisualStyleBackColor = true;
            this.deleteBtn.Click += new System.EventHandler( this.onDelete );
            // 
            // exitBtn
            // 
            resources.ApplyResources( this.exitBtn, "exitBtn" );
            this.exitBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.exitBtn.Name = "exitBtn";
            this.exitBtn.UseVisualStyleBackColor = true;
            // 
            // buttonPanel
            // 
            resources.ApplyResources( this.buttonPanel, "buttonPanel" );
            this.buttonPanel.Controls.Add( this.exitBtn );
            this.buttonPanel.Controls.Add( this.newBtn );
            this.buttonPanel.Controls.Add( this.deleteBtn );
            this.buttonPanel.Name = "buttonPanel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources( this.tableLayoutPanel1, "tableLayoutPanel1" );
            this.tableLayoutPanel1.Controls.Add( this.buttonPanel, 0, 3 );
            this.tableLayoutPanel1.Controls.Add( this.clampList, 0, 2 );
            this.tableLayoutPanel1.Controls.Add( this.formHeaderWinForms1, 0, 0 );
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // clampList
            // 
            resources.ApplyResources( this.clampList, "clampList" );
            this.clampList.ListView = System.Windows.Forms.View.Tile;
            this.clampList.Name = "clampList";
            this.clampList.OnSelectedClampsChanged += new ClampListViewControl.ClampSet( this.clampList_OnSelectedClampsChanged );
            this.clampList.SelectedClampChanged += new System.EventHandler<SelectedClampEventArgs>( this.clampList_SelectedClampChanged );
            // 
            // formHeaderWinForms1
            // 
            resources.ApplyResources( this.formHeaderWinForms1, "formHeaderWinForms1" );
            this.formHeaderWinForms1.Image = ( (System.Drawing.Image)( resources.GetObject( "formHeaderWinForms1.Image" ) ) );
            this.formHeaderWinForms1.Label = "DMA Clamp Manager";
            this.formHeaderWinForms1.Name = "formHeaderWinForms1";
            // 
            // ClampManager
            // 
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.tableLayoutPanel1 );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ClampManager";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler( this.onLoad );
            this.buttonPanel.ResumeLayout( false );
            this.buttonPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout( false );
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        #endregion

    }
}
