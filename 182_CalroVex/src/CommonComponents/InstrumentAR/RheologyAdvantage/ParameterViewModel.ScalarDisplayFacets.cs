namespace CalroVex.CommonComponents.InstrumentAR.RheologyAdvantage {

    /// <summary>
    /// The different ways that two scalars can be conditionally formatted.
    /// </summary>
    public enum ScalarDisplayTestType
    {
        /// <summary>
        /// None is value 0, so a default-initialized test type is None.
        /// </summary>
        None,
        IsTrue,
        IsFalse,
        Equal,
        NotEqual,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual,
        MaskAny,
    }
}
