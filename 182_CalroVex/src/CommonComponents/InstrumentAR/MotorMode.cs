#pragma warning disable 1591

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// The motor mode.
    /// </summary>
    public enum MotorMode
    {
        /// <summary>
        /// The auto.
        /// </summary>
        Auto = 0,

        /// <summary>
        /// The soft.
        /// </summary>
        Soft = 1,

        /// <summary>
        /// The medium.
        /// </summary>
        Medium = 2,

        /// <summary>
        /// The stiff.
        /// </summary>
        Stiff = 3
    }
}
