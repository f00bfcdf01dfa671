/*
 * Holds one tare state change reported by the device: the sequence state, the cycles remaining and
 * the sample and reference pan ids. ReadFromBinary takes these from the stream after the base
 * status data, and CopyFrom and Clone duplicate all four values.
 */
using System;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Statuses
{
    public class SDTTransducerTareStateChangeStatus : MercuryStatus
    {
        #region Data

        /// <summary>
        /// Tare sequence state
        /// </summary>
        public MercuryTareState TareSequenceState { get; private set; }

        /// <summary>
        /// Tare cycles remaining
        /// </summary>
        public UInt32 TareCyclesRemaining { get; private set; }

        /// <summary>
        /// The sample pan ID
        /// </summary>
        public UInt32 SamplePanId { get; private set; }

        /// <summary>
        /// The ref pan ID
        /// </summary>
        public UInt32 ReferencePanId { get; private set; }


        #endregion Data

        #region Constructor

        /// <summary>
        /// The base is given this status type's numeric id and name, and the four values stay at
        /// zero until ReadFromBinary runs.
        /// </summary>
        public SDTTransducerTareStateChangeStatus(): base(50466820, "SDTTransducerTareStateChangeStatus")
        {
        }

        #endregion Constructor

        #region Public Methods 

        /// <summary>
        /// Read the SDTTransducerTareStateChangeStatus from the device.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="instrumentVersion"></param>
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            // The base status data is read first so that the stream is positioned at the four
            // 32-bit fields of this payload.
            base.ReadFromBinary(reader, instrumentVersion);
           
            // The stream order is cycles remaining, state, sample pan id and then reference pan
            // id, which is 16 bytes, and it differs from the order of the property declarations;
            // the reads must follow the stream.
            this.TareCyclesRemaining = reader.ReadUInt32();
            // Enum.ToObject converts the raw uint without checking that it names a defined
            // MercuryTareState, so an unknown state is kept as a number.
            this.TareSequenceState = (MercuryTareState)Enum.ToObject(typeof(MercuryTareState), reader.ReadUInt32()); ;
            this.SamplePanId = reader.ReadUInt32();
            this.ReferencePanId = reader.ReadUInt32();

        }
        #endregion Public Methods

        #region Methods

        public override string ToString()
        {
            // The string reports all four values on one line for logging.
            return $"Tare SequenceState: {TareSequenceState}  Tare Cycles Remaining {TareCyclesRemaining}  Sample Pan ID: {SamplePanId}  Reference Pan ID: {ReferencePanId}";
        }

        #endregion Methods

        #region ICopyable

        /// <summary>
        /// The base state is copied first. An argument of another type gives null from the as cast,
        /// which CheckParameter.ForAsFailure receives before the four values are copied.
        /// </summary>
        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTTransducerTareStateChangeStatus origObject = o as SDTTransducerTareStateChangeStatus;
            CheckParameter.ForAsFailure(origObject);

            this.TareSequenceState = origObject.TareSequenceState;
            this.TareCyclesRemaining = origObject.TareCyclesRemaining;
            this.SamplePanId = origObject.SamplePanId;
            this.ReferencePanId = origObject.ReferencePanId;
        }

        public override System.Object  Clone()
        {            
            // Clone fills a new status with CopyFrom, so it copies the same four values.
            SDTTransducerTareStateChangeStatus clonedObject = new SDTTransducerTareStateChangeStatus();
            clonedObject.CopyFrom(this);
            return clonedObject;
        }

        #endregion ICopyable
    } // end class SDTTransducerTareStateChangeStatus

}
