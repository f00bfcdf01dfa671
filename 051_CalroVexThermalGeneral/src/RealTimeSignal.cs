/*
 * Declares an experiment node type that adds no members of its own.
 */
using System.Xml.Serialization;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
  public class RealTimeSignal : ExperimentBase
  {

  }
}
