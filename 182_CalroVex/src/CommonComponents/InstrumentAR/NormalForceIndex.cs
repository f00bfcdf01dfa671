namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Used for converting between nForce and nStress
    /// </summary>
    public enum NormalForceIndex
    {
        /// <summary>
        /// Force is first, so it is the default value.
        /// </summary>
        Force,
        Stress
    }
}
