/*
 * Defines a get-property command with no payload of its own; the constructor passes a fixed
 * command number, the GetProperty type and its name to MercuryCommand.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
  public class DSCCmdGetECurveCommand : MercuryCommand
  {
    public DSCCmdGetECurveCommand() :
      base(16777230, InstrumentCommandType.GetProperty, "DSCCmdGetECurveCommand")
    { }

    public override string ToString()
    {
      return "DSCCmdGetECurveCommand";
    }

    public override object Clone()
    {
      DSCCmdGetECurveCommand result = new DSCCmdGetECurveCommand();
      CheckParameter.ForMismatchedType(result, this);
      result.CopyFrom(this);

      return result;
    }
  }

}
