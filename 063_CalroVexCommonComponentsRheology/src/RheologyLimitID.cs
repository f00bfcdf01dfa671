/*
 * Fixed Guid keys for the groups of rheology limits; RheologyLimits passes a five-value array
 * under many of them to AddLimits, and later code reaches those values through the same key. The
 * fields are static readonly rather than const because a Guid cannot be a compile-time constant;
 * they are created once, when the class is first used. A key is matched by its value, not by its
 * field name or its ident comment, so each value must stay distinct from every other key here, and
 * editing a Guid string changes which registration the field refers to.
 */
using System;

namespace CalroVex.CommonComponents.RheologyGeneral
{
	/// <summary>
	/// Sealed, with only static members; the implicit public constructor still allows instances,
	/// but they carry nothing.
	/// </summary>
	public sealed class RheologyLimitID
	{
		// Strain Limits
		public static readonly Guid Strain								= new Guid("655BA32B-61D3-41bd-97D3-480AF8B146CF"); // ident: strainLimits
		/// <summary>
		/// Guid parsing accepts both the braced form and the bare 32-digit form, and hex digits are
		/// not case sensitive, so the braces on keys like this do not change their values.
		/// </summary>
		public static readonly Guid StrainInstrument			        = new Guid("{918EF3B9-64E2-48ba-A759-422A49BDBA3B}"); // ident: strainLimitsInstrument
		/// <summary>
		/// In RheologyLimits this key and StrainPercentInstrument are passed the same
		/// strainPercentLimits array, whose values are the strain values times 100.
		/// </summary>
		public static readonly Guid StrainPercent						= new Guid("848E4137-2789-4cea-B082-B8C4D1AC055D"); // ident: strainPercentLimits
		public static readonly Guid StrainPercentInstrument		        = new Guid("{98E58EB7-E3B4-419c-9E66-AEE027840A36}"); // ident: strainPercentLimitsInstrument
		public static readonly Guid Displacement						= new Guid("DE274E4C-5C09-4e82-821A-912A552C8965"); // ident: displacementLimits
		public static readonly Guid DynamicStrain						= new Guid("0AD3670F-0CC6-4a1a-B350-976E9FE569AA"); // ident: dynamicStrainLimits
		public static readonly Guid DynamicStrainInstrument	            = new Guid("{5ACE90EE-13D1-49a2-A814-B124B1600C43}"); // ident: dynamicStrainLimitsInstrument
		/// <summary>
		/// This key gets its own array, strainLimitsLinear, whose values equal strainLimits;
		/// DynamicStrain and DynamicStrainInstrument are both passed strainLimits itself.
		/// </summary>
		public static readonly Guid DynamicStrainLinear			        = new Guid("{E59EE7BC-5656-4AA8-B599-05192C211A60}"); // ident: dynamicStrainLimitsLinear
		public static readonly Guid DynamicStrainPercent		        = new Guid("856824FC-0F6D-4641-B61D-261273014442"); // ident: dynamicStrainPercentLimits
		public static readonly Guid DynamicStrainPercentInstrument  = new Guid("{58EC18E0-AD6C-49cd-8F07-6564C7D1C51C}"); // ident: dynamicStrainPercentLimitsInstrument
		public static readonly Guid DynamicStrainPercentLinear		= new Guid("{6A29C166-4838-4431-870B-17AF7849D25B}"); // ident: dynamicStrainPercentLimitsLinear
		public static readonly Guid DynamicDisplacement					= new Guid("FFCE2415-D46C-47e7-BBE9-3B1B0165E612"); // ident: dynamicDisplacementLimits
		/// <summary>
		/// This key and DynamicDisplacementLinearAbs are both passed displacementLinearLimits, but
		/// with different numbers alongside, 6u and 38u.
		/// </summary>
		public static readonly Guid DynamicDisplacementLinear	                                            = new Guid("D2003F36-0B8C-41C8-B51B-2360E0288C90"); // ident: dynamicDisplacementLimitsLinear
		public static readonly Guid DynamicDisplacementLinearAbs			                                = new Guid("BA7E2D97-B6C3-478C-9BCC-CB9BF6B550EE"); // ident: dynamicDisplacementLimitsLinearAbs
		/// <summary>
		/// There is no ident comment here. The key is registered with displDMALinearLimits, whose
		/// second and fourth values are 0.025, where displacementLinearLimits has 0.0015.
		/// </summary>
		public static readonly Guid DMADynDisplacementLinearAbs	                                            = new Guid("550B634E-3E88-4CDD-BC5B-7B5086373176");
		
		
		// Stress Limits
		public static readonly Guid Stress												= new Guid("45C8690A-1EA6-4e96-AAD6-403DD4728580"); // ident: stressLimits
		/// <summary>
		/// StressInstrument, StressFullRange and StressFullRangeInstrument are all passed
		/// stressLimits. Ident names such as stressFullRangeLimits have no matching field in
		/// RheologyLimits, and the registration goes by this Guid.
		/// </summary>
		public static readonly Guid StressInstrument								= new Guid("{60CA23FD-25FF-488f-B7AC-69896435BB93}"); // ident: stressLimitsInstrument
		public static readonly Guid StressFullRange									= new Guid("CEAC01C3-5CB0-455a-BBDE-BF864E24BA67"); // ident: stressFullRangeLimits
		public static readonly Guid StressPositiveRange								= new Guid("1990552E-8F0B-4BCA-8F2B-AA5350BA8C7B"); // ident: stressPositiveRangeLimits
		public static readonly Guid StressNegativeRange								= new Guid("A64E82A0-98B4-4EBB-8E14-D3236464CFC8"); // ident: stressNegativeRangeLimits
		public static readonly Guid StressFullRangeInstrument			            = new Guid("{F7D0AAC2-7DD5-4fa4-BBA3-B4EB5DD9C1CF}"); // ident: stressFullRangeLimitsInstrument
		/// <summary>
		/// Torque is passed torqueLimits, which equals stressLimits except for its second value,
		/// 1.0 rather than 1.0E9.
		/// </summary>
		public static readonly Guid Torque												= new Guid("C23F8B55-C975-4e0a-8530-D60A365E6C42"); // ident: torqueLimits
		public static readonly Guid TorquePositive										= new Guid("F6AEC8AB-EE9C-4E1F-945C-ACC661CE5611"); // ident: torquePositiveLimits
		public static readonly Guid TorqueNegative										= new Guid("B6D6CE5A-719B-4A69-B817-E3408F7FC00A"); // ident: torqueNegativeLimits
		/// <summary>
		/// DynamicStress and DynamicStressInstrument share stressLimits, and DynamicTorque takes
		/// torqueLimits; each is passed 6u.
		/// </summary>
		public static readonly Guid DynamicStress										= new Guid("B2948203-A125-443a-A0F8-BD0D6707CD72"); // ident: dynamicStressLimits
		public static readonly Guid DynamicStressInstrument							    = new Guid("{2E4AF747-3FD3-44a5-BD23-68940422E121}"); // ident: dynamicStressLimitsInstrument
		public static readonly Guid DynamicTorque										= new Guid("95A4B414-56EE-4104-86CE-FFEF79F1806E"); // ident: dynamicTorqueLimits
		public static readonly Guid DynamicForce										= new Guid("0F3C9CBA-E421-4609-AB04-2EC122915769");

