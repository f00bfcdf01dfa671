namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Off is 0, so default(MercurySecondaryPurgeWhenLidOpenEnum) is Off.
    /// </summary>
    public enum MercurySecondaryPurgeWhenLidOpenEnum
    {
        On = 1, // Secondary purge continues when lid is open
        Off = 0, // Secondary purge turns off when the lid is open
        /// <summary>
        /// UnSet has the same value as On (1).
        /// </summary>
        UnSet = On, // On is the default lid position
        Selected = 2,
    }
}
