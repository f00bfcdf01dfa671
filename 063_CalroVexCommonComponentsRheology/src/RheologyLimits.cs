/*
 * Holds default numeric limits for rheology quantities and registers each one under a
 * RheologyLimitID key. Each field is a five-value array; the constructor hands each array, a key
 * and an unsigned number to the inherited AddLimits, and several keys share one array. In every
 * array here, the second value is at least the third and the fourth is at least the fifth. Clone
 * builds a fresh instance, which starts from these same defaults, and then calls the inherited
 * CloneLimits with it.
 */
using System;

namespace CalroVex.CommonComponents.RheologyGeneral
{
	public class RheologyLimits : CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeneralLimits
	{
		// Strain Limits
        private readonly double[] strainLimits                      = new double[] { 0.1, 1.0, 0.0001, 0.5, 0.002 };
		/// <summary>
		/// Same values as strainLimits, but a separate array that is registered only for
		/// DynamicStrainLinear; strainLimits itself goes to four keys.
		/// </summary>
		private readonly double[] strainLimitsLinear                = new double[] { 0.1, 1.0, 0.0001, 0.5, 0.002 };
														            
        /// <summary>
        /// Each value is the matching strainLimits value times 100; for example, 0.1 becomes 10.0
        /// and 0.002 becomes 0.2.
        /// </summary>
        private readonly double[] strainPercentLimits               = new double[] { 10.0, 100.0, 0.01, 50.0, 0.2 };
        private readonly double[] strainPercentLinearLimits         = new double[] { 10.0, 100.0, 0.01, 50.0, 0.2 };

        private readonly double[] displacementLimits                = new double[] { 0.1, 1.0, 0.001, 0.5, 0.002};
        /// <summary>
        /// Far smaller than displacementLimits: 0.0015 and 0.000001 stand where that array has 1.0
        /// and 0.001, in the second and third positions.
        /// </summary>
        private readonly double[] displacementLinearLimits          = new double[] { 0.0001, 0.0015, 0.000001, 0.0015, 0.000001 };
        /// <summary>
        /// Registered only for DMADynDisplacementLinearAbs; its third and fifth values are zero.
        /// </summary>
        private readonly double[] displDMALinearLimits              = new double[] { 0.0001, 0.025, 0, 0.025, 0 };

        // Stress Limits
        private readonly double[] stressLimits						= new double[] { 0.1, 1.0E9, 0.001, 0.5, 0.002 };
        /// <summary>
        /// Mirror of stressLimits: the first value is negated, and the pairs in positions two–three
        /// and four–five are negated and swapped. So -1.0E9 lands third, and the larger value of
        /// each pair stays first, as in the other arrays.
        /// </summary>
        private readonly double[] stressNegativeLimits				= new double[] { -0.1, -0.001, -1.0E9, -0.002, -0.5 };

        /// <summary>
        /// Equal to stressLimits except for the second value, 1.0 rather than 1.0E9.
        /// </summary>
        private readonly double[] torqueLimits						= new double[] { 0.1, 1.0, 0.001, 0.5, 0.002 };

        /// <summary>
        /// Built from torqueLimits in the same mirrored way that stressNegativeLimits is built from
        /// stressLimits.
        /// </summary>
        private readonly double[] torqueNegativeLimits				= new double[] { -0.1, -0.001, -1.0, -0.002, -0.5 };

        // Frequency Limits
        private readonly double[] freqLimits						= new double[] { 10.0, 628.0, 0.001, 314.0, 0.002 };
		/// <summary>
		/// Trace: the first value is 10/(2π) ≈ 1.592, the fourth is 314/(2π) ≈ 49.97 and the fifth
		/// is 0.002/(2π) ≈ 0.000318, each a freqLimits value divided by 2π. The third is
		/// 1.592/10000 ≈ 0.000159 rather than 0.001/(2π), and the second is a flat 100.0, where
		/// 628/(2π) would give ≈ 99.95.
		/// </summary>
		private readonly double[] freqHzLimits						= new double[] { (10/(2 * Math.PI)), 100.0, ((10/(2 * Math.PI))/10000), (314/(2 * Math.PI)), 0.002/(2*Math.PI) };  // this is converted version of freqLimits in Hz  // value was 1.0 but it was hard coded and CW was unable to honor it. So expanded freq range since DMA is not used yet.

        // Steady Rate (Shear Rate & Velocity) Limits
        private readonly double[] stdyRateLimits                    = new double[] { 0.1, 1.0, 0.001, 0.5, 0.002 };
        /// <summary>
        /// Separate from stdyRateLimits but equal to it in every value.
        /// </summary>
        private readonly double[] stdyVelocityLimits                = new double[] { 0.1, 1.0, 0.001, 0.5, 0.002 };

