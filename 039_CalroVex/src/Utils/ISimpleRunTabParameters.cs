using CalroVex.Common.RenmeDor;

namespace CalroVex.Utils
{
  // not to be chosen from a combobox so not derived from panel presenter
  public interface ISimpleRunTabParameters
  {
    /// <summary>
    /// The visible set is a subset of the full set, and both honour exportModes.
    /// </summary>
    IParameterInformationList GetVisibleParameters(ParameterInformationExportMode exportModes);
    IParameterInformationList GetAllParameters(ParameterInformationExportMode exportModes);
    IParametersChange GetParameterMonitor();
  }
}
