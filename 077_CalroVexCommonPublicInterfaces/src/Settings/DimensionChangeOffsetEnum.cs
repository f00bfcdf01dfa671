namespace CalroVex.Common.PublicInterfaces.Settings
{
    /// <summary>
    /// Strategy choices for carrying <c>ActDimensionChangeOffset</c> across a geometry parameter set.
    /// </summary>
    public enum DimensionChangeOffsetEnum
    {
        /// <summary>Reset offset to zero.</summary>
        None,

        /// <summary>Set offset equal to the gap reading at the moment of the change.</summary>
        Zero,

        /// <summary>Scale the existing offset by the active geometry's size ratio.</summary>
        SizeAt25,
        NoOffset = None,
        InitialLength = SizeAt25,
        FirstPointValue = Zero
    }
}