		// "Other Limits"
        private readonly double[] forceLimits						= new double[] { 0.0, 20.0, 0.0, 0.5, 0.002 };
        /// <summary>
        /// gapLimits and backoffDistanceLimits differ only in their second and fourth values, 0.05
        /// against 0.5.
        /// </summary>
        private readonly double[] gapLimits                         = new double[] { 0.001, 0.05, 0.0, 0.05, 0.0 };
        private readonly double[] backoffDistanceLimits             = new double[] { 0.001, 0.5, 0.0, 0.5, 0.0 };
        private readonly double[] inertiaLimits						= new double[] { 0.001, 0.001, 0.000000001, 0.5, 0.0 };
        private readonly double[] complianceLimits					= new double[] { 0.001, 1.0, 0.00000001, 0.5, 0.0 };
        /// <summary>
        /// The second and third values are +0.00001 and -0.00001, symmetric about zero.
        /// </summary>
        private readonly double[] gapTemperatureCompensationLimits	= new double[] { 0.001, 0.00001, -0.00001, 0.5, 0.0 };
        private readonly double[] poissonsRatioLimits				= new double[] { 0.001, 0.5, 0.2, 0.5, 0.0 };

        /// <summary>
        /// The deta and HV arrays are four separate arrays with identical values.
        /// </summary>
        private readonly double[] detaVoltLimits                    = new double[] { 1, 1, 0, 0, 0 };
        private readonly double[] detaFreqLimits                    = new double[] { 1, 1, 0, 0, 0 };

        private readonly double[] hvVoltLimits                      = new double[] { 1, 1, 0, 0, 0 };
        private readonly double[] hvFreqLimits                      = new double[] { 1, 1, 0, 0, 0 };

        /// <summary>
        /// As in the humidity, auto-tension-factor, geometry-mass, deta and HV arrays, the last two
        /// values are zero.
        /// </summary>
        private readonly double[] autoTensionTimeoutLimits          = new double[] { 3.0, 10.0, 1.0, 0, 0 };
		private readonly double[] humidityLimits                    = new double[] { 10.0, 100.0, 0, 0, 0 };

        private readonly double[] autoTensionFactorLimits		    = new double[] { 10.0, 100.0, 0, 0, 0 };
        private readonly double[] geometryMassLimits		        = new double[] { 10.0, 100.0, 0, 0, 0 };

        /// <summary>
        /// Spans ±1.0E+37 in its second and third values, which lies within the float range of
        /// about ±3.4E+38.
        /// </summary>
        private readonly double[] fullFloatLimits = new double[] { 1, 1.0E+37, -1.0E+37, 0.0, 0.0 };

        /// <summary>
        /// Protected rather than private, so derived classes can read it.
        /// </summary>
        protected readonly double[] oversamplingFactorLimits = new double[] { 0.1, 120.0, 0.1, 120.0, 0.1 };

        private readonly double[] owchTfmaxFactorLimits             = new double[] { 0.5, 1.0, 0.0, 1.0, 0.0 };
        /// <summary>
        /// The 25000 in the second and fourth values equals RheologyConstants.maxSamplesPerSecond.
        /// </summary>
        private readonly double[] owchSamplesPerSecondLimits        = new double[] { 160.0, 25000.0, 0.0, 25000.0, 0.0 };
        private readonly double[] owchPhaseShiftLimits              = new double[] { 0.0, Math.PI, -Math.PI, Math.PI, -Math.PI };

		/// <summary>
		/// If the applied stress signal changes into a ramp mode this is set so that 
		/// the Spreadsheet and Header Editor Torque & Stress values equate (DMA uses this for force)
		/// </summary>
		protected double stressFactor = Double.NaN;
        /// <summary>
        /// Like stressFactor, this starts as NaN; Clone does not assign either field itself.
        /// </summary>
        protected double strainFactor = Double.NaN;

