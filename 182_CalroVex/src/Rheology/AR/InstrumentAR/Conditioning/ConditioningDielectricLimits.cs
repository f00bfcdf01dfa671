/*
 * Keeps the dielectric voltage and frequency limits of a conditioning step in line with the meter
 * the step selects. The constructor registers both limit sets and computes them at once. The meter
 * scalar picks the device provider, and the selected accessory for that provider supplies the
 * limits. The one exception is the upper voltage limit for the Hioki provider, which comes from
 * the frequency thresholds below.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.AR.InstrumentAR.Accessories;
using static CalroVex.CommonComponents.RheologyGeneral.RheologyLimitID;
using InstrumentLimitCheck = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.LimitCheck;

namespace CalroVex.Rheology.AR.InstrumentAR.Conditioning
{
    /// <summary>
    /// Special limits for the conditioning to protect/adjust the voltage applied for dielectric
    /// </summary>
    /// <seealso cref="CalroVex.CommonComponents.RheologyGeneral.StepLimits" />
    internal sealed class ConditioningDielectricLimits : StepLimits
    {
        private readonly IArAccessories _accessories;
        private const double HiokiMaxVoltageAtLowFrequency = 5;
        private const double HiokiMaxVoltageAtHighFrequency = 1;
        /// <summary>
        /// Frequencies strictly above this threshold use the high-frequency voltage cap; a
        /// frequency of exactly 1E6 still gets the low-frequency cap of 5.
        /// </summary>
        private const double HiokiFrequencyGreaterThan = 1E6;

        /// <summary>Initializes a new instance of the <see cref="ConditioningDielectricLimits"/> class.</summary>
        /// <param name="step">The step.</param>
        public ConditioningDielectricLimits(IProcedure step, IArAccessories accessories) : base(step)
        {
            _accessories = accessories;
            AddLimits(DetaVoltRange, 6u, new double[5]);
            AddLimits(DetaFreqRange, 6u, new double[5]);
            UpdateLimits();
        }

        #region Overrides of StepLimits
        private static readonly List<Guid> Scalars = new List<Guid> { RheologyScalarIds.ProcedureDETAFrequency, RheologyScalarIds.ProcedureDETAMeter };
        /// <summary>
        /// The scalars to monitor so when new values are entered and before validation, limits can recalculate.
        /// </summary>
        /// <value>The scalars to monitor.</value>
        protected override List<Guid> ScalarsToMonitor => Scalars;

        /// <summary>
        /// Called when [changed].
        /// </summary>
        protected override void UpdateLimits()
        {
            var scalars = ((IHasScalars)Step).ScalarPool.MainBucket;
            // A meter value of 0 selects Hioki; any other value selects Keysight.
            var deviceProvider = (DeviceProvider)(((SuperValue)scalars[RheologyScalarIds.ProcedureDETAMeter]).GetInt() == 0
                ? DeviceProvider.Hioki
                : DeviceProvider.Keysight);

            // With no accessory list, or no selected accessory for that provider, nothing below
            // runs and the limits keep their previous values.
            var dielectricAccessory = _accessories?.GetSelectedAccessory(ArAccessoryType.Dielectric, deviceProvider);

            if (dielectricAccessory != null)//For transient without a dielectric accessory, default to the hioki values
            {
                switch (deviceProvider)
                {
                    case DeviceProvider.Hioki:
                        var frequency = ((SuperValue)((IHasScalars)Step).ScalarPool.MainBucket[RheologyScalarIds.ProcedureDETAFrequency]).GetDouble();
                        // For example, a frequency of 2E6 sets the upper voltage limit to 1, while
                        // 1E3 sets it to 5.
                        SetLimit(DetaVoltRange, InstrumentLimitCheck.HiError, frequency > HiokiFrequencyGreaterThan ? HiokiMaxVoltageAtHighFrequency : HiokiMaxVoltageAtLowFrequency);
                        break;
                    case DeviceProvider.Keysight:
                        SetLimit(DetaVoltRange, InstrumentLimitCheck.HiError, dielectricAccessory.GetLimit(DetaVoltRange, InstrumentLimitCheck.HiError));
                        break;
                }
                // The lower voltage limit and both frequency limits come from the accessory for
                // either provider.
                SetLimit(DetaVoltRange, InstrumentLimitCheck.LoError, dielectricAccessory.GetLimit(DetaVoltRange, InstrumentLimitCheck.LoError));
                SetLimit(DetaFreqRange, InstrumentLimitCheck.LoError, dielectricAccessory.GetLimit(DetaFreqRange, InstrumentLimitCheck.LoError));
                SetLimit(DetaFreqRange, InstrumentLimitCheck.HiError, dielectricAccessory.GetLimit(DetaFreqRange, InstrumentLimitCheck.HiError));
            }
        }

        /// <summary>Clones the specified step.</summary>
        /// <returns>The clone.</returns>
        public override object Clone()
        {
            // The new instance computes its own limits in its constructor, and CloneLimits is then
            // applied to it from this instance.
            var clone = new ConditioningDielectricLimits(Step, _accessories);
            CloneLimits(clone);
            return clone;
        }
        #endregion
    }
}
