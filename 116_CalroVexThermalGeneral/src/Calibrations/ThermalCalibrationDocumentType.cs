/*
 * Enumerates the thermal calibration document kinds: general, temperature, service, verification
 * and experiment documents, plus TGA- and SA-prefixed weight, tare, load and cycle variants.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.ThermalGeneral.Calibrations
{
  public enum ThermalCalibrationDocumentType
  {
    /// <summary>
    /// Values follow declaration order from 0, so inserting a member shifts all later values.
    /// </summary>
    General,
    Temperature,
    Service,
    Verification,
    CalExperiment,
    Experiment,
    TriosControPanel,
    TGAWeightCal,
    TGACycleTest,
    TGATare,
    TGAPreWeigh,
    TGAAutoWeigh,
    TGALoad,
    TGAUnload,
    TGAPunchCycle,
    TGAPunchLoad,
    TGAIRBulbCheckDiagnostic,
    SAWeightCal,
    SACycleTest,
    SATare,
    SAPreWeigh,
    SAAutoWeigh,
    SALoad,
    SAUnload,
    SAPunchLoad,
    SAIRBulbCheckDiagnostic,
    Preweigh,
    PunchCycleTest,
    Test,
    WeightCalAuto,
    WeightCalManual,
  }
}
