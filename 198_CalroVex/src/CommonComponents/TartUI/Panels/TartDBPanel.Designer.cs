using System.Windows.Forms;
using System.Drawing;

using CalroVex.Common.LightListView;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

using CalroVex.CommonComponents.InstrumentAresG2;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    partial class TartDBPanel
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

        ///<summary>
        /// Initializes all components in the designer.
        ///</summary>
        private void InitializeComponent()
        {   
            System.ComponentModel.ComponentResourceManager res
                 = new System.ComponentModel.ComponentResourceManager(typeof(TartDBPanel));
            this.slv = new CalroVex.Common.LightListView.SearchableTreeLightListForm();
            this.SuspendLayout();
            // 
            // slv
            // 
            this.slv.BackColor = System.Drawing.SystemColors.Window;
            res.ApplyResources(this.slv, "slv");
            this.slv.Name = "slv";
            // 
            // TartDBPanel
            // 

            res.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.slv);
            this.Name = TartDBPanel.KeyStr;
            this.ResumeLayout(false);
        }
    }
}
