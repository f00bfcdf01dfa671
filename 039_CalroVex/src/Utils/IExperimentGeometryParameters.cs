using CalroVex.Common.RenmeDor;

namespace CalroVex.Utils
{
  /// <summary>
  /// Callers should check HasGeometry before requesting the parameters or the monitor.
  /// </summary>
  public interface IExperimentGeometryParameters
  {
    //is there a geometry to display
    bool HasGeometry { get; }
    //what to display in the window title
    string GeometryTitle { get; }
    //what to label parameters value col
    string GeometryTypeLabel { get; }

    //returns a list of parameters to display
    IParameterInformationList GetGeometryParameters(ParameterInformationExportMode exportModes);

    //required to register changes
    IParametersChange GetGeometryMonitor();
  }
}
