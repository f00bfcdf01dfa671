/*
 * Pairs a status text and a GUID with sample and reference pan numbers.
 */
namespace CalroVex.ThermalGeneral
{
  public class StatusGUIDPanNumber : ExperimentBase
  {
    public string GUID;
    public string Status;
    public int SamplePanNumber;
    public int ReferencePanNumber;
  }
}
