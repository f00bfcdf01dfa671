using System.Windows.Forms;
using System.Windows.Controls;
using System.Drawing;
using System.Windows.Ink;

namespace CalroVex.Asphalt.Panels
{
	/// <summary>
	/// A common interface for the calibration panels to use
	/// </summary>
	public interface ICalMenuInterface
	{
		/// <summary>
		/// The title of the calibration panel
		/// </summary>
		string Marquee { get; }

		/// <summary>
		/// Text for the watermark of the calibration panel, if the text is identical in all
		/// panels associated with a calibration menu, only one panel needs to return the
		/// text. The others can return null
		/// </summary>
		string WatermarkText { get; }

		/// <summary>
		/// The background bitmap for the calibration panel, if the bitmap is identical in all
		/// panels associated with a calibration menu, only one panel needs to return the
		/// text. The others can return null
		/// </summary>
		Bitmap WatermarkBitmap { get; }

		/// <summary>
		/// The type of calibration to set the buttons that will not be used are 
		/// removed when the panel is shown
		/// </summary>
		AsphaltCalibrationType CalibrationType { get; }

		/// <summary>
		/// Method that is called just before the panel is shown. The panel
		/// can set values in the interface as allowed
		/// </summary>
		void AboutToShow();
	}

	/// <summary>
	/// An interface that is used by configuration panels that supports the
	/// user performing an action that causes the configuration panel to
	/// lose the focus. At that time the panel can save any changed settings.
	/// </summary>
	interface IConfigurationPanelSave
	{
		/// <summary>
		/// Reads the current values and if different that the settings
		/// for the test save these values and add the test to the list
		/// of changed tests.
		/// </summary>
		void SaveConfigurationSettingsIfChanged();
	}
}
