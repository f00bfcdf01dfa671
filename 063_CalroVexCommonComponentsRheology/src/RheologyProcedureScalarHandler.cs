using System;
using System.Linq;
using Flee.PublicTypes;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    /// <summary>
    /// Provides common functionality for Rheology procedures for ScalarSystem3
    /// </summary>
    public abstract class RheologyProcedureScalarHandler : ProcedureScalarHandlerGeneral
    {
        #region Enum

        /// <summary>
        /// These values are used as indices, so 0 must stay Frequency and 1 must stay
        /// AngularFrequency.
        /// </summary>
        protected enum FrequencyIndex
        {
            Frequency = 0,
            AngularFrequency = 1
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Converts the specified value from strain to percent strain.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>The converted value.</returns>
        public static double StrainToPercentStrain(double value)
        {
            // For example, a strain of 0.05 becomes 5 percent.
            return value * 100.0;
        }

        /// <summary>
        /// Converts the specified value from percent strain to strain.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>The converted value.</returns>
        public static double PercentStrainToStrain(double value)
        {
           return value / 100.0;
        }

        /// <summary>
        /// INput is frequency, output is angular frequency
        /// </summary>
        public static double FrequencyToAngularFrequency(double frequencyValue)
        {
            // Converts hertz to radians per second: 1 Hz gives about 6.283 rad/s.
            return frequencyValue * 2.0 * Math.PI;
        }

        /// <summary>
        /// Input is angular frequency, output is frequency
        /// </summary>
        public static double AngularFrequencyToFrequency(double angularFrequencyValue)
        {
            return angularFrequencyValue / (2.0 * Math.PI);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Calculates and sets the procedure temperature ramping time.
        /// </summary>
        /// <param name="scalarBucket"></param>
        protected void CalculateTemperatureRampTime(ScalarBucket scalarBucket)
        {
            // NaN is kept when the rate is zero or negative, when inheriting, or when the result
            // is out of range, and the estimate is then hidden when set.
            double time = double.NaN; 

            // Calculate the estimated time.
            // This value depends on: the ramp inherit value (time is NaN only when not inheriting),
            // the single and ramp values, and the equilibration time at end
            
            double rampRate = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureTemperatureRampRate]).GetDouble();
            
            // Make sure we have a valid ramp rate.
            if (!DoubleRange.IsValueZero(rampRate) && rampRate > 0.0)
            {
                // see if we are inheriting
                if (!GetDoInheritTemperatureForRamp(scalarBucket))
                {
                    // Get the value of the single and ramp values
                    var singleValue = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureTemperature]).GetDouble();
                    var rampValue = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureEndTemperature]).GetDouble();

                    // Get the value of the equilibration time at end.
                    var equilibationTimeSeconds = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureEquilibrationTimeAtEnd]).GetDouble();

                    // Calculate the time (in seconds) required to ramp from the specified single value 
                    // to the specified ramp value, adding in the equilibration time at the end.
                    time = (Math.Abs(rampValue - singleValue) / rampRate * 60.0) + equilibationTimeSeconds;

                    // we need a sanity check on the value, if our time is too big, then we just set it to NAN as well
                    if (time > 100000000) time = double.NaN;
                }
            }

            // Set the value. This also takes care of turning on/off the Visible value appropriately.
            ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureEstimatedTime]).SetValue(Math.Round(time));
        }

        /// <summary>
        /// We override this to allow any derivatives that do not use Inherit to ignore it
        /// as well
        /// </summary>
        protected virtual bool GetDoInheritTemperatureForRamp(ScalarBucket scalarBucket)
        {
            // see if we are inheriting
            return ((SuperValue) scalarBucket[RheologyScalarIds.ProcedureInheritTemperature]).GetBool();
        }

        #endregion
    }
}
