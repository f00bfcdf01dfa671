namespace CalroVex.CommonComponents.InstrumentAresG3
{
	using System;
	using General;
	using ResultsHandler.InstrumentGeneral;
	using RheologyGeneral;
	using RheologyGeneral.Geometries;
	using CalroVex.Rheology.ARES.TartDBWrapperG3;
	using InstrumentAresG3.Geometries;
	using Utils;
	using Math = System.Math;
	using TartDBWrapperG3 = CalroVex.Rheology.ARES.TartDBWrapperG3;
	using LimitsFlags = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.LimitsRecord.LimitsFlags;
	using JIGID = CalroVex.CommonComponents.InstrumentAresG3.Geometries.AresG3ExtensionalFixture.ExtensionalFixtureType;

	/// <summary>
	/// Provides support for handling limits on Ares-G3.
	/// </summary>
	public class AresG3Limits : RheologyLimits, ITartLimits
	{
        /// <summary>
        /// Motor axial position time scaling factor between 0 and 1.
        /// NOTE: This limit is not set by Tart limits. 
        /// </summary>
        public static readonly Guid TimeScalingFactorRange = new Guid("E3EC242E-C985-4a0d-B3A4-4FC9FA1481E1");

		/// <summary>
		/// Min and Max limits of Step Temperature. Look at bug 14825, 16613, 23509
		/// </summary>
		public static readonly Guid RepeatStepTempLimitRange = new Guid("CCE8033C-BF2C-45A7-AC89-079D00C3ECFB");

        /// <summary>
        /// Axial Rate, commanded HV parameter
        /// </summary>
        public static readonly Guid AxialRateRange = new Guid("0CF1E6F1-88B6-4BA7-ADA2-409DDBBE2868");

        // Ares-G4 Live Single Definitions begin ==================================================
	    private static readonly Guid AxialStrainIso = new Guid("{7BCC2113-E682-4E9E-A588-74AC997DC44B}");
	    private static readonly Guid AxialStrainPercentIso = new Guid("{B4B87272-67B0-4E50-B270-3A28A19F4F86}");
	    private static readonly Guid AxialDisplacementIso = new Guid("{D5E58F9D-DBD7-409F-9D02-C28446F23332}");
        // Ares-G4 Live Single Definitions end ==================================================
        
        /// <summary>
		/// Ares Limit Of the Axial Force
		/// </summary>
		public static readonly Guid NormalStressLimit = new Guid("{2F4A3D9A-0804-4d55-A2EB-17CC4A86C9CB}");

		private static readonly Guid CorrelationCycles = new Guid("DB5094C4-6EAD-4B99-840F-B4A287512630");

		/// <summary>
		/// The limits for the the gap step range.
		/// </summary>
		private static readonly Guid gapStepRange = new Guid("{F7B7AF33-9636-4F37-8F96-2834083BDCB6}");
		/// <summary>
		/// The limits for the the gap slew range.
		/// </summary>
		private static readonly Guid gapSlewRange = new Guid("{7978D40D-33ED-4EDA-8A57-95D036151D1B}");

		/// <summary>
		/// strain limits
		/// </summary>
		public static readonly Guid MotorPositionRange = new Guid("D105C444-308E-4A33-8B9D-596E9DB6564F");

		/// <summary>
		/// Motor strain limits
		/// </summary>
		public static readonly Guid MotorStrainRange = new Guid("5E009A34-C974-49B7-B9FD-AC7041A77F88");

		/// <summary>
		/// Phase Range
		/// </summary>
		public static readonly Guid PhaseDeltaRange = new Guid("AE1C3233-4CB3-4220-A8AB-001C949CC43B");

		/// <summary>
		/// Limits of the motor axial position time scaling factor.
		/// </summary>
		private readonly double[] timeScalingFactorLimits = new[] { 0.0, 1.0, 0.0, 0.5, 0.002 };
        
        /// <summary>
		/// Limits of the repeat step temperature.
		/// </summary>
		private readonly double[] RepeatStepTempLimits = new[] { 0.0, 100.0, -100.0, 100.0, -100.0 };

        /// <summary>
        /// Limits array for requested axial rate mode   Upper Sensitive (m/s), HiLim (m/s), LoLim(m/s), Upper Resolution (m/s), Resolution (m/s)
        /// </summary>
        private readonly double[] axialRateLimits = new[] { 0.001, 0.05, 0.0000001, 0.01, 0.000001 };

        // Ares-G4 Live Single Definitions begin ==================================================
	    private readonly double[] _axialStrainIsoLimits = new[] {1.0, 1.0, 0.0, 0.0, 0.0};
	    private readonly double[] _axialStrainPercentIsoLimits = new[] {1.0, 1.0, 0.0, 0.0, 0.0};
	    private readonly double[] _axialDisplacementIsoLimits = new[] {1.0, 1.0, 0.0, 0.0, 0.0};
        // Ares-G4 Live Single Definitions end ==================================================
        
        /// <summary>
        /// Limits array for NormalStress: Upper Sensitive (Pa), HiLim (Pa), LoLim(Pa), Upper Resolution (Pa), Resolution (Pa)
        /// </summary>
        private readonly double[] _normalForceLimitLimits = new[] { 0.0, 25.0, -25.0, 0.0, 0.0 };
		/// <summary>
		/// Static of type double array that corresponds to the constant limits of gap step.
		/// </summary>
		private readonly double[] gapStepLimit = new[] { 0.0, 0.0001, 0.000001, 0.0001, 0.000001 };
		/// <summary>
		/// Static of type double array that corresponds to the constant limits of gap slew limit.
		/// </summary>
		private readonly double[] gapSlewLimit = new[] { 0.0, 0.02, 0.0001, 0.02, 0.0001 };

		/// <summary>
		/// Static that represent the position of the motor.
		/// </summary>
		private readonly double[] motorPositionLimitsAngular = new[] { 0.001, 55, -55, 55, -55 };

		/// <summary>
		/// Strain limits of the motor.
		/// </summary>
		private readonly double[] strainLimits = new[] { 0.1, 1.0, 0.0001, 0.5, 0.002 };

        /// <summary>
        /// Axial Displacement Limit display  Upper Sensitive (m), HiLim (m), LoLim (m), Upper Resolution (m), Resolution (m)
        /// </summary>
        private readonly double[] displacementZeroLimits = new[] { 0.1, 1.0, 0.001, 0.5, 0.002 };

		/// <summary>
		/// Limits array for orthogonal strain mode   Upper Sensitive (m), HiLim (m), LoLim(m), Upper Resolution (m), Resolution (m)
		/// </summary>
		private readonly double[] ospStrainLimits = new[] { 0.001, 0.00005, -0.00005, 0.00005, -0.00005 };
		/// <summary>
		/// Limits array for orthogonal displacement mode   Upper Sensitive (m), HiLim (m), LoLim(m), Upper Resolution (m), Resolution (m)
		/// </summary>
		private readonly double[] ospDisplacementLimits = new[] { 0.001, 0.00005, 0.0000005, 0.00005, 0.0000005 };

		private readonly double[] ospStrainRatio = new[] { 0.5, 1.0, -double.Epsilon, 1.0, -double.Epsilon };
		private readonly double[] ospFreqLimits = new[] { 2 * Math.PI, 100, 0.00001, 100, 0.00001 };
		private readonly double[] ospFreqHzLimits = new[] { 2 * Math.PI, maxOspFreqHz, minOspFreqHz, maxOspFreqHz, minOspFreqHz };

		private readonly double[] ospStrainResultant = new[] { 0.01, 1.0, -double.Epsilon, 1.0, -double.Epsilon };
		private readonly double[] ospMaxStdyTimeLimits = new[] { 1.0, 3200, 0, 3200.0, 0.0 };

		/// <summary>
		/// Dynamic Strain zero displayed value where Range state is the highest possible range.
		/// 3rd lower is .0001 for 5 decimal places, 4th upper is .5, 5th is .002 for sensitivity
		/// </summary>
		private readonly double[] strainZeroLimits = new[] { 0.1, 1.0, 0.0001, 0.5, 0.002 };
		/// <summary>
		/// As above strain zero but a percent limit.
		/// 2nd param is 100.0 be a % of full range in a number, 
		/// 3rd param is .01 for a lower resolution of 2-3 decimal places
		/// 4th max should be 50.0 because its a % strain cycle
		/// 5th Strn % Upper Sensitive
		/// </summary>
		private readonly double[] strainZeroPercentLimits = new[] { 10.0, 100.0, 0.01, 50.0, 0.2 };

		/// <summary>
		/// Limits of the correlation cycles.
		/// </summary>
		private double[] correlationCyclesLimits = new[] { 2.0, 1.0, 1.0, 0.0, 0.0 };
		/// <summary>
		/// LagDelta limits between -Pi to Pi radians, angle in radians
		/// 3rd lower limit is -PI. 4th is  PI. 5th is -PI to get decimal places stable and few
		/// </summary>
		private readonly double[] phaseDeltaLimits = new[] { 0.0, Math.PI, -Math.PI, Math.PI, -Math.PI };

		private readonly System.Guid[] hvScalars = new System.Guid[]
		{ // Scalars that can be changed by users and then need recalculation of HV Range
			RheologyScalarIds.ProcedureMaxERVolts, RheologyScalarIds.ProcedureMaxERFreq, RheologyScalarIds.ProcedureMinERFreq
		};
  
		/// <summary>
		/// DETA bridge limits, indexed by the DETA device id.
		/// </summary>
		private readonly double[] minDetaFreq = new[] { 20d, 75000d, 20d, 4d };
		private readonly double[] maxDetaFreq = new[] { 1000000d, 30000000d, 2000000d, 8000000d };
		private readonly double[] maxDetaVolts = new[] { 20d, 10d, 20d, 5d };

		/// <summary>
		/// TocDefs related to this ISL instance.
		/// </summary>
		private readonly TocDef[] maxAcqRateTDSet = new[]
		{
			TocDef.KEY_ARESG3_INT_ENG_LIMIT_SPS_MAXTEST_ID,
			TocDef.KEY_ARESG3_INT_ENG_LIMIT_MILLISEC_PER_SAMPLE_MINTEST_ID
		};

		private readonly TocDef[] tempTDSet = new[]
		{
			TocDef.KEY_ARESG3_INT_ENG_LIMIT_RANGE_TEMP_MAX_ID,
			TocDef.KEY_ARESG3_INT_ENG_LIMIT_RANGE_TEMP_MIN_ID,
			TocDef.KEY_ARESG3_INT_ENG_LIMIT_RANGE_TEMPSLEW_MAX_ID,
			TocDef.KEY_ARESG3_CONST_LIMIT_TEMP_MAX_ID,
			TocDef.KEY_ARESG3_INT_ENG_LIMIT_OVERTEMP_ENABLE_ID
		};

		private readonly TocDef[] freqTDSet = new[]
		{
			TocDef.KEY_ARESG3_CONST_LIMIT_FREQ_MAX_ID,
			TocDef.KEY_ARESG3_INT_ENG_LIMIT_FREQ_MIN_ID
		};

		private readonly TocDef[] dynamicStrainTDSet = new[]
		{
			TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRAIN_DYN_POS_ID,
			TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRAIN_DYN_NEG_ID
		};

		private readonly TocDef[] transientStrainTDSet = new[]
		{
			TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRAIN_TRANS_POS_ID,
			TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRAIN_TRANS_NEG_ID
		};

		private readonly TocDef[] dynamicStressTDSet = new[]
		{
			TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_DYN_POS_ID,
			TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_DYN_NEG_ID
		};

		private readonly TocDef[] steadyStressTDSet = new[]
		{
			TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_STDY_POS_ID,
			TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_STDY_NEG_ID
		};

		private readonly TocDef[] rateTDSet = new[]
		{
			TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_RATE_POS_ID,
			TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_RATE_NEG_ID
		};

		private readonly TartDBWrapperG3.ITartDictionary tartDic;
		private readonly TartDBWrapperG3.ISuperTartDB tart;
		private readonly TartInstrType tartType;
		private readonly ITartInstrument ares;
		// This contains instrument state that needs to be shared between limits and geometry wrapper.
		private readonly AresGeometryGapWrapper geomWrapper;

		private const double minStageDisplacement = 0.0;
		private const double maxStageDisplacement = 0.1;
		private const double maxOspFreq = 100.0;
		private const double minOspFreq = 0.00001;
		private const double maxOspFreqHz = maxOspFreq / (2.0 * Math.PI);
		private const double minOspFreqHz = minOspFreq / (2.0 * Math.PI);
		private const double ospMaxStdyTime = 3200.0; // 3200 seconds
		// Displacement in metres: one micrometre, and the 5e-7 .. 5e-5 range used for the OSP strain limits.
		private const double DisplacementMicroM = 1.0e-6;
		private const double DisplacementMinLimit = 0.5 * DisplacementMicroM;
		private const double DisplacementMaxLimit = 50 * DisplacementMicroM;

		/// <summary>
		/// Flags that indicate information has been received dealing with owning TART limits for strain limits.
		/// </summary>
		private StrainLimitsFlags strainReceivedFlags;
		/// <summary>
		/// Flags that indicate information has been received dealing with owning TART limits for stress limits.
		/// </summary>
		private StressLimitsFlags stressReceivedFlags;
		/// <summary>
		/// Flags that indicate information has been received dealing with owning TART limits for rate limits.
		/// </summary>
		private RateLimitsFlags rateReceivedFlags;

		/// <summary>
		/// Max bridge number for deta, a limit.
		/// </summary>
		private const int maxBridge = 3;
		/// <summary>
		/// Indictors that dispose was already called once.
		/// </summary>
		private bool alreadyDisposed = false;

		/// <summary>
		/// Flas that indicates that strain limit information has been received.
		/// </summary>
		[Flags]
		private enum StrainLimitsFlags
		{
			/// <summary>
			/// The maximum dynamic shear strain has been received
			/// </summary>
			MaxDynStrn = 1,
			/// <summary>
			/// The minimum dynamic shear strain has been received
			/// </summary>
			MinDynStrn = 2,
			/// <summary>
			/// The maximum transient shear strain has been received
			/// </summary>
			MaxTransStrn = 4,
			/// <summary>
			/// The minimum transient shear strain has been received
			/// </summary>
			MinTransStrn = 8
		}

		/// <summary>
		/// Flas that indicates that stress limit information has been received.
		/// </summary>
		[Flags]
		private enum StressLimitsFlags
		{
			/// <summary>
			/// The maximum dynamic stress has been received.
			/// </summary>
			MaxDynStress = 1,
			/// <summary>
			/// The minimum dynamic stress has been received.
			/// </summary>
			MinDynStress = 2,
			/// <summary>
			/// The maximum stress has been received.
			/// </summary>
			MaxStdyStress = 4,
			/// <summary>
			/// The minimum stress has been received
			/// </summary>
			MinStdyStress = 8
		}

		/// <summary>
		/// Flags that indicates that the rate limit information has been received.
		/// </summary>
		[Flags]
		private enum RateLimitsFlags
		{
			/// <summary>
			/// The maximum rate has been received.
			/// </summary>
			MaxStdyRate = 1,
			/// <summary>
			/// The minimum rate has been received.
			/// </summary>
			MinStdyRate = 2
		}

  		/// <summary>
        /// \n This constructor is to create an AresG3Limits object.
        /// </summary>
		public AresG3Limits(ITartInstrument ares)
		{
			this.ares = ares;
			this.tartType = ares.InstrType;
			this.tart = ares.SuperTart;
			this.tartDic = this.tart.TartDic;
			this.geomWrapper = new AresGeometryGapWrapper(ares as AresG3Instrument);

			using (Transaction.On(this))
			{
				this.initAresG3Limits();
			}
		}

		#region Initialization methods
		private void initAresG3Limits()
		{
			base.AddLimits(AresG3Limits.CorrelationCycles, (uint)LimitsFlags.LoErr, this.correlationCyclesLimits);

			base.AddLimits(RheologyLimitID.OrthoFreqRange, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr), this.ospFreqLimits);
			base.AddLimits(RheologyLimitID.OrthoFreqHzRange, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr), this.ospFreqHzLimits);

			base.AddLimits(RheologyLimitID.DisplacementZeroRange, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr | LimitsFlags.ZeroFlag), this.displacementZeroLimits);
			base.AddLimits(RheologyLimitID.DisplacementOSPRange, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr), this.displacementZeroLimits);

			// The ares normal stress
			base.AddLimits(AresG3Limits.NormalStressLimit, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr), this._normalForceLimitLimits);
			
			base.AddLimits(RepeatStepTempLimitRange, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr), this.RepeatStepTempLimits);

			// Limits that point to height of gap of parallel plate decent.
			base.AddLimits(AresG3Limits.gapStepRange, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr), gapStepLimit);
			base.AddLimits(AresG3Limits.gapSlewRange, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr), gapSlewLimit);

			base.SetLimitFlags(RheologyLimitID.StdyVelocity, LimitsFlags.HiErr | LimitsFlags.LoErr | LimitsFlags.AbsFlag | LimitsFlags.ZeroFlag);

			if (tartType == TartInstrType.AresG3)
			{
				this.initLimits(tempTDSet, onTempLimitChanged);
				this.initLimits(this.freqTDSet, new TartValue.ValueChanged(onFreqLimitChanged));

				this.initLimits(dynamicStrainTDSet, onStrainLimitChanged);
				this.initLimits(transientStrainTDSet, onStrainLimitChanged);

				this.initLimits(dynamicStressTDSet, onStressLimitChanged);
				this.initLimits(steadyStressTDSet, onStressLimitChanged);

				this.initLimits(rateTDSet, onRateLimitChanged);

				this.initLimits(maxAcqRateTDSet, onMaxAcqRateLimitChanged);
				this.refreshTart();
			}
			else
			{
				this.strainReceivedFlags |= StrainLimitsFlags.MaxDynStrn | StrainLimitsFlags.MaxTransStrn;
				this.strainReceivedFlags |= StrainLimitsFlags.MinDynStrn | StrainLimitsFlags.MinTransStrn;
				this.rateReceivedFlags |= RateLimitsFlags.MaxStdyRate | RateLimitsFlags.MinStdyRate;
				this.setStrainLimits();

				this.onTempLimitChanged(null, default(TocDef));
				this.onFreqLimitChanged(null, TocDef.KEY_ARESG3_CONST_LIMIT_FREQ_MAX_ID);
				this.onFreqLimitChanged(null, TocDef.KEY_ARESG3_INT_ENG_LIMIT_FREQ_MIN_ID);
				this.onStressLimitChanged(null, TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_STDY_POS_ID);
				this.onStressLimitChanged(null, TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_STDY_NEG_ID);
				this.onStressLimitChanged(null, TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_DYN_POS_ID);
				this.onStressLimitChanged(null, TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_DYN_NEG_ID);

				this.SetLimit(GeneralLimitID.SamplesPerSecondDefault, LimitCheck.HiError, 25000.0);
				this.SetLimitFlags(GeneralLimitID.SamplesPerSecondDefault, LimitsFlags.HiErr | LimitsFlags.LoErr | LimitsFlags.GreaterThan);
				this.SetLimit(GeneralLimitID.SecondsPerSampleDefault, LimitCheck.LoError, 0.00004);
				this.SetLimitFlags(GeneralLimitID.SecondsPerSampleDefault, LimitsFlags.LoErr);
			}

            // Motor axial position time scaling factor.
            base.AddLimits(TimeScalingFactorRange, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr), this.timeScalingFactorLimits);
            base.AddLimits(AxialRateRange, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr | LimitsFlags.AbsFlag | LimitsFlags.ZeroFlag), this.axialRateLimits);
            base.AddLimits(PhaseDeltaRange, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr | LimitsFlags.AbsFlag | LimitsFlags.ZeroFlag), this.phaseDeltaLimits);
            base.AddLimits(RheologyLimitID.OversamplingFactorRange, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr), oversamplingFactorLimits);

			if (ares.GeneralScalars != null)
			{// this may be null for InstrumentSetup.
				this.setDetaLimits();
				this.setHVLimits();

				foreach(var scId in hvScalars)
				{
					(ares.GeneralScalars.Bucket[scId] as SuperValue).SuperValueChanged += hvScalarChng;
				}
				(ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureDETADeviceID] as SuperValue).SuperValueChanged += detaScalarChng;
			}

			base.SetLimitFlags(RheologyLimitID.Strain, LimitsFlags.HiErr | LimitsFlags.AbsFlag);
			base.SetLimitFlags(RheologyLimitID.StrainPercent, LimitsFlags.HiErr | LimitsFlags.AbsFlag);
			base.AddLimits(RheologyLimitID.DynamicStrainZero, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr | LimitsFlags.AbsFlag | LimitsFlags.ZeroFlag), this.strainZeroLimits);
			base.AddLimits(RheologyLimitID.DynamicStrainZeroPercent, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr | LimitsFlags.AbsFlag | LimitsFlags.ZeroFlag), this.strainZeroPercentLimits);
            // Ares-G4 Live Single Definitions begin ==================================================
			base.AddLimits(AresG3Limits.AxialStrainIso, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr | LimitsFlags.AbsFlag | LimitsFlags.ZeroFlag), this._axialStrainIsoLimits);
			base.AddLimits(AresG3Limits.AxialStrainPercentIso, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr | LimitsFlags.AbsFlag | LimitsFlags.ZeroFlag), this._axialStrainPercentIsoLimits);
			base.AddLimits(AresG3Limits.AxialDisplacementIso, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr | LimitsFlags.AbsFlag | LimitsFlags.ZeroFlag), this._axialDisplacementIsoLimits);
            // Ares-G4 Live Single Definitions end ==================================================
			base.AddLimits(AresG3Limits.MotorPositionRange, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr), this.motorPositionLimitsAngular);
			base.AddLimits(AresG3Limits.MotorStrainRange, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr), this.strainLimits);
			base.AddLimits(RheologyLimitID.OrthoDisplacementRange, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr | LimitsFlags.ZeroFlag), this.ospDisplacementLimits);
			base.AddLimits(RheologyLimitID.OrthoStrainRange, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr | LimitsFlags.ZeroFlag), this.ospStrainLimits);
			base.AddLimits(RheologyLimitID.OrthoStrainPercentRange, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr | LimitsFlags.ZeroFlag), this.ospStrainLimits);
         base.AddLimits(RheologyLimitID.OrthoStrainRatioRange, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr), this.ospStrainRatio);
			base.AddLimits(RheologyLimitID.OrthoResultantStrainRange, (uint)(LimitsFlags.LoErr | LimitsFlags.GreaterThan), this.ospStrainRatio);
			base.AddLimits(RheologyLimitID.OrthoResultantStrainPercentRange, (uint)(LimitsFlags.LoErr | LimitsFlags.GreaterThan), this.ospStrainRatio);
			base.AddLimits(RheologyLimitID.OrthoMaxStdyTimeRange, (uint)(LimitsFlags.HiErr | LimitsFlags.LoErr), this.ospMaxStdyTimeLimits);
			base.SetLimit(RheologyLimitID.DynamicDisplacementLinear, LimitCheck.LoError, DisplacementMinLimit);
			base.SetLimit(RheologyLimitID.DynamicDisplacementLinear, LimitCheck.HiError, DisplacementMaxLimit);
		}
		#endregion

		#region Methods

		/// <summary>
		/// To handle an update.
		/// </summary>
		public void Refresh()
		{
			using (Transaction.On(this))
			{
				this.geomWrapper.CalculateFactors();
				this.updateMotorPanelLimits(this.geomWrapper);
				this.setRateLimitsInstrument();
				this.setSteadyStressLimitsInstrument();
				this.setDynamicStressLimitsInstrument();
				this.setTransientStrainLimitsInstrument();
				this.setDynamicStrainLimitsInstrument();
				this.setAxialStrainLimitsIso();
			}
		}

		/// <summary>
		/// refresh tart limits
		/// </summary>
		private void refreshTart()
		{
			this.refreshTocDef(tempTDSet);
			this.refreshTocDef(freqTDSet);

			this.refreshTocDef(dynamicStrainTDSet);
			this.refreshTocDef(transientStrainTDSet);

			this.refreshTocDef(dynamicStressTDSet);
			this.refreshTocDef(steadyStressTDSet);

			this.refreshTocDef(rateTDSet);
		}

		/// <summary>
		/// Refreshing the tart of the instrument
		/// </summary>
		/// <param name="tds">TocDef[] of the tart.</param>
		private void refreshTocDef(TocDef[] tds)
		{
			foreach (TocDef td in tds)
				ares.SuperTart.PullObjectFromServer(td, false);
		}

		/// <summary>
		/// Handles the deta scalar change.
		/// </summary>
		/// <param name="sender">The sender object.</param>
		/// <param name="e">Received event arguments.</param>
		private void detaScalarChng(object sender, SuperValueChangedEventArgs e)
		{
			this.setDetaLimits();
		}

		private void hvScalarChng(object sender, SuperValueChangedEventArgs e)
		{
			this.setHVLimits();
		}

		/// <summary>
		/// Sets the deta bridge scalars from the attached deta device id.
		/// </summary>
		private void setDetaBridge()
		{
			int detaInd = ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureDETADeviceID].GetInt();
			if (detaInd <= maxBridge)
			{
				ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureDETAMaxVoltage].SetNumericValue(maxDetaVolts[detaInd]);
				ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureDETAMaxFrequency].SetNumericValue(maxDetaFreq[detaInd]);
				ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureDETAMinFrequency].SetNumericValue(minDetaFreq[detaInd]);
            }

			if (ares.GeneralScalars.Bucket.Contains(RheologyScalarIds.ProcedureDETAMeter))
			{// setup the deta meter.
				int meter = detaInd == 3 ? 1 : 0;
				ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureDETAMeter].SetValue(meter);
			}
		}

		/// <summary>
		/// Sets the deta limits by converting the bridge information into limit settings.
		/// </summary>
		public void setDetaLimits()
		{
			this.setDetaBridge();

			var v1 = ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureDETAMaxVoltage].GetDouble();
			this.SetLimit(RheologyLimitID.DetaVoltRange, LimitCheck.HiError, v1);
			this.SetLimit(RheologyLimitID.DetaVoltRange, LimitCheck.LoError, -v1);
			this.SetLimit(RheologyLimitID.DetaFreqRange, LimitCheck.HiError, ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureDETAMaxFrequency].GetDouble());
			this.SetLimit(RheologyLimitID.DetaFreqRange, LimitCheck.LoError, ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureDETAMinFrequency].GetDouble());
		}

		/// <summary>
		/// make hv frequency different from deta frequency because they are different 
		/// functions for creating high voltages
		/// </summary>
		public void setHVLimits()
		{
			var v1 = ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureMaxERVolts].GetDouble();
			this.SetLimit(RheologyLimitID.HVVoltRange, LimitCheck.HiError, v1);
			this.SetLimit(RheologyLimitID.HVVoltRange, LimitCheck.LoError, -v1);
			this.SetLimit(RheologyLimitID.HVFreqRange, LimitCheck.HiError, ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureMaxERFreq].GetDouble());
			this.SetLimit(RheologyLimitID.HVFreqRange, LimitCheck.LoError, ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureMinERFreq].GetDouble());
		}

		private void onMaxAcqRateLimitChanged(TartDBWrapperG3.ITartWrap tw, TartDBWrapperG3.TocDef tdChng)
		{
			using (Transaction.On(this))
			{
				switch (tdChng)
				{
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_SPS_MAXTEST_ID:
						{
							// This indicates samples per second.
							double v1 = ((SuperValue)this.tartDic.GetTV(TocDef.KEY_ARESG3_INT_ENG_LIMIT_SPS_MAXTEST_ID)).GetInt();
							IKeyedOptionsFromMfgProvider provider = MainApp.App as IKeyedOptionsFromMfgProvider;
							if (provider != null && provider.CanRunKeyedOptionsFromMfg(0x40000000L))
							{
								v1 = Math.Max(v1, 25000.0);
							}
							this.SetLimit(GeneralLimitID.SamplesPerSecondDefault, LimitCheck.HiError, v1);
							this.SetLimitFlags(GeneralLimitID.SamplesPerSecondDefault, LimitsFlags.HiErr | LimitsFlags.LoErr | LimitsFlags.GreaterThan);
							// The seconds per sample lower limit is the reciprocal of the upper SPS limit.
							double tocDefInt = 1.0 / v1;
							this.SetLimit(GeneralLimitID.SecondsPerSampleDefault, LimitCheck.LoError, tocDefInt);
							this.SetLimitFlags(GeneralLimitID.SecondsPerSampleDefault, LimitsFlags.LoErr);
						}
						break;

					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_MILLISEC_PER_SAMPLE_MINTEST_ID:
						break;
				} // switch
			} // using
		} // onMaxAcqRateLimitChanged

		private void onTempLimitChanged(TartDBWrapperG3.ITartWrap tw, TartDBWrapperG3.TocDef tdChng)
		{
			using (Transaction.On(this))
			{
				// check that nothing is null for Engine setup.
				int ind = (this.tartDic == null || !this.tartDic.HasKey(TocDef.KEY_ARESG3_INT_ENG_LIMIT_OVERTEMP_ENABLE_ID))
					? 0
					: ((SuperValue)this.tartDic.GetTV(TocDef.KEY_ARESG3_INT_ENG_LIMIT_OVERTEMP_ENABLE_ID)).GetInt();

				double uL1 = this.getTocDefDbl(TocDef.KEY_ARESG3_INT_ENG_LIMIT_RANGE_TEMP_MAX_ID, ind);
				double uL3 = this.getTocDefDbl(TocDef.KEY_ARESG3_CONST_LIMIT_TEMP_MAX_ID);
				var uL = (uL1 > uL3) ? uL3 : uL1;

				double lL = this.getTocDefDbl(TocDef.KEY_ARESG3_INT_ENG_LIMIT_RANGE_TEMP_MIN_ID, ind);

				double h = this.getTocDefDbl(TocDef.KEY_ARESG3_INT_ENG_LIMIT_RANGE_TEMPSLEW_MAX_ID, ind);

				// Fixture limits
				if (this.CurrentGeometry is AresG3ExtensionalFixture)
				{
					var fixture = (this.CurrentGeometry as AresG3ExtensionalFixture);
					double tct = (fixture.FixtureType == JIGID.MXT80) ? 350 : 300;
					if (uL > tct)
						uL = tct;
				}

				this.SetLimit(GeneralLimitID.Temperature, LimitCheck.LoError, lL);
				this.SetLimit(GeneralLimitID.Temperature, LimitCheck.HiError, uL);
				this.SetLimit(GeneralLimitID.TemperatureRate, LimitCheck.HiError, h);
				this.SetLimit(GeneralLimitID.TemperatureRate, LimitCheck.LoError, 0.01);
			}
		}

		/// <summary>
		/// Handle changes in the frequency limit. The limit for the dynamic or oscillatory frequency of the instrument.
		/// One limit is for the minimum frequency, the other is for the maximum frequency.
		/// </summary>
		/// <param name="tw">TartDrumWrapper object </param>
		/// <param name="tdChng">TartDrumWrapper object that has a changed value.</param>
		private void onFreqLimitChanged(TartDBWrapperG3.ITartWrap tw, TartDBWrapperG3.TocDef tdChng)
		{
			using (Transaction.On(this))
			{
				double v = this.getTocDefDbl(tdChng);

				switch (tdChng)
				{
					case TocDef.KEY_ARESG3_CONST_LIMIT_FREQ_MAX_ID:
						this.updateMaxFreqAres();
						break;

					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_FREQ_MIN_ID:
						this.SetLimit(RheologyLimitID.Frequency, LimitCheck.LoError, v);
						this.SetLimit(RheologyLimitID.FrequencyHz, LimitCheck.LoError, v / (2.0 * Math.PI));

						this.SetLimit(RheologyLimitID.OrthoFreqRange, LimitCheck.LoError, v);
						this.SetLimit(RheologyLimitID.OrthoFreqHzRange, LimitCheck.LoError, v / (2.0 * Math.PI));
						break;

					default:
						break;
				}
			}
		}

		// Strain limits changed.
		private void onStrainLimitChanged(TartDBWrapperG3.ITartWrap tw, TartDBWrapperG3.TocDef tdChng)
		{
			this.geomWrapper.CalculateFactors();
			using (Transaction.On(this))
			{
				switch (tdChng)
				{
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRAIN_DYN_POS_ID:
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRAIN_DYN_NEG_ID:
						if (tdChng == TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRAIN_DYN_POS_ID)
							this.strainReceivedFlags |= StrainLimitsFlags.MaxDynStrn;
						else
							this.strainReceivedFlags |= StrainLimitsFlags.MinDynStrn;

						this.setDynamicStrainLimits();
						break;

					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRAIN_TRANS_POS_ID:
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRAIN_TRANS_NEG_ID:
						if (tdChng == TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRAIN_TRANS_POS_ID)
							this.strainReceivedFlags |= StrainLimitsFlags.MaxTransStrn;
						else
							this.strainReceivedFlags |= StrainLimitsFlags.MinTransStrn;

						this.setTransientStrainLimits();
						break;
				}
			}
		}

		/// <summary>
		/// Does a strain limit update for the current geometry.
		/// </summary>
		private void setStrainLimits()
		{
			this.setDynamicStrainLimits();
			this.setTransientStrainLimits();
		}

		/// <summary>
		/// Set the dynamic strain limits.  Live dynamic strain limits.
		/// </summary>
		private void setDynamicStrainLimits()
		{
			double uL = this.getTocDefDbl(TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRAIN_DYN_POS_ID);
			double lL = this.getTocDefDbl(TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRAIN_DYN_NEG_ID);
			var couette = this.CurrentGeometry as AresG3Couette;
			bool pressureCell = (couette != null) && couette.IsPressureCell;
			if (this.CurrentGeometry != null && GeometryAresG3Factory.IsAresDMAGeometry(this.CurrentGeometry.Type))
			{ //DisplacementMaxLimit DisplacementMinLimit
				uL = 50 * DisplacementMicroM;
				lL = DisplacementMinLimit;
			}
			else if (pressureCell)
			{
				uL = 0.4;
			}
			else
			{
				uL = 55;
				lL = 1 * DisplacementMicroM;
			}

			if (!double.IsNaN(this.strainFactor))
			{
				if ((this.strainReceivedFlags & StrainLimitsFlags.MaxDynStrn) != 0)
				{
					this.SetLimit(RheologyLimitID.DynamicStrain, LimitCheck.HiError, uL * strainFactor);
					this.SetLimit(RheologyLimitID.DynamicStrainPercent, LimitCheck.HiError, uL * strainFactor * maxOspFreq);
					this.SetLimit(RheologyLimitID.DynamicStrainZero, LimitCheck.HiError, uL * strainFactor);
					this.SetLimit(RheologyLimitID.DynamicStrainZeroPercent, LimitCheck.HiError, uL * strainFactor * maxOspFreq);
					this.SetLimit(RheologyLimitID.DynamicStrainLinear, LimitCheck.HiError, uL * strainFactor);
					this.SetLimit(RheologyLimitID.DynamicStrainPercentLinear, LimitCheck.HiError, uL * strainFactor * maxOspFreq);
				}

				if ((this.strainReceivedFlags & StrainLimitsFlags.MinDynStrn) != 0)
				{
					this.SetLimit(RheologyLimitID.DynamicStrain, LimitCheck.LoError, lL * strainFactor);
					this.SetLimit(RheologyLimitID.DynamicStrainPercent, LimitCheck.LoError, lL * strainFactor * maxOspFreq);
					this.SetLimit(RheologyLimitID.DynamicStrainZero, LimitCheck.LoError, lL * strainFactor);
					this.SetLimit(RheologyLimitID.DynamicStrainZeroPercent, LimitCheck.LoError, lL * strainFactor * maxOspFreq);
					this.SetLimit(RheologyLimitID.DynamicStrainLinear, LimitCheck.LoError, lL * strainFactor);
					this.SetLimit(RheologyLimitID.DynamicStrainPercentLinear, LimitCheck.LoError, lL * strainFactor * maxOspFreq);
				} // if flag

				if (this.CurrentGeometry is ITartGeometry)
				{
					this.updateMaxFreqAres();
     
                    var tGeom = this.CurrentGeometry as ITartGeometry;
					var C_L = tGeom.LinearStrainConstant;
					if (!double.IsNaN(C_L))
					{ // set strain limits to constant values for orthogonal superposition functions. 5e-7 .. 5e-5
						this.SetLimit(RheologyLimitID.OrthoStrainRange, LimitCheck.LoError, DisplacementMinLimit * C_L);
						this.SetLimit(RheologyLimitID.OrthoStrainRange, LimitCheck.HiError, DisplacementMaxLimit * C_L);

						this.SetLimit(RheologyLimitID.OrthoStrainPercentRange, LimitCheck.LoError, DisplacementMinLimit * C_L * maxOspFreq);
						this.SetLimit(RheologyLimitID.OrthoStrainPercentRange, LimitCheck.HiError, DisplacementMaxLimit * C_L * maxOspFreq);
					}

					if (geomWrapper.HasOrientationAngle)
					{
						var strain = DisplacementMaxLimit * C_L;
						var strainMin = DisplacementMinLimit * C_L;
						this.SetLimit(RheologyLimitID.DynamicStrain, LimitCheck.HiError, strain);
						this.SetLimit(RheologyLimitID.DynamicStrainPercent, LimitCheck.HiError, strain * maxOspFreq);
						this.SetLimit(RheologyLimitID.DynamicStrain, LimitCheck.LoError, strainMin);
						this.SetLimit(RheologyLimitID.DynamicStrainPercent, LimitCheck.LoError, strainMin * maxOspFreq);

						this.SetLimit(RheologyLimitID.DynamicStrainLinear, LimitCheck.HiError, strain);
						this.SetLimit(RheologyLimitID.DynamicStrainPercentLinear, LimitCheck.HiError, strain * maxOspFreq);
						this.SetLimit(RheologyLimitID.DynamicStrainLinear, LimitCheck.LoError, strainMin);
						this.SetLimit(RheologyLimitID.DynamicStrainPercentLinear, LimitCheck.LoError, strainMin * maxOspFreq);
					}
				} // if is tart geometry
			} // if valid strain factor.

			if ((this.strainReceivedFlags & StrainLimitsFlags.MaxDynStrn) != 0)
			{
				this.SetLimit(RheologyLimitID.DynamicDisplacement, LimitCheck.HiError, uL);
				this.SetLimit(RheologyLimitID.DisplacementZeroRange, LimitCheck.HiError, uL);
			}

			if ((this.strainReceivedFlags & StrainLimitsFlags.MinDynStrn) != 0)
			{
				this.SetLimit(RheologyLimitID.DynamicDisplacement, LimitCheck.LoError, lL);
				this.SetLimit(RheologyLimitID.DisplacementZeroRange, LimitCheck.LoError, lL);
			}

			this.setDynamicStrainLimitsInstrument();
		}

		/// <summary>
		/// Set the strain limits for the device constants.
		/// </summary>
		/// <param name="gapWrap">AresGeometryGapWrapper whose Strain Constant will be used to establish the device constants.</param>
		private void updateMotorPanelLimits(AresGeometryGapWrapper gapWrap)
		{
			var uL = 55;
			var C_S = gapWrap.StrainConstant;
			C_S = (C_S < 0.0) ? 0.0 : C_S;
			this.SetLimit(AresG3Limits.MotorStrainRange, LimitCheck.LoError, -uL * C_S);
			this.SetLimit(AresG3Limits.MotorStrainRange, LimitCheck.HiError, uL * C_S);
		}
  
		/// <summary>
		/// a Instrument device constant expression of device limits for strain.  
		/// </summary>
		private void setDynamicStrainLimitsInstrument()
		{
			double uL;
			this.GetLimit(RheologyLimitID.DynamicDisplacement, LimitCheck.HiError, out uL);

			double lL;
			this.GetLimit(RheologyLimitID.DynamicDisplacement, LimitCheck.LoError, out lL);

			double C_S = this.GetStrainConstantForInstrumentLimits();
			if (this.geomWrapper.IsValid)
			{
				if (C_S > 0.0 && !double.IsNaN(C_S))
				{
					if ((this.strainReceivedFlags & StrainLimitsFlags.MaxDynStrn) != 0)
					{
						this.SetLimit(RheologyLimitID.DynamicStrainInstrument, LimitCheck.HiError, uL * C_S);
						this.SetLimit(RheologyLimitID.DynamicStrainPercentInstrument, LimitCheck.HiError, uL * C_S * maxOspFreq);
					}

					if ((this.strainReceivedFlags & StrainLimitsFlags.MinDynStrn) != 0)
					{
						this.SetLimit(RheologyLimitID.DynamicStrainInstrument, LimitCheck.LoError, lL * C_S);
						this.SetLimit(RheologyLimitID.DynamicStrainPercentInstrument, LimitCheck.LoError, lL * C_S * maxOspFreq);
					}
				} // valid stain constant
			}
		}

		/// <summary>
		///  set transient strain limits based off settings for tart vars to compute safe bounds.
		/// </summary>
		private void setTransientStrainLimits()
		{
			double uL = this.getTocDefDbl(TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRAIN_TRANS_POS_ID);
			double lL = this.getTocDefDbl(TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRAIN_TRANS_NEG_ID);

			if (uL == 0)
				uL = 55;

			if ((this.strainReceivedFlags & StrainLimitsFlags.MaxTransStrn) != 0)
				this.SetLimit(RheologyLimitID.Displacement, LimitCheck.HiError, uL);
			if ((this.strainReceivedFlags & StrainLimitsFlags.MinTransStrn) != 0)
				this.SetLimit(RheologyLimitID.Displacement, LimitCheck.LoError, lL);

			if (!double.IsNaN(this.strainFactor))
			{
				if ((this.strainReceivedFlags & StrainLimitsFlags.MaxTransStrn) != 0)
				{
					this.SetLimit(RheologyLimitID.Strain, LimitCheck.HiError, uL * strainFactor);
					this.SetLimit(RheologyLimitID.StrainPercent, LimitCheck.HiError, uL * strainFactor * maxOspFreq);
				}
				if ((this.strainReceivedFlags & StrainLimitsFlags.MinTransStrn) != 0)
				{
					this.SetLimit(RheologyLimitID.Strain, LimitCheck.LoError, lL * strainFactor);
					this.SetLimit(RheologyLimitID.StrainPercent, LimitCheck.LoError, lL * strainFactor * maxOspFreq);
				}
			} // valid strain factor.

			this.setTransientStrainLimitsInstrument();
		}
		/// <summary>
		/// Obtains the strain constant value from the geometry wrapper or the current geometry if available.
		/// </summary>
		/// <returns>The strain constant from either one of the geometric sources provided in the summary.</returns>
		private double GetStrainConstantForInstrumentLimits()
		{
		    var c_s = geomWrapper.StrainConstant;
			if (c_s > 0.0 && !double.IsNaN(c_s))
			    return c_s;

		    var geometry = this.CurrentGeometry as IRheologyGeometry;
		    if (geometry != null)
		    {
                var c_l = geometry.CalcType == GeometryCalcType.CLASSIC ? geometry.StrainConstant : geometry.LinearStrainConstant;
		        if (c_l > 0.0 && !double.IsNaN(c_l))
					return c_l;
		    }

            return c_s;
		}
   
		/// <summary>
		/// Transient strain instrument limit settings.
		/// </summary>
		private void setTransientStrainLimitsInstrument()
		{
			double uL;
			this.GetLimit(RheologyLimitID.Displacement, LimitCheck.HiError, out uL);

			double lL;
			this.GetLimit(RheologyLimitID.Displacement, LimitCheck.LoError, out lL);

			var C_S = GetStrainConstantForInstrumentLimits();
			if (this.geomWrapper.IsValid)
			{
				if (C_S > 0.0 && !double.IsNaN(C_S))
				{
					if ((this.strainReceivedFlags & StrainLimitsFlags.MaxTransStrn) != 0)
					{
						this.SetLimit(RheologyLimitID.StrainInstrument, LimitCheck.HiError, uL * C_S);
						this.SetLimit(RheologyLimitID.StrainPercentInstrument, LimitCheck.HiError, uL * C_S * maxOspFreq);
					}

					if ((this.strainReceivedFlags & StrainLimitsFlags.MinTransStrn) != 0)
					{
						this.SetLimit(RheologyLimitID.StrainInstrument, LimitCheck.LoError, lL * C_S);
						this.SetLimit(RheologyLimitID.StrainPercentInstrument, LimitCheck.LoError, lL * C_S * maxOspFreq);
					}
				} // c_s valid
			}
		}
		
		private void setAxialStrainLimitsIso()
		{
			if (CurrentGeometry == null)
            {// no geometry, bail out
				return;
            }

            double linearStrainConstant = ((IRheologyGeometry)(CurrentGeometry as ITartGeometry)).LinearStrainConstant;

			double uL2 = maxStageDisplacement * linearStrainConstant;
			uL2 = (uL2 < 0.0) ? 0.0 : uL2;
            this.SetLimit(AxialStrainIso, LimitCheck.HiError, uL2);
			this.SetLimit(AxialStrainPercentIso, LimitCheck.HiError, uL2 * maxOspFreq);
		    this.SetLimit(AxialDisplacementIso, LimitCheck.HiError, maxStageDisplacement);
			// lower limits
			const double uL = 0 * DisplacementMicroM;
			var lL2 = uL * linearStrainConstant;
			lL2 = (lL2 < 0.0) ? 0.0 : lL2;
			this.SetLimit(AxialStrainIso, LimitCheck.LoError, lL2);
			this.SetLimit(AxialStrainPercentIso, LimitCheck.LoError, lL2 * maxOspFreq);
         this.SetLimit(AxialDisplacementIso, LimitCheck.LoError, 0);
     }

		/// <summary>
		/// Conditional set of the dynamic stress limits.
		/// </summary>
		private void setDynamicStressLimits()
		{
			// double values of dynamic stress of the ares
			double uL = this.getTocDefDbl(TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_DYN_POS_ID)
						   * 9.80665e-5;

			double lL = this.getTocDefDbl(TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_DYN_NEG_ID)
						   * 9.80665e-5;

			if (!double.IsNaN(this.stressFactor))
			{
				if ((this.stressReceivedFlags & StressLimitsFlags.MaxDynStress) != 0)
					this.SetLimit(RheologyLimitID.DynamicStress, LimitCheck.HiError, uL * stressFactor);

				if ((this.stressReceivedFlags & StressLimitsFlags.MinDynStress) != 0)
					this.SetLimit(RheologyLimitID.DynamicStress, LimitCheck.LoError, lL * stressFactor);
			}
			
			if ((this.stressReceivedFlags & StressLimitsFlags.MaxDynStress) != 0)
     		    this.SetLimit(RheologyLimitID.DynamicTorque, LimitCheck.HiError, uL);

			if ((this.stressReceivedFlags & StressLimitsFlags.MinDynStress) != 0)
     		    this.SetLimit(RheologyLimitID.DynamicTorque, LimitCheck.LoError, lL);

   		    this.setDynamicStressLimitsInstrument();
        } // setDynamicStressLimit

		/// <summary>
		/// Instrument constants of device stress limits adapt back to the device.
		/// </summary>
		private void setDynamicStressLimitsInstrument()
		{
			double uL;
			this.GetLimit(RheologyLimitID.DynamicTorque, LimitCheck.HiError, out uL);

			double lL;
			this.GetLimit(RheologyLimitID.DynamicTorque, LimitCheck.LoError, out lL);
			if (this.geomWrapper.IsValid)
			{
				if (!double.IsNaN(geomWrapper.StressConstant))
				{
					if ((this.stressReceivedFlags & StressLimitsFlags.MaxDynStress) != 0)
						this.SetLimit(RheologyLimitID.DynamicStressInstrument, LimitCheck.HiError, uL * geomWrapper.StressConstant);

					if ((this.stressReceivedFlags & StressLimitsFlags.MinDynStress) != 0)
						this.SetLimit(RheologyLimitID.DynamicStressInstrument, LimitCheck.LoError, lL * geomWrapper.StressConstant);
				}
			}
		}

		/// <summary>
		/// Set steady stress with limits provided in the tart.
		/// </summary>
		private void setSteadyStressLimits()
		{
			double uL = this.getTocDefDbl(TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_STDY_POS_ID) * 9.80665e-5;
			double lL = this.getTocDefDbl(TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_STDY_NEG_ID) * 9.80665e-5;

			if (!double.IsNaN(this.stressFactor))
			{
				if ((this.stressReceivedFlags & StressLimitsFlags.MaxStdyStress) != 0)
				{
					this.SetLimit(RheologyLimitID.Stress, LimitCheck.HiError, uL * stressFactor);
					this.SetLimit(RheologyLimitID.StressFullRange, LimitCheck.HiError, uL * stressFactor);
				}
				if ((this.stressReceivedFlags & StressLimitsFlags.MinStdyStress) != 0)
				{
					this.SetLimit(RheologyLimitID.Stress, LimitCheck.LoError, lL * stressFactor);
					this.SetLimit(RheologyLimitID.StressFullRange, LimitCheck.LoError, lL * stressFactor);
				}
			}

			if ((this.stressReceivedFlags & StressLimitsFlags.MaxStdyStress) != 0)
				this.SetLimit(RheologyLimitID.Torque, LimitCheck.HiError, uL);
			if ((this.stressReceivedFlags & StressLimitsFlags.MinStdyStress) != 0)
				this.SetLimit(RheologyLimitID.Torque, LimitCheck.LoError, lL);
  
			this.setSteadyStressLimitsInstrument();
		}

		/// <summary>
		/// set limits in terms of the instrument constants.
		/// </summary>
		private void setSteadyStressLimitsInstrument()
		{
			double uL;
			this.GetLimit(RheologyLimitID.Torque, LimitCheck.HiError, out uL);

			double lL;
			this.GetLimit(RheologyLimitID.Torque, LimitCheck.LoError, out lL);
			if (this.geomWrapper.IsValid)
			{
				if (!double.IsNaN(this.geomWrapper.StressConstant))
				{
					if ((this.stressReceivedFlags & StressLimitsFlags.MaxStdyStress) != 0)
					{
						this.SetLimit(RheologyLimitID.StressInstrument, LimitCheck.HiError, uL * geomWrapper.StressConstant);
						this.SetLimit(RheologyLimitID.StressFullRangeInstrument, LimitCheck.HiError, uL * geomWrapper.StressConstant);
					}

					if ((this.stressReceivedFlags & StressLimitsFlags.MinStdyStress) != 0)
					{
						this.SetLimit(RheologyLimitID.StressInstrument, LimitCheck.LoError, lL * geomWrapper.StressConstant);
						this.SetLimit(RheologyLimitID.StressFullRangeInstrument, LimitCheck.LoError, lL * geomWrapper.StressConstant);
					}
				}
			}
		}

		private void setAxialStressLimit()
		{
			double c_S = double.NaN;
			if (this.CurrentGeometry!=null)
			{
				var g = (ITartGeometry)this.CurrentGeometry;
				c_S = ((IRheologyGeometry)g).LinearStressConstant;
			}

			double uL;
			this.GetLimit(RheologyLimitID.Force, LimitCheck.HiError, out uL);

			var uL1 = double.IsNaN(c_S) ? 0.0 : uL * c_S;

			this.SetLimit(AresG3Limits.NormalStressLimit, LimitCheck.HiError, uL1);
			this.SetLimit(AresG3Limits.NormalStressLimit, LimitCheck.LoError, 0);
		}

		private void onStressLimitChanged(TartDBWrapperG3.ITartWrap tw, TartDBWrapperG3.TocDef tdChng)
		{
			using (Transaction.On(this))
			{
				switch (tdChng)
				{
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_STDY_POS_ID:
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_STDY_NEG_ID:
						if (tdChng == TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_STDY_POS_ID)
							this.stressReceivedFlags |= StressLimitsFlags.MaxStdyStress;
						else
							this.stressReceivedFlags |= StressLimitsFlags.MinStdyStress;

						this.setSteadyStressLimits();
						break;

					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_DYN_POS_ID:
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_DYN_NEG_ID:
						if (tdChng == TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_DYN_POS_ID)
							this.stressReceivedFlags |= StressLimitsFlags.MaxDynStress;
						else
							this.stressReceivedFlags |= StressLimitsFlags.MinDynStress;

						this.setDynamicStressLimits();
						break;
					default:
						break;

				} // tdChng
			} // transaction
   
			this.setStressLimits();
		} // onStressLimitChanged
    
		/// <summary>
		/// This sets the steady state and dynamic stress.  Which stress and rate
		/// are the independent variable in a rheology test defining one of two limits based
		/// off of the overall geometric torque constant are integrated into the
		/// stress and rate factors.
		/// </summary>
		private void setStressLimits()
		{
			this.setDynamicStressLimits();
			this.setSteadyStressLimits();

			this.setAxialStressLimit();
		}

		private void onRateLimitChanged(TartDBWrapperG3.ITartWrap tw, TartDBWrapperG3.TocDef tdChng)
		{
			this.geomWrapper.CalculateFactors();
			using (Transaction.On(this))
			{
				if (tdChng == TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_RATE_POS_ID)
					this.rateReceivedFlags |= RateLimitsFlags.MaxStdyRate;
				else
					this.rateReceivedFlags |= RateLimitsFlags.MinStdyRate;

				this.setRateLimits();
			}
		}

		private void setRateLimits()
		{
			double uL = this.getTocDefDbl(TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_RATE_POS_ID);
			if (this.ares.TempControl!=null)
			{
				if (this.ares.TempControl.TempDevice == TempDeviceType.PeltierCou)
					uL = maxOspFreq;
			}
			double lL = this.getTocDefDbl(TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_RATE_NEG_ID);

			if (!double.IsNaN(this.strainFactor))
			{
				if ((this.rateReceivedFlags & RateLimitsFlags.MaxStdyRate) != 0)
				{
					this.SetLimit(RheologyLimitID.StdyRate, LimitCheck.HiError, uL * strainFactor);
					this.SetLimit(RheologyLimitID.StdyRateFullRange, LimitCheck.HiError, uL * strainFactor);
				}

				if ((this.rateReceivedFlags & RateLimitsFlags.MinStdyRate) != 0)
				{
					this.SetLimit(RheologyLimitID.StdyRate, LimitCheck.LoError, lL * strainFactor);
					this.SetLimit(RheologyLimitID.StdyRateFullRange, LimitCheck.LoError, lL * strainFactor);
				}
			}

			if ((this.rateReceivedFlags & RateLimitsFlags.MaxStdyRate) != 0)
				this.SetLimit(RheologyLimitID.StdyVelocity, LimitCheck.HiError, uL);
			if ((this.rateReceivedFlags & RateLimitsFlags.MinStdyRate) != 0)
				this.SetLimit(RheologyLimitID.StdyVelocity, LimitCheck.LoError, lL);

			this.setRateLimitsInstrument();
		} // setRateLimits

		/// <summary>
		/// sets the rate limits in terms of the instrument constants.
		/// </summary>
		private void setRateLimitsInstrument()
		{
			double uL;
			this.GetLimit(RheologyLimitID.StdyVelocity, LimitCheck.HiError, out uL);

			double lL;
			this.GetLimit(RheologyLimitID.StdyVelocity, LimitCheck.LoError, out lL);

			if (this.geomWrapper.IsValid)
			{
				if (!double.IsNaN(this.geomWrapper.StrainConstant))
				{
					if ((this.rateReceivedFlags & RateLimitsFlags.MaxStdyRate) != 0)
					{
						this.SetLimit(RheologyLimitID.StdyRateInstrument, LimitCheck.HiError, uL * geomWrapper.StrainConstant);
						this.SetLimit(RheologyLimitID.StdyRateFullRangeInstrument, LimitCheck.HiError, uL * geomWrapper.StrainConstant);
					}

					if ((this.rateReceivedFlags & RateLimitsFlags.MinStdyRate) != 0)
					{
						this.SetLimit(RheologyLimitID.StdyRateInstrument, LimitCheck.LoError, lL * geomWrapper.StrainConstant);
						this.SetLimit(RheologyLimitID.StdyRateFullRangeInstrument, LimitCheck.LoError, lL * geomWrapper.StrainConstant);
					}
				}
			}
		}

		/// <summary>
		/// Updates the geometry and with the events that allow this object to track changes.
		/// </summary>
		/// <param name="geometry">The geometry to update geometries to.</param>
		protected override void geometryUpdate(IGeometry geometry)
		{
			try
			{
				using (Transaction.On(this))
				{
					this.DisconnectGeometryEvents();
					// follow new geometry and change strains when something changes.
					var rg = geometry as RheologyGeometry;
					if (rg != null)
						rg.FactorsBucket.Events.OnChanged += geometryFactors_Changed;

					base.geometryUpdate(geometry);
					if (geometry != null)
					{
						this.strainReceivedFlags |= StrainLimitsFlags.MaxDynStrn | StrainLimitsFlags.MinDynStrn;
						this.strainReceivedFlags |= StrainLimitsFlags.MaxTransStrn | StrainLimitsFlags.MinTransStrn;
					}

					this.OnKsValueChanged();
					this.OnKtValueChanged(); // calls setDynamicStress limits
				}
			}
			catch (ArgumentNullException)
			{
				// expected to get called later to correct itself.
			}
		}

		/// <summary>
		/// This removes the events from the geometry so this limits object can be
		/// safely removed.  This is needed to prevent memory leaks from occurring.
		/// </summary>
		private void DisconnectGeometryEvents()
		{
			var rg = this.CurrentGeometry as RheologyGeometry;
			if (rg != null && rg.FactorsBucket != null && rg.FactorsBucket.Events != null)
			{
				rg.FactorsBucket.Events.OnChanged -= geometryFactors_Changed;
			}
		}

		/// <summary>
		/// The method handles when the strain factor value has been changed.
		/// </summary>
		private void OnKsValueChanged()
		{
			using (Transaction.On(this))
			{
				var rg = this.CurrentGeometry as IRheologyGeometry;
				CheckParameter.ForNull(rg);

				this.strainFactor = rg.CalcType == GeometryCalcType.CLASSIC ? rg.StrainConstant : rg.LinearStrainConstant;

				this.setStrainLimits();
				this.setRateLimits();
			}
		}

		/// <summary>
		/// The method handles when the stress factor has been changed.
		/// </summary>
		private void OnKtValueChanged()
		{
			using (Transaction.On(this))
			{
				var rg = this.CurrentGeometry as IRheologyGeometry;
				CheckParameter.ForNull(rg);

				this.stressFactor = rg.CalcType == GeometryCalcType.CLASSIC ? rg.StressConstant : rg.LinearStressConstant;
				this.setStressLimits();
			}
		}

		/// <summary>
		/// This will handle changes in the geometry factors, such as Kt and Ks, and update the
		/// limits that depend on them.
		/// </summary>
		/// <param name="sender">The sending object.</param>
		/// <param name="e">Received event arguments which are the changed event arguments.</param>
		private void geometryFactors_Changed(object sender, MultipleEventArgs e)
		{
			using (Transaction.On(this))
			{
				for (int i = 0; i < e.Count; i++)
				{
					Guid fId = Guid.Empty;
					var ch = e[i] as ScalarChangedEventArgs;
					if (ch != null)
					{
						fId = ch.ScalarId;
					}
					else
					{
						var ls = e[i] as ScalarChangedInBucketEventArgs;
						if (ls != null)
						{
							fId = ls.Id;
						}
					}

					if (fId == RheologyScalarIds.StressConstant || fId == RheologyScalarIds.LinearStressConstant)
					{
						// Stress Factor was changed
						OnKtValueChanged();
					}
					else if (fId == RheologyScalarIds.StrainConstant || fId == RheologyScalarIds.LinearStrainConstant)
					{
						// Strain Factor was changed
						OnKsValueChanged();
					}
				}
			}
		}

		/// <summary>
		/// Sets the maximum frequency limits for the current geometry.
		/// </summary>
		private void updateMaxFreqAres()
		{
			var aresGeometry = this.CurrentGeometry as ITartGeometry;
			if (aresGeometry != null)
			{
				double freqLimitHz = maxOspFreq * 2 * Math.PI;
				if (ares.IsAresInstrument)
				{
					if (aresGeometry.CalcType == GeometryCalcType.SINUSOIDAL)
						freqLimitHz = (double)maxOspFreq;
				}
   
				this.SetLimit(RheologyLimitID.Frequency, LimitCheck.HiError, freqLimitHz);
				this.SetLimit(RheologyLimitID.FrequencyHz, LimitCheck.HiError, freqLimitHz / (2 * Math.PI));
			}
		} // updateMaxFreqAres

		/// <summary>
		/// Clones the limits object. The flags indicate the current state that has been transmitted from
		/// the instrument to the software.
		/// </summary>
		/// <returns>A clone object of this AresG3Limits class.</returns>
		public override object Clone()
		{
			var clonedAresG3Limits = new AresG3Limits(ares);
			this.CloneLimits(clonedAresG3Limits);

			clonedAresG3Limits.stressReceivedFlags = this.stressReceivedFlags;

			clonedAresG3Limits.strainReceivedFlags = this.strainReceivedFlags;

			clonedAresG3Limits.rateReceivedFlags = this.rateReceivedFlags;

			return clonedAresG3Limits;
		}


		#region destructor and dispose methods

		/// <summary>
		/// This is the implementation for disposing the limits object.
		/// </summary>
		/// <param name="isDisposing">Indicate if the dispose method has been called directly
		/// or by the garbage collector.</param>
		protected override void Dispose(bool isDisposing)
		{
			if (this.alreadyDisposed)
			{// Must be the odd time we get dispose a second time
				return;
			}

			if (isDisposing)
			{
				this.disconnectLimits(tempTDSet, onTempLimitChanged);
				this.disconnectLimits(this.freqTDSet, new TartValue.ValueChanged(onFreqLimitChanged));

				this.disconnectLimits(dynamicStrainTDSet, onStrainLimitChanged);
				this.disconnectLimits(transientStrainTDSet, onStrainLimitChanged);

				this.disconnectLimits(dynamicStressTDSet, onStressLimitChanged);
				this.disconnectLimits(steadyStressTDSet, onStressLimitChanged);

				this.disconnectLimits(rateTDSet, onRateLimitChanged);
				this.disconnectLimits(maxAcqRateTDSet, onMaxAcqRateLimitChanged);
				this.DisconnectGeometryEvents();

				if (ares.GeneralScalars != null)
				{
					foreach (var scId in hvScalars)
					{
						(ares.GeneralScalars.Bucket[scId] as SuperValue).SuperValueChanged -= hvScalarChng;
					}
					(ares.GeneralScalars.Bucket[RheologyScalarIds.ProcedureDETADeviceID] as SuperValue).SuperValueChanged -= detaScalarChng;
				}
			}

			this.alreadyDisposed = true;
			base.Dispose();
		}
		#endregion

		/// <summary>
		/// This gets a tocdef value from a tart dictionary.
		/// </summary>
		/// <param name="td">The tocdef to get from the dictionary</param>
		/// <param name="ind">The index of the item to get from the tartdictionary.</param>
		/// <returns>The tocdef value as a double after looking it up in the tart dictionary.</returns>
		private double getTocDefDbl(TocDef td, int ind = 0)
		{
			if (this.tartDic != null && this.tartDic.Count > 0 && this.tartDic.HasKey(td))
				return ((ValueList)this.tartDic.GetTV(td)).GetDouble(ind);
			else
			{// default condition when nothing is setup!
				switch (td)
				{
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_RANGE_TEMP_MAX_ID: return 600;
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_RANGE_TEMP_MIN_ID: return -160;
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_RANGE_TEMPSLEW_MAX_ID: return 60;
					case TocDef.KEY_ARESG3_CONST_LIMIT_TEMP_MAX_ID: return 600;
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_FREQ_MIN_ID: return minOspFreq;
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRAIN_DYN_POS_ID: return 55;
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRAIN_DYN_NEG_ID: return 1 * DisplacementMicroM;
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRAIN_TRANS_POS_ID: return 1;
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRAIN_TRANS_NEG_ID: return 0.1 * DisplacementMicroM;
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_DYN_POS_ID: return 2000;
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_DYN_NEG_ID: return 0;
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_STDY_POS_ID: return 2000;
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_STRESS_STDY_NEG_ID: return 0;
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_RATE_POS_ID: return 300;
					case TocDef.KEY_ARESG3_INT_ENG_LIMIT_UNIT_RATE_NEG_ID: return 0;
					case TocDef.KEY_ARESG3_CONST_LIMIT_FREQ_MAX_ID: return 1000;
					default: return 1.0;
				}
			}
		}

		/// <summary>
		/// This initializes a set of tart limits from a set of TocDef keys  and 
		/// add with a value changed event to be notified for when the limits change.
		/// </summary>
		/// <param name="tds">The set of TocDef keys to initialize.</param>
		/// <param name="valChng">The event handler to be called back on the event
		/// if the limit value change.</param>
		private void initLimits(TocDef[] tds, TartValue.ValueChanged valChng)
		{
			foreach (TocDef td in tds)
			{
				if (!this.tartDic.HasKey(td))
					this.tartDic.Add(td, true);

				var limitTV = this.tartDic[td];
				limitTV.OnValueChanged += valChng;
			}
		}

		/// <summary>
		/// This disconnects a set of tart limits from a set of TocDef keys  and 
		/// remove a value changed event handler.
		/// </summary>
		/// <param name="tds">The set of TocDef keys to initialize.</param>
		/// <param name="valChng">The event handler to be called back on the event
		/// if the limit value change.</param>
		private void disconnectLimits(TocDef[] tds, TartValue.ValueChanged valChng)
		{
			foreach (TocDef td in tds)
			{
				if (this.tartDic.HasKey(td))
				{
					var limitTV = this.tartDic[td];
					limitTV.OnValueChanged -= valChng;
				}
                
			} // done disconnecting that set of limits.
		}
		#endregion
	}
}