		/// <summary>
		/// Registration follows the field groups. The same array object may go under several keys;
		/// for example, stressLimits is passed under six.
		/// </summary>
		public RheologyLimits()
		{
			this.AddLimits(RheologyLimitID.Strain,	102u, strainLimits);
			this.AddLimits(RheologyLimitID.StrainInstrument, 102u, strainLimits);

            this.AddLimits(RheologyLimitID.StrainPercent, 102u, strainPercentLimits);
            this.AddLimits(RheologyLimitID.StrainPercentInstrument, 102u, strainPercentLimits);
            
            this.AddLimits(RheologyLimitID.Displacement, 70u, displacementLimits);
            this.AddLimits(RheologyLimitID.DynamicStrain,	6u, strainLimits);
			this.AddLimits(RheologyLimitID.DynamicStrainLinear,	6u, strainLimitsLinear);
			this.AddLimits(RheologyLimitID.DynamicStrainInstrument, 6u, strainLimits);
            
            this.AddLimits(RheologyLimitID.DynamicStrainPercent, 6u, strainPercentLimits);
            this.AddLimits(RheologyLimitID.DynamicStrainPercentLinear, 6u, strainPercentLinearLimits);
            this.AddLimits(RheologyLimitID.DynamicStrainPercentInstrument, 6u, strainPercentLimits);

            this.AddLimits(RheologyLimitID.DynamicDisplacement, 6u, displacementLimits);
            this.AddLimits(RheologyLimitID.DynamicDisplacementLinear, 6u, displacementLinearLimits);
			// Same array as DynamicDisplacementLinear on the line above, but with 38u rather than
			// 6u.
			this.AddLimits(RheologyLimitID.DynamicDisplacementLinearAbs, 38u, displacementLinearLimits);
                        
            this.AddLimits(RheologyLimitID.DMADynDisplacementLinearAbs, 6u, displDMALinearLimits);
			
            this.AddLimits(RheologyLimitID.Stress, 70u, stressLimits);
			this.AddLimits(RheologyLimitID.StressInstrument, 70u, stressLimits);
			this.AddLimits(RheologyLimitID.StressFullRange, 102u, stressLimits);
			this.AddLimits(RheologyLimitID.StressFullRangeInstrument, 102u, stressLimits);
			this.AddLimits(RheologyLimitID.Torque, 70u, torqueLimits);

            this.AddLimits(RheologyLimitID.DynamicStress, 6u, stressLimits);
            this.AddLimits(RheologyLimitID.DynamicStressInstrument, 6u, stressLimits);
            this.AddLimits(RheologyLimitID.DynamicTorque, 6u, torqueLimits);
            
            this.AddLimits(RheologyLimitID.Frequency, 6u, freqLimits);
            this.AddLimits(RheologyLimitID.FrequencyHz, 6u, freqHzLimits);
            
            this.AddLimits(RheologyLimitID.StdyRate, 70u, stdyRateLimits);
            this.AddLimits(RheologyLimitID.StdyRateInstrument, 70u, stdyRateLimits);
			this.AddLimits(RheologyLimitID.StdyRateFullRange, 102u, stdyRateLimits);
			this.AddLimits(RheologyLimitID.StdyRateFullRangeInstrument, 102u, stdyRateLimits);
            this.AddLimits(RheologyLimitID.StdyVelocity, 70u, stdyVelocityLimits);

            this.AddLimits(RheologyLimitID.Force, 6u, forceLimits);
			this.AddLimits(RheologyLimitID.ForceMinOnly, 4u, forceLimits);

            this.AddLimits(RheologyLimitID.Gap, 6u, gapLimits);
            this.AddLimits(RheologyLimitID.BackoffDistance, 4u, backoffDistanceLimits);
            this.AddLimits(RheologyLimitID.Inertia, 70u, inertiaLimits);
            this.AddLimits(RheologyLimitID.Compliance, 70u, complianceLimits);
            this.AddLimits(RheologyLimitID.GapTemperatureCompensation, 6u, gapTemperatureCompensationLimits);
            this.AddLimits(RheologyLimitID.PoissonsRatio, 6u, poissonsRatioLimits);

			this.AddLimits(RheologyLimitID.FullFloatRange, 38u, fullFloatLimits);

			this.AddLimits(RheologyLimitID.DetaVoltRange, 6u, detaVoltLimits);
			this.AddLimits(RheologyLimitID.DetaFreqRange, 6u, detaFreqLimits);

			this.AddLimits(RheologyLimitID.HVVoltRange, 6u, hvVoltLimits);
			this.AddLimits(RheologyLimitID.HVFreqRange, 6u, hvFreqLimits);

			this.AddLimits(RheologyLimitID.AutoTensionTimeoutRange, 6u, autoTensionTimeoutLimits);

			this.AddLimits(RheologyLimitID.HumidityRange, 6u, humidityLimits);
			this.AddLimits(RheologyLimitID.HumidityIncrRange, 38u, humidityLimits);

			// 132u is used only for this key.
			this.AddLimits(RheologyLimitID.AutoTensionFactor, 132u, autoTensionFactorLimits);

			this.AddLimits(RheologyLimitID.GeometryMass, 4u, geometryMassLimits);

            // OWCH Limits
            this.AddLimits(RheologyLimitID.owchTfmaxFactorRange, 6u, owchTfmaxFactorLimits);
            // 134u is used only for this key.
            this.AddLimits(RheologyLimitID.owchSamplesPerSecond, 134u, owchSamplesPerSecondLimits);
            this.AddLimits(RheologyLimitID.owchPhaseShiftRange, 6u, owchPhaseShiftLimits);
		}

        /// <summary>
        /// The new instance's constructor registers every default above again, and only then is
        /// CloneLimits called with it; the result is returned as object to match the override.
        /// </summary>
        public override object Clone()
        {
            RheologyLimits retObject = new RheologyLimits();
            this.CloneLimits(retObject);
            return retObject;
        }
	}
}
