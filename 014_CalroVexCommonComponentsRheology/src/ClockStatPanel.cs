using System;
using System.Windows.Forms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneralUI
{
	/// <summary>
	/// The Clock control for the status bar.
	/// </summary>
	public abstract class ClockStatPanel : StatPanelLabelBase
	{
		/// <summary>
		/// Gets the id of the image used for the clock
		/// </summary>
		protected abstract int ClockImageId { get; }

		/// <summary>
		/// Constructor 
		/// </summary>
		protected ClockStatPanel(IStatusBarLabel theLabelIn)
			: base(theLabelIn)
		{
		}
		/// <summary>
		/// Gets called on every timer tick
		/// </summary>
		public override void Tick()
		{
			if (ImageId < 0)
			{
				ImageId = ClockImageId;
			}

			TheLabel.Text = DateTime.Now.ToString("T");
		}
	}
}
