/*
 * Wraps the device's tare status answer. The constructor creates an SDTTransducerTareStatus,
 * ReadFromBinary reads the base response and then hands the rest of the stream to it, and CopyFrom
 * gives each copy its own cloned status.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesSdt.Statuses
{
    /// <summary>
    /// Response from the SDT when TARE_GET_STATUS request is sent
    /// </summary>
    public class SDTTransducerGetTareStatusResponse : CalroVex.MercuryDeviceSupport.MercuryResponse
    {
        #region Data

        /// <summary>
        /// SDT taring status
        /// </summary>
        public SDTTransducerTareStatus TareStatus { get; private set; }

        #endregion Data

        #region Constructor

        /// <summary>
        /// TareStatus must exist before ReadFromBinary runs, because that method reads into it
        /// instead of replacing it.
        /// </summary>
        public SDTTransducerGetTareStatusResponse()
        {
            this.TareStatus = new SDTTransducerTareStatus();
        }

        #endregion Constructor

        #region Public Methods

        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            // The base response consumes its data first; all the bytes that follow belong to the
            // tare status.
            base.ReadFromBinary(reader, instrumentVersion);
           
            this.TareStatus.ReadFromBinary(reader, instrumentVersion);
        }



        #endregion Public Methods

        #region ICopyable

        /// <summary>
        /// Copy the passed in Object into this object
        /// </summary>
        /// <param name="o"></param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTTransducerGetTareStatusResponse copiedObject = o as SDTTransducerGetTareStatusResponse;
            CheckParameter.ForAsFailure(copiedObject);

            // The status is cloned, not shared, so reading into or changing the copy leaves the
            // source response untouched.
            this.TareStatus = copiedObject.TareStatus.Clone() as SDTTransducerTareStatus; 
            
        }

        public override System.Object Clone()
        {
            SDTTransducerGetTareStatusResponse clonedObject = new SDTTransducerGetTareStatusResponse();
            // The type check is done before CopyFrom fills the new response from this one.
            CheckParameter.ForMismatchedType(clonedObject, this); 
            clonedObject.CopyFrom(this);
            return clonedObject;
        }
        #endregion ICopyable

    } // end class SDTTransducerGetTareStatusResponse

}
