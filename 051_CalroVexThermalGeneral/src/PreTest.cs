/*
 * Holds the pre-test settings: the load temperature limits with their enable flag, whether to wait
 * for stability, and a layout. Neither constructor here assigns any of these fields.
 */
using System;
using System.Xml.Serialization;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.XmlRpc.Properties;
namespace CalroVex.ThermalGeneral
{
[Serializable]
public class PreTest : ExperimentBase, IDisposable
{
  public PreTest()
    : base() { }
  public PreTest(bool instOffline, PreTest source)
    : base(instOffline, source)
    {
      this.instOffline = instOffline;
    }
  public TADoubleSet LoadTemperatureMax;      public TADoubleSet LoadTemperatureMin;      public TABoolSet EnableLoadTemp;
  public TABoolSet WaitForStability;          public TAStringSet Layout;

  public void Dispose()
  {
    throw new NotImplementedException();
  }
}
}
