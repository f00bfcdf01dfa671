namespace CalroVex.InstrumentMercury.Mock
{
    /// <summary>
    /// Ids of the instrument log events written when gas settings change.
    /// </summary>
    public enum Events : ushort
    {
        GTP_SampleGasTypeChanged = 1,
        GTP_SampleGasInputStateChanged,
        GTP_StopOnFlowRateErrorChanged,
        GTP_AirCoolChanged,
        GTP_SampleFlowRateChanged,
        GTP_BalanceFlowRateSettingChanged,
        InstrumentManuallySetFlow
    }
}
