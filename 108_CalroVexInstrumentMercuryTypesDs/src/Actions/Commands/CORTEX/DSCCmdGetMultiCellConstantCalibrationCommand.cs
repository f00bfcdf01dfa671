/*
 * Defines a get-property command with no fields of its own, identified to MercuryCommand by a
 * fixed number and its name.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
  public class DSCCmdGetMultiCellConstantCalibrationCommand : MercuryCommand
  {
    public DSCCmdGetMultiCellConstantCalibrationCommand() :
      base(16777241, InstrumentCommandType.GetProperty, "DSCCmdGetMultiCellConstantCalibrationCommand")
    { }

    public override string ToString()
    {
      return "DSCCmdGetMultiCellConstantCalibrationCommand";
    }

    /// <summary>
    /// Clone has ForMismatchedType compare the new instance with this one before the base CopyFrom
    /// copies state.
    /// </summary>
    public override object Clone()
    {
      DSCCmdGetMultiCellConstantCalibrationCommand result = new DSCCmdGetMultiCellConstantCalibrationCommand();
      CheckParameter.ForMismatchedType(result, this);
      result.CopyFrom(this);

      return result;
    }
  }

}
