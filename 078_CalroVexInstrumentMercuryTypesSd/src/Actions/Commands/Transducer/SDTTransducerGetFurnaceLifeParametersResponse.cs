/*
 * Holds the furnace life data returned by the device. ReadFromBinary lets the base response read
 * its part first, then reads a furnace type and two float hour counters in a fixed order. CopyFrom
 * and Clone copy these three values across to another instance.
 */
using System;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer
{
    public class SDTTransducerGetFurnaceLifeParametersResponse : MercuryResponse
    {
        public FurnaceTypesEnum FurnaceType { get; set; }

        public float HoursFurnaceOperation { get; set; }

        public float HoursAbove1000 { get; set; }

        /// <summary>
        /// The base response must read its header first so the stream is positioned at this
        /// payload. The payload is a 4-byte unsigned furnace type followed by two 4-byte floats,
        /// which is 12 bytes in this order.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Casting an integer to an enum does not check that it names a defined member, so an
            // unknown device value is kept as a bare number.
            this.FurnaceType = (FurnaceTypesEnum) reader.ReadUInt32();
            this.HoursFurnaceOperation = reader.ReadSingle();
            this.HoursAbove1000 = reader.ReadSingle();
        }



        #region Methods

        public override string ToString()
        {
            StringBuilder stb = new StringBuilder();
            stb.AppendFormat("FurnaceType: {0}, HoursFurnaceOperation: {1}, Hours above 1000C {2}", FurnaceType, HoursFurnaceOperation, HoursAbove1000);
            stb.AppendLine();
            return stb.ToString();
        }

        #endregion Methods

        #region ICopyable

        /// <summary>
        /// The base state is copied first. The argument must be this response type: the as cast
        /// gives null for any other type, and that result goes to CheckParameter.ForAsFailure
        /// before the three values are copied.
        /// </summary>
        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTTransducerGetFurnaceLifeParametersResponse origObject = o as SDTTransducerGetFurnaceLifeParametersResponse;
            CheckParameter.ForAsFailure(origObject);

            this.FurnaceType = origObject.FurnaceType;
            this.HoursFurnaceOperation = origObject.HoursFurnaceOperation;
            this.HoursAbove1000 = origObject.HoursAbove1000;
        }

        /// <summary>
        /// Clone relies on CopyFrom for the base state and for all three furnace fields.
        /// </summary>
        public override System.Object Clone()
        {
            SDTTransducerGetFurnaceLifeParametersResponse clonedObject = new SDTTransducerGetFurnaceLifeParametersResponse();
            clonedObject.CopyFrom(this);
            return clonedObject;
        }

        #endregion ICopyable

    }
}
