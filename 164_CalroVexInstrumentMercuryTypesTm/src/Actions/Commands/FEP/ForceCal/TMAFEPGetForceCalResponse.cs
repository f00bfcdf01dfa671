using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.ForceCal
{
    /// <summary>
    /// Calibration record returned by the force-cal Get. The field order in ReadFromBinary and
    /// WriteToBinary must stay identical, because both walk the same binary layout.
    /// </summary>
    public class TMAFEPGetForceCalResponse : MercuryResponse, IMercuryCalibrationBinaryReadableWritable
    {
        /// <summary>
        /// A GUID that uniquely identifies this particular instance of the calibration data.  A calibration command is 
        /// only valid if the GUID value specified in the command is the same as the calibration data stored by the 
        /// instrument.  We need this because TRIOS (mercury based) allows calibrations to be queued. Since we often run
        /// multiple calibrations in the same exp and these are all queued on the first pass, when we get to the second 
        /// cal, we need to know that the things we are calibrating are different than the instruments cal 
        /// (which from our POV hasn't been set yet).
        /// </summary>
        public Guid GUID { get; set; }

        public float Weight1 { get; set; }

        public float Weight2 { get; set; }

        public float Weight3 { get; set; }

        public double Force1 { get; set; }

        public double Force2 { get; set; }

        public double Force3 { get; set; }

        public double A1 { get; set; }

        public double A2 { get; set; }

        public double A3 { get; set; }

        public double slopeLow { get; set; }

        public double offseteLow { get; set; }

        public double slopeHigh { get; set; }

        public double offsetHigh { get; set; }

        public double autoCellConstant { get; set; }

        public CalibrationTypes CalibrationType => CalibrationTypes.ForceCal;

        public DateTime TimeApplied { get; set; }

        public bool IsValid => true;
        
        /// <summary>
        /// The base ReadFromBinary is not called, so the stream must start directly at the GUID.
        /// Layout: 16-byte GUID, 8-byte DateTime, three 4-byte floats, then thirteen 8-byte
        /// doubles, 128 bytes in all (16 + 8 + 12 + 104).
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {


            // The GUID ties this record to one calibration instance, so it must round-trip exactly
            // as 16 bytes.
            GUID = new Guid(reader.ReadBytes(sizeof(byte) * 16));

            // DateTime.ToBinary/FromBinary keeps the DateTimeKind, so local and UTC times come
            // back as they were written.
            DateTime ta = DateTime.FromBinary(reader.ReadInt64());

            TimeApplied = ta;

            // Weights are read as float but forces as double. Swapping a type would shift every
            // later field by 4 bytes.
            Weight1 = reader.ReadSingle();

            Weight2 = reader.ReadSingle();

            Weight3 = reader.ReadSingle();

            Force1 = reader.ReadDouble();

            Force2 = reader.ReadDouble();

            Force3 = reader.ReadDouble();

            A1 = reader.ReadDouble();

            A2 = reader.ReadDouble();

            A3 = reader.ReadDouble();

            slopeLow = reader.ReadDouble();

            offseteLow = reader.ReadDouble();

            slopeHigh = reader.ReadDouble();

            offsetHigh = reader.ReadDouble();

            autoCellConstant = reader.ReadDouble();

        }

        /// <summary>
        /// Common item fields are written first through InstrumentItemBase, then the same 128-byte
        /// body that ReadFromBinary expects.
        /// </summary>
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {

            InstrumentItemBase.WriteToBinary(this, writer);


            // Guid.ToByteArray always yields 16 bytes, which matches ReadBytes(16) on the read
            // side.
            writer.Write(GUID.ToByteArray());
            writer.Write(TimeApplied.ToBinary());

            writer.Write(Weight1);
            writer.Write(Weight2);
            writer.Write(Weight3);

            writer.Write(Force1);
            writer.Write(Force2);
            writer.Write(Force3);

            writer.Write(A1);
            writer.Write(A2);
            writer.Write(A3);

            writer.Write(slopeLow);
            writer.Write(offseteLow);
            writer.Write(slopeHigh);
            writer.Write(offsetHigh);

            writer.Write(autoCellConstant);

        } // End WriteToBinary method

        /// <summary>
        /// Only the GUID, time, weights, forces and A terms are listed. The slopes, offsets and
        /// autoCellConstant are left out of the text.
        /// </summary>
        public override string ToString()
        {

            var stringBuilder = new System.Text.StringBuilder();

            // The "F" format gives the full date and long time in the current culture.
            stringBuilder.AppendFormat("Get Force Cal:  GUID : {0}, TimeApplied : {1}, Weight1 : {2}, Weight2 : {3}, Weight3 : {4}, " +
                "Force1 : {5}, Force2 : {6}, Force3 : {7}, A1 : {8}, A2 : {9}, A3 : {10}", this.GUID, this.TimeApplied.ToString("F"), 
                this.Weight1, this.Weight2, this.Weight3, this.Force1, this.Force2, this.Force3, this.A1, this.A2, this.A3);

            stringBuilder.AppendLine();
            return stringBuilder.ToString();

        } // End ToString method

        /// <summary>
        /// Copies every calibration field, so a Clone carries the full record.
        /// </summary>
        public override void CopyFrom(object o)
        {

            base.CopyFrom(o); // Call base class CopyFrom


            CheckParameter.ForNull(o);


            TMAFEPGetForceCalResponse resSource = o as TMAFEPGetForceCalResponse;


            CheckParameter.ForAsFailure(resSource);


            //Copy the things from the source that need to change

            this.GUID = new Guid(resSource.GUID.ToByteArray());

            this.TimeApplied = resSource.TimeApplied;

            this.Weight1 = resSource.Weight1;

            this.Weight2 = resSource.Weight2;

            this.Weight3 = resSource.Weight3;

            this.Force1 = resSource.Force1;

            this.Force2 = resSource.Force2;

            this.Force3 = resSource.Force3;

            this.A1 = resSource.A1;

            this.A2 = resSource.A2;

            this.A3 = resSource.A3;

            this.slopeLow = resSource.slopeLow;

            this.offseteLow = resSource.offseteLow;

            this.slopeHigh = resSource.slopeHigh;

            this.offsetHigh = resSource.offsetHigh;

            this.autoCellConstant = resSource.autoCellConstant;

        } // End CopyFrom method


        public override object Clone()
        {

            TMAFEPGetForceCalResponse clone = new TMAFEPGetForceCalResponse();


            clone.CopyFrom(this); // Copy things from this instance to the clone


            return clone;

        } // End Clone method

    } // End TMAFEPGetForceCalResponse class
} // End of namespace
