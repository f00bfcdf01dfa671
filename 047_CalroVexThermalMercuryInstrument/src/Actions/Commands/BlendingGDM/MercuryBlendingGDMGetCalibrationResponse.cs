/*
 * Parses the instrument's calibration reply for one sensor and gas type into a table that maps
 * each x value to its y value. The x and y values arrive as two fixed blocks of 25
 * single-precision slots, and only the first NumberOfPoints of each block are used. Copying and
 * cloning both go through CopyFrom.
 */
using System.IO;
using CalroVex.MercuryDeviceSupport;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM
{
	public class MercuryBlendingGDMGetCalibrationResponse : MercuryResponse
	{
		public bool HardCodedValues { get; set; }
		public uint SensorNumber { get; set; }
		public CalibrationGasType GasType { get; set; }
		public int NumberOfPoints { get; set; }
		public Dictionary<float, float> CalibrationPoints { get; set; }

		public MercuryBlendingGDMGetCalibrationResponse()
		{
			CalibrationPoints = new Dictionary<float, float>();
		}

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
            base.ReadFromBinary(reader, instrumentVersion);

			// Only the exact value 1 gives true; any other word gives false.
			HardCodedValues = (reader.ReadUInt32() == 1);
			// Two 4-byte words are read and dropped so that the reader lines up with the sensor
			// number.
			reader.ReadUInt32();
			reader.ReadUInt32();
			SensorNumber = reader.ReadUInt32();
			GasType = (CalibrationGasType)(int)reader.ReadUInt32();
			NumberOfPoints = (int)reader.ReadUInt32();

			CalibrationPoints = new Dictionary<float, float>();

			List<float> XAxis = new List<float>();

			for (int i = 0; i < NumberOfPoints; i++)
			{
				XAxis.Add(reader.ReadSingle());
			}

			// Skips the unused x slots: with 10 points, (25 - 10) * 4 = 60 bytes. A count above 25
			// makes the length negative, and ReadBytes then throws.
			reader.ReadBytes((25 - NumberOfPoints)*4);

			for (int i = 0; i < NumberOfPoints; i++)
			{
				// Pairs the i-th y value with the i-th x value; two equal x values make
				// Dictionary.Add throw.
				CalibrationPoints.Add(XAxis[i], reader.ReadSingle());
			}

			reader.ReadBytes((25 - NumberOfPoints)*4);
		}

		public override string ToString()
		{
			return "MercuryBlendingGDMGetCalibrationResponse";
		}

		#region ICopyFrom

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			CheckParameter.ForNull(o);

			MercuryBlendingGDMGetCalibrationResponse response = o as MercuryBlendingGDMGetCalibrationResponse;

			CheckParameter.ForAsFailure(response);

			HardCodedValues = response.HardCodedValues;
			// The dictionary is shared by reference, so a clone and its source hold the same
			// points.
			CalibrationPoints = response.CalibrationPoints;
			SensorNumber = response.SensorNumber;
			GasType = response.GasType;
			NumberOfPoints = response.NumberOfPoints;
		}

		#endregion

		#region ICloneable

		public override object Clone()
		{
			MercuryBlendingGDMGetCalibrationResponse response = new MercuryBlendingGDMGetCalibrationResponse();

			response.CopyFrom(this);

			return response;
		}

		#endregion
	}
}
