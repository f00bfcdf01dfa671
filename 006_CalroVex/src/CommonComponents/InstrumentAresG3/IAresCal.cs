/*
 * Declares two calibration contracts. One is a lifecycle with start, end, reset and commit calls,
 * gated by CanCalibrate. The other is a command-driven transducer calibration that steps through
 * AresXducerCalState values and keeps torque and normal applied, measured, zeroed, average and RSD
 * readings.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
  public interface IAresCal : ITartInstrControlBase, IInstrControlBase
  {
    bool CanCalibrate { get; }
    void InitCal();
    void EndCal();
    void ResetCal();
    void CommitCal();
  }

  public interface IAresXducerCal
  {
    /// <summary>
    /// The command is itself a state value; IsValidCmd checks whether it is allowed.
    /// </summary>
    bool DoCmd(AresXducerCalState cmd);
    AresXducerCalState CalState { get; }
	bool IsValidCmd(AresXducerCalState cs);
    double CurrTqFactor { get; }
    double CurrNormFactor { get; }
    double TqApplied { get; set; }
    double NormApplied { get; set; }
    double TqMeasured { get; set; }
    double NormMeasured { get; set; }
    /// <summary>
    /// Torque and normal values come in pairs throughout.
    /// </summary>
    double TqZerod { get; set; }
    double NormZerod { get; set; }
    double TqAvg { get; set; }
    double NormAvg { get; set; }
    double TqRSD { get; set; }
    double NormRSD { get; set; }
    double RSDGoal { get; set; }
    double MeasureTime { get; }
    double NewTqFactor { get; }
    double NewNormFactor { get; }
    bool IsRSA { get; }
    int TickCnt { get; }
    double CorrectionFactor { get; set; }
    bool CommitWarningFlag { get; }
    bool IsAcqOn { get; }
  }
}
