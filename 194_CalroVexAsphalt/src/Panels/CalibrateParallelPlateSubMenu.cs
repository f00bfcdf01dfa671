/*
 * Shows the calibration submenu for either the 8 mm or the 25 mm parallel plate, with three
 * buttons. The constructor turns the selection type into a plate size, and SetForm uses that size
 * for the buttons, the control name and the watermark label. Only Plate8Select and Plate25Select
 * are accepted.
 */
using System;

namespace CalroVex.Asphalt.Panels
{
	public class CalibrateParallelPlateSubMenu : CalibrateMenuTemplatePanel
	{
        private int PlateThickness { get; set; }

        public CalibrateParallelPlateSubMenu(AsphaltCalibrationType calibrationType, AsphaltCalibrate handler)
            : base(calibrationType, handler)
        {
            switch (calibrationType)
            {
                case AsphaltCalibrationType.Plate8Select:
                    PlateThickness = 8;
                    break;
                case AsphaltCalibrationType.Plate25Select:
                    PlateThickness = 25;
                    break;
                default:
                    // Any other calibration type stops construction with an exception.
                    throw new Exception("Unexpected AsphaltCalibrationType: " + calibrationType.ToString());
            }

            SetForm();
        }

        protected void SetForm()
        {
            // Only the inertia type is chosen by size; the two later buttons step the enum
            // forward. For Plate25Select this gives Plate25Inertia, then the next two values for
            // friction and gap temperature, so those three values must follow each other in that
            // order.
            AsphaltCalibrationType calType = PlateThickness == 8 ? AsphaltCalibrationType.Plate8Inertia : AsphaltCalibrationType.Plate25Inertia;
			SetButton(1, "Inertia", calType, AsphaltButton.GetAsphaltButton("GeometryInertia", MainAsphaltForm.PrimaryButtonColor), AsphaltButton.GetAsphaltButton("GeometryInertia", MainAsphaltForm.HoverButtonColor));

			calType++;
			SetButton(2, "Friction", calType, AsphaltButton.GetAsphaltButton("GeometryFriction", MainAsphaltForm.PrimaryButtonColor), AsphaltButton.GetAsphaltButton("GeometryFriction", MainAsphaltForm.HoverButtonColor));

			calType++;
			SetButton(3, "Gap Temperature", calType, AsphaltButton.GetAsphaltButton("GapTemperature", MainAsphaltForm.PrimaryButtonColor), AsphaltButton.GetAsphaltButton("GapTemperature", MainAsphaltForm.HoverButtonColor));

            // The size in the name, for example CalibrateParallelPlateSubMenu8, gives the two
            // submenus different control names.
            Name = "CalibrateParallelPlateSubMenu" + PlateThickness.ToString();

            BackButtonVisible = true;
            MarqueeText = Properties.Resources.MessageCalibrate;
            WatermarkImage = Properties.Resources.CalibrationSettings;
            WatermarkLabel = PlateThickness.ToString() + "mm Parallel Plate";
        }
    }
}
