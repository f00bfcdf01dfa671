/*
 * Decodes a calibration table reply. After the base data it reads a flag, two skipped words, the
 * sensor number, the gas type and the point count. It then reads a 25-slot block of inputs and a
 * second 25-slot block of outputs. Only the first NumberOfPoints slots of each block are used: the
 * inputs are buffered in a list, then paired in order with the outputs in CalibrationPoints.
 */
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
    public class MercuryGDMGetCalibrationResponse : MercuryResponse
    {
        public MercuryGDMGetCalibrationResponse()
           : base()
        {
            CalibrationPoints = new Dictionary<float, float>();
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // Only a stored 1 gives true; 0 or any other value gives false.
            HardCodedValues = reader.ReadUInt32() == 1;

            reader.ReadUInt32(); //unused time LSB
            reader.ReadUInt32(); //unused time MSB
            SensorNumber = reader.ReadUInt32();
            GasType = (CalibrationGasType)reader.ReadUInt32();
            NumberOfPoints = (int)reader.ReadUInt32();

            CalibrationPoints = new Dictionary<float, float>();
            List<float> inputSignals = new List<float>();
            // Example: with NumberOfPoints = 3, three inputs are read here and (25 - 3) * 4 = 88
            // bytes are skipped. A count above 25 gives a negative length, which
            // BinaryReader.ReadBytes rejects with an exception.
            for (int i = 0; i < NumberOfPoints; i++)
            {
                inputSignals.Add(reader.ReadSingle());
            }

            //Since the calibration table size is 25, we need to read extra bytes (calibration table is 25 elements)
            reader.ReadBytes((25 - NumberOfPoints) * sizeof(float));

            for (int i = 0; i < NumberOfPoints; i++)
            {
                // Dictionary.Add throws if two input signals are equal, so every input in the
                // table must be distinct.
                CalibrationPoints.Add(inputSignals[i], reader.ReadSingle());
            }

            //Since the calibration table size is 25, we need to read extra bytes (calibration table is 25 elements)
            reader.ReadBytes((25 - NumberOfPoints) * sizeof(float));
        }

        public bool HardCodedValues { get; set; }
        public uint SensorNumber { get; set; }
        public CalibrationGasType GasType { get; set; }
        public int NumberOfPoints { get; set; }
        public Dictionary<float, float> CalibrationPoints { get; set; }

        public override string ToString()
        {
            return "MercuryGDMGetCalibrationResponse";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryGDMGetCalibrationResponse ot = o as MercuryGDMGetCalibrationResponse;
            CheckParameter.ForAsFailure(ot);

            HardCodedValues = ot.HardCodedValues;
            // Assigned by reference, so the copy and the source share one dictionary and point
            // edits show in both.
            CalibrationPoints = ot.CalibrationPoints;
            SensorNumber = ot.SensorNumber;
            GasType = ot.GasType;
            NumberOfPoints = ot.NumberOfPoints;
        }

        public override object Clone()
        {
            MercuryGDMGetCalibrationResponse clone = new MercuryGDMGetCalibrationResponse();
            clone.CopyFrom(this);
            return clone;
        }

    }
}
