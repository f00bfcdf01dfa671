/*
 * Holds a procedure's test state: a skip flag, the post-action choices, and a status text that
 * starts as the idle resource key.
 */
using System;
using System.Xml.Serialization;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.XmlRpc.Properties;

namespace CalroVex.ThermalGeneral
{
[Serializable]
public class TestState : ExperimentBase, IDisposable
{

  public TestState()
  {
      Status = new TAStringSet("Common.Procedure.State.Idle");
  }
  public TestState(bool instOffline, TestState source)
    : base(instOffline, source)
  {
    this.instOffline = instOffline;
    // Only a null source gets the idle key here; otherwise this constructor does not set Status.
    if (source == null)
      Status = new TAStringSet("Common.Procedure.State.Idle"); ;
  }
  public TABoolSet Skip;
  public TAListSet<string> PostAction;
  public TAStringSet Status;
  public void Dispose()
  {
    throw new NotImplementedException();
  }
}
}
