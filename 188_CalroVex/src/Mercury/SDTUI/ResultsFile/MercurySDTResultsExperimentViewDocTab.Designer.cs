namespace CalroVex.Mercury.SDTUI.ResultsFile
{
   partial class MercurySDTResultsExperimentViewDocTab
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
         this.elementHost1 = new CalroVex.Utils.LifetimeProvidingElementHost();
         this.SuspendLayout();
         // 
         // elementHost1
         // 
         this.elementHost1.AutoSize = true;
         this.elementHost1.BackColor = System.Drawing.SystemColors.Window;
         this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.elementHost1.Location = new System.Drawing.Point(0, 0);
         this.elementHost1.Name = "elementHost1";
         this.elementHost1.TabIndex = 2;
         this.elementHost1.Text = "elementHost1";
         this.elementHost1.Child = null;
         // 
         // MercuryDSCResultsExperimentViewDocTab
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.AutoScroll = true;
         this.AutoSize = true;
         this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
         this.BackColor = System.Drawing.SystemColors.Window;
         this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.Controls.Add(this.elementHost1);
         this.Name = "MercuryDSCResultsExperimentViewDocTab";
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion

      private Utils.LifetimeProvidingElementHost elementHost1;

   }
}
