namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary> Different mapping types available </summary>
    public enum BearingMappingType
    {
        /// <summary>
        /// There are no explicit values, so Standard is 0 and is the default.
        /// </summary>
        Standard,
        Fast,
        Precision,
        RotationOnly,
        Full,
        NotSet
    }
}
