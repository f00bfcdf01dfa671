using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler
{
    /// <summary>
    /// Sets the Load Sample Pan Command
    /// </summary>
    public class SAASSetLoadSamplePanCommand : MercuryCommand
    {
        /// <summary>
        /// Gets or sets the Pan Number.
        /// </summary>
        /// <value>The Number.</value>
        public UInt32 PanNumber { get; set; }
        /// <summary>
        /// Instantiate a Load Sample Pan Command
        /// </summary>
        public SAASSetLoadSamplePanCommand()
            : base(0x03013012u, InstrumentCommandType.Action, typeof(SAASSetLoadSamplePanCommand).Name)
        {
            // A new load command defaults to pan 1, so sending it unchanged loads the first pan
            // rather than pan 0.
            PanNumber = 1;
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
            // The pan number is written as an unsigned 32-bit value with nothing before it; the
            // base fields are not written by this override.
            writer.Write(PanNumber);

        }

        /// <summary>
        /// to string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Pan Number to Load = " + PanNumber;
        }

        /// <summary>
        /// Copy From Object
        /// </summary>
        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SAASSetLoadSamplePanCommand toCopy = o as SAASSetLoadSamplePanCommand;
            CheckParameter.ForAsFailure(toCopy);

            // The copy overwrites the default of 1 set by the constructor.
            PanNumber = toCopy.PanNumber;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {

            SAASSetLoadSamplePanCommand clone = new SAASSetLoadSamplePanCommand();
            clone.CopyFrom(this);
            return clone;

        }
        #endregion

    }
}
