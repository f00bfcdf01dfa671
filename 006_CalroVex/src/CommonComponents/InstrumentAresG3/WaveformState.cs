namespace CalroVex.Common.ResultsHandler.Waveform
{
    /// <summary>
    /// Ramp type values of a Wave zone; MultiWave marks a zone whose points carry a multiwave state.
    /// </summary>
    public enum WaveformState
    {
        MultiWave = 1
    }
}
