using CalroVex.InstrumentMercuryTypesTga;

namespace CalroVex.InstrumentMercuryTga
{
    /// <summary>
    /// Named TGA signal ids used to pick single signals: a value is both the id added to a
    /// procedure's signal section and the index of that signal in a real-time signal list.
    /// </summary>
    public enum TGASignalEnum
    {
        TGASampleTempEnum = (int)TgaSignalIds.IdSampleTemperature_C,
        TGAFurnaceEnum = (int)TgaSignalIds.IdMeterTemperatureAvg_C,
        PercentChanAEnum = (int)TgaSignalIds.IdPrimaryGasAFlowRate_percent,
        PercentChanBEnum = (int)TgaSignalIds.IdSecondaryGasBFlowRate_percent,
    }
}
