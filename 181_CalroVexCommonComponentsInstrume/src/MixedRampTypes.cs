namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    /// <summary>
    /// Ramp types of ElectroForce oscillation zones, compared with a zone's int RampType. The
    /// values are those ElectroForceHelpers.ResolveOscillationRampType gives each kind of ramp.
    /// </summary>
    public static class MixedRampTypes
    {
        public static class RampFrequency
        {
            public const int rtRampFrequency = 1;
        }

        public static class TemperatureRamp
        {
            public const int rtTemperatureRamp = 3;
        }

        public static class OscillationStrainRamp
        {
            public const int rtOscillationStrainRamp = 5;
        }

        public static class DeflectionRamp
        {
            public const int rtDeflectionRamp = 42;
        }
    }
}
