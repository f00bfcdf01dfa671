/*
 * Defines a get-property command with no fields of its own, built from a fixed number, the
 * GetProperty type and its name.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
  public class DSCCmdGetPanResistanceFactorCommand : MercuryCommand
  {
    public DSCCmdGetPanResistanceFactorCommand()
      : base(16777249, InstrumentCommandType.GetProperty, "DSCCmdGetPanResistanceFactorCommand")
    { }
    public override string ToString()
    {
      return "DSCCmdGetPanResistanceFactorCommand";
    }

    /// <summary>
    /// Clone checks that the types match first, then copies the base state.
    /// </summary>
    public override object Clone()
    {
      DSCCmdGetPanResistanceFactorCommand result = new DSCCmdGetPanResistanceFactorCommand();
      CheckParameter.ForMismatchedType(result, this);
      result.CopyFrom(this);

      return result;
    }
  }
}
