/*
 * Derives voltage and frequency limits for a dielectric step from the step's scalars and the
 * selected dielectric accessory. The constructor registers both limit sets and fills them at once.
 * UpdateLimits reads the stored meter type and takes the lower voltage limit and both frequency
 * limits from the matching accessory. The upper voltage limit comes from that accessory or, for
 * the other provider, from a fixed cap chosen by the highest frequency the step will use.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Rheology.AR.InstrumentAR.Accessories;

namespace CalroVex.Rheology.AR.InstrumentAR.OtherSteps
{
    internal sealed class DielectricLimits : StepLimits
    {
        private readonly IArAccessories _accessories;
        private const double HiokiMaxVoltageAtLowFrequency = 5;
        private const double HiokiMaxVoltageAtHighFrequency = 1;
        private const double HiokiFrequencyGreaterThan = 1_000_000;

        public DielectricLimits(IProcedure step, IArAccessories accessories)
            : base(step)
        {
            // Kept so UpdateLimits and Clone can look up the selected accessory; it may be null,
            // in which case no limit is set.
            _accessories = accessories;
            AddLimits(RheologyLimitID.DetaVoltRange, 6, new double[5]);
            AddLimits(RheologyLimitID.DetaFreqRange, 6, new double[5]);
            UpdateLimits();
        }

        private void OnDeviceChanged(object sender, AccessoriesChangedEventArgs e)
        {
            UpdateLimits();
        }

        /// <summary>
        /// The five scalars the limits depend on: the frequencies, the frequency mode and the meter
        /// type.
        /// </summary>
        protected override List<Guid> ScalarsToMonitor => Scalars;

        protected override void UpdateLimits()
        {
            var scalarBucket = ((IHasScalars)Step).ScalarPool.MainBucket;
            // A stored value of 0 selects the provider with fixed voltage caps; any other value
            // selects the one whose upper voltage limit comes from the accessory.
            var deviceProvider = (DeviceProvider)(scalarBucket[RheologyScalarIds.ProcedureDETAMeter].GetInt() == 0 ? DeviceProvider.Hioki : DeviceProvider.Keysight);
            var accessory = _accessories?.GetSelectedAccessory(ArAccessoryType.Dielectric, deviceProvider);

            // With no matching accessory, every limit keeps its previous value.
            if (accessory != null)
            {
                switch (deviceProvider)
                {
                    case DeviceProvider.Hioki: // Hioki LCR meters have an input voltage limit based on frequency - https://jp.hioki.com/products/detail/?product_key=5346&_ga=2.32974546.1140170835.1700159118-1004893281.1630945415
                        var maxFrequency = 0.0;
                        // Mode 2 uses the discrete frequency list. The scan starts from 0, so an
                        // empty list leaves the maximum at 0 and picks the low-frequency cap.
                        if (scalarBucket[RheologyScalarIds.ProcedureFrequencyTypeSelect].GetInt() == 2)
                        {
                            var scalar = scalarBucket[RheologyScalarIds.ProcedureDiscreteDEFreq]; // In Hioki, DiscretePoints is of type double[]
                            var count = scalar.Count;
                            while (--count >= 0)
                            {
                                maxFrequency = Math.Max(maxFrequency, scalar.GetDouble(count));
                            }
                        }
                        else
                        {
                            // Otherwise the sweep's start and end are compared, since either may
                            // be the higher.
                            maxFrequency = Math.Max(scalarBucket[RheologyScalarIds.ProcedureDEFreq].GetDouble(), scalarBucket[RheologyScalarIds.ProcedureEndDEFreq].GetDouble());
                        }

                        // The test is strict: a maximum of 2,000,000 gives the cap of 1, while
                        // exactly 1,000,000 still gives 5.
                        SetLimit(RheologyLimitID.DetaVoltRange, LimitCheck.HiError, maxFrequency > HiokiFrequencyGreaterThan ? HiokiMaxVoltageAtHighFrequency : HiokiMaxVoltageAtLowFrequency);
                        break;

                    case DeviceProvider.Keysight:
                        SetLimit(RheologyLimitID.DetaVoltRange, LimitCheck.HiError, accessory.GetLimit(RheologyLimitID.DetaVoltRange, LimitCheck.HiError));
                        break;
                }

                // These three limits come from the accessory for either provider.
                SetLimit(RheologyLimitID.DetaVoltRange, LimitCheck.LoError, accessory.GetLimit(RheologyLimitID.DetaVoltRange, LimitCheck.LoError));
                SetLimit(RheologyLimitID.DetaFreqRange, LimitCheck.LoError, accessory.GetLimit(RheologyLimitID.DetaFreqRange, LimitCheck.LoError));
                SetLimit(RheologyLimitID.DetaFreqRange, LimitCheck.HiError, accessory.GetLimit(RheologyLimitID.DetaFreqRange, LimitCheck.HiError));
            }
        }

        public override object Clone()
        {
            // The copy shares the step and accessories and recomputes its limits in its
            // constructor before CloneLimits is applied to it.
            var pool = new DielectricLimits(Step, _accessories);
            CloneLimits(pool);
            return pool;
        }

        private static readonly List<Guid> Scalars = new List<Guid>
        {
            RheologyScalarIds.ProcedureDEFreq,
            RheologyScalarIds.ProcedureEndDEFreq,
            RheologyScalarIds.ProcedureDiscreteDEFreq,
            RheologyScalarIds.ProcedureFrequencyTypeSelect,
            RheologyScalarIds.ProcedureDETAMeter
        };
    }
}
