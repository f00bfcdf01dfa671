namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    /// <summary>
    /// Positions in MercuryRealTimeSignalsStatus.SignalList of the auxiliary gas line supply
    /// pressures (bar). The values are of our own choosing (no file gives them).
    /// </summary>
    public enum AuxGasLineSignals
    {
        Aux1Scaleable = 0,
        Aux2Scaleable = 1,
        Aux3Scaleable = 2,
    }

    /// <summary>
    /// Positions in MercuryRealTimeSignalsStatus.SignalList of the gas line supply pressures (bar)
    /// on the 750 model. The values are of our own choosing (no file gives them).
    /// </summary>
    public enum AuxGasLineSignals750
    {
        Gas2 = 0,
        Gas3 = 1,
        Gas4 = 2,
    }
}
