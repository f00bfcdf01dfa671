/*
 * Represents the parameterless instrument action that opens the furnace. The command id, the
 * Action type and the name passed to the base are all the state it adds.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.PCU
{
    public class SDTCmdPCUOpenFurnaceCommand : MercuryCommand
    {
        public SDTCmdPCUOpenFurnaceCommand()
            : base(50409472, InstrumentCommandType.Action, "SDTCmdPCUOpenFurnaceCommand")
        {
        }

        public override string ToString()
        {
            return $@"SDTCmdPCUOpenFurnaceCommand";
        }

        #region ICopyable

        /// <summary>
        /// Clone creates a new instance and checks that its type matches. Then CopyFrom copies the
        /// inherited command state, which is the only state this class has.
        /// </summary>
        public override System.Object Clone()
        {
            SDTCmdPCUOpenFurnaceCommand clonedObject = new SDTCmdPCUOpenFurnaceCommand();
            CheckParameter.ForMismatchedType(clonedObject, this);
            clonedObject.CopyFrom(this);
            return clonedObject;
        }

        #endregion ICopyable
    }
}
