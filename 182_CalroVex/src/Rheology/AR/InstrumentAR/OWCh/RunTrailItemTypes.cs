namespace CalroVex.Rheology.AR.InstrumentAR.OWCh
{
    /// <summary>
    /// Accessory types of run trail items the OWCh step looks up.
    /// </summary>
    public static class RunTrailItemTypes
    {
        /// <summary>
        /// The start-constant-termination item is the axial force trail item, which reports the
        /// gap control accessory type.
        /// </summary>
        public const int StartConstantTermination = (int)CalroVex.CommonComponents.InstrumentAR.Accessories.ArAccessoryType.GapControl;
    }
}
