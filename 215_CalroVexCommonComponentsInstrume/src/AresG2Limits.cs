/*
 * Keeps a limits table for this instrument in step with three sources: configuration entries
 * (TocDef keys) in a TART dictionary, the procedure's general scalars, and the strain and stress
 * constants of the current geometry. At construction it registers fixed ranges inside one
 * transaction. For RSAG2, SIM_RAPIDE2000 and NGDMA types it then subscribes handlers to the TART
 * entries and pulls them from the server; for any other type it marks the bounds as received and
 * computes them from the built-in fallbacks in getTocDefDbl. Each handler sets a received flag and
 * calls a setter. The setter stores raw displacement, torque or velocity limits, scales them by
 * strainFactor or stressFactor, and then calls an *Instrument setter that rescales the stored raw
 * limit with the gap wrapper's constants. Geometry changes move the factors-bucket subscription
 * and recompute both factors, and Dispose removes the subscriptions that construction added.
 */
using System;
using System.Linq;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Limits table that combines TART configuration entries, DETA and HV procedure scalars, and
    /// geometry constants. It can be cloned and takes part in transactions.
    /// </summary>
    public class AresG2Limits : RheologyLimits, ITartLimits,
        CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool, ICloneable, ITransactionable
    {
        #region AresG2Limits Constructor, initialization, initAresG2Limits
        /// <summary>
        /// The instrument, its type, the TART database, its dictionary and the gap wrapper must all
        /// be assigned before initAresG2Limits runs, because the init path reads every one of them.
        /// </summary>
        public AresG2Limits(ITartInstrument ares) : base()
        {
            this.ares = ares;
            this.tartType = ares.InstrType;
            this.tart = ares.SuperTart;
            this.tartDic = this.tart.TartDic;
            this.geomWrapper = new AresGeometryGapWrapper(ares as AresG2Instrument);

            // Groups every limit change made during initialisation into one transaction on this
            // object.
            using (CalroVex.CommonComponents.General.Transaction tr = Transaction.On(this))
            {
                initAresG2Limits();
            }
        }


        /// <summary>
        /// Initializes all limits in the Ares limits class and build the TART dictionary
        /// </summary>
        void initAresG2Limits()
        {
            // The ortho frequency ranges are registered before the TART branch, because the
            // minimum-frequency handling in that branch writes LoError values to both of them.
            AddLimits(
            OrthoFreqRange, 6u, ospFreqLimits);

            AddLimits(
            OrthoFreqHzRange, 6u, ospFreqHzLimits);

            // The condition is true when the type is SIM_RAPIDE2000, RSAG2 or NGDMA. Only those
            // types subscribe to TART entries; every other type takes the else branch, which uses
            // dictionary values when present and fixed fallbacks otherwise.
            if (!((this.tartType != TartInstrType.SIM_RAPIDE2000)
                && (this.tartType != TartInstrType.RSAG2))
                || this.tartType == TartInstrType.NGDMA)
            {
                // Each TocDef set is tied to the handler that recomputes its limits. The two
                // strain sets share a handler, and so do the two stress sets. Dispose disconnects
                // the same pairs.
                initLimits(tempTDSet, this.onTempLimitChanged);
                initLimits(freqTDSet, this.onFreqLimitChanged);
                initLimits(dynamicStrainTDSet, this.onStrainLimitChanged);
                initLimits(transientStrainTDSet, this.onStrainLimitChanged);
                initLimits(dynamicStressTDSet, this.onStressLimitChanged);
                initLimits(steadyStressTDSet, this.onStressLimitChanged);
                initLimits(rateTDSet, onRateLimitChanged);
                initLimits(forceTDSet, onForceLimitChanged);

                // Asks the server for every subscribed entry, so the current configuration is
                // fetched rather than waiting for a change.
                this.refreshTart();
            }
            else
            {
                // Without subscriptions no handler would ever set these bits, and the setters
                // write a bound only when its bit is set. Setting all four strain bits and both
                // rate bits lets the fallback values be written.
                strainReceivedFlags |= StrainLimitsFlags.MaxDynStrn | StrainLimitsFlags.MaxTransStrn;
                strainReceivedFlags |= StrainLimitsFlags.MinDynStrn | StrainLimitsFlags.MinTransStrn;
                rateReceivedFlags |= RateLimitsFlags.MaxStdyRate | RateLimitsFlags.MinStdyRate;

                // Computes dynamic strain first and then transient strain, both from getTocDefDbl
                // values.
                setStrainLimits();

                // The temperature handler ignores its arguments, so a null wrapper and a default
                // TocDef are enough to run it once.
                onTempLimitChanged(null, default(TocDef));

                // Passing each frequency key runs the matching switch case: the maximum first,
                // then the minimum.
                onFreqLimitChanged(null, TocDef.CFG_MAX_FREQUENCY);
                onFreqLimitChanged(null, TocDef.CFG_MIN_FREQUENCY);

                // Each call sets one received flag, and onStressLimitChanged then calls
                // setStressLimits after its switch. After these calls both the steady and the
                // dynamic stress flags are set.
                onStressLimitChanged(null, TocDef.CFG_STEADY_STRESS_MAX);
                onStressLimitChanged(null, TocDef.CFG_STEADY_STRESS_MIN);
                onStressLimitChanged(null, TocDef.CFG_DYNAMIC_STRESS_MAX);
                onStressLimitChanged(null, TocDef.CFG_DYNAMIC_STRESS_MIN);
            }

            // The time scaling and axial rate ranges are registered for every instrument type,
            // after the TART-dependent limits.
            AddLimits(
                TimeScalingFactorRange, 6u, timeScalingFactorLimits);

            AddLimits(
                AxialRateRange, 102u, axialRateLimits);

            // DETA and HV limits, and the subscriptions that keep them current, exist only when
            // the instrument has a general scalars bucket. Dispose checks the same condition
            // before unsubscribing.
            if (ares.GeneralScalars != null)
            {
                setDetaLimits();
                setHVLimits();

                // Any change to the maximum HV voltage or to either HV frequency bound re-runs
                // setHVLimits.
                foreach (Guid hvScalar in hvScalars) ((SuperValue)ares.GeneralScalars.Bucket[hvScalar]).SuperValueChanged += new EventHandler<SuperValueChangedEventArgs>(hvScalarChng);

                ((SuperValue)ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureDETADeviceID]).SuperValueChanged += new EventHandler<SuperValueChangedEventArgs>(detaScalarChng);
            }

            this.SetLimitFlags(RheologyLimitID.Strain,   LimitsRecord.LimitsFlags.DirectReceived);
            this.SetLimitFlags(RheologyLimitID.StrainPercent, LimitsRecord.LimitsFlags.DirectReceived);

            // The DynamicStrainZero ranges are registered here. setDynamicStrainLimits later
            // overwrites their bounds together with DynamicStrain.
            AddLimits(
                DynamicStrainZero, 102u, strainZeroLimits);
            AddLimits(
                DynamicStrainZeroPercent, 102u, strainZeroPercentLimits);

            AddLimits(
                AxialStrainIso, 6u, _axialStrainIsoLimits);
            AddLimits(
                AxialStrainPercentIso, 6u, _axialStrainPercentIsoLimits);

            // Which motor ranges are registered depends on the instrument type. A rheometer gets
            // angular motor position, motor strain and the full set of ortho ranges. RSAG2 and DMA
            // get linear position tables. Any other type registers none of these.
            if (this.ares.InstrumentType == InstrumentType.Rheometer)
            {
                this.AddLimits(MotorPositionRange, 6u, motorPositionLimitsAngular);
                this.AddLimits(MotorStrainRange, 6u, strainLimits);
                this.AddLimits(OrthoStrainRange, 70u, ospStrainLimits);
                this.AddLimits(OrthoStrainPercentRange, 70u, ospStrainLimits);
                this.AddLimits(OrthoStrainRatioRange, 6u, ospStrainRatio);
                // The resultant strain ranges (plain and percent) reuse the ospStrainRatio table,
                // as OrthoStrainRatioRange does.
                this.AddLimits(OrthoResultantStrainRange, 132u, ospStrainRatio);
                this.AddLimits(OrthoResultantStrainPercentRange, 132u, ospStrainRatio);
                this.AddLimits(OrthoMaxStdyTimeRange, 6u, ospMaxStdyTimeLimits);
            }
            else if (this.ares.InstrumentType == InstrumentType.RSAG2)
            {
                // Evaluates to 100 × 343.23275 / 1000 = 34.323275. It is written as the Force
                // HiError before the RSA motor ranges are added; setForceLimits overwrites it
                // whenever it runs.
                double checkForceRSA = 100.0 * 343.23275 / 1000.0;
                this.SetLimit(RheologyLimitID.Force, LimitCheck.HiError, checkForceRSA);
                this.AddLimits(MotorPositionRange, 6u, motorPositionLimitsLinearRSA);
                this.AddLimits(MotorStrainRange, 6u, strainLimits);
            }
            else if (this.ares.InstrumentType == InstrumentType.DMA)
            {
                this.AddLimits(MotorPositionRange, 6u, motorPositionLimitsLinearDMA);
                this.AddLimits(MotorStrainRange, 6u, strainLimits);
            }
        }


        /// <summary>
        /// Requests all eight subscribed TocDef sets from the server, in the same order they were
        /// subscribed.
        /// </summary>
        void refreshTart()
        {
            refreshTocDef(tempTDSet);
            refreshTocDef(freqTDSet);
            refreshTocDef(dynamicStrainTDSet);
            refreshTocDef(transientStrainTDSet);
            refreshTocDef(dynamicStressTDSet);
            refreshTocDef(steadyStressTDSet);
            refreshTocDef(rateTDSet);
            refreshTocDef(forceTDSet);
        }

        void refreshTocDef(TocDef[] tds)
        {
            // SuperTart is cast to ITartWrap to reach PullObjectFromServer. The request is made
            // one entry at a time.
            foreach (TocDef td in tds) ((ITartWrap)ares.SuperTart).PullObjectFromServer(td);
        }
        #endregion

        #region refresh
        /// <summary>
        /// Recomputes only the limits that depend on the gap wrapper; the TART-derived raw limits
        /// are left as they are. All updates share one transaction.
        /// </summary>
        public void Refresh()
        {
            using (CalroVex.CommonComponents.General.Transaction tr = Transaction.On(this))
            {
                // The factors must be recalculated first. Every call below reads StrainConstant,
                // StressConstant or GapToUse from the wrapper.
                geomWrapper.CalculateFactors();
                updateMotorPanelLimits(geomWrapper);

                setRateLimitsInstrument();
                setSteadyStressLimitsInstrument();
                setDynamicStressLimitsInstrument();
                setTransientStrainLimitsInstrument();
                setDynamicStrainLimitsInstrument();
                setAxialStrainLimitsIso();
            }
        }
        #endregion

        #region DETA and HV related methods and properties
        /// <summary>
        /// Sets the detaLimits specifically for  the current DETA bridge
        /// </summary>
        void detaScalarChng(Object sender, SuperValueChangedEventArgs e)
        {
            // Runs when the DETA device id scalar changes. setDetaLimits first rewrites the
            // bridge-specific scalars and then reads them back.
            setDetaLimits();
        }

        void hvScalarChng(Object sender, SuperValueChangedEventArgs e)
        {
            // Runs when any scalar in hvScalars changes, and recomputes both HV ranges.
            setHVLimits();
        }

        /// <summary>
        /// Copies the voltage and frequency bounds of the selected DETA bridge from the three
        /// tables into the procedure scalars, using the bridge id as the index.
        /// </summary>
        void setDetaBridge()
        {
            int currBridge = ((SuperValue)ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureDETADeviceID]).GetInt();

            // Indices above maxBridge (4) leave the scalars unchanged; the tables have five
            // entries, 0 through 4.
            if (currBridge > maxBridge) return;

            ((SuperValue)(ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureDETAMaxVoltage])).SetNumericValue(maxDetaVolts[currBridge]);
            ((SuperValue)(ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureDETAMaxFrequency])).SetNumericValue(maxDetaFreq[currBridge]);
            ((SuperValue)(ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureDETAMinFrequency])).SetNumericValue(minDetaFreq[currBridge]);
        }

        /// <summary>
        /// setDetaBridge has to run first, because the reads below take their values from the
        /// scalars it writes. For example, bridge 2 gives a volt range of −20 to 20 and a frequency
        /// range of 20 to 2e6.
        /// </summary>
        public void setDetaLimits()
        {
            this.setDetaBridge();

            double detaMaxV = ((SuperValue)ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureDETAMaxVoltage]).GetDouble();

            // The volt range is symmetric about zero: a maximum of 3.0 gives LoError −3.0 and
            // HiError 3.0.
            this.SetLimit(RheologyLimitID.DetaVoltRange, LimitCheck.HiError, detaMaxV);
            this.SetLimit(RheologyLimitID.DetaVoltRange, LimitCheck.LoError, -detaMaxV);

            this.SetLimit(RheologyLimitID.DetaFreqRange, LimitCheck.HiError, ((SuperValue)ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureDETAMaxFrequency]).GetDouble());
            this.SetLimit(RheologyLimitID.DetaFreqRange, LimitCheck.LoError, ((SuperValue)ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureDETAMinFrequency]).GetDouble());
        }

        public void setHVLimits()
        {
            // The HV ranges are read straight from the procedure scalars; there is no bridge table
            // here. The volt range is mirrored about zero, as in setDetaLimits.
            double hvMaxV = ((SuperValue)ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureMaxERVolts]).GetDouble();

            this.SetLimit(RheologyLimitID.HVVoltRange, LimitCheck.HiError, hvMaxV);
            this.SetLimit(RheologyLimitID.HVVoltRange, LimitCheck.LoError, -hvMaxV);

            this.SetLimit(RheologyLimitID.HVFreqRange, LimitCheck.HiError, ((SuperValue)ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureMaxERFreq]).GetDouble());
            this.SetLimit(RheologyLimitID.HVFreqRange, LimitCheck.LoError, ((SuperValue)ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureMinERFreq]).GetDouble());
        }
        #endregion

        #region TART Call Backs
        /// <summary>
        /// Recomputes the temperature and temperature-rate limits from the dictionary. The
        /// arguments are unused, so any TocDef in tempTDSet, including the bridge entry, triggers a
        /// full recompute.
        /// </summary>
        void onTempLimitChanged(ITartWrap tw, TocDef tdChng)
        {
            using (CalroVex.CommonComponents.General.Transaction tr = Transaction.On(this))
            {
                // USE RENAMED BRIDGE VALUE IF IT EXISTS
                int bridge = (tartDic != null && tartDic.HasKey(TocDef.CFG_POT_TEMP_BRIDGE)) ?
                    ((SuperValue)tartDic.GetTV(TocDef.CFG_POT_TEMP_BRIDGE)).GetInt() : 0;

                // The bridge value selects the element of the per-bridge ValueList entry. With no
                // bridge entry, element 0 is used.
                double maxCfgTemp = getTocDefDbl(TocDef.CFG_POT_TEMP_MAX, (int)bridge);

                double maxCalibratedTemp = getTocDefDbl(TocDef.CFG_MAX_ALLOWED_TEST_TEMP);

                // The upper limit is the smaller of the configured and calibrated maxima. For
                // example, 600 configured and 500 calibrated give 500.
                double maxTemp = maxCfgTemp > maxCalibratedTemp ? maxCalibratedTemp : maxCfgTemp;

                double minTemp = getTocDefDbl(TocDef.CFG_POT_TEMP_MIN, (int)bridge);
                double  maxRate = getTocDefDbl(TocDef.CFG_POT_TEMP_MAXRATE, (int)bridge);
                // An extensional fixture lowers the upper limit further: to 350 for the DMA
                // fixture type, to 300 otherwise. A computed 500 therefore becomes 300 on a
                // non-DMA fixture.
                if (this.CurrentGeometry is AresG2ExtensionalFixture)
                {
                    double maxExtFixtureTemp = ((this.CurrentGeometry as AresG2ExtensionalFixture).FixtureType == AresG2ExtensionalFixture.ExtensionalFixtureType.DMA) ? 350.0 : 300.0;
                    if (maxTemp > maxExtFixtureTemp)
                        maxTemp = maxExtFixtureTemp;
                }

                this.SetLimit(GeneralLimitID.Temperature, LimitCheck.LoError, minTemp);
                this.SetLimit(GeneralLimitID.Temperature, LimitCheck.HiError, maxTemp);
                this.SetLimit(GeneralLimitID.TemperatureRate, LimitCheck.HiError, maxRate);
                this.SetLimit(GeneralLimitID.TemperatureRate, LimitCheck.LoError, maxDMADispl);
            }
        }

        /// <summary>
        /// Handles one frequency entry per call. Hz limits are the rad/s limits divided by 2π; for
        /// example, 628.3 rad/s gives 100 Hz.
        /// </summary>
        void onFreqLimitChanged(ITartWrap tw, TocDef tdChng)
        {
            using (CalroVex.CommonComponents.General.Transaction tr = Transaction.On(this))
            {
                // The value is read before the switch. For CFG_MAX_FREQUENCY on a non-RSA/DMA
                // instrument it is not used, because updateMaxFreqAres takes the maximum from the
                // geometry.
                double newFreqLimit = getTocDefDbl(tdChng);

                switch (tdChng)
                {
                    case TocDef.CFG_MAX_FREQUENCY:
                        if (!ares.IsRSADMA) updateMaxFreqAres();
                        else
                        {
                            this.SetLimit(RheologyLimitID.Frequency, LimitCheck.HiError, newFreqLimit);
                            this.SetLimit(RheologyLimitID.FrequencyHz, LimitCheck.HiError, newFreqLimit / (2.0 * Math.PI));
                        }
                        break;
                    // The minimum also becomes the LoError of both ortho frequency ranges. The
                    // maximum does not touch them.
                    case TocDef.CFG_MIN_FREQUENCY:
                        this.SetLimit(RheologyLimitID.Frequency, LimitCheck.LoError, newFreqLimit);
                        this.SetLimit(RheologyLimitID.FrequencyHz, LimitCheck.LoError, newFreqLimit / (2.0 * Math.PI));
                        this.SetLimit(OrthoFreqRange, LimitCheck.LoError, newFreqLimit);
                        this.SetLimit(OrthoFreqHzRange, LimitCheck.LoError, newFreqLimit / (2.0 * Math.PI));
                        break;
                }
            }
        }

        /// <summary>
        /// Records which strain bound arrived and recomputes that family of limits. Keys outside
        /// the four strain entries are ignored.
        /// </summary>
        void onStrainLimitChanged(ITartWrap tw, TocDef tdChng)
        {
            // The gap wrapper is refreshed before the transaction opens, so the *Instrument
            // setters called further down use current constants.
            geomWrapper.CalculateFactors();
            using (CalroVex.CommonComponents.General.Transaction tr = Transaction.On(this))
            {
                switch (tdChng)
                {
                    case TocDef.CFG_DYNAMIC_STRAIN_MAX:
                    case TocDef.CFG_DYNAMIC_STRAIN_MIN:
                        if (tdChng == TocDef.CFG_DYNAMIC_STRAIN_MAX)
                            strainReceivedFlags |= StrainLimitsFlags.MaxDynStrn;
                        else
                            strainReceivedFlags |= StrainLimitsFlags.MinDynStrn;
                        setDynamicStrainLimits();
                        break;
                    case TocDef.CFG_TRANSIENT_STRAIN_MAX:
                    case TocDef.CFG_TRANSIENT_STRAIN_MIN:
                        if (tdChng == TocDef.CFG_TRANSIENT_STRAIN_MAX)
                            strainReceivedFlags |= StrainLimitsFlags.MaxTransStrn;
                        else
                            strainReceivedFlags |= StrainLimitsFlags.MinTransStrn;
                        setTransientStrainLimits();
                        break;
                    default:
                        break;
                }
            }
        }

        #region setStrainLimits
        /// <summary>
        /// Computes dynamic limits first, then transient limits. Both are guarded by the bits
        /// already set in strainReceivedFlags.
        /// </summary>
        void setStrainLimits()
        {
            setDynamicStrainLimits();
            setTransientStrainLimits();
        }

        /// <summary>
        /// The values read from TART are replaced by fixed displacement constants chosen by
        /// instrument and geometry. Only the pressure-cell branch keeps a TART value, the minimum;
        /// every other branch replaces both.
        /// </summary>
        void setDynamicStrainLimits()
        {
            double max = getTocDefDbl(TocDef.CFG_DYNAMIC_STRAIN_MAX);
            double min = getTocDefDbl(TocDef.CFG_DYNAMIC_STRAIN_MIN);

            AresG2Couette couCur = this.CurrentGeometry as AresG2Couette;
            bool isPressureCell = couCur != null ? couCur.IsPressureCell : false;

            // RSA/DMA instruments use the linear displacement constants: 0.0015 max and 5e-8 min
            // for RSAG2, 0.01 max and 1e-8 min for the others.
            if (ares.IsRSADMA)
            {
                max = (this.ares.InstrumentType == InstrumentType.RSAG2) ? maxRSADispl : maxDMADispl;
                min = (this.ares.InstrumentType == InstrumentType.RSAG2) ? minRSADispl : minDMADispl;
            }
            else
            {
                // DMA-type geometries on this instrument use the OSP displacement range: 1e-6 to
                // 5e-5.
                if (CurrentGeometry != null && GeometryAresG2Factory.IsAresDMAGeometry(CurrentGeometry.Type))
                {
                    max = maxOSPDisp;
                    min = minOSPDisp;
                }
                else if (isPressureCell)
                {
                    max = maxPressureCellDisplacement;
                    //min stays the same for now
                }
                else
                {
                    max = maxAresDispl;
                    min = minAresDispl;
                }
            }

            // Strain-unit limits are written only when strainFactor is known. The raw displacement
            // limits further down are written even when it is NaN.
            if (!double.IsNaN(this.strainFactor))
            {
                if ((strainReceivedFlags & StrainLimitsFlags.MaxDynStrn) != 0)
                {
                    // The strain limit is the displacement times strainFactor, and the percent
                    // limit multiplies that by maxOspFreq (100). For example, 55.0 × 0.02 gives
                    // 1.1 and 110.
                    this.SetLimit(RheologyLimitID.DynamicStrain, LimitCheck.HiError, max * this.strainFactor);
                    this.SetLimit(RheologyLimitID.DynamicStrainPercent, LimitCheck.HiError, max * this.strainFactor * maxOspFreq);

                    this.SetLimit(DynamicStrainZero, LimitCheck.HiError, max * this.strainFactor);
                    this.SetLimit(DynamicStrainZeroPercent, LimitCheck.HiError, max * this.strainFactor * maxOspFreq);
                }

                if ((strainReceivedFlags & StrainLimitsFlags.MinDynStrn) != 0)
                {
                    this.SetLimit(RheologyLimitID.DynamicStrain, LimitCheck.LoError, min * this.strainFactor);
                    this.SetLimit(RheologyLimitID.DynamicStrainPercent, LimitCheck.LoError, min * this.strainFactor * maxOspFreq);

                    this.SetLimit(DynamicStrainZero, LimitCheck.LoError, min * this.strainFactor);
                    this.SetLimit(DynamicStrainZeroPercent, LimitCheck.LoError, min * this.strainFactor * maxOspFreq);
                }

                // For TART-aware geometries on non-RSA/DMA instruments, the maximum frequency is
                // refreshed and the ortho strain ranges are derived from the geometry's
                // LinearStrainConstant.
                if (CurrentGeometry is ITartGeometry && !ares.IsRSADMA)
                {
                    this.updateMaxFreqAres();
                    ITartGeometry ag = CurrentGeometry as ITartGeometry;
                    double lin = ag.LinearStrainConstant;

                    if (!double.IsNaN(lin))
                    {
                        this.SetLimit(OrthoStrainRange, LimitCheck.LoError, minOSPDisp * lin);
                        this.SetLimit(OrthoStrainRange, LimitCheck.HiError, maxOSPDisp * lin);
                        this.SetLimit(OrthoStrainPercentRange, LimitCheck.LoError, minOSPDisp * lin * maxOspFreq);
                        this.SetLimit(OrthoStrainPercentRange, LimitCheck.HiError, maxOSPDisp * lin * maxOspFreq);
                    }

                    // With an orientation angle, the DynamicStrain limits set above are
                    // overwritten with the OSP displacement range times the linear constant. This
                    // step must stay after the general assignment.
                    if (geomWrapper.HasOrientationAngle)
                    {
                        double maxLin = maxOSPDisp * lin;
                        double minLin = minOSPDisp * lin;

                        SetLimit(RheologyLimitID.DynamicStrain, LimitCheck.HiError, maxLin);
                        SetLimit(RheologyLimitID.DynamicStrainPercent, LimitCheck.HiError, maxLin * maxOspFreq);

                        SetLimit(RheologyLimitID.DynamicStrain, LimitCheck.LoError, minLin);
                        SetLimit(RheologyLimitID.DynamicStrainPercent, LimitCheck.LoError, minLin * maxOspFreq);
                    }
                }
            }

            // The raw displacement bounds are stored before setDynamicStrainLimitsInstrument runs,
            // because that method reads them back.
            if ((strainReceivedFlags & StrainLimitsFlags.MaxDynStrn) != 0)
            {
                this.SetLimit(RheologyLimitID.DynamicDisplacement, LimitCheck.HiError, max);
            }

            if ((strainReceivedFlags & StrainLimitsFlags.MinDynStrn) != 0)
            {
                this.SetLimit(RheologyLimitID.DynamicDisplacement, LimitCheck.LoError, min);
            }

            this.setDynamicStrainLimitsInstrument();
        }

        /// <summary>
        /// Builds a symmetric motor strain range of ±(displacement limit × gap strain constant). A
        /// negative constant is clamped to 0, which collapses the range to 0..0. For example, 55 ×
        /// 0.01 gives −0.55 to 0.55.
        /// </summary>
        void updateMotorPanelLimits(AresGeometryGapWrapper gapWrap)
        {
            double displLimit = ares.IsRSADMA ? maxRSADispl : maxAresDispl;
            double constForLimit = gapWrap.StrainConstant < 0 ? 0.0 : gapWrap.StrainConstant;

            SetLimit(MotorStrainRange, LimitCheck.LoError, -displLimit * constForLimit);
            SetLimit(MotorStrainRange, LimitCheck.HiError, displLimit * constForLimit);
        }

        /// <summary>
        /// Converts the stored DynamicDisplacement bounds to instrument strain, using the gap
        /// wrapper's strain constant instead of strainFactor. Nothing is written when the wrapper
        /// is invalid or its constant is NaN.
        /// </summary>
        void setDynamicStrainLimitsInstrument()
        {
            double insMax;
            this.GetLimit(RheologyLimitID.DynamicDisplacement, LimitCheck.HiError, out insMax);
            double insMin;
            this.GetLimit(RheologyLimitID.DynamicDisplacement, LimitCheck.LoError, out insMin);

            if (geomWrapper.IsValid)
            {
                if (!double.IsNaN(geomWrapper.StrainConstant))
                {
                    if ((strainReceivedFlags & StrainLimitsFlags.MaxDynStrn) != 0)
                    {
                        this.SetLimit(RheologyLimitID.DynamicStrainInstrument, LimitCheck.HiError, insMax * geomWrapper.StrainConstant);
                        // As elsewhere, the percent variant is the strain value multiplied by
                        // maxOspFreq (100).
                        this.SetLimit(RheologyLimitID.DynamicStrainPercentInstrument, LimitCheck.HiError, insMax * geomWrapper.StrainConstant * maxOspFreq);
                    }

                    if ((strainReceivedFlags & StrainLimitsFlags.MinDynStrn) != 0)
                    {
                        this.SetLimit(RheologyLimitID.DynamicStrainInstrument, LimitCheck.LoError, insMin * geomWrapper.StrainConstant);
                        this.SetLimit(RheologyLimitID.DynamicStrainPercentInstrument, LimitCheck.LoError, insMin * geomWrapper.StrainConstant * maxOspFreq);
                    }
                }
            }
        }

        /// <summary>
        /// Computes transient limits from the TART transient strain entries. With no dictionary
        /// entry the fallbacks are 1.0 and 1e-7.
        /// </summary>
        void setTransientStrainLimits()
        {
            double max = getTocDefDbl(TocDef.CFG_TRANSIENT_STRAIN_MAX);
            double min = getTocDefDbl(TocDef.CFG_TRANSIENT_STRAIN_MIN);

            // RSA and DMA types divide the TART values by 1000; for example, 1.5 becomes 0.0015.
            if (TartInstrumentBase.IsRSA(this.tartType) || TartInstrumentBase.IsDMA(this.tartType))
            {
                max *= (1.0 / 1000.0);
                min *= (1.0 / 1000.0);
                // A maximum of exactly 0 after scaling falls back to the instrument's displacement
                // constant: 0.0015 for RSAG2, 0.01 otherwise.
                if (max == 0.0) max = (this.ares.InstrumentType == InstrumentType.RSAG2) ? maxRSADispl : maxDMADispl;

                if ((strainReceivedFlags & StrainLimitsFlags.MaxTransStrn) != 0)
                    this.SetLimit(RheologyLimitID.DynamicDisplacementLinear, LimitCheck.HiError, max);
                if ((strainReceivedFlags & StrainLimitsFlags.MinTransStrn) != 0)
                    this.SetLimit(RheologyLimitID.DynamicDisplacementLinear, LimitCheck.LoError, min);

                // DMA types also copy the scaled bounds into Displacement, which
                // setTransientStrainLimitsInstrument reads.
                if (TartInstrumentBase.IsDMA(this.tartType))
                {
                    if ((strainReceivedFlags & StrainLimitsFlags.MaxTransStrn) != 0)
                        this.SetLimit(RheologyLimitID.Displacement, LimitCheck.HiError, max);
                    if ((strainReceivedFlags & StrainLimitsFlags.MinTransStrn) != 0)
                        this.SetLimit(RheologyLimitID.Displacement, LimitCheck.LoError, min);
                }
            }
            else
            {
                // On other instruments a zero maximum falls back to 55.0, and the bounds go
                // straight into Displacement.
                if (max == 0.0) max = maxAresDispl;

                if ((strainReceivedFlags & StrainLimitsFlags.MaxTransStrn) != 0)
                    this.SetLimit(RheologyLimitID.Displacement, LimitCheck.HiError, max);
                if ((strainReceivedFlags & StrainLimitsFlags.MinTransStrn) != 0)
                    this.SetLimit(RheologyLimitID.Displacement, LimitCheck.LoError, min);
            }

            // The transient strain limits are the displacement bounds times strainFactor; the
            // percent limits multiply again by 100.
            if (!double.IsNaN(this.strainFactor))
            {
                if ((strainReceivedFlags & StrainLimitsFlags.MaxTransStrn) != 0)
                {
                    this.SetLimit(RheologyLimitID.Strain, LimitCheck.HiError, max * this.strainFactor);
                    this.SetLimit(RheologyLimitID.StrainPercent, LimitCheck.HiError, max * this.strainFactor * maxOspFreq);
                }

                if ((strainReceivedFlags & StrainLimitsFlags.MinTransStrn) != 0)
                {
                    this.SetLimit(RheologyLimitID.Strain, LimitCheck.LoError, min * this.strainFactor);
                    this.SetLimit(RheologyLimitID.StrainPercent, LimitCheck.LoError, min * this.strainFactor * maxOspFreq);
                }
            }

            this.setTransientStrainLimitsInstrument();
        }

        /// <summary>
        /// Rescales the stored Displacement bounds with the gap wrapper's strain constant to give
        /// the instrument-side transient strain limits.
        /// </summary>
        void setTransientStrainLimitsInstrument()
        {
            double insMax;
            this.GetLimit(RheologyLimitID.Displacement, LimitCheck.HiError, out insMax);
            double insMin;
            this.GetLimit(RheologyLimitID.Displacement, LimitCheck.LoError, out insMin);

            if (geomWrapper.IsValid)
            {
                if (!double.IsNaN(geomWrapper.StrainConstant))
                {
                    if ((strainReceivedFlags & StrainLimitsFlags.MaxTransStrn) != 0)
                    {
                        this.SetLimit(RheologyLimitID.StrainInstrument, LimitCheck.HiError, insMax * geomWrapper.StrainConstant);
                        this.SetLimit(RheologyLimitID.StrainPercentInstrument, LimitCheck.HiError, insMax * geomWrapper.StrainConstant * maxOspFreq);
                    }

                    if ((strainReceivedFlags & StrainLimitsFlags.MinTransStrn) != 0)
                    {
                        this.SetLimit(RheologyLimitID.StrainInstrument, LimitCheck.LoError, insMin * geomWrapper.StrainConstant);
                        this.SetLimit(RheologyLimitID.StrainPercentInstrument, LimitCheck.LoError, insMin * geomWrapper.StrainConstant * maxOspFreq);
                    }
                }
            }
        }
        #endregion

        #region Axial Strain 
        /// <summary>
        /// Recomputes the isothermal axial strain limits from fixed bounds of 0.1 and 1e-6. RSA
        /// multiplies by the wrapper's strain constant; other types divide by GapToUse. For
        /// example, a gap of 0.5 gives a maximum of 0.2 and a percent maximum of 20.
        /// </summary>
        void setAxialStrainLimitsIso()
        {
            //Axial Strain
            double max = 0.1, min = 1e-6;

            //Axial Strain from Isothermal
            double maxAxIso = TartInstrumentBase.IsRSA(tartType) ? max * geomWrapper.StrainConstant : max / geomWrapper.GapToUse;
            // A negative result, from a negative strain constant or gap, is clamped to 0.
            if (maxAxIso < 0.0) maxAxIso = 0.0;

            //Axial Strain in Percent from Isothermal
            this.SetLimit(AxialStrainIso, LimitCheck.HiError, maxAxIso);
            this.SetLimit(AxialStrainPercentIso, LimitCheck.HiError, maxAxIso * maxOspFreq);

            double minAxIso = TartInstrumentBase.IsRSA(tartType) ? min * geomWrapper.StrainConstant : min / geomWrapper.GapToUse;
            if (minAxIso < 0.0) minAxIso = 0.0;

            //Axial Strain in Percent from Isothermal
            this.SetLimit(AxialStrainIso, LimitCheck.LoError, minAxIso);
            this.SetLimit(AxialStrainPercentIso, LimitCheck.LoError, minAxIso * maxOspFreq);
        }
        #endregion

        /// <summary>
        /// Sets the received bit for the stress entry that arrived and recomputes the matching
        /// family inside a transaction. Afterwards both families are recomputed once more outside
        /// it.
        /// </summary>
        void onStressLimitChanged(ITartWrap tw, TocDef tdChng)
        {
            using (CalroVex.CommonComponents.General.Transaction tr = Transaction.On(this))
            {
                switch (tdChng)
                {
                    case TocDef.CFG_STEADY_STRESS_MAX:
                    case TocDef.CFG_STEADY_STRESS_MIN:
                        if (tdChng == TocDef.CFG_STEADY_STRESS_MAX)
                            stressReceivedFlags |= StressLimitsFlags.MaxStdyStress;
                        else
                            stressReceivedFlags |= StressLimitsFlags.MinStdyStress;
                        setSteadyStressLimits();
                        break;
                    case TocDef.CFG_DYNAMIC_STRESS_MAX:
                    case TocDef.CFG_DYNAMIC_STRESS_MIN:
                        if (tdChng == TocDef.CFG_DYNAMIC_STRESS_MAX)
                            stressReceivedFlags |= StressLimitsFlags.MaxDynStress;
                        else
                            stressReceivedFlags |= StressLimitsFlags.MinDynStress;
                        setDynamicStressLimits();
                        break;
                    default:
                        break;
                }
            }

            // This runs for every key, ignored ones included, so any stress callback refreshes
            // both dynamic and steady stress limits.
            setStressLimits();
        }

        #region setStressLimits
        /// <summary>
        /// Computes dynamic limits first, then steady limits; each is guarded by its own received
        /// bits.
        /// </summary>
        void setStressLimits()
        {
            setDynamicStressLimits();
            setSteadyStressLimits();
        }

        void setDynamicStressLimits()
        {
            // The RSA conversion factor is chosen with IsRSA here, while setSteadyStressLimits
            // chooses it with IsRSADMAType.
            double toGram = TartInstrumentBase.IsRSA(this.tartType) ? TartInstrumentBase.F_GRAMS_PER_NEWTON_RSA :
                TartInstrumentBase.F_GRAMS_PER_NEWTON;
            double max = getTocDefDbl(TocDef.CFG_DYNAMIC_STRESS_MAX) * toGram;
            double min = getTocDefDbl(TocDef.CFG_DYNAMIC_STRESS_MIN) * toGram;

            // The stress limits are the converted torque values times stressFactor, and are
            // skipped while stressFactor is NaN.
            if (!double.IsNaN(this.stressFactor))
            {
                if ((stressReceivedFlags & StressLimitsFlags.MaxDynStress) != 0)
                    this.SetLimit(RheologyLimitID.DynamicStress, LimitCheck.HiError, max * this.stressFactor);
                if ((stressReceivedFlags & StressLimitsFlags.MinDynStress) != 0)
                    this.SetLimit(RheologyLimitID.DynamicStress, LimitCheck.LoError, min * this.stressFactor);
            }

            // The converted values are also stored as DynamicTorque, which
            // setDynamicStressLimitsInstrument reads back.
            if ((stressReceivedFlags & StressLimitsFlags.MaxDynStress) != 0)
                this.SetLimit(RheologyLimitID.DynamicTorque, LimitCheck.HiError, max);
            if ((stressReceivedFlags & StressLimitsFlags.MinDynStress) != 0)
                this.SetLimit(RheologyLimitID.DynamicTorque, LimitCheck.LoError, min);

            this.setDynamicStressLimitsInstrument();
        }

        /// <summary>
        /// Rescales the DynamicTorque bounds with the gap wrapper's stress constant. Nothing is
        /// written when the wrapper is invalid or the constant is NaN.
        /// </summary>
        void setDynamicStressLimitsInstrument()
        {
            double insMax;
            this.GetLimit(RheologyLimitID.DynamicTorque, LimitCheck.HiError, out insMax);
            double insMin;
            this.GetLimit(RheologyLimitID.DynamicTorque, LimitCheck.LoError, out insMin);

            if (geomWrapper.IsValid)
            {
                if (!double.IsNaN(geomWrapper.StressConstant))
                {
                    if ((stressReceivedFlags & StressLimitsFlags.MaxDynStress) != 0)
                        this.SetLimit(RheologyLimitID.DynamicStressInstrument, LimitCheck.HiError, insMax * geomWrapper.StressConstant);
                    if ((stressReceivedFlags & StressLimitsFlags.MinDynStress) != 0)
                        this.SetLimit(RheologyLimitID.DynamicStressInstrument, LimitCheck.LoError, insMin * geomWrapper.StressConstant);
                }
            }
        }

        /// <summary>
        /// Mirrors setDynamicStressLimits for steady stress: Stress and StressFullRange get the
        /// same values, and Torque keeps the unscaled converted bound.
        /// </summary>
        void setSteadyStressLimits()
        {
            double toGram = TartInstrumentBase.IsRSADMAType(this.tartType) ? TartInstrumentBase.F_GRAMS_PER_NEWTON_RSA :
                TartInstrumentBase.F_GRAMS_PER_NEWTON;
            double max = getTocDefDbl(TocDef.CFG_STEADY_STRESS_MAX) * toGram;
            double min = getTocDefDbl(TocDef.CFG_STEADY_STRESS_MIN) * toGram;

            if (!double.IsNaN(this.stressFactor))
            {
                if ((stressReceivedFlags & StressLimitsFlags.MaxStdyStress) != 0)
                {
                    this.SetLimit(RheologyLimitID.Stress, LimitCheck.HiError, max * this.stressFactor);
                    this.SetLimit(RheologyLimitID.StressFullRange, LimitCheck.HiError, max * this.stressFactor);
                }

                if ((stressReceivedFlags & StressLimitsFlags.MinStdyStress) != 0)
                {
                    this.SetLimit(RheologyLimitID.Stress, LimitCheck.LoError, min * this.stressFactor);
                    this.SetLimit(RheologyLimitID.StressFullRange, LimitCheck.LoError, min * this.stressFactor);
                }
            }

            if ((stressReceivedFlags & StressLimitsFlags.MaxStdyStress) != 0)
                this.SetLimit(RheologyLimitID.Torque, LimitCheck.HiError, max);
            if ((stressReceivedFlags & StressLimitsFlags.MinStdyStress) != 0)
                this.SetLimit(RheologyLimitID.Torque, LimitCheck.LoError, min);

            this.setSteadyStressLimitsInstrument();
        }

        /// <summary>
        /// Rescales the Torque bounds with the wrapper's stress constant into both instrument-side
        /// steady stress ranges.
        /// </summary>
        void setSteadyStressLimitsInstrument()
        {
            double insMax;
            this.GetLimit(RheologyLimitID.Torque, LimitCheck.HiError, out insMax);
            double insMin;
            this.GetLimit(RheologyLimitID.Torque, LimitCheck.LoError, out insMin);

            if (geomWrapper.IsValid)
            {
                if (!double.IsNaN(geomWrapper.StressConstant))
                {
                    if ((stressReceivedFlags & StressLimitsFlags.MaxStdyStress) != 0)
                    {
                        this.SetLimit(RheologyLimitID.StressInstrument, LimitCheck.HiError, insMax * geomWrapper.StressConstant);
                        this.SetLimit(RheologyLimitID.StressFullRangeInstrument, LimitCheck.HiError, insMax * geomWrapper.StressConstant);
                    }

                    if ((stressReceivedFlags & StressLimitsFlags.MinStdyStress) != 0)
                    {
                        this.SetLimit(RheologyLimitID.StressInstrument, LimitCheck.LoError, insMin * geomWrapper.StressConstant);
                        this.SetLimit(RheologyLimitID.StressFullRangeInstrument, LimitCheck.LoError, insMin * geomWrapper.StressConstant);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Any key other than CFG_RATE_MAX, including CFG_RATE_MIN, is treated as the minimum. The
        /// wrapper factors are recalculated first, for setRateLimitsInstrument.
        /// </summary>
        void onRateLimitChanged(ITartWrap tw, TocDef tdChng)
        {
            geomWrapper.CalculateFactors();

            using (CalroVex.CommonComponents.General.Transaction tr = Transaction.On(this))
            {
                if (tdChng == TocDef.CFG_RATE_MAX)
                {
                    rateReceivedFlags |= RateLimitsFlags.MaxStdyRate;
                }
                else
                {
                    rateReceivedFlags |= RateLimitsFlags.MinStdyRate;
                }
                setRateLimits();
            }
        }

        #region setRateLimits
        /// <summary>
        /// The maximum rate comes from CFG_RATE_MAX, scaled for RSA (the fallback is 300). The
        /// minimum is always minOSPDisp (1e-6); CFG_RATE_MIN is not read.
        /// </summary>
        void setRateLimits()
        {
            double toMR = TartInstrumentBase.IsRSA(this.tartType) ? TartInstrumentBase.F_MILLIRADS_PER_SEC : 1.0;
            double max = getTocDefDbl(TocDef.CFG_RATE_MAX) * toMR;

            // With a Peltier couette temperature device, the maximum is replaced by maxOspFreq
            // (100), whatever the configuration says.
            if (ares.TempControl != null)
            {
                if (ares.TempControl.TempDevice == TempDeviceType.PeltierCou)
                    max = maxOspFreq;
            }

            // Rate limits are the velocity bounds times strainFactor. For example, 300 × 0.02
            // gives 6, written to both StdyRate and StdyRateFullRange.
            if (!double.IsNaN(this.strainFactor))
            {
                if ((rateReceivedFlags & RateLimitsFlags.MaxStdyRate) != 0)
                {
                    this.SetLimit(RheologyLimitID.StdyRate, LimitCheck.HiError, max * this.strainFactor);
                    this.SetLimit(RheologyLimitID.StdyRateFullRange, LimitCheck.HiError, max * this.strainFactor);
                }

                if ((rateReceivedFlags & RateLimitsFlags.MinStdyRate) != 0)
                {
                    this.SetLimit(RheologyLimitID.StdyRate, LimitCheck.LoError, minOSPDisp * this.strainFactor);
                    this.SetLimit(RheologyLimitID.StdyRateFullRange, LimitCheck.LoError, minOSPDisp * this.strainFactor);
                }
            }

            // The unscaled velocity bounds go into StdyVelocity for setRateLimitsInstrument to
            // read back.
            if ((rateReceivedFlags & RateLimitsFlags.MaxStdyRate) != 0)
                this.SetLimit(RheologyLimitID.StdyVelocity, LimitCheck.HiError, max);
            if ((rateReceivedFlags & RateLimitsFlags.MinStdyRate) != 0)
                this.SetLimit(RheologyLimitID.StdyVelocity, LimitCheck.LoError, minOSPDisp);

            this.setRateLimitsInstrument();
        }

        /// <summary>
        /// Rescales the StdyVelocity bounds with the wrapper's strain constant to give the
        /// instrument-side rate ranges.
        /// </summary>
        void setRateLimitsInstrument()
        {
            double insMax;
            this.GetLimit(RheologyLimitID.StdyVelocity, LimitCheck.HiError, out insMax);
            double insMin;
            this.GetLimit(RheologyLimitID.StdyVelocity, LimitCheck.LoError, out insMin);

            if (geomWrapper.IsValid)
            {
                if (!double.IsNaN(geomWrapper.StrainConstant))
                {
                    if ((rateReceivedFlags & RateLimitsFlags.MaxStdyRate) != 0)
                    {
                        this.SetLimit(RheologyLimitID.StdyRateInstrument, LimitCheck.HiError, insMax * geomWrapper.StrainConstant);
                        this.SetLimit(RheologyLimitID.StdyRateFullRangeInstrument, LimitCheck.HiError, insMax * geomWrapper.StrainConstant);
                    }

                    if ((rateReceivedFlags & RateLimitsFlags.MinStdyRate) != 0)
                    {
                        this.SetLimit(RheologyLimitID.StdyRateInstrument, LimitCheck.LoError, insMin * geomWrapper.StrainConstant);
                        this.SetLimit(RheologyLimitID.StdyRateFullRangeInstrument, LimitCheck.LoError, insMin * geomWrapper.StrainConstant);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Both force keys run the same setter, which reads only the key that matches the
        /// instrument type.
        /// </summary>
        void onForceLimitChanged(ITartWrap tw, TocDef tdChng)
        {
            using (CalroVex.CommonComponents.General.Transaction tr = Transaction.On(this))
            {
                setForceLimits();
            }
        }

        void setForceLimits()
        {
            // RSA/DMA instruments read CFG_FORCE_MAX_RSA and others read CFG_FORCE_MAX. Both are
            // multiplied by the RSA grams-per-newton factor, and only HiError is set.
            TocDef foStepMaxTd = (this.ares.IsRSADMA) ? TocDef.CFG_FORCE_MAX_RSA : TocDef.CFG_FORCE_MAX;
            double foStepMax = this.getTocDefDbl(foStepMaxTd) * TartInstrumentBase.F_GRAMS_PER_NEWTON_RSA;

            this.SetLimit(RheologyLimitID.Force, LimitCheck.HiError, foStepMax);
        }

        #endregion

        #region Helper methods and properties

        #region Geometry Related Methods
        /// <summary>
        /// Moves the factors-bucket subscription to the new geometry, lets the base class apply it,
        /// and recomputes strainFactor and stressFactor with all their dependent limits. An
        /// ArgumentNullException raised inside is swallowed, leaving the limits as far as they got.
        /// </summary>
        protected override void geometryUpdate(IGeometry geometry)
        {
            try
            {
                using (CalroVex.CommonComponents.General.Transaction tr = Transaction.On(this))
                {
                    // This must run before base.geometryUpdate, because it unsubscribes from
                    // CurrentGeometry, which still holds the previous geometry at this point.
                    DisconnectGeometryEvents();

                    RheologyGeometry geom = geometry as RheologyGeometry;
                    if (geom != null)
                        geom.FactorsBucket.Events.OnChanged += new EventHandler<MultipleEventArgs>(geometryFactors_Changed);

                    base.geometryUpdate(geometry);

                    // The factors are recomputed only after the base call, so they read the new
                    // CurrentGeometry.
                    OnKsValueChanged();
                    OnKtValueChanged();
                }
            }
            catch (ArgumentNullException)
            {
            }
        }

        /// <summary>
        /// Removes this object's handler from the current geometry's factors bucket, if that
        /// geometry has one. Delegate equality matches the handler added in geometryUpdate.
        /// </summary>
        void DisconnectGeometryEvents()
        {
            RheologyGeometry geometry = CurrentGeometry as RheologyGeometry;
            if (geometry != null && geometry.FactorsBucket != null && geometry.FactorsBucket.Events != null)
            {
                geometry.FactorsBucket.Events.OnChanged -= new EventHandler<MultipleEventArgs>(geometryFactors_Changed);
            }
        }

        /// <summary>
        /// Sets strainFactor from the current geometry and recomputes strain and rate limits, which
        /// both depend on it.
        /// </summary>
        void OnKsValueChanged()
        {
            using (CalroVex.CommonComponents.General.Transaction tr = Transaction.On(this))
            {
                IRheologyGeometry geometryWithCalcs = this.CurrentGeometry as IRheologyGeometry;
                CheckParameter.ForNull(geometryWithCalcs, GetType() + ".OnKsValueChanged");
                // When CalcType holds the enum's default value the rotational StrainConstant is
                // used; any other calc type uses LinearStrainConstant.
                this.strainFactor = (geometryWithCalcs.CalcType == default(GeometryCalcType)) ? 
                    geometryWithCalcs.StrainConstant :
                    geometryWithCalcs.LinearStrainConstant;
                this.setStrainLimits();
                this.setRateLimits();
            }
        }

        /// <summary>
        /// Same choice as OnKsValueChanged, but for stressFactor, followed by both stress families.
        /// </summary>
        void OnKtValueChanged()
        {
            using (CalroVex.CommonComponents.General.Transaction tr = Transaction.On(this))
            {
                IRheologyGeometry geometryWithCalcs = this.CurrentGeometry as IRheologyGeometry;
                CheckParameter.ForNull(geometryWithCalcs, GetType() + ".OnKtValueChanged");
                this.stressFactor = (geometryWithCalcs.CalcType == default(GeometryCalcType)) ? 
                    geometryWithCalcs.StressConstant :
                    geometryWithCalcs.LinearStressConstant;
                setStressLimits();
            }
        }

        /// <summary>
        /// Reacts to a batch of geometry factor changes. Each entry's scalar id is taken from
        /// either of the two event argument types, and ids that match neither constant pair are
        /// ignored.
        /// </summary>
        void geometryFactors_Changed(object sender, MultipleEventArgs e)
        {
            using (CalroVex.CommonComponents.General.Transaction tr = Transaction.On(this))
            {
                for (int i = 0; i < e.Count; i++)
                {
                    Guid Id = Guid.Empty;

                    ScalarChangedEventArgs scEv = e[i] as ScalarChangedEventArgs;
                    if (scEv != null)
                    {
                        Id = scEv.ScalarId;
                    }
                    else
                    {
                        ScalarChangedInBucketEventArgs sbEv = e[i] as ScalarChangedInBucketEventArgs;
                        if (sbEv != null)
                        {
                            Id = sbEv.Id;
                        }
                    }

                    //if Kt value was changed, update stress factor and update appropriate limits
                    if (Id == RheologyScalarIds.StressConstant || Id == RheologyScalarIds.LinearStressConstant)
                    {
                        // A stress-constant id updates only stressFactor and skips the strain
                        // check for this entry.
                        OnKtValueChanged();
                        continue;
                    }
                    //if Ks value was changed, update strain factor and update appropriate limits
                    if (Id == RheologyScalarIds.StrainConstant || Id == RheologyScalarIds.LinearStrainConstant)
                    {
                        // A batch holding both kinds of change runs both updates, once for each
                        // matching entry.
                        OnKsValueChanged();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Sets the maximum frequency only for TART-aware geometries. The default is 100 × 2π ≈
        /// 628.3 rad/s (100 Hz); a rheometer geometry with the OSP calc type lowers it to 100
        /// rad/s, about 15.9 Hz.
        /// </summary>
        void updateMaxFreqAres()
        {
            ITartGeometry ag = CurrentGeometry as ITartGeometry;
            if (ag != null)
            {
                double maxFreq = 100.0 * 2.0 * Math.PI;
                if (ares.InstrumentType == InstrumentType.Rheometer)
                {
                    IRheologyGeometry analysisDependent = ag as IRheologyGeometry;
                    if (analysisDependent.CalcType == GeometryCalcType.OSP) maxFreq = maxOspFreq;
                }
                this.SetLimit(RheologyLimitID.Frequency, LimitCheck.HiError, maxFreq);
                this.SetLimit(RheologyLimitID.FrequencyHz, LimitCheck.HiError, maxFreq / (2.0 * Math.PI));
            }
        }

        /// <summary>
        /// The copy is built with the full constructor, so it runs its own initialisation and
        /// subscriptions. The limit values are then cloned into it.
        /// </summary>
        public override Object Clone()
        {
            AresG2Limits structCopy = new AresG2Limits(ares);
            this.CloneLimits(structCopy);

            // The received flags are copied as well, so the copy's setters write the same set of
            // bounds as this instance.
            structCopy.stressReceivedFlags = stressReceivedFlags;
            structCopy.strainReceivedFlags = strainReceivedFlags;
            structCopy.rateReceivedFlags = rateReceivedFlags;
            return structCopy;
        }


        /// <summary>
        /// Guards against a second Dispose; the first call sets it.
        /// </summary>
        bool alreadyDisposed = false;

        protected override void Dispose(bool isDisposing)
        {
            if (alreadyDisposed) return;

            // Unsubscribes exactly the handler/set pairs and scalar handlers that construction
            // subscribed. disconnectLimits skips keys that are not in the dictionary.
            if (isDisposing)
            {
                disconnectLimits(tempTDSet, this.onTempLimitChanged);
                disconnectLimits(freqTDSet, this.onFreqLimitChanged);
                disconnectLimits(dynamicStrainTDSet, this.onStrainLimitChanged);
                disconnectLimits(transientStrainTDSet, this.onStrainLimitChanged);
                disconnectLimits(dynamicStressTDSet, this.onStressLimitChanged);
                disconnectLimits(steadyStressTDSet, this.onStressLimitChanged);
                disconnectLimits(rateTDSet, onRateLimitChanged);
                disconnectLimits(forceTDSet, onForceLimitChanged);

                // Scalar handlers are removed only when GeneralScalars exists, the same condition
                // under which they were added.
                if (ares.GeneralScalars != null)
                {
                    foreach (Guid hvScalar in hvScalars) ((SuperValue)ares.GeneralScalars.Bucket[hvScalar]).SuperValueChanged -= new EventHandler<SuperValueChangedEventArgs>(hvScalarChng);

                    ((SuperValue)ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureDETADeviceID]).SuperValueChanged -= new EventHandler<SuperValueChangedEventArgs>(detaScalarChng);
                }

                // Detaches from the current geometry's factors bucket before the base class is
                // disposed.
                DisconnectGeometryEvents();
            }

            alreadyDisposed = true;
            base.Dispose();
        }

        /// <summary>
        /// Returns element ind of the ValueList stored under td when the dictionary has it.
        /// Otherwise returns a fixed fallback: for example, 600 for the temperature maximum and
        /// 2000 for either stress maximum.
        /// </summary>
        double getTocDefDbl(TocDef td, int ind = 0)
        {
            // An empty or missing dictionary uses the fallbacks. The element index matters only
            // for per-bridge temperature entries.
            if (tartDic != null && tartDic.Count > 0 && tartDic.HasKey(td))
                return ((ValueList)tartDic.GetTV(td)).GetDouble(ind);
            else
            {
                // The displacement fallbacks reuse the class constants: 55.0 and 1e-6 for dynamic
                // strain, and minOspFreq for the minimum frequency.
                switch (td)
                {
                    case TocDef.CFG_POT_TEMP_MAX:
                        return 600.0;
                    case TocDef.CFG_POT_TEMP_MIN:
                        return -160.0;
                    case TocDef.CFG_POT_TEMP_MAXRATE:
                        return 60.0;
                    case TocDef.CFG_MAX_ALLOWED_TEST_TEMP:
                        return 600.0;
                    case TocDef.CFG_MIN_FREQUENCY:
                        return minOspFreq;
                    case TocDef.CFG_DYNAMIC_STRAIN_MAX:
                        return maxAresDispl;
                    case TocDef.CFG_DYNAMIC_STRAIN_MIN:
                        return minAresDispl;
                    case TocDef.CFG_TRANSIENT_STRAIN_MAX:
                        return 1.0;
                    case TocDef.CFG_TRANSIENT_STRAIN_MIN:
                        return 1e-7;
                    case TocDef.CFG_DYNAMIC_STRESS_MAX:
                        return 2000.0;
                    case TocDef.CFG_DYNAMIC_STRESS_MIN:
                        return 0.0;
                    case TocDef.CFG_STEADY_STRESS_MAX:
                        return 2000.0;
                    case TocDef.CFG_STEADY_STRESS_MIN:
                        return 0.0;
                    case TocDef.CFG_RATE_MAX:
                        return 300.0;
                    case TocDef.CFG_RATE_MIN:
                        return 0.0;
                    case TocDef.CFG_MAX_FREQUENCY:
                        return 1000.0;
                    default:
                        // Any key without a listed fallback, such as the force entries, returns
                        // 1.0.
                        return 1.0;  //default value to avoid division by 0 in limit calculations
                }
            }
        }

        /// <summary>
        /// Uses the same instrument-type test as initAresG2Limits and does nothing for other types.
        /// A missing key is added to the dictionary before the handler is attached, so every key in
        /// the set gets a handler.
        /// </summary>
        void initLimits(TocDef[] tds, TartValue.ValueChanged valChng)
        {
            if (!((this.tartType != TartInstrType.RSAG2) && 
                (this.tartType != TartInstrType.SIM_RAPIDE2000)) ||
                this.tartType == TartInstrType.NGDMA)
            {
                foreach (TocDef td in tds)
                {
                    if (!tartDic.HasKey(td)) tartDic.Add(td, true);
                    ITartValue tv = tartDic[td];
                    tv.OnValueChanged += valChng;
                }
            }
        }

        /// <summary>
        /// Removes the handler from each key in the set that is present; absent keys are skipped.
        /// </summary>
        void disconnectLimits(TocDef[] tds, TartValue.ValueChanged valChng)
        {
            foreach (TocDef td in tds)
            {
                if (tartDic.HasKey(td))
                {
                    ITartValue tv = tartDic[td];
                    tv.OnValueChanged -= valChng;
                }
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// GUID for time scaling factor range
        /// </summary>
        public static readonly Guid TimeScalingFactorRange = new Guid("{E3EC242E-C985-4a0d-B3A4-4FC9FA1481E1}");

        /// <summary>
        /// Combined values for the axial motor rate range in angular, linear and 102 modes 
        /// </summary>
        public static readonly Guid AxialRateRange = new Guid("{0CF1E6F1-88B6-4BA7-ADA2-409DDBBE2868}");

        /// <summary>
        /// Range ids used only inside this class for the isothermal axial strain limits set by
        /// setAxialStrainLimitsIso.
        /// </summary>
        static readonly Guid AxialStrainIso = new Guid("{7BCC2113-E682-4E9E-A588-74AC997DC44B}");
        static readonly Guid AxialStrainPercentIso = new Guid("{B4B87272-67B0-4E50-B270-3A28A19F4F86}");

        /// <summary>
        /// GUID for range.
        /// </summary>
        public static readonly Guid MotorPositionRange = new Guid("{D105C444-308E-4A33-8B9D-596E9DB6564F}");

        /// <summary>
        /// GUID for range.
        /// </summary>
        public static readonly Guid MotorStrainRange = new Guid("{5E009A34-C974-49B7-B9FD-AC7041A77F88}");

        /// <summary>
        /// GUID for osp strain range.
        /// </summary>
        public static readonly Guid OrthoStrainRange = new Guid("{1D276922-501C-4389-8768-2F92A4A67E72}");

        /// <summary>
        /// GUID for osp strain range.
        /// </summary>
        public static readonly Guid OrthoStrainPercentRange = new Guid("{A4F08EAD-AE62-4033-B19C-45E8B2ABCF14}");

        /// <summary>
        /// Range id whose table, ospStrainRatio, is shared with both resultant strain ranges.
        /// </summary>
        public static readonly Guid OrthoStrainRatioRange = new Guid("{4B00A4EA-0E2F-49B9-8901-0B66E5119A4C}");
        /// <summary>
        /// Frequency range (in hertz) determined by current geometry.
        /// </summary>
        public static readonly Guid OrthoFreqRange = new Guid("{5E82BC3E-0D03-4FD2-9E8A-746D5EBD50AE}");

        /// <summary>
        /// Hz counterpart of OrthoFreqRange; its LoError is the minimum frequency divided by 2π.
        /// </summary>
        public static readonly Guid OrthoFreqHzRange = new Guid("{3E2BBDAC-6F8B-4A89-BFF0-F8351CFE8769}");

        /// <summary>
        /// Orthogonal Resultant Strain Range
        /// </summary>
        public static readonly Guid OrthoResultantStrainRange = new Guid("{6E66B12C-5A90-4E5F-90C1-C83BEE5D6EB4}");

        /// <summary>
        /// Orthogonal Resultannt Strain Range in Percent
        /// </summary>
        public static readonly Guid OrthoResultantStrainPercentRange = new Guid("{E6A1F020-620D-4DB9-B2C7-04698C13B632}");

        /// <summary>
        /// GUID for osp maximum steady time range.
        /// </summary>
        public static readonly Guid OrthoMaxStdyTimeRange = new Guid("{8AA8556A-572F-42AE-997A-49013362081D}");

        /// <summary>
        /// Range ids registered with strainZeroLimits tables. setDynamicStrainLimits keeps their
        /// bounds equal to the DynamicStrain ones.
        /// </summary>
        public static readonly Guid DynamicStrainZero = new Guid("{F06B32E7-84E6-4277-BF71-D4F79E33F416}");

        public static readonly Guid DynamicStrainZeroPercent = new Guid("{CE56E33F-665E-46DB-80DC-0ABBF1A7B053}");

        /// <summary>
        /// Five-slot table passed to AddLimits for TimeScalingFactorRange. The comments give the
        /// meaning of each slot.
        /// </summary>
        readonly double[] timeScalingFactorLimits = { 
            0.0,       //lowest time scaling factor
            1.0,       //highest time scaling factor
            0.0,       //lowest acceptable value from cow
            0.5,        //lowest acceptable value from model
            0.002     //precision
        };

        /// <summary>
        /// Five-slot table for AxialRateRange, registered with the 102u option.
        /// </summary>
        readonly double[] axialRateLimits = {
            0.001,      //Lowest axial rate. This is lower than the lowest rate in angular mode. Will get overriden based on mode
            0.05,      //Highest axial rate.
            0.0000001,  //lowest acceptable value from cow
            0.01,    //lowest acceptable value from model
            0.000001   //precision
        };

        /// <summary>
        /// Array for isothermal axial strain limits
        /// </summary>
        readonly double[] _axialStrainIsoLimits = {
        1.0,       //lowest dynamic strain
        1.0,      //highest dynamic strain
        0.0,       //lowest acceptable value from cow
        0.0,    //lowest acceptable value from model
        0.0   //precision
        };

        /// <summary>
        /// Array for isothermal axial strain percent limits
        /// </summary>
        readonly double[] _axialStrainPercentIsoLimits = {
        1.0,       //lowest dynamic strain percent
        1.0,      //highest dynamic strain percent
        0.0,       //lowest acceptable value from cow
        0.0,    //lowest acceptable value from model
        0.0   //precision
        };

        ///<summary>
        ///Angular position limits
        ///</summary>
        readonly double[] motorPositionLimitsAngular =
        { 0.001 //precision
        ,maxAresDispl //maximum axial motor travel
        ,-maxAresDispl //minimum axial motor travel
        ,maxAresDispl // instrument max
        ,-maxAresDispl // instrument min
        };

        ///<summary>
        ///Linear position limits for RSA
        ///</summary>
        readonly double[] motorPositionLimitsLinearRSA =
        { 0.001 //precision from cow
        ,maxRSADispl //maximum axial motor travel
        ,-maxRSADispl //minimum axial motor travel
        ,maxRSADispl // instrument max
        ,maxRSADispl // instrument min
        };

        ///<summary>
        ///Linear position limits for the DMA
        ///</summary>
        readonly double[] motorPositionLimitsLinearDMA =
        { 0.001 //precision from cow
        ,maxDMADispl //maximum axial motor travel
        ,-maxDMADispl //minimum axial motor travel
        ,maxDMADispl // instrument max
        ,maxDMADispl // instrument min
        };

        /// <summary>
        /// stain limits array for test live
        /// </summary>
        readonly double[] strainLimits = {
        0.1,       //lowest dynamic strain
        1.0,      //highest dynamic strain
        0.0001,       //lowest acceptable value from cow
        0.5,    //lowest acceptable value from model
        0.002   //precision
        };
        /// <summary>
        /// osp strain limits array with OSP specific values
        /// </summary>
        readonly double[] ospStrainLimits = {
        0.001,
        maxOSPDisp,
        -maxOSPDisp,
        maxOSPDisp,
        -maxOSPDisp
        };

        /// <summary>
        /// Shared by OrthoStrainRatioRange and both resultant strain ranges, so a change here
        /// affects all three.
        /// </summary>
        readonly double[] ospStrainRatio = {
        0.5,
        1.0,
        -double.Epsilon,
        1.0,
        -double.Epsilon,
        };

        /// <summary>
        /// Rad/s table for OrthoFreqRange. Its minimum slots start at minOspFreq and are later
        /// replaced by the configured minimum frequency.
        /// </summary>
        readonly double[] ospFreqLimits = {
        2 * Math.PI,
        maxOspFreq,
        minOspFreq,
        maxOspFreq,
        minOspFreq
        };

        /// <summary>
        /// The same table in Hz: maxOspFreqHz ≈ 15.92, minOspFreqHz ≈ 1.59e-6.
        /// </summary>
        readonly double[] ospFreqHzLimits = {
        2.0 * Math.PI,
        maxOspFreqHz,
        minOspFreqHz,
        maxOspFreqHz,
        minOspFreqHz
        };

        /// <summary>
        /// osp low strain 'yield' resultant limit
        /// </summary>
        readonly double[] ospStrainResultant = {
        0.01,    //lowest strain that should be observed prior to oscillation.
        1.0,      
        -double.Epsilon,
        1.0,
        -double.Epsilon
    };

        /// <summary>
        /// osp low strain 'yield' resultant maximum steady time
        /// </summary>
        readonly double[] ospMaxStdyTimeLimits = {
        1.0,    //minimum number of periods to complete
        3200.0,
        +0.0,
        3200.0,
        +0.0
    };

        /// <summary>
        /// Table for DynamicStrainZero. The percent table below is this one multiplied by 100, slot
        /// by slot: 0.1→10, 1.0→100, 0.0001→0.01, 0.5→50, 0.002→0.2.
        /// </summary>
        readonly double[] strainZeroLimits = {
        0.1,       //lowest dynamic strain
        1.0,      //highest dynamic strain
        0.0001,       //lowest acceptable value from cow
        0.5,    //lowest acceptable value from model
        0.002   //precision
        };

        readonly double[] strainZeroPercentLimits = {
        10.0,       //lowest dynamic strain
        100.0,      //highest dynamic strain
        0.01,       //lowest acceptable value from cow
        50.0,    //lowest acceptable value from model
        0.2   //precision
        };

        /// <summary>
        /// Scalars whose changes re-run setHVLimits; they are subscribed in initAresG2Limits and
        /// unsubscribed in Dispose.
        /// </summary>
        readonly Guid[] hvScalars = new Guid[] {
            RheologyScalarIds.ProcedureMaxERVolts,
            RheologyScalarIds.ProcedureMaxERFreq,
            RheologyScalarIds.ProcedureMinERFreq
        };

        /// <summary>
        /// Per-bridge DETA tables indexed by the device id scalar. All three must keep maxBridge +
        /// 1 entries.
        /// </summary>
        readonly double[] minDetaFreq = { 
            20.0,   //DNO on XP2
            75000.0, 
            20.0, //RSA 
            3e-6, //DMA_N4_STD
            3e-6  //DMA_80
        };

        readonly double[] maxDetaFreq = { 
            1e6,   //DNO on XP2
            3e7, 
            2e6, //RSA
            4e7, //DMA_N4_STD
            2e7 //DMA_80
        };

        readonly double[] maxDetaVolts = { 
            20.0,   //DNO on XP2
            10.0, 
            20.0, //RSA
            3.0, //DMA_N4_STD
            3.0  //DMA_80
        };

        /// <summary>
        /// Includes the bridge entry, so selecting another bridge also recomputes the temperature
        /// limits.
        /// </summary>
        readonly TocDef[] tempTDSet = new TocDef[] {
                TocDef.CFG_POT_TEMP_MAX,
          TocDef.CFG_POT_TEMP_MIN,
          TocDef.CFG_POT_TEMP_MAXRATE,
          TocDef.CFG_MAX_ALLOWED_TEST_TEMP,
          TocDef.CFG_POT_TEMP_BRIDGE
        };

        /// <summary>
        /// onFreqLimitChanged handles exactly these two keys.
        /// </summary>
        readonly TocDef[] freqTDSet = new TocDef[] {
                TocDef.CFG_MAX_FREQUENCY,
          TocDef.CFG_MIN_FREQUENCY
        };

        /// <summary>
        /// The dynamic and transient strain sets share onStrainLimitChanged, which uses the key to
        /// tell them apart.
        /// </summary>
        readonly TocDef[] dynamicStrainTDSet = new TocDef[] {
          TocDef.CFG_DYNAMIC_STRAIN_MAX,
          TocDef.CFG_DYNAMIC_STRAIN_MIN
          };

        readonly TocDef[] transientStrainTDSet = new TocDef[] {
          TocDef.CFG_TRANSIENT_STRAIN_MAX,
          TocDef.CFG_TRANSIENT_STRAIN_MIN
          };

        /// <summary>
        /// The dynamic and steady stress sets share onStressLimitChanged.
        /// </summary>
        readonly TocDef[] dynamicStressTDSet = new TocDef[] {
          TocDef.CFG_DYNAMIC_STRESS_MAX,
          TocDef.CFG_DYNAMIC_STRESS_MIN
          };

        readonly TocDef[] steadyStressTDSet = new TocDef[] {
          TocDef.CFG_STEADY_STRESS_MAX,
          TocDef.CFG_STEADY_STRESS_MIN
          };

        /// <summary>
        /// A change to CFG_RATE_MIN only sets the MinStdyRate bit, because the minimum itself comes
        /// from minOSPDisp.
        /// </summary>
        readonly TocDef[] rateTDSet = new TocDef[] {
          TocDef.CFG_RATE_MAX,
          TocDef.CFG_RATE_MIN
          };

        /// <summary>
        /// Either key runs setForceLimits, which reads the one that matches the instrument type.
        /// </summary>
        readonly TocDef[] forceTDSet = new TocDef[] {
          TocDef.CFG_FORCE_MAX,
          TocDef.CFG_FORCE_MAX_RSA
          };

        /// <summary>
        /// Bits that record which strain bounds have been received. A setter writes a bound only
        /// when its bit is set, so a bound never received keeps its earlier value.
        /// </summary>
        [Flags]
        enum StrainLimitsFlags
        {
            MaxDynStrn = 0x01,
            MinDynStrn = 0x02,
            MaxTransStrn = 0x04,
            MinTransStrn = 0x08
        }

        /// <summary>
        /// Same pattern for stress: separate max and min bits for dynamic and steady stress.
        /// </summary>
        [Flags]
        enum StressLimitsFlags
        {
            MaxDynStress = 0x01,
            MinDynStress = 0x02,
            MaxStdyStress = 0x04,
            MinStdyStress = 0x08
        }

        /// <summary>
        /// Rate bits; only the steady rate has bounds.
        /// </summary>
        [Flags]
        enum RateLimitsFlags
        {
            MaxStdyRate = 0x01,
            MinStdyRate = 0x02
        }

        /// <summary>
        /// The received flags start empty and are only ever OR-ed, never cleared. Clone copies
        /// them.
        /// </summary>
        StrainLimitsFlags strainReceivedFlags;
        StressLimitsFlags stressReceivedFlags;
        RateLimitsFlags rateReceivedFlags;

        /// <summary>
        /// Assigned once in the constructor from the instrument and read by every handler.
        /// </summary>
        readonly ITartDictionary tartDic;
        readonly ISuperTartDB tart;
        readonly TartInstrType tartType;

        readonly ITartInstrument ares;
        /// <summary>
        /// Supplies the strain constant, stress constant, gap and validity used by the *Instrument
        /// setters, updateMotorPanelLimits and the axial limits.
        /// </summary>
        readonly AresGeometryGapWrapper geomWrapper;

        const double minAresDispl = 1e-6;       //min displ for all types of ares (strain limits for extensional are the same as for couette)
        /// <summary>
        /// Upper ARES displacement; it is also the transient maximum used when TART gives 0.
        /// </summary>
        const double maxAresDispl = 55.0;
        const double maxPressureCellDisplacement = 0.4;
        const double minRSADispl = 5e-8;         //min displ for rsa (NOT rsa_dma)
        const double maxRSADispl = 0.0015;
        const double minDMADispl = 1e-8;         //min displ for dma (NOT rsa_dma)
        const double maxDMADispl = 0.01;
        /// <summary>
        /// The OSP displacement bounds are also used as the ortho strain, DMA-geometry and
        /// minimum-rate limits.
        /// </summary>
        const double maxOSPDisp = 0.00005;
        const double minOSPDisp = 1.0e-6;
        const double maxForceRSA = 3500.0; //Newtons

        const double maxOspFreq = 100.0; //rads per sec
        const double minOspFreq = 0.00001;
        /// <summary>
        /// Derived from the rad/s values by dividing by 2π: 100 / 6.2832 ≈ 15.92.
        /// </summary>
        const double maxOspFreqHz = maxOspFreq/ (2.0*Math.PI);
        const double minOspFreqHz = minOspFreq/ (2.0*Math.PI);
        const double ospMaxStdyTime = 3200.0;       //seconds
        /// <summary>
        /// Matches the last index of the three five-entry DETA tables.
        /// </summary>
        const int maxBridge = 4;    //highest DETA bridge index

#endregion //Fields
    }
}
