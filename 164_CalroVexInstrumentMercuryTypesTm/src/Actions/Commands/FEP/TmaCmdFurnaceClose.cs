/*
 * Defines an action command with no fields of its own, so the bytes it sends are only what
 * MercuryCommand writes. Writing, copying and cloning all defer to the base class, with a type
 * check added in CopyFrom.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    public class TmaCmdFurnaceClose : MercuryCommand
    {
        #region Construction
        public TmaCmdFurnaceClose() :
            base(100737034u, InstrumentCommandType.Action,
            "TmaCmdFurnaceClose")
        {
        }
        #endregion

        #region Operations
        /// <summary>
        /// Adds nothing after the base output, so the serialized command has no payload of its own.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
        }
        /// <summary>
        /// Returns the (debug level) string for this FEP command.
        /// </summary>
        public override string ToString()
        {
            return "TmaCmdFurnaceClose";
        }
        #endregion
        #region IMergable interface
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // The as-cast gives null when o is another type, and that null is what
            // CheckParameter.ForAsFailure receives; no field copying follows because the class
            // holds no state.
            CheckParameter.ForAsFailure(o as TmaCmdFurnaceClose);
        }

        public override object Clone()
        {
            TmaCmdFurnaceClose temp = new TmaCmdFurnaceClose();
            // Clone gets its type check through CopyFrom.
            temp.CopyFrom(this);
            return temp;
        }
        #endregion
    }
}
