namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.Internal
{
    using System.IO;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;


    /// <summary>
    /// Command to get the DeltaT filter parameters for a signal
    /// </summary>
    public class DSCCmdGetDeltaTFilterSignalCommand : MercuryCommand
    {
        /// <summary>
        /// Only the signal id follows the base header, selecting which filter parameters to return.
        /// </summary>
        public DSCCmdGetDeltaTFilterSignalCommand()
            : base(0x100001D, InstrumentCommandType.GetProperty, "DSCCmdGetDeltaTFilterSignalCommand")
        {
        }

        public DSCSignalIds Signal
        {
            get; set;
        }

        /// <summary>
        /// Return a more descriptive ToString for this object - used for automated
        /// reporting e.g. in the unit test.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "DSCCmdGetDeltaTFilterSignalCommand";
        }

        /// <summary>
        /// persist to object to binary
        /// </summary>
        /// <param name="writer">The writer</param>
        /// <param name="instrumentVersion">version of instrument</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write((int)this.Signal);
        }

        /// <summary>
        /// clone this object and return the new object.
        /// </summary>
        /// <returns>The new cloned and copied object</returns>
        public override object Clone()
        {
            DSCCmdGetDeltaTFilterSignalCommand newObject = new DSCCmdGetDeltaTFilterSignalCommand();

            // The types are compared before copying, so a subclass calling this Clone fails here
            // rather than copying into the wrong type.
            CheckParameter.ForMismatchedType(newObject, this);

            newObject.CopyFrom(this);
            newObject.Signal = this.Signal;
            return newObject;
        }
    }
}
