using System;

namespace CalroVex.Asphalt
{
    /// <summary>
    /// Helper class to determine if Calibration should be performed.
    /// </summary>
    class CalibrationTimeInterval
    {
        /// <summary>
        /// Most months have 30 days, this could be adjusted but not needed for this semi-arbitrary calibration proportioning
        /// </summary>
        public const int DaysPerMonth = 30;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="intervalType"></param>
        /// <param name="numberOfDaysOrMonths"></param>
        public CalibrationTimeInterval(CalibrationIntervalType intervalType, int numberOfDaysOrMonths)
        {
            this.IntervalType = intervalType;
            // The count is not checked here, so zero or negative values give an interval already
            // passed.
            this.NumberOfDaysOrMonths = numberOfDaysOrMonths;
        }


        /// <summary>
        /// Interval Type withing CalibrationIntervalType enum.
        /// </summary>
        public CalibrationIntervalType IntervalType { get; set; }

        /// <summary>
        /// NumberOfDaysOrMonths is total number of Days or Months in this interval
        /// </summary>
        public int NumberOfDaysOrMonths { get; set; }


        /// <summary>
        /// Total number of days, months are this * 30
        /// </summary>
        public int NumberOfDays
        {
            get
            {
                // Any type other than Days or Months, including Off, gives 0 days.
                int numberOfDays = 0;
                switch (this.IntervalType)
                {
                    case CalibrationIntervalType.Days:
                        numberOfDays = this.NumberOfDaysOrMonths;
                        break;
                    case CalibrationIntervalType.Months:
                        // Months are fixed at 30 days, so 3 months is 90 days whatever the
                        // calendar months are.
                        numberOfDays = this.NumberOfDaysOrMonths * CalibrationTimeInterval.DaysPerMonth;
                        break;
                }
                return numberOfDays;
            }

        }

        /// <summary>
        /// Performs check to determine if last calibration has exceeded the interval or has never occured.
        /// </summary>
        /// <param name="lastCalibrated">Date of last Cal or DateTime.MinValue to indicate it has never been performed</param>
        /// <returns>true if cal required or has never been performed</returns>
        public bool GetCalibrationRequired(DateTime lastCalibrated)
        {
            bool calibrationRequired = false;

            // MinValue means never calibrated, so this is true even when the interval type is Off.
            if (lastCalibrated == DateTime.MinValue)
            {
                calibrationRequired = true; // needs cal. if it has not been performed yet
            }

            else if (this.IntervalType != CalibrationIntervalType.Off)
            {
                // check if current total NumberOfDays greater than our number, if so needs cal.
                calibrationRequired = (DateTime.Now - lastCalibrated) > new TimeSpan(this.NumberOfDays, 0, 0, 0);  // Days Hours Minutes Seconds
            }

            // Off with a real date always returns false; Off is never checked against elapsed
            // time.
            return calibrationRequired;
        }

    }
}
