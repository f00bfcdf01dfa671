namespace AsphaltAdd
{
  using System;
  using System.ComponentModel;
  using System.Windows.Forms;
  using CalroVex.CommonComponents.InstrumentAR;
  using CalroVex.CommonComponents.InstrumentAR.Interfaces;
  using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
  using RequestCenter;
  using CalroVex.Utils;

  /// <summary>
  /// Represents the marquee panel found across the screen for iTest
  /// </summary>
  public partial class MarqueePanel
  {
    #region Constructor & Destructor
    /// <summary>
    /// Dispose the Components
    /// </summary>
    /// <param name="disposing">Boolean indicating whether dispose is being called. TRUE if disposing, FALSE otherwise.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      this.DisposeMain();
      base.Dispose(disposing);
    }
    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarqueePanel));
      this.imageList = new System.Windows.Forms.ImageList(this.components);
      this.messageLabel = new System.Windows.Forms.Label();
      this.statusIcon = new System.Windows.Forms.PictureBox();
      this.stateLabel = new System.Windows.Forms.Label();
      this.statusPanel = new System.Windows.Forms.Panel();
      ((System.ComponentModel.ISupportInitialize)(this.statusIcon)).BeginInit();
      this.statusPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // imageList
      // 
      this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList.Images.SetKeyName(0, "idle.png");
      this.imageList.Images.SetKeyName(1, "idle.png");
      this.imageList.Images.SetKeyName(2, "loading.png");
      this.imageList.Images.SetKeyName(3, "running.png");
      // 
      // messageLabel
      // 
      this.messageLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.messageLabel.AutoSize = true;
      this.messageLabel.BackColor = System.Drawing.Color.Transparent;
      this.messageLabel.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.messageLabel.Location = new System.Drawing.Point(3, 4);
      this.messageLabel.Margin = new System.Windows.Forms.Padding(3);
      this.messageLabel.Name = "messageLabel";
      this.messageLabel.Size = new System.Drawing.Size(572, 32);
      this.messageLabel.TabIndex = 2;
      this.messageLabel.Text = "Loading...";
      this.messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // statusIcon
      // 
      this.statusIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.statusIcon.BackColor = System.Drawing.Color.Transparent;
      this.statusIcon.Image = global::CalroVex.Rheology.AR.FastTrackResources.Properties.Resources.idle;
      this.statusIcon.Location = new System.Drawing.Point(11, 3);
      this.statusIcon.Name = "statusIcon";
      this.statusIcon.Size = new System.Drawing.Size(31, 32);
      this.statusIcon.TabIndex = 3;
      this.statusIcon.TabStop = false;
      // 
      // stateLabel
      // 
      this.stateLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
      this.stateLabel.AutoSize = true;
      this.stateLabel.BackColor = System.Drawing.Color.Transparent;
      this.stateLabel.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Bold);
      this.stateLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(251)))), ((int)(((byte)(0)))));
      this.stateLabel.Location = new System.Drawing.Point(49, 4);
      this.stateLabel.Margin = new System.Windows.Forms.Padding(0);
      this.stateLabel.Name = "stateLabel";
      this.stateLabel.Size = new System.Drawing.Size(170, 32);
      this.stateLabel.TabIndex = 4;
      this.stateLabel.Text = "ConnStatus";
      this.stateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // statusPanel
      // 
      this.statusPanel.Anchor = System.Windows.Forms.AnchorStyles.Right;
      this.statusPanel.BackgroundImage = global::CalroVex.Rheology.AR.FastTrackResources.Properties.Resources.MarqueeBackgroundRight;
      this.statusPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.statusPanel.Controls.Add(this.stateLabel);
      this.statusPanel.Controls.Add(this.statusIcon);
      this.statusPanel.Location = new System.Drawing.Point(799, 0);
      this.statusPanel.Margin = new System.Windows.Forms.Padding(0);
      this.statusPanel.Name = "statusPanel";
      this.statusPanel.Size = new System.Drawing.Size(222, 40);
      this.statusPanel.TabIndex = 5;
      // 
      // MarqueePanel
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.Transparent;
      this.BackgroundImage = global::CalroVex.Rheology.AR.FastTrackResources.Properties.Resources.MarqueeBackgroundLeft;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.Controls.Add(this.statusPanel);
      this.Controls.Add(this.messageLabel);
      this.DoubleBuffered = true;
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "MarqueePanel";
      this.Size = new System.Drawing.Size(1024, 40);
      ((System.ComponentModel.ISupportInitialize)(this.statusIcon)).EndInit();
      this.statusPanel.ResumeLayout(false);
      this.statusPanel.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ImageList imageList;
    private System.Windows.Forms.Label messageLabel;
    private System.Windows.Forms.PictureBox statusIcon;
    private System.Windows.Forms.Label stateLabel;
    private System.Windows.Forms.Panel statusPanel;
  }
}