		// Frequency Limits
		public static readonly Guid Frequency											= new Guid("93C48C5F-38AB-449a-A8ED-8C0E63124970"); // ident: frequencyLimits
		/// <summary>
		/// Registered with freqHzLimits, built in RheologyLimits by dividing the Frequency values
		/// by 2π; for example, 314/(2π) ≈ 49.97.
		/// </summary>
		public static readonly Guid FrequencyHz											= new Guid("D7B08779-0343-47cd-9600-C4C7B524027D"); // ident: frequencyHzLimits
		
		// Steady Rate Limits
		public static readonly Guid StdyRate											= new Guid("D1A8010F-2536-41d5-B6C0-6C678136C8D9"); // ident: stdyRateLimits
		/// <summary>
		/// All four steady-rate keys are passed stdyRateLimits. The FullRange pair goes with 102u,
		/// while StdyRate and StdyRateInstrument go with 70u.
		/// </summary>
		public static readonly Guid StdyRateInstrument								    = new Guid("{A084BCC0-0B52-4f0f-952C-7A23CCC50962}"); // ident: stdyRateLimitsInstrument
		public static readonly Guid StdyRateFullRange								    = new Guid("8A83253B-3173-4e4e-A8FE-7901813DC3CD"); // ident: stdyRateFullRangeLimits
		public static readonly Guid StdyRateFullRangeInstrument						    = new Guid("{3804A6D5-2A02-4cf2-9ECB-D567822CA0A2}"); // ident: stdyRateFullRangeLimitsInstrument
        /// <summary>
        /// StdyVelocity has its own array, stdyVelocityLimits, whose values equal those of
        /// stdyRateLimits.
        /// </summary>
        public static readonly Guid StdyVelocity                                        = new Guid("82A18051-9ECF-4684-BAEB-44D670E4A3B1"); // ident: stdyVelocityLimits

