namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.Internal
{
    using System.IO;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;

    /// <summary>
    /// Command to set the DeltaT filter parameters for a signal
    /// </summary>
    public class DSCCmdSetDeltaTFilterSignalCommand : MercuryCommand
    {
        /// <summary>
        /// The set command id differs from the get command id; both are fixed by the instrument
        /// protocol.
        /// </summary>
        public DSCCmdSetDeltaTFilterSignalCommand()
            : base(0x101001C, InstrumentCommandType.Action, "DSCCmdSetDeltaTFilterSignalCommand")
        {
        }        

        public DSCSignalIds SelectedSignal
        {
            get; set;
        }
        public float Low0
        {
            get; set;
        }
        public float Low1
        {
            get; set;
        }
        public float Med0
        {
            get; set;
        }
        public float Med1
        {
            get; set;
        }
        public float High0
        {
            get; set;
        }
        public float High1
        {
            get; set;
        }
        public float CalibrationFactor
        {
            get; set;
        }
        public float LowerLimit
        {
            get; set;
        }
        /// <summary>
        /// persist to object to binary
        /// </summary>
        /// <param name="writer">The writer</param>
        /// <param name="instrumentVersion">version of instrument</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The base header comes first, then the signal id as an int followed by eight floats
            // in this exact order, which the instrument decodes by position.
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write((int)SelectedSignal);
            writer.Write(Low0);
            writer.Write(Low1);
            writer.Write(Med0);
            writer.Write(Med1);
            writer.Write(High0);
            writer.Write(High1);
            writer.Write(CalibrationFactor);
            writer.Write(LowerLimit);
        }

        /// <summary>
        /// Return a more descriptive ToString for this object - used for automated
        /// reporting e.g. in the unit test.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "DSCCmdSetDeltaTFilterSignalCommand";
        }

        /// <summary>
        /// Deep copy of this object onto an existing object.
        /// To get a new object and copy onto it, use @Clone
        /// </summary>
        /// <param name="o">the object to copy from</param>
        public override void CopyFrom(object o)
        {
            // Every filter value is copied, so a clone sends the same settings as its source.
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            DSCCmdSetDeltaTFilterSignalCommand other = o as DSCCmdSetDeltaTFilterSignalCommand;
            CheckParameter.ForAsFailure(other);

            this.SelectedSignal = other.SelectedSignal;
            this.Low0 = other.Low0;
            this.Low1 = other.Low1;
            this.Med0 = other.Med0;
            this.Med1 = other.Med1;
            this.High0 = other.High0;
            this.High1 = other.High1;
            this.CalibrationFactor = other.CalibrationFactor;
            this.LowerLimit = other.LowerLimit;
        }

        /// <summary>
        /// clone this object and return the new object.
        /// </summary>
        /// <returns>The new cloned and copied object</returns>
        public override object Clone()
        {
            DSCCmdSetDeltaTFilterSignalCommand newObject = new DSCCmdSetDeltaTFilterSignalCommand();
            newObject.CopyFrom(this);
            return newObject;
        }
    }
}
