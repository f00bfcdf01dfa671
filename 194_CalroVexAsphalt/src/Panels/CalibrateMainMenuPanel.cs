/*
 * Fills the calibration menu template with six choices. Each choice pairs a slot number with a
 * label, the AsphaltCalibrationType it selects, and a normal and a hover image drawn in the
 * primary and hover button colours. The menu is the top level, so it hides the back button, shows
 * the calibrate message in the marquee and shows no watermark.
 */
using CalroVex.Utils;
using CalroVex.Asphalt;

namespace CalroVex.Asphalt.Panels
{
	/// <summary>
	/// Main menu panel for choosing a calibration.
	/// </summary>
	public class CalibrateMainMenuPanel : CalibrateMenuTemplatePanel
	{
		/// <summary>
		/// Sets panel text strings.
		/// </summary>
		public CalibrateMainMenuPanel(AsphaltCalibrationType myCalType, AsphaltCalibrate handler)
			: base(myCalType, handler)
		{
			// Runs after the base constructor, so the template's slots and properties already
			// exist.
			SetForm();
			this.Name = "CalibrateMainMenuPanel";
		}

        protected void SetForm()
        {
            // Slots are numbered 1 to 6; both parallel plate entries use the same GeometrySettings
            // image with different calibration types.
            SetButton(1, "Instrument inertia", AsphaltCalibrationType.InstrumentInertia, AsphaltButton.GetAsphaltButton("Inertia", MainAsphaltForm.PrimaryButtonColor), AsphaltButton.GetAsphaltButton("Inertia", MainAsphaltForm.HoverButtonColor));
            SetButton(2, "8mm parallel plate", AsphaltCalibrationType.Plate8Select, AsphaltButton.GetAsphaltButton("GeometrySettings", MainAsphaltForm.PrimaryButtonColor), AsphaltButton.GetAsphaltButton("GeometrySettings", MainAsphaltForm.HoverButtonColor));
            SetButton(3, "25mm parallel plate", AsphaltCalibrationType.Plate25Select, AsphaltButton.GetAsphaltButton("GeometrySettings", MainAsphaltForm.PrimaryButtonColor), AsphaltButton.GetAsphaltButton("GeometrySettings", MainAsphaltForm.HoverButtonColor));
            SetButton(4, "Temperature range 1", AsphaltCalibrationType.TemperatureRange1, AsphaltButton.GetAsphaltButton("TempRange1", MainAsphaltForm.PrimaryButtonColor), AsphaltButton.GetAsphaltButton("TempRange1", MainAsphaltForm.HoverButtonColor));
            SetButton(5, "Temperature range 2", AsphaltCalibrationType.TemperatureRange2, AsphaltButton.GetAsphaltButton("TempRange2", MainAsphaltForm.PrimaryButtonColor), AsphaltButton.GetAsphaltButton("TempRange2", MainAsphaltForm.HoverButtonColor));
            SetButton(6, "UHP zero heat flow", AsphaltCalibrationType.UhpZeroHeatFlow, AsphaltButton.GetAsphaltButton("UhpZero", MainAsphaltForm.PrimaryButtonColor), AsphaltButton.GetAsphaltButton("UhpZero", MainAsphaltForm.HoverButtonColor));

            // No back button, since this panel is the top of the calibration menus.
            BackButtonVisible = false;
            MarqueeText = Properties.Resources.MessageCalibrate;
            WatermarkImage = null;
            WatermarkLabel = null;
        }
	}
}
