using System;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

namespace CalroVex.InstrumentMercuryTypesSdt.Statuses
{
    /// <summary>
    /// Pre-weigh status reported by the SDT
    /// </summary>
    public class SDTTransducerPreWeighStatus: MercuryStatus
    {
        #region Properties

        /// <summary>
        /// Current sample pan prewiegh in progress or completed
        /// </summary>
        public Int32 CurrentSamplePanPreWeighing { get; private set; }

        /// <summary>
        ///  Current reference pan prewiegh in progress or completed
        /// </summary>
        public Int32 CurrentReferencePanPreWeighing { get; private set; }

        /// <summary>
        /// Sample Pre-Weighing state
        /// </summary>
        public PreWeightState PreWeightState { get; private set; }

        /// <summary>
        /// Cycles Remaining
        /// </summary>
        public Int32 CyclesRemaining { get; private set; }
       
        #endregion
       
        /// <summary>
        /// Constructor
        /// </summary>
        public SDTTransducerPreWeighStatus(): base(50466829, "SDTTransducerPreWeighStatus")
        {

        }

        #region Methods

        /// <summary>
        /// Reads binary data from device and sets prewighing status values
        /// </summary>
        /// <param name="reader">BinaryReader to deserialize status values</param>
        /// <param name="instrumentVersion">Instrument version</param>
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            // The wire order is cycles, state, sample pan, then reference pan, four 32-bit values
            // in all.
            CyclesRemaining = reader.ReadInt32();
            PreWeightState = (PreWeightState)reader.ReadInt32();
            // Read as unsigned and cast; values above Int32.MaxValue come out negative.
            CurrentSamplePanPreWeighing = (Int32)(reader.ReadUInt32());
            CurrentReferencePanPreWeighing = (Int32)(reader.ReadUInt32());
        }

        /// <summary>
        /// Method to string of SDTTransducerPreWeighStatus
        /// </summary>
        /// <returns>format string</returns>
        public override string ToString()
        {
            StringBuilder stb = new StringBuilder();
            // The trailing line break is part of the output, and the response ToString returns it
            // unchanged.
            stb.AppendFormat("CyclesRemaining:{0} PreWeightState:{1} CurrentSamplePanPreWeighing:{2} CurrentReferencePanPreWeighing:{3}", CyclesRemaining, PreWeightState, CurrentSamplePanPreWeighing, CurrentReferencePanPreWeighing);
            stb.AppendLine();
            return stb.ToString();
        }

        #endregion Methods

        #region ICopyable

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTTransducerPreWeighStatus origObject = o as SDTTransducerPreWeighStatus;
            CheckParameter.ForAsFailure(origObject);

            this.CurrentSamplePanPreWeighing = origObject.CurrentSamplePanPreWeighing;
            this.PreWeightState = origObject.PreWeightState;
            this.CurrentReferencePanPreWeighing = origObject.CurrentReferencePanPreWeighing;
            this.CyclesRemaining = origObject.CyclesRemaining;
        }

        public override System.Object Clone()
        {
            SDTTransducerPreWeighStatus clonedObject = new SDTTransducerPreWeighStatus();
            clonedObject.CopyFrom(this);
            return clonedObject;
        }

        #endregion ICopyable  

    } // end class SDTTransducerPreWeighStatus
}
