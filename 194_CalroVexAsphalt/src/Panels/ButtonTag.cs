/*
 * Holds the texts, click handler and calibration type for one menu button.
 */
using System;

namespace CalroVex.Asphalt.Panels
{
	public class ButtonTag
	{
		public string TagText { get; set; }
		public string MarqueeText { get; set; }
		public EventHandler OnButtonClick { get; set; }
		public AsphaltCalibrationType CalType { get; set; }
	}
}
