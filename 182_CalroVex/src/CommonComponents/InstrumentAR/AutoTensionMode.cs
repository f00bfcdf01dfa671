namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary> ENUM containing the values of the ar auto tension mode setting </summary>
    public enum AutoTensionMode
    {
        /// <summary>
        /// Disabled is 0, so an unset field means no auto tension.
        /// </summary>
        Disabled = 0,
        SetNewForce = 1,
        HoldCurrentForce = 2,
    }
}
