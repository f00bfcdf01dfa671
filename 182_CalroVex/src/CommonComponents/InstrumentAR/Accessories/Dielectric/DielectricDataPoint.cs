/*
 * Holds one dielectric measurement with its settings and time stamp. The copy constructors take
 * every value from another data point or from an oscillation point, whose PointFrequency becomes
 * Frequency.
 */
#pragma warning disable 1591
using System;
using CheckParam=CalroVex.CommonComponents.General.CheckParameter;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric
{
    /// <summary>
    /// Lightweight container for dielectric data.
    /// </summary>
    class DielectricDataPoint
    {
        /// <summary>
        /// Leaves every property at its default for callers that set values one by one.
        /// </summary>
        public DielectricDataPoint()
        {
        }

        /// <summary>
        /// Assigns each property from source in turn; a null source throws NullReferenceException.
        /// </summary>
        public DielectricDataPoint(DielectricDataPoint source)
        {
            Voltage = source.Voltage;
            UseParallelCircuit = source.UseParallelCircuit;
            AverageMode = source.AverageMode;
            Capacitance = source.Capacitance;
            DissipationFactor = source.DissipationFactor;
            Frequency = source.Frequency;
            Time = source.Time;
        }

        public DielectricDataPoint(DielectricOscillationPoint source)
        {
            Voltage = source.Voltage;
            UseParallelCircuit = source.UseParallelCircuit;
            AverageMode = source.AverageMode;
            Capacitance = source.Capacitance;
            DissipationFactor = source.DissipationFactor;
            Frequency = source.PointFrequency;
            Time = source.Time;
        }

        public double Voltage
        {
            get;
            set;
        }

        public bool UseParallelCircuit
        {
            get;
            set;
        }

        public DielectricAverageMode AverageMode
        {
            get;
            set;
        }

        public double Capacitance
        {
            get;
            set;
        }

        public double DissipationFactor
        {
            get;
            set;
        }

        public double Frequency
        {
            get;
            set;
        }

        /// <summary>
        /// Copied from the source in both copy constructors, so a copy keeps the original
        /// measurement time.
        /// </summary>
        public DateTime Time
        {
            get;
            set;
        }
    }
}
