namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
    /// <summary>
    /// DisplacementTriple ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum DisplacementTriple
    {
        Displacement = 0,
        Strain = 1,
        PercentStrain = 2,
    }
}
