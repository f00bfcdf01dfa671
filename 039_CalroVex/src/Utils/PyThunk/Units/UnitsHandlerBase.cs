/*
 * Converts user-facing values into internal units: SI for general quantities, degrees Celsius,
 * seconds, metres, radians, fractional strain, newtons, newton metres and radians per second. Each
 * static ToInternal overload switches on one unit enum. The instance methods apply those overloads
 * using the unit held in the matching property, so that property must be set before converting.
 * Unknown enum values take each switch's default branch, which is the pass-through case for every
 * quantity except gap.
 */
using System;
using CalroVex.Common.RenmeDor.PyThunk.Units;

namespace CalroVex.Utils.PyThunk.Units
{
    public class UnitsHandlerBase
    {
        // Pulled from C# header for conversions.
        private const double cgsToSI = 0.1;
        private const double fToC = 5.0/9.0;
        private const double rankineZero = 491.67;
        private const double fahrenheitZero = 32.0;
        private const double kelvinZero = 273.15;

        private const double minToS = 60.0;
        private const double mmToM = 0.001;
        private const double umToM = 0.000001;
        /// <summary>
        /// 90 degrees times this gives π/2, about 1.5708 radians.
        /// </summary>
        public const double RadPerDegree = Math.PI/180.0;
        private const double percentToUnits = 0.01;
        public const double NewtonsPerGram = 0.00980665;  // 1gm = (1gm * ROSE_G)/(1e5 gm/kg)
        /// <summary>
        /// Reciprocal of NewtonsPerGram: 1 / 0.00980665 ≈ 101.97.
        /// </summary>
        public const double GramsPerNewton = 101.9716213; // 1/g_SI;
        public const double NewtonsPerDyne = 1e-5;
        public const double GmCmToNewtonMeters = 9.80665e-5; // ( (1gm * ROS_G) gm/Kg)*(1m/100cm) = 1gm cm (Newtons/Kg) * (Kg/1000 g) * ( (1m/100cm) )
        /// <summary>
        /// One dyne centimetre is 1e-5 N × 0.01 m = 1e-7 N·m.
        /// </summary>
        private const double dyncmToNM = 1e-7;

        #region Properties

        public GeneralUnits General { get; set; }
        public TemperatureUnits Temperature { get; set; }
        public TimeUnits Time { get; set; }
        public GapUnits Gap { get; set; }
        public AngleUnits Angle { get; set; }
        public StrainUnits Strain { get; set; }
        public ForceUnits Force { get; set; }
        public TorqueUnits Torque { get; set; }
        public FrequencyUnits Frequency { get; set; }

        #endregion

        #region Constructors

        public UnitsHandlerBase()
        {
            
        }

        #endregion

        #region Methods: Units

        /// <summary>
        /// Each Internal...Units method reads its property at call time, so changing General,
        /// Temperature or any other property changes later results on the same instance.
        /// </summary>
        public double InternalGeneralUnits(double x)
        {
            return ToInternal(x, General);
        }

        public double InternalTempUnits(double x)
        {
            return ToInternal(x, Temperature);
        }

        public double InternalTimeUnits(double x)
        {
            return ToInternal(x, Time);
        }

        public double InternalGapUnits(double x)
        {
            return ToInternal(x, Gap);
        }

        public double InternalAngleUnits(double x)
        {
            return ToInternal(x, Angle);
        }

        public double InternalStrainUnits(double x)
        {
            return ToInternal(x, Strain);
        }

        public double InternalForceUnits(double x)
        {
            return ToInternal(x, Force);
        }

        public double InternalTorqueUnits(double x)
        {
            return ToInternal(x, Torque);
        }

        public double InternalFrequencyUnits(double x)
        {
            return ToInternal(x, Frequency);
        }

        #endregion

        #region Methods: ToInternal Utils
        #region General/Temperature/Time

