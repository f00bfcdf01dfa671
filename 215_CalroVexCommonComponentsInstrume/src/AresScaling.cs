/*
 * Converts raw values for TOC entries between unit systems by multiplying each value by a fixed
 * factor chosen for its TocDef entry. TweakScaling picks that factor with a switch over groups of
 * entries (temperature-like, force, torque, inertia, length, pressure), and its float overload
 * delegates to the double version. UnTweakScaling applies the reciprocal factor for a smaller set
 * of entries. Both methods return entries without a case unchanged. The class holds no state, only
 * constants and static methods, so calls need no particular order.
 */
using System.Linq;
using CalroVex.AresLink;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.SimpleStep;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	/// <summary>
	/// Class to allow rapid apply of scaling constants from TOC.Ordinal SI Values to CGS Values
	/// </summary>
	public class AresScaling
	{
		/// <summary>
		/// NewtonsPerGram and GramsPerNewton are reciprocals (0.00980665 × 101.9716213 ≈ 1), so a
		/// force converted forward and back returns to its value within floating-point error.
		/// </summary>
		public const double NewtonsPerGram = 0.00980665;
		public const double GramsPerNewton = 101.9716213;
		/// <summary>
		/// GmCmToNewtonMeters and NewtonMetersToGmCm form the same kind of reciprocal pair for
		/// torque, and TweakScaling writes this factor inline for the torque cases.
		/// </summary>
		public const double GmCmToNewtonMeters = 0.0000980665;
		public const double NewtonMetersToGmCm = 10197.162129779283;
		public const double mmToMeters = 0.001;
        public const double MetersToMM = 1000;
		public const double SIDensityToCGS = 0.001;
        public const double PaToDynCm = 10; 
		public const double KgToGm = 1000.0;
		public const double KgMSqrToGmCmSqr = 10000000.0;
		public const double GmCmSqrToKgMSqr = 0.0000001;
		public const double MicronsToM = 0.000001;
		public const double mmPerGramToMetersPerNewton = 0.1019716213;
        public const double MetersPerNewtonTommPerGram = 9.806649999787735;
        /// <summary>
        /// This is an alias of GmCmToNewtonMeters, so both names hold the identical value.
        /// </summary>
        public const double RadPerNmToRadPerGmCm = GmCmToNewtonMeters;
        public const double TwoPI = 6.283185307179586;
        public const double PIOver4 = 0.7853981633974483;
        public const double mAmpsToAmps = 0.001;
        public const double mWcmToWmSqr = 0.001;
        public const double PaSToPoise = 0.1;
        /// <summary>
        /// The MELTSV cases in TweakScaling write this same value inline.
        /// </summary>
        public const double PSIToPa = 6894.76;

        /// <summary>
        /// The value is widened to double, converted, then narrowed back to float, so the result
        /// keeps only float precision.
        /// </summary>
        public static float TweakScaling(TocDef td, float f, InstrumentGeneral.InstrumentType instrType)
		{
			return (float) TweakScaling(td, (double)f, instrType);
		}

        public static double TweakScaling(TocDef td, double d, InstrumentGeneral.InstrumentType instrType)
		{
            // Only the WAVENUMINIMUM and WAVENUMAXIMUM cases read this flag, and every other case
            // ignores instrType.
            bool asymInstrument = instrType == InstrumentGeneral.InstrumentType.AsymmetricRheometer;
			// Each group of cases returns the input times one factor, so zero stays zero and
			// negative inputs keep their sign except in the TENSIONALCOMPLIANCE case.
			switch (td) {
				case TocDef.GAPFORCESTRESS:
				case TocDef.SAMPLENORMALFORCE:
				case TocDef.SAMPLETEMPERATURE:
				case TocDef.AMBIENTTEMPERATURE:
				case TocDef.BASETEMPERATURE:
				case TocDef.XDUCERTEMPERATURE:
				case TocDef.PLANETEMPERATURE:
				case TocDef.FIXTURE1TEMPERATURE:
				case TocDef.FIXTURE2TEMPERATURE:
				case TocDef.MOTORTEMPERATURE:
				case TocDef.GUARDTEMPERATURE:
				case TocDef.PLANE1TEMPERATURE:
				case TocDef.PLANE2TEMPERATURE:
				case TocDef.PLANEPRIMARYTEMPERATURE:
				case TocDef.PLANESECONDARYTEMPERATURE:
				case TocDef.PELTIER1TEMPERATURE:
				case TocDef.PELTIER2TEMPERATURE:
				case TocDef.PELTIERPRIMARYTEMPERATURE:
				case TocDef.PELTIERSECONDARYTEMPERATURE:
				case TocDef.DMTCENTERTEMPERATURE:
				case TocDef.DMTBASETEMPERATURE:
				case TocDef.DMTIRTEMPERATURE:
				case TocDef.PPTEMPERATURE:
				case TocDef.AIRBEARINGTEMPERATURE:
				case TocDef.SAMPLE_TEMPERATURE:
				case TocDef.AMBIENT_TEMPERATURE:
				case TocDef.BASE_TEMPERATURE:
				case TocDef.XDUCER_TEMPERATURE:
				case TocDef.PLANE_TEMPERATURE:
				case TocDef.FIXTURE1_TEMPERATURE:
				case TocDef.FIXTURE2_TEMPERATURE:
				case TocDef.MOTOR_TEMPERATURE:
				case TocDef.GUARD_TEMPERATURE:
				case TocDef.PLANE1_TEMPERATURE:
				case TocDef.PLANE2_TEMPERATURE:
				case TocDef.PLANE_PRIMARY_TEMPERATURE:
				case TocDef.PLANE_SECONDARY_TEMPERATURE:
				case TocDef.PELTIER1_TEMPERATURE:
				case TocDef.PELTIER2_TEMPERATURE:
				case TocDef.PELTIER_PRIMARY_TEMPERATURE:
				case TocDef.PELTIER_SECONDARY_TEMPERATURE:
				case TocDef.DMT_CENTER_TEMPERATURE:
				case TocDef.DMT_BASE_TEMPERATURE:
				case TocDef.DMT_IR_TEMPERATURE:
				case TocDef.P_PRESS_TEMPERATURE:
				case TocDef.AIR_BEARING_TEMPERATURE:
				case TocDef.CHAMBER_TEMPERATURE:
				case TocDef.UPPER_TEMPERATURE:
				case TocDef.LOWER_TEMPERATURE:
					// The temperature-like group divides by 1000, so an input of 25000 becomes 25.
					return 0.001 * d;
				case TocDef.FOUNDATION:
				case TocDef.MOTORFORCE:
				case TocDef.NORMALFORCE:
				case TocDef.AXIALFORCE:
				case TocDef.FOCUSEDFORCE:
				case TocDef.NORMAL_FORCE:
				case TocDef.AXIAL_FORCE:
				case TocDef.MOTOR_FORCE:
				case TocDef.GAP_FORCE:
				case TocDef.SAMPLE_FORCE:
				case TocDef.TENSION_FORCE:
				case TocDef.COMPRESSION_FORCE:
				case TocDef.STATIC_FORCE:
				case TocDef.DYNAMIC_FORCE:
				case TocDef.FORCE_OFFSET:
				case TocDef.FORCE_SETPOINT:
				case TocDef.FORCE_LIMIT:
				case TocDef.FORCE_MINIMUM:
				case TocDef.FORCE_MAXIMUM:
				case TocDef.FORCE_TOLERANCE:
				case TocDef.FOCUSED_FORCE:
				case TocDef.BIAXIALFORCE:
				case TocDef.TORSIONFORCE:
				case TocDef.BIAXIAL_FORCE:
				case TocDef.TORSION_FORCE:
				case TocDef.INITIAL_FORCE:
				case TocDef.AC3_FORCE:
					// Forces are multiplied by 0.00980665, so an input of 100 becomes 0.980665.
					return NewtonsPerGram * d;
                case TocDef.TENSIONALCOMPLIANCE:
					// The magnitude matches the torque factor, but the factor is negative, so the
					// sign also flips: 2 becomes -0.000196133.
					return -0.0000980665 * d;
				case TocDef.SQUAREWAVESTRESS:
				case TocDef.SINEWAVESTRESS:
				case TocDef.CLEARANCESINEWAVESTRESS:
				case TocDef.FLOWTORQUE:
				case TocDef.OSCTORQUE:
				case TocDef.STEADYSTATETORQUE:
				case TocDef.LOWSLOW:
				case TocDef.LOWFAST:
				case TocDef.LOWOSCILLATION:
				case TocDef.MEDIUMSLOW:
				case TocDef.MEDIUMFAST:
				case TocDef.MEDIUMOSCILLATION:
				case TocDef.HIGHSLOW:
				case TocDef.HIGHFAST:
				case TocDef.HIGHOSCILLATION:
				case TocDef.HALFSCALESLOW:
				case TocDef.HALFSCALEFAST:
				case TocDef.HALFSCALEOSCILLATION:
				case TocDef.READINGTQRANGE:
					return 0.0000980665 * d;
				case TocDef.MOMENTOFINERTIA:
					return 0.0000001 * d;
                case TocDef.CAPILLARYDIAMETER:
                    return mmPerGramToMetersPerNewton * d;
                case TocDef.WAVENUMINIMUM:
                case TocDef.WAVENUMAXIMUM:
					// For an input of 1, an asymmetric rheometer gives 10197.162129779283, and any
					// other instrument type gives 0.1019716213.
					double dConvert = (asymInstrument ? NewtonMetersToGmCm : mmPerGramToMetersPerNewton);
                    return (dConvert * d);

				case TocDef.AMPLITUDE:
				case TocDef.TOC_GAP:
					return mmToMeters * d;
				case TocDef.MAGNETICBEADCAL:
				case TocDef.MAGNETICBEADPOSITION:
					return mmToMeters * d;
                case TocDef.MELTSVINITIAL:
                case TocDef.MELTSVFINAL:
                    // This uses the PSIToPa factor, so an input of 10 becomes 68947.6.
                    return 6894.76 * d; //psi to Pa
			}
			// Any entry not listed above passes through unscaled.
			return d;
		}

        /// <summary>
        /// Reverse of TweakScaling
        /// </summary>
        public static double UnTweakScaling(TocDef td, double d)
        {
            // Each case multiplies by the reciprocal of its TweakScaling factor. Entries that
            // TweakScaling converts but that have no case here come back unchanged, so a round
            // trip restores only the listed entries.
            switch (td)
            {
                case TocDef.GAPFORCESTRESS:
                case TocDef.PELTIER_SECONDARY_TEMPERATURE:
                case TocDef.DMT_CENTER_TEMPERATURE:
                case TocDef.DMT_BASE_TEMPERATURE:
                case TocDef.DMT_IR_TEMPERATURE:
                case TocDef.P_PRESS_TEMPERATURE:
                case TocDef.CHAMBER_TEMPERATURE:
                case TocDef.UPPER_TEMPERATURE:
                case TocDef.LOWER_TEMPERATURE:
                    // These entries reverse the divide-by-1000 group, so an input of 0.025 becomes
                    // 25.
                    return 1000 * d;
                case TocDef.FOCUSED_FORCE:
                case TocDef.INITIAL_FORCE:
                case TocDef.AC3_FORCE:
                    return GramsPerNewton * d;
                case TocDef.AIR_BEARING_TEMPERATURE:
                    return 1000 * d;
                case TocDef.TOC_GAP:
                    return MetersToMM * d;
                case TocDef.SINEWAVESTRESS:
                    return NewtonMetersToGmCm * d;
                case TocDef.TENSIONALCOMPLIANCE:
                    // The negative factor undoes both the scaling and the sign flip of
                    // TweakScaling: -0.000196133 returns to about 2.
                    return -NewtonMetersToGmCm * d;
            }
            return d;
        }
	}
}
