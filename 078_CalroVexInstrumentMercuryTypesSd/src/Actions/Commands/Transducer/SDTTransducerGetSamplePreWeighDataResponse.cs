/*
 * Carries the sample pan weight returned by the sample pre-weigh data request. ReadFromBinary
 * reads one double after the base data, and CopyFrom and Clone duplicate that value.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer
{
    /// <summary>
    /// The response from the SDTTransducerGetSamplePreWeighData command.
    /// </summary>
    public class SDTTransducerGetSamplePreWeighDataResponse : MercuryResponse
    {

        /// <summary>
        /// The sample pan weight.
        /// </summary>
        public double WeightReading { get; set; }

        /// <summary>
        /// The base header is consumed first; the remaining 8 bytes are read as the double weight
        /// reading.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            WeightReading = reader.ReadDouble();
        }

        #region Methods

        public override string ToString()
        {
            StringBuilder stb = new StringBuilder();
            stb.AppendFormat("WeightReading: {0}", WeightReading);
            stb.AppendLine();
            return stb.ToString();
        }

        #endregion Methods

        #region ICopyable

        /// <summary>
        /// The base state is copied before the cast. An argument of another type gives a null from
        /// the as cast, and that null is handed to CheckParameter.ForAsFailure before WeightReading
        /// is copied.
        /// </summary>
        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTTransducerGetSamplePreWeighDataResponse origObject = o as SDTTransducerGetSamplePreWeighDataResponse;
            CheckParameter.ForAsFailure(origObject);

            this.WeightReading = origObject.WeightReading;
        }

        public override System.Object Clone()
        {
            SDTTransducerGetSamplePreWeighDataResponse clonedObject = new SDTTransducerGetSamplePreWeighDataResponse();
            clonedObject.CopyFrom(this);
            return clonedObject;
        }

        #endregion ICopyable

    }
}
