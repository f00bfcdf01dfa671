namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum SampleLocationEnum
    {
        /// <summary>
        /// A is 0, so the default value is A, not NotSet (4).
        /// </summary>
        A,
        B,
        C,
        R,
        NotSet,
    }
}
