/*
 * Defines property requests for several weights and a calibration factor, two responses that
 * decode weight data, and actions that start taring and weight calibration. Each request passes
 * only a command id and a name to the base class, so its Clone copies base state only. The
 * responses read their own fields straight after the base fields, in a fixed order, and their
 * CopyFrom and Clone copy every field. StartWeightCalibration is the only command here that writes
 * data of its own.
 */
using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX
{
    /// <summary>
    /// A command designed to get Weight Measured.
    /// </summary>
    public class GetTareWeight_A : MercuryCommand
    {
        /// <summary>
        /// The weight requests differ from one another only in the id and name given to the base,
        /// and ToString returns that same name.
        /// </summary>
        public GetTareWeight_A() : base(0x0100A008,InstrumentCommandType.GetProperty,
                                                "GetTareWeight_A") { }

        public override string ToString() => "GetTareWeight_A";

        public override Object Clone()
        {
            GetTareWeight_A toRet = new GetTareWeight_A();
            CheckParameter.ForMismatchedType(toRet, this);
            toRet.CopyFrom(this);
            return toRet;
        }
    }

    public class GetSampleWeight_B : MercuryCommand
    {
        public GetSampleWeight_B() : base(0x0100A009, InstrumentCommandType.GetProperty,
                                                "GetSampleWeight_B")
        { }

        public override string ToString() => "GetSampleWeight_B";

        public override Object Clone()
        {
            GetSampleWeight_B toRet = new GetSampleWeight_B();
            CheckParameter.ForMismatchedType(toRet, this);
            toRet.CopyFrom(this);
            return toRet;
        }
    }

    public class GetPrepEndWeight_C : MercuryCommand
    {
        public GetPrepEndWeight_C() : base(0x0100A00A, InstrumentCommandType.GetProperty,
                                                "GetPrepEndWeight_C")
        { }

        public override string ToString() => "GetPrepEndWeight_C";

        public override Object Clone()
        {
            GetPrepEndWeight_C toRet = new GetPrepEndWeight_C();
            CheckParameter.ForMismatchedType(toRet, this);
            toRet.CopyFrom(this);
            return toRet;
        }
    }

    public class GetPreTestWeight_D : MercuryCommand
    {
        public GetPreTestWeight_D() : base(0x0100A00F,InstrumentCommandType.GetProperty,
                                                "GetPreTestWeight_D") { }
        
        public override string ToString() =>  "GetPreTestWeight_D";
        
        public override Object Clone()
        {
            GetPreTestWeight_D toRet = new GetPreTestWeight_D();
            CheckParameter.ForMismatchedType(toRet, this);
            toRet.CopyFrom(this);
            return toRet;
        }
    }

    public class GetMeasureWeight_E : MercuryCommand
    {
        public GetMeasureWeight_E() : base(0x0100A00B, InstrumentCommandType.GetProperty,
                                                "GetMeasureWeight_E") { }

        public override string ToString() => "GetMeasureWeight_E";

        public override Object Clone()
        {
            GetMeasureWeight_E toRet = new GetMeasureWeight_E();
            CheckParameter.ForMismatchedType(toRet, this);
            toRet.CopyFrom(this);
            return toRet;
        }
    }

    public class GetMeasureWeight_F : MercuryCommand
    {
        public GetMeasureWeight_F() : base(0x0100A00C, InstrumentCommandType.GetProperty,
                                                "GetMeasureWeight_F") { }

        public override string ToString() => "GetMeasureWeight_F";

        public override Object Clone()
        {
            GetMeasureWeight_F toRet = new GetMeasureWeight_F();
            CheckParameter.ForMismatchedType(toRet, this);
            toRet.CopyFrom(this);
            return toRet;
        }
    }

    public class GetMeasureWeight_G : MercuryCommand
    {
        public GetMeasureWeight_G() : base(0x0100A00D, InstrumentCommandType.GetProperty,
                                                "GetMeasureWeight_G") { }

        public override string ToString() => "GetMeasureWeight_G";

        public override Object Clone()
        {
            GetMeasureWeight_G toRet = new GetMeasureWeight_G();
            CheckParameter.ForMismatchedType(toRet, this);
            toRet.CopyFrom(this);
            return toRet;
        }
    }

    /// <summary>
    /// This request has the same shape as the weight requests and writes no data beyond the base
    /// fields.
    /// </summary>
    public class GetCalibrationFactor : MercuryCommand
    {
        public GetCalibrationFactor() : base(0x0100A00E, InstrumentCommandType.GetProperty,
                                                "GetCalibrationFactor")
        { }

        public override string ToString() => "GetCalibrationFactor";

        public override Object Clone()
        {
            GetCalibrationFactor toRet = new GetCalibrationFactor();
            CheckParameter.ForMismatchedType(toRet, this);
            toRet.CopyFrom(this);
            return toRet;
        }
    }

    /// <summary>
    /// Holds the two doubles of a weight reading. ToString lists Current first, matching the read
    /// order.
    /// </summary>
    public class GetWeightResponse : MercuryResponse
    {
        public GetWeightResponse() { }

        public double Weight { get; set; }
        public double Current { get; set; }

        /// <summary>
        /// Current is read before Weight, the reverse of their declaration order. Swapping these
        /// two reads would put each value into the other property.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            Current = reader.ReadDouble();
            Weight = reader.ReadDouble();
        }

        public override string ToString() => string.Format("GetWeightResponse: Current={0} Weight={1}", Current, Weight);

        /// <summary>
        /// Base state is copied before the argument checks run, and then both values are taken.
        /// </summary>
        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var rsp = o as GetWeightResponse;
            CheckParameter.ForAsFailure(rsp);
            this.Weight = rsp.Weight;
            this.Current = rsp.Current;
        }

        public override Object Clone()
        {
            GetWeightResponse toRet = new GetWeightResponse();
            toRet.CopyFrom(this);
            return toRet;
        }

    }

    public class GetWeightCalResponse : MercuryResponse
    {
        public GetWeightCalResponse() { }

        public Guid Guid { get; set; }
        public double Weight { get; set; }
        public float KFactor { get; set; }
        public DateTime CalDate { get; set; }

        /// <summary>
        /// After the base fields, the stream holds 36 bytes: 16 for the Guid, 8 for the double
        /// Weight, 4 for the float KFactor and 8 for a DateTime in its ToBinary form.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            Guid = new Guid(reader.ReadBytes(16));
            Weight = reader.ReadDouble();
            KFactor = reader.ReadSingle();
            // DateTime.FromBinary reverses ToBinary, so the date comes back with the DateTimeKind
            // that was encoded.
            CalDate = DateTime.FromBinary(reader.ReadInt64());
        }

        public override string ToString() => string.Format("GetWeightCalResponse: Guid={0} Weight={1} KFactor={2} CalDate={3}", Guid, Weight, KFactor, CalDate);

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var rsp = o as GetWeightCalResponse;
            CheckParameter.ForAsFailure(rsp);
            this.Guid = rsp.Guid;
            this.Weight = rsp.Weight;
            this.KFactor = rsp.KFactor;
            this.CalDate = rsp.CalDate;
        }

        public override Object Clone()
        {
            GetWeightCalResponse toRet = new GetWeightCalResponse();
            toRet.CopyFrom(this);
            return toRet;
        }

    }

    /// <summary>
    /// Command used to start the tare process.
    /// </summary>
    public class StartTareProcessCommand : MercuryCommand
    {
        /// <summary>
        /// There is no payload and no CopyFrom override, so Clone copies base state only and
        /// WriteToBinary adds nothing to the base fields.
        /// </summary>
        public StartTareProcessCommand() : base(0x0301A00A, InstrumentCommandType.Action,
                                                "StartTareProcessCommand") { }

        public override Object Clone()
        {
            StartTareProcessCommand toRet = new StartTareProcessCommand();
            toRet.CopyFrom(this);
            return toRet;
        }
    }

    public class StartWeightCalibration : MercuryCommand
    {
        public StartWeightCalibration() : base(0x0301A01D, InstrumentCommandType.Action,
                                                "StartWeightCalibration") { }
        public double StandardWeightMg { get; set; }
        
        /// <summary>
        /// StandardWeightMg goes out as an 8-byte double straight after the base fields. For
        /// example, 100.0 is sent as the eight IEEE 754 bytes of 100.0.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(this.StandardWeightMg);
        }

        /// <summary>
        /// The weight does not appear in this text.
        /// </summary>
        public override string ToString() => "StartWeightCalibration";

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var cmd = o as StartWeightCalibration;
            CheckParameter.ForAsFailure(cmd);
            // Copying the weight lets Clone reproduce a command that writes the same value.
            this.StandardWeightMg = cmd.StandardWeightMg;
        }

        public override Object Clone()
        {
            StartWeightCalibration toRet = new StartWeightCalibration();
            toRet.CopyFrom(this);
            return toRet;
        }
    }
}
