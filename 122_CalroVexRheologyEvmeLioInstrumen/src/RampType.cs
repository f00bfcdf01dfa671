namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    /// <summary>
    /// Ramp types of LS1 ramp zones (ProcedureType.Ramp), compared with a zone's int RampType.
    /// </summary>
    internal static class RampType
    {
        /// <summary>A ramp that moves the actuator to the zero gap.</summary>
        public const int ZeroGap = 1;
    }
}
