using System;

namespace CalroVex.CommonComponents.General
{
    /// <summary>Provides some global constants.</summary>
    public class Constants
    {
        /// <summary>Pi times 2.</summary>
        public const double PI2 = Math.PI + Math.PI;

        /// <summary>Absolute zero in Celsius.</summary>
        public const double AbsoluteZero = -273.15;

        /// <summary>Convert degrees to radians constant</summary>
        public const double DegreesToRadians = Math.PI / 180;

        /// <summary>Convert radians to degrees constant</summary>
        public const double RadiansToDegrees = 180 / Math.PI;

        /// <summary>Acceleration due to earth gravity (m/s2)</summary>
        public const double AccelerationDueToGravity = 9.80665;

        /// <summary>Conversion factor from (gm/cm)^2 to N/m</summary>
        public const double GmCmToNm = 0.9806649999999999;

        /// <summary>Conversion factor from gm to N</summary>
        public const double GmToN = 0.00980665;

        /// <summary>Conversion factor from mm to m</summary>
        public const double MmToM = 0.001;

        /// <summary>Number of millimeters in a meter</summary>
        public const double MillimetersPerMeter = 1000;

        /// <summary>The ideal gas constant.</summary>
        public const double R = 8.31451;

        /// <summary>A large number approximating infinity</summary>
        public const double SystemInfinity = 1e35;

        /// <summary>A number approximating zero</summary>
        public const double SystemZero = 1e-35;

        /// <summary>The characters used for a new line of text</summary>
        public const string NewLine = "\r\n";

        /// <summary>The tab character</summary>
        public const char Tab = '\t';

        /// <summary>The tab character as string</summary>
        public const string TabString = "\t";

        /// <summary>Minutes to Seconds</summary>
        public const double MinutesToSeconds = 60;

        /// <summary>Convert micro L to L</summary>
        public const double MicroLtoL = 1e-6;
        /// <summary>Convert volts to microvolts.</summary>
        public const double MicroVoltPerVolt = 1e6;
        /// <summary>Convert kg to milli g.</summary>
        public const double KgToMilliG = 1000000.0;

        /// <summary>Convert mg to kg.</summary>
        public const double MilliGtoKg = 1.0 / 1000000.0;

        /// <summary>Convert gram to milligram.</summary>
        public const double GramtoMilligram = 1000.0;

        /// <summary>Convert V to mV</summary>
        public const double VToMilliV = 1000.0;

        /// <summary>Convert V to microV</summary>
        public const double VToMicroV = 1000000.0;

        /// <summary>Convert V to nV</summary>

        public const double VToNanoV = 1000000000.0;

        /// <summary>Convert Joules to Calorie.</summary>
        public const double JToCal = 0.239005736;

        /// <summary>Convert Bar to Pascal</summary>
        public const double BarToPa = 100000;

        /// <summary>Convert Pascal to Bar</summary>
        public const double PaToBar = 1 / BarToPa;

        /// <summary>Celcius to Farenheit Zero offset</summary>
        public const double ZeroFInC = -17.777777777;

        /// <summary>Convert microns to meters.</summary>
        public const double MicronToM = 1.0E-6;

        /// <summary>Convert from Giga (1.0E9)</summary>
        public const double FromGiga = 1e9;

        /// <summary>Convert to Giga (1.0E-9)</summary>
        public const double ToGiga = 1.0 / 1e9;

        /// <summary>Convert to degrees to degree minutes seconds</summary>
        public const double DegreesToDegMinSec = 3600;

        /// <summary>Avogadro Constant</summary>
        public const double NAvogadro = 6.0221e23;

        /// <summary>Mol Area of Water in m^2</summary>
        public const double AmH2O = 1.25E-19;

        /// <summary>MW of water in gram / mol</summary>
        public const double MwH2O = 18.01528;

        /// <summary>CO2 Area in m^2</summary>
        public const double AmCO2 = 2.2E-19;

        /// <summary>Convert from Days to Seconds</summary>
        public const double DaysToSeconds = 24 * 60 * 60;

        /// <summary>Millibar to Pascal.</summary>
        public const double MBarToPa = 100;

        /// <summary>Procedure File Extension</summary>
        public const string ProcedureFileExtension = ".tprc";
    }
}
