/*
 * Maintains the DMA instrument's limit table (frequency, strain, stress, force, displacement,
 * velocity and temperature bounds), deriving values from instrument dictionary entries and from
 * the mounted geometry's strain and stress constants. The constructor registers fixed ranges,
 * then, when the instrument is online, hooks value-change handlers on two TocDef sets so that
 * motor and temperature limits are recomputed inside a Transaction whenever the instrument reports
 * a change. Geometry updates swap the factors-changed subscription to the new geometry and
 * recompute both groups. Missing or out-of-range dictionary values fall back to the built-in
 * defaults in tocDefDoubleDefault, and most derived limits are rounded to four significant digits.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public class DMALimits : RheologyLimits, ITartLimits 
    {
        /// <summary>
        /// Instrument whose online state gates handler hookup; its SuperTart supplies the value
        /// dictionary and is reused by Clone to build a copy.
        /// </summary>
        private ITartInstrument dma;
        readonly ISuperTartDB tart;

        /// <summary>
        /// Range identifiers registered as custom limits; the two clamp ranges are added in
        /// initLimits and the rest in addLimits.
        /// </summary>
        public static readonly Guid ClampRefDisplacementRange = new Guid("D1228911-1289-4FE1-AD4D-8C183CA98393");
        public static readonly Guid ClampSpacerThicknessRange = new Guid("5D9B723A-2DFC-4563-9482-BBB6FB9C569D");

		public static readonly Guid ForceRampRange = new Guid("921ABCCB-6692-43D6-BC8E-6DD484EC4EF6");
		public static readonly Guid StressRampRange = new Guid("7B27154E-CF2C-4024-9BDA-D87571D3ED53");
		public static readonly Guid ForceEqRange = new Guid("69E92CAF-E23B-4D3F-9C9D-EEB0F5D56E0B");
		public static readonly Guid DisplEqRange = new Guid("668CA34E-92C1-4554-BA44-89ACFF8585BC");
        public static readonly Guid TenthsSecondsRange = new Guid("D419AE8D-5BF8-43DA-B9DE-B35AE767DD96");
        public static readonly Guid PlusMinus1000Range = new Guid("9AB26A00-E00B-41E5-B7A1-31F87ADDF3A6");
        public static readonly Guid PidPTermRange = new Guid("5EC304C3-C399-41BF-97D6-1515D2AC7E2D");
        public static readonly Guid PidIDTermRange = new Guid("C2098879-6094-46B3-9F9E-7B7DA18DC2AE");
        public static readonly Guid AutoRangeDispl = new Guid("D5DA6055-76F4-41B2-81D7-D803587A7581");

        /// <summary>
        /// The force ramp bounds also feed forceRampLimits and are reused in setSteadyStressLimits
        /// to derive the StressRampRange bounds.
        /// </summary>
        private const double minForceRampRate = 0.0;
        private const double maxForceRampRate = 4.166666666666667;
        private const double minForceEqRate = 1.634441666666667e-005;
        private const double maxForceEqRate = 4.166666666666667;
        private const double minDisplEqRate = 1.6666666666666667e-09;
        private const double maxDisplEqRate = 0.016666666666666666;

        /// <summary>
        /// Five-value limit arrays handed to AddLimits when each range is registered; they are not
        /// read anywhere else in this class.
        /// </summary>
        private readonly double[] _clampRefDisplacementLimits = new double[] { 0.0, 0.025, 0.0, 0.5, 0.002 };  // unit in meter
        private readonly double[] _clampSpacerThicknessLimits = new double[] { 0.0, 0.012, 0.0, 0.5, 0.002 }; // unit in meter
		private readonly double[] forceRampLimits = new double[] { 0.1, maxForceRampRate, minForceRampRate, 0.5, 0.002 };
		private readonly double[] stressRampLimits = new double[] { 0.1, 1.0, 1e-4, 0.5, 0.002 }; 
		private readonly double[] forceEqLimits = new double[] { 0.1, maxForceEqRate, minForceEqRate, 0.5, 0.002 };
		private readonly double[] DisplEqLimits = new double[] { 0.1, maxDisplEqRate, minDisplEqRate, 0.5, 0.002 };
        private readonly double[] tenthsSecondsLimits = new double[] { 1.0, 1000.0, 0.1, 1000.0, 0.1 };
        private readonly double[] PlusMinus1000Limits = new double[] { 1.0, 1000.0, -1000.0, 100.0, -100.0 };
        private readonly double[] pTermRange = new double[] { 0.0, 1.2, 0.2, 1.2, 0.2 };
        private readonly double[] idTermRange = new double[] { 0.0, 1.8, 0.0, 1.8, 0.0 };
        private readonly double[] idAutoRange = new double[] { 1e-5, 1e-2, 1e-6, 1e-2, 1e-6 };
        private readonly double[] forceLimits = new double[] { 0.1, 20, 1e-5, 15, 0.0001 };

        private bool alreadyDisposed = false;
        /// <summary>
        /// Significant digits kept by roundNice.
        /// </summary>
        private const int roundDigits = 4;
        /// <summary>
        /// Motor-related dictionary entries: all are watched through onMotorLimitChanged, and
        /// initLimits ensures each exists in the dictionary when online.
        /// </summary>
        private readonly TocDef[] motorTDSet =
            {
                TocDef.OscillatoryLoadingMinDisplAC,          TocDef.OscillatoryLoadingMaxDisplAC,
                TocDef.OscillatoryLoadingMinForceAC,          TocDef.OscillatoryLoadingMaxForceAC,
                TocDef.NickelLoadingMinVelocityCmd,           TocDef.NickleLoadingMaxVelocityCmd,
                TocDef.OscillatoryLoadingMinDisplDC,          TocDef.OscillatoryLoadingMaxDisplDC,
                TocDef.OscillatoryLoadingMinForceDC,          TocDef.OscillatoryLoadingMaxForceDC,
                TocDef.OscillatoryLoadingMinRAA,              TocDef.OscillatoryLoadingMaxRAA
          };
        /// <summary>
        /// Temperature-related entries watched through onTempLimitChanged; a change to any of them
        /// reruns setTempLimits.
        /// </summary>
        private readonly TocDef[] tempTDSet =
            {
                TocDef.RheoOvenSetTemperatureCmd, TocDef.RheoOvenMinTemperature, 
                TocDef.RheoOvenMaxTemperature, TocDef.RheoOvenTerminalLowTemp, 
                TocDef.RheoSubmersionHighestTemperature,
                TocDef.DMAClampSubmersionTemperatureLimitCmd
            };

        /// <summary>
        /// Order matters: the force and displacement flags and the addLimits ranges are set before
        /// initLimits hooks handlers and computes the temperature limits. Motor limits are not
        /// computed here; they first appear on Refresh, a geometry update or a motor value change.
        /// </summary>
        public DMALimits( ITartInstrument dma ) 
        {
            this.dma = dma;
            tart = dma.SuperTart;
            SetLimitFlags(RheologyLimitID.Force, LimitsRecord.LimitsFlags.Axial | LimitsRecord.LimitsFlags.AllowZero);
            SetLimitFlags(RheologyLimitID.Displacement, LimitsRecord.LimitsFlags.Axial | LimitsRecord.LimitsFlags.Hide);
            addLimits();
            initLimits(motorTDSet);
        }

        /// <summary>
        /// Registers the custom ranges with fixed starting values; DynamicForce and AutoRangeDispl
        /// are later overwritten by setDynamicStressLimits and setDynamicStrainLimits.
        /// </summary>
        private void addLimits()
        {
            AddLimits(TenthsSecondsRange, 6, tenthsSecondsLimits);
            AddLimits(PlusMinus1000Range, 6, PlusMinus1000Limits);
            AddLimits(RheologyLimitID.DynamicForce, 6, forceLimits);
            AddLimits(ForceRampRange, 6, forceRampLimits);
            AddLimits(StressRampRange, 6, stressRampLimits);
            AddLimits(ForceEqRange, 6, forceEqLimits);
            AddLimits(DisplEqRange, 6, DisplEqLimits);
            AddLimits(AutoRangeDispl, 0x46, idAutoRange);
            AddLimits(PidPTermRange, 6, pTermRange);
            AddLimits(PidIDTermRange, 6, idTermRange);
        }
        #region Dispose
        /// <summary>
        /// A second call returns at once because of alreadyDisposed. Handlers are unhooked only on
        /// the isDisposing path, and disconnectTocDefLimitChange skips entries missing from the
        /// dictionary.
        /// </summary>
        protected override void Dispose(Boolean isDisposing)
        {
            if (alreadyDisposed)
                return;
            if (isDisposing)
            {
                disconnectTocDefLimitChange(motorTDSet, onMotorLimitChanged);
                disconnectTocDefLimitChange(tempTDSet, onTempLimitChanged);
                DisconnectGeometryEvents();
            }
            alreadyDisposed = true;
            base.Dispose();     //Call base class to do its cleanup
        }
        #endregion
        #region ITransactionable
        /// <summary>
        /// Recomputes only the motor-derived limits; temperature limits are refreshed separately
        /// through setTempLimits.
        /// </summary>
        public void Refresh()
        {
            using (Transaction t = Transaction.On(this))
            {
                setMotorLimits();
            }
        }

       /// <summary>
       /// The old subscription is removed while CurrentGeometry still refers to the geometry that
       /// was current on entry, before base.geometryUpdate runs. Only RheologyGeometry instances
       /// get the factors handler. Temperature limits are recomputed before Refresh because the
       /// submersion-clamp check depends on the new geometry. An ArgumentNullException from any
       /// step ends the update silently, and steps already done stay in effect.
       /// </summary>
       protected override void geometryUpdate(ResultsHandler.InstrumentGeneral.IGeometry geometry)
        {
           try
           {
               using (Transaction t = Transaction.On(this))
               {
                   DisconnectGeometryEvents();
                   if (geometry is RheologyGeometry geom)
                   {
                       geom.FactorsBucket.Events.OnChanged += new EventHandler<MultipleEventArgs>(geometryFactors_Changed);
                   }
                   base.geometryUpdate(geometry);
                   setTempLimits();            
                   Refresh();
               }
           }
           catch (ArgumentNullException )
           {

           }
        }

        /// <summary>
        /// Removing with a freshly built delegate works because delegate equality compares target
        /// and method. The null checks avoid touching a geometry whose factors bucket or events are
        /// absent.
        /// </summary>
        private void DisconnectGeometryEvents()
        {
            if (CurrentGeometry is RheologyGeometry clamp)
            {
                if (clamp.FactorsBucket != null && clamp.FactorsBucket.Events != null)
                {
                    clamp.FactorsBucket.Events.OnChanged -= new EventHandler<MultipleEventArgs>(geometryFactors_Changed);
                }
            }
        }

        /// <summary>
        /// Any change to the geometry's factors changes the strain and stress constants, so all
        /// motor limits are recomputed.
        /// </summary>
        private void geometryFactors_Changed(object sender, MultipleEventArgs e)
        {
            using (Transaction t = Transaction.On(this))
            {
                Refresh();
            }
        }
        

        #endregion
        #region private methods

        /// <summary>
        /// subClampTemp is read as an integer from the submersion-limit entry (1 when absent) and
        /// used as the index into the multi-valued temperature entries; getTocDefDbl falls back to
        /// defaults when that index is out of range. With all defaults and a non-submersion clamp:
        /// minTemp 150, maxTemp 600, calibration 620, so the high limit is 600. With a submersion
        /// clamp maxTemp is capped at 150, giving a high limit of 150.
        /// </summary>
        private void setTempLimits()
        {
            int subClampTemp = tartDic.HasKey( TocDef.DMAClampSubmersionTemperatureLimitCmd ) ? ( (SuperValue)tartDic.GetTV( TocDef.DMAClampSubmersionTemperatureLimitCmd ) ).GetInt() : 1;
            double minTemp = getTocDefDbl( TocDef.RheoOvenTerminalLowTemp, 0 );
            double maxTemp = getTocDefDbl( TocDef.RheoOvenSetTemperatureCmd, subClampTemp );
            //check to see if the tool is a submersion clamp
            if (isSubmersionClamp)
                if (maxTemp > minTemp)
                    maxTemp = minTemp;

            // check if user calib oven limits are in place
            double maxUserCalib = getTocDefDbl( TocDef.RheoSubmersionHighestTemperature, 0 );
            // Takes the smaller of the calibrated ceiling and the oven ceiling.
            double maxAllowed = maxUserCalib > maxTemp ? maxTemp : maxUserCalib;

            double minTemperature = getTocDefDbl( TocDef.RheoOvenMinTemperature, subClampTemp );

            // setting temp ramp limits
            double maxRate = getTocDefDbl( TocDef.RheoOvenMaxTemperature, subClampTemp );
			// Only the low and high error bounds are set; other limit checks are left as they are.
			SetLimit(GeneralLimitID.Temperature, LimitCheck.LoError, minTemperature);
            SetLimit( GeneralLimitID.Temperature, LimitCheck.HiError, maxAllowed );
            SetLimit( GeneralLimitID.TemperatureRate, LimitCheck.HiError, maxRate );
        }
        /// <summary>
        /// Frequency limits need no geometry. The remaining groups run only when the current
        /// geometry implements IRheologyGeometry. T_ARM_NOMINAL geometries use the nominal
        /// constants and all others the linear ones. The chosen factors are stored before the
        /// helper calls because each helper reads them and skips its derived limits when they are
        /// NaN.
        /// </summary>
        private void setMotorLimits()
        {
            setFreqLimits();

            if ((CurrentGeometry is IRheologyGeometry geo))
            {
                strainFactor = geo.CalcType == GeometryCalcType.T_ARM_NOMINAL ? geo.StrainConstant : geo.LinearStrainConstant;
                stressFactor = geo.CalcType == GeometryCalcType.T_ARM_NOMINAL ? geo.StressConstant : geo.LinearStressConstant;
                setDynamicStrainLimits();
                setDynamicStressLimits();
                setSteadyStressLimits();
                setTransientStrainLimits();
                setRateLimits();
            }
        }
        /// <summary>
        /// Dividing by 2π turns rad/s into Hz. With defaults, 1256.637 rad/s becomes 200 Hz and
        /// 0.006283 rad/s becomes 0.001 Hz.
        /// </summary>
        private void setFreqLimits()
        {
            double maxRAA = getTocDefDbl( TocDef.OscillatoryLoadingMaxRAA, 0 );
            double minRAA = getTocDefDbl( TocDef.OscillatoryLoadingMinRAA, 0 );
            double maxHZ = maxRAA / (2.0 * Math.PI);
            double minHZ = minRAA / (2.0 * Math.PI);
            SetLimitRoundNice( RheologyLimitID.Frequency, LimitCheck.HiError, maxRAA );
            SetLimitRoundNice( RheologyLimitID.FrequencyHz, LimitCheck.HiError, maxHZ );
            SetLimitRoundNice( RheologyLimitID.Frequency, LimitCheck.LoError, minRAA );
            SetLimitRoundNice( RheologyLimitID.FrequencyHz, LimitCheck.LoError, minHZ );
        }
        /// <summary>
        /// Scaling by 0.001 turns the mrad values into rad, e.g. the default 10 becomes 0.01 and
        /// 0.00001 becomes 1e-8. A NaN strain factor returns before any limit is written, so
        /// displacement limits are also left unchanged. Displacement limits are set unrounded,
        /// while the strain and percent limits are rounded.
        /// </summary>
        private void setDynamicStrainLimits()
        {
            double maxDisplRad = 0.001   * getTocDefDbl( TocDef.OscillatoryLoadingMaxDisplAC, 0 );
            double minDisplRad = 0.001   * getTocDefDbl( TocDef.OscillatoryLoadingMinDisplAC, 0 );

            if (double.IsNaN(strainFactor))
            {
                return;
            }
            SetLimit(RheologyLimitID.DynamicDisplacementLinear, LimitCheck.LoError, minDisplRad);
            SetLimit(RheologyLimitID.DynamicDisplacementLinear, LimitCheck.HiError, maxDisplRad);
            // Mirrors the dynamic displacement bounds onto the auto-range limit registered in
            // addLimits.
            SetLimit(AutoRangeDispl, LimitCheck.LoError, minDisplRad);
            SetLimit(AutoRangeDispl, LimitCheck.HiError, maxDisplRad);
            SetLimitRoundNice( RheologyLimitID.DynamicStrain,        LimitCheck.LoError, minDisplRad            * strainFactor );
            SetLimitRoundNice( RheologyLimitID.DynamicStrain,        LimitCheck.HiError, maxDisplRad            * strainFactor );
            SetLimitRoundNice( RheologyLimitID.DynamicStrainPercent, LimitCheck.LoError, minDisplRad* strainFactor * 100.0 );
            SetLimitRoundNice( RheologyLimitID.DynamicStrainPercent, LimitCheck.HiError, maxDisplRad* strainFactor * 100.0 );
        }

        /// <summary>
        /// Both force amplitudes are scaled by 9.80665e-3. With defaults the maximum is about 18.0
        /// and the minimum about 1.0e-4. As in the strain case, a NaN stress factor leaves the
        /// force limits unchanged too.
        /// </summary>
        private void setDynamicStressLimits()
        {
            double maxForceN = 9.80665e-3	* getTocDefDbl( TocDef.OscillatoryLoadingMaxForceAC, 0 );
            double minForceN = 9.80665e-3	* getTocDefDbl( TocDef.OscillatoryLoadingMinForceAC, 0 );

            if( double.IsNaN( stressFactor ) )
            {
                return;
            }
            SetLimitRoundNice( RheologyLimitID.DynamicForce, LimitCheck.LoError, minForceN );
            SetLimitRoundNice( RheologyLimitID.DynamicForce, LimitCheck.HiError, maxForceN );
            SetLimitRoundNice( RheologyLimitID.DynamicStress, LimitCheck.HiError, maxForceN * stressFactor );
            SetLimitRoundNice( RheologyLimitID.DynamicStress, LimitCheck.LoError, minForceN * stressFactor );
        }
      /// <summary>
      /// Unlike the dynamic helpers, the Force limits and DoAllowZero are applied before the NaN
      /// check, so they are updated even when no stress factor is available.
      /// </summary>
      private void setSteadyStressLimits()
        {
            double maxForceN = 9.80665e-3 * getTocDefDbl( TocDef.OscillatoryLoadingMaxForceDC, 0 );
            double minForceN = 9.80665e-3 * getTocDefDbl( TocDef.OscillatoryLoadingMinForceDC, 0 );
            minForceN = 0.0;  //#25182 allow tension limit to be zero.  We will instead use conditionals to determine if it's safe to cut out force in tension, and not allow a setting of zero.

            SetLimitRoundNice( RheologyLimitID.Force, LimitCheck.LoError, minForceN );
            SetLimitRoundNice( RheologyLimitID.Force, LimitCheck.HiError, maxForceN );
            DoAllowZero( RheologyLimitID.Force );

            if( double.IsNaN( stressFactor ) )
            {
                return;
            }

            // The low full-range stress bound is 0 here because minForceN was forced to zero
            // above.
            SetLimitRoundNice( RheologyLimitID.StressFullRange, LimitCheck.HiError, maxForceN * stressFactor );
            SetLimitRoundNice( RheologyLimitID.StressFullRange, LimitCheck.LoError, minForceN * stressFactor );
            // The ramp-rate bounds come from the class constants, not from the dictionary. Since
            // minForceRampRate is 0, the low StressRampRange bound is always 0.
            double maxSteadyForceN  = 9.80665e-3 * maxForceRampRate * stressFactor;

            double minSteadyForceN = 9.80665e-3 * minForceRampRate * stressFactor;
            SetLimitRoundNice( StressRampRange, LimitCheck.LoError, minSteadyForceN );
            SetLimitRoundNice( StressRampRange, LimitCheck.HiError, maxSteadyForceN );
        }
        /// <summary>
        /// Uses the same 0.001 scaling as the dynamic displacement, e.g. the default 25 becomes
        /// 0.025. No geometry factor is involved, so these limits are always written.
        /// </summary>
        private void setTransientStrainLimits()
        {
            double maxRotoMovDisplRad = 0.001  * getTocDefDbl( TocDef.OscillatoryLoadingMaxDisplDC, 0 );
            double minRotoMovDisplRad = 0.001  * getTocDefDbl( TocDef.OscillatoryLoadingMinDisplDC, 0 );
            SetLimitRoundNice( RheologyLimitID.Displacement, LimitCheck.HiError, maxRotoMovDisplRad );
            SetLimitRoundNice( RheologyLimitID.Displacement, LimitCheck.LoError, minRotoMovDisplRad );
        }
        /// <summary>
        /// The 0.001 scaling turns the velocities into m/s, e.g. the default 1.667 becomes
        /// 0.001667. Velocity limits are written before the NaN check, and the strain-rate limits
        /// only when a strain factor exists.
        /// </summary>
        private void setRateLimits()
        {
            double maxStdyVelocity      =   0.001 * getTocDefDbl(TocDef.NickleLoadingMaxVelocityCmd, 0);
            double minStdyVelocity      =   0.001 * getTocDefDbl(TocDef.NickelLoadingMinVelocityCmd, 0);

            SetLimitRoundNice( RheologyLimitID.StdyVelocity,    LimitCheck.HiError, maxStdyVelocity );
            SetLimitRoundNice( RheologyLimitID.StdyVelocity,     LimitCheck.LoError, minStdyVelocity );

            if( double.IsNaN( strainFactor ) )
            {
                return;
            }

            // The same bounds go to both StdyRate and StdyRateFullRange.
            double maxSteadyStrainRateRads   = maxStdyVelocity * strainFactor;
            double minSteadyStrainRateRads   = minStdyVelocity * strainFactor;
            SetLimitRoundNice( RheologyLimitID.StdyRate, LimitCheck.HiError, maxSteadyStrainRateRads );
            SetLimitRoundNice( RheologyLimitID.StdyRateFullRange, LimitCheck.HiError, maxSteadyStrainRateRads );
            SetLimitRoundNice( RheologyLimitID.StdyRate, LimitCheck.LoError, minSteadyStrainRateRads );
            SetLimitRoundNice( RheologyLimitID.StdyRateFullRange, LimitCheck.LoError, minSteadyStrainRateRads );
        }

       
        #endregion
 
        #region ctor helpers
        /// <summary>
        /// Online instruments get every listed entry added to the dictionary so later reads and
        /// handler hookups find it. Offline instruments skip this, and their limits come from the
        /// defaults. The steps after the online check run in every case, ending with the first
        /// temperature calculation.
        /// </summary>
        private void initLimits(TocDef[] tds)
        {
            if (dma.IsOnline)
            {
                foreach (TocDef t in tds)
                {
                    if (!tartDic.HasKey( t ))
                        tartDic.Add( t, true );

                }

            }

            // The auto-tension factor and geometry mass are hidden, geometry-owned limits; the gap
            // high limit is 0.025.
            SetLimitFlags( RheologyLimitID.AutoTensionFactor, LimitsRecord.LimitsFlags.Hide | LimitsRecord.LimitsFlags.InstrumentGeometry );
            SetLimit( RheologyLimitID.AutoTensionFactor, LimitCheck.LoError, 100 );
            SetLimitFlags( RheologyLimitID.GeometryMass, LimitsRecord.LimitsFlags.Hide | LimitsRecord.LimitsFlags.InstrumentGeometry );
            SetLimit(RheologyLimitID.Gap, LimitCheck.HiError, 0.025);
            SetLimitFlags(RheologyLimitID.Gap, LimitsRecord.LimitsFlags.Axial | LimitsRecord.LimitsFlags.AllowZero);

            // Clamp reference displacement and spacer thickness are registered as hidden, axial,
            // geometry-owned ranges using the metre-based arrays.
            AddLimits(ClampRefDisplacementRange, (uint)(LimitsRecord.LimitsFlags.Hide | LimitsRecord.LimitsFlags.InstrumentGeometry| LimitsRecord.LimitsFlags.Axial),  _clampRefDisplacementLimits);
            AddLimits( ClampSpacerThicknessRange, (uint)(LimitsRecord.LimitsFlags.Hide | LimitsRecord.LimitsFlags.InstrumentGeometry | LimitsRecord.LimitsFlags.Axial), _clampSpacerThicknessLimits );
            SetLimitFlags(RheologyLimitID.StdyRate, LimitsRecord.LimitsFlags.HideResult);
            SetLimitFlags(RheologyLimitID.StdyVelocity, LimitsRecord.LimitsFlags.HideResult);


            // The handlers are hooked only when online, so offline instances update only through
            // Refresh or geometry changes.
            initTocDefLimitChange(motorTDSet, onMotorLimitChanged);
            initTocDefLimitChange(tempTDSet, onTempLimitChanged);
            setTempLimits();
        }

        /// <summary>
        /// Pull the temp ranges so values on the 4 and 5 range dont pull a default value
        /// instead of the correct answer
        /// </summary>
        public void UpdateTemperatureRange()
        {
            if (dma.IsOnline)
            {
                // Each pull is waited on before the next one is requested. The submersion-limit
                // entry is pulled without index arguments, unlike the three oven entries.
                tart.PullObjectFromServer(TocDef.RheoOvenSetTemperatureCmd, 0, 15);
                tart.WaitTx(TocDef.RheoOvenSetTemperatureCmd);
                tart.PullObjectFromServer(TocDef.RheoOvenMinTemperature, 0, 15);
                tart.WaitTx(TocDef.RheoOvenMinTemperature);
                tart.PullObjectFromServer(TocDef.RheoOvenMaxTemperature, 0, 15);
                tart.WaitTx(TocDef.RheoOvenMaxTemperature);                
				tart.PullObjectFromServer( TocDef.DMAClampSubmersionTemperatureLimitCmd );
				tart.WaitTx( TocDef.DMAClampSubmersionTemperatureLimitCmd );

			}
        }
 
        /// <summary>
        /// Hooks the value changed handler to multiple limits
        /// </summary>
        private void initTocDefLimitChange(TocDef[] tds, TartValue.ValueChanged valChng)
        {
            // Adds each missing entry before subscribing so the indexer lookup that follows finds
            // a value.
            if (dma.IsOnline)
            {
                foreach (TocDef t in tds)
                {
                    if (!tartDic.HasKey(t)) 
                        tartDic.Add(t, true);
                    
                    ITartValue tv = tartDic[t];
                    tv.OnValueChanged += valChng;
                }
            }
        }
        /// <summary>
        /// Removes the value changed handler from multiple limits
        /// </summary>
        private void disconnectTocDefLimitChange(TocDef[] tds, TartValue.ValueChanged valChng)
        {
            // Runs whether or not the instrument is online. Unsubscribing a handler that was never
            // added has no effect on a C# event.
            foreach (TocDef t in tds)
            {
                if (tartDic.HasKey(t))
                {
                    ITartValue tv = tartDic[t];
                    tv.OnValueChanged -= valChng;
                }
            }
        }

        #endregion
 
        #region private data
        /// <summary>
        /// Re-reads tart.TartDic on every access. Unlike getTocDefDbl, callers of this property do
        /// not check it for null.
        /// </summary>
        private ITartDictionary tartDic
        {
            get { return tart.TartDic;  }
        }
        #endregion
 
        #region private helpers
        /// <summary>
        /// Rounds to about 4 significant digits
        /// </summary>
        private double roundNice(double dVal)
        {
            if (dVal == 0.0) return dVal;
            double mag = Math.Pow(10, Math.Floor(Math.Log10(Math.Abs(dVal))) + 1 - roundDigits);
            return mag * Math.Round(dVal / mag);
        }

        private bool SetLimitRoundNice(Guid id, LimitCheck limitType, double dVal)
        {
            return SetLimit(id, limitType, roundNice(dVal));
        }

        RheologyGeometry RheoGeom => CurrentGeometry as RheologyGeometry;

        /// <summary>
        /// True only when the current geometry is a RheologyGeometry that also implements IDmaClamp
        /// and has the SubmersionClamp geometry set.
        /// </summary>
        private bool isSubmersionClamp
        {
            get
            {
                if (CurrentGeometry != null)
                {
                    if (RheoGeom is IDmaClamp clampGeom)
                        return clampGeom.GeomSet == SimpleStepGeomSet.SubmersionClamp;
                }
                return false;
            }
        }

        /// <summary>
        /// This method gets the tartDic value based 
        /// on the TocDef. It returns the default value if the
        /// tartDic is null or doesn't have the specific value.
        /// </summary>
        private Double getTocDefDbl(TocDef td, int ind = 0)
        {
            // Starts as NaN so a missing dictionary, missing key, index past Count or a stored NaN
            // all fall through to the default.
            double val = Double.NaN;
            ITartDictionary d = this.tart.TartDic;

            if (d != null)
                if (d.HasKey(td) )
                {
                    if( d.GetTV(td).Count > ind )
                        val = d.GetTV(td).GetDouble(ind);
                }

            if (double.IsNaN(val))
            {
                val = tocDefDoubleDefault(td);
            }
            return val;
        }
        /// <summary>
        /// Entries without a case default to 0.0, which would make a derived limit zero rather than
        /// NaN.
        /// </summary>
        private double tocDefDoubleDefault(TocDef td)
        {
            switch (td)
            {
                    //TEMPERATURE
                    //Lowest available temperature
                case TocDef.RheoOvenMinTemperature:  return -200.0; //[C]
                    //Highest available temperature
                case TocDef.RheoOvenSetTemperatureCmd:  return  600.0; //[C]
                    //Highest temperature ramp rate
                case TocDef.RheoOvenMaxTemperature: return   20.0;
                    //Highest available temperature on the Submersion clamp.
                case TocDef.RheoOvenTerminalLowTemp:  return  150.0; //[C]
                    //Highest user calibrated temperature
                case TocDef.RheoSubmersionHighestTemperature:                return  620.0; //[C]

                    //FREQUENCY CONSTANTS 
                case TocDef.OscillatoryLoadingMinRAA:                 return 0.006283185307179587; //[rad/s]
                case TocDef.OscillatoryLoadingMaxRAA:                 return 1256.6370614359173; //[rad/s]

                    //DYNAMIC STRAIN or DISPLACEMENT

                case TocDef.OscillatoryLoadingMaxDisplAC: return 10.0  ; //[mrad]
                case TocDef.OscillatoryLoadingMinDisplAC: return 0.00001 ; //[mrad]
                case TocDef.OscillatoryLoadingMaxDisplDC: return 25.0;  //[mrad]
                case TocDef.OscillatoryLoadingMinDisplDC: return 0.00001; //[mrad]
                    //DYNAMIC STRESS or FORCE

                case TocDef.OscillatoryLoadingMaxForceAC:             return 1835.4891834; //[mN]
                case TocDef.OscillatoryLoadingMinForceAC:             return 0.010197162130000; //[mN]
                case TocDef.OscillatoryLoadingMaxForceDC:             return 1835.4891834; //[mN]
                case TocDef.OscillatoryLoadingMinForceDC:             return 0.010197162130000; //[mN]

                    //STEADY SHEAR VELOCITY
                case TocDef.NickleLoadingMaxVelocityCmd:              return 1.667     ; //[mm/s]
                case TocDef.NickelLoadingMinVelocityCmd:              return 1.670e-7  ; //[mm/s]
                default: return 0.0;
            }
        }

        #endregion private methods
 
        #region handlers
        /// <summary>
        /// Both handlers ignore which entry changed and recompute their whole group inside a
        /// transaction.
        /// </summary>
        private void onTempLimitChanged(ITartWrap tw, TocDef tdChng)
        {
            using (Transaction t = Transaction.On(this))
            {
                setTempLimits();
            }
        }
        private void onMotorLimitChanged(ITartWrap tw, TocDef tdChng)
        {
            using (Transaction t = Transaction.On(this))
            {
                setMotorLimits();
            }
        }
        #endregion
 
        #region IClonable
        /// <summary>
        /// The copy runs the full constructor on the same instrument, so it registers its own
        /// ranges and, when online, hooks its own handlers before CloneLimits is applied to it.
        /// </summary>
        public override Object Clone()
        {
            DMALimits lim = new DMALimits(dma);
            CloneLimits(lim);
            return lim;

        }
        #endregion
    }
}
