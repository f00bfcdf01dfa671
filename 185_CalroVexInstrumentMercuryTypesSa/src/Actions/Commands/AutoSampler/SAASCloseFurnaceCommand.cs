/*
 * Defines an action command with no payload of its own. The base constructor receives a fixed id,
 * the Action command type and a name. WriteToBinary adds nothing to what the base writes. Cloning
 * creates a new instance and copies base state into it through CopyFrom.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler
{
    public class SAASCloseFurnaceCommand : MercuryCommand
    {
        #region Constructors

        /// <summary>
        /// Id, command type and name are fixed here, and the class declares no fields, so every
        /// instance is the same apart from base state.
        /// </summary>
        public SAASCloseFurnaceCommand()
            : base(0x4012013, InstrumentCommandType.Action, "SAASCloseFurnaceCommand")
        {

        }

        #endregion // Constructors


        #region IMercuryWritable

        public override void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
        }

        #endregion // IMercuryWritable

        #region ToString Method

        public override String ToString()
        {
            return "SAASCloseFurnaceCommand";
        }

        #endregion

        #region ICloneable and DeepCopyable Members

        /// <summary>
        /// Only base state is copied. The type check still rejects a source of any other type, even
        /// though there is nothing of its own to copy.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SAASCloseFurnaceCommand seg = o as SAASCloseFurnaceCommand;
            CheckParameter.ForAsFailure(seg);
        }

        public override object Clone()
        {
            SAASCloseFurnaceCommand clone = new SAASCloseFurnaceCommand();

            clone.CopyFrom(this);
            return clone;
        }
        #endregion // ICloneable Members
    }
}
