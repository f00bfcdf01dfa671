/*
 * Defines a get-property command with no payload fields; MercuryCommand receives its fixed number,
 * the GetProperty type and its name from the constructor.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
  public class DSCCmdGetMultiSampleRevHeatCapacityCalibrationCommand : MercuryCommand
  {

    public DSCCmdGetMultiSampleRevHeatCapacityCalibrationCommand() :
      base(16777243, InstrumentCommandType.GetProperty, "DSCCmdGetMultiSampleRevHeatCapacityCalibrationCommand")
    { }

    public override string ToString()
    {
      return "DSCCmdGetMultiSampleRevHeatCapacityCalibrationCommand";
    }

    /// <summary>
    /// The new instance is type-checked against this one with ForMismatchedType before CopyFrom
    /// fills it, so Clone returns a new object of the same class.
    /// </summary>
    public override object Clone()
    {
      DSCCmdGetMultiSampleRevHeatCapacityCalibrationCommand result = new DSCCmdGetMultiSampleRevHeatCapacityCalibrationCommand();
      CheckParameter.ForMismatchedType(result, this);
      result.CopyFrom(this);

      return result;
    }
  }

}
