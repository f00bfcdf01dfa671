/*
 * Represents the instrument action that starts closing the furnace. It has no parameters, so its
 * constructor hands MercuryCommand only a numeric command id, the Action type and a name, and all
 * serialization is inherited.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.PCU
{
    /// <summary>
    /// Starts the closing of the furnace
    /// </summary>
    public class SDTCmdPCUCloseFurnaceCommand : MercuryCommand
    {
        #region Constructor

        public SDTCmdPCUCloseFurnaceCommand() : base(50409473, InstrumentCommandType.Action, "SDTCmdPCUCloseFurnaceCommand")
        {
        }

        #endregion Constructor

        #region Methods

        public override string ToString()
        {
            return $@"SDTCmdPCUCloseFurnaceCommand";
        }

        #endregion Methods

        #region ICopyable

        /// <summary>
        /// Clone makes a new instance and checks its type against this one. It then copies the
        /// inherited state with CopyFrom, because this class adds no fields.
        /// </summary>
        public override Object Clone()
        {
            SDTCmdPCUCloseFurnaceCommand clonedObject = new SDTCmdPCUCloseFurnaceCommand();
            CheckParameter.ForMismatchedType(clonedObject, this);
            clonedObject.CopyFrom(this);
            return clonedObject;
        }

        #endregion ICopyable
    }
}
