/*
 * Holds the post-test settings: the delay before the next run, air cooling, the unload temperature
 * limits with their enable flag, and a layout. None of these fields is assigned in this class.
 */
using System;
using System.Xml.Serialization;
using CalroVex.XmlRpc.BaseInterface;
namespace CalroVex.ThermalGeneral
{
[Serializable]
public class PostTest : ExperimentBase, IDisposable
{
  public PostTest()
    : base() { }
  public PostTest(bool instOffline, PostTest source)
    : base(instOffline, source)
    {
      this.instOffline = instOffline;
    }
  public TADoubleSet DelayNext;
  public TABoolSet EnableAirCool;
  public TADoubleSet UnloadTemperatureMax;      public TADoubleSet UnloadTemperatureMin;
  public TABoolSet EnableUnloadTemp;
  public TAStringSet Layout;

  public void Dispose()
  {
    throw new NotImplementedException();
  }
}
}
