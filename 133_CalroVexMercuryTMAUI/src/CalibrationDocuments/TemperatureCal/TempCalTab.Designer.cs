using System.ComponentModel;
using System.Drawing;
using CalroVex.InstrumentGeneralUI;
using CalroVex.Utils;

namespace CalroVex.Mercury.TmaUI.CalibrationDocuments.TemperatureCal
{
	/// <summary>
	/// Summary description for TempCalTab.
	/// </summary>
	public partial class TempCalTab
	{
		public new void SpecialDispose(bool disposing)
		{
			if (this.elementHost1 == null)
				return;
			if (this.elementHost1.Child != null)
				((TempCalView)this.elementHost1.Child).Dispose();
			this.elementHost1.Child = null;

			elementHost1.Dispose();
			elementHost1.Parent = null;
			elementHost1 = null;
		}
        
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				SpecialDispose(disposing);
			}
			
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TempCalTab));
			this.triosHeaderControl1 = new TriosHeaderControl();
			this.elementHost1 = new LifetimeProvidingElementHost();
			this.SuspendLayout();
			// 
			// triosHeaderControl1
			// 
			resources.ApplyResources(this.triosHeaderControl1, "triosHeaderControl1");
			this.triosHeaderControl1.HeaderImage = ((System.Drawing.Image)(resources.GetObject("triosHeaderControl1.HeaderImage")));
			this.triosHeaderControl1.Name = "triosHeaderControl1";
			// 
			// elementHost1
			// 
			resources.ApplyResources(this.elementHost1, "elementHost1");
			this.elementHost1.BackColor = System.Drawing.SystemColors.Window;
			this.elementHost1.Name = "elementHost1";
			this.elementHost1.Child = null;
			// 
			// TempCalTab
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.elementHost1);
			this.Controls.Add(this.triosHeaderControl1);
			this.Name = "TempCalTab";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private InstrumentGeneralUI.TriosHeaderControl triosHeaderControl1;

        
	}
}
