/*
 * Builds and maintains the rheometer's table of limit records, the high and low bounds that
 * settings and measurements are checked against. The constructor registers fixed records from
 * five-value arrays, sets flags and a few high bounds, and loads range definitions from an
 * embedded XML resource. When the instrument is online and ConnectToInstrument has been called,
 * handlers for temperature range, oven state, accessory and gap events keep the table current. A
 * geometry change (geometryUpdate) snapshots the instrument-level ranges on first use, applies
 * geometry-specific caps and recomputes every derived strain, rate and stress limit from its
 * displacement, velocity or torque source. Most recomputations run inside Transaction.On(this), so
 * one change updates many records together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric;
using CalroVex.CommonComponents.InstrumentAR.Accessories.ElectroRheology;
using CalroVex.CommonComponents.InstrumentARSettings;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using S = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;
using L = CalroVex.CommonComponents.RheologyGeneral.RheologyLimitID;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.InstrumentAR.Geometries;

using System.IO;


namespace CalroVex.CommonComponents.InstrumentAR
{

    #region ArLimits Class

    using GeneralLimitId = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeneralLimitID;

    /// <summary>
    /// This class holds the limits for the Instrument/Rheometer (AR)
    /// </summary>
    internal class ArLimits : RheologyLimits, IActiveInstrumentLimits
    {
        /// <summary>
        /// Each array is a five-value limit record handed to AddLimits. UpdateAccessoryLimits fills
        /// index 1 with a high bound and index 2 with a low bound, so those positions hold high and
        /// low. The other three values are passed through unchanged.
        /// </summary>
        private readonly double[] _secondsPerPointLimits = { 1, 1, 1, 0, 0 };
        /// <summary>
        /// Public and static, so other code can read the same values that are registered here for
        /// TemperatureTolerance.
        /// </summary>
        public static readonly double[] TemperatureToleranceLimits = { 0, 10, 0.1, 0, 0 };
        private readonly double[] _sampleCompressionNormalForceLimits = { 1, 50, -50, 0, 0 };
        private readonly double[] _gapZeroNormalForceLimits = { 1, 5, 0.1, 0, 0 };
        private readonly double[] _sampleCompressionDistanceLimits = { 1, 0.015, 0.000010, 0, 0 };
        private readonly double[] _gapVelocityLimits = { 1, 0.003, 0.000010, 0, 0 };
        private readonly double[] _temperatureSpanLimits = { 1, 2, 0.5, 0, 0 };
        private readonly double[] _temperatureOffsetLimits = { 1, 10, -10, 0, 0 };
        private readonly double[] _timeScalingFactorLimits = { 0, 1, 0, 0.5, 0.002 };
        private readonly double[] _gapToleranceLimits = { 0, 0.0001, 0.000001, 0, 0 };
        private readonly double[] _velocityToleranceLimits = { 0, 10, 0.001, 0, 0 };
        private readonly double[] _flowMinimumVelocityLimits = { 0, 0.1, 0.00000001, 0, 0 };
        private readonly double[] _torqueLimitLimits = { 0, 0.2, 0.00000001, 0, 0 };                  // From DmrcData
        private readonly double[] _velocityLimitLimits = { 0, 300, 0.000001, 0, 0 };                // From DmrcData
        private readonly double[] _displacementLimitLimits = { 0, 1, 0.0000005, 0, 0 };             // From DmrcData
        private readonly double[] _rawPhaseLimitLimits = { 0, 180, 0, 0, 0 };                      // From DmrcData: RawPhaseLimitsMinMax: 0000:Valid:0:180 
        /// <summary>
        /// This array is registered for both NormalForceLimit and NormalStressLimit.
        /// NormalStressLimit's bounds are later rewritten by SetNormalStressLimits as the force
        /// bounds times the geometry's normal-force factor.
        /// </summary>
        private readonly double[] _normalForceLimitLimits = { 0, 50, -50, 0, 0 };             

        private readonly double[] _oscillationSamplingCycleLimits = { 0, 50, 1, 0, 0 };
        private readonly double[] _oscillationSamplingTimeLimits = { 0, 50, 1, 0, 0 };
        private readonly double[] _electroRheologyDutyCycleLimits = { 0, 1, 0, 0, 0 };
        /// <summary>
        /// The burst count may go as high as 2e9, with 1 as its low bound.
        /// </summary>
        private readonly double[] _electroRheologyBurstCountLimits = { 0, 2e9, 1, 0, 0 };


        private readonly double[] _magnetoRheologyFieldLimits = { 0, 1, -1, 0, 0 };
        private readonly double[] _magnetoRheologyFrequencyLimits = { 1, 100, 0, 0, 0 };

        private readonly double[] _microscopeIlluminationLimits = { 1, 1, 0, 0, 0 };
        private readonly double[] _microscopeCounterRotationRatioLimits = { 1, 1, 0, 0, 0 };
        private readonly double[] _microscopePiezoPositionLimits = { 1, 100, 0, 0, 0 };

        /// <summary>
        /// Holds the Gap high-error bound captured by StoreGapLimits. LimitGapOnOvenState restores
        /// it when the oven doors are not closed or part open.
        /// </summary>
        private double MaxGapLimit
        {
            get;
            set;
        }

        /// <summary>
        /// This one array is shared by every range registered through
        /// AddControlledVariableLimitsLog: the rate and velocity log ramps and sweeps, and the
        /// directional stress and torque ranges.
        /// </summary>
        private readonly double[] _controlledVariableLimits = { 0.1, 1e9, 0.001, 0.5, 0.002 };
        private readonly double[] _strainLimits = { 0.1, 1, 0.0001, 0.5, 0.002 };            // From DmrcData
        /// <summary>
        /// Every value is the matching _strainLimits value times 100. For example, 0.0001 becomes
        /// 0.01 and 0.5 becomes 50.
        /// </summary>
        private readonly double[] _strainPercentLimits = { 10, 100, 0.01, 50, 0.2 };

        /// <summary>
        /// Keeps the calibration mass within 0.999995 to 1.000005 of the nominal value.
        /// </summary>
        private readonly double[] _axialForceCalibrationMassLimits = { 1, 1.000005, 0.999995, 0, 0 };
        private readonly double[] _axialDisplacementIncrementLimits = { 5e-6, 2.5e-5, 1e-7, 0, 0 };
        private readonly double[] _axialStrainIncrementLimits = { 1, 1, 0.1, 0, 0 };
        private readonly double[] _axialStrainPercentIncrementLimits = { 1, 1, 0.1, 0, 0 };
        /// <summary>
        /// Source displacement for the gap-based AxialStrainIso bounds. A high of 0.01 divided by a
        /// 0.002 gap gives a strain of 5, which is 500 percent.
        /// </summary>
        private readonly double[] _axialDisplacementIsoLimits = { 5e-6, 0.01, 0, 0, 0 };
        private readonly double[] _axialStrainIsoLimits = { 1, 1, 0, 0, 0 };
        private readonly double[] _axialStrainPercentIsoLimits = { 1, 1, 0, 0, 0 };
        private readonly double[] _humidityStepLimits = { 10, 95, 0.001, 0, 0 };
        private readonly double[] _pumpSyringeCountLimits = { 1, 10, 1, 0, 0 };
        private readonly double[] _pumpSyringeDiameterLimits = { 1, 50, 0, 0, 0 };
        private readonly double[] _pumpFlowRateLimits = { 1, 100, 0, 0, 0 };

        /// <summary>
        /// Frequency bounds in rad/s. The Hz array below is derived from it by dividing by 2π: 100
        /// rad/s becomes about 15.92 Hz, and 0.001 rad/s becomes about 1.59e-4 Hz.
        /// </summary>
        private readonly double[] _ospFreqLimits = { 2 * Math.PI, 100, 0.001, 0, 0 };
        private readonly double[] _ospFreqHzLimits = { 1, 100 / (2 * Math.PI), 0.001 / (2 * Math.PI), 0, 0 };

        /// <summary>
        /// The strain ratio is bounded between 0 and 1.
        /// </summary>
        private readonly double[] _ospStrainRatioLimits = { 0, 1, 0, 0, 0 };

        /// <summary>
        /// Registered for DisplacementZeroRange. SetStrainLimits scales its high bound into
        /// DynamicStrainZero.
        /// </summary>
        private readonly double[] _ospshearDisplacementLimits = { 0, 10, 2e-09, 0, 0 };

        /// <summary>
        /// Registered for both OrthoDisplacementRange and DisplacementOSPRange.
        /// SetAxialStrainLimits turns the ortho bounds into strain bounds.
        /// </summary>
        private readonly double[] _ospAxialDisplacementLimits = { 0, 0.0001, 1e-06, 0, 0 };
        /// <summary>
        /// Oversampling factor may run from 0.1 to 120.
        /// </summary>
        private readonly double[] _oversamplingFactorLimits = { .1, 120, 0.1, 120, 0.1 };

        /// <summary>
        /// Temperature window, 0 to 100, applied in geometryUpdate when the geometry type is
        /// RheoImpedanceParallelPlate. It is still narrowed by the temperature system's own range.
        /// </summary>
        private readonly double RheoImpedanceParallelPlateMaxTemperature = 100;
        private readonly double RheoImpedanceParallelPlateMinTemperature = 0;

        #region Constructors

        /// <summary>
        /// Used only by Clone. It registers no limits and loads no definitions, so CloneLimits must
        /// populate the copy.
        /// </summary>
        private ArLimits() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ArLimits class
        /// </summary>
        /// <param name="instrumentToUse">Instrument we are getting limits from</param>
        public ArLimits(ArInstrument instrumentToUse)
            : base()
        {
            // The instrument is required here, although later methods still test _instrument for
            // null because Dispose clears it.
            CheckParameter.ForNull(instrumentToUse);
            _instrument = instrumentToUse;

            //
            // Instrument limits
            //
            this.AddLimits(ArLimitId.SecondsPerPoint,                  0x00000004, _secondsPerPointLimits);
            // The flag words are passed straight to AddLimits, and each ID is bound to one of the
            // arrays above.
            this.AddLimits(ArLimitId.SampleCompressionNormalForce,     0x00000006, _sampleCompressionNormalForceLimits);
            this.AddLimits(ArLimitId.GapZeroNormalForce,               0x00000006, _gapZeroNormalForceLimits);
            this.AddLimits(ArLimitId.SampleCompressionDistance,        0x00000006, _sampleCompressionDistanceLimits);
            this.AddLimits(ArLimitId.GapVelocity,                      0x00000006, _gapVelocityLimits);
            this.AddLimits(ArLimitId.TemperatureSpan,                  0x00000006, _temperatureSpanLimits);
            this.AddLimits(ArLimitId.TemperatureOffset,                0x00000006, _temperatureOffsetLimits);
            this.AddLimits(ArLimitId.TimeScalingFactorRange,           0x00000006, _timeScalingFactorLimits);
            this.AddLimits(ArLimitId.TemperatureTolerance,             0x00000006, TemperatureToleranceLimits);

            this.AddLimits(ArLimitId.GapTolerance,                     0x00000006, _gapToleranceLimits);
            this.AddLimits(ArLimitId.VelocityTolerance,                0x00000046, _velocityToleranceLimits);       // High is a verify warning
            this.AddLimits(ArLimitId.FlowMinimumVelocity,              0x00000006, _flowMinimumVelocityLimits);
            this.AddLimits(ArLimitId.TorqueLimit,                      0x00000006, _torqueLimitLimits);
            this.AddLimits(ArLimitId.VelocityLimit,                    0x00000006, _velocityLimitLimits);
            this.AddLimits(ArLimitId.DisplacementLimit,                0x00000006, _displacementLimitLimits);
            this.AddLimits(ArLimitId.RawPhaseLimit,                    0x00000006, _rawPhaseLimitLimits);
            this.AddLimits(ArLimitId.NormalForceLimit,                 0x00000006, _normalForceLimitLimits);
            // NormalStressLimit starts with the force values and is rescaled per geometry by
            // OnNormalForceFactorChanged.
            this.AddLimits(ArLimitId.NormalStressLimit,                0x00000006, _normalForceLimitLimits);
            this.AddLimits(ArLimitId.OscillationSamplingCycles,        0x00000004, _oscillationSamplingCycleLimits);
            this.AddLimits(ArLimitId.OscillationSamplingTime,          0x00000004, _oscillationSamplingTimeLimits);

            this.AddLimits(ArLimitId.ElectroRheologyDutyCycle,         0x00000006, _electroRheologyDutyCycleLimits);
            this.AddLimits(ArLimitId.ElectroRheologyBurstCount,        0x00000006, _electroRheologyBurstCountLimits);

            this.AddLimits(ArLimitId.MagnetoRheologyField,             0x00000006, _magnetoRheologyFieldLimits);
            this.AddLimits(ArLimitId.MagnetoRheologyFrequency,         0x00000006, _magnetoRheologyFrequencyLimits);

            this.AddLimits(ArLimitId.MicroscopeIllumination,          0x00000006, _microscopeIlluminationLimits);
            this.AddLimits(ArLimitId.MicroscopeCounterRotationRatio,  0x00000006, _microscopeCounterRotationRatioLimits);
            this.AddLimits(ArLimitId.MicroscopePiezoPosition,         0x00000006, _microscopePiezoPositionLimits);
            // The microscope arrays are public statics declared at the end of the class. Both
            // exposure-time IDs share one array.
            this.AddLimits(ArLimitId.MicroscopeFrameRate,             0x00000006, MicroscopeFrameRateLimits);
            this.AddLimits(ArLimitId.MicroscopeExposureTime,          0x00000006, MicroscopeExposureTimeLimits);
            this.AddLimits(ArLimitId.MicroscopeProcedureExposureTime, 0x00000006, MicroscopeExposureTimeLimits);
            this.AddLimits(ArLimitId.MicroscopeGain,                  0x00000006, MicroscopeGainLimits);

            this.AddLimits(ArLimitId.AxialForceCalibrationMass,         0x00000006, _axialForceCalibrationMassLimits);
            this.AddLimits(ArLimitId.AxialDisplacementIncrement,        0x00000006, _axialDisplacementIncrementLimits);
            this.AddLimits(ArLimitId.AxialStrainIncrement,              0x00000006, _axialStrainIncrementLimits);
            this.AddLimits(ArLimitId.AxialStrainPercentIncrement, 0x00000006, _axialStrainPercentIncrementLimits);

            this.AddLimits(ArLimitId.AxialDisplacementIso,             0x00000006, _axialDisplacementIsoLimits);
            this.AddLimits(ArLimitId.AxialStrainIso,                   0x00000006, _axialStrainIsoLimits);
            this.AddLimits(ArLimitId.AxialStrainPercentIso,      0x00000006, _axialStrainPercentIsoLimits);

            this.AddLimits(ArLimitId.HumidityStep,                       0x00000006, _humidityStepLimits);

            this.AddLimits(ArLimitId.PumpSyringeCount,         0x00000006, _pumpSyringeCountLimits);
            this.AddLimits(ArLimitId.PumpSyringeDiameter,         0x00000086, _pumpSyringeDiameterLimits);
            this.AddLimits(ArLimitId.PumpFlowRate,             0x00000006, _pumpFlowRateLimits);

            // Full-range ramps and sweeps get the default flag word from the one-argument
            // overload. Positive and negative ramps pass 0x00000006 instead. SetRateLimits later
            // derives all these bounds from the velocity ranges.
            AddControlledVariableLimitsLog(ArLimitId.StdyRateFullRangeLogRamp);
            AddControlledVariableLimitsLog(ArLimitId.StdyRatePositiveRangeLogRamp, 0x00000006);
            AddControlledVariableLimitsLog(ArLimitId.StdyRateNegativeRangeLogRamp, 0x00000006);
            AddControlledVariableLimitsLog(ArLimitId.StdyRateFullRangeLogSweep);

            AddControlledVariableLimitsLog(ArLimitId.StdyVelocityFullRangeLogRamp);
            AddControlledVariableLimitsLog(ArLimitId.StdyVelocityPositiveRangeLogRamp, 0x00000006);
            AddControlledVariableLimitsLog(ArLimitId.StdyVelocityNegativeRangeLogRamp, 0x00000006);
            AddControlledVariableLimitsLog(ArLimitId.StdyVelocityFullRangeLogSweep);

            // Directional stress and torque ranges. SetStressLimits mirrors the torque bounds into
            // them, negating them for the negative side.
            AddControlledVariableLimitsLog(L.StressPositiveRange, 0x00000006);
            AddControlledVariableLimitsLog(L.StressNegativeRange, 0x00000006);

            AddControlledVariableLimitsLog(L.TorquePositive, 0x00000006);
            AddControlledVariableLimitsLog(L.TorqueNegative, 0x00000006);

            // Set flags for ranges to calculate low and high values for
            SetLimitFlags(L.Stress, LimitsRecord.LimitsFlags.HiErr | LimitsRecord.LimitsFlags.LoErr | LimitsRecord.LimitsFlags.Use4MeanWarningSettings);
            // Marks the derived ranges whose high and low errors are checked. Stress alone omits
            // Use1MeanSettings.
            SetLimitFlags(L.StressFullRange, LimitsRecord.LimitsFlags.HiErr | LimitsRecord.LimitsFlags.LoErr | LimitsRecord.LimitsFlags.Use1MeanSettings | LimitsRecord.LimitsFlags.Use4MeanWarningSettings);
            SetLimitFlags(L.Strain, LimitsRecord.LimitsFlags.HiErr | LimitsRecord.LimitsFlags.LoErr | LimitsRecord.LimitsFlags.Use1MeanSettings | LimitsRecord.LimitsFlags.Use4MeanWarningSettings);
            SetLimitFlags(L.StrainPercent, LimitsRecord.LimitsFlags.HiErr | LimitsRecord.LimitsFlags.LoErr | LimitsRecord.LimitsFlags.Use1MeanSettings | LimitsRecord.LimitsFlags.Use4MeanWarningSettings);
            SetLimitFlags(L.StdyVelocity, LimitsRecord.LimitsFlags.HiErr | LimitsRecord.LimitsFlags.LoErr | LimitsRecord.LimitsFlags.Use1MeanSettings | LimitsRecord.LimitsFlags.Use4MeanWarningSettings);
            // BackoffDistance is flagged before its high bound of 0.15 is set below.
            SetLimitFlags(L.BackoffDistance, LimitsRecord.LimitsFlags.HiErr | LimitsRecord.LimitsFlags.LoErr);

            // Set high limits
            SetLimit(L.BackoffDistance, LimitCheck.HiError, 0.15);
            // Humidity range is capped at 95, which matches the high of _humidityStepLimits.
            SetLimit(L.HumidityRange, LimitCheck.HiError, 95);

            // Force is capped at 50, the same magnitude as the normal-force arrays.
            SetLimit(L.Force, LimitCheck.HiError, 50);

            //
            // Load ranges and range limits
            //
            Stream stream = InstrumentArData.Instance.GetResourceStream(@"ArGeneralLimits.xml");
            // Definitions are loaded after the hard-coded records and before StoreGapLimits. The
            // captured gap maximum is therefore whatever the Gap record holds once this resource
            // has been read.
            this.LoadLimitsDefinitions(stream);

            //
            // Store Gap values
            //
            StoreGapLimits();

            //
            // OSP limits
            //
            this.AddLimits(L.OrthoDisplacementRange, 0x00000046, _ospAxialDisplacementLimits);
            // Double.MinValue is the most negative double, so these ortho strain ranges start
            // unbounded. SetAxialStrainLimits replaces their bounds from OrthoDisplacementRange.
            this.AddLimits(L.OrthoStrainRange, 0x00000046, new double[] { 0, Double.MaxValue, Double.MinValue, 0, 0 });
            this.AddLimits(L.OrthoStrainPercentRange, 0x00000046, new double[] { 0, Double.MaxValue, Double.MinValue, 0, 0 });

            this.AddLimits(L.DisplacementZeroRange, 0x00000046, _ospshearDisplacementLimits);
            this.AddLimits(L.DisplacementOSPRange, 0x00000046, _ospAxialDisplacementLimits);

            // Placeholder bounds that SetStrainLimits overwrites from displacement and
            // strainFactor.
            this.AddLimits(L.DynamicStrainZero, 0x00000046, new double[] { 0, Double.MaxValue, Double.MinValue, 0, 0 });
            this.AddLimits(L.DynamicStrainZeroPercent, 0x00000046, new double[] { 0, Double.MaxValue, Double.MinValue, 0, 0 });

            this.AddLimits(L.OrthoFreqRange, 0x00000006, _ospFreqLimits);
            this.AddLimits(L.OrthoFreqHzRange, 0x00000006, _ospFreqHzLimits);

            // Resultant and maximum-steady-time ranges run from 0 to Double.MaxValue, so they have
            // no practical high bound.
            this.AddLimits(L.OrthoResultantDisplacementRange, 0x00000004, new double[] { 0, Double.MaxValue, 0, 0, 0 });
            this.AddLimits(L.OrthoResultantStrainPercentRange, 0x00000004, new double[] { 0, Double.MaxValue, 0, 0, 0 });
            this.AddLimits(L.OrthoResultantStrainRange, 0x00000004, new double[] { 0, Double.MaxValue, 0, 0, 0 });
            this.AddLimits(L.OrthoStrainRatioRange, 0x00000006, _ospStrainRatioLimits);
            this.AddLimits(L.OrthoMaxStdyTimeRange, 0x00000004, new double[] { 0, Double.MaxValue, 0, 0, 0 });

            // Uses the same flag word as PumpSyringeDiameter.
            this.AddLimits(L.OversamplingFactorRange, 0x00000086, _oversamplingFactorLimits);
        }
        #endregion // Constructors

        #region Public functions

        /// <summary>
        /// Builds a bare instance and shares the instrument and the _instrumentLimits dictionary by
        /// reference. The clone subscribes to no instrument or geometry events.
        /// </summary>
        public override object Clone()
        {
            ArLimits clone = new ArLimits();

            clone._instrument = _instrument;
            // The snapshot dictionary is one object shared by the original and the clone, not a
            // copy.
            clone._instrumentLimits = _instrumentLimits;

            //
            // Clone generic features
            //
            this.CloneLimits(clone);

            return clone;

        }
        /// <summary>
        /// Connect self to instruments
        /// </summary>
        public void ConnectToInstrument()
        {
            // Subscribes only when the instrument is a full instrument and online. Otherwise the
            // limits stay as built and no handlers are attached.
            if ((_instrument != null) && _instrument.IsFullInstrument && _instrument.IsOnline)
            {
                _instrument.TemperatureControlInternal.TemperatureRangeChanged += TemperatureControlTemperatureRangeChanged;
                _instrument.RequiredControl.OvenStateChanged += this.OvenStateChanged;
                IArAccessories accessories = _instrument.Accessories;
                if (accessories != null)
                {
                    accessories.DeviceChanged += new EventHandler<AccessoriesChangedEventArgs>(AccessoriesDeviceChanged);
                    // Pulls in the current accessories' limits at once rather than waiting for the
                    // first DeviceChanged event.
                    AccessoriesDeviceChanged();     // Add accessory stuff
                }
                // Gap changes rescale the instrument-gap strain, rate, stress and iso strain
                // limits. This handler is removed in Dispose, not in DisconnectFromInstrument.
                _instrument.GapControl.GapChanged += GapControlGapChanged;
            }
        }

        /// <summary>
        /// Adapts the accessory event signature to the parameterless overload.
        /// </summary>
        private void AccessoriesDeviceChanged(object sender, AccessoriesChangedEventArgs e)
        {
            AccessoriesDeviceChanged();
        }
        /// <summary>
        /// Disconnect self from instruments
        /// </summary>
        public void DisconnectFromInstrument()
        {
            // Uses the same full-and-online test as ConnectToInstrument. The handlers are only
            // removed when that test still holds.
            if ((_instrument != null) && _instrument.IsFullInstrument && _instrument.IsOnline)
            {
                _instrument.TemperatureControlInternal.TemperatureRangeChanged -= TemperatureControlTemperatureRangeChanged;
                _instrument.RequiredControl.OvenStateChanged -= this.OvenStateChanged;
                IArAccessories accessories = _instrument.Accessories;
                if (accessories != null)
                {
                    // A delegate created from the same method and target compares equal, so
                    // removing a fresh delegate unsubscribes the earlier one.
                    accessories.DeviceChanged -= new EventHandler<AccessoriesChangedEventArgs>(AccessoriesDeviceChanged);
                }
            }
        }

        /// <summary>
        /// Copies the current Gap high-error bound into MaxGapLimit. geometryUpdate calls it before
        /// LimitGapOnOvenState so the 25e-3 oven cap is never captured as the maximum.
        /// </summary>
        public void StoreGapLimits()
        {
            LimitsRecord gap = GetLimits(L.Gap);
            gap.GetLimit(LimitCheck.HiError, out double gapHigh);
            this.MaxGapLimit = gapHigh;
        }
        /// <summary>
        /// Carries AccessoryLimitValuesChanged through Events.Changed once per
        /// UpdateAccessoryLimits call in which any existing bound moved.
        /// </summary>
        public class AccessoryLimitsValueChangedEventArgs : SingleEventArgs
        {
            public AccessoryLimitsValueChangedEventArgs() : base(
                SingleEventMessageID.AccessoryLimitValuesChanged)
            {
            }
        }

        #endregion

        #region internal functions
        /// <summary>
        /// Exposes the base AddLimits to callers outside this class with the same arguments.
        /// </summary>
        public void AddAccessoryLimits(System.Guid id, UInt32 flags, double[] values)
        {
            base.AddLimits(id, flags, values);
        }
        /// <summary>
        /// When the instrument and its accessory collection are present, each accessory updates or
        /// adds its own limits. Otherwise the dielectric and electro-rheology accessories supply
        /// offline limits through static helpers that receive this object.
        /// </summary>
        public void AccessoriesDeviceChanged()
        {
            //
            // Change accessory limits
            //
            if (_instrument != null && _instrument.Accessories != null)
            {
                // Iterates GetAccessories(), although the presence test above checks the
                // Accessories property.
                foreach (IArAccessory acc in _instrument.GetAccessories())
                {
                    UpdateAccessoryLimits(acc);
                }
            }
            else
            {
                DielectricBridge.GetAccessoryLimitsOffline(this);
                ElectroRheologyAccessory.GetAccessoryLimitsOffline(this);
            }
        }
        /// <summary>
        /// Refreshes the limits of a single accessory whose values changed, without walking the
        /// whole accessory list.
        /// </summary>
        public void AccessoriesDeviceValuesChanged(IArAccessory accessory)
        {
            UpdateAccessoryLimits(accessory);
        }
        /// <summary>
        /// For each ID the accessory reports, an existing record has its flagged high and low
        /// bounds refreshed through UpdateLimit, and a missing record is created from the
        /// accessory's values. The change event is raised only for refreshed existing records, and
        /// only once per call.
        /// </summary>
        public void UpdateAccessoryLimits(IArAccessory accessory)
        {
            var limitIds = accessory.LimitsIds;
            bool raised = false;
            foreach (var id in limitIds)
            {
                //
                // Check if limits are part of the instrument limits.
                //
                if (HasLimit(id))
                {
                    //
                    // Limits are already in the instrument limits, so update them from the accessory.
                    //
                    var flags = accessory.GetLimitType(id);
                    // The accessory's limit type decides which bounds it owns. A bound whose flag
                    // is not set is left as it is.
                    if ((flags & LimitsRecord.LimitsFlags.HiErr) != 0)
                    {
                        if (UpdateLimit(accessory, id, LimitCheck.HiError))
                        {
                            raised = true;
                        }
                    }
                    if ((flags & LimitsRecord.LimitsFlags.LoErr) != 0)
                    {
                        if (UpdateLimit(accessory, id, LimitCheck.LoError))
                        {
                            raised = true;
                        }
                    }

                }
                //
                // Limits are not part of the instrument limits yet, so add them.
                //
                else
                {
                    //
                    // Create a limit inside the instrument limits.
                    //
                    var limit = new double[] { 1, 1, 1, 0, 0 };
                    // For example, an accessory flagging only HiErr with a high of 200 yields {1,
                    // 200, 1, 0, 0}: the low stays at the placeholder 1.
                    var flags = accessory.GetLimitType(id);
                    if ((flags & LimitsRecord.LimitsFlags.HiErr) != 0)
                    {
                        limit[1] = accessory.GetLimit(id, LimitCheck.HiError);
                    }
                    if ((flags & LimitsRecord.LimitsFlags.LoErr) != 0)
                    {
                        limit[2] = accessory.GetLimit(id, LimitCheck.LoError);
                    }
                    // The accessory's flags are cast to the raw flag word that the hex constants
                    // in the constructor also supply.
                    AddLimits(id, (uint)flags, limit);
                }
            }
            // Newly added records do not set raised, so a call that only adds records sends no
            // event.
            if (raised)
            {
                this.Events.Changed(new AccessoryLimitsValueChangedEventArgs());
            }
        }
        #endregion
        #region IGenericLimits Members

        /// <summary>
        /// Runs in one transaction. It rewires geometry factor events, snapshots instrument ranges
        /// on first use, applies instrument and geometry caps, and recalculates dependent limits.
        /// </summary>
        protected override void geometryUpdate(IGeometry geometry)
        {
            using (var t = Transaction.On(this))
            {

                // Reads CurrentGeometry before the base update runs, so the handler is detached
                // from the geometry held until now.
                DisconnectGeometryEvents();

                var rheologyGeometry = geometry as RheologyGeometry;

                if (rheologyGeometry != null)
                {
                    // Only RheologyGeometry exposes FactorsBucket. Other geometry types get no
                    // factor handler, so their constants are read only here.
                    rheologyGeometry.FactorsBucket.Events.OnChanged += GeometryFactorsChanged;
                }

                base.geometryUpdate(geometry);

                // The first call copies the RangesToStore records and Gap into _instrumentLimits.
                // ResetHighLimit and ResetLowLimit restore from these copies, and the copies are
                // taken after base.geometryUpdate.
                if (_instrumentLimits == null)
                {

                    _instrumentLimits = new Dictionary<Guid, LimitsRecord>();

                    foreach (var limitId in RangesToStore)
                    {
                        _instrumentLimits.Add(limitId, new LimitsRecord(GetLimits(limitId)));
                    }
                    _instrumentLimits.Add(L.Gap, new LimitsRecord(GetLimits(L.Gap)));
                }

                if (_instrument != null)
                {
                    //
                    // Reset low limit
                    //
                    this.ResetLowLimit(L.FrequencyHz);

                    //
                    // If pressure cell, set high limit to 50
                    //
                    if (_instrument.IsPressureCell)
                    {
                        // The pressure cell caps the frequency and velocity ranges at 50. The
                        // positive ramp becomes 0 to 50 and the negative ramp −50 to 0.
                        GetLimits(L.FrequencyHz).SetLimit(LimitCheck.HiError, 50);

                        GetLimits(L.StdyVelocity).SetLimit(LimitCheck.HiError, 50);

                        GetLimits(ArLimitId.StdyVelocityFullRangeLogRamp).SetLimit(LimitCheck.HiError, 50);

                        GetLimits(ArLimitId.StdyVelocityPositiveRangeLogRamp).SetLimit(LimitCheck.HiError, 50);
                        GetLimits(ArLimitId.StdyVelocityPositiveRangeLogRamp).SetLimit(LimitCheck.LoError, 0);

                        GetLimits(ArLimitId.StdyVelocityNegativeRangeLogRamp).SetLimit(LimitCheck.HiError, 0);
                        GetLimits(ArLimitId.StdyVelocityNegativeRangeLogRamp).SetLimit(LimitCheck.LoError, -50);

                        GetLimits(ArLimitId.StdyVelocityFullRangeLogSweep).SetLimit(LimitCheck.HiError, 50);
                    }
                    else
                    {
                        //
                        // Reset high limit
                        //
                        foreach (var rangeId in RangesToStore)
                        {
                            // Restores the snapshot high bounds that a previous pressure-cell
                            // geometry may have lowered.
                            ResetHighLimit(rangeId);
                        }

                        //
                        // Reset then edit
                        //
                        bool isBendingGeometry = GeometryArHelper.IsBendingGeometry(_instrument.CurrentGeometry);
                        // Bending geometries narrow the frequency range to 0.00001 to 16 Hz, after
                        // the reset above.
                        if (isBendingGeometry)
                        {
                            GetLimits(L.FrequencyHz).SetLimit(LimitCheck.HiError, 16);
                            GetLimits(L.FrequencyHz).SetLimit(LimitCheck.LoError, 0.00001);
                        }

                    }

                    // These extremes leave the geometry bound unchanged in Math.Max and Math.Min
                    // when the instrument is offline or the range is invalid.
                    double actTempMax = Double.MaxValue, actTempMin = Double.MinValue;
                    if (_instrument.IsOnline)
                    {
                        var accessoryRange = _instrument.TemperatureControl.TemperatureRange; // Get via ARTC, since it has the proxy 
                        if (accessoryRange.Valid)
                        {
                            actTempMax = accessoryRange.Max;
                            actTempMin = accessoryRange.Min;
                        }
                    }

                    //
                    // Set Temperature limits for geometry
                    //
                    var geom = _instrument.CurrentGeometry;
                    // A null geometry maps to a value outside every case, so it falls through to
                    // the default temperature bounds.
                    var geomType = geom == null ? (GeometryType)(-1) : geom.Type;
                    if (geomType == GeometryType.Dma)
                    {
                        LimitsRecord limits = GetLimits(GeneralLimitId.Temperature);
                        // Each branch intersects a fixed window with the temperature system's
                        // range. For example, Torsion with a system range of −100 to 400 gives
                        // bounds of −100 and 300.
                        limits.SetLimit(LimitCheck.LoError, Math.Max(-5.0, actTempMin));
                        limits.SetLimit(LimitCheck.HiError, Math.Min(150.0, actTempMax));
                    }
                    else if (geomType == GeometryType.Torsion)
                    {
                        LimitsRecord limits = GetLimits(GeneralLimitId.Temperature);
                        limits.SetLimit(LimitCheck.LoError, Math.Max(-150.0, actTempMin));
                        limits.SetLimit(LimitCheck.HiError, Math.Min(300.0, actTempMax));
                    }
                    else if (geomType == GeometryType.PressureCell)
                    {
                        LimitsRecord limits = GetLimits(GeneralLimitId.Temperature);
                        limits.SetLimit(LimitCheck.LoError, Math.Max(-10.0, actTempMin));
                        limits.SetLimit(LimitCheck.HiError, Math.Min(150.0, actTempMax));
                    }
                    else if (geomType == GeometryType.RheoImpedanceParallelPlate)
                    {

                        LimitsRecord limits = GetLimits(GeneralLimitId.Temperature);
                        limits.SetLimit(LimitCheck.LoError,  Math.Max(RheoImpedanceParallelPlateMinTemperature, actTempMin));
                        limits.SetLimit(LimitCheck.HiError,  Math.Min(RheoImpedanceParallelPlateMaxTemperature, actTempMax));
                    }
                    else
                    {
                        // Default window from the class constants, narrowed by the temperature
                        // system's range.
                        LimitsRecord limits = GetLimits(GeneralLimitId.Temperature);
                        limits.SetLimit(LimitCheck.LoError, Math.Max(DefaultLowErrTemperatureLimit, actTempMin));
                        limits.SetLimit(LimitCheck.HiError, Math.Min(DefaultHighErrorTemperatureLimit, actTempMax));
                    }

                    // Tension fixtures cap the gap at 0.06. Any other geometry gets back the
                    // snapshot high bound.
                    bool isTensionFixture = GeometryArHelper.IsTensionFixture(geom);
                    if (isTensionFixture)
                    {
                        GetLimits(L.Gap).SetLimit(LimitCheck.HiError, 0.06);
                    }
                    else
                    {
                        ResetHighLimit(L.Gap);
                    }

                    // Powder geometries allow a lower minimum force: 0.01 instead of 0.1.
                    if (geom is PowderGeometryBase)
                    {
                        GetLimits(L.ForceMinOnly).SetLimit(LimitCheck.LoError, 0.01);
                    }
                    else
                    {
                        GetLimits(L.ForceMinOnly).SetLimit(LimitCheck.LoError, 0.1);
                    }

                    // Captures the gap maximum after the fixture adjustment and before the oven
                    // cap, which the next call may apply.
                    StoreGapLimits();

                    //
                    // Set next limits with updated geometry
                    //
                    LimitGapOnOvenState();
                }
                //
                // Change dependant limits
                //
                OnKsValueChanged();
                // These recalculations run whether or not an instrument is attached. Each one
                // returns early when the geometry is not a RheologyGeometry.
                OnKtValueChanged();
                OnLinearKsValueChanged();
                OnNormalForceFactorChanged();



                // Chooses between the instrument's live gap and the geometry's gap according to
                // IsOnline.
                SetAxialStrainLimitsIsoGeometry();
            }
        }

        /// <summary>
        /// Copies the snapshot high bound back into the live record. The ID must be in
        /// _instrumentLimits, which holds only RangesToStore and Gap.
        /// </summary>
        private void ResetHighLimit(Guid rangeId)
        {
            _instrumentLimits[rangeId].GetLimit(LimitCheck.HiError, out double limit);
            GetLimits(rangeId).SetLimit(LimitCheck.HiError, limit);
        }
        /// <summary>
        /// Like ResetHighLimit, but for the low bound. It is used for FrequencyHz only.
        /// </summary>
        private void ResetLowLimit(Guid rangeId)
        {
            _instrumentLimits[rangeId].GetLimit(LimitCheck.LoError, out double limit);
            GetLimits(rangeId).SetLimit(LimitCheck.LoError, limit);
        }



        /// <summary>
        /// Removing a handler that was never added has no effect, so this is harmless for a
        /// geometry that had none.
        /// </summary>
        private void DisconnectGeometryEvents()
        {
            var geom = CurrentGeometry as RheologyGeometry;

            if (geom != null)
            {
                geom.FactorsBucket.Events.OnChanged -= GeometryFactorsChanged;
            }
        }
        /// <summary>
        /// Stores the geometry's strain constant in the inherited strainFactor, then rescales the
        /// geometry-based strain and rate limits. The instrument-gap versions are recomputed only
        /// when the instrument is online.
        /// </summary>
        private void OnKsValueChanged()
        {
            using (var t = Transaction.On(this))
            {
                var geom = CurrentGeometry as RheologyGeometry;
                if (geom != null)
                {
                    // The value kept here is read later by SetStrainLimits and SetRateLimits, so
                    // it must be set before they run.
                    strainFactor = geom.StrainConstant;

                    SetStrainLimits();
                    SetRateLimits();

                    if ((_instrument != null) && _instrument.IsOnline)
                    {
                        SetStrainInstrumentLimits();
                        SetRateInstrumentLimits();
                    }
                }
            }
        }

        /// <summary>
        /// Uses the geometry's linear strain constant, which is passed directly rather than stored
        /// in a field.
        /// </summary>
        private void OnLinearKsValueChanged()
        {
            using (var t = Transaction.On(this))
            {
                var geom = CurrentGeometry as RheologyGeometry;
                if (geom != null)
                {
                    double linearStrainFactor = geom.LinearStrainConstant;
                    SetAxialStrainLimits(linearStrainFactor);
                }
            }
        }
        /// <summary>
        /// Strain limits are the displacement limits times strainFactor, and the percentage forms
        /// are 100 times those. For example, a displacement high of 0.05 with a factor of 20 gives
        /// a strain of 1, or 100 percent.
        /// </summary>
        private void SetStrainLimits()
        {
            double limit;

            GetLimit(L.DynamicDisplacement, LimitCheck.HiError, out limit);

            SetLimit(L.DynamicStrain, LimitCheck.HiError, limit * strainFactor);
            SetLimit(L.DynamicStrainPercent, LimitCheck.HiError, limit * strainFactor * 100.0);

            GetLimit(L.DynamicDisplacement, LimitCheck.LoError, out limit);

            SetLimit(L.DynamicStrain, LimitCheck.LoError, limit * strainFactor);
            SetLimit(L.DynamicStrainPercent, LimitCheck.LoError, limit * strainFactor * 100.0);

            GetLimit(L.Displacement, LimitCheck.HiError, out limit);

            SetLimit(L.Strain, LimitCheck.HiError, limit * strainFactor);
            SetLimit(L.StrainPercent, LimitCheck.HiError, limit * strainFactor * 100.0);

            GetLimit(L.Displacement, LimitCheck.LoError, out limit);

            SetLimit(L.Strain, LimitCheck.LoError, limit * strainFactor);
            SetLimit(L.StrainPercent, LimitCheck.LoError, limit * strainFactor * 100.0);

            // Zero-strain ranges take their high bound from DisplacementZeroRange.
            GetLimit(L.DisplacementZeroRange, LimitCheck.HiError, out limit);

            SetLimit(L.DynamicStrainZero, LimitCheck.HiError, limit * strainFactor);
            SetLimit(L.DynamicStrainZeroPercent, LimitCheck.HiError, limit * strainFactor * 100.0);

            GetLimit(L.DynamicDisplacement, LimitCheck.LoError, out limit);

            SetLimit(L.DynamicStrainZero, LimitCheck.LoError, limit * strainFactor);
            SetLimit(L.DynamicStrainZeroPercent, LimitCheck.LoError, limit * strainFactor * 100.0);

        }

        /// <summary>
        /// The dynamic linear, axial increment and ortho strain ranges are each the matching
        /// displacement bound times linearStrainFactor, plus a ×100 percentage form.
        /// </summary>
        private void SetAxialStrainLimits(double linearStrainFactor)
        {
            double limit;
            GetLimit(L.DynamicDisplacementLinear, LimitCheck.HiError, out limit);

            SetLimit(L.DynamicStrainLinear, LimitCheck.HiError, limit * linearStrainFactor);
            SetLimit(L.DynamicStrainPercentLinear, LimitCheck.HiError, limit * linearStrainFactor * 100.0);

            GetLimit(L.DynamicDisplacementLinear, LimitCheck.LoError, out limit);

            SetLimit(L.DynamicStrainLinear, LimitCheck.LoError, limit * linearStrainFactor);
            SetLimit(L.DynamicStrainPercentLinear, LimitCheck.LoError, limit * linearStrainFactor * 100.0);

            GetLimit(ArLimitId.AxialDisplacementIncrement, LimitCheck.HiError, out limit);

            SetLimit(ArLimitId.AxialStrainIncrement, LimitCheck.HiError, limit * linearStrainFactor);
            SetLimit(ArLimitId.AxialStrainPercentIncrement, LimitCheck.HiError, limit * linearStrainFactor * 100.0);

            GetLimit(ArLimitId.AxialDisplacementIncrement, LimitCheck.LoError, out limit);

            SetLimit(ArLimitId.AxialStrainIncrement, LimitCheck.LoError, limit * linearStrainFactor);
            SetLimit(ArLimitId.AxialStrainPercentIncrement, LimitCheck.LoError, limit * linearStrainFactor * 100.0);

            // These overwrite the open MaxValue and MinValue bounds that the ortho strain ranges
            // were registered with.
            GetLimit(L.OrthoDisplacementRange, LimitCheck.HiError, out limit);

            SetLimit(L.OrthoStrainRange, LimitCheck.HiError, limit * linearStrainFactor);
            SetLimit(L.OrthoStrainPercentRange, LimitCheck.HiError, limit * linearStrainFactor * 100.0);

            GetLimit(L.OrthoDisplacementRange, LimitCheck.LoError, out limit);

            SetLimit(L.OrthoStrainRange, LimitCheck.LoError, limit * linearStrainFactor);
            SetLimit(L.OrthoStrainPercentRange, LimitCheck.LoError, limit * linearStrainFactor * 100.0);
        }

        /// <summary>
        /// Uses the instrument's current gap through ArGeometryGapWrapper. It does nothing when the
        /// wrapper reports itself invalid.
        /// </summary>
        private void SetAxialStrainLimitsIso()
        {
            var geom = new ArGeometryGapWrapper(_instrument);
            if (geom.IsValid)
            {
                SetAxialStrainLimitsIso(geom.GapToUse);
            }
        }

        /// <summary>
        /// Online, the gap comes from the instrument. Offline, it comes from the geometry's Gap
        /// property inside its own transaction.
        /// </summary>
        private void SetAxialStrainLimitsIsoGeometry()
        {
            if (this._instrument.IsOnline)
            {
                this.SetAxialStrainLimitsIso();
            }
            else
            {
                using (var t = Transaction.On(this))
                {
                    var geom = CurrentGeometry as RheologyGeometry;
                    if (geom != null)
                    {
                        SetAxialStrainLimitsIso(geom.Gap);
                    }
                }
            }
        }

        /// <summary>
        /// Iso strain is displacement divided by gap. A NaN or near-zero gap leaves the previous
        /// bounds in place rather than dividing by it.
        /// </summary>
        private void SetAxialStrainLimitsIso(double gap)
        {
            if (!double.IsNaN(gap) && !gap.IsZeroish())
            {
                double limit;
                GetLimit(ArLimitId.AxialDisplacementIso, LimitCheck.HiError, out limit);
                // For example, a high of 0.01 over a gap of 0.002 gives 5, which is stored as 500
                // percent.
                double limitIso = limit / gap;
                SetLimit(ArLimitId.AxialStrainIso, LimitCheck.HiError, limitIso);
                SetLimit(ArLimitId.AxialStrainPercentIso, LimitCheck.HiError, limitIso * 100.0);

                GetLimit(ArLimitId.AxialDisplacementIso, LimitCheck.LoError, out limit);
                limitIso = limit / gap;
                SetLimit(ArLimitId.AxialStrainIso, LimitCheck.LoError, limitIso);
                SetLimit(ArLimitId.AxialStrainPercentIso, LimitCheck.LoError, limitIso * 100.0);
            }
        }
        /// <summary>
        /// Same scaling as SetStrainLimits, but it uses the strain constant for the instrument's
        /// current gap and writes the separate Instrument limit IDs.
        /// </summary>
        private void SetStrainInstrumentLimits()
        {
            var instGeom = new ArGeometryGapWrapper(_instrument);
            if (instGeom.IsValid)
            {
                double limit;
                GetLimit(L.DynamicDisplacement, LimitCheck.HiError, out limit);

                SetLimit(L.DynamicStrainInstrument, LimitCheck.HiError, limit * instGeom.StrainConstant);
                SetLimit(L.DynamicStrainPercentInstrument, LimitCheck.HiError, limit * instGeom.StrainConstant * 100.0);

                GetLimit(L.DynamicDisplacement, LimitCheck.LoError, out limit);

                SetLimit(L.DynamicStrainInstrument, LimitCheck.LoError, limit * instGeom.StrainConstant);
                SetLimit(L.DynamicStrainPercentInstrument, LimitCheck.LoError, limit * instGeom.StrainConstant * 100.0);

                GetLimit(L.Displacement, LimitCheck.HiError, out limit);

                SetLimit(L.StrainInstrument, LimitCheck.HiError, limit * instGeom.StrainConstant);
                SetLimit(L.StrainPercentInstrument, LimitCheck.HiError, limit * instGeom.StrainConstant * 100.0);

                GetLimit(L.Displacement, LimitCheck.LoError, out limit);

                SetLimit(L.StrainInstrument, LimitCheck.LoError, limit * instGeom.StrainConstant);
                SetLimit(L.StrainPercentInstrument, LimitCheck.LoError, limit * instGeom.StrainConstant * 100.0);
            }
        }
        /// <summary>
        /// Rate limits are velocity limits times strainFactor. The positive ramp copies the
        /// full-range ramp, and the negative ramp mirrors it with bounds negated and swapped.
        /// </summary>
        private void SetRateLimits()
        {
            double limit;

            GetLimit(L.StdyVelocity, LimitCheck.HiError, out limit);

            SetLimit(L.StdyRate, LimitCheck.HiError, limit * strainFactor);
            SetLimit(L.StdyRateFullRange, LimitCheck.HiError, limit * strainFactor);

            GetLimit(ArLimitId.StdyVelocityFullRangeLogRamp, LimitCheck.HiError, out limit);

            // For example, a full-range ramp of 0.001 to 100 gives a positive ramp of 0.001 to 100
            // and a negative ramp of −100 to −0.001.
            SetLimit(ArLimitId.StdyVelocityPositiveRangeLogRamp, LimitCheck.HiError, limit);

            // Negation swaps the bounds: the negated full-range high becomes the negative range's
            // low.
            SetLimit(ArLimitId.StdyVelocityNegativeRangeLogRamp, LimitCheck.LoError, -limit);

            SetLimit(ArLimitId.StdyRateFullRangeLogRamp, LimitCheck.HiError, limit * strainFactor);

            SetLimit(ArLimitId.StdyRatePositiveRangeLogRamp, LimitCheck.HiError, limit * strainFactor);

            SetLimit(ArLimitId.StdyRateNegativeRangeLogRamp, LimitCheck.LoError, -limit * strainFactor);

            GetLimit(ArLimitId.StdyVelocityFullRangeLogSweep, LimitCheck.HiError, out limit);

            SetLimit(ArLimitId.StdyRateFullRangeLogSweep, LimitCheck.HiError, limit * strainFactor);

            GetLimit(L.StdyVelocity, LimitCheck.LoError, out limit);

            SetLimit(L.StdyRate, LimitCheck.LoError, limit * strainFactor);
            SetLimit(L.StdyRateFullRange, LimitCheck.LoError, limit * strainFactor);

            GetLimit(ArLimitId.StdyVelocityFullRangeLogRamp, LimitCheck.LoError, out limit);

            SetLimit(ArLimitId.StdyVelocityPositiveRangeLogRamp, LimitCheck.LoError, limit);

            SetLimit(ArLimitId.StdyVelocityNegativeRangeLogRamp, LimitCheck.HiError, -limit);

            SetLimit(ArLimitId.StdyRateFullRangeLogRamp, LimitCheck.LoError, limit * strainFactor);

            SetLimit(ArLimitId.StdyRatePositiveRangeLogRamp, LimitCheck.LoError, limit * strainFactor);

            SetLimit(ArLimitId.StdyRateNegativeRangeLogRamp, LimitCheck.HiError, -limit * strainFactor);

            GetLimit(ArLimitId.StdyVelocityFullRangeLogSweep, LimitCheck.LoError, out limit);

            SetLimit(ArLimitId.StdyRateFullRangeLogSweep, LimitCheck.LoError, limit * strainFactor);
        }


        /// <summary>
        /// Rate counterpart of SetStrainInstrumentLimits, using the gap wrapper's strain constant.
        /// </summary>
        private void SetRateInstrumentLimits()
        {
            var instGeom = new ArGeometryGapWrapper(_instrument);
            if (instGeom.IsValid)
            {
                double limit;
                GetLimit(L.StdyVelocity, LimitCheck.HiError, out limit);

                SetLimit(L.StdyRateInstrument, LimitCheck.HiError, limit * instGeom.StrainConstant);
                SetLimit(L.StdyRateFullRangeInstrument, LimitCheck.HiError, limit * instGeom.StrainConstant);

                GetLimit(L.StdyVelocity, LimitCheck.LoError, out limit);

                SetLimit(L.StdyRateInstrument, LimitCheck.LoError, limit * instGeom.StrainConstant);
                SetLimit(L.StdyRateFullRangeInstrument, LimitCheck.LoError, limit * instGeom.StrainConstant);
            }
        }

        /// <summary>
        /// Stores the geometry's stress constant in stressFactor and rescales the stress limits.
        /// The instrument-gap stress limits follow only when online.
        /// </summary>
        private void OnKtValueChanged()
        {

            using (var t = Transaction.On(this))
            {
                var geom = CurrentGeometry as RheologyGeometry;
                if (geom != null)
                {
                    stressFactor = geom.StressConstant;

                    SetStressLimits();

                    if ((_instrument != null) && _instrument.IsOnline)
                    {
                        SetStressInstrumentLimits();
                    }
                }
            }
        }
        /// <summary>
        /// Torque bounds are copied into the positive torque range and negated into the negative
        /// one. Stress bounds are torque times stressFactor. For example, a torque high of 0.2 with
        /// a factor of 1000 gives a stress high of 200 and a negative-range low of −200.
        /// </summary>
        private void SetStressLimits()
        {
            double limit;

            GetLimit(L.Torque, LimitCheck.HiError, out limit);

            SetLimit(L.TorquePositive, LimitCheck.HiError, limit);
            SetLimit(L.TorqueNegative, LimitCheck.LoError, -limit);
            SetLimit(L.Stress, LimitCheck.HiError, limit * stressFactor);
            SetLimit(L.StressFullRange, LimitCheck.HiError, limit * stressFactor);
            SetLimit(L.StressPositiveRange, LimitCheck.HiError, limit * stressFactor);
            SetLimit(L.StressNegativeRange, LimitCheck.LoError, -limit * stressFactor);

            GetLimit(L.Torque, LimitCheck.LoError, out limit);

            SetLimit(L.TorquePositive, LimitCheck.LoError, limit);
            SetLimit(L.TorqueNegative, LimitCheck.HiError, -limit);
            SetLimit(L.Stress, LimitCheck.LoError, limit * stressFactor);
            SetLimit(L.StressFullRange, LimitCheck.LoError, limit * stressFactor);
            SetLimit(L.StressPositiveRange, LimitCheck.LoError, limit * stressFactor);
            SetLimit(L.StressNegativeRange, LimitCheck.HiError, -limit * stressFactor);

            // Dynamic stress follows dynamic torque with the same factor.
            GetLimit(L.DynamicTorque, LimitCheck.HiError, out limit);

            SetLimit(L.DynamicStress, LimitCheck.HiError, limit * stressFactor);

            GetLimit(L.DynamicTorque, LimitCheck.LoError, out limit);

            SetLimit(L.DynamicStress, LimitCheck.LoError, limit * stressFactor);
        }
        /// <summary>
        /// Stress counterpart of SetStrainInstrumentLimits, using the gap wrapper's stress
        /// constant.
        /// </summary>
        private void SetStressInstrumentLimits()
        {
            var instGeom = new ArGeometryGapWrapper(_instrument);
            if (instGeom.IsValid)
            {
                double limit;
                GetLimit(L.Torque, LimitCheck.HiError, out limit);

                SetLimit(L.StressInstrument, LimitCheck.HiError, limit * instGeom.StressConstant);
                SetLimit(L.StressFullRangeInstrument, LimitCheck.HiError, limit * instGeom.StressConstant);

                GetLimit(L.Torque, LimitCheck.LoError, out limit);

                SetLimit(L.StressInstrument, LimitCheck.LoError, limit * instGeom.StressConstant);
                SetLimit(L.StressFullRangeInstrument, LimitCheck.LoError, limit * instGeom.StressConstant);

                GetLimit(L.DynamicTorque, LimitCheck.HiError, out limit);

                SetLimit(L.DynamicStressInstrument, LimitCheck.HiError, limit * instGeom.StressConstant);

                GetLimit(L.DynamicTorque, LimitCheck.LoError, out limit);

                SetLimit(L.DynamicStressInstrument, LimitCheck.LoError, limit * instGeom.StressConstant);
            }
        }


        /// <summary>
        /// One event can carry several scalar changes. Each is routed to its recalculation inside a
        /// single transaction, and IDs that do not match are ignored.
        /// </summary>
        private void GeometryFactorsChanged(object sender, MultipleEventArgs e)
        {
            using (var t = Transaction.On(this))
            {
                for (int i = 0; i < e.Count; i++)
                {
                    var id = ScalarEventHelper.GetScalarIdFromEventArgs(e[i]);

                    if (id == S.StressConstant)
                    {
                        OnKtValueChanged();
                    }
                    else if (id == S.StrainConstant)
                    {
                        OnKsValueChanged();
                    }
                    else if (id == S.NormalForceFactor)
                    {
                        OnNormalForceFactorChanged();
                    }
                    else if (id == S.LinearStrainConstant)
                    {
                        OnLinearKsValueChanged();
                    }
                }
            }
        }

        /// <summary>
        /// The geometry's LinearStressConstant serves as the normal-force factor for converting
        /// force bounds to stress bounds.
        /// </summary>
        private void OnNormalForceFactorChanged()
        {
            using (var t = Transaction.On(this))
            {
                var geom = CurrentGeometry as RheologyGeometry;
                if (geom != null)
                {
                    var normalForceFactor = geom.LinearStressConstant;
                    SetNormalStressLimits(normalForceFactor);
                }
            }
        }

        /// <summary>
        /// Normal stress bounds are the force bounds times the factor. For example, a force high of
        /// 50 with a factor of 2 gives 100.
        /// </summary>
        private void SetNormalStressLimits(double normalForceFactor)
        {
            double limit;

            GetLimit(ArLimitId.NormalForceLimit, LimitCheck.HiError, out limit);

            SetLimit(ArLimitId.NormalStressLimit, LimitCheck.HiError, limit * normalForceFactor);

            GetLimit(ArLimitId.NormalForceLimit, LimitCheck.LoError, out limit);

            SetLimit(ArLimitId.NormalStressLimit, LimitCheck.LoError, limit * normalForceFactor);
        }

        /// <summary>
        /// Selects a fixed temperature window by geometry class, then intersects it with the new
        /// system range. Nothing is written when the range is invalid.
        /// </summary>
        private void TemperatureControlTemperatureRangeChanged(object sender, TemperatureSystemChangedEventArgs e)
        {
            if (_instrument != null)
            {
                var tempRange = _instrument.TemperatureControl.TemperatureRange;
                // The extremes only matter when the range is invalid, and in that case the write
                // below is skipped.
                double actTempMax = Double.MaxValue, actTempMin = Double.MinValue;
                
                if (tempRange.Valid)
                {
                    actTempMax = tempRange.Max;
                    actTempMin = tempRange.Min;
                }

                double lowLimit = DefaultLowErrTemperatureLimit;
                double highLimit = DefaultHighErrorTemperatureLimit;
                // These windows are chosen by class here, whereas geometryUpdate chooses its
                // windows by GeometryType.
                if (_instrument.CurrentGeometry is ArHighSensitivityPressureCell)
                {
                    lowLimit = -5;
                    highLimit = 150;
                }
                else if (_instrument.CurrentGeometry is ArExtensionalFixture)
                {
                    lowLimit = -150;
                    highLimit = 300;
                }
                else if (_instrument.CurrentGeometry is ArOspDoubleConcentricCylinders)
                {
                    lowLimit = -10;
                    highLimit = 150;
                }

                //When the instrument is online a change in the range will cause a change to the limit.  When were
                //offline we don't want to touch the limits
                if (tempRange.Valid)
                {
                    // For example, a window of −150 to 300 with a system range of −50 to 200
                    // yields −50 and 200.
                    SetLimit(GeneralLimitId.Temperature, LimitCheck.LoError, Math.Max(lowLimit, actTempMin));
                    SetLimit(GeneralLimitId.Temperature, LimitCheck.HiError, Math.Min(highLimit, actTempMax));
                }
            }
        }

        /// <summary>
        /// A new gap changes every instrument-gap constant, so all four gap-dependent sets are
        /// recomputed together in one transaction.
        /// </summary>
        private void GapControlGapChanged(object sender, GapChangedEventArgs e)
        {
            using (var t = Transaction.On(this))
            {
                SetStrainInstrumentLimits();
                SetRateInstrumentLimits();
                SetStressInstrumentLimits();
                SetAxialStrainLimitsIso();
            }
        }

        /// <summary>
        /// Reapplies the gap cap whenever the oven state changes, while an instrument is attached.
        /// </summary>
        private void OvenStateChanged(object sender, OvenStateEventArgs e)
        {
            if (_instrument != null)
            {
                LimitGapOnOvenState();
            }
        }

        /// <summary>
        /// Closed or part-open oven doors cap the gap at 25e-3. Otherwise the stored MaxGapLimit
        /// from StoreGapLimits is restored.
        /// </summary>
        private void LimitGapOnOvenState()
        {
            var OvenState = _instrument.RequiredControl.OvenStatus;
            if (OvenState == OvenState.DoorsClosed || OvenState == OvenState.DoorsPartOpen)
            {
                SetLimit(L.Gap, LimitCheck.HiError, 25e-3);
            }
            else
            {
                SetLimit(L.Gap, LimitCheck.HiError, MaxGapLimit);
            }
        }
        #endregion
        #region Private functions

        /// <summary>
        /// Default flag word for the full-range ramp and sweep IDs.
        /// </summary>
        private void AddControlledVariableLimitsLog(Guid rangeId)
        {
            this.AddLimits(rangeId, 0x00000026, _controlledVariableLimits);
        }
        /// <summary>
        /// Used where the caller needs a flag word other than the default.
        /// </summary>
        private void AddControlledVariableLimitsLog(Guid rangeId, UInt32 limitsFlags)
        {
            this.AddLimits(rangeId, limitsFlags, _controlledVariableLimits);
        }

        //
        // Private Members
        //
        private ArInstrument _instrument;
        /// <summary>
        /// Null until the first geometryUpdate, and shared by reference with any clone.
        /// </summary>
        private Dictionary<Guid, LimitsRecord> _instrumentLimits;
        /// <summary>
        /// Ensures the unhooking in Dispose runs at most once.
        /// </summary>
        private bool _alreadyDisposed;
        #endregion // Private functions

        #region IDispose

        /// <summary>
        /// Managed cleanup detaches the geometry, instrument and gap handlers, then releases the
        /// instrument. The base dispose always runs because it is in the finally block.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            try
            {
                if (!_alreadyDisposed)
                {
                    if (isDisposing)
                    {
                        this.DisconnectGeometryEvents();
                        this.DisconnectFromInstrument();
                        if (_instrument != null && _instrument.IsFullInstrument && _instrument.IsOnline)
                        {
                            // The gap handler is attached in ConnectToInstrument but not removed
                            // by DisconnectFromInstrument, so it is detached here.
                            _instrument.GapControl.GapChanged -= GapControlGapChanged;

                        }
                        // Later handlers and methods test _instrument for null, so clearing it
                        // stops them from touching the instrument.
                        _instrument = null;
                    }

                    //
                    // Done!
                    //
                    _alreadyDisposed = true;
                }
            }
            finally
            {
                base.Dispose(isDisposing);
            }
        }
        #endregion
        #region Internal Only Stuff
        /// <summary>
        /// Public statics, registered in the constructor for the microscope frame rate, both
        /// exposure times and gain.
        /// </summary>
        public static readonly double[] MicroscopeFrameRateLimits = { 1, 88, 0.01, 0, 0 };
        public static readonly double[] MicroscopeExposureTimeLimits = { 1, 60000, 26E-3, 0, 0 };
        public static readonly double[] MicroscopeGainLimits = { 1, 35, 0, 0, 0 };

        /// <summary>
        /// Ranges whose instrument-level bounds are snapshot on the first geometryUpdate and
        /// restored when a geometry lifts its caps. Gap is snapshot separately.
        /// </summary>
        private static readonly List<Guid> RangesToStore = new List<Guid> {
            L.FrequencyHz,
            L.StdyVelocity,
            ArLimitId.StdyVelocityFullRangeLogRamp,
            ArLimitId.StdyVelocityFullRangeLogSweep,
        };

        /// <summary>
        /// Default low temperature bound, used where a geometry has no window of its own.
        /// </summary>
        public static readonly double DefaultLowErrTemperatureLimit = -160;
        public static readonly double DefaultUpperErrTemperatureLimit = 600;

        /// <summary>
        /// Reads the current bound and the accessory's value. It writes and returns true only when
        /// the accessory's value is a number and not roughly equal to the current one, judged by
        /// EqualishTo.
        /// </summary>
        private bool UpdateLimit(IArAccessory accessory, Guid limitId, LimitCheck limitType)
        {
            double oldLimit;
            GetLimit(limitId, limitType, out oldLimit);
            double newLimit = accessory.GetLimit(limitId, limitType);
            // A NaN from the accessory means it has no value, so the existing bound is kept.
            if (!Double.IsNaN(newLimit) && !oldLimit.EqualishTo(newLimit))
            {
                SetLimit(limitId, limitType, newLimit);
                return true;
            }
            return false;
        }
        #endregion
    }
    #endregion
}
