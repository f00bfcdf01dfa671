/*
 * Builds the auto-sampler action that sends a gripper position to the instrument. The constructor
 * fixes its id and type, and WriteToBinary puts GripperPosition on the wire. Clone creates a fresh
 * instance and fills it through CopyFrom.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using System.IO;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.AutoSampler
{
    public class DSCCmdASGripperGoToPositionAction : MercuryCommand
    {        
        /// <summary>
        /// The enum member casts to 16850944 + 3 = 16850947, the same value as
        /// DSCCommsSubCommandId.DSCCmdASGripperGoToPositionAction.
        /// </summary>
        public DSCCmdASGripperGoToPositionAction() :
            base((uint)DSCCommsSubCommandIdEnum.DSCCmdASGripperGoToPositionAction, InstrumentCommandType.Action, "DSCCmdASGripperGoToPositionAction")
        {
        }

        public uint GripperPosition { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Only the position is written, as a 4-byte little-endian uint; base.WriteToBinary is
            // not called here, unlike the sibling commands.
            writer.Write(this.GripperPosition);
        }      

        public override string ToString()
        {
            return "Gripper Rotation Position " + this.GripperPosition.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);

            DSCCmdASGripperGoToPositionAction instance = o as DSCCmdASGripperGoToPositionAction;
            CheckParameter.ForAsFailure(instance, null);

            this.GripperPosition = instance.GripperPosition;         
        }

        public override object Clone()
        {
            DSCCmdASGripperGoToPositionAction clone = new DSCCmdASGripperGoToPositionAction();

            clone.CopyFrom(this);

            return clone;
        }

    }
}
