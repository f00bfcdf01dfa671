using CalroVex.MercuryCommonCalibrationService;

namespace CalroVex.InstrumentTriosSa.CalibrationSummarySa
{
  /// <summary>
  /// Common shape of the sorption-analyzer calibration summaries, implemented by SaCalData.
  /// </summary>
  public interface ISaCalData : ICalibrationSummaryBase
  {
  }
}
