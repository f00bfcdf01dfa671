using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Numeric constants used by the AR unit conversions.
    /// </summary>
    internal static class MathConstants
    {
        /// <summary>Radians in a full circle.</summary>
        public const double TwoPi = 2.0 * Math.PI;

        /// <summary>Arc-seconds in one degree.</summary>
        public const double SecsPerDegree = 3600.0;

        /// <summary>Degrees in half a circle (π radians).</summary>
        public const double DegreesPerHalfCircle = 180.0;
    }
}
