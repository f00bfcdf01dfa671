/*
 * Calibration doc tab settings tied to the spline phase angle calibration view and its calibration
 * data type.
 */
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAres;

namespace CalroVex.CommonComponents.TartUI.G3.DocTabs
{
    public class SplinePhaseCalViewSettings : CalDocTabSettings
    {
        public SplinePhaseCalViewSettings():base(AppViewType.CalibrationSplinePhaseAngle, ObjectTypeIds.SplinePhaseCalibrationData)
        {

        }
    }
}