        // Misc Limits
		public static readonly Guid Force												= new Guid("D57812E7-1614-4aa4-821C-50A9612B89F6 "); // ident: forceLimits
		/// <summary>
		/// ForceMinOnly is passed the same forceLimits array as Force, but with 4u instead of 6u.
		/// </summary>
		public static readonly Guid ForceMinOnly										= new Guid("B15A0C05-65FD-4ac3-91C0-E9DFEC45E593 "); // ident: forceMinOnlyLimits
		public static readonly Guid Gap													= new Guid("FA56AC39-A7D8-4008-9194-072B73C23279 "); // ident: gapLimits
        public static readonly Guid BackoffDistance                                     = new Guid("E28F054E-46F3-4cb7-BE19-E364176B9443 "); // ident: backoffDistanceLimits
        public static readonly Guid Inertia												= new Guid("2DAD9EBD-BDAE-4839-9BD4-44C39E65F684 "); // ident: inertiaLimits
		public static readonly Guid Compliance											= new Guid("07D6E110-5154-48e7-9BE0-3CDBD8DF54DE "); // ident: complianceLimits
		public static readonly Guid GapTemperatureCompensation			                = new Guid("C2F474F1-C40D-44a4-9A8A-E34806C9C47D "); // ident: gapTemperatureCompensationLimits
        /// <summary>
        /// Registered with poissonsRatioLimits, whose second value is 0.5 and third is 0.2.
        /// </summary>
        public static readonly Guid PoissonsRatio                                       = new Guid("{8B256439-88F4-48c3-AC67-4EBF58DFE045}");

        // Deta Limits
        public static readonly Guid DetaVoltRange                                       = new Guid("3282E555-6F7A-4efa-8BDF-DAA175072A91");
        public static readonly Guid DetaFreqRange                                       = new Guid("945A756D-B429-4e91-A4C8-55025135392C");

        // Humidity Limits
        public static readonly Guid HVVoltRange                                       = new Guid("C64B7232-BBA8-459b-A14A-7F2F1A000290");
        public static readonly Guid HVFreqRange                                       = new Guid("BFDD0540-0540-485d-B34C-679FFA6F65D3");

        // Auto Tension Limits
        public static readonly Guid AutoTensionTimeoutRange                             = new Guid("{1847C816-A627-4646-AFD3-6E2C6C328262}");

        //Ethylene Glycol Limits
        public static readonly Guid HumidityRange                                       = new Guid("3FFF8A11-BED9-46F4-99DF-7CFB92960C7D");
        /// <summary>
        /// HumidityRange and HumidityIncrRange both receive humidityLimits, with 6u and 38u
        /// respectively.
        /// </summary>
        public static readonly Guid HumidityIncrRange                                       = new Guid("{DACBBF8D-0A27-42C9-98A0-DFDC98E9F6AC}");

