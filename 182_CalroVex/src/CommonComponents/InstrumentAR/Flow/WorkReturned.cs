namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    /// <summary>
    /// Ramp types of the tribology shear rate zone: whether the ramp returns work (values of our
    /// own choosing).
    /// </summary>
    public static class WorkReturned
    {
        public const int Yes = 0;
        public const int No = 1;
    }
}
