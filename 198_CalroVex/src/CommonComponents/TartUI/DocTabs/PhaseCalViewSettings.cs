/*
 * Shows phase calibration values as read-only, borderless, centered text cells, filled either from
 * the tart dictionary entry for a definition or from a given double, both formatted the same way.
 * It also binds the phase calibration view type to its object type id.
 */
using System.Windows.Forms;

using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;

namespace CalroVex.CommonComponents.TartUI.DocTabs
{
	public sealed class PhaseTextBox : TextBox
	{
		private readonly TocDef td;
		private readonly ISuperTartDB tart;
		public PhaseTextBox(TocDef td, ISuperTartDB tart)
		{
			init();
			this.td = td;
			this.tart = tart;
			// Runs after td and tart are assigned because it reads through both.
			FromTart();
		}
		public PhaseTextBox(TocDef td, ISuperTartDB tart, double d)
		{
			init();
			this.td = td;
			this.tart = tart;
			// Skips the dictionary lookup, but FromTart can later overwrite this text with the
			// stored value.
			this.Text = DoubleFormatter.Format(d, DoubleFormatter.DoubleFormat.SIMPLE_GENERAL, 10, 5, false);
		}
		void init()
		{   ReadOnly = true;
			Dock = DockStyle.Fill;
			BorderStyle = BorderStyle.None;
			TabStop = false;
			TextAlign = HorizontalAlignment.Center;
			Margin = new Padding(3);
		}
		public void FromTart()
		{
			double d = ((SuperValue)tart.TartDic.GetTV(td)).GetDouble();
			Text = DoubleFormatter.Format(d, DoubleFormatter.DoubleFormat.SIMPLE_GENERAL, 10, 5, false);
		}
	}
	public class PhaseCalViewSettings : CalDocTabSettings
	{
		public PhaseCalViewSettings() : base(AppViewType.PHASE_CALIBRATION, ObjectTypeIds.PHASE_CALVIEW)
		{}
	}
}
