/*
 * Describes a diagnostic run by its layout, test type choices, test method and cycle count.
 */
using System.Xml.Serialization;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
public class Diagnostics:ExperimentBase
{
  public TAStringSet Layout;
  public TAListSet<string> TestType;
  public Method Test;
  public TAIntSet CycleCount;
}

}
