/*
 * Pairs an interval calibration type with the CalibrationTimeInterval that applies to it. The
 * second constructor builds that interval from an interval type and a count of days or months.
 */
namespace CalroVex.Asphalt
{
    internal class AsphaltCalibrationTimeInterval
    {
        public AsphaltCalibrationTimeInterval(AsphaltIntervalCalibrationType calibrationType, CalibrationTimeInterval timeInterval)
        {
            CalibrationType = calibrationType;
            TimeInterval = timeInterval;
        }

        public AsphaltCalibrationTimeInterval(AsphaltIntervalCalibrationType calibrationType, CalibrationIntervalType intervalType, int numberOfDaysOrMonths)
        {
            CalibrationType = calibrationType;
            TimeInterval = new CalibrationTimeInterval(intervalType, numberOfDaysOrMonths);
        }

        public AsphaltIntervalCalibrationType CalibrationType { get; set; }
        public CalibrationTimeInterval TimeInterval { get; set; }
    }
}
