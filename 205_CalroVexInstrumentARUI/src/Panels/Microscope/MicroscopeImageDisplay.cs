/*
 * User control that only stores a Bitmap in Image; nothing here draws it.
 */
using System.Windows.Forms;

namespace CalroVex.InstrumentARUI.Panels.Microscope
{
	public partial class MicroscopeImageDisplay : UserControl
	{
		public MicroscopeImageDisplay()
		{
			InitializeComponent();
		}
	
		public System.Drawing.Bitmap Image { get; set;}
	}
}
