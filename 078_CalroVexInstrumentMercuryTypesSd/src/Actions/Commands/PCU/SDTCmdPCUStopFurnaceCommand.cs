/*
 * Represents the parameterless instrument action that stops furnace movement. It is built like the
 * open and close commands, with its own numeric id passed to MercuryCommand.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.PCU
{
    /// <summary>
    /// Stops the furnace movement
    /// </summary>
    public class SDTCmdPCUStopFurnaceCommand : MercuryCommand
    {

        public SDTCmdPCUStopFurnaceCommand() : base(50409474, InstrumentCommandType.Action, "SDTCmdPCUStopFurnaceCommand")
        {
        }


        public override string ToString()
        {
            return "SDTCmdStopFurnaceCommand";
        }

        #region ICopyable

        /// <summary>
        /// Clone checks the new instance's type against this one before CopyFrom copies the
        /// inherited state; there are no extra fields to carry over.
        /// </summary>
        public override System.Object Clone()
        {
            SDTCmdPCUStopFurnaceCommand clonedObject = new SDTCmdPCUStopFurnaceCommand();
            CheckParameter.ForMismatchedType(clonedObject, this);
            clonedObject.CopyFrom(this);
            return clonedObject;
        }

        #endregion ICopyable
    }
}
