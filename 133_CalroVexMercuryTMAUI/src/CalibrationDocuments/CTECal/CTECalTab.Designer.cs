using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using CalroVex.Utils;
namespace CalroVex.Mercury.TmaUI.CalibrationDocuments.CTECal
{
	#region Experimental TGA Results
	/// <summary>
	/// Summary description for CteCalTab.
	/// </summary>
	public partial class CteCalTab
	{
		#region Disposnig Stuff
		public new void SpecialDispose(bool disposing)
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion Disposnig Stuff
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CteCalTab));
            this.triosHeaderControl1 = new CalroVex.InstrumentGeneralUI.TriosHeaderControl();
            this.elementHost1 = new LifetimeProvidingElementHost();

            this.SuspendLayout();
            // 
            // triosHeaderControl1
            // 
            this.triosHeaderControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("triosHeaderControl1.BackgroundImage")));
            this.triosHeaderControl1.BackgroundImageLayout = ImageLayout.Stretch;
            this.triosHeaderControl1.Dock = DockStyle.Top;
            this.triosHeaderControl1.HeaderImage = ((System.Drawing.Image)(resources.GetObject("triosHeaderControl1.HeaderImage")));
            this.triosHeaderControl1.HeaderText = "CTE Calibration";
            this.triosHeaderControl1.Location = new System.Drawing.Point(0, 0);
            this.triosHeaderControl1.Margin = new Padding(0);
            this.triosHeaderControl1.Name = "triosHeaderControl1";
            this.triosHeaderControl1.Size = new System.Drawing.Size(570, 63);
            this.triosHeaderControl1.TabIndex = 4;
            // 
            // elementHost1
            // 
            this.elementHost1.AutoSize = true;
            this.elementHost1.BackColor = System.Drawing.SystemColors.Window;
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 63);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(570, 354);
            this.elementHost1.TabIndex = 5;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
             // 
             // CteCalTab
             // 
             this.AutoScaleDimensions = new SizeF(6F, 13F);
             this.AutoScaleMode = AutoScaleMode.Font;
             this.Controls.Add(this.elementHost1);
             this.Controls.Add(this.triosHeaderControl1);
             this.Name = "CteCalTab";
             this.Size = new Size(570, 417);
             this.ResumeLayout(false);
             this.PerformLayout();
        }
    }	
	#endregion //Experimental TGA Results
}
