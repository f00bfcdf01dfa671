/*
 * Builds a get-property request that carries only the fixed code 0x03000006u and its name. It adds
 * no fields of its own, so ToString returns that name and Clone relies on the base CopyFrom.
 */
using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    public class SDTCmdGetHeatFlowCalibrationCommand : MercuryCommand
    {
        public SDTCmdGetHeatFlowCalibrationCommand()
            : base(0x03000006u, InstrumentCommandType.GetProperty, "SDTCmdGetHeatFlowCalibrationCommand")
        {
        }

        public override string ToString()
        {
            return "SDTCmdGetHeatFlowCalibrationCommand";
        }

        public override object Clone()
        {
            SDTCmdGetHeatFlowCalibrationCommand clone = new SDTCmdGetHeatFlowCalibrationCommand();
            // The new clone is checked by type against this instance before any state is copied
            // into it.
            CheckParameter.ForMismatchedType(clone, this);
            clone.CopyFrom(this);
            return clone;
        }
    }
}
