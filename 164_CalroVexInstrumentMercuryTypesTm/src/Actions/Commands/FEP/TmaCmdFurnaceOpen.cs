/*
 * Defines an action command with no fields of its own, so the bytes it sends are just the
 * MercuryCommand part. Serialization, copying and cloning all go through the base class, and
 * CopyFrom adds a check on the exact type.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    public class TmaCmdFurnaceOpen : MercuryCommand
    {
        #region Construction
        public TmaCmdFurnaceOpen() :
            base(100737033u, InstrumentCommandType.Action,
            "TmaCmdFurnaceOpen")
        {
        }
        #endregion

        #region Operations
        /// <summary>
        /// Nothing is appended after the base output, so this command has no payload of its own.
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
            return "TmaCmdFurnaceOpen";
        }
        #endregion
        #region IMergable interface
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // CheckParameter.ForAsFailure gets null when o is not a TmaCmdFurnaceOpen; there is no
            // state to copy afterward.
            CheckParameter.ForAsFailure(o as TmaCmdFurnaceOpen);
        }

        public override object Clone()
        {
            TmaCmdFurnaceOpen temp = new TmaCmdFurnaceOpen();
            // The new instance goes through CopyFrom, which supplies the type check.
            temp.CopyFrom(this);
            return temp;
        }
        #endregion
    }
}
