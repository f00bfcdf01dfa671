namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Keyed option bits the ARES-G3 procedure factory checks with IKeyedOptionsApp.CanRunKeyedOptions.
    /// </summary>
    public static class KeyedOptions
    {
        public const long OscAcqMode_Simultaneous = 0x400000000L;
        public const long ArbitraryWave = 0x800000000L;
        public const long OscillationFrequencyChirp = 0x1000000000L;
        public const long DmaOsp = 0x2000000000L;
    }
}
