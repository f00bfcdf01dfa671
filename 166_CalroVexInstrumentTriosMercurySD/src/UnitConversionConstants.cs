namespace CalroVex.InstrumentTriosMercurySDT
{
    /// <summary>
    /// Unit conversion factors the SDT results calculator scales by.
    /// </summary>
    public static class UnitConversionConstants
    {
        /// <summary>Joules per kilojoule.</summary>
        public const double KJ_TO_J = 1000.0;
    }
}
