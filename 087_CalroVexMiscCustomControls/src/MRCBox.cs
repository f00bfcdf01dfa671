/*
 * Supplies a panel of three picture boxes acting as minimize, restore and close buttons; minimize
 * and restore change the WindowState of the form hosting the panel, while close ends the whole
 * application rather than just that form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.Misc.CustomControls
{
    /// <summary>Adds panel for form to show Minimize Restore Close buttons.</summary>
    public class MRCBox : Panel
    {
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.ComponentModel.IContainer components = null;

        public MRCBox()
        {
            InitializeComponent();
        }
        
        private void CloseClick(object sender, EventArgs e)
        {
            // Application.Exit closes every open form of the application, not only the host.
            Application.Exit();
        }

        private void RestoreClick(object sender, EventArgs e)
        {
            // Acts on the form hosting this panel.
            this.FindForm().WindowState = FormWindowState.Normal;
        }

        private void MinimizeClick(object sender, EventArgs e)
        {
            // FindForm is resolved on each click, so the panel acts on whichever form contains it
            // at that moment.
            this.FindForm().WindowState = FormWindowState.Minimized;
        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MRCBox));
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::CalroVex.Misc.CustomControls.Properties.Resources.Close;
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            this.pictureBox3.Click += new System.EventHandler(this.CloseClick);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::CalroVex.Misc.CustomControls.Properties.Resources.Restore;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new System.EventHandler(this.RestoreClick);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::CalroVex.Misc.CustomControls.Properties.Resources.Min;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.MinimizeClick);
            // 
            // MRCBox
            // 
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
