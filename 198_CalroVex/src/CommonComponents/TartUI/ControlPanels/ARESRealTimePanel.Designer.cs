namespace CalroVex.CommonComponents.TartUI.ControlPanels
{
    partial class ARESRealTimePanel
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ARESRealTimePanel));
            this.toolStripRunning = new CalroVex.Utils.ToolStripNoDrag();
            this.toolStripButtonOverride = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonGoToNextStep = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonGoToActiveDocument = new System.Windows.Forms.ToolStripButton();
            this.imageListLarge = new System.Windows.Forms.ImageList(this.components);
            this.imageListSmall = new System.Windows.Forms.ImageList(this.components);
            this.toolStripPoint = new CalroVex.Utils.ToolStripNoDrag();
            this.toolStripButtonAcceptPoint = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAbandonPoint = new System.Windows.Forms.ToolStripButton();
            this.toolStripRunning.SuspendLayout();
            this.toolStripPoint.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripRunning
            // 
            resources.ApplyResources(this.toolStripRunning, "toolStripRunning");
            this.toolStripRunning.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonOverride,
            this.toolStripButtonStop,
            this.toolStripButtonGoToNextStep,
            this.toolStripButtonGoToActiveDocument});
            this.toolStripRunning.Name = "toolStripRunning";
            // 
            // toolStripButtonOverride
            // 
            resources.ApplyResources(this.toolStripButtonOverride, "toolStripButtonOverride");
            this.toolStripButtonOverride.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonOverride.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.override_16;
            this.toolStripButtonOverride.Name = "toolStripButtonOverride";
            this.toolStripButtonOverride.Tag = "Override";
            // 
            // toolStripButtonStop
            // 
            resources.ApplyResources(this.toolStripButtonStop, "toolStripButtonStop");
            this.toolStripButtonStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonStop.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.stop_red16;
            this.toolStripButtonStop.Name = "toolStripButtonStop";
            this.toolStripButtonStop.Tag = "ControlStop";
            // 
            // toolStripButtonGoToNextStep
            // 
            this.toolStripButtonGoToNextStep.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonGoToNextStep.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.media_end1;
            resources.ApplyResources(this.toolStripButtonGoToNextStep, "toolStripButtonGoToNextStep");
            this.toolStripButtonGoToNextStep.Name = "toolStripButtonGoToNextStep";
            this.toolStripButtonGoToNextStep.Tag = "GotoNext";
            // 
            // toolStripButtonGoToActiveDocument
            // 
            this.toolStripButtonGoToActiveDocument.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonGoToActiveDocument.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.GoToActive16;
            resources.ApplyResources(this.toolStripButtonGoToActiveDocument, "toolStripButtonGoToActiveDocument");
            this.toolStripButtonGoToActiveDocument.Name = "toolStripButtonGoToActiveDocument";
            this.toolStripButtonGoToActiveDocument.Tag = "GotoActiveDocument";
            // 
            // imageListLarge
            // 
            this.imageListLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLarge.ImageStream")));
            this.imageListLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLarge.Images.SetKeyName(0, "gap_control_large.png");
            this.imageListLarge.Images.SetKeyName(1, "environmental_large.png");
            this.imageListLarge.Images.SetKeyName(2, "gears_large.png");
            this.imageListLarge.Images.SetKeyName(3, "weight_N_large32.png");
            // 
            // imageListSmall
            // 
            this.imageListSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSmall.ImageStream")));
            this.imageListSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSmall.Images.SetKeyName(0, "gap_control_small.png");
            this.imageListSmall.Images.SetKeyName(1, "environmental_small.png");
            this.imageListSmall.Images.SetKeyName(2, "gears.png");
            this.imageListSmall.Images.SetKeyName(3, "weight_N_16.png");
            // 
            // toolStripPoint
            // 
            resources.ApplyResources(this.toolStripPoint, "toolStripPoint");
            this.toolStripPoint.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAcceptPoint,
            this.toolStripButtonAbandonPoint});
            this.toolStripPoint.Name = "toolStripPoint";
            // 
            // toolStripButtonAcceptPoint
            // 
            this.toolStripButtonAcceptPoint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAcceptPoint.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.bullet_ball_yellow_ok;
            resources.ApplyResources(this.toolStripButtonAcceptPoint, "toolStripButtonAcceptPoint");
            this.toolStripButtonAcceptPoint.Name = "toolStripButtonAcceptPoint";
            this.toolStripButtonAcceptPoint.Tag = "PointAccept";
            // 
            // toolStripButtonAbandonPoint
            // 
            this.toolStripButtonAbandonPoint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAbandonPoint.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.bullet_ball_yellow_error;
            resources.ApplyResources(this.toolStripButtonAbandonPoint, "toolStripButtonAbandonPoint");
            this.toolStripButtonAbandonPoint.Name = "toolStripButtonAbandonPoint";
            this.toolStripButtonAbandonPoint.Tag = "PointAbandon";
            // 
            // ARESRealTimePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.toolStripPoint);
            this.Controls.Add(this.toolStripRunning);
            this.DockSize = new System.Drawing.Size(224, 200);
            this.Name = "ARESRealTimePanel";
            this.toolStripRunning.ResumeLayout(false);
            this.toolStripRunning.PerformLayout();
            this.toolStripPoint.ResumeLayout(false);
            this.toolStripPoint.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ImageList imageListLarge;
        private System.Windows.Forms.ImageList imageListSmall;
        private Utils.ToolStripNoDrag toolStripRunning;
        private System.Windows.Forms.ToolStripButton toolStripButtonOverride;
        private System.Windows.Forms.ToolStripButton toolStripButtonGoToNextStep;
        private System.Windows.Forms.ToolStripButton toolStripButtonStop;
        private Utils.ToolStripNoDrag toolStripPoint;
        private System.Windows.Forms.ToolStripButton toolStripButtonAcceptPoint;
        private System.Windows.Forms.ToolStripButton toolStripButtonAbandonPoint;
        private System.Windows.Forms.ToolStripButton toolStripButtonGoToActiveDocument;

    }

}
