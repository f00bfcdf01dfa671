/*
 * Reference heat-capacity standards behind ICpStandardEx. Each returns Cp for a temperature in °C,
 * or NaN outside its inclusive [TMin, TMax] range. CpSapphire delegates to
 * ThermalUtils.SapphireCp. The CpRefInterpolated subclasses build a cubic spline in their
 * constructor from a table: Kelvin is converted to °C, and molar values are divided by the
 * molecular weight. Cp then scales the interpolated value by 1000. CpTempToCpStandard takes a
 * caller-supplied table already in °C.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    /// <summary>
    /// Holds the valid temperature range, a display name, and the molecular weight, which defaults
    /// to NaN and is only used by molar tables.
    /// </summary>
    public abstract class CpRefStandard : ICpStandardEx
    {
        protected CpRefStandard(double minTemp, double maxTemp)
        {
            TMin = minTemp;
            TMax = maxTemp;
            Mw = Double.NaN;
        }

        /// <summary>
        /// Does nothing here; subclasses may override it to refresh their data.
        /// </summary>
        public virtual void Rebuild() { }

        public abstract double Cp(double temp);

        public double TMin { get; set; }
        public double TMax { get; set; }
        public double Mw { get; set; }
        public string Name { get; set; }
    }

    public class CpSapphire : CpRefStandard
    {
        // During calibrations we measure the sapphire Cp from -200°C to 750°C.
        // Function below validates measured temp then calls the curve fit function.

        public CpSapphire() : base(-200, 750)
        {
            Name = "Sapphire";
        }

        /// <summary>
        /// Both range bounds are inclusive, so -200 and 750 are evaluated and anything outside
        /// returns NaN.
        /// </summary>
        public override double Cp(double temp)
        {
            if (temp >= TMin && temp <= TMax)
                return ThermalUtils.SapphireCp(temp);
            else
                return double.NaN;
        }
    }

    /// <summary>
    /// Subclasses must assign cpSplineMatrix in their constructor, because Cp reads its Succeeded
    /// flag and interpolates from it.
    /// </summary>
    public class CpRefInterpolated : CpRefStandard
    {
        /// <summary>
        /// For example, 300 K − 273.15 gives 26.85 °C.
        /// </summary>
        const double degCOffset = 273.15;       // conversion factor from Kelvin to degC
        /// <summary>
        /// Cp multiplies every interpolated value by this. For example, a table value of 0.7788
        /// returns 778.8.
        /// </summary>
        const double gmPerKg = 1000.0;          // conversion from grams to kilograms (per C)
        protected CubicSpline cpSplineMatrix;

        public CpRefInterpolated(double minTemp, double maxTemp) : base(minTemp, maxTemp)
        { }

        /// <summary>
        /// Sets Name to "Sapphire", which each subclass below replaces with its own name.
        /// </summary>
        public CpRefInterpolated(double moleWt, double minTemp, double maxTemp) :
            base(minTemp, maxTemp)
        {
            Name = "Sapphire";
            Mw = moleWt;
        }

        /// <summary>
        /// Converts molar values to per-gram values using Mw, so Mw must be set first. For example,
        /// 128.3 / 104.152 ≈ 1.2318 at 300 K, which is 26.85 °C.
        /// </summary>
        protected CubicSpline fromKelvinMoles(List<double> kelvin, List<double> cpMoles)
        {
            TAMatrix matrix = new TAMatrix(kelvin.Count, 2);
            for (int ind = 0; ind < kelvin.Count; ind++)
            {
                matrix[ind, 0] = kelvin[ind] - degCOffset;
                matrix[ind, 1] = cpMoles[ind] / Mw;
            }
            return new CubicSpline(matrix, 0, 1);
        }

        /// <summary>
        /// Rows pair the two lists by index, and only the temperature is shifted to °C.
        /// </summary>
        protected CubicSpline fromKelvinGrams(List<double> kelvin, List<double> cpGrams)
        {
            TAMatrix matrix = new TAMatrix(kelvin.Count, 2);
            for (int ind = 0; ind < kelvin.Count; ind++)
            {
                matrix[ind, 0] = kelvin[ind] - degCOffset;
                matrix[ind, 1] = cpGrams[ind];
            }
            return new CubicSpline(matrix, 0, 1);
        }

        /// <summary>
        /// Overload for integer Kelvin tables. The subtraction promotes each entry to double, so
        /// the result matches the double version.
        /// </summary>
        protected CubicSpline fromKelvinGrams(List<int> kelvin, List<double> cpGrams)
        {
            TAMatrix matrix = new TAMatrix(kelvin.Count, 2);
            for (int ind = 0; ind < kelvin.Count; ind++)
            {
                matrix[ind, 0] = kelvin[ind] - degCOffset;
                matrix[ind, 1] = cpGrams[ind];
            }
            return new CubicSpline(matrix, 0, 1);
        }

        /// <summary>
        /// The table is used as given, so temps must already be in °C.
        /// </summary>
        protected CubicSpline fromDegCCp(List<double> degC, List<double> cp)
        {
            TAMatrix matrix = new TAMatrix(degC.Count, 2);
            for (int ind = 0; ind < degC.Count; ind++)
            {
                matrix[ind, 0] = degC[ind];
                matrix[ind, 1] = cp[ind];
            }
            return new CubicSpline(matrix, 0, 1);
        }

        /// <summary>
        /// Returns NaN outside the inclusive range or when the spline fit failed. In range, it
        /// returns 1000 times the interpolated table value.
        /// </summary>
        public override double Cp(double temp)
        {
            if (temp >= TMin && temp <= TMax && cpSplineMatrix.Succeeded)
                return gmPerKg * cpSplineMatrix.Interpolate(temp);
            else
                return Double.NaN;
        }
    }

    #region sapphire
    /// <summary>
    /// Builds its spline from a per-gram Kelvin table. The range limits equal the table ends: 90 K
    /// is -183.15 °C and 1650 K is 1376.85 °C.
    /// </summary>
    public sealed class CpTAAppNoteSapphire : CpRefInterpolated
    {
        /// <summary>
        /// NaN is harmless here because fromKelvinGrams never reads Mw.
        /// </summary>
        const double MwPS = Double.NaN;                               // no molecular Wt needed for Sapphire
        const double MinTempPS = -183.15;                             // min verified temp
        const double MaxTempPs = 1376.85;                             // max verified temp

        readonly List<double> _tempK = new List<double>
        {
            90.00,100.00,110.00,120.00,130.00,140.00,150.00,160.00,170.00,180.00,190.00,200.00,210.00,
            220.00,230.00,240.00,250.00,260.00,270.00,273.15,280.00,290.00,300.00,310.00,320.00,330.00,
            340.00,350.00,360.00,370.00,380.00,390.00,400.00,410.00,420.00,430.00,440.00,450.00,460.00,
            470.00,480.00,490.00,500.00,510.00,520.00,530.00,540.00,550.00,560.00,570.00,580.00,590.00,
            600.00,610.00,620.00,630.00,640.00,650.00,660.00,670.00,680.00,690.00,700.00,720.00,740.00,
            760.00,780.00,800.00,820.00,840.00,860.00,880.00,900.00,910.00,920.00,940.00,960.00,980.00,
            1000.00,1020.00,1040.00,1060.00,1080.00,1100.00,1120.00,1140.00,1160.00,1180.00,
            1200.00,1250.00,1300.00,1350.00,1400.00,1450.00,1500.00,1550.00,1600.00,1650.00
        };
        readonly List<double> _cpGrams = new List<double>
        {
            0.0949,0.1261,0.1603,0.1968,0.2349,0.2739,0.3134,0.3526,0.3913,
            0.4291,0.4659,0.5014,0.5356,0.5684,0.5996,0.6294,0.6579,0.6846,0.7103,
            0.7180,0.7343,0.7572,0.7788,0.7994,0.8188,0.8373,0.8548,0.8713,0.8871,
            0.9020,0.9161,0.9296,0.9423,0.9545,0.9660,0.9770,0.9875,0.9975,1.0070,
            1.0161,1.0247,1.0330,1.0409,1.0484,1.0557,1.0627,1.0692,1.0756,1.0817,
            1.0876,1.0932,1.0987,1.1038,1.1089,1.1137,1.1183,1.1228,1.1271,1.1313,
            1.1353,1.1393,1.1431,1.1467,1.1538,1.1604,1.1667,1.1726,1.1783,1.1837,
            1.1888,1.1937,1.1985,1.2030,1.2053,1.2074,1.2117,1.2159,1.2198,1.2237,
            1.2275,1.2312,1.2348,1.2383,1.2417,1.2451,1.2484,1.2516,1.2548,1.2578,
            1.2653,1.2724,1.2792,1.2856,1.2917,1.2975,1.3028,1.3079,1.3128
        };

        public CpTAAppNoteSapphire() : base(MwPS, MinTempPS, MaxTempPs)
        {
            Name = "SapphireNist";      // we select measured Cps for the name 
            
            // we get Cp from the cubic spline ctored here in g/C, : base() in K 
            cpSplineMatrix = fromKelvinGrams(_tempK, _cpGrams);
     
        }
    }
    /// <summary>
    /// Same per-gram approach with an integer Kelvin table. The range of -180 to 1350 °C lies
    /// inside the table's -183.15 to 1376.85 °C span.
    /// </summary>
    public class CpNistSapphire : CpRefInterpolated
    {
        const double MwPS = Double.NaN;                             // no molecular Wt needed for Sapphire
        const double minTempPS = -180;                             // min verified temp
        const double maxTempPs = 1350;                             // max verified temp

        readonly List<int> tempK = new List<int>
               {
            90,100,110,120,130,140,150,160,170,180,190,200,210,220,
            230,240,250,260,270,280,290,300,310,320,330,340,350,360,370,
            380,390,400,410,420,430,440,450,460,470,480,490,500,510,520,530,
            540,550,560,570,580,590,600,610,620,630,640,650,660,670,680,690,
            700,720,740,760,780,800,820,840,860,880,900,910,920,940,960,980,
            1000,1020,1040,1060,1080,1100,1120,1140,1160,1180,1200,1250,1300,
            1350,1400,1450,1500,1550,1600,1650
        };
        readonly List<double> CpGrams = new List<double>
        {
0.0949,0.1261,0.1603,0.1968,0.2349,0.2739,0.3133,0.3525,0.3912,0.429,0.4659,0.5014,0.5356,
0.5684,0.5996,0.6294,0.6577,0.6846,0.7102,0.7344,0.7574,0.7792,0.7999,0.8194,0.838,
            0.8556,0.8721,0.8878,0.9027,0.9168,0.9302,0.9429,0.955,0.9666,0.9775,0.9879,
            0.9975,1.0074,1.0164,1.025,1.0332,1.0411,1.0486,1.0559,1.0628,1.0694,
            1.0758,1.0819,1.0877,1.0934,1.0988,1.104,1.109,1.1138,1.118,1.1228,1.1272,1.1313,
            1.1353,1.1393,1.1431,1.1467,1.1538,1.1605,1.1667,1.1727,1.1784,1.1839,1.189,
            1.1939,1.1986,1.2031,1.2053,1.2074,1.2116,1.2155,1.2194,1.223,1.2275,1.2312,1.2348,
            1.2383,1.2417,1.2451,1.2484,1.2516,1.2548,1.2578,1.2653,1.2724,1.2792,1.2856,
            1.2917,1.2975,1.3028,1.3079,1.3128
        };

        public CpNistSapphire() : base(MwPS, minTempPS, maxTempPs)
        {
            Name = "SapphireNist";      // we select measured Cps for the name 

            // we get Cp from the cubic spline ctored here in g/C, : base() in K 
            cpSplineMatrix = fromKelvinGrams(tempK, CpGrams);
        }
    }
    #endregion

    #region polystyrene
    /// <summary>
    /// Uses a molar table, so each value is divided by the molecular weight 104.152 to get per-gram
    /// values before splining.
    /// </summary>
    public class CpSRM705PolyStyrene : CpRefInterpolated
    {
        const double MwPS = 104.152;                                // original gram/mole Wt for PolyStyrene
        const double minTempPS = -200;                              // min verified temp
        /// <summary>
        /// The range of -200 to 75 °C is 73.15 to 348.15 K, inside the table's 10 to 350 K span.
        /// </summary>
        const double maxTempPs = 75;                                // max verified temp

        readonly List<double> tempK = new List<double>
        {
            10.0, 15.0, 20.0, 25.0, 30.0, 35.0, 40.0, 45.0, 50.0, 
            60.0, 70.0, 80.0, 90.0, 100.0, 110.0, 120.0, 130.0, 140.0, 150.0, 
            160.0, 170.0, 180.0, 190.0, 200.0, 210.0, 220.0, 230.0, 240.0, 250.0, 
            260.0, 270.0, 280.0, 290.0, 300.0, 310.0, 320.0, 330.0, 340.0, 350.0,
        };
        readonly List<double> CpMoles = new List<double>
        {
            3.34, 7.01, 10.76, 14.36, 17.7, 20.76, 23.56, 26.14, 28.53, 
            32.9, 36.9, 40.67, 44.26, 47.71, 51.07, 54.59, 57.94, 61.44, 65.01, 
            68.66, 72.39, 76.22, 80.14, 84.17, 88.28, 92.5, 96.79, 101.2, 105.6, 
            110.1, 114.6, 119.1, 123.7, 128.3, 132.9, 137.6, 142.2, 146.9, 151.6,
        };

        public CpSRM705PolyStyrene() : base(MwPS, minTempPS, maxTempPs)
        {
            Name = "PolyStyrene";       // we select measured Cps for the name 

            // we get Cp from the cubic spline ctored here in grams/mole, : base() in K 
            cpSplineMatrix = fromKelvinMoles(tempK, CpMoles);
        }
    }
    #endregion

    /// <summary>
    /// The caller supplies the range and a °C table. Cp still multiplies interpolated values by
    /// 1000, as for every CpRefInterpolated.
    /// </summary>
    public class CpTempToCpStandard : CpRefInterpolated
    {
        public CpTempToCpStandard(double min, double max, List<double> temps, List<double> cps) :
            base(min, max)
        {
            Name = "CpTempToCpStandard";
            cpSplineMatrix = fromDegCCp(temps, cps);
        }
    }
}
