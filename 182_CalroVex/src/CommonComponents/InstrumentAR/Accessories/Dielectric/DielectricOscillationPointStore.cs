/*
 * Records one oscillation reading of capacitance, dissipation factor and frequency, stamped with
 * the UTC time of construction; the values cannot change after creation.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric
{
    /// <summary>
    /// Lightweight container for oscillation points.
    /// </summary>
    public class DielectricOscillationPointStore
    {
        public DielectricOscillationPointStore(double capacitiance, double dissipationFactor, double frequency)
        {
            Capacitiance = capacitiance;
            DissipationFactor = dissipationFactor;
            Frequency = frequency;
            // Stamped when the object is built, so it is the storing time of the reading.
            PointTime = DateTime.UtcNow;
        }

        public double Capacitiance
        {
            get;
            private set;
        }

        public double DissipationFactor
        {
            get;
            private set;
        }

        public double Frequency
        {
            get;
            private set;
        }

        public DateTime PointTime
        {
            get;
            private set;
        }
    }
}
