using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler
{
    /// <summary>
    /// Sets the Open FurnaceCommand
    /// </summary>
    public class SAASOpenFurnaceCommand : MercuryCommand
    {      
        /// <summary>
        /// Instantiate an Open Furnace Command
        /// </summary>
        public SAASOpenFurnaceCommand()
            : base(0x04012012u, InstrumentCommandType.Action, typeof(SAASOpenFurnaceCommand).Name)
        {


        }

        #region Overrides

        /// <summary>
        /// The Derived class implements to serialize itself to 
        /// binary writer with the custom V4 format.
        /// The implementation depends on the protocol between host and client.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="instrumentVersion"> Format Version</param>
        public override void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
        {
            // This command sends only what the base writes, with no payload of its own.
            base.WriteToBinary(writer, instrumentVersion);

        }

        /// <summary>
        /// to string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return typeof(SAASOpenFurnaceCommand).Name;
        }

        /// <summary>
        /// Copy From command
        /// </summary>
        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SAASOpenFurnaceCommand toCopy = o as SAASOpenFurnaceCommand;
            // No fields follow; the check only rejects a source of the wrong type.
            CheckParameter.ForAsFailure(toCopy);


        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {

            SAASOpenFurnaceCommand clone = new SAASOpenFurnaceCommand();
            clone.CopyFrom(this);
            return clone;

        }

        #endregion
    }
   
}
