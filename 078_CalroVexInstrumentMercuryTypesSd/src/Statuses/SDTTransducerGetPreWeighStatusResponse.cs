using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;




namespace CalroVex.InstrumentMercuryTypesSdt.Statuses
{
    /// <summary>
    /// Response from the SDT carrying the pre-weigh status
    /// </summary>
    public class SDTTransducerGetPreWeighStatusResponse : MercuryResponse
    {

        /// <summary>
        /// Created in the constructor, so it is never null after construction.
        /// </summary>
        public SDTTransducerPreWeighStatus PreWeighStatus { get; private set; }

        public SDTTransducerGetPreWeighStatusResponse(): base()
        {
            PreWeighStatus = new SDTTransducerPreWeighStatus();
        }

        /// <summary>
        /// Reads Binary data from device an sets the pre-weigh status values
        /// </summary>
        /// <param name="reader">BinaryReader to deserialize the status value</param>
        /// <param name="instrumentVersion">Instrument version</param>
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            // The status fields follow the response header in the same stream, so this call must
            // come after the base read.
            base.ReadFromBinary(reader, instrumentVersion);

            PreWeighStatus.ReadFromBinary(reader, instrumentVersion);
        }

        /// <summary>
        /// Overrides ToString to output the pre-weigh status values in one string
        /// </summary>
        /// <returns>formated string of all values</returns>
        public override string ToString()
        {
            return PreWeighStatus.ToString();
        }

        #region ICopyable

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTTransducerGetPreWeighStatusResponse origObject = o as SDTTransducerGetPreWeighStatusResponse;
            CheckParameter.ForAsFailure(origObject);

            // Cloned so the copy does not share a status instance with the source.
            this.PreWeighStatus = origObject.PreWeighStatus.Clone() as SDTTransducerPreWeighStatus;
        }

        public override System.Object Clone()
        {
            SDTTransducerGetPreWeighStatusResponse clonedObject = new SDTTransducerGetPreWeighStatusResponse();
            // Checks that the new instance matches the runtime type of this object before copying.
            CheckParameter.ForMismatchedType(clonedObject, this);
            clonedObject.CopyFrom(this);
            return clonedObject;
        }

        #endregion ICopyable
    } // end class SDTTransducerGetPreWeighStatusResponse
}
