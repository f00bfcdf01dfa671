using CalroVex.Common.RenmeDor;

namespace CalroVex.Utils
{
  /// <summary>
  /// Callers should check HasProcedure before asking for procedure parameters.
  /// </summary>
  public interface IExperimentProcedureParameters
  {
    //is there a procedure to display
    bool HasProcedure { get; }

    //returns a list of parameters to display
    IParameterInformationList GetProcedureParameters(ParameterInformationExportMode exportModes);

    //required to register changes
    IParametersChange GetProcedureMonitor();
  }
}
