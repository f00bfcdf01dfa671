/*
 * Pairs a status text with a GUID string, both as plain public fields.
 */
namespace CalroVex.ThermalGeneral
{
  public class StatusAndGUID : ExperimentBase
  {
    public string GUID;
    public string Status;
  }
}
