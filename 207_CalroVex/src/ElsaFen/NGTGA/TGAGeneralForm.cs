/*
 * Shows the instrument's name, serial number and state as three lines of one label that fills the
 * control. The text is set once, from the accessor's startup info, when the control is built.
 */
using System.Windows.Forms;
using CalroVex.ThermalGeneral;

namespace CalroVex.ElsaFen.NGTGA
{
	/// <summary>
	/// The TGA "General" status pane: the instrument's name, serial number and state.
	/// </summary>
	public class TGAGeneralForm : UserControl
	{
		private readonly iiAccessor accessor;
		private readonly Label lblInstrument;

		public TGAGeneralForm(iiAccessor accessor)
		{
			this.accessor = accessor;
			lblInstrument = new Label { Dock = DockStyle.Fill, AutoSize = false };
			Controls.Add(lblInstrument);
			Dock = DockStyle.Fill;
			RefreshStatus();
		}

		private void RefreshStatus()
		{
			// With no accessor or no startup info the label stays empty.
			if (accessor != null && accessor.Startup != null)
			{
				lblInstrument.Text = string.Format("{0}\n{1}\n{2}", accessor.Startup.InstName, accessor.Startup.InstSerial, accessor.Startup.InstrumentState);
			}
		}
	}
}
