/*
 * Declares the visible and the full legacy parameter lists, plus a monitor object for them.
 */
using CalroVex.Common.RenmeDor;

namespace CalroVex.Utils
{
  public interface ILegacyExperimentParameters
  {
    IParameterInformationList LegacyExperimentVisibleParameters { get; }
    IParameterInformationList LegacyExperimentAllParameters { get; }

    //required to register and undo changes
    IParametersChange GetLegacyExperimentMonitor();
  }
}