        // Misc Ortho Limits
        public static readonly Guid AutoTensionFactor                                   = new Guid("{41C6471E-ABBA-40F1-9BCC-AAD4155DEF66}");
        public static readonly Guid GeometryMass                                        = new Guid("{68B3146A-C1D5-461B-9E42-1AE88196FC10}");

        // Ortho Series Limits
        public static readonly Guid OrthoDisplacementRange                              = new Guid("79C2960C-F646-41B1-842D-4F2894A7F094");

        public static readonly Guid OrthoStrainRange                                    = new Guid("1D276922-501C-4389-8768-2F92A4A67E72");
        public static readonly Guid OrthoStrainPercentRange                             = new Guid("A4F08EAD-AE62-4033-B19C-45E8B2ABCF14");

        public static readonly Guid DisplacementZeroRange                               = new Guid("5B64ACB4-CAFF-4166-94EB-6084DEEAF2F6");
        public static readonly Guid DisplacementOSPRange                                = new Guid("C1AAD584-F898-4FA5-B6BA-76D54F07BE0E");

        public static readonly Guid OrthoFreqRange                                      = new Guid("5E82BC3E-0D03-4FD2-9E8A-746D5EBD50AE");
        public static readonly Guid OrthoFreqHzRange                                    = new Guid("3E2BBDAC-6F8B-4A89-BFF0-F8351CFE8769");

        public static readonly Guid OrthoResultantStrainRange                           = new Guid("6E66B12C-5A90-4E5F-90C1-C83BEE5D6EB4");
        public static readonly Guid OrthoResultantStrainPercentRange                    = new Guid("E6A1F020-620D-4DB9-B2C7-04698C13B632");

        public static readonly Guid OrthoStrainRatioRange                               = new Guid("4B00A4EA-0E2F-49B9-8901-0B66E5119A4C");

        public static readonly Guid OrthoMaxStdyTimeRange                               = new Guid("8AA8556A-572F-42AE-997A-49013362081D");

        /// <summary>
        /// DynamicStrainZero and DynamicStrainZeroPercent are grouped with the ortho keys, apart
        /// from the dynamic strain keys near the top of the class.
        /// </summary>
        public static readonly Guid DynamicStrainZero                                   = new Guid("F06B32E7-84E6-4277-BF71-D4F79E33F416");
        public static readonly Guid DynamicStrainZeroPercent                            = new Guid("CE56E33F-665E-46DB-80DC-0ABBF1A7B053");

        public static readonly Guid OrthoResultantDisplacementRange                     = new Guid("E86A7610-7315-4643-9B67-0D37A6CCC435");

        /// <summary>
        /// Passed fullFloatLimits, whose second and third values are 1.0E+37 and -1.0E+37.
        /// </summary>
        public static readonly Guid FullFloatRange                                      = new Guid("D0195D89-6C90-404C-8C33-7CCB38FE3FB4");

        /// <summary>
        /// The matching oversamplingFactorLimits array in RheologyLimits is protected, so classes
        /// derived from it can reach it.
        /// </summary>
        public static readonly Guid OversamplingFactorRange                             = new Guid("83998342-3D72-4C2E-8E3F-C91B9FC9B355");

        //OWCH Limits
        public static readonly Guid owchTfmaxFactorRange                                = new Guid("B9D4B0E1-075F-4017-88B1-8455E9508C8A");
        public static readonly Guid owchSamplesPerSecond                                = new Guid("62EB0214-5E60-4780-8ABE-386E05A3348F");
        /// <summary>
        /// Its array is bounded by -Math.PI and Math.PI.
        /// </summary>
        public static readonly Guid owchPhaseShiftRange                                 = new Guid("{B11C9270-EA7E-4D6C-AFAA-EA96840599C1}");
    }
}
