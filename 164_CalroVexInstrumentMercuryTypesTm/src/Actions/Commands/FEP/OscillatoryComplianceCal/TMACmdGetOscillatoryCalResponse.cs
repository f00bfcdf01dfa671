/*
 * Holds an oscillatory calibration as three double coefficients plus the GUID and time at which it
 * was applied. ReadFromBinary parses it from instrument bytes, and WriteToBinary emits the base
 * item followed by the same layout. CopyFrom and Clone duplicate it, so a stored calibration can
 * be handed to TMACmdSetOscillatoryCal or TMACmdStartOscillatoryCal through InitWithCalibration.
 */
using System;
using System.IO;
using System.Text;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.OscillatoryComplianceCal
{
    public class TMACmdGetOscillatoryCalResponse : MercuryResponse
    , IMercuryCalibrationBinaryReadableWritable
    {


        public Guid GUID { get; set; }
        public DateTime TimeApplied { get; set; }

        public double CalCoeff1 { get; set; }
        public double CalCoeff2 { get; set; }
        public double CalCoeff3 { get; set; }



        public CalibrationTypes CalibrationType { get { return CalibrationTypes.OscillatoryCal; } }

        public bool IsValid
        {
            get
            {
                return true;
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Layout read here is 16 GUID bytes, an Int64 DateTime.ToBinary value, then three
            // 8-byte doubles: 48 bytes in all. Fewer than 16 GUID bytes make the Guid constructor
            // throw.
            GUID = new Guid(reader.ReadBytes(16));
            TimeApplied = DateTime.FromBinary(reader.ReadInt64());
            //Read Data Here
            CalCoeff1 = reader.ReadDouble();
            CalCoeff2 = reader.ReadDouble();
            CalCoeff3 = reader.ReadDouble();
        }

        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The base item goes out first through InstrumentItemBase, then the 48-byte block in
            // the order ReadFromBinary reads it.
            InstrumentItemBase.WriteToBinary(this, writer); 
            writer.Write(GUID.ToByteArray());
            writer.Write(TimeApplied.ToBinary());
            writer.Write(CalCoeff1);
            writer.Write(CalCoeff2);
            writer.Write(CalCoeff3);
        }

        public override string ToString()
        {
            StringBuilder myStringBuilder = new StringBuilder();
            myStringBuilder.AppendFormat("Get Oscillatory Cal:  GUID : {0}, TimeApplied : {1}, CalCoeff1 : {2}, CalCoeff2 : {3}, CalCoeff3 : {4}",
          GUID,
          TimeApplied.ToString("F"),
          CalCoeff1,
          CalCoeff2,
          CalCoeff3);

            // AppendLine adds a newline after the formatted values, so the returned text always
            // ends in a line break. The "F" format prints TimeApplied as a full date with long
            // time.
            myStringBuilder.AppendLine();
            return myStringBuilder.ToString();
        }

        public override void CopyFrom(Object o)
        {

            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var other = o as TMACmdGetOscillatoryCalResponse;
            CheckParameter.ForAsFailure(other);

            // Rebuilding from ToByteArray yields a Guid equal to the source.
            GUID = new Guid(other.GUID.ToByteArray());
            TimeApplied = other.TimeApplied;
            CalCoeff1 = other.CalCoeff1;
            CalCoeff2 = other.CalCoeff2;
            CalCoeff3 = other.CalCoeff3;
        }

        public override object Clone()
        {
            var myNew = new TMACmdGetOscillatoryCalResponse();
            myNew.CopyFrom(this);
            return myNew;
        }
    }
}
