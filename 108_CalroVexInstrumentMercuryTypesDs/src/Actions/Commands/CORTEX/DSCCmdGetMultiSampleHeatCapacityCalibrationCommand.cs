/*
 * Defines a get-property command that carries nothing beyond the base command data; the
 * constructor's fixed number and name identify it to MercuryCommand.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
  public class DSCCmdGetMultiSampleHeatCapacityCalibrationCommand : MercuryCommand
  {

    public DSCCmdGetMultiSampleHeatCapacityCalibrationCommand() :
      base(16777242, InstrumentCommandType.GetProperty, "DSCCmdGetMultiSampleHeatCapacityCalibrationCommand")
    { }

    public override string ToString()
    {
      return "DSCCmdGetMultiSampleHeatCapacityCalibrationCommand";
    }

    /// <summary>
    /// Clone builds a fresh instance, checks its type against this one, then copies the base state
    /// into it.
    /// </summary>
    public override object Clone()
    {
      DSCCmdGetMultiSampleHeatCapacityCalibrationCommand result = new DSCCmdGetMultiSampleHeatCapacityCalibrationCommand();
      CheckParameter.ForMismatchedType(result, this);
      result.CopyFrom(this);

      return result;
    }
  }

}
