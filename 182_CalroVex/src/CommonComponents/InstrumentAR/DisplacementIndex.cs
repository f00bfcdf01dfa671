namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary> Enumeration of different indexes into zhe gap values </summary>
    public enum DisplacementIndex
    {
        /// <summary>
        /// The members are indexes 0, 1 and 2; reordering them changes which gap value each one
        /// selects.
        /// </summary>
        Displacement,
        Strain,
        PercentStrain,
        Stain = Strain,
        StainPercent = PercentStrain,
        StrainPercent = PercentStrain,
    }
}
