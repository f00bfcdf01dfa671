/*
 * Limit checks for result values, each returning Stored_NoFlags when the value passes and the
 * given failure flag otherwise. Normal force is checked against an inclusive min/max range from
 * the options, and temperature against an absolute tolerance around the required value. A NaN
 * value or limit fails every check, because any comparison with NaN is false.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Tests result values against the the global test constraints
    /// </summary>
    internal static class TestValueLimits
    {
        public static ResultsValueStoredFlags CheckNormalForceResultValue(double normalForce, ExperimentAllStepsOptions limitsOptions)
        {
            // Both ends are inclusive: with limits -5 and 50, a reading of exactly 50 passes and
            // 50.01 fails.
            return CheckValueInRange(
                normalForce,
                limitsOptions.NormalForceLimitMin,
                limitsOptions.NormalForceLimitMax,
                ResultsValueStoredFlags.Limit_NormalForceReading);
        }

        public static ResultsValueStoredFlags CheckTemperatureResultValue(double temperature, double requiredTemperature, ExperimentAllStepsOptions limitsOptions)
        {
            // With a required value of 25 and a tolerance of 0.5, a reading of 25.3 deviates by
            // 0.3 and passes, while 25.6 fails.
            return CheckValueDifferenceLessThanOrEqual(
                temperature,
                requiredTemperature,
                limitsOptions.TemperatureTolerance,
                ResultsValueStoredFlags.Limit_TemperatureReading);
        }

        public static ResultsValueStoredFlags CheckValueGreaterThanOrEqual(double dValue, double dLimit, ResultsValueStoredFlags failureFlags)
        {
            // Inclusive lower bound: a value equal to the limit passes.
            if (dValue >= dLimit)
            {
                return ResultsValueStoredFlags.Stored_NoFlags;
            }

            return failureFlags;
        }

        public static ResultsValueStoredFlags CheckValueLessThanOrEqual(double dValue, double limit, ResultsValueStoredFlags failureFlags)
        {
            // Inclusive upper bound: a value equal to the limit passes.
            if (dValue <= limit)
            {
                return ResultsValueStoredFlags.Stored_NoFlags;
            }

            return failureFlags;
        }

        public static ResultsValueStoredFlags CheckValueInRange(double dValue, double minLimit, double maxLimit, ResultsValueStoredFlags failureFlags)
        {
            if (dValue >= minLimit && dValue <= maxLimit)
            {
                return ResultsValueStoredFlags.Stored_NoFlags;
            }

            return failureFlags;
        }

        public static ResultsValueStoredFlags CheckValuePercentDifference(double value, double requiredValue, double percentLimit, ResultsValueStoredFlags failureFlags)
        {
            // Deviation as a percentage of the required value: 102 against 100 gives 2%. A
            // required value of zero makes the result infinite or NaN, so the check fails unless
            // percentLimit is infinite and the value is nonzero.
            var dev = Math.Abs(value - requiredValue) / Math.Abs(requiredValue) * 100;
            if (dev <= percentLimit)
            {
                return ResultsValueStoredFlags.Stored_NoFlags;
            }

            return failureFlags;
        }

        /// <summary>
        /// Test a value against a specified tolerance.
        /// </summary>
        /// <param name="value">test value</param>
        /// <param name="requiredValue">value to test against</param>
        /// <param name="tolerance">absolute tolerance</param>
        /// <param name="failureFlags">flags to add if test fails</param>
        /// <returns>ResultsValueStoredFlags.Stored_NoFlags if pass, failureFlags if fail</returns>
        public static ResultsValueStoredFlags CheckValueDifferenceLessThanOrEqual(double value, double requiredValue, double tolerance, ResultsValueStoredFlags failureFlags)
        {
            // The sign of the difference is ignored, so readings above and below the required
            // value are treated alike.
            var dev = Math.Abs(value - requiredValue);
            if (dev <= tolerance)
            {
                return ResultsValueStoredFlags.Stored_NoFlags;
            }

            return failureFlags;
        }
    }
}