        /// <summary>
        /// A single factor of 0.1 suits quantities whose cgs value is ten times the SI value, e.g.
        /// 10 dyn/cm² = 1 Pa or 10 poise = 1 Pa·s.
        /// </summary>
        public static double ToInternal(double x, GeneralUnits genUnits)
        {
            switch (genUnits)
            {
                default:
                case GeneralUnits.SI:
                    return x;
                case GeneralUnits.cgs:
                    return cgsToSI * x;
            }
        }

        /// <summary>
        /// 212 °F gives 5/9 × (212 − 32) = 100 °C; 491.67 °R gives 0 °C; 300 K gives 26.85 °C.
        /// </summary>
        public static double ToInternal(double x, TemperatureUnits tempUnits)
        {
            switch (tempUnits)
            {
                case TemperatureUnits.DegF:
                    return fToC * (x - fahrenheitZero);

                case TemperatureUnits.DegR:
                    return fToC * (x - rankineZero);

                case TemperatureUnits.Kelvin:
                    return x - kelvinZero;

                default:
                case TemperatureUnits.DegC:
                    return x;
            }
        }

        /// <summary>
        /// 2.5 minutes gives 150 seconds.
        /// </summary>
        public static double ToInternal(double x, TimeUnits timeUnits)
        {
            switch (timeUnits)
            {
                default:
                case TimeUnits.Sec:
                    return x;
                case TimeUnits.Min:
                    return minToS * x;
            }
        }

        #endregion 

        #region Gap/Angle/Strain

        /// <summary>
        /// There is no metre case: MM and any unknown value are both scaled by 0.001, so 25 becomes
        /// 0.025 m, while microns scale by 1e-6.
        /// </summary>
        public static double ToInternal(double x, GapUnits gapUnits)
        {
            switch (gapUnits)
            {
                default:
                case GapUnits.MM:
                    return mmToM * x;
                case GapUnits.Microns:
                    return umToM * x;
            }
        }

        public static double ToInternal(double x, AngleUnits angleUnits)
        {
            switch (angleUnits)
            {
                default:
                case AngleUnits.Rad:
                    return x;
                case AngleUnits.Degrees:
                    return RadPerDegree * x;
            }
        }

        /// <summary>
        /// 5 percent becomes 0.05 strain.
        /// </summary>
        public static double ToInternal(double x, StrainUnits strainUnits)
        {
            switch (strainUnits)
            {
                default:
                case StrainUnits.Strain:
                    return x;
                case StrainUnits.Percent:
                    return percentToUnits * x;
            } 
        }

        #endregion 

        #region Force/Torque/Frequency

        /// <summary>
        /// 100 gram-force gives 0.980665 N; 100000 dyne gives 1 N.
        /// </summary>
        public static double ToInternal(double x, ForceUnits forceUnits)
        {
            switch (forceUnits)
            {
                default:
                case ForceUnits.N:
                    return x;
                case ForceUnits.Gmf:
                    return NewtonsPerGram*x;
                case ForceUnits.Dyne:
                    return NewtonsPerDyne*x;
            }
        }

        /// <summary>
        /// MicroNM reuses the 1e-6 factor umToM, so 500 µN·m gives 0.0005 N·m; 1000 g·cm gives
        /// 0.0980665 N·m; 1e7 dyn·cm gives 1 N·m.
        /// </summary>
        public static double ToInternal(double x, TorqueUnits torqueUnits)
        {
            switch (torqueUnits)
            {
                default:
                case TorqueUnits.NM:
                    return x;
                case TorqueUnits.MicroNM:
                    return umToM*x;
                case TorqueUnits.GmCm:
                    return GmCmToNewtonMeters*x; // (s^-2)*gm*cm
                case TorqueUnits.DynCm:
                    return dyncmToNM*x;
            }
        }

        /// <summary>
        /// 1 Hz gives 2π ≈ 6.2832 rad/s.
        /// </summary>
        public static double ToInternal(double x, FrequencyUnits freqUnits)
        {
            switch (freqUnits)
            {
                default:
                case FrequencyUnits.RadPerS:
                    return x;
                case FrequencyUnits.Hz:
                    return 2.0 * Math.PI * x;
            }
        }
        #endregion

        #endregion
    }
}
