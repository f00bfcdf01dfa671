using CalroVex.Common.RenmeDor;

namespace CalroVex.Utils
{
  /// <summary>
  /// Callers should check HasSample before asking for sample parameters.
  /// </summary>
  public interface IExperimentSampleParameters
  {
    //is there a sample to display
    bool HasSample { get; }

    //returns a list of parameters to display
    IParameterInformationList GetSampleParameters(ParameterInformationExportMode exportModes);

    //required to register changes
    IParametersChange GetSampleMonitor();
  }
}
