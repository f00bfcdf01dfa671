using System;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// Uses the base ramp logic unchanged, fixed to the single frequency ramp type.
    /// </summary>
    internal class SinglePointFrequency : FrequencyRamp
    {
        /// <summary>
        /// Construct a single point type frequency ramp object
        /// </summary>
        /// <param name="step">Procedure step being used to get parameters from and send information to.</param>
        public SinglePointFrequency(OscillationStep step)
            : base(FrequencyRampType.Single, step)
        {
        }
    }
}
