/*
 * Builds a get-property request that carries only the fixed code 0x03000007u and its name. It
 * declares no fields of its own, so ToString returns that name and Clone copies only base state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    public class SDTCmdGetWeightCalibrationCommand : MercuryCommand
    {
        public SDTCmdGetWeightCalibrationCommand()
            : base(0x03000007u, InstrumentCommandType.GetProperty, "SDTCmdGetWeightCalibrationCommand")
        {
        }

        public override string ToString()
        {
            return "SDTCmdGetWeightCalibrationCommand";
        }

        public override object Clone()
        {
            SDTCmdGetWeightCalibrationCommand clone = new SDTCmdGetWeightCalibrationCommand();
            // The fresh clone is checked by type against this instance before CopyFrom fills it.
            CheckParameter.ForMismatchedType(clone, this);
            clone.CopyFrom(this);
            return clone;
        }
    }
}
