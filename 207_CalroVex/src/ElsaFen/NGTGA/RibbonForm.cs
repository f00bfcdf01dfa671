using System.Windows.Forms;

namespace CalroVex.ElsaFen.NGTGA
{
	/// <summary>
	/// Hidden host form of the TGA instrument ribbon: TGAInstrument shows and hides it once so the
	/// ribbon is fully built, then hands ribbon1 to the main window.
	/// </summary>
	public class RibbonForm : Form
	{
		internal Divelements.SandRibbon.Ribbon ribbon1;

		public RibbonForm()
		{
			ribbon1 = new Divelements.SandRibbon.Ribbon();
			SuspendLayout();
			ribbon1.Dock = DockStyle.Top;
			Controls.Add(ribbon1);
			ShowInTaskbar = false;
			ResumeLayout(false);
		}
	}
}
