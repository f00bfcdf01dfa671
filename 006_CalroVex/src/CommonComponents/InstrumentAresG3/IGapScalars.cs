/*
 * Defines the gap closing modes and the interface that exposes gap checking and tolerance
 * settings.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
  public enum GapCloseMode { GotoGap = 0, Rate = 1, Force = 2, Hencky = 3,
    /// <summary>
    /// These aliases share values with Rate, Force and Hencky, so both names convert to the same
    /// number.
    /// </summary>
    GapCloseConstantRate = Rate, GapCloseConstantForce = Force, GapCloseConstantHenckyRate = Hencky }

  public interface IGapScalars : IInstrControlBase
  {
    bool ShowWarningWhenTaringGap { get; set; }
    GapSettingType GapCheckingRequired { get; }
    double GapTolerance { get; }
  }
}
