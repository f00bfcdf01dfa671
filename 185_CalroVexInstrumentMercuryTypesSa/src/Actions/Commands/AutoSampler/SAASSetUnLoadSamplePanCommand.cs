using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler
{
    /// <summary>
    /// Sets the Unload Sample Pan Command
    /// </summary>
    public class SAASSetUnLoadSamplePanCommand : MercuryCommand
    {
        /// <summary>
        /// Gets or sets the Pan Number.
        /// </summary>
        /// <value>The Number.</value>
        public UInt32 PanNumber { get; set; }
        /// <summary>
        /// Instantiate an Unload Sample Pan Command
        /// </summary>
        public SAASSetUnLoadSamplePanCommand()
            : base(0x03013013u, InstrumentCommandType.Action, typeof(SAASSetUnLoadSamplePanCommand).Name)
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
            // No default is set, so a new unload command sends pan 0 unless PanNumber is assigned
            // first.
            writer.Write(PanNumber);

        }

        /// <summary>
        /// to string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The text carries only the pan number, for logs.
            return "Pan Number to UnLoad = " + PanNumber;
        }

        /// <summary>
        /// Copy From Object
        /// </summary>
        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SAASSetUnLoadSamplePanCommand toCopy = o as SAASSetUnLoadSamplePanCommand;
            CheckParameter.ForAsFailure(toCopy);

            // Only the pan number belongs to this command; the rest comes from the base copy.
            PanNumber = toCopy.PanNumber;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {

            SAASSetUnLoadSamplePanCommand clone = new SAASSetUnLoadSamplePanCommand();
            clone.CopyFrom(this);
            return clone;

        }
        #endregion

    }
}
