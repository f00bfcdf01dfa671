namespace CalroVex.CommonComponents.InstrumentAR.RheologyAdvantage
{
    /// <summary>
    /// StepControlledStrainType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum StepControlledStrainType
    {
        Displacement = 0,
        Strain = 1,
        StrainPercent = 2,
    }
}
